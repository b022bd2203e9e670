/*
 * Fetches an XML document for each registered name and hands it to every callback registered under
 * that name. Registrations live in a static list, so components can register before the manager's
 * Start runs; Start then fetches each distinct name once, and any later registration starts its
 * own fetch at once. Each fetch waits on the download and stops with a warning on a network error
 * or invalid XML; otherwise it wraps the document in a cRemoteData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace ElneRex.RemoteData
{
	/// <summary>
	/// Fetches <m_BaseURL>/<crcName>.xml for each registered name and hands the parsed data to the
	/// callbacks registered for that name.
	/// </summary>
	public class cRemoteDataManager : MonoBehaviour
	{
		private class cRegistration
		{
			public Action<cRemoteData, string> m_Callback;
			public string m_CRCName;
		}

		public string m_BaseURL = "";

		private static cRemoteDataManager m_Instance;
		private static List<cRegistration> m_Registrations = new List<cRegistration>();

		public static void RegisterComponent( Action<cRemoteData, string> callback, string crcName )
		{
			cRegistration registration = new cRegistration();
			registration.m_Callback = callback;
			registration.m_CRCName = crcName;
			m_Registrations.Add( registration );

			// Before Start there is no instance, so the name waits for Start's fetch. After Start,
			// each registration fetches again, and that fetch also calls any earlier callbacks for
			// the same name.
			if( m_Instance != null )
			{
				m_Instance.StartCoroutine( m_Instance.FetchRemoteData( crcName ) );
			}
		}

		public static void UnregisterComponent( Action<cRemoteData, string> callback )
		{
			// Removes the callback from every name it was registered under.
			m_Registrations.RemoveAll( r => r.m_Callback == callback );
		}

		/// <summary>
		/// The instance is only known from Start, so names registered before then are fetched here
		/// once each.
		/// </summary>
		private void Start()
		{
			m_Instance = this;

			List<string> names = new List<string>();
			for( int i = 0; i < m_Registrations.Count; i++ )
			{
				if( !names.Contains( m_Registrations[ i ].m_CRCName ) )
				{
					names.Add( m_Registrations[ i ].m_CRCName );
					StartCoroutine( FetchRemoteData( m_Registrations[ i ].m_CRCName ) );
				}
			}
		}

		private void OnDestroy()
		{
			if( m_Instance == this )
			{
				m_Instance = null;
			}
		}

		private IEnumerator FetchRemoteData( string crcName )
		{
			// TrimEnd drops any trailing slashes from the base, so "data/" and "tweakables" give
			// "data/tweakables.xml".
			string url = m_BaseURL.TrimEnd( '/' ) + "/" + crcName + ".xml";
			using( WWW www = new WWW( url ) )
			{
				yield return www;

				if( !string.IsNullOrEmpty( www.error ) )
				{
					Debug.LogWarning( "Remote data " + url + " failed: " + www.error );
					yield break;
				}

				XmlDocument document = new XmlDocument();
				try
				{
					document.LoadXml( www.text );
				}
				catch( XmlException e )
				{
					Debug.LogWarning( "Remote data " + url + " is not valid XML: " + e.Message );
					yield break;
				}

				cRemoteData remoteData = new cRemoteData( document );
				// Loops over a copy, so a callback can register or unregister without disturbing
				// the loop.
				List<cRegistration> registrations = new List<cRegistration>( m_Registrations );
				for( int i = 0; i < registrations.Count; i++ )
				{
					if( registrations[ i ].m_CRCName == crcName )
					{
						registrations[ i ].m_Callback( remoteData, crcName );
					}
				}
			}
		}
	}
}
