/*
 * Runs the end-of-level panel: Awake finds its four child views by path and wires their buttons,
 * and OnEnable picks a view from the shared BaseConfigs singleton each time the panel is enabled.
 * On a loss, the first enable on an instance opens the revive view with a countdown, and later
 * enables go straight to the result view. On a win it opens either the reward-level view or the
 * success view, where scale-animation callbacks show the stars, then the gear bar and its coins,
 * then the buttons. Progress, stars and item counts live in LoadSaveXML and are saved after each
 * change. Rewarded videos report back through the single BaseConfigs.videoCallback slot, which
 * each ad button overwrites before calling ShowVideo.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine;


public class EndPanelCtrl : UIManage {

    /// <summary>
    /// Root objects of the four views: revive, loss result, normal success and reward-level
    /// success. Each handler switches between them with SetActive or a scale animation.
    /// </summary>
    GameObject bg_fuHuo, bg_jieSuan, bg_success, re_success;

    //这里 复活界面
    Image ima_p_icon;
    Text t_fuHuo_cD;
    Button btn_adsFuHuo, btn_jinBiFuHuo, btn_exitFuHuo;

    //结算界面
    Text tex_js_title;
    Button btn_luckDraw, btn_againGame, btn_exitJieSuan;

    //成功介面
    Image ima_cGearsIcon, ima_cGearsProgress;
    Text tex_addDis;
    Button btn_succ_home, btn_succ_again, btn_nextLevel, btn_exitSuccess;

    /// <summary>
    /// Glow image inside the reward view that LateUpdate keeps spinning.
    /// </summary>
    GameObject ima_light;

    Image ima_imageJinBi;
    Text tex_jinBiNum;

    Text tex_resucc_num;
    Button btn_resucc_double, btn_resucc_claim, btn_resucc_again, btn_resucc_nextBlue, btn_resucc_nextGreen, btn_resucc_exit;

    /// <summary>
    /// This level's isGetReward flag as read at the start of InitSuccessView, before the gear
    /// reward can set it to 1. It picks between the gear-bar layout and the "Completed" layout, and
    /// ShowCGerasAnimation reads it again later.
    /// </summary>
    int currentLevelReward;

    /// <summary>
    /// True until the first loss is handled on this instance. After that, later losses skip the
    /// revive offer. Nothing here sets it back, so it is reset only when a new instance is created,
    /// for example by loading the scene again.
    /// </summary>
    bool isCanFuhuo = true;
    /// <summary>
    /// Tells the revive countdown whether it may still end on its own. Every path that leaves the
    /// revive view clears it, so the countdown stops without calling Btn_exitFuHuoClick a second
    /// time.
    /// </summary>
    bool isCanCd = true;

    /// <summary>
    /// 是否可以点击下一关
    /// </summary>
    bool isCanClickNext = true;

    /// <summary>
    /// Parent of the star slots. Child i holds a "star_up" object that ShowEndStar reveals for star
    /// i.
    /// </summary>
    GameObject bg_star;

    /// <summary>
    /// The lookups use fixed hierarchy paths, so renaming a child in the prefab makes Find return
    /// null and the handler setup fails. Some targets share a handler: Btn_home, the success exit
    /// and the reward-view exit all go to Btn_exitSuccessClick, and both reward-view next buttons
    /// go to Btn_resucc_nextClick.
    /// </summary>
    private void Awake()
    {
        bg_fuHuo = transform.Find("BG_fuHuo").gameObject;
        bg_jieSuan = transform.Find("BG_jieSuan").gameObject;
        bg_success = transform.Find("BG_success").gameObject;
        re_success = transform.Find("Re_success").gameObject;

        ima_p_icon = bg_fuHuo.transform.Find("RoleIcon").GetComponent<Image>();
        t_fuHuo_cD = bg_fuHuo.transform.Find("Text_countDown").GetComponent<Text>();
        btn_adsFuHuo = bg_fuHuo.transform.Find("Btn_adsFuHuo").GetComponent<Button>();
        btn_jinBiFuHuo = bg_fuHuo.transform.Find("Btn_jinBiFuHuo").GetComponent<Button>();
        btn_exitFuHuo = bg_fuHuo.transform.Find("Btn_exitFuHuo").GetComponent<Button>();
        btn_adsFuHuo.onClick.AddListener(Btn_adsFuHuoClick);
        btn_jinBiFuHuo.onClick.AddListener(Btn_jinBiFuHuoClick);
        btn_exitFuHuo.onClick.AddListener(Btn_exitFuHuoClick);

        tex_js_title = bg_jieSuan.transform.Find("Text_title").GetComponent<Text>();
        btn_luckDraw = bg_jieSuan.transform.Find("Btn_luckDraw").GetComponent<Button>();
        btn_againGame = bg_jieSuan.transform.Find("Btn_againGame").GetComponent<Button>();
        btn_exitJieSuan = bg_jieSuan.transform.Find("Btn_exitJieSuan").GetComponent<Button>();
        btn_luckDraw.onClick.AddListener(Btn_luckDrawClick);
        btn_againGame.onClick.AddListener(Btn_againGameClick);
        btn_exitJieSuan.onClick.AddListener(Btn_exitJieSuan);

        ima_cGearsIcon = bg_success.transform.Find("Icon").gameObject.GetComponent<Image>();
        ima_cGearsProgress = bg_success.transform.Find("Progress_up").gameObject.GetComponent<Image>();
        tex_addDis = bg_success.transform.Find("Icon/Text_addDis").gameObject.GetComponent<Text>();
        btn_succ_home = bg_success.transform.Find("Btn_home").gameObject.GetComponent<Button>();
        btn_succ_again = bg_success.transform.Find("Btn_again").gameObject.GetComponent<Button>();
        btn_nextLevel = bg_success.transform.Find("Btn_nextLevel").gameObject.GetComponent<Button>();
        btn_exitSuccess = bg_success.transform.Find("Btn_exitSuccess").gameObject.GetComponent<Button>();
        btn_succ_home.onClick.AddListener(Btn_exitSuccessClick);
        btn_succ_again.onClick.AddListener(Btn_succ_againClick);
        btn_nextLevel.onClick.AddListener(Btn_nextLevelClick);
        btn_exitSuccess.onClick.AddListener(Btn_exitSuccessClick);
        // Every star slot under this object needs a "star_up" child, because ShowEndStar reaches
        // it by index.
        bg_star = bg_success.transform.Find("BG_start").gameObject;//新增奖励星星显示背景

        ima_light = re_success.transform.Find("Ima_light").gameObject;

        ima_imageJinBi = re_success.transform.Find("Image_jinBi/Image_jinBi").gameObject.GetComponent<Image>();
        tex_jinBiNum = re_success.transform.Find("Image_jinBi/Text_JinBiNum").gameObject.GetComponent<Text>();

        tex_resucc_num = re_success.transform.Find("Text_num").gameObject.GetComponent<Text>();
        btn_resucc_double = re_success.transform.Find("Btn_double").gameObject.GetComponent<Button>();
        btn_resucc_claim = re_success.transform.Find("Btn_claim").gameObject.GetComponent<Button>();
        btn_resucc_again = re_success.transform.Find("Btn_again").gameObject.GetComponent<Button>();
        btn_resucc_nextBlue = re_success.transform.Find("Btn_next_blue").gameObject.GetComponent<Button>();
        btn_resucc_nextGreen = re_success.transform.Find("Btn_next_green").gameObject.GetComponent<Button>();
        btn_resucc_exit = re_success.transform.Find("Btn_exitSuccess").gameObject.GetComponent<Button>();
        btn_resucc_double.onClick.AddListener(Btn_resucc_doubleClick);
        btn_resucc_claim.onClick.AddListener(Btn_resucc_claimClick);
        btn_resucc_again.onClick.AddListener(Btn_resucc_againClick);
        btn_resucc_nextBlue.onClick.AddListener(Btn_resucc_nextClick);
        btn_resucc_nextGreen.onClick.AddListener(Btn_resucc_nextClick);
        btn_resucc_exit.onClick.AddListener(Btn_exitSuccessClick);
    }
    /// <summary>
    /// Runs each time the panel is activated, so the view it shows depends on the BaseConfigs flags
    /// at that moment. Any flag that ends the game (isSuccess, isRewardLevel) must be set before
    /// the panel is enabled.
    /// </summary>
    private void OnEnable()
    {
        if (BaseConfigs.GetInstance().isSuccess)
        {
            if (BaseConfigs.GetInstance().isRewardLevel)
            {
                // InitSuccessView is private and referenced only here and in InitShowSuccess, as a
                // method name passed to UIScaleToAnimation together with this object. Renaming the
                // method breaks that link without a compile error.
                UIScaleToAnimation(re_success, new Vector3(.01f, .01f, .01f), new Vector3(1f, 1f, 1f), .3f, "InitSuccessView", gameObject);
            }
            else
            {
                // Set here and cleared in InitShowSuccess, so while it is true a success screen is
                // still waiting to be shown. When the level-gift overlay is up, the gift panel
                // opens first and the success view is left for a later InitShowSuccess call.
                BaseConfigs.GetInstance().isShowSuccess = true;
                if (transform.parent.Find("BG_giftDown").gameObject.activeInHierarchy)
                {
                    transform.parent.Find("OpenLevelGiftPanel").gameObject.SetActive(true);
                }
                else
                {
                    InitShowSuccess();
                }
            }
        }
        else
        {
            ///这里显示复活
            if (isCanFuhuo)
            {
                // Cleared before the view is shown, so a second enable after the player revives
                // and dies again goes to the else branch.
                isCanFuhuo = false;
                bg_success.SetActive(false);
                UIScaleToAnimation(bg_fuHuo, new Vector3(.01f, .01f, .01f), new Vector3(1f, 1f, 1f), .3f);
                bg_jieSuan.SetActive(false);
                HideFuHuoView();

                // The loss title is set now, while the revive view is showing, so the result view
                // already has it if the countdown runs out or the player exits.
                tex_js_title.text = "Level - " + BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + "\nYou Lose";
            }
            else
            {
                bg_success.SetActive(false);
                bg_fuHuo.SetActive(false);
                UIScaleToAnimation(bg_jieSuan, new Vector3(.01f, .01f, .01f), new Vector3(1f, 1f, 1f), .3f);
                tex_js_title.text = "Level - " + BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + "\nYou Lose";
                InitJieSuan();
            }
        }
    }
    /// <summary>
    /// Turns the glow 30 degrees per second around the Z axis, scaled by frame time, so the speed
    /// does not depend on the frame rate. It runs whenever the panel is active, even while the
    /// reward view is hidden.
    /// </summary>
    private void LateUpdate()
    {
        ima_light.transform.Rotate(Vector3.back * 30f * Time.deltaTime);
    }

    /// <summary>
    /// Public entry to the normal success view. It clears isShowSuccess, pops in the success view
    /// and then runs InitSuccessView through the animation's named callback.
    /// </summary>
    public void InitShowSuccess()
    {
        BaseConfigs.GetInstance().isShowSuccess = false;
        UIScaleToAnimation(bg_success, new Vector3(.01f, .01f, .01f), new Vector3(1f, 1f, 1f), .3f, "InitSuccessView", gameObject);
        bg_fuHuo.SetActive(false);
        bg_jieSuan.SetActive(false);

        bg_success.transform.Find("Text_title").gameObject.GetComponent<Text>().text = "Level - " + BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + "\nYou Win";
    }

    //初始化复活界面
    private void HideFuHuoView()
    {
        // Re-armed for each revive offer so the new countdown can end on its own.
        isCanCd = true;
        bg_fuHuo.transform.Find("Image_jinBi/Text_JinBiNum").GetComponent<Text>().text = LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number.ToString();
        // Shows the current count of item 2003 beside the gold icon. This is the same count that
        // Btn_jinBiFuHuoClick checks against the 200 cost.
        TextMsgScaleChange(bg_fuHuo.transform.Find("Image_jinBi/Text_JinBiNum").GetComponent<Text>(), 158, bg_fuHuo.transform.Find("Image_jinBi/Image_jinBi").gameObject);

        // The portrait sprite path is built from the selected role value in playerConfigsData.
        ima_p_icon.sprite = BaseConfigs.GetInstance().ResLoadSprite("Image/UI/ShopKarts/" + LoadSaveXML.GetInstance().playerConfigsData.role);
        
        StartCoroutine(WaitForHideFuHuoView());
    }

    /// <summary>
    /// Revive countdown. It starts at 11 so the first label drawn reads 10: after one frame, 11
    /// minus a small delta is about 10.98, which casts to 10. The count only goes down while
    /// BaseConfigs.isCanFuHuoCd is true, so the ad button pauses it during a video. Clearing
    /// isCanCd forces t to 0 on the next counting frame and the loop ends.
    /// </summary>
    private IEnumerator WaitForHideFuHuoView()
    {
        float t = 11.0f;
        BaseConfigs.GetInstance().isCanFuHuoCd = true;
        while (t > 0)
        {
            if (BaseConfigs.GetInstance().isCanFuHuoCd)
            {
                if (!isCanCd)
                {
                    t = 0f;
                }

                t -= Time.deltaTime;
                t_fuHuo_cD.text = "REVIVE" + " " + (int)t;
            }
            yield return null;
        }
        // The result view opens automatically only if nothing cleared isCanCd, which means the
        // timer ran out on its own. A revive or a manual exit has already cleared it.
        if (isCanCd)
            Btn_exitFuHuoClick();
    }

    /// <summary>
    /// Runs by name after the revive view shrinks. It sends analytics event "1003", revives the
    /// player through PlayerCtrl, clears isPlayerDie and turns this panel off. Turning the object
    /// off also stops the countdown coroutine. Because isCanFuhuo stays false, the next loss skips
    /// the revive offer.
    /// </summary>
    private void FuHuoCallBack()
    {
        SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_FuHuo);
        isCanCd = false;
        bg_fuHuo.SetActive(false);
        BaseConfigs.GetInstance().player_gameObject.GetComponent<PlayerCtrl>().FuHuoChange();
        BaseConfigs.GetInstance().isPlayerDie = false;
        gameObject.SetActive(false);
    }

    private void FuHuo()
    {
        UIScaleToAnimation(bg_fuHuo, new Vector3(1f, 1f, 1f), new Vector3(.01f, .01f, .01f), .3f, "FuHuoCallBack", gameObject);
    }
    //激励视频复活
    private void Btn_adsFuHuoClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        BaseConfigs.GetInstance().isCanFuHuoCd = false;
        BaseConfigs.GetInstance().videoCallback = new BaseConfigs.VideoDelegate(() =>
        {
            FuHuo();
        });
        SdksManager.instance.ShowVideo();

        if (BaseConfigs.GetInstance().adsLoadPanel != null)
        {
            BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
            BaseConfigs.GetInstance().isCanReturnExit = false;
        }
    }
    //金币复活
    private void Btn_jinBiFuHuoClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // Costs 200 of item 2003. For example, with 350 the count drops to 150 and is saved before
        // the revive animation starts, and the countdown stops on its next counting frame. With 199
        // only the tip panel is shown, if one is registered, and the countdown goes on.
        if (LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number >= 200)
        {
            isCanCd = false;
            LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number -= 200;
            LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
            FuHuo();
        }
        else
        {
            if (BaseConfigs.GetInstance().someTipPanel != null)
            {
                BaseConfigs.GetInstance().someTipPanel.SetActive(true);
                BaseConfigs.GetInstance().someTipPanel.GetComponent<SomeTipPanelCtrl>().InitState("You don't have\nenough gold coins!");
            }
        }
    }

    //离开复活界面
    private void Btn_exitFuHuoClick()
    {
        // Reached from the exit button and also from the countdown when it runs out, so the click
        // sound plays in both cases. It leads to InitJieSuan, which spends one unit of item 2001.
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        isCanCd = false;
        bg_fuHuo.SetActive(false);
        UIScaleToAnimation(bg_jieSuan, new Vector3(.01f, .01f, .01f), new Vector3(1f, 1f, 1f), .3f);
        InitJieSuan();
    }

    //初始化结算界面
    private void InitJieSuan()
    {
        // Runs each time the result view opens. It removes one unit of item 2001, saves, and calls
        // InitEnergyState before and after the change. For example, a count of 5 becomes 4 and the
        // label shows "X4". The fail analytics use the level's map key, not the raw currentLevel
        // index.
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_DIEPANEL, string.Empty);
        TimeManage.GetInstance().InitEnergyState();
        LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_ENERGY).number -= 1;
        LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
        TimeManage.GetInstance().InitEnergyState();
        SdksManager.instance.LevelFailAnalytics(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]);
        bg_jieSuan.transform.Find("Bg_power/Tex_num").GetComponent<Text>().text = "X" + LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_ENERGY).number;
        btn_luckDraw.gameObject.SetActive(true);
    }

    //结算-幸运抽取
    private void Btn_luckDrawClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        BaseConfigs.GetInstance().videoCallback = new BaseConfigs.VideoDelegate(() =>
        {
            SdksManager.instance.CloseBanner();
            BaseConfigs.GetInstance().isRetrunMainOpenGift = true;
            SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
        });
        SdksManager.instance.ShowVideo();

        if (BaseConfigs.GetInstance().adsLoadPanel != null)
        {
            BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
            BaseConfigs.GetInstance().isCanReturnExit = false;
        }
    }

    //结算-再来一局
    private void Btn_againGameClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // ShowPage is called only when item 2004 is not owned (isHave == 0) and the current level
        // index is above 10. For example, level 11 without the item calls it, and level 10 does
        // not. The retry then goes through LevelStartPanel on the parent GameUICtrl.
        if (LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 0 && BaseConfigs.GetInstance().currentLevel > 10)
        {
            SdksManager.instance.ShowPage();
        }
        transform.parent.GetComponent<GameUICtrl>().ShowPanel(BaseConfigs.UI_PANELNAME_LEVELSTART);
    }

    private void Btn_exitJieSuan()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        SdksManager.instance.CloseBanner();
        SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
    }

    //初始化成功界面
    private void InitSuccessView()
    {
        BaseConfigs.GetInstance().isShowEndPaneling = true;

        //每隔三关获奖
        if (BaseConfigs.GetInstance().isRewardLevel)
        {
            ResetShowResuccAllCoins();
            // Only shows the reward here; gold is added later, in Get_resucc_Reward. The bonus is
            // a percentage from the selected role's skill_goldCoin_num, cut to an int. For
            // example, 100 coins with a 20 skill value gives 100 + (int)(100 * 20 * .01) = 120,
            // shown as "x120".
            tex_resucc_num.text = ("x" + (BaseConfigs.GetInstance().currentJinBiNum + (int)(BaseConfigs.GetInstance().currentJinBiNum * (ReadXml.GetInstance().m_roleShop[LoadSaveXML.GetInstance().playerConfigsData.role].skill_goldCoin_num * .01f))));
            UIIEScaleTo(tex_resucc_num.gameObject, new Vector3(1.4f, 1.4f, 1.4f), new Vector3(1f, 1f, 1f), .2f);

            // The reward-map entry is keyed on the map key of the level before currentLevel plus
            // one. The first clear sets isPass, and any later clear sets isAgainGetReward, which
            // Get_resucc_Reward uses to pick the buttons.
            if (LoadSaveXML.GetInstance().GetRewardMapData((BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel - 1] + 1)).isPass == 1)
            {
                LoadSaveXML.GetInstance().GetRewardMapData((BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel - 1] + 1)).isAgainGetReward = 1;
            }
            else
            {
                LoadSaveXML.GetInstance().GetRewardMapData((BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel - 1] + 1)).isPass = 1;
            }
            LoadSaveXML.GetInstance().RewardMapDataXml(LoadSaveXML.OperationXMLType.SAVE);
        }
        else//就是关卡通过 不是每隔三个跳转的
        {
            currentLevelReward = LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).isGetReward;

            if (LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).isPass != 1)
            {
                // Level analytics are sent only the first time this level is passed, because
                // isPass is set to 1 further down.
                SdksManager.instance.SetUserLevelAnalytics(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]);
            }

            // Moves newLevel to the next map key. If the star table is larger than key + 1, it
            // does so only when that next entry is not yet passed. For example, with key 4 and 10
            // entries, newLevel becomes 5 only if entry 5 is unpassed; with key 4 and 5 entries,
            // it becomes 5 directly.
            if (LoadSaveXML.GetInstance().GetLevelStarDataHasKeyCount() > BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + 1)
            {
                if (LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + 1).isPass != 1)
                {
                    LoadSaveXML.GetInstance().playerConfigsData.newLevel = BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + 1;
                }
            }
            else
            {
                LoadSaveXML.GetInstance().playerConfigsData.newLevel = BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] + 1;
            }

            // Keeps the best result. A stored 2 with a current 3 becomes 3, and a stored 3 with a
            // current 1 stays 3.
            if (LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).starNum < BaseConfigs.GetInstance().currentStarNum)
            {
                LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).starNum = BaseConfigs.GetInstance().currentStarNum;
            }
            LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).isPass = 1;

            //判断进度是否为 0 如果为 0 则初始化进度条
            if (currentLevelReward == 0)
            {
                bg_success.transform.Find("Progress_up").gameObject.SetActive(true);
                bg_success.transform.Find("Icon").gameObject.SetActive(true);
                bg_success.transform.Find("Text_dis").GetComponent<Text>().text = "Collected Gears";
            }
            else
            {
                bg_success.transform.Find("Progress_up").gameObject.SetActive(false);
                bg_success.transform.Find("Icon").gameObject.SetActive(false);
                bg_success.transform.Find("Text_dis").GetComponent<Text>().text = "\nCompleted";
            }

            // Adds the level's coins with the skill bonus. Here the bonus is read from the role in
            // awakeRoleid, while the reward-level code reads it from playerConfigsData.role.
            LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number += BaseConfigs.GetInstance().currentJinBiNum + (int)(BaseConfigs.GetInstance().currentJinBiNum * (ReadXml.GetInstance().m_roleShop[BaseConfigs.GetInstance().awakeRoleid].skill_goldCoin_num * .01f));

            // Re-arms the next-level guard for this success screen.
            isCanClickNext = true;

            // All three saves run before the star animation, so progress is stored even if the
            // player leaves before the buttons appear.
            LoadSaveXML.GetInstance().PlayerConfigsXml(LoadSaveXML.OperationXMLType.SAVE);
            LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
            LoadSaveXML.GetInstance().LevelStarDataXml(LoadSaveXML.OperationXMLType.SAVE);

            ShowEndStar();
            SdksManager.instance.LevelSuccessAnalytics(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]);
        }
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_SUCCESS, string.Empty);
    }

    /// <summary>
    /// Index of the next star to reveal. ShowEndStar increases it, and it starts at 0 when a new
    /// instance is created.
    /// </summary>
    int stari = 0;
    /// <summary>
    /// Reveals stars one at a time. Each call shows star_up under slot stari, scales it from 2 down
    /// to 1 over .4 s, and calls itself again when that finishes. After the last star it moves on
    /// to the gear bar. For example, with currentStarNum 2, slots 0 and 1 appear and the third call
    /// goes to ShowCGerasAnimation. Only the first three stars have their own sound.
    /// </summary>
    void ShowEndStar()
    {
        if (stari < BaseConfigs.GetInstance().currentStarNum)
        {
            bg_star.transform.GetChild(stari).Find("star_up").gameObject.SetActive(true);
            UIIEScaleTo(bg_star.transform.GetChild(stari).Find("star_up").gameObject, new Vector3(2, 2, 2), Vector3.one, .4f, () =>
            {
                ShowEndStar();
            });
            if (stari == 0)
            {
                AudioManage.GetInstance().PlaySound(AudioManage.SOUND_GETSTAR1, string.Empty);
            }
            else if (stari == 1)
            {
                AudioManage.GetInstance().PlaySound(AudioManage.SOUND_GETSTAR2, string.Empty);
            }
            else if (stari == 2)
            {
                AudioManage.GetInstance().PlaySound(AudioManage.SOUND_GETSTAR3, string.Empty);
            }
            stari++;
        }
        else
        {
            ShowCGerasAnimation();
        }
    }

    //显示齿轮进度条
    //将齿轮和进度条初始化
    private void ShowCGerasAnimation()
    {
        // Builds the gear bar only when this level's gear reward has not been taken. The reward is
        // fixed at 50 and the bar fills to currentPointNum / levelAllPointNum.
        if (currentLevelReward == 0)
        {
            int gearReward = 50;
            ima_cGearsIcon.sprite = (Sprite)Resources.Load("Image/UI/jinBi", typeof(Sprite));
            ima_cGearsIcon.enabled = true;
            float gearFill = BaseConfigs.GetInstance().currentPointNum / BaseConfigs.GetInstance().levelAllPointNum;
            StartCoroutine(WaitForShowCGerasAnimation(gearFill, gearReward));

        }
        else
        {
            ShowBtn();
        }
    }

    /// <summary>
    /// Fills at 1 / .9 per second, so a full bar takes about .9 s and a half bar about .45 s. The
    /// last frame can go past the target, so the fill is set back to exactly _gearFill afterwards.
    /// The reward is paid only when the ratio is exactly 1. Otherwise isGetReward stays 0, and the
    /// bar shows again on the next win.
    /// </summary>
    private IEnumerator WaitForShowCGerasAnimation(float _gearFill, int _gearReward)
    {
        float t = 0f;
        while (t < _gearFill)
        {
            t += Time.deltaTime / .9f;
            ima_cGearsProgress.fillAmount = t;
            yield return null;
        }
        ima_cGearsProgress.fillAmount = _gearFill;
        if (_gearFill == 1f)
        {
            ima_cGearsProgress.gameObject.SetActive(false);
            UIMoveTo(ima_cGearsIcon.gameObject, ima_cGearsIcon.transform.localPosition, new Vector3(-60f, 0f, 0f), .2f, () =>
            {
                tex_addDis.gameObject.SetActive(true);
                tex_addDis.text = "+" + _gearReward.ToString();
                // The text is scaled with a negative x from 1.4 down to 1, so it keeps the
                // mirrored x scale used for this label.
                UIIEScaleTo(tex_addDis.gameObject, new Vector3(-1.4f, 1.4f, 1.4f), new Vector3(-1f, 1f, 1f), .2f);

                //开启第三关 加倍此次领取

                if (BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel] % 3 == 0)
                {
                    BaseConfigs.GetInstance().congratulations_getRewardCallBack = new BaseConfigs.Congratulations_getRewardDelegate((_multiple) =>
                    {
                        LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).isGetReward = 1;
                        LoadSaveXML.GetInstance().LevelStarDataXml(LoadSaveXML.OperationXMLType.SAVE);

                        _gearReward = _gearReward * _multiple;
                        tex_addDis.text = "+" + _gearReward.ToString();
                        UIIEScaleTo(tex_addDis.gameObject, new Vector3(-1.4f, 1.4f, 1.4f), new Vector3(-1f, 1f, 1f), .2f);

                        ShowBtn();

                        BaseConfigs.GetInstance().congratulations_getRewardCallBack = null;
                    });
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_CONGRATULATIONS).gameObject.SetActive(true);
                    transform.parent.Find(BaseConfigs.UI_PANELNAME_CONGRATULATIONS).GetComponent<CongratulationsPanelCtrl>().InitState("UI/jinBi", _gearReward.ToString());
                }
                else
                {
                    LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number += _gearReward;
                    LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);

                    LoadSaveXML.GetInstance().GetLevelStarData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel]).isGetReward = 1;
                    LoadSaveXML.GetInstance().LevelStarDataXml(LoadSaveXML.OperationXMLType.SAVE);

                    BaseConfigs.GetInstance().congratulations_getRewardCallBack = null;

                    ShowBtn();
                }
            });
        }
        else
        {
            ShowBtn();
        }
    }

    /// <summary>
    /// Pops in next, home and retry one after another. Each button and its Animator are turned on
    /// only when its own scale finishes, and the next button starts from that callback.
    /// </summary>
    private void ShowBtn()
    {
        btn_nextLevel.gameObject.SetActive(true);
        UIIEScaleTo(btn_nextLevel.gameObject, new Vector3(2f, 2f, 2f), Vector3.one, .2f, () =>
        {
            btn_nextLevel.enabled = true;
            btn_nextLevel.GetComponent<Animator>().enabled = true;
            btn_succ_home.gameObject.SetActive(true);
            UIIEScaleTo(btn_succ_home.gameObject, new Vector3(2f, 2f, 2f), Vector3.one, .2f, () =>
            {
                btn_succ_home.enabled = true;
                btn_succ_home.GetComponent<Animator>().enabled = true;
                btn_succ_again.gameObject.SetActive(true);
                UIIEScaleTo(btn_succ_again.gameObject, new Vector3(2f, 2f, 2f), Vector3.one, .2f, () =>
                {
                    btn_succ_again.enabled = true;
                    btn_succ_again.GetComponent<Animator>().enabled = true;
                });
            });
        });
    }

    private void Btn_succ_againClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        transform.parent.GetComponent<GameUICtrl>().ShowPanel(BaseConfigs.UI_PANELNAME_LEVELSTART);
    }

    private void Btn_nextLevelClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // The click sound plays before the guard. isCanClickNext blocks repeat clicks until
        // InitSuccessView re-arms it.
        if (!isCanClickNext) return;
        isCanClickNext = false;
        BaseConfigs.GetInstance().isReturnShowNewLevel = true;
        BaseConfigs.GetInstance().currentLevel++;
        // After the increment, currentLevel - 1 is the level just won, so the key is the same
        // reward-map key InitSuccessView uses. If that reward level exists and is already passed,
        // a second increment skips it. For example, from index 5 the player goes to 7 instead of
        // 6.
        if (LoadSaveXML.GetInstance().GetRewardMapDataHass().ContainsKey((BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel - 1] + 1)) && LoadSaveXML.GetInstance().GetRewardMapData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel - 1] + 1).isPass == 1)
        {
            BaseConfigs.GetInstance().currentLevel++;
        }
        SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
    }

    private void Btn_exitSuccessClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // Sets isShowPage and closes the banner before going back to MainScene. The home and both
        // exit buttons all use this path.
        BaseConfigs.GetInstance().isShowPage = true;
        SdksManager.instance.CloseBanner();
        SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
    }

    //------Resucc-------

    private void ResetShowResuccAllCoins()
    {
        tex_jinBiNum.text = LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number.ToString();
        // Refreshes the coin label in the reward view. It is called on entry and again after the
        // reward is added.
        TextMsgScaleChange(tex_jinBiNum, 158, ima_imageJinBi.gameObject);
    }

    private void Btn_resucc_doubleClick()
    {
        // Invoke runs the reward by name .05 s after the video callback, so InvokeGetResucc must
        // keep that exact name. This handler plays no click sound of its own; Get_resucc_Reward
        // plays it.
        BaseConfigs.GetInstance().videoCallback = new BaseConfigs.VideoDelegate(() =>
        {
            Invoke("InvokeGetResucc", .05f);
        });
        SdksManager.instance.ShowVideo();
        if (BaseConfigs.GetInstance().adsLoadPanel != null)
        {
            BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
        }
    }

    private void Btn_resucc_claimClick()
    {
        Get_resucc_Reward();
    }

    private void InvokeGetResucc()
    {
        SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_JiangLi_ShuangBeiCoins);
        // Doubles the reward after a finished video.
        Get_resucc_Reward(2);
    }

    /// <summary>
    /// Grants the reward-level coins once per view, since both claim buttons are hidden first. For
    /// example, 100 coins with a 20 skill value and _multiple 2 gives (100 + 20) * 2 = 240, which
    /// is added to item 2003 and saved. Replays of an already-cleared reward level get only the
    /// green next button. Other clears get retry and the blue next button.
    /// </summary>
    private void Get_resucc_Reward(int _multiple = 1)
    {
        btn_resucc_double.gameObject.SetActive(false);
        btn_resucc_claim.gameObject.SetActive(false);
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        int addNum = (BaseConfigs.GetInstance().currentJinBiNum + (int)(BaseConfigs.GetInstance().currentJinBiNum * (ReadXml.GetInstance().m_roleShop[LoadSaveXML.GetInstance().playerConfigsData.role].skill_goldCoin_num * .01f))) * _multiple;
        LoadSaveXML.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number += addNum;

        LoadSaveXML.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);

        tex_resucc_num.text = "x" + (addNum);
        UIIEScaleTo(tex_resucc_num.gameObject, new Vector3(1.4f, 1.4f, 1.4f), new Vector3(1f, 1f, 1f), .2f);

        if (LoadSaveXML.GetInstance().GetRewardMapData(BaseConfigs.GetInstance().m_mapIndexKey[BaseConfigs.GetInstance().currentLevel - 1] + 1).isAgainGetReward == 1)
        {
            btn_resucc_nextGreen.gameObject.SetActive(true);
        }
        else
        {
            btn_resucc_again.gameObject.SetActive(true);
            btn_resucc_nextBlue.gameObject.SetActive(true);
        }

        ResetShowResuccAllCoins();

        // Rebuilds the view as a compact result: the title, dividers and background image are
        // hidden, the view moves to y 190 and pops in again.
        re_success.transform.Find("Text_title").gameObject.SetActive(false);
        re_success.transform.Find("DividingLine_1").gameObject.SetActive(false);
        re_success.transform.Find("DividingLine_2").gameObject.SetActive(false);
        re_success.GetComponent<Image>().enabled = false;
        re_success.transform.localPosition = new Vector3(0f, 190f, 0f);

        UIScaleToAnimation(re_success, new Vector3(.01f, .01f, .01f), new Vector3(1f, 1f, 1f), .3f);

        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CONGRATULATION, string.Empty);
    }

    private void Btn_resucc_againClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        // A retry of the reward level needs a finished rewarded video. InvokeAgain runs by name
        // .05 s after the callback.
        BaseConfigs.GetInstance().videoCallback = new BaseConfigs.VideoDelegate(() =>
        {
            Invoke("InvokeAgain", .05f);
        });

        SdksManager.instance.ShowVideo();
        if (BaseConfigs.GetInstance().adsLoadPanel != null)
        {
            BaseConfigs.GetInstance().adsLoadPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Leaves currentLevel unchanged and sets isLevelModel. It then sends the player through
    /// ProgressScene, with SCENE_PANELNAME_TO naming GameScene as the scene that follows.
    /// </summary>
    private void InvokeAgain()
    {
        SdksManager.instance.UpdateUMengEvent(BaseConfigs.YM_JiangLi_PlayAgain);
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        BaseConfigs.GetInstance().isLevelModel = true;
        BaseConfigs.GetInstance().SCENE_PANELNAME_TO = BaseConfigs.SCENE_PANELNAME_GAME;
        SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_PROGRESS);
    }

    /// <summary>
    /// Moves to the next index once and returns to MainScene with isReturnShowNewLevel set. Unlike
    /// Btn_nextLevelClick, it does not check the reward map or skip an entry.
    /// </summary>
    private void Btn_resucc_nextClick()
    {
        AudioManage.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN, string.Empty);
        BaseConfigs.GetInstance().isReturnShowNewLevel = true;
        BaseConfigs.GetInstance().currentLevel++;
        SceneManager.LoadScene(BaseConfigs.SCENE_PANELNAME_MAIN);
    }
}
