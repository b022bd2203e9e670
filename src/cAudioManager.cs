/*
 * Plays sound effects, music and looped ambient audio from clips loaded out of Resources, using
 * paths set up in three inspector lists. Awake turns those lists into lookup dictionaries, builds
 * a pool of child AudioSource channels plus one ambient source and two music sources, and then
 * loads the configured sound and music clips up front. Effects go round-robin through the channel
 * pool by way of TryPlaySound and PlaySound. Those record which sound each channel holds, so
 * StopSound, IsSoundPlaying and the pause logic can find it again. Music changes are cross-fades
 * between the two music sources, driven each frame by a state machine in Update, and a queue can
 * start the next track once the current one stops or passes a set time. Ambient changes step
 * through fade out, asynchronous reload and fade in, and the music and sound switches are read
 * from and written back to the player save data.
 */
using UnityEngine;
using System;
using ElneRex;
using System.Collections.Generic;

public class cAudioManager : MonoBehaviour
{
    /// <summary>
    /// Returns the component kept by the first Awake, so it is null until some instance has run
    /// Awake.
    /// </summary>
    public static cAudioManager GetInstance()
    {
        return m_Instance;
    }

    /// <summary>
    /// Awake copies each entry into dictionaries keyed by its enum value and skips entries whose
    /// sound is NOT_SET.
    /// </summary>
    [HeaderAttribute("List of audio clips used in the game")]
    public List<cSoundClipInfo> m_SoundsList = new List<cSoundClipInfo>();
    /// <summary>
    /// LoadMusic looks up every eMusic value below COUNT in the dictionary built from this list, so
    /// each of those values needs an entry here.
    /// </summary>
    public List<cMusicClipInfo> m_MusicList = new List<cMusicClipInfo>();
    public List<cAmbientClipInfo> m_AmbientList = new List<cAmbientClipInfo>();

    /// <summary>
    /// Settings for one sound: filePath is the main clip and variantFilePaths are alternates that
    /// TryPlaySound may choose instead. delay is used only when the caller passes none, and UISound
    /// keeps the sound running through PauseIngameSounds(true).
    /// </summary>
    [Serializable]
    public class cSoundClipInfo
    {
        [HideInInspector]
        public string name;
        public cAudioManager.eSound sound;
        [HideInInspector]
        public string filePath;
        public string[] variantFilePaths;
        public bool looped;
        public float delay;
        public bool UISound;
        /// <summary>
        /// Becomes the channel volume when the sound starts; it is only applied while sound is
        /// enabled.
        /// </summary>
        public float volume = 1.0f;
    }

    /// <summary>
    /// looped and volume are applied to the music source, and volume is also the level a fade-in
    /// climbs to.
    /// </summary>
    [Serializable]
    public class cMusicClipInfo
    {
        [HideInInspector]
        public string name;
        public cAudioManager.eMusic music;
        [HideInInspector]
        public string filePath;
        public bool looped;
        public float volume = 1.0f;
    }

    /// <summary>
    /// volume is the level the ambient FADE_IN step climbs to.
    /// </summary>
    [Serializable]
    public class cAmbientClipInfo
    {
        [HideInInspector]
        public string name;
        public cAudioManager.eAmbient ambient;
        [HideInInspector]
        public string filePath;
        public float volume = 1.0f;
    }

    [Space(2)]
    [TooltipAttribute("If set to true, the script will find Audio Listener and set it as parent of this GameObject")]
    public bool m_AutoAttachToAudioListener = true;

    /// <summary>
    /// Read once in Awake to size the channel arrays, so changing it afterwards does not resize the
    /// pool.
    /// </summary>
    [RangeAttribute(2, 128)]
    [TooltipAttribute("How many sounds (max) do you want to be able to play simultaneously?")]
    public int m_AudioChannels = 32;

    [HeaderAttribute("Music fade in/out global settings")]
    public bool m_MusicShouldFadeInOut = true;
    /// <summary>
    /// Seconds per fade half. The fade timer gains deltaTime / this value each frame, so at 60
    /// frames per second 0.5 gives steps of about 0.033 and reaches 1 after about 30 frames.
    /// </summary>
    public float m_MusicFadeTime = 0.5f;

    private static cAudioManager m_Instance = null;
    /// <summary>
    /// The ambient clip that should end up playing; null means fade out and stay silent.
    /// </summary>
    private cAmbientClipInfo m_CurrentAmbient;
    /// <summary>
    /// The last music asked for, kept even while music is disabled so that ToggleMusicGlobal can
    /// restart it.
    /// </summary>
    private eMusic m_CurrentMusic = eMusic.NOT_SET;
    /// <summary>
    /// Round-robin cursor into m_Channels, wrapped back to 0 whenever it reaches the channel count.
    /// </summary>
    private int m_NextFreeChannel;
    /// <summary>
    /// Index of the active music source, 0 or 1; it is switched with 1 - value.
    /// </summary>
    private int m_CurrentMusicSource;
    private bool m_bMusicEnabled = true;
    private bool m_bSoundEnabled = true;
    /// <summary>
    /// Shared scratch struct for TryPlaySound, GetSoundVariationCount and LoadCommonSounds. Copies
    /// stored in m_SoundsLoaded are independent of it, and a TryGetValue miss resets it to default
    /// with a null clip.
    /// </summary>
    private cSoundData m_TemporarySoundData;

    private AudioSource m_Ambient;

