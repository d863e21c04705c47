/*
 * Runs the between-round upgrade shop for up to four players. PlayerSpawningDoneEvent turns on one
 * buy panel and one ready flag per spawned player. PointDistributionDoneEvent builds each player's
 * upgrade list from their bullet configuration, shows the shop and fills the panels. While the
 * shop is shown, Update polls each controller: Down buys the selected entry, Up marks the player
 * ready, and the left stick scrolls, throttled per player. When every flag is true, the active
 * scene is reloaded through the loading screen. Upgrades, scroll indices and timers are all keyed
 * by player id.
 */
using System.Collections.Generic;
using System.Linq;
using Core;
using Core.Events;
using Core.Input;
using Core.Shooting;
using pEventBus;
using TMPro;
using UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Time = UnityEngine.Time;

[RequireComponent(typeof(CanvasGroup))]
public class Shop : MonoBehaviour, IEventReceiver<PlayerSpawningDoneEvent>, IEventReceiver<PointDistributionDoneEvent>
{
	#region constants

	#endregion

	#region fields

	private CanvasGroup shopPanelCanvasGroup;
	[SerializeField]
	private UIColours uiColours;
	[SerializeField]
	private BuyPanel[] playerBuyPanels = new BuyPanel[4];

	/// <summary>
	/// One flag per spawned player, indexed by player id and filled with false by
	/// PlayerSpawningDoneEvent.
	/// </summary>
	private List<bool> readyPlayers = new List<bool>();
	[SerializeField]
	private float scrollDelay = 0.3f;
	/// <summary>
	/// Per player, new spells come first and upgradable ones after, as UpdateSpells builds them.
	/// scrollIndices points into this list.
	/// </summary>
	private Dictionary<int, List<IBehaviour>> upgrades = new Dictionary<int, List<IBehaviour>>();
	private int[] scrollIndices = new int[4];

	private bool active;

	/// <summary>
	/// Seconds left before each player may scroll again. The value drops every active frame and may
	/// go below zero.
	/// </summary>
	private float[] scrollTimes = new float[4];
	#endregion

	#region properties

	#endregion
	#region methods
	#region debug

	[DebugMenu.DebugMethod]
	public void SetAllPlayersReady()
	{
		// SetPlayerReady returns early while the shop is hidden, so this has an effect only while
		// the shop is shown.
		for (int i = 0; i < readyPlayers.Count; i++)
		{
			SetPlayerReady(i);
		}
	}
	#endregion



	void Awake()
	{
		shopPanelCanvasGroup = GetComponent<CanvasGroup>();
		// The shop starts hidden and inactive, so Update ignores input until Show runs.
		Hide();
	}

	void Start()
	{
		EventBus.Register(this);
	}

	private void OnDestroy()
	{
		EventBus.UnRegister(this);
	}

	private void UpdateSpells(int playerId)
	{
		var playerBulletConfiguration = BulletConfigurationManager.PlayerConfigs[playerId];
		var data = playerBulletConfiguration.GetNewSpells();
		data.AddRange(playerBulletConfiguration.GetUpgradableSpells());

		upgrades[playerId] = data;
	}







	// Update is called once per frame
	void Update()
	{
		if (!active)
		{
			return;
		}

		var configs = PlayerManager.Instance.GetPlayerConfigurations();
		foreach (var config in configs)
		{
			// Because of the else-if chain, a player does one thing per frame: buying wins over
			// ready, and ready wins over scrolling.
			if (InputMapper.GetButtonDown(ControllerButton.Down, config.ControllerId))
			{
				BuyUpgrade(config.PlayerId);
			}
			else if (InputMapper.GetButtonDown(ControllerButton.Up, config.ControllerId))
			{
				SetPlayerReady(config.PlayerId);
			}
			else if (InputMapper.GetAxis(ControllerAxis.LeftVertical, config.ControllerId) > 0)
			{
				ScrollUpgrades(config.PlayerId, true);
			}
			else if (InputMapper.GetAxis(ControllerAxis.LeftVertical, config.ControllerId) < 0)
			{
				ScrollUpgrades(config.PlayerId, false);
			}

			// This runs every frame whether or not the player scrolled. With scrollDelay 0.3, a
			// stick held down moves one entry about every 0.3 seconds.
			scrollTimes[config.PlayerId] -= Time.deltaTime;
		}
	}

