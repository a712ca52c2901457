/*
 * Turns a CSV text resource into a two-level dictionary. The first row names the columns; every
 * later row maps its first cell (the key) to a dictionary from column name to cell text. Cells
 * may be quoted to hold commas, line breaks and doubled quotes; blank lines are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class CSVReader {
	public static Dictionary <string, Dictionary<string, string>> ReadAndParse(TextAsset data)
	{
		Dictionary<string, Dictionary<string, string>> db = new Dictionary <string, Dictionary<string, string>>();

		List<List<string>> rows = Split(data.text.TrimStart('\uFEFF'));

		if (rows.Count == 0)
			return db;

		List<string> header = rows[0];

		for (int r = 1; r < rows.Count; r++)
		{
			List<string> row = rows[r];
			Dictionary <string, string> texts = new Dictionary <string, string>();

			for (int c = 1; c < row.Count && c < header.Count; c++)
			{
				texts[header[c]] = row[c];
			}

			db[row[0]] = texts;
		}

		return db;
	}

	public static Dictionary <string, Dictionary<string, string>> ReadAndParse(string file)
	{
		TextAsset data = Resources.Load (file) as TextAsset;

		if(data == null)
		{
			Debug.LogError("Error loading File: " + file);
		}

		return ReadAndParse(data);
	}

	static List<List<string>> Split(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];

			if (quoted)
			{
				if (c != '"')
					cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"')
					cell.Append(text[++i]);
				else
					quoted = false;
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					i++;
				EndRow(rows, row, cell);
				row = new List<string>();
			}
			else
				cell.Append(c);
		}
		EndRow(rows, row, cell);

		return rows;
	}

	static void EndRow(List<List<string>> rows, List<string> row, StringBuilder cell)
	{
		row.Add(cell.ToString());
		cell.Length = 0;

		if (row.Count > 1 || row[0].Length > 0)
			rows.Add(row);
	}
}
