using System;
using System.Collections.Generic;
using System.Linq;
using Core.Shooting;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program anew, at "Main Menu" with no spells bought, and drives it by the start's
/// commands. A test fails on any exception the game logs.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> logs = new();

    protected GameTest()
    {
        Engine.Reset();
        for (var i = 0; i < BulletConfigurationManager.PlayerConfigs.Count; i++)
        {
            BulletConfigurationManager.PlayerConfigs[i] = new BulletConfiguration();
        }
        Screen.SetResolution(1920, 1080, FullScreenMode.ExclusiveFullScreen);
        Application.logMessageReceived += OnLog;
        Program.Start();
    }

    private void OnLog(string text, string stackTrace, LogType type) => logs.Add($"{type}: {text}");

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Assert.DoesNotContain(logs, log => log.StartsWith("Exception"));
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static T Get<T>(object target, string field) => (T)Scenes.Field(target.GetType(), field).GetValue(target);

    /// <summary>Joins controllers 1 to count in the lobby and loads "Main".</summary>
    protected static void StartMatch(int count)
    {
        var ids = Enumerable.Range(1, count);
        Run(ids.SelectMany(id => new[] { $"connect {id}", $"press {id} Up" }).Append("load Main").ToArray());
    }
}
