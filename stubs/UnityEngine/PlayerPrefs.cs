// Stand-in for Unity's PlayerPrefs: typed key/value preferences kept in PlayerPrefs.json under
// Application.persistentDataPath. The file is read when first needed (again when the path
// changes) and written after every change. A value read as another type than it was saved with
// gives the default, as in Unity. A class, not a static one, since the game extends it.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";

        private static Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedPath;

        public static bool HasKey(string key)
        {
            return Values().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values().Remove(key))
            {
                Save();
            }
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Save();
        }

        /// <summary>
        /// Unity also has GetInt(key, defaultValue); this stub has only this form, so a missing key
        /// always gives 0.
        /// </summary>
        public static int GetInt(string key)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        /// <summary>
        /// Unity also has GetFloat(key, defaultValue); this stub has only this form, so a missing
        /// key always gives 0.
        /// </summary>
        public static float GetFloat(string key)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is float ? (float)v : 0f;
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object v;
            return Values().TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? string.Empty);
        }

        // Writes every preference to the file (each change already does).
        public static void Save()
        {
            string path = FilePath(Application.persistentDataPath);
            if (path == null)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    writer.WriteStartObject();
                    foreach (var pair in values)
                    {
                        writer.WriteStartObject(pair.Key);
                        if (pair.Value is int)
                        {
                            writer.WriteNumber("int", (int)pair.Value);
                        }
                        else if (pair.Value is float)
                        {
                            writer.WriteString("float", ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            writer.WriteString("string", (string)pair.Value);
                        }
                        writer.WriteEndObject();
                    }
                    writer.WriteEndObject();
                }
                File.WriteAllBytes(path, stream.ToArray());
            }
        }

        private static void Set(string key, object value)
        {
            Values()[key] = value;
            Save();
        }

        private static string FilePath(string folder)
        {
            return string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, FileName);
        }

        // The preferences of the current persistentDataPath, read from its file on a change of path.
        private static Dictionary<string, object> Values()
        {
            string folder = Application.persistentDataPath;
            if (folder != loadedPath)
            {
                loadedPath = folder;
                values = Load(FilePath(folder));
            }
            return values;
        }

        private static Dictionary<string, object> Load(string path)
        {
            var result = new Dictionary<string, object>();
            if (path == null || !File.Exists(path))
            {
                return result;
            }
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllBytes(path)))
            {
                foreach (JsonProperty entry in doc.RootElement.EnumerateObject())
                {
                    foreach (JsonProperty typed in entry.Value.EnumerateObject())
                    {
                        switch (typed.Name)
                        {
                            case "int":
                                result[entry.Name] = typed.Value.GetInt32();
                                break;
                            case "float":
                                result[entry.Name] = float.Parse(typed.Value.GetString(), CultureInfo.InvariantCulture);
                                break;
                            default:
                                result[entry.Name] = typed.Value.GetString();
                                break;
                        }
                    }
                }
            }
            return result;
        }
    }
}