	private void ScrollUpgrades(int playerId, bool up)
	{
		if (scrollTimes[playerId] > 0)
		{
			return;
		}

		// Up moves toward index 0, the top of the list.
		int currentIndex = scrollIndices[playerId] + (up ? -1 : 1);

		// Near the top, index 0 greys the child-1 text and reaching index 1 restores it.
		// GreyOutTargetChecked ignores a repeat call in the same direction.
		if (currentIndex <= 1)
		{
			var upgradeTargetChecked = playerBuyPanels[playerId].gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>();

			bool fade = currentIndex > 0;

			GreyOutTargetChecked(upgradeTargetChecked, fade);
		}
		else if (currentIndex >= upgrades[playerId].Count - 2)
		{
			var upgradeTargetChecked = playerBuyPanels[playerId].gameObject.transform.GetChild(2).GetComponent<TextMeshProUGUI>();

			bool fade = currentIndex < upgrades[playerId].Count - 1;

			GreyOutTargetChecked(upgradeTargetChecked, fade);
		}

		// The edge checks above used the unclamped index. The clamp then keeps the stored index
		// within 0 to Count-1.
		currentIndex = Mathf.Clamp(currentIndex, 0, upgrades[playerId].Count - 1);

		scrollIndices[playerId] = currentIndex;

		UpdatePanelTexts(playerId);

		scrollTimes[playerId] = scrollDelay;
	}

	private void UpdatePanelTexts(int playerId)
	{
		var selectedSpellUpgrade = upgrades[playerId][scrollIndices[playerId]].Upgrade;

		playerBuyPanels[playerId].SetName(selectedSpellUpgrade.GetName());

		var playerBulletConfiguration = BulletConfigurationManager.PlayerConfigs[playerId];

		// The shown description and cost are for the level after the one the player owns.
		int nextLevel = BulletConfigurationManager.PlayerConfigs[playerId].GetLevelForUpgrade(selectedSpellUpgrade) + 1;

		playerBuyPanels[playerId].SetDescription(playerBulletConfiguration.HasUpgrade(selectedSpellUpgrade) ? selectedSpellUpgrade.GetUpgradeDescription(nextLevel) : selectedSpellUpgrade.GetDescription());

		var playerScore = ScoreManager.Instance.GetScore(playerId);

		// The cost shows red when it is above the player's score and green when the player can
		// afford it.
		var color = ColorUtility.ToHtmlStringRGBA(selectedSpellUpgrade.GetCost(nextLevel) > playerScore ? uiColours.red : uiColours.green);

		playerBuyPanels[playerId].SetCost(selectedSpellUpgrade.GetCost(nextLevel), playerScore, color);
	}

	private void SetPlayerReady(int playerId)
	{
		if (!active)
		{
			return;
		}

		readyPlayers[playerId] = true;

		if (AllPlayersReady())
		{
			LoadingScreen.Instance.LoadScene(SceneManager.GetActiveScene().name, null);
		}

		// Greys every text in this player's panel. A second ready changes nothing, because the
		// alpha guard in GreyOutTargetChecked rejects it.
		var textComponents = playerBuyPanels[playerId].gameObject.GetComponentsInChildren<TextMeshProUGUI>();

		foreach (var textMesh in textComponents)
		{
			GreyOutTargetChecked(textMesh);
		}
	}

	private bool AllPlayersReady()
	{
		// All returns true on an empty list.
		return readyPlayers.All(player => player == true);
	}

