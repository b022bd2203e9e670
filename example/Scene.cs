/*
 * Builds the game's scene in code: each top-level object is created inactive, its components are
 * added and their fields filled with fixed values, and only then are all of them activated. Root
 * records each top-level object in m_Roots, and Make calls the Make helpers in a fixed order, so
 * Build's activation loop wakes the master manager first, the game manager after the gameplay
 * managers, and the UI last. Child, Text, Curve and the camera and animator helpers build the
 * pieces under those roots. The public fields keep the components that the example and the tests
 * drive or inspect.
 */
using System;
using System.Collections.Generic;
using ElneRex.RemoteData;
using ElneRex.SaveData;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the objects that the game's scene holds, with their inspector values,
/// and wakes them in the scene's order (the master manager first). The example and the tests use it.
/// </summary>
public class Scene
{
    public cMasterManager Master;
    public cAudioManager Audio;
    public cUIManager UI;
    public cCharacterController Player;
    public cCharacter Llama;
    public cRocket Rocket;
    public cWeaponPickup WeaponPickup;
    public cBombPickup BombPickup;
    public cEnemyBehaviour Enemy;
    public cClamburglarBehaviour Clamburglar;
    public cAchievementItem AchievementItem;
    public PageUpdater PageUpdater;
    public cVelroroResizer Resizer;
    public GameObject Ground;

    /// <summary>
    /// Top-level objects in creation order; Build activates them in this order, which is the order
    /// in which their components wake.
    /// </summary>
    readonly List<GameObject> m_Roots = new List<GameObject>();

    /// <summary>
    /// Builds and wakes the scene. Save data lives in dataPath; the remote data, online check and
    /// page refresh go to serverUrl (this machine).
    /// </summary>
    public static Scene Build(string dataPath, string serverUrl = "http://127.0.0.1:8765")
    {
        // A 1080x1920 portrait screen, the same size MakeUI gives the canvas and every page.
        Screen.width = 1080;
        Screen.height = 1920;
        // Save data is read and written under dataPath, so a caller can start from an empty folder
        // and delete it afterwards.
        Application.persistentDataPath = dataPath;
        Application.identifier = "com.example.llamagame";
        // Points resource loading at the program's base directory.
        Resources.root = AppContext.BaseDirectory;

        Scene scene = new Scene();
        // Everything is built while inactive, so each component's fields are already set when its
        // object is activated.
        scene.Make(serverUrl);
        // Activating the roots one by one, in list order, reproduces the scene's wake order;
        // children wake with their root.
        foreach (GameObject root in scene.m_Roots)
        {
            root.SetActive(true);
        }
        return scene;
    }

