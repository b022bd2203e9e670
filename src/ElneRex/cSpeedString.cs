using System.Text;

namespace ElneRex
{
	/// <summary>
	/// Reusable string builder for text that is rebuilt often.
	/// </summary>
	public class cSpeedString
	{
		private StringBuilder m_Builder;

		public cSpeedString( int capacity )
		{
			m_Builder = new StringBuilder( capacity );
		}

		public string string_base
		{
			get { return m_Builder.ToString(); }
		}

		public void Clear()
		{
			m_Builder.Length = 0;
		}

		public void Append( string value )
		{
			m_Builder.Append( value );
		}

		public void Append( int value )
		{
			m_Builder.Append( value );
		}
	}
}
