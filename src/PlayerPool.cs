/*
 * Creates, tracks and removes the player objects of a match, and offers debug commands that damage
 * or kill them. SpawnPlayer instantiates the prefab facing the origin, stamps the player and
 * controller ids, adds it to the live set and raises PlayerSpawnedEvent. DestroyPlayer starts the
 * squish animation and drops the player from the set at once. The GameObject lives on until that
 * animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Events;
using DebugMenu;
using pEventBus;
using UnityEngine;

public class PlayerPool : Core.Singleton<PlayerPool>
{
    [SerializeField]
    private GameObject playerPrefab;
    [SerializeField]
    private Transform[] spawnPositions = new Transform[4];

    private readonly HashSet<Player> players = new HashSet<Player>();

    [DebugMethod]
    public void KillFirstPlayer()
    {
        // HashSet order is unspecified, so which player counts as first is not fixed.
        var firstPlayer = players.FirstOrDefault();
        if (firstPlayer != null)
        {
            firstPlayer.Health.TakeDamage(float.MaxValue);
        }
    }

    [DebugMethod]
    public void DamageAllPlayers1()
    {
        // Iterates a copy because a fatal hit raises EntityDeathEvent, whose Player handler calls
        // DestroyPlayer and removes from this set. Changing a HashSet during foreach throws.
        var allPlayers = players.ToArray();
        foreach (var player in allPlayers)
        {
            player.Health.TakeDamage(1);
        }
    }

    [DebugMethod]
    public void DamageAllPlayers10()
    {
        var allPlayers = players.ToArray();
        foreach (var player in allPlayers)
        {
            player.Health.TakeDamage(10);
        }
    }

    [DebugMethod]
    public void DamageRandomPlayer1()
    {
        if (players.Any())
        {
            var randomPlayer = players.Random();
            randomPlayer.Health.TakeDamage(1);
        }
    }

    [DebugMethod]
    public void DamageRandomPlayer10()
    {
        if (players.Any())
        {
            var randomPlayer = players.Random();
            randomPlayer.Health.TakeDamage(10);
        }
    }

    [DebugMethod]
    public void KillAllPlayers()
    {
        var allPlayers = players.ToArray();
        foreach (var player in allPlayers)
        {
            player.Health.TakeDamage(float.MaxValue);
        }
    }

    [DebugMethod]
    public void SpawnPlayerPrefab()
    {
        SpawnPlayer(0, 1, new Vector3(0, 5, 0));
    }

    public IEnumerable<Transform> GetSpawnPositions()
    {
        return spawnPositions;
    }

    public IEnumerable<Player> GetPlayers()
    {
        return players;
    }

    public Player SpawnPlayer(int playerId, int controllerId, Vector3 position)
    {
        // Flattened to the ground plane; from (5,0,0) the player faces -X, toward the origin.
        var lookTarget = Vector3.zero - position;
        lookTarget.y = 0;
        var player = Instantiate(playerPrefab, position, Quaternion.LookRotation(lookTarget, Vector3.up))
            .GetComponent<Player>();
        player.name = $"Player {playerId}";
        player.id = playerId;
        // Set before the new object's Start runs, which MeleeAttack relies on to read
        // controllerId.
        player.GetComponent<Movement>().controllerId = controllerId;
        players.Add(player);

        // Event
        EventBus<PlayerSpawnedEvent>.Raise(
            new PlayerSpawnedEvent
            {
                player = player
            });

        return player;
    }

    public void DestroyPlayer(int playerId)
    {
        var player = players.FirstOrDefault(p => p.id == playerId);
        if (player == null)
        {
            return;
        }

        var animator = player.gameObject.GetComponent<PlayerAnimator>();
        animator.DoSquish();

        // Removed now, so later lookups and DestroyAll skip a player that is still animating.
        players.Remove(player);
    }

    public void DestroyAll(bool waitOneFrame = false)
    {
        StartCoroutine(DestroyAllPlayers(waitOneFrame));
    }

    IEnumerator DestroyAllPlayers(bool waitOneFrame)
    {
        if (waitOneFrame)
        {
            // With waitOneFrame the set stays intact until the frame ends. RoundManager relies on
            // this to read the survivors after calling DestroyAll.
            yield return new WaitForEndOfFrame();
        }

        var allPlayers = players.ToArray();
        foreach (var player in allPlayers)
        {
            DestroyPlayer(player.id);
        }
    }
}
