using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using S = cAudioManager.eSound;
using M = cAudioManager.eMusic;

/// <summary>Sound, music and ambient through the scene's cAudioManager, read from its AudioSources.</summary>
public class AudioTests : SceneTest
{
    cAudioManager Audio { get { return Scene.Audio; } }

    AudioSource Src(string name)
    {
        return Audio.GetComponentsInChildren<AudioSource>().Single(s => s.name == name);
    }

    // Sources now playing (channels unless named), as "Channel_N:CLIP".
    List<string> Playing(string prefix = "Channel_")
    {
        return Audio.GetComponentsInChildren<AudioSource>().Where(s => s.name.StartsWith(prefix) && s.isPlaying)
            .Select(s => s.name + ":" + s.clip.name).ToList();
    }

    // A footstep object as a scene holds it (an AudioSource, cIngameSound with its clips), started and playing.
    AudioSource Footsteps()
    {
        AudioSource source = new GameObject("Footsteps").AddComponent<AudioSource>();
        source.clip = Resources.Load<AudioClip>("Sounds/DOUBLE_SPIT_FIRE");
        source.gameObject.AddComponent<cIngameSound>().m_AvailableSounds = new[] { Resources.Load<AudioClip>("Sounds/SINGLE_SPIT_FIRE"), source.clip };
        Frames(1);
        source.Play(); // as its playOnAwake would
        return source;
    }

    // Sounds take the channels in turn, stop one or all, end at their length; an unloaded one is logged.
    [Fact]
    public void AudioSoundsPlayOnChannelsAndStop()
    {
        Build();
        Audio.TryPlaySound(S.ENEMY_DESTROYED);
        Audio.TryPlaySound(S.COLLECT_POWERUP);
        Assert.Equal(new[] { "Channel_0:ENEMY_DESTROYED", "Channel_1:COLLECT_POWERUP" }, Playing());
        Assert.True(Audio.IsSoundPlaying(S.ENEMY_DESTROYED));
        Audio.StopSound(S.ENEMY_DESTROYED);
        Assert.False(Audio.IsSoundPlaying(S.ENEMY_DESTROYED));
        Audio.StopAllSounds();
        Assert.Empty(Playing());
        Audio.TryPlaySound(S.ENEMY_DESTROYED);
        Frames(16);
        Assert.False(Audio.IsSoundPlaying(S.ENEMY_DESTROYED));
        Assert.Empty(Errors);
        Audio.TryPlaySound(S.FREEZE_ENEMY);
        Assert.Empty(Playing());
        Assert.Contains(Errors, e => e.Contains("FREEZE_ENEMY"));
    }

    // Variant 0 is the base, 1..n a variant, above n the base, -1 any of them at random.
    [Fact]
    public void AudioVariantChoice()
    {
        Build();
        foreach (int v in new[] { 0, 1, 2, 3 })
            Audio.TryPlaySound(S.COLLECT_COIN, null, true, v);
        Assert.Equal(new[] { "Channel_0:COLLECT_COIN", "Channel_1:COLLECT_COIN_1", "Channel_2:COLLECT_COIN_2", "Channel_3:COLLECT_COIN" }, Playing());
        HashSet<string> seen = new HashSet<string>();
        for (int i = 0; i < 60; i++)
        {
            Audio.TryPlaySound(S.COLLECT_COIN);
            seen.UnionWith(Playing().Select(p => p.Split(':')[1]));
        }
        Assert.Equal(3, seen.Count);
    }

    // The listed delay holds a sound back; without duplicates a playing sound is not started twice.
    [Fact]
    public void AudioDelayAndNoDuplicates()
    {
        Build();
        Audio.TryPlaySound(S.SCREEN_TRANSITION_OUT);
        Frames(6);
        Assert.Equal(0f, Src("Channel_0").time);
        Frames(3);
        Assert.True(Src("Channel_0").time > 0f);
        Audio.TryPlaySound(S.SCREEN_TRANSITION_OUT, null, false);
        Assert.Single(Playing());
    }

