/*
 * Drives the main menu. Awake resets shared game flags in the BaseConfigs singleton and caches
 * child buttons, panels and texts by hierarchy path. It publishes this object and a few shared
 * panels through BaseConfigs so other panel scripts can reach them, opens the level tab and
 * refreshes the coin and energy readouts. Flags left in BaseConfigs before this scene loads decide
 * whether the luck draw, a tip panel or an SDK page opens on arrival. Three tab handlers each
 * activate one of the shop, level and option panels and hide the other two, while LateUpdate
 * redraws the energy countdown every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainUICtrl : UIManage {

    private Button btn_powerAdd;            //电量加号按钮
    private Button btn_jinBiAdd;            //金币加号按钮
    private Button btn_shop;                //商店按钮
    private Button btn_levelModel;          //关卡模式按钮
    private Button btn_option;              //选项按钮
    private GameObject shopPanel;           //商店面板
    private GameObject levelModelPanel;     //关卡模式面板
    private GameObject optionPanel;         //选项面板

    private Button btn_openGift;            //打开礼包按钮
    private Button btn_freeShield;          //免费护盾按钮
    private GameObject openBoxPanel;        //礼包界面
    private GameObject luckDrawPanel;       //抽奖界面

    private Text t_jinBiNum;                //金币数
    private Text t_power;                   //电力数
    private Text t_energyCountDown;         //电量恢复倒计时
    private Image ima_energyProgress;       //电量补充进度条
    private Text t_level;                   //等级文本
    private Image exp_up;                   //经验条上面的图片
    private Text t_exp;                     //经验条文本

    /// <summary>
    /// 倒计时 分 秒
    /// </summary>
    private int min;
    /// <summary>
    /// Whole minutes and leftover seconds of TimeManage.adsEnergySecond, recomputed every
    /// LateUpdate by ShowEnergyProgressTex.
    /// </summary>
    private int sec;

    /// <summary>
    /// Unity runs Awake before Start, so Start can rely on mask_obj being recorded here. Every
    /// transform.Find path must match the scene hierarchy, because a path that isn't found returns
    /// null and the GetComponent or gameObject access after it throws.
    /// </summary>
    void Awake()
    {
        //初始化一些游戏状态
        Singleton<BaseConfigs>.GetInstance().isPlayerDie = false;
        Singleton<BaseConfigs>.GetInstance().isPause = false;
        Singleton<BaseConfigs>.GetInstance().isShowEndPaneling = false;
        // Clearing the pool dictionary, along with resetting the death, pause and end-panel flags
        // above, keeps state from the previous scene from carrying into the menu.
        MonoSingleton<Pool>.GetInstance().dic.Clear();
        //播放背景音乐
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_BGM);
        // The next lines publish this object as mainUI_gameObject. OpenBoxPanelCtrl fetches this
        // component through it to call GetPanel and ChangeMoneyDis, so it must be set before any
        // gift popup is used.
        Singleton<BaseConfigs>.GetInstance().isMainScene = true;
        //记录主界面对象
        Singleton<BaseConfigs>.GetInstance().mainUI_gameObject = this.gameObject;
        //记录提示面板
        Singleton<BaseConfigs>.GetInstance().someTipPanel = transform.Find("SomeTipPanel").gameObject;
        //记录加载界面
        Singleton<BaseConfigs>.GetInstance().adsLoadPanel = transform.Find("AdsLoadPanel").gameObject;
        //找到电量按钮,添加事件
        btn_powerAdd = transform.Find("Image_power/Btn_add").GetComponent<Button>();
        //找到金币按钮,添加金币点击事件
        btn_jinBiAdd = transform.Find("Image_jinBi/Btn_add").GetComponent<Button>();
        //找到商店按钮,添加点击事件
        btn_shop = transform.Find("Btn_shop").GetComponent<Button>();
        //找到关卡模式按钮,添加点击事件
        btn_levelModel = transform.Find("Btn_levelModel").GetComponent<Button>();
        //找到选项按钮,添加点击事件
        btn_option = transform.Find("Btn_option").GetComponent<Button>();
        // The energy add, coin add and free shield buttons all share Btn_showCoinsShopCilck, which
        // opens the shop with isShowRoleShop false. Only the shop tab sets that flag true.
        btn_powerAdd.onClick.AddListener(Btn_showCoinsShopCilck);
        btn_jinBiAdd.onClick.AddListener(Btn_showCoinsShopCilck);
        btn_shop.onClick.AddListener(Btn_shopClick);
        btn_levelModel.onClick.AddListener(Btn_levelModelClick);
        btn_option.onClick.AddListener(Btn_optionClick);
        //找到商店提示界面对象,记录
        shopPanel = transform.Find("ShopPanel").gameObject;
        //找到主页界面对象,记录
        levelModelPanel = transform.Find("LevelModelPanel").gameObject;
        //找到选项界面对象,记录
        optionPanel = transform.Find("OptionPanel").gameObject;
        //找到礼包面板按钮上的打开按钮,添加事件
        btn_openGift = transform.Find("LevelModelPanel/Image_gift/Btn_openGift").GetComponent<Button>();
        btn_openGift.onClick.AddListener(Btn_openGiftClick);
        //找到金币面板上的获得免费护盾按钮,添加点击事件
        btn_freeShield = transform.Find("LevelModelPanel/Image_shield/Btn_freeShield").GetComponent<Button>();
        btn_freeShield.onClick.AddListener(Btn_showCoinsShopCilck);
        //找到礼包界面对象
        openBoxPanel = transform.Find("OpenBoxPanel").gameObject;
        //找到抽奖主界面对象
        luckDrawPanel = transform.Find("LuckDrawPanel").gameObject;

        //主界面金币数文本对象
        t_jinBiNum = transform.Find("Image_jinBi/Text_JinBiNum").GetComponent<Text>();
        //主界面电量数文本对象
        t_power = transform.Find("Image_power/power/Text_power_num").GetComponent<Text>();
        //主界面电量倒计时文本对象
        t_energyCountDown = transform.Find ("Image_power/Tex_powerProgress").GetComponent<Text>();
        //主界面电力补充进度条
        ima_energyProgress = transform.Find("Image_power/power_up").GetComponent<Image>();
        //主界面玩家级别的文本对象
        t_level = transform.Find("BG_playerLevel/Text_level").GetComponent<Text>();
        //主界面玩家级别进度条
        exp_up = transform.Find("BG_playerLevel/Exp_down/Exp_up").GetComponent<Image>();
        //主界面玩家级别文本
        t_exp = transform.Find("BG_playerLevel/Exp_down/Text_exp").GetComponent<Text>();

        //记录遮罩对象
        Singleton<BaseConfigs>.GetInstance().mask_obj = transform.Find("Mask").gameObject;

        //默认进入主页
        Btn_levelModelClick();
        //改变金币的显示
        ChangeMoneyDis();
        //改变电量的显示
        ChangePowerDis();
        ChangeLevelExpDis();

        //如果从主界面进入到礼包界面购买，则打开抽奖界面
        if (Singleton<BaseConfigs>.GetInstance().isRetrunMainOpenGift)
        {
            // Each return flag is cleared before it is acted on, so the panel opens once per time
            // the flag was set.
            Singleton<BaseConfigs>.GetInstance().isRetrunMainOpenGift = false;
            Btn_luckDrawClick();
        }
        //如果从主界面进入到获得电量界面购买，则打开提示面板
        if (Singleton<BaseConfigs>.GetInstance().isRetrunMainBuyPower)
        {
            Singleton<BaseConfigs>.GetInstance().isRetrunMainBuyPower = false;
            GetPanel(BaseConfigs.UI_PANELNAME_TIP).gameObject.SetActive(true);
            // InitState receives 2001, the same item id whose count ChangePowerDis shows.
            GetPanel(BaseConfigs.UI_PANELNAME_TIP).GetComponent<TipPanelCtrl>().InitState(BaseConfigs.PROP_ENERGY);
        }

        //如果在结束界面进入不了某一个关卡时，则进入到这里
        if (Singleton<BaseConfigs>.GetInstance().isShowPage)
        {
            Singleton<BaseConfigs>.GetInstance().isShowPage = false;
            // ShowPage is skipped once item 2004 has isHave 1, the flag the restore callback in
            // Start sets.
            if(Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave == 0)
            SdksManager.instance.ShowPage();
        }

        //初始化 每日礼包 以及 电量倒计时时间
        MonoSingleton<TimeManage>.GetInstance().InitGiftState();
        // The gift and energy timers are initialised last. LateUpdate then reads adsEnergySecond
        // and isCanUpdateEnergy from TimeManage every frame.
        MonoSingleton<TimeManage>.GetInstance().InitEnergyState();
    }

    void Start()
    {
        // When isNew is 0 the menu is locked. The mask is shown, every cached button except the
        // level tab is made non-interactable, and a purchase restore is started.
        if(Singleton<LoadSaveXML>.GetInstance().playerConfigsData.isNew == 0)
        {
            Singleton<BaseConfigs>.GetInstance().mask_obj.SetActive(true);
            btn_powerAdd.interactable = false;
            btn_jinBiAdd.interactable = false;
            btn_shop.interactable = false;
            btn_option.interactable = false;
            btn_openGift.interactable = false;
            btn_freeShield.interactable = false;
            // The shared purchaseCallback is assigned before RestorePurchases is called. The
            // handler acts only on a successful state with an id that parses to 2004, and
            // int.Parse throws on an id that isn't numeric.
            Singleton<BaseConfigs>.GetInstance().purchaseCallback = (PurchaseState state, string id) =>
            {
                if (state == PurchaseState.successed)
                {
                    if(int.Parse(id) == BaseConfigs.PROP_REMOVEADS){
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).isHave = 1;
                        // Each successful callback for 2004 marks the item owned and adds one to
                        // its count, then saves the item data. A repeated callback therefore adds
                        // one more.
                        Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_REMOVEADS).number += 1;
                        Singleton<LoadSaveXML>.GetInstance().ItemsPropDataXml(LoadSaveXML.OperationXMLType.SAVE);
                    }
                }
            };
            PurchaseManager.Instance.RestorePurchases();
        }
    }

    void Update()
    {
        // OpenBoxPanelCtrl clears isCanReturnExit while its ad loading panel is shown, which
        // blocks this Escape exit.
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<BaseConfigs>.GetInstance().isCanReturnExit)
        {
            SceneManager.LoadScene("LoadScene");
        }
    }

    /// <summary>
    /// 改变显示UI
    /// </summary>
    void LateUpdate()
    {
        ShowEnergyProgressTex();
    }

    /// <summary>
    /// 改变关卡信息的显示
    /// </summary>
    public void ChangeLevelExpDis()
    {
        // Both texts are built from playerConfigsData.level. t_exp puts the level into a label
        // that ends in a fixed 20.
        t_level.text = Singleton<LoadSaveXML>.GetInstance().playerConfigsData.level.ToString();
        t_exp.text = "得分 X" + Singleton<LoadSaveXML>.GetInstance().playerConfigsData.level.ToString() + " 最大 20";
    }

    /// <summary>
    /// 改变金币数量的显示
    /// </summary>
    public void ChangeMoneyDis()
    {
        // Shows item 2003's count. OpenBoxPanelCtrl calls this after deducting 200 of it for a
        // gift, so the header stays current.
        t_jinBiNum.text = Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_COINS).number.ToString();
        TextMsgScaleChange(t_jinBiNum, 158, transform.Find("Image_jinBi/Image_jinBi").gameObject);
    }

    /// <summary>
    /// 改变电量数量的显示
    /// </summary>
    public void ChangePowerDis()
    {
        // Prefixes the item 2001 count with "X", so a count of 3 shows as "X3".
        t_power.text = "X" + Singleton<LoadSaveXML>.GetInstance().GetItemsPropData(BaseConfigs.PROP_ENERGY).number.ToString();
    }

    /// <summary>
    /// 显示提示电量进度条
    /// </summary>
    void ShowEnergyProgressTex()
    {
        // Example: adsEnergySecond 125 gives min 2 and sec 5, so the text reads "2:05".
        min = MonoSingleton<TimeManage>.GetInstance().adsEnergySecond / 60;
        sec = MonoSingleton<TimeManage>.GetInstance().adsEnergySecond - min * 60;
        //如果电量不再恢复，则取消倒计时并满进度条显示
        if(MonoSingleton<TimeManage>.GetInstance().isCanUpdateEnergy == false)
        {
            // When TimeManage reports no refill running, the text shows MAX and the bar is full,
            // whatever adsEnergySecond holds.
            t_energyCountDown.text = "MAX";
            ima_energyProgress.fillAmount = 1;
        }else{
            t_energyCountDown.text = min + ":" + sec.ToString("00");
            // The bar fills as adsEnergySecond counts down from 600 to 0, e.g. 125 gives (600 -
            // 125) / 600 ≈ 0.79. The 600f divisor forces float division; with an int divisor the
            // result would truncate to 0.
            ima_energyProgress.fillAmount = (600 - MonoSingleton<TimeManage>.GetInstance().adsEnergySecond) / 600f;
        }
    }

    //=====================按钮事件===============================

    public GameObject GetPanel(string _panelName)
    {
        // Looks up a child by name or path under this object. For a name that isn't found,
        // transform.Find returns null and .gameObject throws. OpenBoxPanelCtrl uses this for
        // LuckDrawPanel and TipPanel.
        return transform.Find(_panelName).gameObject;
    }

    /// <summary>
    /// 打开在线商店
    /// </summary>
    public void Btn_shopClick()
    {
        // The flag is set before ShowShopView. If the shop is already open, only the flag changes
        // and the panel isn't re-enabled.
        Singleton<BaseConfigs>.GetInstance().isShowRoleShop = true;
        ShowShopView();
    }

    public void Btn_showCoinsShopCilck()
    {
        Singleton<BaseConfigs>.GetInstance().isShowRoleShop = false;
        ShowShopView();
    }

    /// <summary>
    /// All three tab methods share one pattern. The click sound always plays, and the method
    /// returns early if its panel is already active. Otherwise it activates its panel, hides the
    /// other two and makes its own button non-interactable. Its button gets the btnBgNotClick
    /// sprite raised to y 60, and the others get btnBgCanClick at y 29. Adding a tab means updating
    /// all three methods.
    /// </summary>
    private void ShowShopView()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        if (shopPanel.activeInHierarchy == true) return;
        shopPanel.SetActive(true);
        levelModelPanel.SetActive(false);
        optionPanel.SetActive(false);

        btn_shop.interactable = false;
        btn_levelModel.interactable = true;
        btn_option.interactable = true;

        // Sprites are loaded by Resources path on every switch, and a missing asset yields null
        // through the as cast.
        btn_shop.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgNotClick", typeof(Sprite)) as Sprite;
        btn_levelModel.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgCanClick", typeof(Sprite)) as Sprite;
        btn_option.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgCanClick", typeof(Sprite)) as Sprite;

        btn_shop.transform.Find("bg").localPosition = new Vector3(0, 60, 0);
        btn_levelModel.transform.Find("bg").localPosition = new Vector3(0, 29, 0);
        btn_option.transform.Find("bg").localPosition = new Vector3(0, 29, 0);
    }

    /// <summary>
    /// 进入主页
    /// </summary>
    void Btn_levelModelClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        // Because of this early return, the call from Awake styles the tab buttons only when
        // LevelModelPanel starts inactive in the scene.
        if (levelModelPanel.activeInHierarchy == true) return;
        shopPanel.SetActive(false);
        levelModelPanel.SetActive(true);
        optionPanel.SetActive(false);

        btn_shop.interactable = true;
        btn_levelModel.interactable = false;
        btn_option.interactable = true;

        btn_shop.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgCanClick", typeof(Sprite)) as Sprite;
        btn_levelModel.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgNotClick", typeof(Sprite)) as Sprite;
        btn_option.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgCanClick", typeof(Sprite)) as Sprite;

        btn_shop.transform.Find("bg").localPosition = new Vector3(0, 29, 0);
        btn_levelModel.transform.Find("bg").localPosition = new Vector3(0, 60, 0);
        btn_option.transform.Find("bg").localPosition = new Vector3(0, 29, 0);
    }

    /// <summary>
    /// 进入选项
    /// </summary>
    void Btn_optionClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);
        if (optionPanel.activeInHierarchy == true) return;
        shopPanel.SetActive(false);
        levelModelPanel.SetActive(false);
        optionPanel.SetActive(true);

        btn_shop.interactable = true;
        btn_levelModel.interactable = true;
        btn_option.interactable = false;

        btn_shop.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgCanClick", typeof(Sprite)) as Sprite;
        btn_levelModel.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgCanClick", typeof(Sprite)) as Sprite;
        btn_option.transform.Find("bg").GetComponent<Image>().sprite = Resources.Load("Image/UI/btnBgNotClick", typeof(Sprite)) as Sprite;

        btn_shop.transform.Find("bg").localPosition = new Vector3(0, 29, 0);
        btn_levelModel.transform.Find("bg").localPosition = new Vector3(0, 29, 0);
        btn_option.transform.Find("bg").localPosition = new Vector3(0, 60, 0);
    }

    /// <summary>
    /// 抽奖开始
    /// </summary>
    void Btn_luckDrawClick()
    {
        // Opens the luck draw with no click sound and no gift checks. Awake calls it for the
        // return-from-gift case.
        luckDrawPanel.SetActive(true);
    }

    /// <summary>
    /// 打开礼包点击
    /// </summary>
    void Btn_openGiftClick()
    {
        MonoSingleton<AudioManage>.GetInstance().PlaySound(AudioManage.SOUND_CLICKBTN);

        // LevelStartPanel, a child of the level panel, is hidden first if it is showing, then the
        // gift box popup opens.
        if (levelModelPanel.transform.Find(BaseConfigs.UI_PANELNAME_LEVELSTART).gameObject.activeInHierarchy)
        {
            levelModelPanel.transform.Find(BaseConfigs.UI_PANELNAME_LEVELSTART).gameObject.SetActive(false);
        }
        openBoxPanel.SetActive(true);
    }

    void OnDestroy()
    {
        // Stops any pending Invoke calls on this component. OnDisable below does the same when it
        // is only disabled.
        CancelInvoke();
    }

    void OnDisable()
    {
        CancelInvoke();
    }
}
