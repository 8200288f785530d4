using System.Collections.Generic;
using UnityEngine;


public class BaseConfigs : Singleton<BaseConfigs>
{
    public GameObject mainUI_gameObject;
    public GameObject player_gameObject;

    public int[][] mapArray;
    public GameObject[][] mapObjects;
    public List<GameObject> obs_genSuis;
    public List<GameObject> obs_chuanSongMens;
    public List<GameObject> obs_allPointStarJinbs;
    public GameObject[][] tuoWei_list;

    public int newLevelIndex = 0;
    public int awakeRoleid;

    #region baseData
    public const int MAPTYPE_ENDPOINT = 99999;
    public const int MAPTYPE_PLAYER = 1000;
    public const int MAPTYPE_NONE = 5000;
    public const int MAPTYPE_NONE_NOTALLOWED = 0;
    public const int MAPTYPE_POINT = 4001;
    public const int MAPTYPE_STAR = 4002;
    public const int MAPTYPE_JINBI = 4003;
    public const int MAPTYPE_WALL = 5001;
    public const int MAPTYPE_DIANWANG_L = 500201;
    public const int MAPTYPE_DIANWANG_R = 500202;
    public const int MAPTYPE_DIANWANG_U = 500203;
    public const int MAPTYPE_DIANWANG_D = 500204;
    public const int MAPTYPE_JIANCIWALL_LEFT = 5003;
    public const int MAPTYPE_JIANCIWALL_RIGHT = 5004;
    public const int MAPTYPE_JIANCIWALL_UP = 5005;
    public const int MAPTYPE_JIANCIWALL_DOWN = 5006;
    public const int MAPTYPE_JIANCIKUAI = 5007;
    public const int MAPTYPE_PENHUO_LEFT = 5008;
    public const int MAPTYPE_PENHUO_RIGHT = 5009;
    public const int MAPTYPE_PENHUO_UP = 5010;
    public const int MAPTYPE_PENHUO_DOWN = 5011;
    public const int MAPTYPE_JIASU = 5012;
    public const int MAPTYPE_GUAIWU_LR = 5013;
    public const int MAPTYPE_GUAIWU_UD = 5014;
    public const int MAPTYPE_TANSHE_LD = 5015;
    public const int MAPTYPE_TANSHE_RD = 5016;
    public const int MAPTYPE_TANSHE_LU = 5017;
    public const int MAPTYPE_TANSHE_RU = 5018;
    public const int MAPTYPE_BIANDA = 5019;
    public const int MAPTYPE_GENSUI = 5020;
    public const int MAPTYPE_JIANCI = 5021;
    public const int MAPTYPE_PENHUO_BULLET = 5022;
    public const int MAPTYPE_YIDONGWALL_LR = 5023;
    public const int MAPTYPE_YIDONGWALL_UD = 5024;
    public const int MAPTYPE_BIANHUA = 5025;
    public const int MAPTYPE_XUANZHUAN = 5026;

    public const int MAPTYPE_CHUANSONGMEN_01 = 53010101;
    public const int MAPTYPE_CHUANSONGMEN_02 = 53010102;
    public const int MAPTYPE_CHUANSONGMEN_03 = 53010103;
    public const int MAPTYPE_CHUANSONGMEN_04 = 53010104;
    public const int MAPTYPE_CHUANSONGMEN_05 = 53010105;
    public const int MAPTYPE_CHUANSONGMEN_06 = 53010106;
    public const int MAPTYPE_CHUANSONGMEN_07 = 53010107;
    public const int MAPTYPE_CHUANSONGMEN_08 = 53010108;
    public const int MAPTYPE_CHUANSONGMEN_09 = 53010109;
    public const int MAPTYPE_CHUANSONGMEN_10 = 53010110;
    public const int MAPTYPE_CHUANSONGMEN_11 = 53010111;
    public const int MAPTYPE_CHUANSONGMEN_12 = 53010112;
    public const int MAPTYPE_CHUANSONGMEN_13 = 53010113;
    public const int MAPTYPE_CHUANSONGMEN_14 = 53010114;
    public const int MAPTYPE_CHUANSONGMEN_15 = 53010115;
    public const int MAPTYPE_CHUANSONGMEN_16 = 53010116;
    public const int MAPTYPE_CHUANSONGMEN_17 = 53010117;
    public const int MAPTYPE_CHUANSONGMEN_18 = 53010118;
    public const int MAPTYPE_CHUANSONGMEN_19 = 53010119;
    public const int MAPTYPE_CHUANSONGMEN_20 = 53010120;