    // A playing loop keeps its channel as the channels wrap round (a one-shot is cut off); StopSound fades it.
    [Fact]
    public void AudioLoopedChannelIsSkipped()
    {
        Build();
        Audio.TryPlaySound(S.MAGNET_LOOP);
        for (int i = 0; i < 8; i++)
            Audio.TryPlaySound(S.ENEMY_DESTROYED);
        Assert.Equal(8, Playing().Count);
        Assert.Equal("Channel_0:MAGNET_LOOP", Playing()[0]);
        Frames(30);
        Assert.Equal(new[] { "Channel_0:MAGNET_LOOP" }, Playing());
        Audio.StopSound(S.MAGNET_LOOP, true);
        Frames(3);
        Assert.InRange(Src("Channel_0").volume, 0.1f, 0.9f);
        Assert.True(Audio.IsSoundPlaying(S.MAGNET_LOOP));
        Frames(10);
        Assert.Empty(Playing());
    }

    // Music fades in, cross-fades to another track over frames, and StopMusic fades it out.
    [Fact]
    public void AudioMusicFadesInAndCrossFades()
    {
        Build();
        Audio.PlayMusic(M.TITLE_LOOP);
        Frames(6);
        Assert.Equal(new[] { "Music_0:TITLE_LOOP" }, Playing("Music"));
        Assert.InRange(Src("Music_0").volume, 0.2f, 0.8f);
        Frames(10);
        Assert.Equal(1f, Src("Music_0").volume);
        Audio.PlayMusic(M.GAMEPLAY_LOOP_1);
        Frames(6);
        Assert.InRange(Src("Music_0").volume, 0.2f, 0.8f);
        Assert.Equal(new[] { "Music_0:TITLE_LOOP" }, Playing("Music"));
        Frames(15);
        Assert.Equal(new[] { "Music_1:GAMEPLAY_LOOP_1" }, Playing("Music"));
        Assert.InRange(Src("Music_1").volume, 0.2f, 0.8f);
        Frames(10);
        Assert.Equal(1f, Src("Music_1").volume);
        Audio.StopMusic(true, 0.5f);
        Frames(6);
        Assert.InRange(Src("Music_1").volume, 0.2f, 0.8f);
        Frames(10);
        Assert.Empty(Playing("Music"));
        Audio.PlayMusic(M.TITLE_LOOP);
        Frames(6);
        Assert.InRange(Src("Music_1").volume, 0.2f, 0.8f);

        // A hard switch during a cross-fade ends it; the fading overload fades in after a finished fade too.
        Audio.PlayMusic(M.GAMEPLAY_LOOP_1);
        Frames(3);
        Audio.PlayMusic(M.GAMEPLAY_LOOP_2, false, 0f);
        Frames(20);
        Assert.Equal(new[] { "Music_0:GAMEPLAY_LOOP_2" }, Playing("Music"));
        Assert.Equal(1f, Src("Music_0").volume);
        Audio.StopMusic(true, 0.5f);
        Frames(16);
        Audio.PlayMusic(M.TITLE_LOOP, true, 0.5f);
        Frames(6);
        Assert.InRange(Src("Music_0").volume, 0.2f, 0.8f);
        Assert.Empty(Errors);
    }

    // Queued music switches at once, in order, when the track stops or passes its fade-after time.
    [Fact]
    public void AudioQueuedMusicPlaysInOrder()
    {
        Build();
        Audio.PlayMusic(M.GAMEPLAY_STING_1, false, 0f);
        Audio.QueueMusic(M.GAMEPLAY_STING_2, false, 0f);
        Audio.QueueMusic(M.GAMEPLAY_LOOP_1, false, 0f, 0.5f);
        Frames(58);
        Assert.Equal(new[] { "Music_1:GAMEPLAY_STING_1" }, Playing("Music"));
        Frames(4);
        Assert.Equal(new[] { "Music_0:GAMEPLAY_STING_2" }, Playing("Music"));
        Frames(18);
        Assert.Equal(new[] { "Music_1:GAMEPLAY_LOOP_1" }, Playing("Music"));
    }

