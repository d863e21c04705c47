/*
 * Holds each player's score by player id and announces every change with PlayerScoreChangedEvent.
 * When spawning is done, it creates missing entries and broadcasts current scores. At each round
 * end, every registered player first gets startingPoints. Each id then gets pointsPerDeath times
 * its position in the death sequence, and PointDistributionDoneEvent follows.
 */
using Core;
using Core.Events;
using DebugMenu;
using pEventBus;
using System.Collections.Generic;
using UnityEngine;

public class ScoreManager : Core.Singleton<ScoreManager>, IEventReceiver<PlayerSpawningDoneEvent>, IEventReceiver<RoundFinishedEvent>
{
    private readonly Dictionary<int, int> scores = new Dictionary<int, int>();

    [SerializeField]
    private int pointsPerDeath = 1;
    [SerializeField]
    private int startingPoints = 1;

    [DebugMethod]
    public void PrintScore()
    {
        foreach (var score in scores)
        {
            Debug.Log($"Player {score.Key}: {score.Value} points");
        }
    }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad();
        SetExclusiveScene("Main");
    }

    private void Start()
    {
        EventBus.Register(this);
    }

    private void OnDestroy()
    {
        EventBus.UnRegister(this);
    }

    private void AddCompassionScores()
    {
        foreach (var playerConfig in PlayerManager.Instance.GetPlayerConfigurations())
        {
            if (!scores.ContainsKey(playerConfig.PlayerId))
            {
                scores.Add(playerConfig.PlayerId, 0);
            }
            scores[playerConfig.PlayerId] += startingPoints;
        }
    }

    private void RaisePlayerScoreChangedEvent(int oldScore, int newScore, int playerId)
    {
        EventBus<PlayerScoreChangedEvent>.Raise(new PlayerScoreChangedEvent
        {
            oldScore = oldScore,
            newScore = newScore,
            playerId = playerId
        });
    }

    public void OnEvent(PlayerSpawningDoneEvent e)
    {
        foreach (var player in e.players)
        {
            if (!scores.ContainsKey(player.id))
            {
                scores.Add(player.id, 0);
            }

            // Old and new are equal; this only publishes the current score.
            RaisePlayerScoreChangedEvent(scores[player.id], scores[player.id], player.id);
        }
    }

    public void OnEvent(RoundFinishedEvent e)
    {
        AddCompassionScores();
        for (int i = 0; i < e.deathSequence.Length; i++)
        {
            var idx = e.deathSequence[i];
            // Entries exist for these ids from spawning-done or from the starting points added
            // above.
            var oldScore = scores[idx];
            // Example with pointsPerDeath 1, startingPoints 1 and sequence [2, 0, 1]: player 2
            // ends +1, player 0 +2 and player 1 +3. The oldScore sent already includes the
            // starting points.
            scores[idx] += pointsPerDeath * i;


            RaisePlayerScoreChangedEvent(oldScore, scores[idx], idx);
        }

        EventBus<PointDistributionDoneEvent>.Raise(new PointDistributionDoneEvent());
    }

    public void ReduceScore(int cost, int playerId)
    {
        // The player must already have an entry, or the dictionary indexer throws.
        int old = scores[playerId];
        scores[playerId]-=cost;
        RaisePlayerScoreChangedEvent(old, old - cost, playerId);
    }
    
    public int GetScore(int playerId)
    {
        // Unknown ids read as 0 without creating an entry.
        if (!scores.ContainsKey(playerId))
        {
            return 0;
        }

        return scores[playerId];
    }
}
