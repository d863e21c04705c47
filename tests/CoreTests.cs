/*
 * Tests for the core game rules: that singletons survive a scene reload, how a bullet
 * configuration owns, replaces and levels spells, the cost and text of upgrades, controller
 * connect events, the loading screen's callback and how the lobby and debug menu refuse bad
 * requests. Each test starts from the fresh program that GameTest builds and drives it by text
 * commands through Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Input;
using Core.Shooting;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using static Core.Shooting.BehaviourConfigurations;

public class CoreTests : GameTest
{
    [Fact]
    public void ALaterCopyOfASingletonIsDestroyedAndTheFirstKept()
    {
        // Loading Main Menu again brings the manager's scene back; the instance taken before must
        // still be the live one and the only one found.
        var first = PlayerManager.Instance;
        Run("load Main Menu");
        Assert.Same(first, PlayerManager.Instance);
        Assert.Single(Object.FindObjectsOfType<PlayerManager>());
    }

    [Fact]
    public void BulletConfigurationOwnsReplacesAndLevelsItsSpells()
    {
        var config = new BulletConfiguration();
        // Level 0 means a spell is owned at its base level; a fresh configuration owns singleShot
        // and simpleDamage this way.
        Assert.Equal(0, config.GetLevelForUpgrade(singleShot.Upgrade));
        Assert.Equal(0, config.GetLevelForUpgrade(simpleDamage.Upgrade));
        Assert.DoesNotContain(simpleDamage, config.GetNewSpells());
        // Two upgrades succeed and the third is refused, so a spell tops out two levels above its
        // base.
        Assert.True(config.TryUpgrade(simpleDamage.Upgrade) && config.TryUpgrade(simpleDamage.Upgrade));
        Assert.False(config.TryUpgrade(simpleDamage.Upgrade));
        Assert.DoesNotContain(simpleDamage, config.GetUpgradableSpells());

        // rangeDamage takes simpleDamage's place, so simpleDamage drops to level -1 (not owned)
        // and is offered as new again.
        Assert.True(config.TryAdd(rangeDamage));
        Assert.Equal(-1, config.GetLevelForUpgrade(simpleDamage.Upgrade));
        Assert.Contains(simpleDamage, config.GetNewSpells());
        Assert.True(config.TryAdd(boomerangFlight));
        Assert.False(config.TryAdd(boomerangFlight));
        // steeringFlight replaces boomerangFlight in the same way, so the boomerang can no longer
        // be upgraded.
        Assert.True(config.TryAdd(steeringFlight));
        Assert.False(config.HasUpgrade(boomerangFlight.Upgrade));
        Assert.False(config.TryUpgrade(boomerangFlight.Upgrade));
        Assert.True(config.TryAdd(dotShot) && config.TryAdd(slowShot));
        // Hit behaviours keep several spells side by side; the non-null entries come in the order
        // they were added.
        Assert.Equal(new IBehaviour[] { rangeDamage, dotShot, slowShot }, config.HitBehaviour.Where(hit => hit != null));
    }

    [Fact]
    public void AnUpgradeGivesCostAndDescriptionPerLevel()
    {
        var upgrade = simpleDamage.Upgrade;
        // Costs are read per level: level 0 costs nothing, then 2 and 3.
        Assert.Equal(new[] { 0, 2, 3 }, Enumerable.Range(0, 3).Select(upgrade.GetCost));
        Assert.Equal("Damage: +50%", upgrade.GetUpgradeDescription(1));

        var speeds = ScriptableObject.CreateInstance<Upgrades>();
        speeds.isAbsolute = true;
        // An absolute upgrade shows the stat itself instead of a percentage: level 1 reads entry
        // 1, giving "Speed: 15" and cost 4.
        speeds.upgrade = new[] { new UpgradeLevel { stat = 12, cost = 1 }, new UpgradeLevel { stat = 15, cost = 4 } };
        var absolute = new Upgrade("Boomerang", "Returns.", "Speed", speeds);
        Assert.Equal("Speed: 15", absolute.GetUpgradeDescription(1));
        Assert.Equal(4, absolute.GetCost(1));
    }

    [Fact]
    public void ControllerManagerRaisesConnectAndDisconnectFromJoystickNames()
    {
        var changes = new List<string>();
        // Each event is recorded as controller id and connect state, so order and count of events
        // are both checked.
        ControllerManager.Instance.ControllerChanged += (_, e) => changes.Add($"{e.Controller.Id} {e.IsConnected}");
        Run("connect 2", "connect 1", "disconnect 2");
        Assert.Equal(new[] { "2 True", "1 True", "2 False" }, changes);
        Assert.Equal(new[] { 1 }, ControllerManager.ConnectedControllers.Select(c => c.Id));
    }

    [Fact]
    public void LoadingScreenCallsBackOnceTheSceneHasLoaded()
    {
        StartMatch(1);
        var loaded = new List<string>();
        LoadingScreen.Instance.LoadScene("Main Menu", () => loaded.Add(SceneManager.GetActiveScene().name));
        // The callback must not run at the call itself, only after time passes and the load
        // completes, and then exactly once.
        Assert.Empty(loaded);
        Run("run 0.1", "load Main");
        Assert.Equal(new[] { "Main Menu" }, loaded);
    }

    [Fact]
    public void LobbyAndDebugMenuRefuseUnknownOrRepeatedRequests()
    {
        var manager = PlayerManager.Instance;
        // A controller number out of range throws rather than returning false.
        Assert.Throws<ArgumentOutOfRangeException>(() => manager.RegisterPlayer(5, out _));
        Assert.True(manager.RegisterPlayer(2, out var playerId) && playerId == 0);
        Assert.False(manager.RegisterPlayer(2, out playerId));
        // A controller that is already registered is refused and its player id comes back as -1.
        Assert.Equal(-1, playerId);
        Assert.False(manager.DeregisterPlayer(3));
        // An unknown debug method is reported by a log line, not an exception, which would fail
        // the test in Dispose.
        Run("debug NoSuchMethod");
        Assert.Contains("Log: Debug menu: no live object has a debug method \"NoSuchMethod\"", logs);
    }
}
