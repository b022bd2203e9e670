/*
 * Plays clips on the object's AudioSource and follows the global audio setting held by
 * cAudioManager, with which it registers in Start. The manager can pause or enable sound through
 * the event methods, and PlaySound swaps in a clip chosen by eSound.
 */
using UnityEngine;

public class cIngameSound : MonoBehaviour {

    public enum eSound {
        FOOTSTEP_RIGHT,
        FOOTSTEP_LEFT,

        COUNT
    }

    private AudioSource m_AudioSource;

    // Audio Manager
    private cAudioManager m_AudioManager;

    public bool m_bAutoPlay = true;
    /// <summary>
    /// Sized by COUNT so each eSound value indexes one clip.
    /// </summary>
    public AudioClip[] m_AvailableSounds = new AudioClip[(int)eSound.COUNT];

    void Start()
    {
        m_AudioManager = cAudioManager.GetInstance();
        m_AudioManager.RegisterInGameSound(this);

        // Get the Audio Source using the named variable.
        m_AudioSource = gameObject.GetComponent<AudioSource>();
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start on the first enable, so the AudioSource is not cached
        // yet and nothing happens then; later re-enables apply the current audio setting.
        if (m_AudioSource)
        {
            if (m_AudioManager.IsAudioEnabled())
            {
                // Play() starts playing an audio clip.
                if (m_AudioSource.isPlaying == false && m_bAutoPlay == true)
                    m_AudioSource.Play();
            }
            else
            {
                m_AudioSource.Stop();
            }
        }
    }

    /* Events */

    public void SetSoundPaused(bool bPaused)
    {
        if (m_AudioSource)
        {
            if (bPaused)
            {
                m_AudioSource.Pause();
            }
            else
            {
                m_AudioSource.UnPause();
            }
        }
    }

    public void SetSoundEnabled(bool bEnabled)
    {
        if(m_AudioSource)
        {
            if (bEnabled)
            {
                if(m_bAutoPlay)
                    m_AudioSource.Play();
            }
            else
            {
                m_AudioSource.Stop();
            }
        }
    }

    public void PlaySound(eSound sound, float fMinPitch = 0f, float fMaxPitch = 0f)
    {
        if (m_AudioManager.IsAudioEnabled() && m_AudioSource.enabled)
        {
            m_AudioSource.clip = m_AvailableSounds[(int)sound];

            // Pitch changes only when fMaxPitch is positive: with 0 and 0.1 it becomes 1 minus a
            // value in that range, so 0.9 to 1.0. Otherwise it keeps its last value.
            if(fMaxPitch > 0)
                m_AudioSource.pitch = 1.0f - Random.Range(fMinPitch, fMaxPitch);

            m_AudioSource.Play();
        }   
    }
}
