/*
 * Counts living players per round, ends a round when at most one remains, and ends the game after
 * the configured number of rounds. It adds one per PlayerSpawnedEvent and records each death in
 * order. At round end it raises RoundFinishedEvent listing the dead in death order, followed by
 * the survivors. When no rounds remain, it loads the main menu instead.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Events;
using pEventBus;
using UnityEngine;

public class RoundManager : Singleton<RoundManager>, IEventReceiver<PlayerSpawnedEvent>, IEventReceiver<EntityDeathEvent>
{
    [SerializeField]
    private int roundsLeft = 10;
    private readonly List<int> deathSequence = new();
    private int playerAmount;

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

    public void OnEvent(PlayerSpawnedEvent e)
    {
        playerAmount++;
    }

    public void OnEvent(EntityDeathEvent e)
    {
        var deadPlayer = e.entity.GetComponent<Player>();
        // A death after the round has ended, such as the last two players dying in the same
        // frame, neither counts nor ends it again.
        if (playerAmount <= 0)
        {
            return;
        }

        playerAmount--;
        deathSequence.Add(deadPlayer.id);
        if (playerAmount <= 1)
        {
            roundsLeft--;
            if (roundsLeft <= 0)
            {
                OnGameFinished();
                return;
            }

            Zone.Instance.enabled = false;
            // Deferred query, evaluated only by ToArray below, after DestroyAll(true) has yielded
            // and left the set untouched. The dead player is filtered out because it may still be
            // in the set if its own Player handler has not run yet.
            var alivePlayers = PlayerPool.Instance.GetPlayers()
                .Where(player => player != deadPlayer)
                .Select(player => player.id);
            PlayerPool.Instance.DestroyAll(true);
            playerAmount = 0;
            EventBus<RoundFinishedEvent>.Raise(new RoundFinishedEvent
            {
                roundsLeft = roundsLeft,
                deathSequence = deathSequence.Concat(alivePlayers).ToArray()
            });
            deathSequence.Clear();
        }
    }

    private void OnGameFinished()
    {
        LoadingScreen.Instance.LoadScene("Main Menu", null);
    }
}
