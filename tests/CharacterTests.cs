using UnityEngine;
using Xunit;

/// <summary>The player's character, its lightning clones and its rocket.</summary>
public class CharacterTests : SceneTest
{
    void BuildPlaying()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.PLAYING, false);
        Frames(1);
    }

    // The player collects a LIGHTNING_CLONES star (10 s in the scene).
    void CollectClones()
    {
        Scene.WeaponPickup.Spaff(Vector3.zero, cWeaponManager.eWeapons.LIGHTNING_CLONES, 0f);
        Scene.WeaponPickup.gameObject.SendMessage("OnTriggerEnter", Scene.Player.GetComponent<Collider>());
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
    }

    // Trails and the results anim reach the llama; Kill plays the death, Restart switches it off until the next results.
    [Fact]
    public void CharacterDiesThroughItsDeathAnimAndRestartsSwitchedOff()
    {
        BuildPlaying();
        cCharacter llama = Scene.Llama;
        GameObject trail = llama.GetComponent<cTrailObject>().m_Trails[0];
        llama.ActivateTrails(true);
        Assert.True(trail.activeSelf);
        Scene.Player.TriggerResultsAnim();
        Frames(1);
        Assert.True(llama.GetAnimator().GetCurrentAnimatorStateInfo(0).IsName("Results"));

        llama.Kill();
        Assert.False(trail.activeSelf);
        Frames(5);
        Assert.False(llama.IsDead());
        Assert.Equal(cObjectDeath.eState.DYING, llama.GetComponent<cObjectDeath>().GetState());
        Frames(15);
        Assert.True(llama.IsDead());

        llama.transform.localEulerAngles = new Vector3(0f, 30f, 0f);
        llama.Restart();
        Assert.False(llama.gameObject.activeSelf);
        Assert.Equal(Vector3.zero, llama.transform.localEulerAngles);

        // The next results screen brings the llama back up and plays "Results" again.
        Frames(1);
        Master.m_UIManager.ShowPage(cPage.ePage.RESULTS_SCREEN);
        Frames(1);
        Assert.True(llama.gameObject.activeSelf && llama.GetAnimator().GetCurrentAnimatorStateInfo(0).IsName("Results"));
        Assert.Empty(Errors);
    }

    // A character without a death component is switched off and counts as dead at once.
    [Fact]
    public void CharacterWithoutDeathIsSwitchedOff()
    {
        BuildPlaying();
        cCharacter bare = new GameObject("Bare").AddComponent<cCharacter>();
        bare.Kill();
        Assert.False(bare.gameObject.activeSelf);
        Assert.True(bare.IsDead());
    }

    // The clones slide in from below the screen, follow either side of the player, fire, and slide out at zero.
    [Fact]
    public void LightningClonesFollowFireAndLeave()
    {
        BuildPlaying();
        cCharacterClone left = Scene.Player.m_Clones[0], right = Scene.Player.m_Clones[1];
        CollectClones();
        Assert.True(left.gameObject.activeSelf && right.gameObject.activeSelf);
        Assert.True(Master.m_EnvironmentManager.GetScreenPosition(left.transform.position).y < 0f);

        Frames(20);
        Scene.Player.transform.position += new Vector3(3f, 0f, 0f);
        Frames(90);
        Vector3 player = Scene.Player.transform.position;
        Near(player + new Vector3(-2f, 1f, -1f), left.transform.position);
        Near(player + new Vector3(2f, 1f, -1f), right.transform.position);
        Assert.True(left.GetComponent<cLightningWeapon>().IsFiring());
        Assert.True(left.m_ActiveTimer < 10f);

        Frames(400);
        Assert.False(left.gameObject.activeSelf || right.gameObject.activeSelf);
        Assert.False(left.GetComponent<cLightningWeapon>().IsFiring());
        Assert.False(Scene.Player.m_WeaponIndicator.activeSelf);
        Assert.Empty(Errors);
    }

    // The indicator is switched on once, when the timer passes the tweakable indicator time.
    [Fact]
    public void CloneWeaponIndicatorFiresOnce()
    {
        BuildPlaying();
        CollectClones();
        Frames(20);
        float indicatorTime = Master.m_TweakablesManager.m_WeaponIndicatorTime;
        while (Scene.Player.m_Clones[0].m_ActiveTimer > indicatorTime)
        {
            Assert.False(Scene.Player.m_WeaponIndicator.activeSelf);
            Frames(1);
        }
        Assert.True(Scene.Player.m_WeaponIndicator.activeSelf);
        Scene.Player.StopWeaponIndicator();
        Frames(30);
        Assert.False(Scene.Player.m_WeaponIndicator.activeSelf);
    }

    // The clones' timer holds while a boss is busy and while the player celebrates the win.
    [Fact]
    public void CloneTimerHoldsDuringABossFightAndTheCelebration()
    {
        BuildPlaying();
        CollectClones();
        Frames(20);
        for (int i = 0; i < Master.m_EnemyManager.m_KillsPerBossBattle; i++)
        {
            Scene.Enemy.gameObject.SetActive(true);
            Scene.Enemy.Kill();
        }
        Assert.True(Master.m_EnemyManager.IsBossBusy());
        float timer = Scene.Player.m_Clones[0].m_ActiveTimer;
        Frames(30);
        Assert.Equal(timer, Scene.Player.m_Clones[0].m_ActiveTimer);

        Master.m_EnemyManager.GetCurrentBossBattle().TakeDamage(1000f);
        Frames(1);
        Assert.True(Scene.Player.IsCelebrating());
        Frames(30);
        Assert.Equal(timer, Scene.Player.m_Clones[0].m_ActiveTimer);
        Frames(60);
        Assert.True(Scene.Player.m_Clones[0].m_ActiveTimer < timer);
    }

    // The rocket banks by its sideways speed (clamped to the max bank) and turns round when flying backwards.
    [Fact]
    public void RocketBanksAndFlipsWhenMovingBackwards()
    {
        BuildPlaying();
        Transform player = Scene.Player.transform;
        for (int i = 0; i < 30; i++)
        {
            player.position += new Vector3(1f, 0f, 0f);
            Frames(1);
        }
        Assert.Equal(340f, Scene.Rocket.transform.localEulerAngles.x, 1);
        Assert.Equal(0f, Scene.Rocket.transform.localEulerAngles.y, 1);

        for (int i = 0; i < 30; i++)
        {
            player.position += new Vector3(0f, 0f, -1f);
            Frames(1);
        }
        Assert.Equal(180f, Scene.Rocket.transform.localEulerAngles.y, 1);
        Assert.Empty(Errors);
    }

    // Outside PLAYING the rocket does not turn round.
    [Fact]
    public void RocketFlipsOnlyWhilePlaying()
    {
        Build();
        Master.m_GameManager.StartState(cGameManager.eState.TITLE_SCREEN, false);
        for (int i = 0; i < 30; i++)
        {
            Scene.Player.transform.position += new Vector3(0f, 0f, -1f);
            Frames(1);
        }
        Assert.Equal(0f, Scene.Rocket.transform.localEulerAngles.y, 1);
    }
}
