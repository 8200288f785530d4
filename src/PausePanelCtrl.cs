/*
 * Drives the in-game pause overlay. Enabling it pauses every iTween animation, sets isPause,
 * builds the title and syncs the sound and vibration toggles from the saved player settings. Each
 * toggle change stores 1 or 0 in the player config and saves the XML straight away. The close and return-game
 * buttons share one handler that hides the panel and resumes both animation and logic.
 * Return-to-menu closes the banner and loads MainScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanelCtrl : UIManage {

    private GameObject bg;
    private Text t_title;
    private Toggle tog_screenVibrates;
    private Toggle tog_soundEffect;
    private Button btn_exit;
    private Button btn_returnGame;
    private Button btn_returnMain;

    private static System.Action fg;
        
    private void Awake () 
    {
        bg = transform.Find("BG").gameObject;
        tog_screenVibrates = bg.transform.Find("Tog_screenVibrates").GetComponent<Toggle>();
        tog_screenVibrates.onValueChanged.AddListener(
            (bool _isOn) =>
            {
                Tog_screenVibratesChange(tog_screenVibrates, _isOn);
            }
        );
        tog_soundEffect = bg.transform.Find("Tog_soundEffect").GetComponent<Toggle>();
        tog_soundEffect.onValueChanged.AddListener(
            (bool _isOn) =>
            {
                Tog_soundEffectChange(tog_soundEffect, _isOn);
            }
        );

        t_title = bg.transform.Find("Text_title").gameObject.GetComponent<Text>();
        btn_exit = bg.transform.Find("Btn_exit").gameObject.GetComponent<Button>();
        btn_returnGame = bg.transform.Find("Btn_returnGame").gameObject.GetComponent<Button>();
        btn_returnMain = bg.transform.Find("Btn_returnMain").gameObject.GetComponent<Button>();
        // The close button uses the return-game handler, so both resume play the same way.
        btn_exit.onClick.AddListener(Btn_returnGameClick);
        btn_returnGame.onClick.AddListener(Btn_returnGameClick);
        btn_returnMain.onClick.AddListener(Btn_returnMainClick);
    }
    
    private void OnEnable()
    {
        //暂停本地动画
        iTween.Pause();
        //场景逻辑暂停
        Singleton<BaseConfigs>.GetInstance().isPause = true;
        // Bonus stages show rewardLevelString, and normal levels show the key that m_mapIndexKey
        // holds for currentLevel, giving "Pause" on one line and "Level - " plus that key on the
        // next.
        if(Singleton<BaseConfigs>.GetInstance().isRewardLevel)
        {
            t_title.text = "Pause\n" + "Bonus Stage - " + Singleton<BaseConfigs>.GetInstance().rewardLevelString;
        }else
        {
            t_title.text = "Pause\n" + "Level - " + Singleton<BaseConfigs>.GetInstance().m_mapIndexKey[Singleton<BaseConfigs>.GetInstance().currentLevel];
        }

        UIScaleToAnimation(bg, new Vector3(0.01f,0.01f,0.01f), new Vector3(1f,1f,1f), 0.3f, string.Empty, null);
        //本地XMl文件存储了音效开关状态，开启音效
        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound == 1)
        {
            // Only the values 1 and 0 move the toggle, and any other stored value leaves it as it
            // was. Setting isOn to a different value fires onValueChanged, so this also re-saves
            // the config and reinitialises audio. The vibration toggle is synced the same way.
            tog_soundEffect.isOn = true;
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound == 0)
        {
            tog_soundEffect.isOn = false;
        }
        if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 1)
        {
            tog_screenVibrates.isOn = true;
        }
        else if (Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates == 0)
        {
            tog_screenVibrates.isOn = false;
        }
    }

    /// <summary>
    /// 屏幕震动toggle回调
    /// </summary>
    /// <param name="_tog">Tog.</param>
    /// <param name="_isOn">If set to <c>true</c> isOn.</param>
    private void Tog_screenVibratesChange(Toggle _tog,bool _isOn)
    {
        if (_isOn)
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates = 1;
        }
        else
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlayVibrates = 0;
        }
        // The config is saved on every change, so the setting persists without any further save
        // step.
        Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
    }

    /// <summary>
    /// 音效toggle回调
    /// </summary>
    /// <param name="_tog">Tog.</param>
    /// <param name="_isOn">If set to <c>true</c> isOn.</param>
    private void Tog_soundEffectChange(Toggle _tog,bool _isOn)
    {
        if (_isOn)
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound = 1;
        }
        else
        {
            Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isPlaySound = 0;
        }
        // The config is saved first, and audio is reinitialised once the flag holds the new value.
        Singleton<LoadSaveXML>.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
        //初始化音效
        MonoSingleton<AudioManage>.GetInstance().InitSoundVoice();
    }

    /// <summary>
    /// 关闭按钮回调
    /// </summary>
    private void Btn_exitClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        gameObject.SetActive(false);
        //恢复本地动画
        iTween.Resume();
        //场景逻辑恢复
        Singleton<BaseConfigs>.GetInstance().isPause = false;
    }

    /// <summary>
    /// 返回游戏回调
    /// </summary>
    private void Btn_returnGameClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // Animations and logic resume straight away, with no countdown.
        gameObject.SetActive(false);
        
        //恢复本地动画
        iTween.Resume();
        Singleton<BaseConfigs>.GetInstance().isPause = false;
    }

    /// <summary>
    /// 开启倒计时动画
    /// </summary>
    private void ReturnGameCallBack()
    {
        gameObject.SetActive(false);
        // Here the unpause waits: animations and logic resume only when CountDownPanel invokes the
        // passed callback.
        transform.parent.GetComponent<GameUICtrl>().ShowPanel(BaseConfigs.UI_PANELNAME_COUNTDOWN);
        transform.parent.GetComponent<GameUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_COUNTDOWN).GetComponent<CountDownCtrl>().ShowCountDown(delegate{
            //恢复本地动画
            iTween.Resume();
            //场景逻辑恢复
            Singleton<BaseConfigs>.GetInstance().isPause = false;
        });
    }

    /// <summary>
    /// 返回主场景回调
    /// </summary>
    private void Btn_returnMainClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // The banner is closed before the scene change, and loading MainScene non-additively
        // unloads this panel with the rest of the scene.
        SdksManager.instance.CloseBanner();
        UnityEngine.SceneManagement.SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
    }
}
