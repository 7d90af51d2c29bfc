using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The CSV tables in Resources/Data, each read once: a row by its id, as column name to value.
/// </summary>
public static class GameData
{
    private static Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

    public static Dictionary<string, string> getRecord(string table, string id)
    {
        if (!tables.TryGetValue(table, out var rows))
        {
            string[][] lines = Resources.Load<TextAsset>("Data/" + table).text.Split('\n').Where(l => l.Trim() != "").Select(l => l.Trim().Split(',')).ToArray();
            rows = lines.Skip(1).ToDictionary(v => v[0], v => lines[0].Zip(v).ToDictionary(p => p.First, p => p.Second));
            tables[table] = rows;
        }
        return rows[id];
    }
}
