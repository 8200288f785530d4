// One short test per job of the game, driven through the host's commands.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a game with Play.Start, which returns the folder the saves go to, then drives
/// it with Play.Do, whose strings run in order: "click" and "toggle" take a path of object names,
/// "key" a key, "swipe" a direction, "tap" a bare tap and "frames N" runs N frames. Play.PowerUps,
/// Play.Levels and Play.StartPanel are path prefixes to which an id or child name is appended.
/// </summary>
public class JobTests
{
    [Fact]
    public void Start_ShowsTheStartButton_AndEscapeOpensTheExitPanel()
    {
        Play.Start();
        Assert.True(Play.Active("Canvas/Btn_start"));
        Play.Do("key Escape");
        Assert.True(Play.Active("Canvas/ExitGamePanel"));
        Play.Do("click Canvas/ExitGamePanel/BG/Btn_no");
        Assert.False(Play.Active("Canvas/ExitGamePanel"));
        // The commands of one Do call run one after the other, so the panel Escape reopens is up
        // when Yes is clicked.
        Play.Do("key Escape", "click Canvas/ExitGamePanel/BG/Btn_yes");
        Assert.True(Application.isQuit);
    }

    [Fact]
    public void MainMenu_ShowsTheSaves_AndIsLockedForANewPlayerUntilLevel1IsWon()
    {
        Play.Start();
        Play.Do("click Canvas/Btn_start");
        Assert.Equal("100", Play.Text("Canvas/Image_jinBi/Text_JinBiNum"));
        RectTransform coins = (RectTransform)Program.Find("Canvas/Image_jinBi/Text_JinBiNum").transform, icon = (RectTransform)Program.Find("Canvas/Image_jinBi/Image_jinBi").transform;
        // Positions are taken as centres: the icon's centre plus half its width is its right edge,
        // and the text's centre minus half its width is its left edge, so the coin count must
        // begin exactly where the icon ends.
        Assert.Equal(icon.localPosition.x + icon.rect.width / 2, coins.localPosition.x - coins.rect.width / 2);
        Assert.Equal("X10", Play.Text("Canvas/Image_power/power/Text_power_num"));
        Assert.Equal("1", Play.Text("Canvas/BG_playerLevel/Text_level"));
        // The shop button is locked for a new player, and the later click opens the shop only
        // because WinLevel1 has run first.
        Assert.False(Program.Find("Canvas/Btn_shop").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.True(Play.Logged("RestorePurchases: nothing to restore"));
        Play.WinLevel1();
        Play.Do("click Canvas/Btn_shop");
        Assert.True(Play.Active("Canvas/ShopPanel"));
        // Opening the options panel closes the shop panel.
        Play.Do("click Canvas/Btn_option");
        Assert.True(Play.Active("Canvas/OptionPanel"));
        Assert.False(Play.Active("Canvas/ShopPanel"));
    }

    [Fact]
    public void Shop_BuysWithCoinsAndVideos_ButMoneyBuysNothing()
    {
        Play.Start();
        Play.WinLevel1();
        string role = "Canvas/ShopPanel/BG/RoleScroll/Viewport/Content/RoleShopItem(Clone)/";
        Play.Do("click Canvas/Btn_shop", "click " + role + "1002");
        // The coins from winning level 1 are not enough for role 1002, so the tip panel reports a
        // lack of gold.
        Assert.Contains("enough gold coins", Play.Text("Canvas/TipPanel/BG/Tex_display"));
        Play.Do("click Canvas/TipPanel/BG/Btn_exit", "click Canvas/ShopPanel/BG/Btn_power");
        Assert.False(Program.Find(Play.PowerUps + "2001/BtnView/Viewport/Content/Btn_adsBuy").GetComponent<UnityEngine.UI.Button>().interactable);
        Play.Do("click " + Play.PowerUps + "2002/BtnView/Viewport/Content/Btn_jinBiBuy");
        Assert.True(Play.Active("Canvas/TipPanel"));
        Play.Do("click Canvas/TipPanel/BG/Btn_exit");
        // Below max again, the power's video button is offered once more.
        Play.Saves.GetItemsPropData(2001).number = 5;
        // Going to the options and back to the shop makes the power rows show the changed count,
        // which is why the button is checked only after this.
        Play.Do("click Canvas/Btn_option", "click Canvas/Btn_shop", "click Canvas/ShopPanel/BG/Btn_power");
        Assert.True(Program.Find(Play.PowerUps + "2001/BtnView/Viewport/Content/Btn_adsBuy").GetComponent<UnityEngine.UI.Button>().interactable);
        // Two video buys of item 2003, each with a tap after it, bring the count to 351.
        for (int i = 0; i < 2; i++)
            Play.Do("click " + Play.PowerUps + "2003/BtnView/Viewport/Content/Btn_adsBuy", "tap");
        Assert.Equal(351, Play.Item(2003));
        Assert.Equal(1, Play.Saves.playerConfigsData.adsCoinsTimes);
        // A real-money purchase fails in this host: the log records it and item 2004 stays
        // unowned, isHave 0.
        Play.Do("click " + Play.PowerUps + "2004/BtnView/Viewport/Content/Btn_moneyBuy");
        Assert.True(Play.Logged("Purchase 2004: failed"));
        Assert.Equal(0, Play.Saves.GetItemsPropData(2004).isHave);
        // Buying role 1002 now succeeds and takes item 2003 from 351 to 51, a cost of 300, and
        // selects the role at once.
        Play.Do("click Canvas/ShopPanel/BG/Btn_role", "click " + role + "1002", "tap");
        Assert.Equal(51, Play.Item(2003));
        Assert.Equal(1002, Play.Saves.playerConfigsData.role);
        // Selecting the owned role 1001 leaves the bought 1002 offering Use rather than a price.
        Play.Do("click " + role + "1001");
        Assert.Equal(1001, Play.Saves.playerConfigsData.role);
        Assert.Equal("Use", Play.Text(role + "1002/Text_notBuyDis"));
    }

    [Fact]
    public void Options_TogglesAreSaved_AndShownAgainAfterARestart()
    {
        string folder = Play.Start();
        Play.WinLevel1();
        // One toggle each turns sound effects and vibration off, stored as 0 in the player config.
        Play.Do("click Canvas/Btn_option", "toggle Canvas/OptionPanel/BG/Tog_soundEffect", "toggle Canvas/OptionPanel/BG/Tog_screenVibrates");
        Assert.Equal(0, Play.Saves.playerConfigsData.isPlaySound);
        Assert.Equal(0, Play.Saves.playerConfigsData.isPlayVibrates);
        // Starting again on the same folder reloads what was saved, so the toggle state, the 151
        // coins and level 1's pass all come back.
        Play.Start(folder);
        Play.Do("click Canvas/Btn_start", "click Canvas/Btn_option");
        Assert.False(Program.Find("Canvas/OptionPanel/BG/Tog_soundEffect").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Assert.Equal("151", Play.Text("Canvas/Image_jinBi/Text_JinBiNum"));
        Assert.Equal(1, Play.Saves.GetLevelStarData(1).isPass);
    }

    [Fact]
    public void OpenBoxAndLuckDraw_TheFreeGiftSpinsTheWheel_AndThePrizeIsGranted()
    {
        Play.Start();
        Play.WinLevel1();
        Play.Do("click Canvas/LevelModelPanel/Image_gift/Btn_openGift", "click Canvas/OpenBoxPanel/BG/Btn_open");
        // The wheel spins by itself, so its start button can't add a second turn.
        Assert.False(Program.Find("Canvas/LuckDrawPanel/Btn_startLuckDraw").GetComponent<UnityEngine.UI.Button>().interactable);
        // 600 frames let the spin finish; by then the box panel is gone and the congratulations
        // panel holds the prize.
        Play.Do("frames 600");
        Assert.False(Play.Active("Canvas/OpenBoxPanel"));
        var panel = Program.Find("Canvas/CongratulationsPanel").GetComponent<CongratulationsPanelCtrl>();
        // rewardType, read from the panel's field, is the key of the prize's row in
        // m_luckDrawCofig, whose number is the amount shown.
        int prize = (int)Play.Field(panel, "rewardType");
        LuckDrawConfigData row = ReadXml.GetInstance().m_luckDrawCofig[prize];
        Assert.Equal(row.number.ToString(), Play.Text("Canvas/CongratulationsPanel/BG/bg1/Text_display"));
        // give_type 1 grants the item give_id, any other type grants chips of the role give_id, so
        // the count compared before and after depends on the row.
        int before = row.give_type == 1 ? Play.Item(row.give_id) : Play.Saves.GetRoleIsHaveData(row.give_id).chips;
        Play.Do("click Canvas/CongratulationsPanel/BG/Btn_get");
        int after = row.give_type == 1 ? Play.Item(row.give_id) : Play.Saves.GetRoleIsHaveData(row.give_id).chips;
        Assert.Equal(before + row.number, after);
        // The timed gift is spent: the next one costs a video.
        Play.Do("click Canvas/LevelModelPanel/Image_gift/Btn_openGift");
        Assert.Equal("Open", Play.Text("Canvas/OpenBoxPanel/BG/Btn_open/Tex_price"));
        Play.Do("click Canvas/OpenBoxPanel/BG/Btn_open");
        Assert.Equal(2, Play.Saves.playerConfigsData.adsGiftTimes);
        Assert.True(Play.Active("Canvas/LuckDrawPanel"));
    }

    [Fact]
    public void LevelGift_ByVideoGivesItsCoinsOnce()
    {
        Play.Start();
        Play.WinLevel1();
        Play.Do("click " + Play.Levels + "2", "click " + Play.StartPanel + "Btn_startGame", "tap");
        // The button's listeners are run straight from onClick; the game then stays paused until
        // 150 frames have passed.
        Program.Find("Canvas/LevelGivePanel/BG/Btn_get").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(Singleton<BaseConfigs>.GetInstance().isPause);
        Play.Do("frames 150");
        Assert.False(Singleton<BaseConfigs>.GetInstance().isPause);
        // Winning level 1 leaves item 2003 at 151 and the gift adds 2000, the number the get panel
        // shows.
        Assert.Equal(151 + 2000, Play.Item(2003));
        Assert.Equal("2000", Play.Text("Canvas/GetPanel/BG/Tex_num"));
        Assert.Equal(1, Play.Saves.GetLevelGiveData(2).times);
        Play.Do("tap", "click Canvas/Btn_pause", "click Canvas/PausePanel/BG/Btn_returnMain");
        // Starting level 2 again shows no gift panel, since its times count is already 1.
        Play.Do("click " + Play.Levels + "2", "click " + Play.StartPanel + "Btn_startGame");
        Assert.False(Play.Active("Canvas/LevelGivePanel"));
    }

    [Fact]
    public void FreeShield_OpensTheShop_AndTheStartPanelGivesAShieldForAVideo()
    {
        Play.Start();
        Play.WinLevel1();
        Play.Do("click Canvas/LevelModelPanel/Image_shield/Btn_freeShield");
        Assert.True(Play.Active(Play.PowerUps + "2002"));
        // The start panel's video shield takes item 2002 to 2 and also starts the level, as the
        // scene name GameScene shows.
        Play.Do("click Canvas/Btn_levelModel", "click " + Play.Levels + "2", "click " + Play.StartPanel + "Btn_adsHuDun");
        Assert.Equal(2, Play.Item(2002));
        Assert.Equal(2, Play.Saves.playerConfigsData.adsShieldTimes);
        Assert.Equal("GameScene", Engine.sceneName);
    }

    [Fact]
    public void Tasks_AClaimedRowMakesWayForTheNextTask()
    {
        Play.Start();
        Play.Do("click Canvas/Btn_start", "click Canvas/Btn_task");
        string content = "Canvas/TaskPanel/BG/TaskScroll/Viewport/Content";
        // The task list shows three rows, each named by its task id.
        Assert.Equal(new[] { "1", "2", "3" }, Program.Find(content).transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(ReadXml.GetInstance().m_task[1].displayInformation, Play.Text(content + "/1/Text_display"));
        Play.Do("click " + content + "/1/Btn_get");
        // Claiming task 1 removes its row and task 4 joins at the end.
        Assert.Equal(new[] { "2", "3", "4" }, Program.Find(content).transform.Cast<Transform>().Select(t => t.name));
        Play.Do("click Canvas/TaskPanel/BG/Btn_exit");
        Assert.False(Play.Active("Canvas/TaskPanel"));
    }

    [Fact]
    public void LevelSelect_LockedLevelsRefuse_AndStartingCostsPower()
    {
        Play.Start();
        Play.WinLevel1();
        // After winning only level 1, level 3 is locked, so its start panel stays hidden.
        Play.Do("click " + Play.Levels + "3");
        Assert.False(Play.Active("Canvas/LevelModelPanel/LevelStartPanel"));
        // Level 1 was won with one star: the first star is lit and the second is not.
        Assert.True(Play.Active(Play.Levels + "1/StarList/Star1/star_up"));
        Assert.False(Play.Active(Play.Levels + "1/StarList/Star2/star_up"));
        // With no power left, starting level 2 shows the energy tip and the game stays in
        // MainScene.
        Play.Saves.GetItemsPropData(2001).number = 0;
        Play.Do("click " + Play.Levels + "2", "click " + Play.StartPanel + "Btn_startGame");
        Assert.Contains("enough Energy", Play.Text("Canvas/TipPanel/BG/Tex_display"));
        Assert.Equal("MainScene", Engine.sceneName);
    }

    [Fact]
    public void PlayAndWin_Level1_CountsItsPickups_SavesTheStars_AndUnlocksLevel2()
    {
        Play.Start();
        Play.Level(1);
        // A swipe right brings the player's wide value to 14 and the pickup count to 3.
        Play.Do("swipe right");
        Assert.Equal(14, Play.Player.wide);
        Assert.Equal(3, Singleton<BaseConfigs>.GetInstance().currentPointNum);
        Play.Do("swipe down", "key A");
        Assert.True(Play.Active("Canvas/EndPanel/BG_success"));
        Assert.Equal("Level - 1\nYou Win", Play.Text("Canvas/EndPanel/BG_success/Text_title"));
        // The win records one star, sets newLevel to 2 and takes item 2003 from the starting 100
        // to 151.
        Assert.Equal(1, Play.Saves.GetLevelStarData(1).starNum);
        Assert.Equal(2, Play.Saves.playerConfigsData.newLevel);
        Assert.Equal(151, Play.Item(2003));
        Play.Do("click Canvas/EndPanel/BG_success/Btn_nextLevel", "frames 150");
        Assert.Equal("Level - 2", Play.Text(Play.StartPanel + "Text_title"));
    }

    [Fact]
    public void BonusStage_DoubleRewardByVideo()
    {
        Play.Start();
        Play.UpToLevel6();
        Play.Do("click " + Play.Levels + "6");
        Assert.Equal("Bonus Stage - 1", Play.Text("Canvas/LevelModelPanel/LevelStartPanel/LevelRewardView/Text_title"));
        Play.Do("click Canvas/LevelModelPanel/LevelStartPanel/LevelRewardView/Btn_startGame", "key D", "key S", "key A");
        // The bonus stage pays x7; doubling it by video gives 14, so item 2003 ends at 100 plus
        // 14.
        Assert.Equal("x7", Play.Text("Canvas/EndPanel/Re_success/Text_num"));
        Play.Do("click Canvas/EndPanel/Re_success/Btn_double");
        Assert.Equal(100 + 14, Play.Item(2003));
    }

    [Fact]
    public void DieAndRevive_ShieldThenVideo_ThenGivingUpCostsAPower()
    {
        Play.Start();
        Play.WinLevel1();
        Play.Level(2);
        // Using the shield before the hit lets the player survive it: no end panel, and
        // isPlayerDie stays false.
        Play.Do("key D", "click Canvas/BG_daoJuLan/Image_huDun", "key W");
        Assert.False(Play.Active("Canvas/EndPanel"));
        Assert.False(Singleton<BaseConfigs>.GetInstance().isPlayerDie);
        Play.Do("key D", "key W");
        Assert.True(Play.Active("Canvas/EndPanel/BG_fuHuo"));
        // Reviving by coins fails for lack of gold and shows SomeTipPanel; the video revive then
        // closes the end panel.
        Play.Do("click Canvas/EndPanel/BG_fuHuo/Btn_jinBiFuHuo");
        Assert.Contains("enough gold coins", Play.Text("Canvas/SomeTipPanel/BG/Tex_title"));
        Play.Do("click Canvas/EndPanel/BG_fuHuo/Btn_adsFuHuo");
        Assert.False(Play.Active("Canvas/EndPanel"));
        // Dying again leads to the settlement panel, item 2001 ends at 9, one under the X10 a new
        // player starts with, and a LevelFail 2 event is logged.
        Play.Do("key D", "key W");
        Assert.True(Play.Active("Canvas/EndPanel/BG_jieSuan"));
        Assert.Equal(9, Play.Item(2001));
        Assert.Contains("LevelFail 2", SdksManager.events);
    }

    [Fact]
    public void Pause_StopsPlay_ResumeContinues_HomeReturnsToTheMenu()
    {
        Play.Start();
        Play.Level(1);
        // While paused, a D key press leaves wide at 10; after resuming and 150 frames the same
        // press takes it to 14.
        Play.Do("click Canvas/Btn_pause", "key D");
        Assert.Equal(10, Play.Player.wide);
        Assert.True(Program.Find("Canvas/PausePanel/BG/Tog_screenVibrates").GetComponent<UnityEngine.UI.Toggle>().isOn);
        Play.Do("click Canvas/PausePanel/BG/Btn_returnGame", "frames 150", "key D");
        Assert.Equal(14, Play.Player.wide);
        Play.Do("click Canvas/Btn_pause", "click Canvas/PausePanel/BG/Btn_returnMain");
        Assert.Equal("MainScene", Engine.sceneName);
        // Play.Field goes through AdManager's googleAd to its bannerView, which must be hidden
        // once back in the menu.
        Assert.False(((GoogleMobileAds.Api.BannerView)Play.Field(Play.Field(AdManager.instance, "googleAd"), "bannerView")).visible);
    }

    [Fact]
    public void TipAndNewPlayerPanels_AndTheMagnifier()
    {
        Play.Start();
        Play.Level(1);
        Play.Do("click Canvas/Btn_pause", "click Canvas/PausePanel/BG/Btn_returnMain", "click " + Play.Levels + "1");
        Play.Saves.GetItemsPropData(2001).number = 0;
        // With no power, OK on the tip opens the shop at the row of power item 2001.
        Play.Do("click " + Play.StartPanel + "Btn_startGame", "click Canvas/TipPanel/BG/Btn_ok");
        Assert.True(Play.Active(Play.PowerUps + "2001"));
        Play.Saves.GetItemsPropData(2001).number = 1;
        // With one power the level starts, and the new-player panel shows until a tap dismisses
        // it.
        Play.Do("click Canvas/Btn_levelModel", "click " + Play.Levels + "1", "click " + Play.StartPanel + "Btn_startGame");
        Assert.True(Play.Active("Canvas/NewPlayerPanel"));
        Play.Do("tap");
        Assert.False(Play.Active("Canvas/NewPlayerPanel"));
        Play.Do("click Canvas/BG_daoJuLanfdj/Ima_fdj");
        Assert.True(Singleton<BaseConfigs>.GetInstance().isFangDaJing);
    }

    [Fact]
    public void AdsAndAnalytics_GoThroughTheSdkToTheGamesCallbacks()
    {
        Play.Start();
        Assert.True(SdksManager.isInit);
        bool watched = false;
        Singleton<BaseConfigs>.GetInstance().videoCallback = () => watched = true;
        SdksManager.instance.ShowVideo();
        // One frame is run before checking that ShowVideo has reached videoCallback.
        Play.Do("frames 1");
        Assert.True(watched);
        // A shown video leaves the interstitial's load; a shown interstitial is gone.
        FaceBookAdScript facebook = new FaceBookAdScript();
        facebook.LoadInterstitial();
        facebook.LoadRewardedVideo();
        Assert.True(facebook.ShowRewardedVideo());
        Assert.True(facebook.ShowInterstitial());
        // Only the rewarded video is loaded again, so the interstitial shown above can't be shown
        // a second time.
        facebook.LoadRewardedVideo();
        Assert.False(facebook.ShowInterstitial());
        Play.WinLevel1();
        // Among events that start with Level or Set, winning level 1 logs the level start, the
        // user level and the success, in that order.
        Assert.Equal(new[] { "LevelStart 1", "SetUserLevel 1", "LevelSuccess 1" }, SdksManager.events.Where(e => e.StartsWith("Level") || e.StartsWith("Set")));
    }

    [Fact]
    public void Saves_AreEncrypted_AndReadBackAfterARestart()
    {
        string folder = Play.Start();
        Play.WinLevel1();
        string file = System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "ItemsPropData.dat"));
        // The stored items file holds no '<', yet Decrypt turns it back into text that contains
        // item 2003.
        Assert.DoesNotContain("<", file);
        Assert.Contains("2003", Play.Saves.Decrypt(file));
        Play.Start(folder);
        // After a restart on the same folder the coins, level 1's star and isNew 1 are all read
        // back.
        Assert.Equal(151, Play.Item(2003));
        Assert.Equal(1, Play.Saves.GetLevelStarData(1).starNum);
        Assert.Equal(1, Play.Saves.playerConfigsData.isNew);
    }
}