    // The ambient loads and plays; a change fades the old out and the new in; StopAmbient fades out.
    [Fact]
    public void AudioAmbientChangesAndStops()
    {
        Build();
        AudioSource ambient = Src("Ambient");
        Audio.ChangeAmbient(0);
        Frames(3);
        Assert.Equal(new[] { "Ambient:AMBIENT_0" }, Playing("Ambient"));
        Audio.StopAmbient();
        Frames(2);
        Assert.InRange(ambient.volume, 0.2f, 0.8f);
        Audio.ChangeAmbient(0);
        Frames(7);
        Assert.True(ambient.isPlaying);
        Assert.InRange(ambient.volume, 0.1f, 0.5f);
        Frames(6);
        Assert.Equal(1f, ambient.volume);
        Audio.StopAmbient();
        Frames(10);
        Assert.False(ambient.isPlaying);
        Assert.Null(ambient.clip);
    }

    // Sound and music switched off are saved and stay off after a restart.
    [Fact]
    public void AudioSavedSettingsApplyAtStart()
    {
        Build();
        Audio.ToggleMusicGlobal(false);
        Audio.ToggleSoundsGlobal(false);
        Engine.Reset();
        Build();
        Assert.False(Audio.IsAudioEnabled() || Audio.IsMusicEnabled());
        Audio.TryPlaySound(S.ENEMY_DESTROYED);
        Audio.PlayMusic(M.TITLE_LOOP);
        Assert.Empty(Playing(""));
    }

    // The global switches stop sounds, ambient, music and footsteps, and start them again as written.
    [Fact]
    public void AudioGlobalSwitches()
    {
        Build();
        AudioSource steps = Footsteps();
        Audio.TryPlaySound(S.MAGNET_LOOP);
        Audio.ChangeAmbient(0);
        Audio.PlayMusic(M.TITLE_LOOP, false, 0f);
        Frames(3);
        Audio.ToggleSoundsGlobal(false);
        Audio.ToggleMusicGlobal(false);
        Assert.Empty(Playing(""));
        Assert.False(steps.isPlaying);
        steps.GetComponent<cIngameSound>().PlaySound(cIngameSound.eSound.FOOTSTEP_LEFT);
        Assert.False(steps.isPlaying);
        Audio.ToggleSoundsGlobal(true);
        Audio.ToggleMusicGlobal(true);
        Assert.Equal(new[] { "Ambient:AMBIENT_0", "Music_1:TITLE_LOOP" }, Playing(""));
        Assert.True(steps.isPlaying);
    }

    // The listener is paused while the device reports another app's audio playing.
    [Fact]
    public void AudioListenerPausesForOtherAudio()
    {
        Build();
        AudioSession.isOtherAudioPlaying = true;
        Frames(1);
        Assert.True(AudioListener.pause);
        AudioSession.isOtherAudioPlaying = false;
        Frames(1);
        Assert.False(AudioListener.pause);
    }

    // A pause holds all but UI sounds, with the ambient and the footsteps; unpausing resumes them.
    [Fact]
    public void AudioPauseKeepsUISounds()
    {
        Build();
        AudioSource step = Footsteps();
        step.GetComponent<cIngameSound>().PlaySound(cIngameSound.eSound.FOOTSTEP_RIGHT);
        Assert.Equal("SINGLE_SPIT_FIRE", step.clip.name);
        Audio.ChangeAmbient(0);
        Frames(3);
        Audio.TryPlaySound(S.POSITIVE_BUTTON_PRESS);
        Audio.TryPlaySound(S.ENEMY_DESTROYED);
        Audio.PauseIngameSounds(true);
        Assert.Equal(new[] { "Channel_0:POSITIVE_BUTTON_PRESS" }, Playing(""));
        Assert.False(step.isPlaying);
        Audio.PauseIngameSounds(false);
        Assert.Equal(3, Playing("").Count);
        Assert.True(step.isPlaying);
    }
}
