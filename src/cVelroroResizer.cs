/*
 * Every frame sets this RectTransform's height to the rendered height of the text's bounds,
 * keeping its width.
 */
using UnityEngine;
using TMPro;

public class cVelroroResizer : MonoBehaviour
{
    public TextMeshProUGUI m_VelroroText;
    private RectTransform m_RectTransform;

    private void Awake ()
    {
        m_RectTransform = GetComponent<RectTransform>();
    }

    private void Update()
    {
	    Vector2 newSize = m_RectTransform.sizeDelta;
        newSize.y = m_VelroroText.bounds.size.y;

        m_RectTransform.sizeDelta = newSize;
    }
}
