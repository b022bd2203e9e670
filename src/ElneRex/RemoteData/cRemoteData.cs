// Remote data layout: one document per name, its root element named after it, each key a child
// element holding the value as text, e.g.
// <tweakables><freeGiftInterval_0>60</freeGiftInterval_0><giftSetWeight_0>1.5</giftSetWeight_0></tweakables>
using System.Globalization;
using System.Xml;

namespace ElneRex.RemoteData
{
	/// <summary>
	/// A fetched remote document, with readers for its values.
	/// </summary>
	public class cRemoteData
	{
		private XmlDocument m_Document;

		public cRemoteData( XmlDocument document )
		{
			m_Document = document;
		}

		/// <summary>
		/// The child element of parent named name; with no parent, the document's root of that name.
		/// </summary>
		public XmlNode GetNodeFromXML( string name, XmlNode parent )
		{
			XmlNode from = ( parent != null ) ? parent : m_Document;
			return from[ name ];
		}

		public int GetIntFromXml( string key, XmlNode node, int defaultValue )
		{
			int value;
			string text = GetValueText( key, node );
			if( text != null && int.TryParse( text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value ) )
			{
				return value;
			}
			return defaultValue;
		}

		public float GetFloatFromXml( string key, XmlNode node, float defaultValue )
		{
			float value;
			string text = GetValueText( key, node );
			if( text != null && float.TryParse( text, NumberStyles.Float, CultureInfo.InvariantCulture, out value ) )
			{
				return value;
			}
			return defaultValue;
		}

		private string GetValueText( string key, XmlNode node )
		{
			XmlNode child = ( node != null ) ? node[ key ] : null;
			return ( child != null ) ? child.InnerText.Trim() : null;
		}
	}
}
