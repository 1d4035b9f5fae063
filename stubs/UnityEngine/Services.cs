// Stand-in for Unity's services: Analytics (UnityEngine.Analytics), Purchasing
// (UnityEngine.Purchasing), the ad SDK (UnityEngine.Advertisements), sprite atlases
// (UnityEngine.U2D) and JsonUtility, which hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        /// <summary>Prints "analytics event key=value ..."; nothing leaves the machine.</summary>
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Engine.Print("analytics " + customEventName + Format(eventData));
            return AnalyticsResult.Ok;
        }

        internal static string Format(IDictionary<string, object> data) =>
            data == null ? "" : string.Concat(data.Select(p => " " + p.Key + "=" + p.Value));
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable = 0, NonConsumable = 1, Subscription = 2 }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>Prints "ad placement"; no ad network is reached.</summary>
        public static void Show(string placementId) => Engine.Print("ad " + placementId);
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        readonly List<Sprite> sprites;
        public SpriteAtlas(params Sprite[] sprites) { this.sprites = sprites.ToList(); }
        /// <summary>
        /// Returns the stored sprite itself, or null for an unknown name. Unity's `GetSprite`
        /// returns a new clone of the sprite on each call.
        /// </summary>
        public Sprite GetSprite(string name) => sprites.FirstOrDefault(s => s.name == name);
    }
}

namespace UnityEngine
{
    /// <summary>Writes and reads public and [SerializeField] fields only, making objects without their constructors.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var fields = new List<MemberInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !typeof(Object).IsAssignableFrom(f.FieldType)));
                return fields;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                var c = base.CreateObjectContract(type);
                c.OverrideCreator = null;
                c.CreatorParameters.Clear();
                c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                c.DefaultCreatorNonPublic = false;
                return c;
            }
        }

        /// <summary>
        /// Newtonsoft still uses its own collection contracts, so a `Dictionary` field is written
        /// and read here. Unity's `JsonUtility` leaves dictionaries out.
        /// </summary>
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }
}
