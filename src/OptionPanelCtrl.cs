/*
 * Options popup with two toggles, sound effects and screen vibration. Each toggle is mirrored into
 * playerConfigsData as 1 or 0 and saved as soon as it changes. OnEnable loads the saved values
 * into the toggles each time the popup opens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 选项面板控制脚本
/// </summary>
public class OptionPanelCtrl : UIManage 
{

    private GameObject bg;

    private Toggle tog_screenVibrates;                      //是否震动开关
    private Toggle tog_soundEffect;                         //是否有音效开关

    void Awake()
    {
        bg = transform.Find("BG").gameObject;

        //找到开关按钮对象
        tog_screenVibrates = bg.transform.Find("Tog_screenVibrates").GetComponent<Toggle>();
        tog_soundEffect = bg.transform.Find("Tog_soundEffect").GetComponent<Toggle>();
        // Listeners are added in Awake, which runs before OnEnable sets isOn. When a saved value
        // differs from a toggle's current state, loading it also fires the handler, which saves
        // the same value again.
        tog_soundEffect.onValueChanged.AddListener((bool _isOn) => 
        {
            Tog_soundEffectChange(tog_soundEffect,_isOn);
        });
        tog_screenVibrates.onValueChanged.AddListener((bool _isOn) => 
        {
            Tog_screenVibratesChange(tog_screenVibrates, _isOn);
        });
    }

    //界面激活的时候就去读记录记录
    void OnEnable()
    {
        UIScaleToAnimation(bg,new Vector3(0.01f,0.01f,0.01f),new Vector3(1,1,1),0.3f);
        // Only 1 and 0 are recognised, and any other stored value leaves the toggle as it was.
        if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound == 1)
        {
            tog_soundEffect.isOn = true;
        }else if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound == 0)
        {
            tog_soundEffect.isOn = false;
        }
        if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 1)
        {
            tog_screenVibrates.isOn = true;
        }else if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 0)
        {
            tog_screenVibrates.isOn = false;
        }
    }

    /// <summary>
    /// 音效开关处理
    /// </summary>
    /// <param name="_tog"></param>
    /// <param name="_isOn"></param>
    void Tog_soundEffectChange(Toggle _tog,bool _isOn)
    {
        if(_isOn)
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound = 1;
        }else
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound = 0;
        }
        // InitSoundVoice is called after the save, so it runs with isPlaySound already updated.
        Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
		MonoSingleton<AudioManage>.GetInstance().InitSoundVoice();
    }

    /// <summary>
    /// 设备震动开关
    /// </summary>
    /// <param name="_tog"></param>
    /// <param name="_isOn"></param>
    void Tog_screenVibratesChange(Toggle _tog,bool _isOn)
    {
        if(_isOn)
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates = 1;
        }else
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates = 0;
        }
        // The vibration handler only saves; unlike the sound handler, it calls nothing on
        // AudioManage.
        Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
    }

}
