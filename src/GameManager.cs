/*
 * Spawns one player per registered configuration when the game scene starts, then announces the
 * result. It first stops PlayerManager from taking join input. Each player gets the spawn point
 * and material at its player id and has its health bar shown. The spawned set then goes to the
 * health overlay, and PlayerSpawningDoneEvent is raised with a snapshot of the pool.
 */
using Core;
using Core.Events;
using DebugMenu;
using pEventBus;
using System.Linq;
using UnityEngine;

public class GameManager : DebugMenu.Singleton<GameManager>
{
    [SerializeField]
    private HealthOverlay healthOverlay;
    [SerializeField]
    private PlayerAppearance playerAppearance;

    private void Start()
    {
        // With this off, PlayerManager.Update no longer toggles registration when Up is pressed
        // during play.
        PlayerManager.Instance.active = false;
        var playerPool = PlayerPool.Instance;
        // Player ids run 0 to 3, so the pool needs a spawn point for each id; player 2 spawns at
        // spawnPositions[2].
        var spawnPositions = playerPool.GetSpawnPositions().ToArray();
        healthOverlay.HideAllHealthBars();
        foreach (var playerConfiguration in PlayerManager.Instance.GetPlayerConfigurations())
        {
            var player = playerPool.SpawnPlayer(
                playerConfiguration.PlayerId,
                playerConfiguration.ControllerId,
                spawnPositions[playerConfiguration.PlayerId].position);
            player.SetAppearance(playerAppearance.materials[playerConfiguration.PlayerId]);
            healthOverlay.ShowHealthBar(playerConfiguration.PlayerId);
        }
        healthOverlay.Initialize(playerPool.GetPlayers());

        EventBus<PlayerSpawningDoneEvent>.Raise(
            new()
            {
                players = playerPool.GetPlayers().ToArray()
            });
    }
}
