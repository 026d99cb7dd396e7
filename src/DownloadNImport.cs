using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;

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
	/// Splits CSV text into cells indexed [column, row], as CSVReader does for the end-game messages.
	/// </summary>
	public static string[,] ParseCSV(string text)
	{
		return CSVReader.SplitCsvGrid(text);
	}
}
