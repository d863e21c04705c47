/*
 * Drives a menu made of MenuState objects found in the scene, with one active state at a time,
 * switched by string key. Start registers each state under its key and enables only the serialized
 * activeState. Update maps the Cancel button to the active state's return key. SwitchToState exits
 * the current state, remembers its selected UI object, enters the target, and then restores or
 * resets the UI selection.
 */
using System.Collections.Generic;
using Core;
using Core.UI;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenuManager : Singleton<MainMenuManager>
{
    private readonly Dictionary<string, MenuState> states = new();

    [SerializeField]
    private MenuState activeState;

    private EventSystem eventSystem;

    private void Start()
    {
        eventSystem = FindObjectOfType<EventSystem>();
        // FindObjectsOfType skips inactive objects, so a MenuState must be on an active GameObject
        // at Start to be registered.
        var foundStates = FindObjectsOfType<MenuState>();
        foreach (var state in foundStates)
        {
            var key = state.key;
            if (!states.ContainsKey(key))
            {
                states.Add(key, state);
            }
            else
            {
                // A duplicate is not registered, but it is still enabled or disabled below.
                Debug.LogError($"Tried to register \"{key}\", but this menu state is already registered!", state.gameObject);
            }

            if (state != activeState)
            {
                state.Disable();
            }
            else
            {
                state.Enable();
            }
        }
    }

    private void Update()
    {
        if (Input.GetButtonDown("Cancel"))
        {
            if (!string.IsNullOrWhiteSpace(activeState.returnStateKey))
            {
                SwitchToState(activeState.returnStateKey);
            }
            else
            {
                Debug.LogWarning(
                    "There is no return state key set for the active menu state.",
                    activeState.gameObject);
            }
        }
    }

    public void SwitchToState(string stateName)
    {
        if (!states.ContainsKey(stateName))
        {
            Debug.Log($"Tried to switch to unknown state \"{stateName}\"");
            // An unknown key leaves the current state active and untouched.
            return;
        }
        var nextState = states[stateName];
        activeState.Exit();
        // Saved after Exit so that returning to this state later can reselect the same control.
        activeState.lastSelected = eventSystem.currentSelectedGameObject;

        activeState = nextState;
        nextState.Enable();
        nextState.Enter();

        if (nextState.lastSelected != null && !nextState.forceFirstSelection)
        {
            eventSystem.SetSelectedGameObject(nextState.lastSelected);
            return;
        }
        eventSystem.SetSelectedGameObject(nextState.firstSelectable.gameObject);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