    /// <summary>
    /// Creates a top-level object inactive and registers it for Build's activation pass, so adding
    /// components here does not wake them before their fields are filled.
    /// </summary>
    GameObject Root(string name)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        m_Roots.Add(go);
        return go;
    }

    /// <summary>
    /// UI children get a RectTransform so pages and text can be sized. Parenting with
    /// worldPositionStays false keeps the child's local values, and a child under an inactive root
    /// stays asleep until the root is activated.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool ui = false)
    {
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static TextMeshProUGUI Text(GameObject parent, string name)
    {
        return Child(parent, name, true).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// A straight line from (0, 0) to (endTime, endValue): both keys use the slope endValue /
    /// endTime as their tangents. For example, Curve(0.5f, 2f) has slope 4 and gives 1 at time
    /// 0.25.
    /// </summary>
    static AnimationCurve Curve(float endTime, float endValue)
    {
        return new AnimationCurve(new Keyframe(0f, 0f, endValue / endTime, endValue / endTime), new Keyframe(endTime, endValue, endValue / endTime, endValue / endTime));
    }

    /// <summary>
    /// A 4x4 sprite pivoted at its centre, enough to fill an icon field with a real sprite.
    /// </summary>
    static Sprite BlankSprite()
    {
        return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
    }

    static Camera MakeCamera(GameObject go, Vector3 position, Vector3 euler)
    {
        go.transform.position = position;
        go.transform.eulerAngles = euler;
        return go.AddComponent<Camera>();
    }

    /// <summary>
    /// The call order here is the wake order. Helpers that fill public fields (Audio, Player, UI
    /// and the rest) must run before Build returns, and the UI comes last so that every manager it
    /// shows already exists.
    /// </summary>
    void Make(string serverUrl)
    {
        Root("MasterManager").AddComponent<cMasterManager>();

        GameObject save = Root("SaveData");
        save.AddComponent<cSaveDataManager>();
        save.AddComponent<cSaveDataComponent_Player>();
        save.AddComponent<cSaveDataComponent_Achievements>();
        save.AddComponent<cSaveDataComponent_HighScores>();

        Root("Tweakables").AddComponent<cTweakablesManager>();
        Root("Scoring").AddComponent<cScoringManager>();
        // The remote data base URL and the online check both go to the given server; the /online
        // path is the one Program fills in before building.
        Root("RemoteData").AddComponent<cRemoteDataManager>().m_BaseURL = serverUrl;
        Root("OnlineChecker").AddComponent<cOnlineChecker>().m_CheckURL = serverUrl + "/online";
        Root("ScreenShot").AddComponent<cScreenShotManager>();
        Root("Tutorial").AddComponent<cTutorialManager>();
        Root("VO").AddComponent<cVOManager>();
        Root("Achievements").AddComponent<cAchievementManager>();
        GameObject upsight = Root("Upsight");
        upsight.AddComponent<UpsightInit>();
        upsight.AddComponent<cUpsightReferencer>();

        MakeAudio();
        MakeWeapons();
        MakePool();
        MakeEnvironment();
        MakeEnemies();
        MakeCharacters();
        MakePickups();
        MakeFreeGifts();
        Root("GameManager").AddComponent<cGameManager>();
        MakeUI(serverUrl);
    }

    void MakeAudio()
    {
        // The main camera is tagged MainCamera and carries the scene's one audio listener.
        GameObject listener = Root("MainCamera");
        listener.tag = "MainCamera";
        MakeCamera(listener, new Vector3(0f, 20f, -20f), new Vector3(45f, 0f, 0f));
        listener.AddComponent<AudioListener>();

        GameObject go = Root("AudioManager");
        Audio = go.AddComponent<cAudioManager>();
        // Each name is parsed into eSound, so every entry must match an eSound member exactly;
        // otherwise Enum.Parse throws an ArgumentException and the build stops.
        string[] sounds = { "BOSS_DESTROYED", "CLUSTER_BOMB_SMALL_EXPLOSION", "COLLECT_COIN", "COLLECT_POWERUP",
            "DOUBLE_SPIT_FIRE", "ENEMY_DESTROYED", "LIGHTNING_BOLT", "POSITIVE_BUTTON_PRESS", "PURCHASE_SOUND",
            "SCORE_COUNTUP", "SCREEN_TRANSITION_OUT", "SINGLE_SPIT_FIRE", "SUPER_SPIT_FIRE",
            "VO_LLAMA_POWERUP_EQUIP", "VO_LLAMA_WEAPON_EQUIP", "MAGNET_LOOP" };
        foreach (string name in sounds)
        {
            cAudioManager.cSoundClipInfo info = new cAudioManager.cSoundClipInfo();
            info.name = name;
            info.sound = (cAudioManager.eSound)Enum.Parse(typeof(cAudioManager.eSound), name);
            info.filePath = "Sounds/" + name;
            // Of these sounds, only MAGNET_LOOP is looped and only POSITIVE_BUTTON_PRESS is a UI
            // sound.
            info.looped = name == "MAGNET_LOOP";
            info.UISound = name == "POSITIVE_BUTTON_PRESS";
            // An empty array rather than null for sounds without variants; only COLLECT_COIN gets
            // two.
            info.variantFilePaths = new string[0];
            if (name == "COLLECT_COIN")
            {
                info.variantFilePaths = new string[] { "Sounds/COLLECT_COIN_1", "Sounds/COLLECT_COIN_2" };
            }
            if (name == "SCREEN_TRANSITION_OUT")
            {
                info.delay = 0.25f;
            }
            Audio.m_SoundsList.Add(info);
        }
        // Walks the enum values from 0 up to COUNT. A track is looped when its name contains LOOP,
        // so a member such as X_LOOP loops and X does not.
        for (cAudioManager.eMusic music = 0; music < cAudioManager.eMusic.COUNT; music++)
        {
            cAudioManager.cMusicClipInfo info = new cAudioManager.cMusicClipInfo();
            info.name = music.ToString();
            info.music = music;
            info.filePath = "Music/" + music;
            info.looped = music.ToString().Contains("LOOP");
            Audio.m_MusicList.Add(info);
        }
        // A single ambient clip, for enum value 0.
        cAudioManager.cAmbientClipInfo ambient = new cAudioManager.cAmbientClipInfo();
        ambient.name = "AMBIENT_0";
        ambient.ambient = (cAudioManager.eAmbient)0;
        ambient.filePath = "Ambient/AMBIENT_0";
        Audio.m_AmbientList.Add(ambient);
        Audio.m_AudioChannels = 8;
    }

    /// <summary>
    /// Five purchasable weapons, paired by index with their prices: SINGLE_SPIT costs 0 and
    /// SUPER_SPIT 300. Each one gets a child object under the manager as its store instance.
    /// </summary>
    void MakeWeapons()
    {
        GameObject go = Root("WeaponManager");
        cWeaponManager weapons = go.AddComponent<cWeaponManager>();
        cWeaponManager.eWeapons[] types = { cWeaponManager.eWeapons.SINGLE_SPIT, cWeaponManager.eWeapons.DOUBLE_SPIT,
            cWeaponManager.eWeapons.TRIPLE_SPIT, cWeaponManager.eWeapons.QUAD_SPIT, cWeaponManager.eWeapons.SUPER_SPIT };
        int[] prices = { 0, 150, 200, 250, 300 };
        weapons.m_PurchasableWeapons = new cWeaponManager.cPurchasableWeapon[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            cWeaponManager.cPurchasableWeapon weapon = new cWeaponManager.cPurchasableWeapon();
            weapon.m_WeaponType = types[i];
            weapon.m_WeaponInstance = Child(go, "StoreWeapon_" + types[i]);
            weapon.m_PurchasePrice = prices[i];
            weapons.m_PurchasableWeapons[i] = weapon;
        }
    }

    void MakePool()
    {
        // The prefab is not a root, so Build never activates it; it stays an inactive template
        // held by the pool entry, and its pooled-object type matches the entry's type.
        GameObject prefab = new GameObject("PFX_WeaponPickup");
        prefab.SetActive(false);
        prefab.AddComponent<cPooledObject>().m_Type = cPoolManager.eType.PFX_WEAPON_PICKUP;

        cPoolManager pool = Root("PoolManager").AddComponent<cPoolManager>();
        cPoolManager.cPoolEntry entry = new cPoolManager.cPoolEntry();
        entry.m_Type = cPoolManager.eType.PFX_WEAPON_PICKUP;
        entry.m_Prefab = prefab;
        pool.m_Entries = new[] { entry };
    }

    void MakeEnvironment()
    {
        GameObject go = Root("EnvironmentManager");
        cEnvironmentManager env = go.AddComponent<cEnvironmentManager>();
        // Steep enough that the bounds' rays (up to 1.2 screens high) meet the ground within 100 units.
        env.m_Camera = MakeCamera(Child(go, "GameCamera"), new Vector3(0f, 17.32f, -10f), new Vector3(60f, 0f, 0f));
        // Both cameras share one pose. At a height of 17.32 with a 60 degree pitch, the centre ray
        // travels 17.32 / tan 60° = 10 units forward, from z = -10 to z = 0, so it meets the
        // ground at the origin.
        env.m_CollisionCamera = MakeCamera(Child(go, "CollisionCamera"), new Vector3(0f, 17.32f, -10f), new Vector3(60f, 0f, 0f));
        // Set to the count value, one past the last index of m_Environments.
        env.m_ForcedNextEnvironment = cEnvironmentManager.eEnvironmentType.ENVIRONMENT_COUNT;
        env.m_From = new Vector2(-60f, -30f);
        env.m_To = new Vector2(60f, 80f);

        Ground = Child(go, "Ground");
        Ground.layer = 8;
        BoxCollider ground = Ground.AddComponent<BoxCollider>();
        // Centre -0.5 and height 1 put the box's top face at y = 0, so the ground surface is the
        // plane y = 0, 400 units wide each way.
        ground.center = new Vector3(0f, -0.5f, 0f);
        ground.size = new Vector3(400f, 1f, 400f);

        // One inactive environment prefab per environment type, stored at the index of its enum
        // value.
        int count = (int)cEnvironmentManager.eEnvironmentType.ENVIRONMENT_COUNT;
        env.m_Environments = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject prefab = new GameObject("Environment_" + (cEnvironmentManager.eEnvironmentType)i);
            prefab.SetActive(false);
            prefab.AddComponent<cEnvironment>();
            env.m_Environments[i] = prefab;
        }
    }

    void MakeEnemies()
    {
        GameObject go = Root("EnemyManager");
        cEnemyManager enemies = go.AddComponent<cEnemyManager>();
        // A boss battle is tied to a kill count of 10; Program's bomb kills 29 enemies, well past
        // that.
        enemies.m_KillsPerBossBattle = 10;
        cBossBattle.eBossBattles[] bosses = { cBossBattle.eBossBattles.GIANT_CHICKEN, cBossBattle.eBossBattles.BARISTA,
            cBossBattle.eBossBattles.HIPSTER_HEAD, cBossBattle.eBossBattles.BIKE_MESSENGER, cBossBattle.eBossBattles.ROLLER_DERBY };
        enemies.m_BossBattles = new cBossBattle[bosses.Length];
        // Five boss battles, each an inactive child whose m_BossType is set from the same index in
        // bosses.
        for (int i = 0; i < bosses.Length; i++)
        {
            GameObject boss = Child(go, "Boss_" + bosses[i]);
            boss.SetActive(false);
            enemies.m_BossBattles[i] = boss.AddComponent<cBossBattle>();
            enemies.m_BossBattles[i].m_BossType = bosses[i];
        }

        // The Enemy stays active and tagged Enemy with a collider; Program clones it to make its
        // wave.
        GameObject enemy = Child(go, "Enemy");
        enemy.tag = "Enemy";
        enemy.AddComponent<BoxCollider>();
        Enemy = enemy.AddComponent<cEnemyBehaviour>();

        // The clamburglar starts inactive, 20 units ahead of the origin, with its own tag.
        GameObject burglar = Child(go, "Clamburglar");
        burglar.SetActive(false);
        burglar.tag = "EnemyClamburglar";
        burglar.transform.position = new Vector3(0f, 0f, 20f);
        burglar.AddComponent<BoxCollider>();
        Clamburglar = burglar.AddComponent<cClamburglarBehaviour>();
    }

    /// <summary>
    /// The idle state is added first, with length 1 and the flag true. Each other state has length
    /// 0.5 and a trigger of the same name that leads to it, so the trigger Death leads to the state
    /// Death.
    /// </summary>
    static Animator MakeAnimator(GameObject go, string idle, params string[] triggerStates)
    {
        Animator animator = go.AddComponent<Animator>();
        animator.AddState(idle, 1f, true);
        foreach (string state in triggerStates)
        {
            animator.AddState(state, 0.5f);
            animator.AddTrigger(state, state);
        }
        return animator;
    }

    void MakeCharacters()
    {
        GameObject go = Root("CharacterManager");
        cCharacterManager characters = go.AddComponent<cCharacterManager>();

        GameObject player = Child(go, "Player");
        player.tag = "Player";
        // The player stands 5 units behind the origin. Its spit weapon fires from SpitPoint, one
        // unit ahead of it, with the spawn rate range set to 4 at both ends.
        player.transform.position = new Vector3(0f, 0f, -5f);
        player.AddComponent<BoxCollider>();
        cProjectileWeapon weapon = player.AddComponent<cProjectileWeapon>();
        GameObject spawn = Child(player, "SpitPoint");
        spawn.transform.localPosition = new Vector3(0f, 0f, 1f);
        weapon.m_SpawnPoints = new[] { spawn };
        weapon.m_SpawnRate = new Vector2(4f, 4f);
        Player = player.AddComponent<cCharacterController>();
        Player.m_WeaponIndicator = Child(player, "WeaponIndicator");
        Player.m_WeaponIndicator.SetActive(false);
        Rocket = Child(player, "Rocket").AddComponent<cRocket>();
        characters.m_CharacterController = Player;

        // Two inactive clones fill Player.m_Clones[0] and [1]. Each clone's projectile and
        // lightning weapons share one spawn point, and its collider sits on a Collision child.
        for (int i = 0; i < 2; i++)
        {
            GameObject clone = Child(go, "Clone_" + i);
            clone.SetActive(false);
            GameObject cloneSpawn = Child(clone, "SpitPoint");
            clone.AddComponent<cProjectileWeapon>().m_SpawnPoints = new[] { cloneSpawn };
            clone.AddComponent<cLightningWeapon>().m_SpawnPoints = new[] { cloneSpawn };
            MakeAnimator(clone, "Idle", "Death");
            clone.AddComponent<cObjectDeath>();
            Child(clone, "Collision").AddComponent<BoxCollider>();
            Player.m_Clones[i] = clone.AddComponent<cCharacterClone>();
        }

        // The llama is a child of the character manager, which is what Program checks on the
        // second run. It gets Idle, Death and Results animator states and is the equipped
        // character.
        GameObject llama = Child(go, "Llama");
        llama.layer = 9;
        MakeAnimator(llama, "Idle", "Death", "Results");
        llama.AddComponent<cObjectDeath>();
        cTrailObject trail = llama.AddComponent<cTrailObject>();
        trail.m_Trails = new[] { Child(llama, "Trail") };
        Llama = llama.AddComponent<cCharacter>();
        characters.m_EquippedCharacter = llama;
    }

    void MakePickups()
    {
        GameObject go = Root("PickupManager");
        cPickupManager pickups = go.AddComponent<cPickupManager>();
        // New pickups are spaced by m_SpawnInterval, and each pickup's m_Probability picks its
        // type: 0.7 for the weapon box and 0.3 for the bomb box, which sum to 1.
        pickups.m_SpawnInterval = 5f;

        GameObject weaponGo = Child(go, "WeaponPickup");
        weaponGo.AddComponent<BoxCollider>();
        WeaponPickup = weaponGo.AddComponent<cWeaponPickup>();
        WeaponPickup.m_Type = cPickupManager.ePickups.WEAPON;
        WeaponPickup.m_Probability = 0.7f;
        WeaponPickup.m_Box = Child(weaponGo, "Box");
        Material red = new Material();
        red.name = "Red";
        // Two stars; they share one red material, but each has its own default material.
        for (int i = 0; i < 2; i++)
        {
            cPickupStar star = new cPickupStar();
            star.m_Star = Child(weaponGo, "Star_" + i);
            star.m_Star.AddComponent<MeshRenderer>();
            star.m_DefaultMaterial = new Material();
            star.m_RedMaterial = red;
            WeaponPickup.m_Stars.Add(star);
        }
        // Enum.GetValues makes one entry per eWeapons member, so adding a weapon to the enum adds
        // it here, each with the same 0.25 weighting.
        foreach (cWeaponManager.eWeapons weapon in Enum.GetValues(typeof(cWeaponManager.eWeapons)))
        {
            cWeaponPickupType type = new cWeaponPickupType();
            type.m_Weapon = weapon;
            type.m_Probability = 0.25f;
            type.m_PositionRange = new Vector2(0.6f, 0.8f);
            type.m_TimeRange = new Vector2(4f, 6f);
            type.m_WeaponDuration = 10f;
            WeaponPickup.m_Weapons.Add(type);
        }
        WeaponPickup.m_StarAcceleration = 10f;
        WeaponPickup.m_MaxStarSpeed = 8f;
        // Linear curves: the horizontal motion rises from 0 to 2 over 0.5 s, while the vertical
        // one stays at 0.
        WeaponPickup.m_SpaffMovementHorizontal = Curve(0.5f, 2f);
        WeaponPickup.m_SpaffMovementVertical = Curve(0.5f, 0f);
        WeaponPickup.m_SpaffMultiplier = new Vector2(1f, 2f);
        WeaponPickup.m_FlashTime = 0.2f;

        GameObject bombGo = Child(go, "BombPickup");
        bombGo.AddComponent<BoxCollider>();
        BombPickup = bombGo.AddComponent<cBombPickup>();
        BombPickup.m_Type = cPickupManager.ePickups.BOMB;
        BombPickup.m_Probability = 0.3f;
        BombPickup.m_Box = Child(bombGo, "Box");
        BombPickup.m_Explosion = Child(bombGo, "Explosion");
        // The explosion scale rises linearly from 0 to 10 over one second, reaching 5 at 0.5 s.
        BombPickup.m_ExplosionScale = Curve(1f, 10f);
        BombPickup.m_PositionRange = new Vector2(0.6f, 0.8f);
        BombPickup.m_TimeRange = new Vector2(4f, 6f);

        pickups.m_Pickups = new cPickup[] { WeaponPickup, BombPickup };
    }

    void MakeFreeGifts()
    {
        cFreeGiftManager gifts = Root("FreeGiftManager").AddComponent<cFreeGiftManager>();
        // Two gift sets with weightings 3 and 1, that is, three quarters and one quarter of the
        // total weight. The small set ranges from 10 to 50 coins and the big one from 100 to 200.
        cFreeGiftManager.cFreeGiftSet small = new cFreeGiftManager.cFreeGiftSet();
        small.m_MinimumCoins = 10;
        small.m_MaximumCoins = 50;
        small.m_Weighting = 3f;
        cFreeGiftManager.cFreeGiftSet big = new cFreeGiftManager.cFreeGiftSet();
        big.m_MinimumCoins = 100;
        big.m_MaximumCoins = 200;
        big.m_Weighting = 1f;
        gifts.m_FreeGiftSets = new[] { small, big };
        gifts.m_FreeGiftTimeIntervals = new[] { 300, 1800, 3600 };
    }

    GameObject Page(GameObject ui, cPage.ePage page)
    {
        // Each page is named after its enum value, which is how
        // GameObject.Find("WAIT_FOR_VELRORO_SCREEN") in Program finds it. Every page is
        // full-screen at 1080x1920 and is stored at its enum index.
        GameObject go = Child(ui, page.ToString(), true);
        ((RectTransform)go.transform).sizeDelta = new Vector2(1080f, 1920f);
        UI.m_Pages[(int)page] = go;
        return go;
    }

    void MakeUI(string serverUrl)
    {
        GameObject ui = Root("UI");
        // The canvas: 1080x1920 pixels at 1/150 of a world unit each, as the store's drag (x150) reads touches.
        ui.transform.position = new Vector3(3.6f, 6.4f, 0f);
        // 1080 / 150 = 7.2 and 1920 / 150 = 12.8 world units, so (3.6, 6.4) is the canvas centre.
        ui.transform.localScale = Vector3.one / 150f;
        UI = ui.AddComponent<cUIManager>();
        UI.m_UICamera = MakeCamera(Child(ui, "UICamera"), new Vector3(3.6f, 6.4f, -10f), Vector3.zero);
        UI.m_UICamera.orthographic = true;
        // An orthographic size of 6.4 is half the canvas height of 12.8, so the UI camera, centred
        // on the canvas, frames it exactly from top to bottom.
        UI.m_UICamera.orthographicSize = 6.4f;
        // The array length is COUNT; the loop skips the COUNT member itself, so every real page
        // gets an object at its index.
        UI.m_Pages = new GameObject[(int)cPage.ePage.COUNT];
        foreach (cPage.ePage page in Enum.GetValues(typeof(cPage.ePage)))
        {
            if (page != cPage.ePage.COUNT)
            {
                Page(ui, page);
            }
        }

        // Page scripts and their parts are added only after every page object exists.
        GameObject wait = UI.m_Pages[(int)cPage.ePage.WAIT_FOR_VELRORO_SCREEN];
        wait.AddComponent<cWaitForVelroroScreen>();
        GameObject panel = Child(wait, "VelroroPanel", true);
        Resizer = panel.AddComponent<cVelroroResizer>();
        Resizer.m_VelroroText = Text(panel, "VelroroText");

        GameObject changes = UI.m_Pages[(int)cPage.ePage.SUMMARY_OF_CHANGES_SCREEN];
        changes.AddComponent<cSummaryOfChangesScreen>();
        PageUpdater = Child(changes, "PageUpdater").AddComponent<PageUpdater>();
        PageUpdater.pageName = "changes.htm";
        PageUpdater.remoteURL = serverUrl;

        GameObject title = UI.m_Pages[(int)cPage.ePage.TITLE_SCREEN];
        cTitleScreen titleScreen = title.AddComponent<cTitleScreen>();
        titleScreen.m_Finger = Child(title, "Finger", true);
        titleScreen.m_WeaponNotification = Child(title, "WeaponNotification", true);

        GameObject settings = UI.m_Pages[(int)cPage.ePage.SETTINGS_SCREEN];
        settings.AddComponent<cSettingsScreen>().m_DebugUnlockAllButton = Child(settings, "UnlockAll", true);

        GameObject shot = UI.m_Pages[(int)cPage.ePage.SCREENSHOT_SCREEN];
        shot.AddComponent<cScreenShotScreen>().m_ScreenShot = Child(shot, "Shot", true).AddComponent<Image>();

        GameObject name = UI.m_Pages[(int)cPage.ePage.WEAPON_NAME_SCREEN];
        name.AddComponent<cWeaponNameScreen>().m_WeaponText = Text(name, "WeaponText");

        GameObject gift = UI.m_Pages[(int)cPage.ePage.GIFT_SCREEN];
        gift.AddComponent<cGiftScreen>().m_RewardText = Text(gift, "Reward");
        GameObject pod = UI.m_Pages[(int)cPage.ePage.LLAMA_POD_SCREEN];
        pod.AddComponent<cLlamaPodScreen>().m_RewardText = Text(pod, "Reward");

        GameObject transition = UI.m_Pages[(int)cPage.ePage.TRANSITION_SCREEN];
        cTransitionScreen transitionScreen = transition.AddComponent<cTransitionScreen>();
        transitionScreen.m_AnimController = transition.AddComponent<Animator>();
        // Starts in the In state, with the flag true; the TransitionOut trigger moves it to
        // LlamaTransition_Out.
        transitionScreen.m_AnimController.AddState("LlamaTransition_In", 0.5f, true);
        transitionScreen.m_AnimController.AddState("LlamaTransition_Out", 0.5f);
        transitionScreen.m_AnimController.AddTrigger("TransitionOut", "LlamaTransition_Out");
        transitionScreen.m_BorderMask = transition.AddComponent<Image>();
        GameObject cutout = Child(transition, "Cutout", true);
        ((RectTransform)cutout.transform).sizeDelta = new Vector2(540f, 960f);
        transitionScreen.m_AnimatedTransform = (RectTransform)cutout.transform;

        GameObject hud = UI.m_Pages[(int)cPage.ePage.GAMEPLAY_SCREEN];
        GameObject bar = Child(hud, "BossBar", true);
        bar.AddComponent<Image>();
        bar.AddComponent<cBossProgressBar>().m_BossBarMax = 500f;
        GameObject icon = Child(hud, "BossIcon", true);
        icon.AddComponent<Image>();
        cBossProgressIcon bossIcon = icon.AddComponent<cBossProgressIcon>();
        bossIcon.m_BaristaIcon = BlankSprite();
        bossIcon.m_BikeMessengerIcon = BlankSprite();
        bossIcon.m_GiantChickenIcon = BlankSprite();
        bossIcon.m_HipsterHeadIcon = BlankSprite();
        bossIcon.m_RollerDerbyGirlIcon = BlankSprite();

        // Results, store and achievement parts are built last, on objects that already exist.
        MakeResults(UI.m_Pages[(int)cPage.ePage.RESULTS_SCREEN]);
        MakeStore(UI.m_Pages[(int)cPage.ePage.WEAPON_STORE_SCREEN]);
        MakeAchievementItem(ui);
    }

    void MakeResults(GameObject page)
    {
        cResultsScreen results = page.AddComponent<cResultsScreen>();
        GameObject bar = Child(page, "LlamaPodBar", true);
        // The pod progress bar is read through its RectTransform; Program prints its sizeDelta.x
        // after a run.
        results.m_LlamaPodProgressBar = (RectTransform)bar.transform;
        results.m_ScoreText = Text(page, "Score");
        results.m_FreeGiftButton = Child(page, "FreeGiftButton", true);
        results.m_FreeGiftText = Text(page, "FreeGiftTimer");
        results.m_GachaButton = Child(page, "GachaButton", true);
        results.m_NoGachaButton = Child(page, "NoGachaButton", true);
        results.m_GachaText = Text(page, "GachaText");
        results.m_LlamaHolder = Child(page, "LlamaHolder", true);
        results.m_AchievementNotification = Child(page, "AchievementNotification", true);
        results.m_PlayButton = Child(page, "PlayButton", true);
    }

    void MakeStore(GameObject page)
    {
        cWeaponStoreScreen store = page.AddComponent<cWeaponStoreScreen>();
        // Three linear snap curves from 0 to 1, lasting 0.3 s, 0.5 s and 1 s.
        store.m_SnapCurve = Curve(0.3f, 1f);
        store.m_ScrollSnapCurve = Curve(0.5f, 1f);
        store.m_FirstTimeScrollSnapCurve = Curve(1f, 1f);
        store.m_WeaponsHolder = Child(page, "WeaponsHolder", true);
        store.m_PlayButton = Child(page, "PlayButton", true);
        store.m_BuyButton = Child(page, "BuyButton", true);
        store.m_BackButton = Child(page, "BackButton", true);
        store.m_EquipText = Child(page, "EquipText", true);
        store.m_CoinLayout = Child(page, "CoinLayout", true);
        store.m_MoneyPrice = Text(page, "MoneyPrice");
        // The weapon price text sits under CoinLayout, while the other texts sit directly on the
        // page.
        store.m_WeaponPrice = Text(store.m_CoinLayout, "WeaponPrice");
        store.m_WeaponName = Text(page, "WeaponName");
        store.m_WeaponTimer = Text(page, "WeaponTimer");
        store.m_EquippedText = Child(page, "EquippedText", true);
        store.m_ArrowLeft = Child(page, "ArrowLeft", true);
        store.m_ArrowRight = Child(page, "ArrowRight", true);
    }

    void MakeAchievementItem(GameObject ui)
    {
        // The achievement row hangs from the UI root rather than from a page. Its fill bar starts
        // at 205x20 inside the progress bar holder.
        GameObject row = Child(ui, "AchievementItem", true);
        AchievementItem = row.AddComponent<cAchievementItem>();
        AchievementItem.m_TitleText = Text(row, "Title");
        AchievementItem.m_DescriptionText = Text(row, "Description");
        AchievementItem.m_TextProgress = Text(row, "Progress");
        AchievementItem.m_Icon = Child(row, "Icon", true).AddComponent<Image>();
        AchievementItem.m_IconUnlocked = Child(row, "IconUnlocked", true).AddComponent<Image>();
        GameObject holder = Child(row, "ProgressBarHolder", true);
        AchievementItem.m_ProgressBarHolder = holder;
        AchievementItem.m_FillBarRect = (RectTransform)Child(holder, "Fill", true).transform;
        AchievementItem.m_FillBarRect.sizeDelta = new Vector2(205f, 20f);
    }
}
