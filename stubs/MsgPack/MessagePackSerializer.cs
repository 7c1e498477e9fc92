// Stand-in for MsgPack-CLI's MessagePackSerializer: PrepareType<T>(), and Get(Type) with
// PackSingleObject/UnpackSingleObject for the game's SerializerHelper (not MsgPack-CLI's code).
// The bytes are written and read by the MessagePack package's MessagePackWriter and
// MessagePackReader; this class only walks the objects. The form on the wire:
// - an object is an array whose positions are the [MessagePackMember(n)] numbers of its public
//   properties and fields (inherited ones too), of length max n + 1, a gap being nil; members
//   without the attribute are not sent;
// - List<T> and T[] are arrays, Dictionary<K, V> a map, an enum its underlying number, a DateTime
//   the Int64 of DateTime.ToBinary(), null nil.
// Unpacking makes objects with their parameterless constructor (of any access), skips positions
// past the known members, and leaves a member as constructed when its value is nil.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using MessagePack;
using MessagePack.Formatters;

namespace MsgPack.Serialization
{
    /// <summary>
    /// Packs and unpacks objects by reflection through the MessagePack package. Get binds a
    /// serializer to one type, and Options carry a resolver whose formatter, for every type, passes
    /// the writer or reader to the recursive Pack and Unpack. These handle primitives and enums
    /// first, then dictionaries, lists and arrays, and lay out any other object by Members. Both
    /// directions use the same Members table, so a member's array position is its attribute Id.
    /// </summary>
    public class MessagePackSerializer
    {
        private static readonly MessagePackSerializerOptions Options =
            new MessagePackSerializerOptions(new MemberResolver());

        private readonly Type _targetType;

        private MessagePackSerializer(Type targetType)
        {
            _targetType = targetType;
        }

        /// <summary>
        /// Nothing to prepare: types are walked by reflection when packed.
        /// </summary>
        public static void PrepareType<T>()
        {
        }

        public static MessagePackSerializer Get(Type targetType)
        {
            return new MessagePackSerializer(targetType);
        }

        public byte[] PackSingleObject(object objectTree)
        {
            return global::MessagePack.MessagePackSerializer.Serialize(_targetType, objectTree, Options);
        }

        public object UnpackSingleObject(byte[] buffer)
        {
            return global::MessagePack.MessagePackSerializer.Deserialize(_targetType, buffer, Options);
        }

        private class MemberResolver : IFormatterResolver
        {
            public IMessagePackFormatter<T> GetFormatter<T>()
            {
                return new MemberFormatter<T>();
            }
        }

        private class MemberFormatter<T> : IMessagePackFormatter<T>
        {
            public void Serialize(ref MessagePackWriter writer, T value, MessagePackSerializerOptions options)
            {
                Pack(ref writer, value);
            }

            public T Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
            {
                return (T)Unpack(ref reader, typeof(T));
            }
        }