    /// <summary>
    /// Set only for channels that PauseIngameSounds paused, so an unpause resumes just those and
    /// not channels paused by other means.
    /// </summary>
    private bool[] m_ChannelAudioPaused;
    /// <summary>
    /// Two sources so a new track can wait silent on one while the other fades out.
    /// </summary>
    private AudioSource[] m_MusicSource = new AudioSource[2];
    /// <summary>
    /// The sound last assigned to each channel; eSound.COUNT marks a channel that is free or has
    /// been stopped.
    /// </summary>
    private eSound[] m_SoundsPlayedOnChannel;
    private AudioSource[] m_Channels;
    /// <summary>
    /// Holds only sounds that had a config entry; lookups for any other sound find nothing.
    /// </summary>
    private Dictionary<eSound, cSoundData> m_SoundsLoaded = new Dictionary<eSound, cSoundData>();
    /// <summary>
    /// Channel indices that Update fades down at 3 per second and then frees.
    /// </summary>
    private List<int> m_SoundsToFadeOut = new List<int>();
    /// <summary>
    /// Registered in-game sounds that are told about pause and enable changes.
    /// </summary>
    private List<cIngameSound> m_IngameSounds = new List<cIngameSound>();
    private eAmbientSwitchState m_AmbientSwitchState = eAmbientSwitchState.DONE;
    private eMusicSwitchState m_MusicSwitchState = eMusicSwitchState.DONE;
    /// <summary>
    /// Pending async load for the new ambient clip; RELOAD waits until it is done.
    /// </summary>
    private ResourceRequest m_AmbientRequest = null;
    /// <summary>
    /// Presence of a key is the flag here; the stored values are not read.
    /// </summary>
    private Dictionary<eSound, bool> m_SoundIsUsedInUI = new Dictionary<eSound, bool>();
    private Dictionary<eSound, float> m_SoundIsDelayed = new Dictionary<eSound, float>();
    private Dictionary<eSound, bool> m_SoundIsLooped = new Dictionary<eSound, bool>();
    private Dictionary<eSound, float> m_SoundVolume = new Dictionary<eSound, float>();
    private Dictionary<eSound, cSoundClipInfo> m_SoundClipInfo = new Dictionary<eSound, cSoundClipInfo>();
    private Dictionary<eAmbient, cAmbientClipInfo> m_AmbientClipInfo = new Dictionary<eAmbient, cAmbientClipInfo>();
    private Dictionary<eMusic, cMusicClipInfo> m_MusicClipInfo = new Dictionary<eMusic, cMusicClipInfo>();
    /// <summary>
    /// While true, the ambient state machine in Update does not advance.
    /// </summary>
    private bool m_bSoundsPaused = false;

    /// <summary>
    /// Indexed by (int)eMusic and filled by LoadMusic.
    /// </summary>
    private AudioClip[] m_Musiclips;
    /// <summary>
    /// Fade time for the fade in progress, taken from the global setting or a call argument.
    /// </summary>
    private float m_fCurrentMusicFadeTime;
    /// <summary>
    /// Fade progress from 0 to 1, used as the Lerp parameter between the start and end volumes.
    /// </summary>
    private float m_fMusicFadeTimer;
    private float m_fMusicFadeStartVolume;
    private float m_fMusicFadeEndVolume;

    /// <summary>
    /// A queued music request. m_bOverrideFade picks the overload that takes explicit fade
    /// arguments, and m_fFadeAfter, when set, starts the entry once the current track's playback
    /// time passes that many seconds instead of waiting for it to stop.
    /// </summary>
    struct sQueue
    {
        public eMusic m_Music;
        public bool m_bOverrideFade;
        public float m_fFadeTime;
        public bool m_bFade;
        public float? m_fFadeAfter;
    };

    private sQueue m_TemporaryQueueEntry = new sQueue();
    private List<sQueue> m_MusicQueue = new List<sQueue>();

    /// <summary>
    /// Apart from COUNT and NOT_SET, no ambient values are defined.
    /// </summary>
    public enum eAmbient { COUNT = 0, NOT_SET = -1 };
    public enum eMusic 
    { 
        TITLE_LOOP, 
        GAMEPLAY_LOOP_1,
        GAMEPLAY_LOOP_2,
        GAMEPLAY_LOOP_3,
        GAMEPLAY_BOSS_LOOP,
        GAMEPLAY_STING_1, 
        GAMEPLAY_STING_2, 
        GAMEPLAY_STING_3, 
        GAMEPLAY_BOSS_STING,
        RESULTS_STING, 
        LEVEL_UP_STING,
        /// <summary>
        /// COUNT sizes m_Musiclips and bounds LoadMusic; NOT_SET means no music has been chosen
        /// yet.
        /// </summary>
        COUNT, 
        NOT_SET = -1, 
    };

    /// <summary>
    /// LoadCommonSounds walks from the first value up to COUNT, and COUNT also marks a free channel
    /// in m_SoundsPlayedOnChannel.
    /// </summary>
    public enum eSound
    {
        POSITIVE_BUTTON_PRESS,
        NEGATIVE_BUTTON_PRESS,
        FREE_GIFT_OPENING,
        LLAMA_POD_OPENING,
        COIN_TICKING_UP_START,
        CHARACTER_UNLOCKED,
        DUPLICATE_CHARACTER,
        WEAPON_AWARDED,
        SCREEN_TRANSITION_IN,
        SCREEN_TRANSITION_OUT,
        PURCHASE_SOUND,
        ACHIEVEMENT_UNLOCKED,
        COIN_TICKING_UP_END,
        LIGHTNING_BOLT,
        LIGHTNING_BOLT_INTENSE,
        FREEZE_ENEMY,
        LLAMAGEDDON_GRENADE_LAUNCH,
        LLAMAGEDDON_EXPLOSION,
        COLLECT_POWERUP,
        COLLECT_COIN,
        ENTER_SLO_MO,
        EXIT_SLO_MO,
        SINGLE_SPIT_FIRE,
        DOUBLE_SPIT_FIRE,
        SUPER_SPIT_FIRE,
        SPIT_IMPACT,
        ENEMY_DESTROYED,
        BOSS_DESTROYED,
        LLAMAGEDDON_BUILDING,
        LLAMAGEDDON_READY,
        MAGNET_LOOP,
        FREEZE_SMASH,
        CLUSTERROCKET_EXPLOSION,
        BUBBLESHIELD_ON,
        BUBBLESHIELD_OFF,
        BUBBLESHIELD_LOOP,
        VO_BOSS_ENTRANCE_CHICKEN,
        VO_BOSS_DAMAGED_CHICKEN,
        VO_BOSS_CHANGED_PHASE_CHICKEN,
        VO_BOSS_MINION_CHICKEN,
        VO_BOSS_DEFEATED_CHICKEN,
        VO_BOSS_PLAYER_DEFEATED_CHICKEN,
        VO_BOSS_ENTRANCE_HIPSTER,
        VO_BOSS_DAMAGED_HIPSTER,
        VO_BOSS_CHANGED_PHASE_HIPSTER,
        VO_BOSS_DEFEATED_HIPSTER,
        VO_BOSS_PLAYER_DEFEATED_HIPSTER,
        VO_BOSS_ENTRANCE_BARISTA,
        VO_BOSS_DAMAGED_BARISTA,
        VO_BOSS_CHANGED_PHASE_BARISTA,
        VO_BOSS_MINION_BARISTA,
        VO_BOSS_DEFEATED_BARISTA,
        VO_BOSS_PLAYER_DEFEATED_BARISTA,
        VO_BOSS_ENTRANCE_BIKE,
        VO_BOSS_DAMAGED_BIKE,
        VO_BOSS_CHANGED_PHASE_BIKE,
        VO_BOSS_DEFEATED_BIKE,
        VO_BOSS_PLAYER_DEFEATED_BIKE,
        VO_BOSS_ENTRANCE_ROLLER,
        VO_BOSS_DAMAGED_ROLLER,
        VO_BOSS_CHANGED_PHASE_ROLLER,
        VO_BOSS_MINION_ROLLER,
        VO_BOSS_DEFEATED_ROLLER,
        VO_BOSS_PLAYER_DEFEATED_ROLLER,
        VO_LLAMA_TITLE_IDLE,
        VO_LLAMA_GAME_START,
        VO_LLAMA_CHARACTER_EQUIP,
        VO_LLAMA_WEAPON_EQUIP,
        VO_LLAMA_BUBBLE_SHIELD_EQUIP,
        VO_LLAMA_MAGNET_EQUIP,
        VO_LLAMA_POWERUP_EQUIP,
        VO_LLAMA_SCORE_COMBO,
        VO_LLAMA_CONTINUE,
        VO_LLAMA_DEATH,
        VO_LLAMA_RESULTS,
        VO_LLAMA_RANK_UP,
        VO_LLAMA_MEGA_BOMB,
        ROCKET_LAUNCH,
        CLUSTER_BOMB_SMALL_EXPLOSION,
        SCORE_COUNTUP,
        FREE_GIFT_WIGGLE,
        GACHA_LID_MOVING,
        GACHA_BURP_LLAMA,
        CHICKEN_SCREAM,
        ROLLER_GIRL_CALLING_IN_THE_GIRLS,
        LASER_BUILDING,
        BURGLAR_BOUNCE,
        BURGLAR_LAUGH,
        BURGLAR_WALK_LEFT,
        BURGLAR_WALK_RIGHT,
        BURGLAR_DEFEATED,
        /// Don't add below this point
        COUNT,
        NOT_SET = -1,
    };

