// Stand-in for the game's server: the type tables it sends on login, read from typedata.json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Proto.GameModel;

namespace GameServer
{
    /// <summary>
    /// typedata.json is one object shaped like TypeGroupData: each key a property name, each row an
    /// object whose keys are the message's property names. Enums are written by name or number.
    /// </summary>
    public class TypeData
    {
        public TypeGroupData Group { get; private set; }
        /// <summary>The version a client holds once it has cached these tables: MD5 of them compressed, as it saves them.</summary>
        public string Version { get; private set; }

        public static TypeData Load(string file)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
            using (var ms = new MemoryStream())
            {
                var group = (TypeGroupData)Fill(new TypeGroupData(), doc.RootElement);
                group.WriteTo(ms);
                return new TypeData { Group = group, Version = CryptoHelp.MD5(ms.ToArray().Compress()) };
            }
        }

        /// <summary>
        /// Sets properties by name through their setters, so each one is marked for WriteTo; lists
        /// are filled through their getters.
        /// </summary>
        static object Fill(object target, JsonElement e)
        {
            foreach (var p in e.EnumerateObject())
            {
                var prop = target.GetType().GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (prop == null)
                    throw new InvalidDataException(target.GetType().Name + " has no " + p.Name);
                if (typeof(IList).IsAssignableFrom(prop.PropertyType))
                {
                    var list = (IList)prop.GetValue(target);
                    var itemType = prop.PropertyType.GetGenericArguments()[0];
                    foreach (var item in p.Value.EnumerateArray())
                        list.Add(Value(itemType, item));
                }
                else
                    prop.SetValue(target, Value(prop.PropertyType, p.Value));
            }
            return target;
        }

        static object Value(Type t, JsonElement e)
        {
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString()) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            return Fill(Activator.CreateInstance(t), e);
        }

        public SceneTypeData Scene(long id) { return Group.SceneTypes.FirstOrDefault(x => x.Id == id); }
        public AvatarTypeData Avatar(long id) { return Group.AvatarTypes.FirstOrDefault(x => x.Id == id); }
        public RoleTypeData Role(long id) { return Group.RoleTypes.FirstOrDefault(x => x.Id == id); }
        public EquipTypeData Equip(long id) { return Group.EquipTypes.FirstOrDefault(x => x.Id == id); }
        public ItemTypeData Item(long id) { return Group.ItemTypes.FirstOrDefault(x => x.Id == id); }
        public SceneObjectTypeData SceneObject(long id) { return Group.SceneObjectTypes.FirstOrDefault(x => x.Id == id); }
        public ShopItemTypeData ShopItem(long id) { return Group.ShopItemTypes.FirstOrDefault(x => x.Id == id); }
        public SyntheticTypeData Synthetic(long id) { return Group.SyntheticTypes.FirstOrDefault(x => x.Id == id); }
        public SkillTypeData Skill(long id) { return Group.SkillTypes.FirstOrDefault(x => x.Id == id); }
        public MissionTypeData Mission(long id) { return Group.MissionTypes.FirstOrDefault(x => x.Id == id); }

        /// <summary>
        /// The JSON objects in an item's or scene object's FunctionStrings, with the ClassName asked for.
        /// </summary>
        public static JsonElement? Function(List<string> functions, string className)
        {
            foreach (var s in functions)
            {
                var e = JsonDocument.Parse(s).RootElement;
                if (e.TryGetProperty("ClassName", out var c) && c.GetString() == className)
                    return e;
            }
            return null;
        }
    }
}
