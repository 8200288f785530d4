/*
 * Pre-level popup that, each time it is enabled, shows either the bonus-stage view or the normal
 * level view, depending on the shared isRewardLevel flag, and scales the chosen view in from
 * near-zero size. The normal view reads the current level's mapped number, its saved stars and its
 * reward flag, and greys out the shield-ad button when item 2002 is at its shop maximum or no
 * ad-shield uses remain. Both the start button and the ad reward go into the level only if item
 * 2001's count is above zero. Otherwise they open the tip panel or return to the main scene. Exit
 * taps are ignored until the open animation has finished. Enabling the panel hides a shared mask
 * object when isNew is 0, and disabling it shows that object again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Boom;

/// <summary>
///   目的地关卡
/// </summary>
public class LevelStartPanelCtrl : UIManage
{
    //目的地模式 
    private GameObject currentShowView;//当前要显示的界面
    private GameObject levelModelView;//关卡模式界面
    private Text levelStart_t_title;//标题
    private GameObject levelStart_bg_star;//星星组
    private Text levelStart_t_tips;//提示   
    private Button btn_adsHuDun;//获取护盾道具的观看视频按钮
    private Button btn_exit;//退出按钮
    private Button levelStart_btn_startGame;//开始关卡按钮
    //目的地是宝箱关
    private GameObject levelRewardView;//关卡奖励界面
    private Text leRew_tex_title;//标题
    private Button leRew_btn_startGame;//开始关卡按钮
    private Button leRew_btn_exit;//退出按钮
    /// <summary>
    /// Stays false until OpenLevelStarCallBack runs at the end of the open animation, and is
    /// cleared as soon as an exit begins, so exit taps during either animation do nothing.
    /// </summary>
    private bool isCanExitLevelStar=false;

	/// <summary>
	/// Both views bind their start and exit buttons to the same handlers; the views differ only in
	/// the text and state each Show method fills in.
	/// </summary>
	private void Awake()
    {
        //目的地模式
        levelModelView = transform.Find("LevelModelView").gameObject;
        levelStart_t_title = levelModelView.transform.Find("Text_title").GetComponent<Text>();
        levelStart_bg_star = levelModelView.transform.Find("BG_start").gameObject;
        levelStart_t_tips = levelModelView.transform.Find("Text_tips").GetComponent<Text>();
        btn_adsHuDun = levelModelView.transform.Find("Btn_adsHuDun").GetComponent<Button>();
        btn_exit = levelModelView.transform.Find("Btn_exit").GetComponent<Button>();
        levelStart_btn_startGame = levelModelView.transform.Find("Btn_startGame").GetComponent<Button>();
        btn_adsHuDun.onClick.AddListener(Btn_adsHuDunClick);
        btn_exit.onClick.AddListener(Btn_exitClick);
        levelStart_btn_startGame.onClick.AddListener(Btn_startGameClick);
        //目的地奖励模式
        levelRewardView = transform.Find("LevelRewardView").gameObject;
        leRew_btn_startGame = levelRewardView.transform.Find("Btn_startGame").GetComponent<Button>();
        leRew_btn_exit = levelRewardView.transform.Find("Btn_exit").GetComponent<Button>();
        leRew_tex_title = levelRewardView.transform.Find("Text_title").GetComponent<Text>();
        leRew_btn_exit.onClick.AddListener(Btn_exitClick);
        leRew_btn_startGame.onClick.AddListener(Btn_startGameClick);
    }

    private void OnEnable()
    {
        // The view is chosen on every enable, so isRewardLevel must already be set when the panel
        // is activated.
        if(BaseConfigs.GetInstance().isRewardLevel)
        {
            ShowLevelRewardView();
        }
        else
        {
            ShowLevelModelView();
        }
        if (LoadSaveXML.GetInstance().playerConfigsData.isNew == 0 && BaseConfigs.GetInstance().mask_obj != null)
        {
            BaseConfigs.GetInstance().mask_obj.SetActive(false);
        }
    }

    private void ShowLevelModelView() //显示目的地模式界面
    {
        currentShowView = levelModelView;
        // Scales from 0.01 to 1 over 0.3 seconds and passes the name of OpenLevelStarCallBack with
        // this object, the method that unlocks exiting.
        UIScaleToAnimation(levelModelView, new Vector3(0.01f, 0.01f, 0.01f), new Vector3(1, 1, 1), 0.3f, "OpenLevelStarCallBack", gameObject);
        

        // Only the mapped level number is checked against the number of map entries; for example,
        // a mapped value of 51 with 50 entries resets currentLevel to 1 before any text or stars
        // are read.
        if (BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] > ReadXml.GetInstance().m_LevelMapDataInfo.Count)
        {
            BaseConfigs.GetInstance().currentLevel = 1;
        }


        levelStart_t_title.text = "Level - " + BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel];
        // All three stars are switched off first so that a level with fewer stars does not keep
        // lit stars from an earlier display; the next loop lights the first starNum children, so
        // starNum must be between 0 and 3.
        for (int i = 0; i < 3; i++)
        {
            levelStart_bg_star.transform.GetChild(i).Find("star_up").gameObject.SetActive(false);
        }
        for (int i = 0; i < LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).starNum; i++)
        {
            levelStart_bg_star.transform.GetChild(i).Find("star_up").gameObject.SetActive(true);
        }
        // An isGetReward of 0 shows the gear-collection hint; any other value shows "Completed".
        if (LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).isGetReward == 0)
        {
            levelStart_t_tips.text = "Collect all gears at the checkpoint to get free gold coins";
        }
        else
        {
            levelStart_t_tips.text = "Completed";
        }
        // Either condition disables the button: holding the maximum number of item 2002, or an
        // adsShieldTimes value of 0 or less.
        if (LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number >= ReadXml.GetInstance().m_powerUpsShop[BaseConfigs.PROP_SHIELD].max_number || LoadSaveXML.GetInstance().playerConfigsData.adsShieldTimes <= 0)
        {
            btn_adsHuDun.GetComponent<Image>().sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/btn_all_hui_medium");
            btn_adsHuDun.transform.Find("Ima_ads").GetComponent<Image>().sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/ads_hui");
            btn_adsHuDun.transform.Find("Tex_max").gameObject.SetActive(true);
            btn_adsHuDun.transform.Find("Tex_free").GetComponent<Text>().color = new Color(0.2f, 0.2f, 0.2f, 1f);
            btn_adsHuDun.interactable = false;
        }
        else
        {
            btn_adsHuDun.GetComponent<Image>().sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/btn_all_blue_small");
            btn_adsHuDun.transform.Find("Ima_ads").GetComponent<Image>().sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/ads_blue");
            btn_adsHuDun.transform.Find("Tex_max").gameObject.SetActive(false);
            btn_adsHuDun.transform.Find("Tex_free").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            btn_adsHuDun.interactable = true;
        }

    }

    private void Btn_adsHuDunClick() //护盾道具观看视频按钮点击
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, "");

        SdksManager.instance.CloseBanner();
        // The grant is stored in the shared videoCallback and runs only when that callback is
        // invoked later; each tap replaces the previous callback.
        BaseConfigs.GetInstance().videoCallback = () =>
        {
            Debug.Log("Show Ads For Shield");
            SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_LevelStart_BuyShield);
            // Adds one item 2002, uses up one ad-shield, saves both XML files, then goes straight
            // into the level-start path.
            LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number += 1;
            LoadSaveXML.GetInstance().playerConfigsData.adsShieldTimes -= 1;//播放一次广告护盾次数减一
            LoadSaveXML.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
            LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
            Callback_startGame();
        };
        SdksManager.instance.ShowVideo("");
        // While the video loads, the loading panel is shown and isCanReturnExit is cleared, but
        // only if the panel exists.
        if (BaseConfigs.GetInstance().adsLoadPanel != null)
        {
            BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
            BaseConfigs.GetInstance().isCanReturnExit = false;
        }

    }

    private void ShowLevelRewardView() //显示目的地奖励模式界面
    {
        leRew_tex_title.text = "Bonus Stage - " + BaseConfigs.GetInstance().rewardLevelString;
        currentShowView = levelRewardView;
        UIScaleToAnimation(levelRewardView, new Vector3(0.01f, 0.01f, 0.01f), new Vector3(1, 1, 1),0.3f,"OpenLevelStarCallBack",gameObject);
    }


    private void Btn_startGameClick() //开始游戏按钮点击
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, "");
        BaseConfigs.GetInstance().isLevelModel = true;

        SdksManager.instance.CloseBanner();
        // Play needs at least one item 2001, and this method does not deduct one. It stores
        // GameScene as the destination name and then loads ProgressScene.
        if (LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_ENERGY).number > 0)
        {
            BaseConfigs.GetInstance().SCENE_PANELNAME_TO = BaseConfigs.SCENE_PANELNAME_GAME;
            SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_PROGRESS);
        }
        else
        {
            // In the main scene the tip panel is opened in place with state 2001; from any other
            // scene isRetrunMainBuyPower is set and the main scene is loaded.
            if (BaseConfigs.GetInstance().isMainScene)
            {
                BaseConfigs.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                BaseConfigs.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_ENERGY);
            }
            else
            {
                BaseConfigs.GetInstance().isRetrunMainBuyPower = true;
                SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
            }
        }
    }


    /// <summary>
    /// The same routing as Btn_startGameClick without the click sound; only the ad reward callback
    /// calls it.
    /// </summary>
    private void Callback_startGame() //看完视频后开始游戏
    {
        BaseConfigs.GetInstance().isLevelModel = true;

        SdksManager.instance.CloseBanner();
        if (LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_ENERGY).number > 0)
        {
            BaseConfigs.GetInstance().SCENE_PANELNAME_TO = BaseConfigs.SCENE_PANELNAME_GAME;
            SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_PROGRESS);
        }
        else
        {
            if (BaseConfigs.GetInstance().isMainScene)
            {
                BaseConfigs.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
                BaseConfigs.GetInstance().mainUI_gameObject.GetComponent<MainUICtrl>().GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_ENERGY);
            }
            else
            {
                BaseConfigs.GetInstance().isRetrunMainBuyPower = true;
                SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
            }
        }
    }

    private void Btn_exitClick() //退出按钮点击
    {

        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, "");
        SdksManager.instance.CloseBanner();
        // In the main scene the view scales out to 0.01 and ExitLevelStarCallBack then hides the
        // panel; elsewhere the main scene is loaded directly.
        if (isCanExitLevelStar)
        {
            if (BaseConfigs.GetInstance().isMainScene)
            {
                isCanExitLevelStar = false;
                UIScaleToAnimation(currentShowView, new Vector3(1, 1, 1), new Vector3(0.01f, 0.01f, 0.01f), 0.3f, "ExitLevelStarCallBack", gameObject);
            }
            else
            {
                isCanExitLevelStar = false;
                SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
            }
        }
    }

    private void OpenLevelStarCallBack()
    {
        isCanExitLevelStar = true;
    }

    private void ExitLevelStarCallBack()
    {
        // The views are direct children of this panel, so this deactivates the panel itself, which
        // triggers OnDisable.
        currentShowView.transform.parent.gameObject.SetActive(false);
    }

    private void OnDisable()
    {

        // Mirrors OnEnable, showing the mask again under the same condition.
        if (LoadSaveXML.GetInstance().playerConfigsData.isNew == 0 && BaseConfigs.GetInstance().mask_obj != null)
        {
            BaseConfigs.GetInstance().mask_obj.SetActive(true);
        }
    }


}
