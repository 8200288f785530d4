/*
 * Drives the in-level HUD. Awake resets per-level flags in the shared BaseConfigs singleton,
 * publishes the tip and ad-loading panels there for other scripts, and caches the HUD widgets by
 * child path. Start then picks which overlays open for the current level and sets the level label.
 * Other scripts call the public methods to update coins, light a star or run the shield countdown;
 * the countdown reads BaseConfigs.isPause each frame and owns isHuDun while it runs. The magnifier
 * button puts its zoom into BaseConfigs.videoCallback before requesting a rewarded video, and
 * isCanClickFDJ blocks clicks while a camera transition runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// GameUI界面控制器
/// </summary>
public class GameUICtrl : UIManage {
    private Text text_JinBiNum;

    private GameObject bg_star;

    private Button btn_pause;

    private Text t_huDunNum;
    private GameObject bg_huDunProgress;
    private Image huDunProgress;
    private Text tex_huDunProgress;

    private Button btn_fangDaJing;
    private Image ima_fdjType;

    GameObject shield_tipHand;
    GameObject fdAds_tipHand;

    private Button btn_gift;//礼包按钮

    bool isShowFDAdsHand = true;//是否显示放大镜广告手指
    bool isCanClickFDJ = true;//可多次点击放大镜

    private void Awake() {
        BaseConfigs.GetInstance().isMainScene = false;

        BaseConfigs.GetInstance().isShowEndPaneling = false;

        // Reset before the coin label is filled below, so each level's HUD starts at 0.
        BaseConfigs.GetInstance().currentJinBiNum = 0;

        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_BGM,string.Empty);

        // Stored on the singleton so other scripts can reach these panels; the magnifier and gift
        // handlers check adsLoadPanel for null before using it.
        BaseConfigs.GetInstance().someTipPanel = transform.Find("SomeTipPanel").gameObject;

        BaseConfigs.GetInstance().adsLoadPanel = transform.Find("AdsLoadPanel").gameObject;

        text_JinBiNum = transform.Find("Image_jinBi/Text_JinBiNum").gameObject.GetComponent<Text>();
        SetText_jinBiNum(BaseConfigs.GetInstance().currentJinBiNum.ToString());

        btn_pause=transform.Find("Btn_pause").gameObject.GetComponent<Button>();
        btn_pause.onClick.AddListener(Btn_pauseClick);

        bg_star=transform.Find("BG_star").gameObject;

        t_huDunNum=transform.Find("BG_daoJuLan/Text_huDunNum").GetComponent<Text>();
        // Shows the saved count of item 2002, the record that UseHuDunIEn decrements and the
        // shield gift adds to.
        t_huDunNum.text = LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number.ToString();

        bg_huDunProgress = transform.Find("List_daoJu/BG_shieldProgress").gameObject;
        huDunProgress = bg_huDunProgress.transform.Find("HuDunProgress").GetComponent<Image>();
        tex_huDunProgress = bg_huDunProgress.transform.Find("Text_huDunProgress").GetComponent<Text>();

        ima_fdjType = transform.Find("BG_daoJuLanfdj/Ima_type").GetComponent<Image>();

        btn_fangDaJing = transform.Find("BG_daoJuLanfdj/Ima_fdj").gameObject.GetComponent<Button>();
        btn_fangDaJing.onClick.AddListener(Btn_fangDaJingClick);

        shield_tipHand=transform.Find("BG_daoJuLan/Tip_hand").gameObject;
        fdAds_tipHand = transform.Find("BG_daoJuLanfdj/Tip_hand").gameObject;

        btn_gift = transform.Find("Btn_gift").gameObject.GetComponent<Button>();
        btn_gift.onClick.AddListener(Btn_giftClick);

    }

    // Use this for initialization
    void Start() {
        //初始记录 新手玩家
        if (LoadSaveXML.GetInstance().playerConfigsData.isNew == 0) {
            // Set to 1 and saved on the first level load where it is still 0, so this runs only
            // once per save.
            LoadSaveXML.GetInstance().playerConfigsData.isNew = 1;
            LoadSaveXML.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
        }


        // Levels 1 to 3 open the tutorial overlay; any other level matches no case.
        switch (BaseConfigs.GetInstance().currentLevel) {
            //新手陪玩
            case 1:
            case 2:
            case 3:
                transform.Find("NewPlayerPanel").gameObject.SetActive(true);
                break;
        }

        // Bonus stages never show the level gift. Otherwise the panel opens when the level's
        // mapped key has an m_levelGive entry and either gain_number is 0 (no limit) or the saved
        // claim count times is below gain_number; with gain_number 1 it shows at times 0 and not
        // at times 1.
        if (!BaseConfigs.GetInstance().isRewardLevel) {
            if (ReadXml.GetInstance().m_levelGive.ContainsKey(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel])) {
                //可客户自定义
                if (ReadXml.GetInstance().m_levelGive[BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]].gain_number != 0) {
                    //判断是否已经领取过了
                    if (ReadXml.GetInstance().m_levelGive[BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]].gain_number > LoadSaveXML.GetInstance().GetLevelGiveData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).times) {
                        //一次性
                        transform.Find("LevelGivePanel").gameObject.SetActive(true);
                    }
                } else {
                    //多次性
                    transform.Find("LevelGivePanel").gameObject.SetActive(true);
                }
            }
        }

        // The bottom banner is shown only while item 2004's isHave is 0.
        if (LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave==0) {
            SdksManager.instance.ShowBanner(BannerPostion.BOTTOM);
        }

        if (BaseConfigs.GetInstance().isRewardLevel) {
            bg_star.transform.Find("Tex_currLevel").GetComponent<Text>().text = "Bonus Stage - " + BaseConfigs.GetInstance().rewardLevelString;
        } else {
            bg_star.transform.Find("Tex_currLevel").GetComponent<Text>().text = "Level : " + BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel];
        }

        // Starting at once and then every 5 seconds, TipHandInvoke shows one hint hand, and
        // InvokeSetFalseHand hides it 3 seconds later.
        InvokeRepeating("TipHandInvoke",0f,5f);

        //友盟事件统计
        if (!BaseConfigs.GetInstance().isRewardLevel) {
            // Level-start analytics use the mapped level key and are skipped for bonus stages.
            SdksManager.instance.LevelStartAnalytics(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]);
        }

    }

    /// <summary>
    /// 显示某个物体
    /// </summary>
    /// <param name="_panelName"></param>
    public void ShowPanel(string _panelName) {
        transform.Find(_panelName).gameObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏某个物体
    /// </summary>
    public void HidePanel(string _panelName) {
        transform.Find(_panelName).gameObject.SetActive(false);
    }

    public GameObject GetPanel(string _panelName) {
        return transform.Find(_panelName).gameObject;
    }

    public void SetText_jinBiNum(string _str) {
        // A leading space is prepended to every value shown.
        text_JinBiNum.text = " " + _str;
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="_index"></param>
    public void SetStar(int _index) {
        // _index is 1-based, so star 1 uses the first child of BG_star; the star pops from double
        // size to normal over 0.4 s.
        bg_star.transform.GetChild(_index - 1).Find("item").gameObject.SetActive(true);
        UIIEScaleTo(bg_star.transform.GetChild(_index - 1).Find("item").gameObject, new Vector3(2, 2, 2), Vector3.one, 0.4f);
    }

    /// <summary>
    /// 使用护盾
    /// </summary>
    /// <param name="_callBack"></param>
    public void UseHuDun(Action _callBack = null) {
        StartCoroutine(UseHuDunIEn(_callBack));
    }

    /// <summary>
    /// The shield lasts 30 seconds of unpaused time: h_t drops only while isPause is false, the
    /// fill is h_t/30 (15 s left gives 0.5), and the label shows whole seconds, truncated. The loop
    /// also ends early if other code clears isHuDun; the optional callback runs after the bar is
    /// hidden.
    /// </summary>
    IEnumerator UseHuDunIEn(Action _callBack = null) {
        float h_t = 30.0f;
        BaseConfigs.GetInstance().isHuDun = true;
        bg_huDunProgress.SetActive(true);
        huDunProgress.fillAmount = 1;

        // One shield is spent and saved before the countdown begins.
        LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number--;
        LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
        t_huDunNum.text = LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_SHIELD).number.ToString();

        while (BaseConfigs.GetInstance().isHuDun) {
            if (!BaseConfigs.GetInstance().isPause) {
                h_t -= Time.deltaTime;
                huDunProgress.fillAmount = h_t / 30.0f;
                tex_huDunProgress.text = ((int)h_t).ToString();
                if (h_t <= 0) {
                    BaseConfigs.GetInstance().isHuDun = false;
                }
            }
            // Yielding null resumes next frame, so Time.deltaTime adds up real frame time.
            yield return null;
        }

        huDunProgress.fillAmount = 0;
        bg_huDunProgress.SetActive(false);

        if (_callBack != null) {
            _callBack();
        }
    }

    #region 提示左右点击提示手动态
    /// <summary>
    /// 提示左右点击提示手动态
    /// </summary>
    void TipHandInvoke() {
        // The flag flips on each call, so the magnifier and shield hands take turns. The magnifier
        // hand keeps a negative x scale, which mirrors it while it pops from 1.3 down to 1.
        if (isShowFDAdsHand) {
            isShowFDAdsHand = false;
            fdAds_tipHand.SetActive(true);

            UIIEScaleTo(fdAds_tipHand, new Vector3(-1.3f, 1.3f, 1.3f), new Vector3(-1, 1, 1), 0.2f);
        } else {
            isShowFDAdsHand = true;
            shield_tipHand.SetActive(true);

            UIIEScaleTo(shield_tipHand, new Vector3(1.3f, 1.3f, 1.3f), Vector3.one, 0.2f);
        }

        Invoke("InvokeSetFalseHand",3.0f);
    }
    /// <summary>
    /// 隐藏提示手指
    /// </summary>
    void InvokeSetFalseHand() {
        // Each visible hand grows from normal size to 1.3 and is then deactivated in the tween's
        // completion callback.
        if (fdAds_tipHand.activeInHierarchy) {
            UIIEScaleTo(fdAds_tipHand, new Vector3(-1, 1, 1), new Vector3(-1.3f, 1.3f, 1.3f), 0.2f, () => {
                fdAds_tipHand.SetActive(false);
            });
        }
        if(shield_tipHand.activeInHierarchy) {
            UIIEScaleTo(shield_tipHand, Vector3.one, new Vector3(1.3f, 1.3f, 1.3f), 0.2f, () => {
                shield_tipHand.SetActive(false);
            });
        }
    }
    #endregion

    #region 礼包按钮

    /// <summary>
    /// 展示礼包按钮自动化
    /// </summary>
    public void ShowBtnGift() {
        // The button starts at its local origin with its Animator off and shrinks from 3 to 1.
        // Then the Animator is re-enabled and the button slides to BG_giftDown's local position.
        transform.Find("BG_giftDown").gameObject.SetActive(true);
        btn_gift.gameObject.SetActive(true);

        //关闭动画
        btn_gift.GetComponent<Animator>().enabled = false;

        btn_gift.transform.localPosition = Vector3.zero;

        UIIEScaleTo(btn_gift.gameObject, new Vector3(3, 3, 3), Vector3.one, 0.5f,()=> {
            //播放动画
            btn_gift.GetComponent<Animator>().enabled = true;

            UIMoveTo(btn_gift.gameObject, Vector3.zero, transform.Find("BG_giftDown").transform.localPosition, 0.3f);
        });
    }

    /// <summary>
    /// 礼包按钮点击事件
    /// </summary>
    void Btn_giftClick() {
        transform.Find("OpenLevelGiftPanel").gameObject.SetActive(true);
    }

    #endregion

    #region 点击暂停按钮
    /// <summary>
    /// 点击暂停按钮
    /// </summary>
    void Btn_pauseClick() {
        AudioManage.GetInstance().PlaySound( AudioManage.SOUND_CLICKBTN, string.Empty);
        ShowPanel(BaseConfigs.UI_PANELNAME_PAUSEPANEL);
    }
    #endregion

    #region 点击放大镜
    /// <summary>
    /// 点击放大镜
    /// </summary>
    void Btn_fangDaJingClick() {

        // While a zoom or restore is running the flag is false and clicks are ignored; each
        // completion callback sets it back to true.
        if (!isCanClickFDJ) {
            return;
        }

        // The branch follows BaseConfigs.isFangDaJing, which this class only reads.
        if (!BaseConfigs.GetInstance().isFangDaJing) {
            //执行拍照效果-->光圈拉近镜头

            //显示广告
            BaseConfigs.GetInstance().videoCallback = () => {
                isCanClickFDJ = false;
                Camera.main.GetComponent<CameraOrthographicSize>().StartFDJCamera(() => {
                    ima_fdjType.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/to_cancel");

                    isCanClickFDJ = true;
                });
            };
            SdksManager.instance.ShowVideo(string.Empty);

            // While the ad loads, the loading panel shows and the game is paused with
            // isCanReturnExit cleared.
            if (BaseConfigs.GetInstance().adsLoadPanel != null) {
                BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
                BaseConfigs.GetInstance().isPause = true;
                BaseConfigs.GetInstance().isCanReturnExit = false;
            }

        } else {
            //执行拍照效果-->光圈还原
            isCanClickFDJ = false;
            // Restoring needs no ad; the icon goes back to the use sprite once the camera has
            // returned.
            Camera.main.GetComponent<CameraOrthographicSize>().ReturnPlayCamera(()=> {
                ima_fdjType.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/to_use");

                isCanClickFDJ = true;
            });
        }

    }
    #endregion

}
