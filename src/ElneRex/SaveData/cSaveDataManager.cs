using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace ElneRex.SaveData
{
	/// <summary>
	/// Writes each cSaveDataComponent on its GameObject to <persistentDataPath>/<ComponentTypeName>.xml
	/// and reads them back when it wakes.
	/// </summary>
	public class cSaveDataManager : MonoBehaviour
	{
		private static cSaveDataManager m_Instance;

		public static cSaveDataManager GetInstance()
		{
			return m_Instance;
		}

		/// <summary>
		/// Wakes before the save components on its GameObject: each saved file is handed to its
		/// component before the component's own Awake would make fresh data, then the components
		/// get their Load message.
		/// </summary>
		private void Awake()
		{
			m_Instance = this;

			cSaveDataComponent[] components = GetComponents<cSaveDataComponent>();
			for( int i = 0; i < components.Length; i++ )
			{
				string path = GetSavePath( components[ i ] );
				if( !File.Exists( path ) )
				{
					continue;
				}

				try
				{
					// The data class is the one nested in the component, e.g. cSaveDataPlayer.
					Type dataType = Array.Find( components[ i ].GetType().GetNestedTypes(), t => t.IsSubclassOf( typeof( cSaveData ) ) );
					XmlSerializer serializer = new XmlSerializer( dataType );
					object data;
					using( FileStream stream = File.OpenRead( path ) )
					{
						data = serializer.Deserialize( stream );
					}
					components[ i ].ObjectToSaveData( data );
				}
				catch( Exception e )
				{
					Debug.LogWarning( "Could not read save data " + path + ": " + e.Message );
				}
			}

			gameObject.SendMessage( "Load" );
		}

		private void OnDestroy()
		{
			if( m_Instance == this )
			{
				m_Instance = null;
			}
		}

		public void SaveGame()
		{
			Directory.CreateDirectory( Application.persistentDataPath );

			cSaveDataComponent[] components = GetComponents<cSaveDataComponent>();
			for( int i = 0; i < components.Length; i++ )
			{
				cSaveData data = components[ i ].GetBaseSaveData();
				XmlSerializer serializer = new XmlSerializer( data.GetType() );
				using( FileStream stream = File.Create( GetSavePath( components[ i ] ) ) )
				{
					serializer.Serialize( stream, data );
				}
			}
		}

		private static string GetSavePath( cSaveDataComponent component )
		{
			return Path.Combine( Application.persistentDataPath, component.GetType().Name + ".xml" );
		}
	}
}