    /// <summary>
    /// Loaded clips for one sound. It is a struct, so each Add to m_SoundsLoaded stores its own
    /// copy.
    /// </summary>
    struct cSoundData
    {
        public eSound m_Type;
        public bool m_bLoop;
        public AudioClip m_AudioClip;
        public List<AudioClip> m_AudioClipVariants;
        public float delay;
        public float volume;
    };

    /// <summary>
    /// The ambient switch runs in the order FADE_OUT, RELOAD, FADE_IN, DONE. For music,
    /// FADE_OUT_THEN_IN hands over to FADE_IN on the other source.
    /// </summary>
    enum eAmbientSwitchState { FADE_OUT, RELOAD, FADE_IN, DONE };
    enum eMusicSwitchState { FADE_OUT_THEN_IN, FADE_IN, FADE_OUT, DONE };

    void Awake()
    {
        // The first instance becomes the singleton and survives scene loads. A later instance
        // destroys only its own component and returns before doing any setup.
        if (m_Instance == null)
        {
            m_Instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
        else
        {
            GameObject.Destroy(this);
            return;
        }

        // Setup all sound properties in dictionaries for easy lookup
        for (int index = 0; index < m_SoundsList.Count; ++index)
        {
            if ( m_SoundsList[ index ].sound == eSound.NOT_SET )
                continue;

            // Dictionary.Add throws on a repeated key, so a second entry for the same sound is
            // logged. Whatever the first entry added stays in place: if both entries are looped,
            // the throw comes at m_SoundIsLooped, so the first entry's volume and info are kept.
            try
            {
                if (m_SoundsList[index].looped)
                    m_SoundIsLooped.Add(m_SoundsList[index].sound, true);

                m_SoundVolume.Add(m_SoundsList[index].sound, m_SoundsList[index].volume);
                m_SoundClipInfo.Add(m_SoundsList[index].sound, m_SoundsList[index]);

                if (m_SoundsList[index].delay > 0)
                    m_SoundIsDelayed.Add(m_SoundsList[index].sound, m_SoundsList[index].delay);

                if (m_SoundsList[index].UISound)
                    m_SoundIsUsedInUI.Add( m_SoundsList[index].sound, true );

            }
            catch
            {
                Debug.LogError("Error - This Already Exists" + m_SoundsList[index].sound.ToString());
            }
        }
        for (int index = 0; index < m_MusicList.Count; ++index)
        {
            m_MusicClipInfo.Add( m_MusicList[index].music, m_MusicList[index] );
        }
        for (int index = 0; index < m_AmbientList.Count; ++index)
        {
            m_AmbientClipInfo.Add( m_AmbientList[index].ambient, m_AmbientList[index] );
        }

        // All per-channel arrays share this length, so the same index refers to the same channel
        // in each.
        m_ChannelAudioPaused = new bool[m_AudioChannels];
        m_SoundsPlayedOnChannel = new eSound[m_AudioChannels];
        m_Channels = new AudioSource[m_AudioChannels];
        m_Musiclips = new AudioClip[(int)eMusic.COUNT];

        GameObject channel;
        for (int index = 0; index < m_Channels.Length; ++index)
        {
            // Each channel is a child at the manager's position, so all effects play from where
            // the manager is.
            channel = new GameObject("Channel_" + index);
            channel.transform.parent = gameObject.transform;
            channel.transform.localPosition = Vector3.zero;
            m_Channels[index] = channel.AddComponent<AudioSource>();
            m_Channels[index].playOnAwake = false;

            // COUNT marks the channel as holding no sound.
            m_SoundsPlayedOnChannel[index] = eSound.COUNT;
            m_ChannelAudioPaused[index] = false;
        }

        channel = new GameObject("Ambient");
        channel.transform.parent = gameObject.transform;
        channel.transform.localPosition = Vector3.zero;
        m_Ambient = channel.AddComponent<AudioSource>();
        // ignoreListenerVolume keeps AudioListener.volume from scaling ambient audio; the music
        // sources below are set the same way.
        m_Ambient.loop = true;
        m_Ambient.playOnAwake = false;
        m_Ambient.ignoreListenerVolume = true;

        for (int index = 0; index < m_MusicSource.Length; ++index)
        {
            channel = new GameObject("Music_" + index);
            channel.transform.parent = gameObject.transform;
            channel.transform.localPosition = Vector3.zero;
            m_MusicSource[index] = channel.AddComponent<AudioSource>();
            m_MusicSource[index].ignoreListenerVolume = true;
            m_MusicSource[index].playOnAwake = false;
        }

        // Both loaders read the dictionaries filled above, and LoadMusic writes into m_Musiclips,
        // so they must run after that setup.
        LoadCommonSounds();
        LoadMusic();
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// Reads the saved music and sound switches in Start, after every Awake has run.
    /// </summary>
    void Start()
    {
        m_bMusicEnabled = !cMasterManager.GetInstance().m_PlayerSave.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISABLED_MUSIC);
        m_bSoundEnabled = !cMasterManager.GetInstance().m_PlayerSave.GetSaveData().GetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISABLED_SFX);

        if (m_AutoAttachToAudioListener)
        {
            // With the manager under the listener, every source sits at the listener's position.
            AudioListener listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
            if (listener)
            {
                transform.parent = listener.transform;
                transform.localPosition = Vector3.zero;
            }
            else
                Debug.LogError("There is no Audio Listener in the scene!");
        }
    }

