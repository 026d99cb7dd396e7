using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

/// <summary>
/// Downloads the text at url and hands it to onDownloadComplete. Download is a coroutine, started
/// with StartCoroutine. A failure hands over text starting with "error", which the callers test.
/// A gzip file (such as the online levels' .xml.gz) is unpacked first.
/// </summary>
public class DownloadNImport : MonoBehaviour
{
	public string url;
	public Action<string> onDownloadComplete;

	public IEnumerator Download()
	{
		WWW www = new WWW(url);
		yield return www;

		string result;
		if (!string.IsNullOrEmpty(www.error))
		{
			result = "error: " + www.error;
		}
		else
		{
			byte[] data = www.bytes;
			// A gzip stream starts with the bytes 1F 8B.
			if (data != null && data.Length > 2 && data[0] == 0x1f && data[1] == 0x8b)
			{
				try
				{
					using (StreamReader reader = new StreamReader(new GZipStream(new MemoryStream(data), CompressionMode.Decompress)))
					{
						result = reader.ReadToEnd();
					}
				}
				catch (Exception e)
				{
					result = "error: " + e.Message;
				}
			}
			else
			{
				result = www.text;
			}
		}

		if (onDownloadComplete != null)
		{
			onDownloadComplete(result);
		}
	}

	/// <summary>
	/// Splits CSV text into cells indexed [column, row]. Commas separate cells and line ends (\n,
	/// \r\n or \r) separate rows; a cell that starts with a quote runs to the closing quote, may
	/// hold commas and line ends, and writes a quote as "". A final line end adds no empty row.
	/// Rows shorter than the widest row are padded with null.
	/// </summary>
	public static string[,] ParseCSV(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		bool cellStarted = false;

		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						cell.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					cell.Append(c);
				}
			}
			else if (c == '"' && !cellStarted)
			{
				quoted = true;
				cellStarted = true;
			}
			else if (c == ',')
			{
				row.Add(cell.ToString());
				cell.Length = 0;
				cellStarted = false;
			}
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
				{
					i++;
				}
				row.Add(cell.ToString());
				cell.Length = 0;
				cellStarted = false;
				rows.Add(row);
				row = new List<string>();
			}
			else
			{
				cell.Append(c);
				cellStarted = true;
			}
		}
		if (cellStarted || row.Count > 0)
		{
			row.Add(cell.ToString());
			rows.Add(row);
		}

		int width = 0;
		foreach (List<string> r in rows)
		{
			width = Math.Max(width, r.Count);
		}
		string[,] grid = new string[width, rows.Count];
		for (int y = 0; y < rows.Count; y++)
		{
			for (int x = 0; x < rows[y].Count; x++)
			{
				grid[x, y] = rows[y][x];
			}
		}
		return grid;
	}
}
