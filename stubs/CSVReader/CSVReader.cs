// Stand-in for the community CSVReader script (not available here): splits CSV text into a grid.
using System.Collections.Generic;
using System.Text;

public static class CSVReader
{
	/// <summary>
	/// Returns grid[column, row]: commas separate fields, double quotes enclose fields that hold commas,
	/// quotes ("" for one) or line breaks; \n, \r\n or \r end a record. The grid has one more column and
	/// one more row than the text, and cells a short row lacks stay null, so a reader stops at the first null.
	/// </summary>
	public static string[,] SplitCsvGrid(string csvText)
	{
		var rows = new List<List<string>>();
		var row = new List<string>();
		var field = new StringBuilder();
		bool quoted = false, any = false;
		string s = csvText ?? string.Empty;
		for (int i = 0; i < s.Length; i++) {
			char c = s[i];
			if (quoted) {
				if (c != '"') field.Append(c);
				else if (i + 1 < s.Length && s[i + 1] == '"') { field.Append('"'); i++; }
				else quoted = false;
			} else if (c == '"') { quoted = true; any = true; }
			else if (c == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
			else if (c == '\n' || c == '\r') {
				if (c == '\r' && i + 1 < s.Length && s[i + 1] == '\n') i++;
				row.Add(field.ToString()); field.Clear();
				rows.Add(row); row = new List<string>(); any = false;
			} else { field.Append(c); any = true; }
		}
		// A last record without a line break after it.
		if (any) { row.Add(field.ToString()); rows.Add(row); }

		int width = 0;
		foreach (var r in rows) if (r.Count > width) width = r.Count;
		var grid = new string[width + 1, rows.Count + 1];
		for (int y = 0; y < rows.Count; y++)
			for (int x = 0; x < rows[y].Count; x++)
				grid[x, y] = rows[y][x];
		return grid;
	}
}
