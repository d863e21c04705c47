/*
 * Keeps the lobby roster, which maps controllers (ids 1 to 4) to player slots (ids 0 to 3). While
 * active, pressing Up on a controller toggles its registration, and a controller disconnect
 * deregisters it. Registration takes the lowest free slot. Each register or deregister raises
 * PlayerReadyEvent, which tells other code the roster changed.
 */
using Core;
using Core.Events;
using Core.Input;
using DebugMenu;
using pEventBus;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerManager : Core.Singleton<PlayerManager>
{
    public const int MaxPlayerCount = 4;

    private readonly List<ControllerConfiguration> players = new();
    /// <summary>
    /// Slot i is true while player id i is taken; it is kept in step with players.
    /// </summary>
    private bool[] playerSlots = Enumerable.Repeat(false, MaxPlayerCount).ToArray();

    public bool active = true;

    [DebugMethod]
    public void SetConnectedControllersReady()
    {
        foreach (var controller in ControllerManager.ConnectedControllers)
        {
            RegisterPlayer(controller.Id, out _);
        }
    }

    [DebugMethod]
    public void SetAllVirtualControllerReady()
    {
        // Clears both collections directly, so no deregister events are raised for the players
        // removed here. Controllers 1 to 4 then get player ids 0 to 3.
        players.Clear();
        Array.Fill(playerSlots, false);
        for (var controllerId = 0; controllerId < MaxPlayerCount; controllerId++)
        {
            RegisterPlayer(controllerId + 1, out _);
        }
    }

    public IEnumerable<ControllerConfiguration> GetPlayerConfigurations()
    {
        return players;
    }

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad();
    }

    private void Start()
    {
        ControllerManager.Instance.ControllerChanged += OnControllerChanged;
    }

    private void OnDestroy()
    {
        ControllerManager.Instance.ControllerChanged -= OnControllerChanged;
    }

    private void OnControllerChanged(object sender, ControllerChangedEventArgs e)
    {
        if (!e.IsConnected)
        {
            DeregisterPlayer(e.Controller.Id);
        }
    }

    private void Update()
    {
        if (!active) return;
        for (var controllerId = 1; controllerId <= MaxPlayerCount; controllerId++)
        {
            if (InputMapper.GetButtonDown(ControllerButton.Up, controllerId))
            {
                // A false return means either already registered or no free slot. In the second
                // case DeregisterPlayer finds nothing and returns false.
                if (!RegisterPlayer(controllerId, out _))
                {
                    // Deregister if already registered
                    DeregisterPlayer(controllerId);
                }
            }
        }
    }

    public bool RegisterPlayer(int controllerId, out int playerId)
    {
        playerId = -1;
        // A controller holds at most one slot, so a repeat call returns false and leaves playerId
        // at -1.
        if (IsControllerRegistered(controllerId))
        {
            return false;
        }

        if (controllerId <= 0 || controllerId > MaxPlayerCount)
        {
            throw new ArgumentOutOfRangeException(nameof(controllerId));
        }

        // When the roster is full, playerId comes back as -1.
        if (!GetFreeSlotIndex(out playerId))
        {
            return false;
        }

        playerSlots[playerId] = true;
        players.Add(new ControllerConfiguration(playerId, controllerId));
        Debug.Log($"Player {playerId} with controller {controllerId} registered");

        RaisePlayerReadyEvent(true, playerId, controllerId);

        return true;
    }

    public bool DeregisterPlayer(int controllerId)
    {
        var playerConfiguration = players.FirstOrDefault(configuration => configuration.ControllerId == controllerId);
        if (playerConfiguration == null) return false;

        int id = playerConfiguration.PlayerId;
        players.Remove(playerConfiguration);
        // Freeing the slot lets the next registration reuse this id.
        playerSlots[id] = false;
        Debug.Log($"Player {playerConfiguration.PlayerId} with controller {playerConfiguration.ControllerId} deregistered");

        RaisePlayerReadyEvent(false, playerConfiguration.PlayerId, controllerId);

        return true;
    }

    public void DeregisterAll()
    {
        // Walks controller ids 1 to 4; DeregisterPlayer returns false for ids with no
        // registration.
        for(int i = 1; i <= MaxPlayerCount; i++)
            DeregisterPlayer(i);
    }

    private void RaisePlayerReadyEvent(bool isReady, int playerId, int controllerId)
    {
        EventBus<PlayerReadyEvent>.Raise(new()
        {
            isReady = isReady,
            playerId = playerId,
            controllerId = controllerId
        });
    }

    private bool IsControllerRegistered(int controllerId)
    {
        return players.Any(configuration => configuration.ControllerId == controllerId);
    }

    public bool IsPlayerRegistered(int playerId)
    {
        // playerId must be 0 to 3, or the array index throws.
        return playerSlots[playerId];
    }

    private bool GetFreeSlotIndex(out int index)
    {
        // Example: slots [true, false, true, false] give index 1.
        for (var i = 0; i < playerSlots.Length; i++)
        {
            if (!playerSlots[i])
            {
                index = i;
                return true;
            }
        }

        index = -1;
        return false;
    }
}
