// The rules that the jobs rest on: pickups, obstacles, revive by coins, power refill, coin purchases,
// a walled-in monster, the magnifier's view and the level map after a bonus stage.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test begins with Play.Start, which resets statics and singletons and opens a fresh
/// temporary save folder, so no state carries over between tests.
/// </summary>
public class RuleTests
{
    [Fact]
    public void Pickups_GearStarCoinAndGift_EachCountOnce()
    {
        Play.Start();
        Play.PlayMap("1000 4001 4002 4003 6001 5000");
        Play.Do("key D");
        BaseConfigs game = Singleton<BaseConfigs>.GetInstance();
        // Collecting the three counters into float arrays checks them in one assert; each pickup
        // on the row must add exactly one.
        Assert.Equal(new[] { 1f, 1f, 1f }, new[] { game.currentPointNum, game.currentStarNum, game.currentJinBiNum });
        Assert.True(Play.Active("Canvas/BG_star/Star1/item"));
        // The coin label is expected with a leading space, so a one-coin count reads " 1".
        Assert.Equal(" 1", Play.Text("Canvas/Image_jinBi/Text_JinBiNum"));
        Play.Do("click Canvas/Btn_gift");
        Assert.True(Play.Active("Canvas/OpenLevelGiftPanel"));
    }

    [Fact]
    public void Magnet_PullsACoinBesideThePath_OnlyForAMagnetRole()
    {
        // The game is restarted for each role, so the second pass does not start with coins from
        // the first; only role 1002 expects the off-path coin.
        foreach (int role in new[] { 1001, 1002 })
        {
            Play.Start();
            Play.Do("click Canvas/Btn_start");
            // The role is set after the menu opens and before PlayMap starts the level.
            Play.Saves.playerConfigsData.role = role;
            Play.PlayMap("1000 5000 5000 5000", "0 4003 0 0");
            Play.Do("key D");
            Assert.Equal(role == 1002 ? 1 : 0, Singleton<BaseConfigs>.GetInstance().currentJinBiNum);
        }
    }

    [Theory]
    [InlineData("1000 5000 5003", "key D")]
    [InlineData("1000 5000 5000 5008", "frames 1")]
    [InlineData("1000 5000 5000 5013", "frames 1")]
    [InlineData("1000 5019 0", "frames 150")]
    [InlineData("1000 5000 500201", "key D")]
    [InlineData("1000 5000 5000|0 0 5000|5020 5000 5000", "key D,key S")]
    public void Obstacles_KillThePlayer(string rows, string commands)
    {
        Play.Start();
        // InlineData can only pass strings, so map rows are joined with '|' and commands with ','
        // and split back here.
        Play.PlayMap(rows.Split('|'));
        Play.Do(commands.Split(','));
        // The extra 150 frames let the death finish before the revive panel is checked.
        Play.Do("frames 150");
        Assert.True(Play.Active("Canvas/EndPanel/BG_fuHuo"));
    }

    [Fact]
    public void ReviveByCoins_Costs200()
    {
        Play.Start();
        Play.Do("click Canvas/Btn_start");
        // With 250 coins and a revive cost of 200, the check below expects 50 left.
        Play.Saves.GetItemsPropData(2003).number = 250;
        Play.PlayMap("1000 5000 500201");
        Play.Do("key D", "click Canvas/EndPanel/BG_fuHuo/Btn_jinBiFuHuo");
        Assert.Equal(50, Play.Item(2003));
        Assert.False(Play.Active("Canvas/EndPanel"));
        Assert.False(Singleton<BaseConfigs>.GetInstance().isPlayerDie);
    }

    [Fact]
    public void Power_RefillsOneUnitPerTenMinutes_AndCoinsFillItToMax()
    {
        Play.Start();
        Play.Do("click Canvas/Btn_start");
        Play.Saves.GetItemsPropData(2001).number = 7;
        // A timestamp 601 seconds back is just past ten minutes, so one frame should refill one
        // unit: 7 becomes 8.
        Play.Saves.playerConfigsData.adsEnergyTimeStamp = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 601;
        Play.Do("frames 1");
        Assert.Equal(8, Play.Item(2001));
        Assert.NotEqual("MAX", Play.Text("Canvas/Image_power/Tex_powerProgress"));
        // Like UpToLevel6, this sets isNew, then leaves and reopens the menu before opening the
        // shop.
        Play.Saves.playerConfigsData.isNew = 1;
        Play.Do("key Escape", "click Canvas/Btn_start", "click Canvas/Image_power/Btn_add",
            "click " + Play.PowerUps + "2001/BtnView/Viewport/Content/Btn_jinBiBuy");
        // The coin purchase fills power from 8 to 10, and the label then reads MAX.
        Assert.Equal(10, Play.Item(2001));
        Assert.Equal(0, Play.Item(2003));
        Assert.Equal("MAX", Play.Text("Canvas/Image_power/Tex_powerProgress"));
    }

    [Fact]
    public void Monster_WalledInOnBothSides_WaitsInPlace()
    {
        Play.Start();
        Play.PlayMap("1000 5000 0 5013 0");
        Play.Do("frames 150");
        // After 150 frames the monster's code 5013 is still at this cell of the map array.
        Assert.Equal(5013, Singleton<BaseConfigs>.GetInstance().mapArray[9][12]);
    }

    [Fact]
    public void Magnifier_ViewMovesOnlyWhileDragged_AndStopsAtTheMapsEdge()
    {
        // The screen size is changed for this test only; the finally block restores 1080x1920 and
        // clears the touches for later tests.
        Screen.width = 720;
        Screen.height = 1280;
        try
        {
            Play.Start();
            // A row of 31 cells makes the map wide enough for the view to move.
            Play.PlayMap("1000" + string.Concat(System.Linq.Enumerable.Repeat(" 5000", 30)));
            Play.Do("click Canvas/BG_daoJuLanfdj/Ima_fdj");
            Transform camera = Program.Find("MainCamera").transform;
            float x = camera.position.x;
            foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary })
            {
                Input.touches = new[] { new Touch { phase = phase, deltaPosition = new Vector2(phase == TouchPhase.Moved ? -50 : 0, 0) } };
                Play.Do(phase == TouchPhase.Stationary ? "frames 50" : "frames 1");
            }
            // Began and Moved move the view once by one unit; the 50 Stationary frames must not
            // move it further.
            Assert.Equal(x + 1, camera.position.x, 3);
            Assert.Equal(camera.GetComponent<Camera>().orthographicSize + 1, camera.position.y, 3);
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
            Input.touches = new Touch[0];
        }
    }

    [Fact]
    public void NextFromAPassedLevel_UnlocksTheNewestLevelPastABonusStage()
    {
        Play.Start();
        Play.UpToLevel6();
        Play.Level(1);
        // Level 1 is won after UpToLevel6 marked levels 1 to 5 passed, so Next should unlock slot
        // 7.
        Play.Do("key D", "key S", "key A", "click Canvas/EndPanel/BG_success/Btn_nextLevel", "frames 150");
        Assert.True(Program.Find(Play.Levels + "7").GetComponent<UnityEngine.UI.Button>().interactable);
    }
}
