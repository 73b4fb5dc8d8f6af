using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of the game, driven through the example host.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartPanel_ShowsLocksCustomBattleUntilLevelTenAndQuits()
    {
        Assert.True(Shown("StartPanel"));
        Assert.True(Get<Image>("LockImage").enabled);
        Do("click CustomBattle");
        Assert.Equal("Unlock at least level 10 to play custom battle !", TextOf("Message"));
        Assert.Equal("MainScene", Scene);

        GameStorageManager.UnlockLevel(9);
        Host.Start();
        Assert.False(Get<Image>("LockImage").enabled);
        Do("click CustomBattle");
        Assert.Equal("CustomBattle", Scene);

        Host.Start();
        Do("click Exit");
        Assert.True(Host.Quitting);
    }
}
