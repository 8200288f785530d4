// One short test per job of the game, driven through the host's commands.
using UnityEngine;
using Xunit;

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
        Play.Do("key Escape", "click Canvas/ExitGamePanel/BG/Btn_yes");
        Assert.True(Application.isQuit);
    }
}
