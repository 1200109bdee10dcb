// Stand-in for the Unity engine's serializer: Resources.Load reads an asset saved as JSON in the
// Resources folder beside the program, and JsonUtility reads JSON text. Both fill public and
// [SerializeField] fields by exact name, nested objects, arrays and enums (by number or name)
// included, and leave missing keys at their defaults.
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Null where there is no such asset.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? JsonSerializer.Deserialize<T>(File.ReadAllText(file), UnitySerializer.Options) : null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>Text that is not JSON of this shape gives the default (null).</summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, UnitySerializer.Options);
            }
            catch (JsonException)
            {
                return default;
            }
        }
    }

    static class UnitySerializer
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Converters = { new JsonStringEnumConverter() },
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AddSerializedPrivateFields } },
        };

        static void AddSerializedPrivateFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            foreach (var field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(SerializeField)))
                {
                    var property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                    property.Get = field.GetValue;
                    property.Set = field.SetValue;
                    info.Properties.Add(property);
                }
            }
        }
    }
}
