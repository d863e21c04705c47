/*
 * Tests of a running match: spawning, stick movement and slows, casting bullets and their hit
 * behaviours, boomerang and steering flight, melee, damage and death, the shrinking zone and the
 * music-driven particle ring. The constructor registers the test on the event bus so it can
 * collect health drops and deaths, and move one chosen player outside the zone as it spawns. Each
 * test starts a match with StartMatch, advances time with "run" commands and then checks scene
 * objects found by name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Core.Events;
using Core.Shooting;
using pEventBus;
using UnityEngine;
using Xunit;
using static Core.Shooting.BehaviourConfigurations;

public class MatchTests : GameTest, IEventReceiver<HealthChangedEvent>, IEventReceiver<EntityDeathEvent>, IEventReceiver<PlayerSpawnedEvent>
{
    /// <summary>
    /// Only drops larger than 1 are kept, so a single hit shows as one entry even while burning
    /// ticks run.
    /// </summary>
    private readonly List<float> hits = new();
    private readonly List<Component> deaths = new();
    /// <summary>
    /// -1 matches no player id, so no player is moved unless a test sets this before StartMatch.
    /// </summary>
    private int spawnedOutside = -1;

    public MatchTests() => EventBus.Register(this);

    /// <summary>Drops of health bigger than one frame of burning.</summary>
    void IEventReceiver<HealthChangedEvent>.OnEvent(HealthChangedEvent e)
    {
        if (e.oldValue - e.newValue > 1) hits.Add(e.oldValue - e.newValue);
    }

    void IEventReceiver<EntityDeathEvent>.OnEvent(EntityDeathEvent e) => deaths.Add(e.entity);

    void IEventReceiver<PlayerSpawnedEvent>.OnEvent(PlayerSpawnedEvent e)
    {
        // z 30 lies outside the zone, whose radius starts at 20.
        if (e.player.id == spawnedOutside) e.player.transform.position = new Vector3(0, 0, 30);
    }

    /// <summary>
    /// Sorted by id so the array order does not depend on the pool's order.
    /// </summary>
    private static Player[] Players => PlayerPool.Instance.GetPlayers().OrderBy(p => p.id).ToArray();
    private static SimpleBullet[] Bullets => Object.FindObjectsOfType<SimpleBullet>();

    [Fact]
    public void MatchSpawnsEachJoinedPlayerAtItsPointFacingTheCentre()
    {
        StartMatch(2);
        var players = Players;
        Assert.Equal(new[] { 0, 1 }, players.Select(p => p.id));
        // Player 1 spawns on the +x side at (8,0,0) and faces -x, toward the centre.
        Assert.Equal(new Vector3(8, 0, 0), players[1].transform.position);
        Assert.Equal(new Vector3(-1, 0, 0), players[1].transform.forward);
        Assert.Equal("Player 1", players[1].GetComponentsInChildren<MeshRenderer>()[0].sharedMaterial.name);
        Assert.NotNull(Find("Health Bar 1"));
        // Health bars exist only for joined player ids 0 and 1.
        Assert.Null(Find("Health Bar 2"));

        // A controller that connects and presses Up during the match does not join: configurations
        // and zone targets both stay at 2.
        Run("connect 3", "press 3 Up", "press 1 Up", "debug PrintScore");
        Assert.Equal(2, PlayerManager.Instance.GetPlayerConfigurations().Count());
        Assert.Equal(2, Get<IList>(Zone.Instance, "targets").Count);
        Assert.Contains("Log: Player 1: 0 points", logs);
        Assert.NotNull(Find("Buy Panel 1"));
        Assert.Null(Find("Buy Panel 2"));
    }

    [Fact]
    public void SticksPushAndTurnThePlayerAndASlowLowersThePushForItsTime()
    {
        StartMatch(1);
        var player = Players[0];
        // The left stick at full up pushes the player along +z and turns it to face that way.
        Run("axis 1 LeftVertical 1", "run 0.5");
        Assert.True(player.transform.position.z > 1);
        Assert.True(player.transform.forward.z > 0.95f);
        // The right stick then overrides the facing to -x.
        Run("axis 1 RightHorizontal -1", "run 0.5");
        Assert.True(player.transform.forward.x < -0.95f);

        // A 100% slow for 1.5 s: after 1 s the velocity is near zero; after 2 s the slow has
        // expired, SlowPercent is back to 0 and the still-held stick drives z speed above 4.
        var slow = player.gameObject.AddComponent<SlowComponent>();
        slow.SlowPercent = 100;
        slow.Duration = 1.5f;
        Run("run 1");
        Assert.True(player.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
        Run("run 1");
        Assert.Equal(0, player.GetComponent<Movement>().SlowPercent);
        Assert.True(player.GetComponent<Rigidbody>().velocity.z > 4);
    }

    [Fact]
    public void CastingSpawnsASizedBulletAlongTheAimOncePerCooldown()
    {
        StartMatch(1);
        // Holding the shoulder for 0.6 s fires twice, once at once and once after the cooldown.
        Run("axis 1 RightVertical 1", "hold 1 RightShoulder", "run 0.6", "release 1 RightShoulder");
        var bullets = Bullets.OrderBy(b => b.distanceTraveled).ToArray();
        Assert.Equal(2, bullets.Length);
        // The count is halved because the check expects two timers per bullet.
        Assert.Equal(2, Object.FindObjectsOfType<SelfDestroyTimer>().Length / 2);
        // Player 0 stands at x -8 and aims along +z, so the older bullet stays at x -8 and is past
        // z 10.
        Assert.True(bullets[1].transform.position.z > 10 && bullets[1].transform.position.x == -8);

        // One singleShot upgrade makes new bullets 1.5 times as large.
        BulletConfigurationManager.PlayerConfigs[0].TryUpgrade(singleShot.Upgrade);
        Run("axis 1 RightVertical 0", "run 0.5");
        Assert.Single(Bullets);
        Run("press 1 RightShoulder");
        // The bullet fired by the press is the only one that has not moved yet.
        var sized = Bullets.Single(b => b.distanceTraveled == 0);
        Assert.Equal(1.5f, sized.transform.localScale.x);
        // The stick is back at 0, yet the bullet still flies along +z, the last aimed direction.
        Assert.True(sized.direction.z > 0.99f);
        // After 3.5 s every bullet and its timers are gone.
        Run("run 3.5");
        Assert.Empty(Bullets);
        Assert.Empty(Object.FindObjectsOfType<SelfDestroyTimer>());
    }

    [Fact]
    public void ABulletAppliesEveryHitBehaviourOfItsCasterToAnotherPlayer()
    {
        StartMatch(2);
        var config = BulletConfigurationManager.PlayerConfigs[0];
        config.TryAdd(simpleKnockback);
        config.TryAdd(dotShot);
        config.TryAdd(slowShot);
        var target = Players[1];
        // Player 0 at x -8 faces player 1 at x 8, so one shot crosses and hits it.
        Run("press 1 RightShoulder", "run 1");
        // One drop of 10 is recorded; burning ticks are too small to count.
        Assert.Equal(new[] { 10f }, hits);
        Assert.Equal(100, Players[0].Health.Value);
        // Knockback pushes the target past its spawn x of 8.
        Assert.True(target.transform.position.x > 9);
        Assert.Equal(40, target.GetComponent<Movement>().SlowPercent);
        Assert.True(target.GetComponent<DamageOverTimeComponent>().DamageAmount == 5);

        // Range damage and range knockback replace the simple ones; damage lands between 15 and 20
        // and the push is over 1 unit further.
        config.TryAdd(rangeDamage);
        config.TryAdd(rangeKnockback);
        hits.Clear();
        var before = target.transform.position.x;
        Run("press 1 RightShoulder", "run 1");
        Assert.InRange(hits.Single(), 15, 20);
        Assert.True(target.transform.position.x > before + 1);
        // A second slow shot adds another SlowComponent rather than refreshing the first.
        Assert.Equal(2, target.gameObject.GetComponents<SlowComponent>().Length);
        // Three seconds later the damage over time and both slows have expired.
        Run("run 3");
        Assert.Null(target.GetComponent<DamageOverTimeComponent>());
        Assert.Equal(0, target.GetComponent<Movement>().SlowPercent);
    }

    [Fact]
    public void BoomerangBulletsComeBackAndSteeringBulletsFollowTheStick()
    {
        StartMatch(1);
        BulletConfigurationManager.PlayerConfigs[0].TryAdd(boomerangFlight);
        // After 1 s the boomerang is flying back, and 1 s later it has been removed.
        Run("press 1 RightShoulder", "run 1");
        var bullet = Bullets.Single();
        Assert.True(bullet.isReturningToSender);
        Run("run 1");
        Assert.Empty(Bullets);

        // Steering replaces boomerang; the bullet first travels +x from x -8, then turns along +z
        // once the stick aims up after 0.2 s, ending near x -5.
        BulletConfigurationManager.PlayerConfigs[0].TryAdd(steeringFlight);
        Run("press 1 RightShoulder", "run 0.2", "axis 1 RightVertical 1", "run 0.5");
        bullet = Bullets.Single();
        Assert.True(bullet.transform.position.z > 4);
        Assert.InRange(bullet.transform.position.x, -6, -4);
    }

    [Fact]
    public void MeleeHitsOtherPlayersInRangeOncePerCooldown()
    {
        StartMatch(3);
        var players = Players;
        // Placed 2 units from player 0 at x -8, inside melee range; player 2 stays far away.
        players[1].transform.position = new Vector3(-6, 0, 0);
        Run("hold 1 LeftShoulder", "run 0.5");
        // One hit of 5 lands in the first 0.5 s, and it pushes the target away.
        Assert.Equal(95, players[1].Health.Value);
        Assert.True(players[1].transform.position.x > -5);
        Assert.Equal(100, players[0].Health.Value);
        Assert.Equal(100, players[2].Health.Value);
        // Moved back in range, the target takes exactly one more hit once the cooldown passes.
        players[1].transform.position = new Vector3(-6, 0, 0);
        Run("run 0.6");
        Assert.Equal(90, players[1].Health.Value);
    }

    [Fact]
    public void DamageLowersHealthAndBarsAndAPlayerDiesOnce()
    {
        StartMatch(3);
        var players = Players;
        Run("debug DamageAllPlayers10", "debug DamageAllPlayers1", "debug DamageRandomPlayer10", "debug DamageRandomPlayer1");
        // 10 and 1 to each of three players (33) plus 10 and 1 to one random player (11) make 44
        // lost from 300.
        Assert.Equal(300 - 44, players.Sum(p => p.Health.Value));
        // The bar fill is health over 100.
        Assert.Equal(players[0].Health.Value / 100, Find<UnityEngine.UI.Image>("Health Bar 0").fillAmount);

        Run("debug KillFirstPlayer");
        // The killed player leaves the pool at once but its object still exists.
        var dead = players.Single(p => !PlayerPool.Instance.GetPlayers().Contains(p));
        // Damage to an already dead player raises no second death event.
        dead.Health.TakeDamage(10);
        Assert.Equal(new Component[] { dead.Health }, deaths);
        Assert.NotNull(dead.gameObject);
        // The body is destroyed after 0.6 s and a smoke puff is left behind.
        Run("run 0.6");
        Assert.True(dead == null);
        Assert.NotNull(Find("Smoke Puff"));

        Run("debug SpawnPlayerPrefab");
        Assert.Equal(3, Players.Length);
        Run("debug KillAllPlayers");
        Assert.Empty(Players);
    }

    [Fact]
    public void TheZoneShrinksAndBurnsPlayersOutside()
    {
        // Set before StartMatch so the spawn handler moves player 1 outside the zone.
        spawnedOutside = 1;
        StartMatch(2);
        var player = Players[0];
        Assert.Equal(1, Zone.Instance.TargetsOutsideOfZone);
        Assert.NotNull(Players[1].GetComponent<DamageOverTimeComponent>());
        // Moved to x 30, outside; one second of burning costs about 10 health and adds a "Zone
        // Effect" child.
        player.transform.position = new Vector3(30, 0, 0);
        Run("run 1");
        Assert.Equal(90, player.Health.Value, 0.5f);
        Assert.Equal("Zone Effect", player.transform.GetChild(player.transform.childCount - 1).name);
        Assert.Equal(2, Zone.Instance.TargetsOutsideOfZone);

        // Back at the centre, 5.5 s later the burn and its effect child are gone.
        player.transform.position = Vector3.zero;
        Run("run 5.5");
        Assert.Null(player.GetComponent<DamageOverTimeComponent>());
        Assert.Equal(1, player.transform.childCount);
        Assert.Equal(1, Zone.Instance.TargetsOutsideOfZone);

        var radius = Zone.Instance.GetRadius();
        // The radius shrinks from 20 by 15 over 60 s; about 6.6 s after load it is about 18.4.
        Assert.Equal(20 - 15 * Time.timeSinceLevelLoad / 60, radius, 0.1f);
        // The shader gets the radius as a fraction of the starting 20.
        Assert.Equal(radius / 20, Get<Material>(Zone.Instance, "zoneShaderMaterial").GetFloat("_Radius"), 0.01f);
        var fire = Find<ParticleSystem>("Fire");
        Assert.Equal(radius + 0.5f, fire.shape.radius, 0.1f);
        // Fire emission falls from 200 by 170 over the same 60 s.
        Assert.Equal(200 - 170 * Time.timeSinceLevelLoad / 60, fire.emission.rateOverTime.constantMin, 0.5f);
        Assert.Equal(60, Get<Material>(Find<ZoneHeatDistortion>("Camera"), "material").GetFloat("_TimeToClose"));
    }

    [Fact]
    public void MusicLiftsTheZoneParticlesOfItsFrequency()
    {
        StartMatch(1);
        var music = Find<AudioSource>("Background Music");
        var ring = Find<ParticleSystem>("Zone Particles");
        var particles = new ParticleSystem.Particle[ring.particleCount];
        music.clip = Scenes.Tone("A", 440, 2);
        music.Play();
        Run("run 0.1");
        ring.GetParticles(particles);
        var highest = Enumerable.Range(0, particles.Length).OrderBy(i => particles[i].position.z).Last();
        // 440 Hz is bin 9.4 of 512, which the logarithmic map puts near particle 190.
        Assert.InRange(highest, 175, 205);

        // With silence no particle is lifted and each keeps the base height of 0.5.
        music.clip = Scenes.Tone("Silence", 440, 0, silence: 2);
        Run("run 0.1");
        ring.GetParticles(particles);
        Assert.All(particles, p => Assert.Equal(0, p.position.z));
        Assert.All(particles, p => Assert.Equal(0.5f, p.startSize3D.y));
    }
}
