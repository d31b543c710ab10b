// Replacement for Easy Save 3 (ES3): key/value pairs kept as JSON in the named file under
// Application.persistentDataPath. Load gives the default for a missing file or key.
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES3
{
    static string PathOf(string filePath) => Path.Combine(Application.persistentDataPath, filePath);

    static JsonObject Read(string path) =>
        File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject() : new JsonObject();

    public static void Save<T>(string key, T value, string filePath)
    {
        string path = PathOf(filePath);
        JsonObject data = Read(path);
        data[key] = JsonValue.Create(value);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        JsonObject data = Read(PathOf(filePath));
        return data.TryGetPropertyValue(key, out JsonNode node) && node != null ? node.GetValue<T>() : defaultValue;
    }
}
