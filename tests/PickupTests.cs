using System.Linq;
using UnityEngine;
using Xunit;
using S = cSaveDataComponent_Player.eStats;
using W = cWeaponManager.eWeapons;

/// <summary>The pickups in the example's scene with the game in PLAYING.</summary>
public class PickupTests : SceneTest
{
    cWeaponPickup Pickup => Scene.WeaponPickup;
    cBombPickup Bomb => Scene.BombPickup;
    Vector3 At => Pickup.transform.position;
    bool Red => Pickup.m_Stars.Any(s => s.IsRed());
    bool Up(Component c) => c.gameObject.activeSelf;
    int Stat(S stat) => Master.m_PlayerSave.GetSaveData().GetStatAsInt(stat, cSaveDataComponent_Player.eStatType.SAVE_STAT);
    bool Playing(string clip) => Scene.Audio.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip?.name == clip);
    static void Touch(Component pickup, Component other) => pickup.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());

    void Play()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
    }

    static Collider Tagged(string tag)
    {
        GameObject go = new GameObject(tag);
        go.tag = tag;
        return go.AddComponent<BoxCollider>();
    }

    // Spawns a weapon box and shoots it into a star.
    void ShootBox(int seed)
    {
        Random.InitState(seed);
        Pickup.Spawn();
        Frames(5);
        Touch(Pickup, Tagged("PlayerProjectile"));
    }

    W[] Offers(int count) => Enumerable.Range(0, count).Select(i => { Random.InitState(i); Pickup.Spawn(); return Pickup.GetWeaponType(); }).ToArray();

    /// <summary>Only while PLAYING, at its interval, a pickup crosses from -10% to 110% at its height and time, then goes off.</summary>
    [Fact]
    public void ManagerSpawnsAPickupThatCrossesTheScreen()
    {
        Build();
        Frames(200);
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        Frames(140);
        Assert.False(Up(Pickup) || Up(Bomb));
        Frames(12);
        cPickup up = new cPickup[] { Pickup, Bomb }.Single(Up);

        cEnvironmentManager env = Master.m_EnvironmentManager;
        Vector2 start = env.GetScreenPosition(up.transform.position), last = start;
        Assert.InRange(start.x, -0.1f * Screen.width, -0.08f * Screen.width);
        Assert.InRange(start.y, 0.6f * Screen.height - 1f, 0.8f * Screen.height + 1f);
        int frames = 0;
        for (; Up(up) && frames < 300; frames++)
        {
            last = env.GetScreenPosition(up.transform.position);
            Frames(1);
        }
        Assert.InRange(frames / 30f, 3.9f, 6.1f);
        Assert.InRange(last.x, 1.08f * Screen.width, 1.1f * Screen.width);
        Assert.Equal(start.y, last.y, 0);
        Assert.Empty(Errors);
    }

    /// <summary>A shot box becomes a falling star; the player's touch applies the weapon with all its effects.</summary>
    [Fact]
    public void ShotBoxBecomesAStarThatThePlayerCollects()
    {
        Play();
        ShootBox(2);
        Assert.Equal(W.DOUBLE_SPIT, Pickup.GetWeaponType());
        Assert.True(!Pickup.m_Box.activeSelf && Pickup.m_Stars.Any(s => s.m_Star.activeSelf) && Playing("CLUSTER_BOMB_SMALL_EXPLOSION"));
        float z = At.z;
        Frames(10);
        Assert.True(At.z < z - 0.5f);

        Random.InitState(0); // its first value is under the VO's chance of 0.75
        Touch(Pickup, Scene.Player);
        Assert.False(Up(Pickup));
        Assert.Equal(W.DOUBLE_SPIT, Scene.Player.GetWeaponScript().GetWeaponType());
        Assert.True(Playing("COLLECT_POWERUP") && Playing("VO_LLAMA_POWERUP_EQUIP"));
        Assert.True(Master.m_PlayerSave.GetSaveData().m_WeaponsUsed[(int)W.DOUBLE_SPIT]);
        Assert.Contains(Scene.Player.GetComponentsInChildren<cPooledObject>(), p => p.gameObject.activeSelf);
        Assert.Equal(W.DOUBLE_SPIT, Master.m_WeaponManager.GetLastWeaponCollected());
        Assert.True(Master.m_UIManager.IsPageActive(cPage.ePage.WEAPON_NAME_SCREEN));
        Assert.True(Master.m_TutorialManager.IsTutorialCompleted(cTutorialManager.eTutorialIndex.TUTORIAL_POWERUP));
        Assert.Equal(1, Stat(S.POWERUP_COLLECTED));
        Assert.Empty(Errors);
    }

    /// <summary>A coin magnet star widens the player's magnet and plays no VO.</summary>
    [Fact]
    public void MagnetStarWidensTheMagnetWithoutVO()
    {
        Play();
        Random.InitState(0);
        Pickup.Spaff(Vector3.zero, W.COIN_MAGNET, 0f);
        Touch(Pickup, Scene.Player);
        Assert.False(Playing("VO_LLAMA_POWERUP_EQUIP"));
        Assert.Equal(Scene.Player.m_CoinMagnetRadius, Scene.Player.GetMagnetRadius());
        Assert.Empty(Errors);
    }

    /// <summary>Upgrade offer: the only spit weapon offered is the one above the current one, none above the top one.</summary>
    [Fact]
    public void OnlyTheNextSpitWeaponIsOffered()
    {
        Play();
        Scene.Player.GetWeaponScript().SetType(W.TRIPLE_SPIT, 0f);
        W[] offers = Offers(40);
        Assert.Contains(W.QUAD_SPIT, offers);
        Assert.All(offers, w => Assert.True(w == W.QUAD_SPIT || w >= W.BUBBLEGUM_SHIELD));
        Scene.Player.GetWeaponScript().SetType(W.SUPER_SPIT, 0f);
        Assert.All(Offers(40), w => Assert.True(w >= W.BUBBLEGUM_SHIELD));
    }

    /// <summary>Reroll: running weapons are rolled again; with nothing useful the pickup gives up and stays off.</summary>
    [Fact]
    public void UselessWeaponsAreRolledAgain()
    {
        Play();
        foreach (W w in new[] { W.BUBBLEGUM_SHIELD, W.COIN_MAGNET, W.LIGHTNING_CLONES })
        {
            Scene.Player.ActivateWeapon(w, 10f);
        }
        Assert.All(Offers(20), w => Assert.Equal(W.DOUBLE_SPIT, w));

        Pickup.gameObject.SetActive(false);
        Scene.Player.GetWeaponScript().SetType(W.SUPER_SPIT, 0f);
        Pickup.Spawn();
        Assert.False(Up(Pickup));
        Assert.Empty(Errors);
    }

    /// <summary>Magnet: the player pulls a near star in as it falls; a clamburglar stops it, and near one pulls it and flashes it red.</summary>
    [Fact]
    public void PlayerPullsStarsAndClamburglarHoldsThemRed()
    {
        Play();
        ShootBox(1);
        Pickup.transform.localPosition = Scene.Player.transform.position + new Vector3(1.5f, 0f, 0.5f);
        Frames(3);
        Assert.InRange(At.x, 0f, 1.45f);
        Assert.True(At.z < -4.5f && !Red);

        Pickup.transform.localPosition = new Vector3(10f, 0f, 5f);
        Scene.Clamburglar.gameObject.SetActive(true);
        Frames(10);
        Assert.True(At == new Vector3(10f, 0f, 5f) && !Red);

        Scene.Clamburglar.transform.position = new Vector3(12f, 0f, 5f);
        bool[] reds = Enumerable.Range(0, 15).Select(i => { Frames(1); return Red; }).ToArray();
        Assert.True(reds.Contains(true) && reds.Contains(false));
        Assert.InRange(At.x, 11f, 12.5f);
        Assert.Equal(5f, At.z, 3);
    }

    /// <summary>A clamburglar's touch takes each star; blasted, it bursts them all back out, which then fall to the player, and leaves a new box alone.</summary>
    [Fact]
    public void ClamburglarTakesStarsAndBurstsThemAllOut()
    {
        Play();
        Scene.Clamburglar.gameObject.SetActive(true);
        foreach (W taken in new[] { W.BUBBLEGUM_SHIELD, W.COIN_MAGNET })
        {
            Pickup.Spaff(Vector3.zero, taken, 0f);
            Frames(20);
            Touch(Pickup, Scene.Clamburglar);
            Assert.False(Up(Pickup));
        }
        for (int seed = 3; !Up(Pickup) || Pickup.GetWeaponType() != W.LIGHTNING_CLONES; seed++)
        {
            Random.InitState(seed);
            Pickup.Spawn();
        }

        Frames(5);
        Vector3 box = At;
        Bomb.Spawn();
        Touch(Bomb, Scene.Player);
        Touch(Bomb, Scene.Clamburglar);
        Assert.False(Up(Scene.Clamburglar));
        cWeaponPickup[] stars = Pickup.transform.parent.GetComponentsInChildren<cWeaponPickup>().Where(p => p != Pickup).ToArray();
        Assert.Equal(new[] { W.BUBBLEGUM_SHIELD, W.COIN_MAGNET }, stars.Select(p => p.GetWeaponType()));
        Assert.All(stars, p => Assert.Equal(Scene.Clamburglar.transform.position, p.transform.position));
        Assert.True(Pickup.m_Box.activeSelf && At == box && Pickup.GetWeaponType() == W.LIGHTNING_CLONES);
        Frames(20);
        float z = stars[1].transform.position.z;
        Frames(10);
        Assert.True(stars[1].transform.position.z < z - 0.5f && At.x > box.x);
        Touch(stars[1], Scene.Player);
        Assert.Equal(Scene.Player.m_CoinMagnetRadius, Scene.Player.GetMagnetRadius());
        Assert.Empty(Errors);
    }

    /// <summary>A shot bomb blasts, grows by its curve where it was hit, kills touched enemies but bosses, and ends with its curve.</summary>
    [Fact]
    public void BombBlastKillsEnemiesButNotBosses()
    {
        Play();
        Bomb.Spawn();
        Frames(5);
        Touch(Bomb, Scene.Enemy);
        Assert.True(Up(Scene.Enemy));

        Touch(Bomb, Tagged("PlayerBomb"));
        Assert.True(!Bomb.m_Box.activeSelf && Bomb.m_Explosion.activeSelf && Playing("BOSS_DESTROYED"));
        Vector3 at = Bomb.transform.position;
        Frames(15);
        Assert.Equal(5f, Bomb.m_Explosion.transform.localScale.x, 1);
        Assert.Equal(at, Bomb.transform.position);

        Scene.Enemy.m_bBossBehaviour = true;
        Touch(Bomb, Scene.Enemy);
        Assert.True(Up(Scene.Enemy));
        Scene.Enemy.m_bBossBehaviour = false;
        Touch(Bomb, Scene.Enemy);
        Assert.True(!Up(Scene.Enemy) && Playing("ENEMY_DESTROYED"));
        Assert.Equal(0.1f, Master.m_EnemyManager.GetPercentageToBossBattle(), 3);
        Frames(16);
        Assert.False(Up(Bomb));
        Assert.Empty(Errors);
    }

    /// <summary>A star that falls out of the environment's bounds counts as missed and switches off.</summary>
    [Fact]
    public void StarLeavingTheBoundsIsMissed()
    {
        Play();
        ShootBox(1);
        Pickup.transform.localPosition = new Vector3(20f, 0f, 10f);
        for (int i = 0; i < 300 && Up(Pickup); i++)
        {
            Frames(1);
        }
        Assert.False(Up(Pickup));
        Assert.True(At.z <= Master.m_EnvironmentManager.m_From.y);
        Assert.Equal(1, Stat(S.POWERUP_MISSED));
        Assert.Equal(0, Stat(S.POWERUP_COLLECTED));
    }

    /// <summary>A pooled effect goes back after its lifetime, or at once when switched off early, once each time.</summary>
    [Fact]
    public void PooledEffectGoesBackOnce()
    {
        Play();
        GameObject Get() => Master.m_PoolManager.GetFromPool<GameObject>(cPoolManager.eType.PFX_WEAPON_PICKUP);
        GameObject fx = Get();
        fx.SetActive(true);
        Frames(20);
        Assert.True(fx.activeSelf);
        Frames(5);
        Assert.False(fx.activeSelf);
        Assert.Same(fx, Get());
        Assert.NotSame(fx, Get());

        fx.SetActive(true);
        Frames(5);
        fx.SetActive(false);
        Assert.Same(fx, Get());
        Assert.NotSame(fx, Get());
        Assert.Empty(Errors);
    }
}
