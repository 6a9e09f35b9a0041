// Stand-in for UnityEngine.Resources: the game's assets are JSON files under Resources/ beside
// the program (src/Resources, copied to the output), read into ScriptableObjects by their
// serialized field names. Sprites and audio clips are blank placeholders that have only a name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> _cache = new Dictionary<(Type, string), Object>();

        // The folder the assets are read from.
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");

        internal static void ClearCache() => _cache.Clear();

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type type)
        {
            if (_cache.TryGetValue((type, path), out var cached))
                return cached;
            Object asset;
            if (type == typeof(Sprite) || type == typeof(Texture))
                asset = Sprite.Placeholder(Path.GetFileName(path));
            else if (type == typeof(AudioClip))
                asset = AudioClip.Placeholder(Path.GetFileName(path));
            else
            {
                string file = Path.Combine(root, path + ".json");
                if (!File.Exists(file))
                    return null;
                using var doc = JsonDocument.Parse(File.ReadAllText(file));
                asset = (Object)Activator.CreateInstance(type, true);
                Populate(asset, doc.RootElement);
            }
            asset.name = Path.GetFileName(path);
            _cache[(type, path)] = asset;
            return asset;
        }

        // Sets the object's serialized fields from the JSON properties of the same names.
        internal static void Populate(object target, JsonElement json)
        {
            var type = target.GetType();
            var fields = typeof(Object).IsAssignableFrom(type)
                ? Serialization.SerializedFields(type)
                : type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            foreach (var f in fields)
                if (json.TryGetProperty(f.Name, out var value))
                    f.SetValue(target, Convert(value, f.FieldType));
        }

        static object Convert(JsonElement json, Type type)
        {
            if (json.ValueKind == JsonValueKind.Null)
                return null;
            if (type == typeof(string))
                return json.GetString();
            if (type.IsEnum)
                return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
            if (type == typeof(int))
                return json.GetInt32();
            if (type == typeof(float))
                return json.GetSingle();
            if (type == typeof(double))
                return json.GetDouble();
            if (type == typeof(long))
                return json.GetInt64();
            if (type == typeof(bool))
                return json.GetBoolean();
            if (typeof(Object).IsAssignableFrom(type))
                return Load(json.GetString(), type);
            if (type.IsArray)
            {
                var items = json.EnumerateArray().Select(e => Convert(e, type.GetElementType())).ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(items[i], i);
                return array;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var e in json.EnumerateArray())
                    list.Add(Convert(e, type.GetGenericArguments()[0]));
                return list;
            }
            var obj = Activator.CreateInstance(type, true);
            Populate(obj, json);
            return obj;
        }
    }
}
