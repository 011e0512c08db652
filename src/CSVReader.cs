using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads a CSV TextAsset from Resources: the first line names the columns, each later line is one
/// row. A value that parses as int is boxed as int, else as float, else it stays a string.
/// </summary>
public class CSVReader
{
	public static List<Dictionary<string, object>> Read(string file)
	{
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		TextAsset data = Resources.Load<TextAsset>(file);
		string[] lines = data.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
		string[] header = lines[0].Split(',');
		for (int i = 1; i < lines.Length; i++) {
			string[] values = lines[i].Split(',');
			Dictionary<string, object> entry = new Dictionary<string, object>();
			for (int j = 0; j < header.Length && j < values.Length; j++) {
				string value = values[j].Trim();
				int n;
				float f;
				if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n)) {
					entry[header[j].Trim()] = n;
				} else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) {
					entry[header[j].Trim()] = f;
				} else {
					entry[header[j].Trim()] = value;
				}
			}
			list.Add(entry);
		}
		return list;
	}
}
