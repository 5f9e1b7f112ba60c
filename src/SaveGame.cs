using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Assets.Code
{
    /// <summary>
    /// A saved game: the map with everything that hangs off it, and the game's random state, so a loaded game
    /// draws on where the saved one stopped. It is written as JSON by the objects' own fields (every instance
    /// field, public or not; never properties), keeping references, cycles included, and each object's own
    /// type; objects come back without their constructors being run. Engine objects are not written: a field
    /// holding the world gets the loading world back, and other engine objects (sprites, views) come back
    /// empty, for the code that shows them to fetch them again.
    /// </summary>
    public class SaveGame
    {
        public Map map;
        public System.Random random;

        /// <summary>
        /// The graph is walked depth-first, as deep as its longest chain of references (links between locations,
        /// relations between people), so the walk runs on a thread with a stack that such a chain cannot exhaust.
        /// </summary>
        public static int stackSize = 1 << 29;

        public void write(string path, World world)
        {
            StringWriter text = new StringWriter();
            deep(delegate ()
            {
                serializer(world).Serialize(text, this, typeof(SaveGame));
            });
            File.WriteAllText(path, text.ToString());
        }

        /// <summary>
        /// Throws if the file is missing, damaged, or holds no game.
        /// </summary>
        public static SaveGame read(string path, World world)
        {
            string text = File.ReadAllText(path);
            SaveGame game = null;
            deep(delegate ()
            {
                game = (SaveGame)serializer(world).Deserialize(new StringReader(text), typeof(SaveGame));
            });
            if (game == null || game.map == null || game.random == null)
            {
                throw new InvalidDataException("The file holds no saved game.");
            }
            return game;
        }

        private static void deep(ThreadStart work)
        {
            Exception failure = null;
            Thread thread = new Thread(delegate ()
            {
                try
                {
                    work();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            }, stackSize);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw failure;
            }
        }

        private static JsonSerializer serializer(World world)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            settings.ContractResolver = new Fields();
            settings.PreserveReferencesHandling = PreserveReferencesHandling.All;
            settings.TypeNameHandling = TypeNameHandling.Auto;
            settings.DateParseHandling = DateParseHandling.None;
            settings.MaxDepth = null;
            EngineObjects engine = new EngineObjects();
            engine.world = world;
            settings.Converters.Add(engine);
            return JsonSerializer.Create(settings);
        }

        private class Fields : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                // A dictionary keyed by objects cannot write its keys as names: it is written as its list of pairs.
                if (objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                {
                    Type key = objectType.GetGenericArguments()[0];
                    if (!key.IsPrimitive && !key.IsEnum && key != typeof(string))
                    {
                        return CreateArrayContract(objectType);
                    }
                }
                return base.CreateContract(objectType);
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = delegate ()
                {
                    return RuntimeHelpers.GetUninitializedObject(objectType);
                };
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }

            /// <summary>
            /// An array cannot be read back through a reference, so each is written where it is held; the game
            /// shares none.
            /// </summary>
            protected override JsonArrayContract CreateArrayContract(Type objectType)
            {
                JsonArrayContract contract = base.CreateArrayContract(objectType);
                if (objectType.IsArray)
                {
                    contract.IsReference = false;
                }
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                return members;
            }

            /// <summary>
            /// A field that a subclass hides under the same name is named after the class that declares it.
            /// </summary>
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> properties = new List<JsonProperty>();
                HashSet<string> names = new HashSet<string>();
                foreach (MemberInfo member in GetSerializableMembers(type))
                {
                    JsonProperty property = CreateProperty(member, memberSerialization);
                    if (!names.Add(property.PropertyName))
                    {
                        property.PropertyName = member.DeclaringType.Name + "." + member.Name;
                    }
                    property.Readable = true;
                    property.Writable = true;
                    property.Ignored = false;
                    properties.Add(property);
                }
                return properties;
            }
        }

        private class EngineObjects : JsonConverter
        {
            public World world;

            public override bool CanConvert(Type objectType)
            {
                return typeof(UnityEngine.Object).IsAssignableFrom(objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteNull();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                reader.Skip();
                if (objectType == typeof(World))
                {
                    return world;
                }
                return null;
            }
        }
    }
}