    void Update()
    {
        // Re-evaluated every frame: while other audio is reported as playing, every source that
        // does not ignore listener pause is paused.
        AudioListener.pause = FatApp.GetInstance().IsOtherAudioPlaying();

        // AMBIENT MUSIC LOADING AND CHANGING, MADE ASYNC TO PREVENT LOADING SCREENS
        if (m_AmbientSwitchState != eAmbientSwitchState.DONE && !m_bSoundsPaused)
        {
            switch (m_AmbientSwitchState)
            {
                // Fade the current ambient noise (if playing)
                case eAmbientSwitchState.FADE_OUT: // Fade out the current audio
                {
                    if (m_Ambient.clip != null)
                    {
                        // Drops by 6 per second, so a volume of 1 reaches 0 in about a sixth of a
                        // second.
                        m_Ambient.volume = Mathf.Max(0.0f, m_Ambient.volume - (Time.deltaTime * 6));
                        if (m_Ambient.volume == 0.0f)
                        {
                            if (m_bSoundEnabled)
                                m_Ambient.Stop();
                            // The old clip is unloaded and cleared, so the next frame takes the
                            // else branch and picks RELOAD or DONE.
                            Resources.UnloadAsset(m_Ambient.clip);
                            m_Ambient.clip = null;
                        }
                    }
                    else
                    {
                        // A null target means the switch came from StopAmbient or
                        // ChangeAmbient(NOT_SET), so nothing is reloaded.
                        if (m_CurrentAmbient == null)
                        {
                            m_AmbientSwitchState = eAmbientSwitchState.DONE;
                        }
                        else
                        {
                            m_AmbientSwitchState = eAmbientSwitchState.RELOAD;
                        }
                    }
                    break;
                }
                case eAmbientSwitchState.RELOAD: // Load the new audio asynchronously
                {
                    // Stays in RELOAD frame after frame until the load that ChangeAmbient started
                    // has finished.
                    if (m_AmbientRequest != null && m_AmbientRequest.isDone)
                    {
                        m_Ambient.clip = (AudioClip)m_AmbientRequest.asset;
                        if (m_bSoundEnabled)
                            m_Ambient.Play();
                        m_AmbientRequest = null;
                        m_AmbientSwitchState = eAmbientSwitchState.FADE_IN;
                    }
                    break;
                }
                case eAmbientSwitchState.FADE_IN: // Fade the new audio in
                {
                    // Rises by 6 per second up to the configured volume; for example, a target of
                    // 0.6 is reached about 0.1 s after starting from 0.
                    m_Ambient.volume = Mathf.Min(m_CurrentAmbient.volume, m_Ambient.volume + (Time.deltaTime * 6));
                    if (m_Ambient.volume == m_CurrentAmbient.volume)
                    {
                        m_AmbientSwitchState = eAmbientSwitchState.DONE;
                    }
                    break;
                }
            }
        }

        // MUSIC FADE IN / OUT
        if (m_bMusicEnabled && m_MusicSwitchState != eMusicSwitchState.DONE && m_MusicSource[m_CurrentMusicSource] != null)
        {
            switch (m_MusicSwitchState)
            {
                case eMusicSwitchState.FADE_OUT:
                {
                    // Lerp from the volume the fade started at down to 0. When the timer reaches
                    // 1, the source is stopped and the state goes to DONE.
                    m_fMusicFadeTimer = Mathf.Min(1.0f, m_fMusicFadeTimer + (Time.deltaTime / m_fCurrentMusicFadeTime));
                    float fCurrentVolume = Mathf.Lerp(m_fMusicFadeStartVolume, 0.0f, m_fMusicFadeTimer);
                    m_MusicSource[m_CurrentMusicSource].volume = fCurrentVolume;
                    if (m_fMusicFadeTimer == 1.0f)
                    {
                        m_MusicSource[m_CurrentMusicSource].Stop();
                        m_MusicSwitchState = eMusicSwitchState.DONE;
                    }
                    break;
                }
                case eMusicSwitchState.FADE_IN:
                {
                    m_fMusicFadeTimer = Mathf.Min(1.0f, m_fMusicFadeTimer + (Time.deltaTime / m_fCurrentMusicFadeTime));
                    // Lerp from the start volume to the track's configured volume. This is reached
                    // directly from PlayMusic, or from the second half of a cross-fade.
                    float fCurrentVolume = Mathf.Lerp(m_fMusicFadeStartVolume, m_fMusicFadeEndVolume, m_fMusicFadeTimer);
                    m_MusicSource[m_CurrentMusicSource].volume = fCurrentVolume;
                    if (m_fMusicFadeTimer == 1.0f)
                    {
                        m_MusicSwitchState = eMusicSwitchState.DONE;
                    }
                    break;
                }
                case eMusicSwitchState.FADE_OUT_THEN_IN:
                {
                    // The old source fades out first; then the other source, which PlayMusic
                    // prepared at volume 0, starts and the timer resets for FADE_IN. Both halves
                    // use the same fade time, so 0.5 gives about 1 s in total.
                    m_fMusicFadeTimer = Mathf.Min(1.0f, m_fMusicFadeTimer + (Time.deltaTime / m_fCurrentMusicFadeTime));
                    float fCurrentVolume = Mathf.Lerp(m_fMusicFadeStartVolume, 0.0f, m_fMusicFadeTimer );
                    m_MusicSource[m_CurrentMusicSource].volume = fCurrentVolume;
                    if (m_fMusicFadeTimer == 1.0f)
                    {
                        m_MusicSource[m_CurrentMusicSource].Stop();
                        m_MusicSwitchState = eMusicSwitchState.FADE_IN;
                        m_CurrentMusicSource = 1 - m_CurrentMusicSource;
                        m_fMusicFadeTimer = 0.0f;
                        m_fMusicFadeStartVolume = 0.0f;
                        if( m_bMusicEnabled )
                            m_MusicSource[m_CurrentMusicSource].Play();
                    }
                    break;
                }
            }
        }

        // The index only advances when nothing was removed, because RemoveAt shifts the later
        // entries down into the current slot.
        if (m_SoundsToFadeOut.Count > 0)
        {
            for (int index = 0; index < m_SoundsToFadeOut.Count; )
            {
                m_Channels[m_SoundsToFadeOut[index]].volume = Mathf.Max(m_Channels[m_SoundsToFadeOut[index]].volume - (Time.deltaTime * 3.0f), 0.0f);
                if (m_Channels[m_SoundsToFadeOut[index]].volume == 0.0f)
                {
                    m_Channels[m_SoundsToFadeOut[index]].Stop();
                    m_Channels[m_SoundsToFadeOut[index]].loop = false;
                    m_SoundsPlayedOnChannel[m_SoundsToFadeOut[index]] = eSound.COUNT;
                    m_SoundsToFadeOut.RemoveAt(index);
                }
                else
                {
                    ++index;
                }
            }
        }

        // The queue is only looked at once no music fade is running. The front entry starts when
        // the current source is silent, or, if it has a fade-after time, once playback passes that
        // time.
        if (m_MusicQueue.Count > 0 && m_MusicSwitchState == eMusicSwitchState.DONE)
        {
            if (m_MusicSource[m_CurrentMusicSource] == null || !m_MusicSource[m_CurrentMusicSource].isPlaying)
            {
                if (m_MusicQueue[0].m_bOverrideFade)
                    PlayMusic(m_MusicQueue[0].m_Music, m_MusicQueue[0].m_bFade, m_MusicQueue[0].m_fFadeTime);
                else
                    PlayMusic(m_MusicQueue[0].m_Music);
                m_MusicQueue.RemoveAt(0);
            }
            else if (m_MusicSource[m_CurrentMusicSource] && m_MusicSource[m_CurrentMusicSource].isPlaying)
            {
                if (m_MusicQueue[0].m_fFadeAfter != null)
                {
                    float fFadeAfter = (float)m_MusicQueue[0].m_fFadeAfter;
                    // AudioSource.time restarts at 0 each time a looping clip wraps, so a value
                    // longer than the clip never triggers while that clip loops.
                    if (m_MusicSource[m_CurrentMusicSource].time > fFadeAfter)
                    {
                        if (m_MusicQueue[0].m_bOverrideFade)
                            PlayMusic(m_MusicQueue[0].m_Music, m_MusicQueue[0].m_bFade, m_MusicQueue[0].m_fFadeTime);
                        else
                            PlayMusic(m_MusicQueue[0].m_Music);
                        m_MusicQueue.RemoveAt(0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each occupied channel passes its sound to StopSound, which stops the first channel holding
    /// it. Walking every index in order therefore reaches each channel that shares a sound.
    /// </summary>
    public void StopAllSounds()
    {
        for (int index = 0; index < m_Channels.Length; ++index)
        {
            m_ChannelAudioPaused[index] = false;
            if (m_SoundsPlayedOnChannel[index] != eSound.COUNT)
            {
                StopSound(m_SoundsPlayedOnChannel[index]);
            }
        }
    }

    /// <summary>
    /// The entry is copied into the list as a struct, so reusing the temporary entry for the next call
    /// does not change queued entries.
    /// </summary>
    public void QueueMusic(eMusic music, float? fFadeAfter = null)
    {
        // An entry queued here later plays through PlayMusic(eMusic) with the global fade
        // settings; the old m_bFade and m_fFadeTime are left in the entry but are not read.
        m_TemporaryQueueEntry.m_Music = music;
        m_TemporaryQueueEntry.m_bOverrideFade = false;
        m_TemporaryQueueEntry.m_fFadeAfter = fFadeAfter;
        m_MusicQueue.Add(m_TemporaryQueueEntry);
    }

    public void QueueMusic(eMusic music, bool bFade, float fFadeTime, float? fFadeAfter = null)
    {
        // An entry queued here is replayed through the overload that takes this fade choice and
        // time.
        m_TemporaryQueueEntry.m_bOverrideFade = true;
        m_TemporaryQueueEntry.m_Music = music;
        m_TemporaryQueueEntry.m_bFade = bFade;
        m_TemporaryQueueEntry.m_fFadeTime = fFadeTime;
        m_TemporaryQueueEntry.m_fFadeAfter = fFadeAfter;
        m_MusicQueue.Add(m_TemporaryQueueEntry);
    }    
    
    public void ClearQueue()
    {
        m_MusicQueue.Clear();
    }
    

    /// <summary>
    /// Uses the global fade switch and fade time. It returns early only when this music is already
    /// audible on the active source and no fade is running, so asking again during a fade restarts
    /// the switch.
    /// </summary>
    public void PlayMusic(eMusic music)
    {
        if (m_Musiclips.Length == 0)
            return;

        if( m_CurrentMusic == music && m_MusicSource[m_CurrentMusicSource].clip != null && m_MusicSource[m_CurrentMusicSource].isPlaying && m_MusicSource[m_CurrentMusicSource].volume != 0.0f && m_MusicSwitchState == eMusicSwitchState.DONE )
            return;
        
        if (!m_MusicShouldFadeInOut)
        {
            // Hard switch: the old source is stopped, and the new clip goes onto the other source
            // at full configured volume.
            if (m_MusicSource[m_CurrentMusicSource].clip != null && m_bMusicEnabled)
                m_MusicSource[m_CurrentMusicSource].Stop();

            // The hard switch swaps sources without fading, so the new clip starts at its
            // configured volume right away and any fade under way ends.
            m_CurrentMusicSource = 1 - m_CurrentMusicSource;
            m_CurrentMusic = music;
            m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)music];
            m_MusicSource[m_CurrentMusicSource].loop = m_MusicClipInfo[music].looped;
            m_MusicSource[m_CurrentMusicSource].volume = m_MusicClipInfo[music].volume;
            m_MusicSwitchState = eMusicSwitchState.DONE;
            if (m_bMusicEnabled)
                m_MusicSource[m_CurrentMusicSource].Play();
        }
        else
        {
            // If Source 0 is stopped, just play this sound immediately
            if ((m_MusicSource[m_CurrentMusicSource].clip != null && !m_MusicSource[m_CurrentMusicSource].isPlaying) ||
                m_MusicSource[m_CurrentMusicSource].clip == null)
            {
                // The active source is idle, so the new clip fades in on it from 0 without any
                // fade-out step.
                m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)music];
                m_MusicSource[m_CurrentMusicSource].loop = m_MusicClipInfo[music].looped;
                m_MusicSource[m_CurrentMusicSource].volume = 0.0f;
                m_CurrentMusic = music;
                m_fCurrentMusicFadeTime = m_MusicFadeTime;
                m_fMusicFadeTimer = 0.0f;
                if (m_bMusicEnabled)
                    m_MusicSource[m_CurrentMusicSource].Play();
                m_MusicSwitchState = eMusicSwitchState.FADE_IN;
                m_fMusicFadeStartVolume = 0.0f;
                m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
            }
            else if (m_MusicShouldFadeInOut)
            {
                // The active source is still playing, so the new clip waits silent on the other
                // source while Update fades the current one out.
                m_fCurrentMusicFadeTime = m_MusicFadeTime;

                m_MusicSource[1 - m_CurrentMusicSource].clip = m_Musiclips[(int)music];
                m_MusicSource[1 - m_CurrentMusicSource].loop = m_MusicClipInfo[music].looped;
                m_MusicSource[1 - m_CurrentMusicSource].volume = 0.0f;
                m_MusicSwitchState = eMusicSwitchState.FADE_OUT_THEN_IN;
                // Starting from the source's actual volume means a switch that interrupts a
                // fade-in fades out from whatever level it had reached.
                m_fMusicFadeStartVolume = m_MusicSource[m_CurrentMusicSource].volume;
                m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
                m_fMusicFadeTimer = 0.0f;
                m_CurrentMusic = music;
            }
        }
    }


    /// <summary>
    /// Same flow as PlayMusic(eMusic), except that the caller chooses whether to fade and for how
    /// long, whatever the global settings say.
    /// </summary>
    public void PlayMusic(eMusic music, bool bFade, float fFadeTime)
    {
        if (m_CurrentMusic == music && m_MusicSource[m_CurrentMusicSource].clip != null && m_MusicSource[m_CurrentMusicSource].isPlaying && m_MusicSource[m_CurrentMusicSource].volume != 0.0f && m_MusicSwitchState == eMusicSwitchState.DONE )
            return;

        if (!bFade)
        {
            if (m_MusicSource[m_CurrentMusicSource].clip != null && m_bMusicEnabled)
                m_MusicSource[m_CurrentMusicSource].Stop();

            m_CurrentMusicSource = 1 - m_CurrentMusicSource;
            m_CurrentMusic = music;
            m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)music];
            m_MusicSource[m_CurrentMusicSource].loop = m_MusicClipInfo[music].looped;
            m_MusicSource[m_CurrentMusicSource].volume = m_MusicClipInfo[music].volume;
            m_MusicSwitchState = eMusicSwitchState.DONE;
            if (m_bMusicEnabled)
                m_MusicSource[m_CurrentMusicSource].Play();
        }
        else
        {
            // If Source 0 is stopped, just play this sound immediately
            if ((m_MusicSource[m_CurrentMusicSource].clip != null && !m_MusicSource[m_CurrentMusicSource].isPlaying) ||
                m_MusicSource[m_CurrentMusicSource].clip == null)
            {
                m_MusicSource[m_CurrentMusicSource].clip = m_Musiclips[(int)music];
                m_MusicSource[m_CurrentMusicSource].loop = m_MusicClipInfo[music].looped;
                m_MusicSource[m_CurrentMusicSource].volume = 0.0f;
                m_CurrentMusic = music;
                m_fCurrentMusicFadeTime = fFadeTime;
                m_fMusicFadeTimer = 0.0f;
                if (m_bMusicEnabled)
                    m_MusicSource[m_CurrentMusicSource].Play();
                m_MusicSwitchState = eMusicSwitchState.FADE_IN;
                m_fMusicFadeStartVolume = 0.0f;
                m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
            }
            else if (bFade)
            {
                m_fCurrentMusicFadeTime = fFadeTime;

                m_MusicSource[1 - m_CurrentMusicSource].clip = m_Musiclips[(int)music];
                m_MusicSource[1 - m_CurrentMusicSource].loop = m_MusicClipInfo[music].looped;
                m_MusicSource[1 - m_CurrentMusicSource].volume = 0.0f;
                m_MusicSwitchState = eMusicSwitchState.FADE_OUT_THEN_IN;
                m_fMusicFadeStartVolume = m_MusicSource[m_CurrentMusicSource].volume;
                m_fMusicFadeTimer = 0.0f;
                m_CurrentMusic = music;
                m_fMusicFadeEndVolume = m_MusicClipInfo[music].volume;
            }
        }
    }