	private void BuyUpgrade(int playerId)
	{
		var spellUpgrade = upgrades[playerId][scrollIndices[playerId]].Upgrade;

		bool isNew = !BulletConfigurationManager.PlayerConfigs[playerId].HasUpgrade(spellUpgrade);

		// A spell the player does not own costs its level-0 price. An owned spell costs the price
		// of its next level.
		int nextLevel = isNew ? 0 : BulletConfigurationManager.PlayerConfigs[playerId].GetLevelForUpgrade(spellUpgrade) + 1;

		var price = spellUpgrade.GetCost(nextLevel);

		if (ScoreManager.Instance.GetScore(playerId) >= price)
		{
			ScoreManager.Instance.ReduceScore(price, playerId);

			if (isNew)
			{
				BulletConfigurationManager.PlayerConfigs[playerId].TryAdd(upgrades[playerId][scrollIndices[playerId]]);
			}
			else
			{
				BulletConfigurationManager.PlayerConfigs[playerId].TryUpgrade(spellUpgrade);
			}

			// After a purchase the spell moves from new to upgradable or drops out, so the list is
			// rebuilt. ScrollUpgrades then moves up one, clamps to the new list and redraws; the
			// scroll delay is cleared first so a recent scroll cannot skip that.
			UpdateSpells(playerId);

			scrollTimes[playerId] = 0;
			ScrollUpgrades(playerId, true);
		}
		else
		{
			Debug.Log($"Player{playerId} couldn't buy spell, points: {ScoreManager.Instance.GetScore(playerId)}");
		}
	}

	/// <summary>
	/// Only the alpha and the active flag change, so the panel stays in the hierarchy while hidden.
	/// </summary>
	public void Show()
	{
		active = true;
		shopPanelCanvasGroup.alpha = 1;
	}

	public void Hide()
	{
		active = false;
		shopPanelCanvasGroup.alpha = 0;
	}



	public void OnEvent(PlayerSpawningDoneEvent e)
	{
		// All panels are turned off first, then the first e.players.Length are turned back on, so
		// panel i serves player i.
		foreach (var buyPanel in playerBuyPanels)
		{
			buyPanel.gameObject.SetActive(false);
		}

		for (int i = 0; i < e.players.Length; i++)
		{
			readyPlayers.Add(false);
			playerBuyPanels[i].gameObject.SetActive(true);
		}
	}

	public void OnEvent(PointDistributionDoneEvent e)
	{
		for (int i = 0; i < BulletConfigurationManager.PlayerConfigs.Count; i++)
		{
			UpdateSpells(i);
		}

		Show();

		for (int i = 0; i < playerBuyPanels.Length; i++)
		{
			UpdatePanelTexts(i);

			// Each selection starts at index 0, so the top (child 1) text starts greyed.
			var upgradeTargetChecked = playerBuyPanels[i].gameObject.transform.GetChild(1).GetComponent<TextMeshProUGUI>();
			GreyOutTargetChecked(upgradeTargetChecked);
		}
	}

	/// <summary>
	/// Switches a text between normal and greyed. Greying runs only when alpha is at least 1: it
	/// lowers RGB by 0.15 and alpha by 0.3, e.g. from 1.0 to 0.7. The reverse runs only when alpha
	/// is between 0.7 and 0.85, and adds the same amounts back. Any call that would go past either
	/// state returns without a change.
	/// </summary>
	private void GreyOutTargetChecked(TextMeshProUGUI target, bool reverse = false)
	{
		var color = target.color;
		float multiplier = reverse ? -0.15f : 0.15f;
		if (color.a - multiplier < 1 - Mathf.Abs(multiplier) || color.a - multiplier > 1)
		{
			return;
		}

		color.r -= multiplier;
		color.g -= multiplier;
		color.b -= multiplier;
		color.a -= multiplier * 2;

		target.color = color;
	}

	#endregion








}
