/*
 * Drives one achievement row: SetUp fills title, locked description and icon from a
 * cAchievementDetails, SetFillAmount sizes the progress bar and its percentage text, and
 * SetComplete switches the row to its unlocked look. SetFillAmount relies on the bar width cached
 * in Awake. Every reference except m_TitleText and m_DescriptionText is null-checked before use.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class cAchievementItem : MonoBehaviour 
{
    [Header("TMPro")]
    public TextMeshProUGUI m_TitleText;
    public TextMeshProUGUI m_DescriptionText;
    public TextMeshProUGUI m_TextProgress;

    [Space(8)]
    [Header("Icons")]
    public Image m_Icon;
    public Image m_IconUnlocked;

    [Space(8)]
    [Header("Fill Bar")]
    public RectTransform m_FillBarRect;
    public GameObject m_ProgressBarHolder;
    private float m_MaxBarSize;
    /// <summary>
    /// Minimum bar width, kept even at zero progress so the bar never collapses to nothing.
    /// </summary>
    private float m_OffsetAmount = 5f;

    private void Awake()
    {
        if (m_FillBarRect != null)
        {
            // Usable width is the authored width less the offset; e.g. an authored width of 205
            // gives 200, so a full bar is 205 again.
            m_MaxBarSize = m_FillBarRect.sizeDelta.x - m_OffsetAmount;
        }

        if (m_Icon != null)
        {
            m_Icon.gameObject.SetActive( true );
        }

        if ( m_IconUnlocked != null )
        {
            // The row starts in the locked look; SetComplete swaps which icon is shown.
            m_IconUnlocked.gameObject.SetActive( false );
        }
    }

    public void SetUp( cAchievementDetails details )
    {
        if ( details == null)
        {
            return;
        }

        SetTitleText( details.m_Title );
        SetDescriptionText( details.m_LockedDescription );
		SetImage( details.m_AchievementIcon );
    }

    public void SetTitleText( string text )
    {
        m_TitleText.SetText( text );
    }

    public void SetDescriptionText( string text )
    {
        m_DescriptionText.SetText( text );
    }

    public void SetProgressText( float percentage )
    {
        if ( m_TextProgress == null )
        {
            return;
        }

        // Values this close to zero hide the text instead of showing a number.
        if (percentage < 0.001f)
        {
            m_TextProgress.gameObject.SetActive( false );
            return;
        }

        m_TextProgress.gameObject.SetActive( true );
        m_TextProgress.SetText( "{0:1}%", percentage * 100f );
    }

    public void SetImage( Sprite newSprite )
    {
        if ( newSprite != null )
        {
            if ( m_Icon != null )
            {
                m_Icon.sprite = newSprite;
            }

            // Both images get the same sprite, so the locked and unlocked looks differ only by
            // their Image settings; a null sprite leaves both unchanged.
            if ( m_IconUnlocked != null )
            {
                m_IconUnlocked.sprite = newSprite;
            }
        }
    }

    public void SetFillAmount( float amount )
    {
        if ( m_FillBarRect == null )
        {
            return;
        }

        // Set the progress % text (Keep this before the check for 0, so that we make sure progress shows 0%
        SetProgressText( amount );

        if ( amount < 0.01f )
        {
            amount = 0;
        }

        Vector2 newSize = m_FillBarRect.sizeDelta;
        // E.g. amount 0.5 with a max of 200 gives 5 + 100 = 105; amount 0.005 still shows 0.5%
        // text, but the bar stays at 5.
        newSize.x = m_OffsetAmount + amount * m_MaxBarSize;

        m_FillBarRect.sizeDelta = newSize;
    }

    public void SetComplete( cAchievementDetails details )
    {
        SetDescriptionText( details.m_UnlockedDescription );
        SetProgressText( 1f );

        if ( m_ProgressBarHolder!= null )
        {
            m_ProgressBarHolder.SetActive( false );
        }

        if ( m_Icon != null )
        {
            m_Icon.gameObject.SetActive( false ); 
        }

        if ( m_IconUnlocked != null )
        {
            m_IconUnlocked.gameObject.SetActive( true );
        }
    }
}