    /// <summary>
    /// With a fade, Update lowers the volume and stops the source at the end. Without clearQueue, a
    /// queued entry starts once the source has stopped.
    /// </summary>
    public void StopMusic(bool bFadeOut, float fFadeOutTime, bool clearQueue = false)
    {
        m_fCurrentMusicFadeTime = fFadeOutTime;
        if (bFadeOut)
        {
            m_fMusicFadeStartVolume = m_MusicSource[m_CurrentMusicSource].volume;
            m_fMusicFadeTimer = 0.0f;
            m_MusicSwitchState = eMusicSwitchState.FADE_OUT;
        }
        else if (m_MusicSource[m_CurrentMusicSource] != null)
        {
            m_MusicSource[m_CurrentMusicSource].Stop();
        }

        if (clearQueue)
        {
            ClearQueue();
        }
    }

    /// <summary>
    /// Uses the global fade switch and fade time, and leaves the queue as it is.
    /// </summary>
    public void StopMusic()
    {
        m_fCurrentMusicFadeTime = m_MusicFadeTime;
        if (m_MusicShouldFadeInOut)
        {
            m_fMusicFadeStartVolume = m_MusicSource[m_CurrentMusicSource].volume;
            m_fMusicFadeTimer = 0.0f;
            m_MusicSwitchState = eMusicSwitchState.FADE_OUT;
        }
        else if (m_MusicSource[m_CurrentMusicSource] != null)
        {
            m_MusicSource[m_CurrentMusicSource].Stop();
        }
    }

