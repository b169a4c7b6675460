using System;
using System.Collections;
using System.IO;
using System.Text;

namespace BRIRETO.ProtoSharp.Serialization
{
    /// <summary>
    /// Writes messages in a protocol-buffers-like encoding: each non-default [Tag] field as a key (tag, wire type) and
    /// its value, in tag order: integers, enums and bools as varints, DateTime and TimeSpan as zigzag varint
    /// milliseconds (DateTime since 1970), double/float fixed, strings, byte[] and nested messages length-delimited
    /// (a value of a field typed by an interface or abstract class led by its type id), List&lt;T&gt; as repeated fields.
    /// </summary>
    public class MessageWriter
    {
        private readonly Stream _stream;
        private readonly byte[] _buf = new byte[10];

        public MessageWriter(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>The fields of an item (no type id).</summary>
        public static byte[] Write<T>(T item)
        {
            var ms = new MemoryStream();
            Write(item, ms);
            return ms.ToArray();
        }

        public static void Write<T>(T item, Stream stream)
        {
            Serialize<T>.WriteFields(item, new MessageWriter(stream));
        }

        internal void WriteFields(object item)
        {
            if (item == null) return;
            foreach (var field in TypeModel.Get(item.GetType()).Fields)
            {
                var value = field.Field.GetValue(item);
                if (field.IsSkipped(value)) continue;
                if (field.ItemType != null)
                {
                    foreach (var element in (IList)value)
                        if (element != null) WriteValue(field.Tag, field.ItemType, element);
                }
                else
                    WriteValue(field.Tag, Nullable.GetUnderlyingType(field.Type) ?? field.Type, value);
            }
        }

        private void WriteValue(int tag, Type type, object value)
        {
            switch (value)
            {
                case string s:
                    WriteBytes(tag, Encoding.UTF8.GetBytes(s));
                    return;
                case byte[] bytes:
                    WriteBytes(tag, bytes);
                    return;
                case double d:
                    WriteKey(tag, WireType.Fixed64);
                    WriteRaw(BitConverter.GetBytes(d));
                    return;
                case float f:
                    WriteKey(tag, WireType.Fixed32);
                    WriteRaw(BitConverter.GetBytes(f));
                    return;
                case DateTime dt:
                    WriteKey(tag, WireType.Varint);
                    WriteVarint(ZigZag(UnixTime.From(dt)));
                    return;
                case TimeSpan ts:
                    WriteKey(tag, WireType.Varint);
                    WriteVarint(ZigZag(ts.Ticks / TimeSpan.TicksPerMillisecond));
                    return;
                case bool b:
                    WriteKey(tag, WireType.Varint);
                    WriteVarint(b ? 1UL : 0UL);
                    return;
                case ulong u:
                    WriteKey(tag, WireType.Varint);
                    WriteVarint(u);
                    return;
            }

            var valueType = value.GetType();
            if (valueType.IsPrimitive || valueType.IsEnum)
            {
                WriteKey(tag, WireType.Varint);
                var code = Type.GetTypeCode(valueType.IsEnum ? Enum.GetUnderlyingType(valueType) : valueType);
                WriteVarint(code == TypeCode.UInt64 ? Convert.ToUInt64(value) : unchecked((ulong)Convert.ToInt64(value)));
                return;
            }

            var ms = new MemoryStream();
            var nested = new MessageWriter(ms);
            if (TypeModel.IsPolymorphic(type))
                nested.WriteVarint((uint)(TypeModel.TypeId(valueType) ??
                                          throw new InvalidOperationException($"{valueType} has no MsgTypeTag for its {type.Name} field")));
            nested.WriteFields(value);
            WriteBytes(tag, ms.ToArray());
        }

        internal static ulong ZigZag(long n) => unchecked((ulong)((n << 1) ^ (n >> 63)));

        private void WriteKey(int tag, WireType wireType) => WriteVarint((ulong)(((uint)tag << 3) | (uint)wireType));

        private void WriteBytes(int tag, byte[] bytes)
        {
            WriteKey(tag, WireType.LengthDelimited);
            WriteVarint((ulong)bytes.Length);
            WriteRaw(bytes);
        }

        private void WriteRaw(byte[] bytes) => _stream.Write(bytes, 0, bytes.Length);

        internal void WriteVarint(ulong value)
        {
            var n = 0;
            while (value >= 0x80)
            {
                _buf[n++] = (byte)(value | 0x80);
                value >>= 7;
            }

            _buf[n++] = (byte)value;
            _stream.Write(_buf, 0, n);
        }
    }

    /// <summary>Writes the fields of an item (no type id).</summary>
    public static class Serialize<T>
    {
        public static void WriteFields(T item, MessageWriter writer) => writer.WriteFields(item);
    }

    /// <summary>Writes a top-level message: the TopMsgTypeTag id of its class, then its fields.</summary>
    public static class SerializeMsg<T>
    {
        public static byte[] Serialize(T item)
        {
            var type = item.GetType();
            var id = type.GetCustomAttributes(typeof(Tags.TopMsgTypeTagAttribute), false);
            if (id.Length == 0) throw new InvalidOperationException($"{type} has no TopMsgTypeTag");
            var ms = new MemoryStream();
            var writer = new MessageWriter(ms);
            writer.WriteVarint((uint)((Tags.TopMsgTypeTagAttribute)id[0]).ID);
            writer.WriteFields(item);
            return ms.ToArray();
        }
    }
}