    public const int MAPTYPE_GIFT = 6001;
    public const int PROP_ENERGY = 2001;
    public const int PROP_SHIELD = 2002;
    public const int PROP_COINS = 2003;
    public const int PROP_REMOVEADS = 2004;

    //物理判定类型
    public const string PHYSICSTYPE_POINT = "4001(Clone)";
    public const string PHYSICSTYPE_STAR = "4002(Clone)";
    public const string PHYSICSTYPE_JINBI = "4003(Clone)";
    public const string PHYSICSTYPE_JIANCI = "5021(Clone)";
    public const string PHYSICSTYPE_GIFT = "6001(Clone)";

    //定义UI面板
    public const string UI_PANELNAME_ENDPANEL = "EndPanel";
    public const string UI_PANELNAME_PAUSEPANEL = "PausePanel";
    public const string UI_PANELNAME_LEVELSTART = "LevelStartPanel";
    public const string UI_PANELNAME_COUNTDOWN = "CountDownPanel";
    public const string UI_PANELNAME_GET = "GetPanel";
    public const string UI_PANELNAME_TIP = "TipPanel";
    public const string UI_PANELNAME_CONGRATULATIONS = "CongratulationsPanel";

    //定义场景
    public const string SCENE_PANELNAME_MAIN = "MainScene";
    public const string SCENE_PANELNAME_GAME = "GameScene";
    public const string SCENE_PANELNAME_PROGRESS = "ProgressScene";


    //定义描边颜色
    public const string BULE_OUTLINE_COLOR = "00293AFF";
    public const string GREEN_OUTLINE_COLOR = "053100FF";

    //定义AppLovin按钮关键字符串
    public const string YM_JiangLi_ShuangBeiCoins = "1001";
    public const string YM_JiangLi_PlayAgain = "1002";
    public const string YM_FuHuo = "1003";
    public const string YM_LevelGift_Open = "1004";
    public const string YM_LevelStart_BuyShield = "1005";
    public const string YM_Main_OpenGift = "1006";
    public const string YM_Shop_Coins_BuyEnergy = "1007";
    public const string YM_LevelGive_Role_2 = "1008";
    public const string YM_LevelGive_Role_4 = "1009";
    public const string YM_LevelGive_Coins_5 = "1010";
    public const string YM_LevelGive_Role_6 = "1011";
    public const string YM_LevelGive_Role_8 = "1012";
    public const string YM_LevelGive_Shiled_10 = "1013";
    public const string YM_LevelGive_Role_11 = "1014";
    public const string YM_LevelGive_Shiled_12 = "1015";
    public const string YM_LevelGive_Shiled_16 = "1016";
    public const string YM_LevelGive_Coins_18 = "1017";
    public const string YM_LevelGive_Role_20 = "1019";

    public const string YM_Level_SuccessShuangBeiCoins = "1020";
    #endregion

    #region GameData
    public int currentRewardLevel = 0;
    public string rewardLevelString = string.Empty;

    public string SCENE_PANELNAME_TO = SCENE_PANELNAME_GAME;
    public int currentLevel = 1;
    public bool isLevelModel = true;

    public int currentMaxTaskIndex = 1;

    public float currentPointNum = 0;
    public int currentStarNum = 0;
    public int currentJinBiNum = 0;

    public float levelAllPointNum = 0;