        private static void Pack(ref MessagePackWriter writer, object value)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }
            Type type = value.GetType();
            // An enum is written as its underlying number here, whereas MsgPack-CLI by default
            // writes an enum by its name as a string, so bytes packed for enum members differ from
            // the library's.
            if (type.IsEnum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(type));
            }
            switch (Convert.GetTypeCode(value))
            {
                case TypeCode.Boolean:
                    writer.Write((bool)value);
                    return;
                case TypeCode.SByte:
                case TypeCode.Int16:
                case TypeCode.Int32:
                case TypeCode.Int64:
                    writer.Write(Convert.ToInt64(value));
                    return;
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    writer.Write(Convert.ToUInt64(value));
                    return;
                case TypeCode.Single:
                    writer.Write((float)value);
                    return;
                case TypeCode.Double:
                    writer.Write((double)value);
                    return;
                case TypeCode.String:
                    writer.Write((string)value);
                    return;
                case TypeCode.DateTime:
                    writer.Write(((DateTime)value).ToBinary());
                    return;
            }
            var dict = value as IDictionary;
            if (dict != null)
            {
                writer.WriteMapHeader(dict.Count);
                foreach (DictionaryEntry entry in dict)
                {
                    Pack(ref writer, entry.Key);
                    Pack(ref writer, entry.Value);
                }
                return;
            }
            var list = value as IList;
            if (list != null)
            {
                writer.WriteArrayHeader(list.Count);
                foreach (var item in list)
                {
                    Pack(ref writer, item);
                }
                return;
            }
            var members = Members(type);
            writer.WriteArrayHeader(members.Length);
            foreach (var member in members)
            {
                Pack(ref writer, member == null ? null : GetValue(member, value));
            }
        }

        private static object Unpack(ref MessagePackReader reader, Type type)
        {
            if (reader.TryReadNil())
            {
                return null;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, reader.ReadInt64());
            }
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return reader.ReadBoolean();
                case TypeCode.SByte:
                    return reader.ReadSByte();
                case TypeCode.Int16:
                    return reader.ReadInt16();
                case TypeCode.Int32:
                    return reader.ReadInt32();
                case TypeCode.Int64:
                    return reader.ReadInt64();
                case TypeCode.Byte:
                    return reader.ReadByte();
                case TypeCode.UInt16:
                    return reader.ReadUInt16();
                case TypeCode.UInt32:
                    return reader.ReadUInt32();
                case TypeCode.UInt64:
                    return reader.ReadUInt64();
                case TypeCode.Single:
                    return reader.ReadSingle();
                case TypeCode.Double:
                    return reader.ReadDouble();
                case TypeCode.String:
                    return reader.ReadString();
                case TypeCode.DateTime:
                    return DateTime.FromBinary(reader.ReadInt64());
            }
            if (type.IsArray)
            {
                var array = Array.CreateInstance(type.GetElementType(), reader.ReadArrayHeader());
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Unpack(ref reader, type.GetElementType()), i);
                }
                return array;
            }
            object obj = Activator.CreateInstance(type, true);
            var dict = obj as IDictionary;
            if (dict != null)
            {
                var args = type.GetGenericArguments();
                int count = reader.ReadMapHeader();
                for (int i = 0; i < count; i++)
                {
                    var key = Unpack(ref reader, args[0]);
                    dict[key] = Unpack(ref reader, args[1]);
                }
                return dict;
            }
            var list = obj as IList;
            if (list != null)
            {
                var itemType = type.GetGenericArguments()[0];
                int count = reader.ReadArrayHeader();
                for (int i = 0; i < count; i++)
                {
                    list.Add(Unpack(ref reader, itemType));
                }
                return list;
            }
            var members = Members(type);
            int length = reader.ReadArrayHeader();
            for (int i = 0; i < length; i++)
            {
                var member = i < members.Length ? members[i] : null;
                if (member == null)
                {
                    reader.Skip();
                    continue;
                }
                var field = member as FieldInfo;
                var value = Unpack(ref reader, field != null ? field.FieldType : ((PropertyInfo)member).PropertyType);
                if (value == null)
                {
                    continue;
                }
                if (field != null)
                {
                    field.SetValue(obj, value);
                }
                else
                {
                    ((PropertyInfo)member).SetValue(obj, value, null);
                }
            }
            return obj;
        }

        /// <summary>
        /// The marked public properties and fields of a type, each at its member number.
        /// </summary>
        private static MemberInfo[] Members(Type type)
        {
            var found = new List<MemberInfo>();
            found.AddRange(type.GetProperties(BindingFlags.Public | BindingFlags.Instance));
            found.AddRange(type.GetFields(BindingFlags.Public | BindingFlags.Instance));
            var members = new MemberInfo[0];
            foreach (var member in found)
            {
                var attr = (MessagePackMemberAttribute)Attribute.GetCustomAttribute(member, typeof(MessagePackMemberAttribute));
                if (attr == null)
                {
                    continue;
                }
                if (attr.Id >= members.Length)
                {
                    Array.Resize(ref members, attr.Id + 1);
                }
                members[attr.Id] = member;
            }
            return members;
        }

        private static object GetValue(MemberInfo member, object obj)
        {
            var field = member as FieldInfo;
            return field != null ? field.GetValue(obj) : ((PropertyInfo)member).GetValue(obj, null);
        }
    }
}
