/*
 * Timers of the saved clock stamps. Power (item 2001) refills one unit every ENERGY_SECOND seconds
 * up to the power-up shop's max_number, counted from adsEnergyTimeStamp; the free gift opens
 * GIFT_SECOND seconds after adsGiftTimeStamp, or at once when no stamp is set. Stamps are Unix
 * seconds, so the timers run on while the game is closed.
 */
using System;
using UnityEngine;

/// <summary>
/// 时间管理类（体力恢复、免费礼包倒计时）
/// </summary>
public class TimeManage : MonoSingleton<TimeManage>
{
    public const int ENERGY_SECOND = 600;
    public const int GIFT_SECOND = 4 * 3600;

    /// <summary>
    /// 距离下一点体力恢复的秒数
    /// </summary>
    public int adsEnergySecond;
    public bool isCanUpdateEnergy;
    /// <summary>
    /// 距离免费礼包开启的秒数
    /// </summary>
    public int adsGiftSecond;
    public bool isCanOpenGift;

    private long Now()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// 计算体力恢复，并保存变化
    /// </summary>
    public void InitEnergyState()
    {
        PlayerConfigsData data = Singleton<LoadSaveXML>.GetInstance().playerConfigsData;
        ItemPropData energy = Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_ENERGY);
        int max = Singleton<ReadXml>.GetInstance().m_powerUpsShop[BaseConfigs.PROP_ENERGY].max_number;
        long saved = data.adsEnergyTimeStamp;
        long stamp = saved;
        int number = energy.number;
        if (number < max)
        {
            if (stamp == 0)
            {
                stamp = Now();
            }
            int units = (int)((Now() - stamp) / ENERGY_SECOND);
            energy.number = Math.Min(max, number + units);
            stamp += units * ENERGY_SECOND;
        }
        isCanUpdateEnergy = energy.number < max;
        data.adsEnergyTimeStamp = isCanUpdateEnergy ? stamp : 0;
        adsEnergySecond = isCanUpdateEnergy ? (int)(ENERGY_SECOND - (Now() - stamp)) : 0;
        if (energy.number != number)
        {
            Singleton<LoadSaveXML>.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
        }
        if (data.adsEnergyTimeStamp != saved || energy.number != number)
        {
            Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
        }
    }

    /// <summary>
    /// 计算免费礼包是否可开启
    /// </summary>
    public void InitGiftState()
    {
        long stamp = Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsGiftTimeStamp;
        adsGiftSecond = stamp == 0 ? 0 : (int)Math.Max(0, GIFT_SECOND - (Now() - stamp));
        isCanOpenGift = adsGiftSecond == 0;
    }

    /// <summary>
    /// 重新开始免费礼包倒计时
    /// </summary>
    public void ResetGiftTime()
    {
        Singleton<LoadSaveXML>.GetInstance().playerConfigsData.adsGiftTimeStamp = Now();
        Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
        InitGiftState();
    }

    private void Update()
    {
        InitEnergyState();
        InitGiftState();
    }
}
