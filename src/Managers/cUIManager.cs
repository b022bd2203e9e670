using UnityEngine;

/// <summary>
/// Shows and hides the pages: one GameObject each, indexed by cPage.ePage; activating a page runs its screen's OnEnable.
/// </summary>
public class cUIManager : MonoBehaviour
{
	public Camera m_UICamera;
	public GameObject[] m_Pages;

	[HideInInspector]
	public cResultsScreen m_ResultsScreen;

	void Awake()
	{
		cMasterManager.GetInstance().m_UIManager = this;
	}

	public void ShowPage( cPage.ePage page )
	{
		m_Pages[ (int)page ].SetActive( true );
	}

	// bHideAll: true hides every page in m_Pages, not only this one.
	public void HidePage( cPage.ePage page, bool bHideAll )
	{
		if( bHideAll )
		{
			for( int i = 0; i < m_Pages.Length; i++ )
			{
				// A scene may leave out pages it does not use.
				if( m_Pages[ i ] != null )
				{
					m_Pages[ i ].SetActive( false );
				}
			}
		}
		else
		{
			m_Pages[ (int)page ].SetActive( false );
		}
	}

	public bool IsPageActive( cPage.ePage page )
	{
		return m_Pages[ (int)page ].activeSelf;
	}
}
