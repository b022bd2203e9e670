// Stand-in for the I2 Localization plug-in's runtime: English texts read from <Resources.root>/Resources/I2Languages.csv.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		static Dictionary<string, string> s_Terms;
		static string s_LoadedFrom;

		// The English text of the term; null for a term the file does not hold.
		public static string GetTranslation(string Term)
		{
			string file = Path.Combine(UnityEngine.Resources.root, "Resources", "I2Languages.csv");
			if (s_Terms == null || s_LoadedFrom != file)
			{
				s_Terms = Load(file);
				s_LoadedFrom = file;
			}
			string text;
			return Term != null && s_Terms.TryGetValue(Term, out text) ? text : null;
		}

		static Dictionary<string, string> Load(string file)
		{
			Dictionary<string, string> terms = new Dictionary<string, string>();
			if (!File.Exists(file))
				return terms;
			List<List<string>> rows = ParseCsv(File.ReadAllText(file));
			if (rows.Count == 0)
				return terms;
			// Without an English header this stub reads the column after the term names; unlike
			// I2, which translates into the current language, it gives one fixed column whatever
			// language is set.
			int english = rows[0].IndexOf("English");
			if (english < 1)
				english = 1;
			for (int i = 1; i < rows.Count; ++i)
			{
				if (rows[i].Count > english && rows[i][0].Length > 0)
					terms[rows[i][0]] = rows[i][english];
			}
			return terms;
		}

		// Comma-separated fields; a field in "..." may hold commas, line breaks and "" for a quote.
		static List<List<string>> ParseCsv(string content)
		{
			List<List<string>> rows = new List<List<string>>();
			List<string> row = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < content.Length; ++i)
			{
				char c = content[i];
				if (quoted)
				{
					if (c != '"')
						field.Append(c);
					else if (i + 1 < content.Length && content[i + 1] == '"')
						field.Append(content[++i]);
					else
						quoted = false;
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					row.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\n')
				{
					row.Add(field.ToString());
					field.Clear();
					rows.Add(row);
					row = new List<string>();
				}
				else if (c != '\r' && c != '\uFEFF')
					field.Append(c);
			}
			if (field.Length > 0 || row.Count > 0)
			{
				row.Add(field.ToString());
				rows.Add(row);
			}
			return rows;
		}
	}
}
