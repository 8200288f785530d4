/*
 * Shows a reward popup and grants the reward, either normally or doubled after a video ad.
 * OnEnable plays a chained entrance: the back panel and then the front panel scale from 2 to 1,
 * the two buttons slide in from opposite screen edges, and the text pops last. InitState must be
 * called with the icon, the number text and the index into the lucky-draw config before a button
 * is pressed. Either button runs AnimationExit and then GetReward, which updates and saves the
 * item or role data and, outside the main scene, hands off to the sibling GetPanel.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结算面板控制器
/// </summary>
public class CongratulationsPanelCtrl : UIManage
{
    private GameObject bg;
    private GameObject bg1;
    private GameObject light_obj;
    private GameObject bg2;
    private Image icon;
    private Text t_display;
    /// <summary>
    /// Index into ReadXml's m_luckDrawCofig that selects what is granted and how many.
    /// </summary>
    private int rewardType;
    private int rewardNumber;
    private Button btn_adGet;
    private Button btn_get;

    /// <summary>
    /// Reset on each OnEnable and cleared once a claim is under way, so a later press does nothing.
    /// </summary>
    private bool isCanClickBtn = true;

    private string m_iconPath;

    private void Awake()
    {
        bg = transform.Find("BG").gameObject;
        bg1 = bg.transform.Find("bg1").gameObject;
        bg2 = bg.transform.Find("bg2").gameObject;
        light_obj = bg1.transform.Find("Light").gameObject;
        icon = bg.transform.Find("bg1/Icon").GetComponent<Image>();
        t_display = bg.transform.Find("bg1/Text_display").GetComponent<Text>();
        
        btn_adGet = bg.transform.Find("Btn_adGet").GetComponent<Button>();
        btn_adGet.onClick.AddListener(Btn_adGetClick);

        btn_get = bg.transform.Find("Btn_get").GetComponent<Button>();
        btn_get.onClick.AddListener(Btn_getClick);
    }
    /// <summary>
    /// Each nested callback starts the next stage when the previous scale or move ends, so the
    /// buttons stay hidden until both panels have finished scaling.
    /// </summary>
    private void OnEnable()
    {
        isCanClickBtn = true;
        bg1.SetActive(false);
        btn_adGet.gameObject.SetActive(false);
        btn_get.gameObject.SetActive(false);
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CONGRATULATION);
        UIIEScaleTo(bg2, new Vector3(2f, 2f, 2f), Vector3.one, 0.2f, () =>
        {
            bg1.SetActive(true);
            UIIEScaleTo(bg1, new Vector3(2f, 2f, 2f), Vector3.one, 0.2f, () =>
            {
                btn_adGet.gameObject.SetActive(true);
                btn_get.gameObject.SetActive(true);
                // Buttons start half a screen width plus half their own width from the centre,
                // just off screen, and end at x 0; the ad button comes from the right and the
                // plain one from the left.
                UIMoveTo(btn_adGet.gameObject, new Vector3(UnityEngine.Screen.width * 0.5f + btn_adGet.GetComponent<RectTransform>().rect.width * 0.5f, -372f, 0f), new Vector3(0f, -372f, 0f), 0.3f);
                UIMoveTo(btn_get.gameObject, new Vector3(-(UnityEngine.Screen.width * 0.5f + btn_get.GetComponent<RectTransform>().rect.width * 0.5f), -581f, 0f), new Vector3(0f, -581f, 0f), 0.3f, () =>
                {
                    UIIEScaleTo(t_display.gameObject, new Vector3(2.2f, 2.2f, 2.2f), Vector3.one , 0.3f, () =>
                    {
                    });
                });
            });
        });
    }

    /// <summary>
    /// The icon path is prefixed with Image/ and kept for GetPanel; the display text has to be an
    /// integer string because GetReward parses and multiplies it.
    /// </summary>
    public void InitState(string _iconPath, string _display,int _rewardType =0, int _rewardNumber = 0)
    {
        m_iconPath = "Image/" + _iconPath;
        icon.sprite = Resources.Load("Image/" + _iconPath, typeof(Sprite)) as Sprite;
        t_display.text = _display;
        rewardType = _rewardType;
        rewardNumber = _rewardNumber;
    }
    private void LateUpdate()
    {
        // Spins the light 30 degrees per second about the negative z axis.
        light_obj.transform.Rotate(Vector3.back * 30f * Time.deltaTime);
    }
    /// <summary>
    /// The reward is granted only when the SDK invokes videoCallback, which then plays the exit
    /// animation and claims double.
    /// </summary>
    private void Btn_adGetClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        if (!isCanClickBtn) return;
        Singleton<BaseConfigs>.GetInstance().videoCallback = () =>
         {
             isCanClickBtn = false;
             AnimationExit(() =>
             {
                 GetReward(2);
                 this.gameObject.SetActive(false);
             });
         };
        SdksManager.instance.ShowVideo();
        // Shows the ad loading panel when one exists and sets isCanReturnExit to false while the
        // video is pending.
        if (Singleton<BaseConfigs>.GetInstance().adsLoadPanel != null) {
            Singleton<BaseConfigs>.GetInstance().adsLoadPanel.SetActive(true);
            Singleton<BaseConfigs>.GetInstance().isCanReturnExit = false;
        }
    }
    private void Btn_getClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        if (!isCanClickBtn) return;
        isCanClickBtn = false;
                 AnimationExit(() =>
                 {
                     GetReward(1);
                     this.gameObject.SetActive(false);
                 });
        
    }


    /// <summary>
    /// The granted amount is the config number times the multiple, so 50 doubled gives 100. A
    /// give_type of 1 adds it to an item count; any other value adds it to a role's chips. The
    /// matching save file is written at once.
    /// </summary>
    private void GetReward(int _multiple = 1)
    {
        
        
        if (Singleton<ReadXml>.GetInstance().m_luckDrawCofig[rewardType].give_type == 1)
        {

                Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(Singleton<ReadXml>.GetInstance().m_luckDrawCofig[rewardType].give_id).number += Singleton<ReadXml>.GetInstance().m_luckDrawCofig[rewardType].number * _multiple;
                Singleton<LoadSaveXML>.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);

                // In the main scene only the money and power labels are refreshed; elsewhere the
                // flow below runs.
                if (Singleton<BaseConfigs>.GetInstance().isMainScene)
                {
                    Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().ChangeMoneyDis();
                    Singleton<BaseConfigs>.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().ChangePowerDis();
                }
                else
                {
                    // Cleared first so a callback left from an earlier claim cannot fire when this
                    // GetPanel closes.
                    Singleton<BaseConfigs>.GetInstance().GetPanel_callBack = null;
                    // The one-shot reward callback receives the multiple and is then nulled, so it
                    // runs once.
                    if (Singleton<BaseConfigs>.GetInstance().congratulations_getRewardCallBack != null)
                    {
                        Debug.Log("SuccessShuangBeiCoins");
                    // This event is reported only for doubled claims.
                    if (_multiple == 2)
                    {
                        SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_Level_SuccessShuangBeiCoins);
                    }
                    Singleton<BaseConfigs>.GetInstance().congratulations_getRewardCallBack(_multiple);
                        Singleton<BaseConfigs>.GetInstance().congratulations_getRewardCallBack = null;
                    }
                    Singleton<BaseConfigs>.GetInstance().isPause = false;
                    // When isShowSuccess is set, closing GetPanel opens the EndPanel success view
                    // and then clears its own callback.
                    if (Singleton<BaseConfigs>.GetInstance().isShowSuccess)
                    {
                        Singleton<BaseConfigs>.GetInstance().GetPanel_callBack = () =>
                        {
                            transform.parent.Find(BaseConfigs.UI_PANELNAME_ENDPANEL).GetComponent<EndPanelCtrl>().InitShowSuccess();
                            Singleton<BaseConfigs>.GetInstance().GetPanel_callBack = null;
                        };
                    }
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).gameObject.SetActive(true);
                    // The shown number is the popup text times the multiple, so "30" becomes "60"
                    // when doubled, and "-1" doubled becomes "-2", which GetPanel also leaves
                    // blank.
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).GetComponent<GetPanelCtrl>().InitState(m_iconPath, (int.Parse(t_display.text) * _multiple).ToString());
                }
        }
        else
        {
                Singleton<LoadSaveXML>.GetInstance().GetRoleIsHaveData(Singleton<ReadXml>.GetInstance().m_luckDrawCofig[rewardType].give_id).chips += Singleton<ReadXml>.GetInstance().m_luckDrawCofig[rewardType].number * _multiple;
                Singleton<LoadSaveXML>.GetInstance().RoleIsHaveDataXml(LoadSaveXML.OperationXMLType.SAVE);

                // For role chips nothing is refreshed in the main scene; outside it the same
                // hand-off to GetPanel runs as for items, without the doubled-claim event.
                if (!Singleton<BaseConfigs>.GetInstance().isMainScene)
                {
                    Singleton<BaseConfigs>.GetInstance().GetPanel_callBack = null;
                    if (Singleton<BaseConfigs>.GetInstance().congratulations_getRewardCallBack != null)
                    {
                        Singleton<BaseConfigs>.GetInstance().congratulations_getRewardCallBack(_multiple);
                        Singleton<BaseConfigs>.GetInstance().congratulations_getRewardCallBack = null;
                    }
                    Singleton<BaseConfigs>.GetInstance().isPause = false;
                    if (Singleton<BaseConfigs>.GetInstance().isShowSuccess)
                    {
                    Debug.Log("InitShowSuccess");
                    Singleton<BaseConfigs>.GetInstance().GetPanel_callBack = () =>
                    {
                        transform.parent.Find(BaseConfigs.UI_PANELNAME_ENDPANEL).GetComponent<EndPanelCtrl>().InitShowSuccess();
                        Singleton<BaseConfigs>.GetInstance().GetPanel_callBack = null;
                    };
                }
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).gameObject.SetActive(true);
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_GET).GetComponent<GetPanelCtrl>().InitState(m_iconPath, (int.Parse(t_display.text) * _multiple).ToString());
                }
        }
        }
    
    /// <summary>
    /// Both panels shrink over 0.2 s while the buttons slide back out over 0.3 s; the callback is
    /// tied to the ad button's 0.3 s move, so it fires only after the shrinking panels have
    /// finished.
    /// </summary>
    private void AnimationExit(Action _callBack)
    {
        UIIEScaleTo(bg2, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.2f, () => {
        });
        UIIEScaleTo(bg1, Vector3.one, new Vector3(0.01f, 0.01f, 0.01f), 0.2f, () => {
        });

        UIMoveTo(btn_get.gameObject, new Vector3(0f, -581f, 0f), new Vector3(-(UnityEngine.Screen.width * 0.5f + btn_get.GetComponent<RectTransform>().rect.width * 0.5f), -581f, 0f), 0.3f);
        UIMoveTo(btn_adGet.gameObject, new Vector3(0f, -372f, 0f), new Vector3(UnityEngine.Screen.width * 0.5f + btn_adGet.GetComponent<RectTransform>().rect.width * 0.5f, -372f, 0f), 0.3f, () =>
        {
            _callBack();
        });
    }

  
}