    public bool isLoaded;
    public bool isMainScene;
    public bool isRewardLevel;
    public bool isRetrunMainOpenGift;
    public bool isRetrunMainBuyPower;
    public bool isShowPage;
    public bool isReturnShowNewLevel;
    public bool isShowEndPaneling;
    public bool isShowSuccess;
    public bool isSuccess;
    public bool isPause;
    public bool isFirstShowLoadScene = true;
    public bool isPlayerDie;
    public bool isHuDun;
    public float y_change_num = 0;

    public bool isFollowing = false;
    public bool isCanMagnet = false;
    public bool isFollowYiDongWall;
    public bool isFangDaJing;
    public bool isShowRoleShop;

    public bool isCanFuHuoCd = true;


    public Dictionary<int, int> m_mapIndexKey = new Dictionary<int, int>();
    public Dictionary<int, int> m_rewardAddMapIndexKey = new Dictionary<int, int>();

    public delegate void Congratulations_getRewardDelegate(int _multiple);
    public Congratulations_getRewardDelegate congratulations_getRewardCallBack;

    public delegate void GetPanel_delegate();
    public GetPanel_delegate GetPanel_callBack;

    public bool isCanReturnExit = true;

    #endregion
    #region MethodData


    /// <summary>
    /// 获取16进制颜色
    /// </summary>
    /// <param name="_colorStr"></param>
    /// <returns></returns>
    public Color GetColor(string _colorStr)
    {
        Color _yzColor;
        ColorUtility.TryParseHtmlString(_colorStr, out _yzColor);
        return _yzColor;
    }

    public delegate void PageDelegate();
    public PageDelegate pageCallback;
    public void basePageCallBack(AdState adst, string msg)
    {
        switch(adst)
        {
            case AdState.closed:
            case AdState.failed:
            case AdState.timeout:
                if (pageCallback != null)
                    pageCallback();
                break;
        }

        pageCallback = null;
    }

    public delegate void VideoDelegate();
    public VideoDelegate videoCallback;
    public void baseVideoCallBack(AdState adst, string msg)
    {
        switch(adst)
        {
            case AdState.failed:
                if (someTipPanel != null)
                {
                    someTipPanel.SetActive(true);
                    someTipPanel.GetComponent<SomeTipPanelCtrl>().InitState("No Video\nplease\u00A0check\u00A0your\u00A0network");
                }
                break;
            
            case AdState.timeout:
                if (someTipPanel != null)
                {
                    someTipPanel.SetActive(true);
                    someTipPanel.GetComponent<SomeTipPanelCtrl>().InitState("Bad\u00A0connection\nplease\u00A0check\u00A0your\u00A0network");
                }
                break;
            
            case AdState.loaded:
                break;
            
            case AdState.successed:
                if (videoCallback != null)
                    videoCallback();
                break;
        }

        if (adsLoadPanel != null)
        {
            adsLoadPanel.SetActive(false);
        }
        isCanFuHuoCd = true;
        isPause = false;
        isCanReturnExit = true;
    }
    public GameObject someTipPanel;
    public GameObject level_1_btn;
    public GameObject mask_obj;
    public GameObject adsLoadPanel;

    public delegate void BannerDelegate(AdState adst);
    public BannerDelegate bannerCallback;

    //bannner点击屏蔽回调
    public void baseBannerCallBack(AdState adst, string msg)
    {
        if (bannerCallback != null)
            bannerCallback(adst);
    }

    public delegate void PurchaseDelegate(PurchaseState state, string id);
    public PurchaseDelegate purchaseCallback;
    public void basePurchaseCallback(PurchaseState state, string id)
    {
        if (purchaseCallback != null)
            purchaseCallback(state, id);
    }


    public Sprite ResLoadSprite(string _path)
    {
        return Resources.Load(_path, typeof(Sprite)) as Sprite;
    }
    #endregion

    #region 安卓动作

    /// <summary>
    /// 震动
    /// </summary>
    public void Shake()
    {
#if UNITY_ANDROID
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using (AndroidJavaObject VibratorActivity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            VibratorActivity.Call("Shake", 28);
        }
#endif
    }
    #endregion
}
