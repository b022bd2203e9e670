using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out switched-off instances of each type's prefab and takes them back when they are done.
/// </summary>
public class cPoolManager : MonoBehaviour
{
	public enum eType
	{
		PFX_WEAPON_PICKUP,
	}

	[System.Serializable]
	public class cPoolEntry
	{
		public eType m_Type;
		public GameObject m_Prefab;
	}

	public cPoolEntry[] m_Entries;

	// The free (switched-off) instances of each type.
	private Dictionary<eType, List<GameObject>> m_FreeObjects = new Dictionary<eType, List<GameObject>>();

	void Awake()
	{
		cMasterManager.GetInstance().m_PoolManager = this;
	}

	/// <summary>
	/// T is GameObject or one of the instance's components; the instance comes switched off.
	/// </summary>
	public T GetFromPool<T>( eType type ) where T : Object
	{
		List<GameObject> pool = GetFreeObjects( type );

		if( pool.Count == 0 )
		{
			// A new instance goes through the pool first, so it is switched off like the others.
			ReturnToPool<GameObject>( type, Instantiate( GetPrefab( type ) ), false );
		}

		GameObject obj = pool[ pool.Count - 1 ];
		pool.RemoveAt( pool.Count - 1 );

		T asT = obj as T;
		return ( asT != null ) ? asT : obj.GetComponent<T>();
	}

	// bCheckPooled: true ignores an object the pool already holds (a return from its own OnDisable while the pool switches it off).
	public void ReturnToPool<T>( eType type, T obj, bool bCheckPooled = true ) where T : Object
	{
		GameObject gameObj = ( obj is Component ) ? ( (Component)(Object)obj ).gameObject : obj as GameObject;

		List<GameObject> pool = GetFreeObjects( type );

		if( bCheckPooled && pool.Contains( gameObj ) )
		{
			return;
		}

		pool.Add( gameObj );

		if( gameObj.activeSelf )
		{
			gameObj.SetActive( false );
		}
	}

	private List<GameObject> GetFreeObjects( eType type )
	{
		List<GameObject> pool;
		if( !m_FreeObjects.TryGetValue( type, out pool ) )
		{
			pool = new List<GameObject>();
			m_FreeObjects.Add( type, pool );
		}

		return pool;
	}

	private GameObject GetPrefab( eType type )
	{
		for( int i = 0; i < m_Entries.Length; i++ )
		{
			if( m_Entries[ i ].m_Type == type )
			{
				return m_Entries[ i ].m_Prefab;
			}
		}

		return null;
	}
}
