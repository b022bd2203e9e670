// Stand-in for TextMesh Pro's UI text component (TMPro.TextMeshProUGUI): keeps its text and measures it plainly.
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : MonoBehaviour
	{
		public string text = string.Empty;
		public float fontSize = 36f;

		public void SetText(string sourceText)
		{
			text = sourceText;
		}

		// TMP's format: {0:N} is the argument with N decimals ({0} none).
		public void SetText(string sourceText, float arg0)
		{
			text = Regex.Replace(sourceText, @"\{0(?::(\d))?\}", match =>
			{
				int decimals = match.Groups[1].Success ? match.Groups[1].Value[0] - '0' : 0;
				return arg0.ToString("F" + decimals, CultureInfo.InvariantCulture);
			});
		}

		// Height: lines times the font size; width: the longest line times half the font size.
		public Bounds bounds
		{
			get
			{
				if (string.IsNullOrEmpty(text))
					return new Bounds(Vector3.zero, Vector3.zero);
				string[] lines = text.Split('\n');
				int longest = 0;
				foreach (string line in lines)
					longest = Mathf.Max(longest, line.Length);
				return new Bounds(Vector3.zero, new Vector3(longest * fontSize * 0.5f, lines.Length * fontSize, 0f));
			}
		}
	}
}

namespace UnityEngine
{
	// Minimal engine Bounds: only what the text's bounds need.
	public struct Bounds
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}
}
