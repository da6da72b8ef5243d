using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads a CSV whose first row is the header into one header→value dictionary per row. Quoted
/// fields keep their commas and line breaks, "" inside quotes is one quote, blank lines are
/// skipped, and a short row has only the columns it reaches.
/// </summary>
public static class CSVReader
{
	public static List<Dictionary<string, object>> Read(TextAsset file)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		List<List<string>> rows = Split(file.text);
		if (rows.Count == 0)
			return list;

		List<string> header = rows[0];
		for (int r = 1; r < rows.Count; r++)
		{
			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int c = 0; c < header.Count && c < rows[r].Count; c++)
			{
				entry[header[c].Trim()] = rows[r][c];
			}
			list.Add(entry);
		}
		return list;
	}

	static List<List<string>> Split(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;

		// One step past the end acts as a final line break.
		for (int i = 0; i <= text.Length; i++)
		{
			char ch = i < text.Length ? text[i] : '\n';
			if (quoted && i < text.Length)
			{
				if (ch != '"')
					field.Append(ch);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					field.Append(text[++i]);
				else
					quoted = false;
			}
			else if (ch == '"')
				quoted = true;
			else if (ch == ',')
			{
				row.Add(field.ToString());
				field.Length = 0;
			}
			else if (ch == '\n' || ch == '\r')
			{
				row.Add(field.ToString());
				field.Length = 0;
				if (row.Count > 1 || row[0].Trim().Length > 0)
					rows.Add(row);
				row = new List<string>();
			}
			else
				field.Append(ch);
		}
		return rows;
	}
}
