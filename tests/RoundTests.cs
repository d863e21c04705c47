/*
 * Tests of the rounds: the last player standing ends a round, points follow the order of deaths,
 * the shop between rounds lists, scrolls and sells spells, and the game returns to the main menu
 * when the rounds run out. The test registers on the event bus to log each round end with its
 * rounds left and death order, each point distribution, and the last score shown for each player
 * id.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Events;
using Core.Shooting;
using pEventBus;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Core.Shooting.BehaviourConfigurations;

public class RoundTests : GameTest, IEventReceiver<RoundFinishedEvent>, IEventReceiver<PointDistributionDoneEvent>, IEventReceiver<PlayerScoreChangedEvent>
{
    private readonly List<string> events = new();
    /// <summary>
    /// Indexed by player id; an id that never gets a score stays 0.
    /// </summary>
    private readonly int[] shownScores = new int[4];

    public RoundTests() => EventBus.Register(this);

    void IEventReceiver<RoundFinishedEvent>.OnEvent(RoundFinishedEvent e) => events.Add($"{e.roundsLeft} left: {string.Join(",", e.deathSequence)}");
    void IEventReceiver<PointDistributionDoneEvent>.OnEvent(PointDistributionDoneEvent e) => events.Add("points");
    void IEventReceiver<PlayerScoreChangedEvent>.OnEvent(PlayerScoreChangedEvent e) => shownScores[e.playerId] = e.newScore;

    private static void Scroll(int controller, int direction, int times)
    {
        // Each step pushes the left stick, releases it and waits 0.3 s; direction -1 moves down
        // the list.
        for (var i = 0; i < times; i++) Run($"axis {controller} LeftVertical {direction}", $"axis {controller} LeftVertical 0", "run 0.3");
    }

    [Fact]
    public void TheLastPlayerStandingEndsTheRoundAndScoresFollowTheDeathOrder()
    {
        StartMatch(3);
        Run("debug KillFirstPlayer");
        // With three players, the first death leaves two standing and does not end the round.
        Assert.Empty(events);
        Run("debug KillFirstPlayer", "debug PrintScore");
        // The death order lists the survivor last, and points go 1, 2, 3 in that order.
        Assert.Equal(new[] { "2 left: 0,1,2", "points" }, events);
        Assert.False(Zone.Instance.enabled);
        Assert.Equal(new[] { 1, 2, 3 }, new[] { 0, 1, 2 }.Select(ScoreManager.Instance.GetScore));
        Assert.Contains("Log: Player 2: 3 points", logs);
        Run("run 0.6");
        Assert.Null(Find("Player 2"));

        Run("debug SetAllPlayersReady");
        // Scores are shown when the next round starts; the fourth, unused slot stays 0.
        Assert.Equal(new[] { 1, 2, 3, 0 }, shownScores);
        Run("debug KillFirstPlayer", "debug KillFirstPlayer");
        Assert.Equal("1 left: 0,1,2", events[2]);
        // The same death order again doubles every score.
        Assert.Equal(new[] { 2, 4, 6 }, new[] { 0, 1, 2 }.Select(ScoreManager.Instance.GetScore));

        // Damage's last level, bought while the scroll to it still holds the list, leaves the list.
        Scroll(3, -1, 8);
        // Player 2 had 6 points: level 1 of Damage costs 2 and level 2 costs 3, leaving 1 point.
        Run("press 3 Down", "run 0.3", "axis 3 LeftVertical -1", "axis 3 LeftVertical 0", "press 3 Down");
        Assert.Equal(2, BulletConfigurationManager.PlayerConfigs[2].GetLevelForUpgrade(simpleDamage.Upgrade));
        Assert.Equal(1, ScoreManager.Instance.GetScore(2));
        Assert.Equal("Standard spell", Find<TMP_Text>("Spell Name 2").text);
    }

    [Fact]
    public void TheShopListsScrollsSellsAndReadiesForTheNextRound()
    {
        StartMatch(2);
        // The shop is hidden during play and shown once the round ends.
        Assert.Equal(0, Find<CanvasGroup>("Shop").alpha);
        Run("debug KillFirstPlayer");
        Assert.Equal(1, Find<CanvasGroup>("Shop").alpha);
        var name = Find<TMP_Text>("Spell Name 1");
        var above = Find<TMP_Text>("More Above 1");
        var below = Find<TMP_Text>("More Below 1");
        Assert.Equal("Boomerang", name.text);
        // The survivor, player 1, has 2 points and the first spell costs 2, shown in green.
        Assert.Equal("<color=#00FF00FF>2</color> / 2 points", Find<TMP_Text>("Spell Cost 1").text);
        // The "more above" marker is dimmed at the top of the list.
        Assert.Equal(0.7f, above.color.a, 0.01f);

        Scroll(2, -1, 1);
        Assert.Equal("Steering spell", name.text);
        Assert.Equal(1, above.color.a, 0.01f);
        // After nine steps Damage is last, so "more below" is dimmed instead.
        Scroll(2, -1, 8);
        Assert.Equal("Damage", name.text);
        Assert.Equal("Damage: +50%", Find<TMP_Text>("Spell Description 1").text);
        Assert.Equal(0.7f, below.color.a, 0.01f);

        // Buying Damage's first level spends both points and the list moves on.
        Run("press 2 Down");
        Assert.Equal(1, BulletConfigurationManager.PlayerConfigs[1].GetLevelForUpgrade(simpleDamage.Upgrade));
        Assert.Equal(0, ScoreManager.Instance.GetScore(1));
        Assert.Equal("Standard spell", name.text);

        // Player 0 has 1 point and cannot afford the 2-point Boomerang.
        Run("press 1 Down");
        Assert.Contains("Log: Player0 couldn't buy spell, points: 1", logs);
        Scroll(1, -1, 5);
        Assert.Equal("<color=#00FF00FF>1</color> / 1 points", Find<TMP_Text>("Spell Cost 0").text);
        // Five steps down reach a 1-point spell, which player 0 buys; Up then readies and dims the
        // name.
        Run("press 1 Down", "press 1 Up");
        Assert.True(BulletConfigurationManager.PlayerConfigs[0].HasUpgrade(dotShot.Upgrade));
        Assert.Equal(0.7f, Find<TMP_Text>("Spell Name 0").color.a, 0.01f);

        // Once both are ready the next round starts and player 0's new damage-over-time spell hits
        // player 1.
        Run("press 2 Up", "press 1 RightShoulder", "run 1");
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.NotNull(Find("Player 1").GetComponent<DamageOverTimeComponent>());
    }

    [Fact]
    public void TheGameEndsInTheMainMenuWhenTheRoundsRunOut()
    {
        StartMatch(2);
        // Both players dying in the same frame end one round only.
        Run("debug KillAllPlayers", "debug SetAllPlayersReady");
        // The loop's first kill ends a round with one left; its second ends the last round and
        // loads the main menu.
        for (var round = 1; round < 3; round++) Run("debug KillFirstPlayer", "debug SetAllPlayersReady");
        Assert.Equal("Main Menu", SceneManager.GetActiveScene().name);
        // Only the two earlier round ends appear.
        Assert.Equal(new[] { "2 left: 0,1", "points", "1 left: 0,1", "points" }, events);
        // The round and score managers are gone once the game ends.
        Assert.True(RoundManager.Instance == null && ScoreManager.Instance == null);
    }
}
