// Replacement for the cloud spreadsheet store, which can't be reached: sheets are read from CSV
// files <folder>/<sheetId>/<sheetName>.csv (header row = T's public field names).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

public static class SheetReader
{
    /// <summary>Folder holding one sub-folder per book (sheetId); relative to the current directory.</summary>
    public static string folder = "Sheets";

    static readonly List<Action<string, bool>> listeners = new List<Action<string, bool>>();

    /// <summary>Adds the listener and tells it at once of each book present, with false: the
    /// cloud was not reached, the data comes from file.</summary>
    public static void AddOnLoadListener(Action<string, bool> listener)
    {
        if (listener == null) return;
        listeners.Add(listener);
        if (!Directory.Exists(folder)) return;
        var books = Directory.GetDirectories(folder);
        Array.Sort(books, StringComparer.Ordinal);
        foreach (var book in books) listener(Path.GetFileName(book), false);
    }

    public static void RemoveOnLoadListener(Action<string, bool> listener) => listeners.Remove(listener);

    /// <summary>One T per non-empty row, or null when the sheet's file does not exist.</summary>
    public static T[] ReadSheet<T>(string sheetId, string sheetName)
    {
        string path = Path.Combine(folder, sheetId ?? "", (sheetName ?? "") + ".csv");
        if (!File.Exists(path)) return null;
        var rows = ParseCsv(File.ReadAllText(path));
        var result = new List<T>();
        if (rows.Count == 0) return result.ToArray();
        var header = rows[0];
        var fields = new FieldInfo[header.Count];
        for (int c = 0; c < header.Count; c++)
            fields[c] = typeof(T).GetField(header[c].Trim(), BindingFlags.Public | BindingFlags.Instance);
        for (int r = 1; r < rows.Count; r++)
        {
            var row = rows[r];
            if (row.TrueForAll(string.IsNullOrWhiteSpace)) continue;
            object item = Activator.CreateInstance(typeof(T));
            for (int c = 0; c < row.Count && c < fields.Length; c++)
            {
                var f = fields[c];
                if (f == null) continue;
                object value = ParseValue(row[c], f.FieldType);
                if (value != null || !f.FieldType.IsValueType) f.SetValue(item, value);
            }
            result.Add((T)item);
        }
        return result.ToArray();
    }

    static object ParseValue(string text, Type type)
    {
        if (type == typeof(string)) return text;
        text = text.Trim();
        if (text.Length == 0) return null;
        var inv = CultureInfo.InvariantCulture;
        if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, inv, out var i)) return i;
        if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, inv, out var f)) return f;
        if (type == typeof(double) && double.TryParse(text, NumberStyles.Float, inv, out var d)) return d;
        if (type == typeof(bool))
        {
            if (bool.TryParse(text, out var b)) return b;
            if (text == "1" || text == "0") return text == "1";
        }
        if (type.IsEnum && Enum.TryParse(type, text, true, out var e)) return e;
        UnityEngine.Debug.LogWarning("SheetReader: can't read '" + text + "' as " + type.Name);
        return null;
    }

    // RFC 4180: fields split by commas, double-quoted fields may hold commas, line breaks and "".
    static List<List<string>> ParseCsv(string text)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var field = new StringBuilder();
        bool quoted = false, any = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch != '"') field.Append(ch);
                else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                else quoted = false;
            }
            else if (ch == '"') { quoted = true; any = true; }
            else if (ch == ',') { row.Add(field.ToString()); field.Clear(); any = true; }
            else if (ch == '\r' || ch == '\n')
            {
                if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                row.Add(field.ToString()); field.Clear();
                rows.Add(row); row = new List<string>(); any = false;
            }
            else { field.Append(ch); any = true; }
        }
        if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
        return rows;
    }
}
