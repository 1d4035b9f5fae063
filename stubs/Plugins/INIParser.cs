// Stand-in for the INIParser plug-in: reads [section] and key=value text, handing on to
// ini-parser-netstandard.
using System.Globalization;
using IniParser.Model;
using IniParser.Parser;
using UnityEngine;

public class INIParser
{
    IniData data = new IniData();

    public void Open(TextAsset asset)
    {
        var parser = new IniDataParser();
        parser.Configuration.AllowDuplicateKeys = true;
        parser.Configuration.OverrideDuplicateKeys = true;
        data = parser.Parse(asset == null ? "" : asset.text);
    }

    public void Close() => data = new IniData();

    public bool IsSectionExists(string section) => data.Sections.ContainsSection(section);

    public bool IsKeyExists(string section, string key) => IsSectionExists(section) && data[section].ContainsKey(key);

    public string ReadValue(string section, string key, string defaultValue) =>
        IsKeyExists(section, key) ? data[section][key] : defaultValue;

    public int ReadValue(string section, string key, int defaultValue) =>
        int.TryParse(ReadValue(section, key, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;

    public double ReadValue(string section, string key, double defaultValue) =>
        double.TryParse(ReadValue(section, key, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : defaultValue;
}