    /// <summary>
    /// Loads every track at startup with a blocking Resources.Load, indexed by enum value; a
    /// missing path leaves a null entry.
    /// </summary>
    void LoadMusic()
    {
        for (int index = 0; index < (int)eMusic.COUNT; ++index)
        {
            m_Musiclips[index] = (AudioClip)Resources.Load(m_MusicClipInfo[(eMusic)index].filePath, typeof(AudioClip));
        }
    }

    public void ToggleMusicGlobal(bool bEnabled)
    {
        // Enabling replays the last chosen music, if any, through PlayMusic; disabling stops both
        // sources so a cross-fade target is silenced too.
        if (m_bMusicEnabled != bEnabled)
        {
            m_bMusicEnabled = bEnabled;
            if (bEnabled)
            {
                if (m_CurrentMusic != eMusic.NOT_SET)
                    PlayMusic(m_CurrentMusic);
            }
            else
            {
                if (m_MusicSource[m_CurrentMusicSource].clip != null)
                    m_MusicSource[m_CurrentMusicSource].Stop();
                if (m_MusicSource[1 - m_CurrentMusicSource].clip != null)
                    m_MusicSource[1 - m_CurrentMusicSource].Stop();
            }
        }
        // The setting is written and the game saved on every call, even when the value has not
        // changed.
        m_bMusicEnabled = bEnabled;
        cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISABLED_MUSIC, !bEnabled);
        ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();
    }

    /// <summary>
    /// Asking for the ambient that is already the target does nothing. Otherwise the async load
    /// starts at once and runs while the old clip fades out, and RELOAD then waits for it.
    /// </summary>
    public void ChangeAmbient(eAmbient newAmbient)
    {
        if (newAmbient == eAmbient.NOT_SET)
        {
            m_CurrentAmbient = null;
            m_AmbientSwitchState = eAmbientSwitchState.FADE_OUT;
        }
        else if (m_CurrentAmbient == null || newAmbient != m_CurrentAmbient.ambient)
        {
            m_AmbientRequest = Resources.LoadAsync(m_AmbientClipInfo[newAmbient].filePath);
            m_CurrentAmbient = m_AmbientClipInfo[newAmbient];
            m_AmbientSwitchState = eAmbientSwitchState.FADE_OUT;
        }
    }   
    
    /// <summary>
    /// Has the same effect as ChangeAmbient(NOT_SET).
    /// </summary>
    public void StopAmbient()
    {
        m_CurrentAmbient = null;
        m_AmbientSwitchState = eAmbientSwitchState.FADE_OUT;
    }

    public void TryPlaySound(eSound sound, float? delay = null, bool allowDuplicates = true, int variant = -1, float fPitch = 1.0f)
    {
        // For a sound with no config, the miss leaves a default struct with a null clip, which
        // leads to the error log below.
        m_SoundsLoaded.TryGetValue(sound, out m_TemporarySoundData);

        // When duplicates are not allowed, the call does nothing if any channel is still playing
        // this sound.
        if (!allowDuplicates)
        {
            for (int index = 0; index < m_SoundsPlayedOnChannel.Length; ++index)
            {
                if (m_SoundsPlayedOnChannel[index] == sound && m_Channels[index].isPlaying)
                    return;
            }
        }

        AudioClip soundToPlay = m_TemporarySoundData.m_AudioClip;
        int iNumVariants = 0;
        if (m_TemporarySoundData.m_AudioClipVariants != null)
            iNumVariants = m_TemporarySoundData.m_AudioClipVariants.Count;

        // variant 0 picks the main clip, and 1 to n pick variants[variant - 1]. -1 picks at random
        // among the main clip and the n variants: with 2 variants, Range(0, 3) gives 0, 1 or 2,
        // mapping to the main clip, variants[0] or variants[1]. A variant above n falls back to
        // the main clip.
        if (iNumVariants > 0 && variant != 0)
        {
            if (variant == -1)
            {
                int chosenRandomVariant = UnityEngine.Random.Range(0, iNumVariants + 1);
                if (chosenRandomVariant > 0)
                    soundToPlay = m_TemporarySoundData.m_AudioClipVariants[chosenRandomVariant - 1];
                else
                    soundToPlay = m_TemporarySoundData.m_AudioClip;
            }
            else if (variant < (iNumVariants + 1))
            {
                soundToPlay = m_TemporarySoundData.m_AudioClipVariants[variant - 1];
            }
        }


        if (soundToPlay != null)
        {
            // An explicit delay wins over the configured one; passing null uses the configured
            // delay if there is one.
            if (delay == null && m_SoundIsDelayed.ContainsKey(sound))
                delay = m_SoundIsDelayed[sound];

            PlaySound(soundToPlay, sound, m_TemporarySoundData.m_bLoop, delay, m_TemporarySoundData.volume, fPitch);
        }
        else
        {
            Debug.LogError("Trying to play sound which was not loaded properly -> " + sound + ". Check sounds list.");
        }
    }

    /// <summary>
    /// With bFadeOut, the channel is handed to Update's fade list and freed there; otherwise it is
    /// freed at once.
    /// </summary>
    public void StopSound(eSound sound, bool bFadeOut = false)
    {
        if (m_SoundsLoaded.ContainsKey(sound))
        {
            for (int index = 0; index < m_Channels.Length; ++index)
            {
                if (m_SoundsPlayedOnChannel[index] == sound)
                {
                    if (!bFadeOut)
                    {
                        m_Channels[index].Stop();
                        m_Channels[index].loop = false;
                        m_SoundsPlayedOnChannel[index] = eSound.COUNT;
                    }
                    else
                        m_SoundsToFadeOut.Add(index);
                    // Only the first channel found holding the sound is acted on in each call.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Picks the cursor channel, skipping channels that are playing a loop. If every channel is
    /// playing a loop, the scan goes all the way round and lands back on the start: with 4 channels
    /// and the cursor at 1, it visits 2, 3, 0 and 1 and uses 1.
    /// </summary>
    private void PlaySound(AudioClip soundToPlay, eSound sound, bool bLoop, float? delay, float fVolume, float fPitch)
    {
        if (m_Channels[m_NextFreeChannel].loop && m_Channels[m_NextFreeChannel].isPlaying)
        {
            for (int index = 0; index < m_Channels.Length; ++index)
            {
                ++m_NextFreeChannel;
                if (m_NextFreeChannel >= m_Channels.Length)
                    m_NextFreeChannel = 0;

                if (!m_Channels[m_NextFreeChannel].loop || !m_Channels[m_NextFreeChannel].isPlaying)
                    break;
            }
        }

        // Whatever the chosen channel was playing is cut off, so with all channels busy the oldest
        // one-shot in round-robin order is replaced.
        if (m_Channels[m_NextFreeChannel].isPlaying && m_bSoundEnabled)
            m_Channels[m_NextFreeChannel].Stop();

        m_SoundsPlayedOnChannel[m_NextFreeChannel] = sound;
        // The channel is taken off the fade list so the new sound is not faded away.
        m_SoundsToFadeOut.Remove(m_NextFreeChannel);
        m_Channels[m_NextFreeChannel].clip = soundToPlay;
        // With sound disabled, the clip and sound are still recorded but nothing plays, and volume
        // and pitch are left as they were.
        if (m_bSoundEnabled)
        {
            m_Channels[m_NextFreeChannel].volume = fVolume;
            m_Channels[m_NextFreeChannel].pitch = fPitch;
            if (delay == null)
                m_Channels[m_NextFreeChannel].Play();
            else
                m_Channels[m_NextFreeChannel].PlayDelayed((float)delay);
        }
        m_Channels[m_NextFreeChannel].loop = bLoop;

        // Save the next free channel
        ++m_NextFreeChannel;
        if (m_NextFreeChannel >= m_Channels.Length)
            m_NextFreeChannel = 0;
    }

    /// <summary>
    /// For each sound that has a config entry, loads the main clip and its variants with blocking
    /// calls. Only variants that loaded go into the list, and the list stays null when none did.
    /// </summary>
    void LoadCommonSounds()
    {
        cSoundClipInfo soundClipInfo;
        for (eSound type = eSound.POSITIVE_BUTTON_PRESS; type != eSound.COUNT; ++type)
        {
            m_TemporarySoundData.m_Type = type;
            // The scratch struct is reused, so the variant list is reset to keep one sound's
            // variants from carrying over to the next.
            m_TemporarySoundData.m_AudioClipVariants = null;
            if (m_SoundClipInfo.TryGetValue(type, out soundClipInfo))
            {
                m_TemporarySoundData.m_AudioClip = (AudioClip)Resources.Load(soundClipInfo.filePath, typeof(AudioClip));
                for (int index = 0; index < soundClipInfo.variantFilePaths.Length; ++index)
                {
                    AudioClip thisVariant = (AudioClip)Resources.Load(soundClipInfo.variantFilePaths[index], typeof(AudioClip));
                    if (thisVariant != null)
                    {
                        if (m_TemporarySoundData.m_AudioClipVariants == null)
                            m_TemporarySoundData.m_AudioClipVariants = new List<AudioClip>();
                        m_TemporarySoundData.m_AudioClipVariants.Add(thisVariant);
                    }
                    else
                    {
                        Debug.LogWarning("Could not load sound " + type.ToString() + ". Missing file at path: Assets/Resources/" + soundClipInfo.variantFilePaths[index]);
                    }
                }

                m_TemporarySoundData.m_bLoop = m_SoundIsLooped.ContainsKey(type);
                // Every key in m_SoundClipInfo also has a volume entry, because Awake adds the
                // volume first.
                m_TemporarySoundData.volume = m_SoundVolume[type];

                // Stores a copy of the struct; the next loop iteration's changes to the scratch do
                // not touch it.
                m_SoundsLoaded.Add(type, m_TemporarySoundData);
            }
        }
    }

    /// <summary>
    /// Added to the list that is told about pause and enable changes.
    /// </summary>
    public void RegisterInGameSound(cIngameSound sound)
    {
        m_IngameSounds.Add(sound);
    }

    public void PauseIngameSounds(bool bPaused)
    {
        // With sounds muted nothing is paused, and the paused flag is not updated either; an
        // unpause still runs, so a pause taken before muting ends.
        if (!m_bSoundEnabled && bPaused)
            return;

        for (int index = 0; index < m_IngameSounds.Count; ++index)
        {
            m_IngameSounds[index].SetSoundPaused(bPaused);
        }

        if (!bPaused)
        {
            // The ambient source is only resumed when there is a target ambient.
            if (m_CurrentAmbient != null)
                m_Ambient.UnPause();

            for (int index = 0; index < m_Channels.Length; ++index)
            {
                if (m_ChannelAudioPaused[index])
                {
                    m_ChannelAudioPaused[index] = false;
                    m_Channels[index].UnPause();
                }
            }
        }
        else
        {
            if (m_CurrentAmbient != null)
                m_Ambient.Pause();

            for (int index = 0; index < m_Channels.Length; ++index)
            {
                // UI sounds keep playing, and only channels that are playing at this moment are
                // flagged for resuming.
                if (m_Channels[index].isPlaying && !m_SoundIsUsedInUI.ContainsKey(m_SoundsPlayedOnChannel[index]))
                {
                    m_ChannelAudioPaused[index] = true;
                    m_Channels[index].Pause();
                }
            }
        }
        m_bSoundsPaused = bPaused;
    }    
    
    public void ToggleSoundsGlobal(bool bEnabled)
    {
        // Turning sound off stops every channel that has a clip and marks all channels free.
        if (m_bSoundEnabled && !bEnabled)
        {
            for (int index = 0; index < m_Channels.Length; ++index)
            {
                if (m_Channels[index].clip != null)
                    m_Channels[index].Stop();

                m_SoundsPlayedOnChannel[index] = eSound.COUNT;
            }
        }
        m_bSoundEnabled = bEnabled;
        for (int index = 0; index < m_IngameSounds.Count; ++index)
        {
            m_IngameSounds[index].SetSoundEnabled(bEnabled);
        }

        // Play restarts the ambient clip from the start; its volume is not touched here.
        if (bEnabled)
            m_Ambient.Play();
        else
            m_Ambient.Stop();
        cSaveDataComponent_Player.GetInstance().GetSaveData().SetPlayerSetting(cSaveDataComponent_Player.ePlayerSettings.PLAYER_HAS_DISABLED_SFX, !bEnabled);
        ElneRex.SaveData.cSaveDataManager.GetInstance().SaveGame();
    }

    public bool IsAudioEnabled()
    {
        return m_bSoundEnabled;
    }

    public bool IsMusicEnabled()
    {
        return m_bMusicEnabled;
    }

    /// <summary>
    /// Checks only the first channel recorded with this sound. A sound that ended on its own stays
    /// recorded until that channel is reused, so isPlaying gives the real answer.
    /// </summary>
    public bool IsSoundPlaying(eSound sound)
    {
        if (m_SoundsLoaded.ContainsKey(sound))
        {
            for (int index = 0; index < m_SoundsPlayedOnChannel.Length; ++index)
            {
                if (m_SoundsPlayedOnChannel[index] == sound)
                {
                    return m_Channels[index].isPlaying;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Counts only the alternate clips that loaded, not the main clip; a sound with no config gives
    /// 0.
    /// </summary>
    public int GetSoundVariationCount(eSound sound)
    {
        m_SoundsLoaded.TryGetValue(sound, out m_TemporarySoundData);
        int iNumVariants = 0;
        if (m_TemporarySoundData.m_AudioClipVariants != null)
            iNumVariants = m_TemporarySoundData.m_AudioClipVariants.Count;

        return iNumVariants;
    }
}
