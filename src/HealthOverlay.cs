using System.Collections.Generic;
using Core.Events;
using pEventBus;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One health bar per player id, filled by that player's share of health left.
/// </summary>
public class HealthOverlay : MonoBehaviour, IEventReceiver<HealthChangedEvent>
{
    [SerializeField]
    private Image[] healthBars = new Image[4];

    private readonly Dictionary<Health, Image> barsByHealth = new();

    private void Start()
    {
        EventBus.Register(this);
    }

    private void OnDestroy()
    {
        EventBus.UnRegister(this);
    }

    public void HideAllHealthBars()
    {
        foreach (var healthBar in healthBars)
        {
            healthBar.gameObject.SetActive(false);
        }
    }

    public void ShowHealthBar(int playerId)
    {
        healthBars[playerId].gameObject.SetActive(true);
    }

    public void Initialize(IEnumerable<Player> players)
    {
        barsByHealth.Clear();
        foreach (var player in players)
        {
            barsByHealth[player.Health] = healthBars[player.id];
            healthBars[player.id].fillAmount = player.Health.Value / player.Health.MaxValue;
        }
    }

    public void OnEvent(HealthChangedEvent e)
    {
        if (barsByHealth.TryGetValue(e.instance, out var healthBar))
        {
            healthBar.fillAmount = e.newValue / e.maxHealth;
        }
    }
}
