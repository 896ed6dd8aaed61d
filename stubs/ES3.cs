// Stand-in for the Easy Save 3 library: Save, Load and FileExists on its default file in
// Application.persistentDataPath, kept as JSON. Loading a missing key or file throws.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES3
{
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveFile.es3");

    public static bool FileExists() => File.Exists(FilePath);

    public static void Save<T>(string key, T value)
    {
        Dictionary<string, JsonElement> data = FileExists() ? Read() : new Dictionary<string, JsonElement>();
        data[key] = JsonSerializer.SerializeToElement(value);
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(data));
    }

    public static T Load<T>(string key)
    {
        if (!FileExists())
            throw new FileNotFoundException("File \"SaveFile.es3\" could not be found.", FilePath);
        if (!Read().TryGetValue(key, out JsonElement value))
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"SaveFile.es3\".");
        return value.Deserialize<T>();
    }

    static Dictionary<string, JsonElement> Read() =>
        JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath));
}
