/*
 * Drives the scene's environment manager, a standalone shuffle bag and the gameplay page's boss
 * HUD, asserting what each shows after scripted restarts, kills and frames. Tests that touch Env
 * call Build first, since Env reads the manager from Master. The helpers keep the tests short:
 * Current names the live environment without Unity's "(Clone)" suffix, and KillEnemies pushes the
 * kill count up by reusing the scene's single enemy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The environments, the ground under the cameras and the boss HUD.</summary>
public class EnvironmentTests : SceneTest
{
    cEnvironmentManager Env { get { return Master.m_EnvironmentManager; } }

    string Current()
    {
        // Instantiated copies carry a "(Clone)" suffix; stripping it lets them compare with names
        // such as "Environment_ENVIRONMENT_SPACE".
        return Env.GetCurrentEnvironment().name.Replace("(Clone)", "");
    }

    void KillEnemies(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // The same enemy object serves every kill, so it is switched back on before each Kill.
            Scene.Enemy.gameObject.SetActive(true);
            Scene.Enemy.Kill();
        }
    }

    // Only unlocked environments come up, under the manager, never the same twice in a row
    // (two unlocked); the same type is restarted, a new one replaces it; OnGameStart reaches it.
    [Fact]
    public void EnvironmentsComeFromTheUnlockedOnes()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        cEnvironment first = Env.GetCurrentEnvironment();
        Assert.Equal("Environment_ENVIRONMENT_SPACE", Current());
        Assert.Same(Env.transform, first.transform.parent);
        Assert.True(first.gameObject.activeSelf);
        // With only one unlocked type, a restart keeps the very same instance rather than making a
        // new one.
        Env.Restart();
        Assert.Same(first, Env.GetCurrentEnvironment());

        // The unlock takes effect only after UpdateAvailableEnvironments, giving two types, so
        // eight restarts must strictly alternate.
        Master.m_PlayerSave.GetSaveData().m_EnvironmentsUnlocked[(int)cEnvironmentManager.eEnvironmentType.ENVIRONMENT_SNOW] = true;
        Env.UpdateAvailableEnvironments();
        HashSet<string> seen = new HashSet<string>();
        string previous = Current();
        for (int i = 0; i < 8; i++)
        {
            Env.Restart();
            Assert.NotEqual(previous, Current());
            previous = Current();
            seen.Add(previous);
        }
        Assert.Equal(new HashSet<string> { "Environment_ENVIRONMENT_SPACE", "Environment_ENVIRONMENT_SNOW" }, seen);
        // Unity's bool conversion on a destroyed object is false, so this checks the first
        // instance was destroyed when another type replaced it.
        Assert.False(first);

        // A minimal animator with an idle default and a GameStart state reached by trigger lets
        // the test see, one frame later, that OnGameStart fired the trigger.
        Animator animator = Env.GetCurrentEnvironment().gameObject.AddComponent<Animator>();
        animator.AddState("Idle", 1f, true);
        animator.AddState("GameStart", 1f);
        animator.AddTrigger("GameStart", "GameStart");
        Env.OnGameStart();
        Frames(1);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("GameStart"));
        Assert.Empty(Errors);
    }

    // The shuffle bag hands each element once a pass.
    [Fact]
    public void EnvironmentShuffleBagHandsEachElementOncePerPass()
    {
        cShuffleBag<int> bag = new cShuffleBag<int>();
        for (int i = 0; i < 7; i++)
        {
            bag.Add(i);
        }
        for (int pass = 0; pass < 3; pass++)
        {
            HashSet<int> drawn = new HashSet<int>();
            for (int i = 0; i < 7; i++)
            {
                drawn.Add(bag.GetNext());
            }
            // Seven distinct values from seven draws means nothing repeated within a pass.
            Assert.Equal(7, drawn.Count);
        }

        // Any unused element may come next, so two elements do not just alternate their order; a new bag has none unused.
        cShuffleBag<int> pair = new cShuffleBag<int>();
        pair.Add(0);
        pair.Add(1);
        List<int> firsts = new List<int>();
        for (int pass = 0; pass < 20; pass++)
        {
            firsts.Add(pair.GetNext());
            pair.GetNext();
        }
        // Over 20 passes at least one pass must start with the same element as the one before; a
        // fixed alternation would never do so.
        Assert.Contains(Enumerable.Range(1, 19), pass => firsts[pass] == firsts[pass - 1]);
        Dictionary<int, int> unused = new Dictionary<int, int>();
        new cShuffleBag<int>().GetUnusedItems(ref unused);
        Assert.Empty(unused);
    }

    // Forced unlocking brings every type, never twice in a row.
    [Fact]
    public void EnvironmentForceUnlockAllBringsEveryType()
    {
        Build();
        Env.m_ForceUnlockAllEnvironments = true;
        Env.UpdateAvailableEnvironments();
        HashSet<string> seen = new HashSet<string>();
        string previous = null;
        // Starting from null lets the first restart pass; 40 restarts must then reach every type
        // at least once.
        for (int i = 0; i < 40; i++)
        {
            Env.Restart();
            Assert.NotEqual(previous, Current());
            previous = Current();
            seen.Add(previous);
        }
        Assert.Equal((int)cEnvironmentManager.eEnvironmentType.ENVIRONMENT_COUNT, seen.Count);
    }

    // A forced environment comes next even when locked, once.
    [Fact]
    public void EnvironmentForcedComesNextOnce()
    {
        Build();
        Env.UpdateAvailableEnvironments(cEnvironmentManager.eEnvironmentType.ENVIRONMENT_CIRCUS);
        Env.Restart();
        Assert.Equal("Environment_ENVIRONMENT_CIRCUS", Current());
        // Having come once, the forced type gives way to SPACE, the only unlocked one.
        Env.Restart();
        Assert.Equal("Environment_ENVIRONMENT_SPACE", Current());
    }

    // Screen points meet the ground on layer 8 and project back; misses give zero; off-screen by the bounds; Z offset by the pitch.
    [Fact]
    public void EnvironmentMapsScreenAndGround()
    {
        Build();
        // (540, 960) is the middle of a 1080 by 1920 screen; its ray meets the ground at y = 0.
        Vector3 centre = Env.GetWorldPosition(new Vector2(540f, 960f));
        Assert.Equal(0f, centre.y, 3);
        Vector2 back = Env.GetScreenPosition(centre);
        Assert.Equal(540f, back.x, 0);
        Assert.Equal(960f, back.y, 0);
        // Three screen heights up the ray misses the ground, and a miss yields Vector3.zero.
        Assert.Equal(Vector3.zero, Env.GetWorldPosition(new Vector2(540f, 1920f * 3f)));

        Assert.False(Env.IsOffScreen(centre));
        Assert.False(Env.IsOffScreen(Env.GetWorldPosition(new Vector2(540f, 1800f))));
        Assert.True(Env.IsOffScreen(new Vector3(Env.m_Right.x + 1f, 0f, 0f)));
        Assert.True(Env.IsOffScreen(new Vector3(Env.m_Left.x - 1f, 0f, 0f)));
        Assert.True(Env.IsOffScreen(new Vector3(0f, 0f, Env.m_Top.z + 1f)));
        Assert.True(Env.IsOffScreen(new Vector3(0f, 0f, Env.m_Bottom.z - 1f)));

        float pitch = Env.m_Camera.transform.localEulerAngles.x;
        // The expected value is -y / tan(pitch); at a 45° pitch, a 2-unit rise gives -2.
        Assert.Equal(-2f / Mathf.Tan(pitch * Mathf.Deg2Rad), Env.GetZOffsetFromYOffset(2f), 4);
    }

    // Kills fill a cyan bar to the next boss, whose icon shows; in the fight a pink health bar and no icon.
    [Fact]
    public void BossHudShowsProgressThenTheFight()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        GameObject hud = Master.m_UIManager.m_Pages[(int)cPage.ePage.GAMEPLAY_SCREEN];
        cBossProgressBar bar = hud.GetComponentInChildren<cBossProgressBar>();
        RectTransform barRect = (RectTransform)bar.transform;
        Image barImage = bar.GetComponent<Image>();
        cBossProgressIcon icon = hud.GetComponentInChildren<cBossProgressIcon>();
        Image iconImage = icon.GetComponent<Image>();
        Color cyan = new Color(77f / 255f, 1f, 1f), pink = new Color(1f, 100f / 255f, 203f / 255f);

        KillEnemies(4);
        Frames(1);
        // The boss arrives after ten kills, so 4 kills fill 4/10 of a 500-wide bar, giving 200.
        Assert.Equal(200f, barRect.sizeDelta.x, 2);
        Assert.Equal(cyan, barImage.color);
        Assert.True(iconImage.enabled);
        Assert.Same(icon.m_GiantChickenIcon, iconImage.overrideSprite);
        // Clearing the sprite and finding it still null a frame later shows the icon is not
        // reassigned every frame.
        iconImage.overrideSprite = null;
        Frames(1);
        Assert.Null(iconImage.overrideSprite);

        KillEnemies(6);
        Frames(1);
        cBossBattle boss = Master.m_EnemyManager.GetCurrentBossBattle();
        Assert.Equal(cBossBattle.eBossBattles.GIANT_CHICKEN, boss.m_BossType);
        Assert.True(boss.gameObject.activeSelf);
        boss.TakeDamage(boss.m_Health * 0.25f);
        Frames(1);
        // During the fight the bar shows health left: 75% of 500 is 375.
        Assert.Equal(375f, barRect.sizeDelta.x, 2);
        Assert.Equal(pink, barImage.color);
        Assert.False(iconImage.enabled);

        boss.TakeDamage(boss.m_Health);
        // Damage equal to full health ends the fight; after two frames the bar is empty and cyan
        // again and the icon shows the next boss.
        Frames(2);
        Assert.Equal(0f, barRect.sizeDelta.x, 2);
        Assert.Equal(cyan, barImage.color);
        Assert.True(iconImage.enabled);
        Assert.Same(icon.m_BaristaIcon, iconImage.overrideSprite);
        Assert.Empty(Errors);
    }

    // The bar between fights is capped at full width.
    [Fact]
    public void BossBarIsCappedAtFull()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        KillEnemies(5);
        // Lowering the kills per boss after five kills makes progress 5/2; the bar must clamp to
        // m_BossBarMax rather than grow to two and a half times it.
        Master.m_EnemyManager.m_KillsPerBossBattle = 2;
        Frames(1);
        cBossProgressBar bar = Master.m_UIManager.m_Pages[(int)cPage.ePage.GAMEPLAY_SCREEN].GetComponentInChildren<cBossProgressBar>();
        Assert.Equal(bar.m_BossBarMax, ((RectTransform)bar.transform).sizeDelta.x, 2);
    }
}
