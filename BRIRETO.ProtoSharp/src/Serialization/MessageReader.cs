using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BRIRETO.ProtoSharp.Serialization
{
    /// <summary>
    /// Reads what MessageWriter writes from the first len bytes of a buffer; a top-level buffer starts with its
    /// message's type id. Fields the class lacks are skipped; a zero key ends the message (decrypted frames are
    /// followed by zero bytes).
    /// </summary>
    public class MessageReader
    {
        private readonly byte[] _buf;
        private int _pos;
        private int _end;

        public MessageReader(bool topLevel, int len, byte[] buf)
        {
            if (len < 0 || len > buf.Length) throw new ArgumentOutOfRangeException(nameof(len));
            TopLevel = topLevel;
            _buf = buf;
            _end = len;
        }

        public bool TopLevel { get; }

        internal int ReadTypeId() => checked((int)ReadVarint());

        internal object ReadFields(object item)
        {
            var model = TypeModel.Get(item.GetType());
            Dictionary<TagField, IList> lists = null;
            while (_pos < _end)
            {
                var key = ReadVarint();
                if (key == 0) break;
                var wireType = (WireType)(key & 7);
                if (!model.ByTag.TryGetValue((int)(key >> 3), out var field))
                {
                    Skip(wireType);
                    continue;
                }

                if (field.ItemType == null)
                {
                    field.Field.SetValue(item, ReadValue(Nullable.GetUnderlyingType(field.Type) ?? field.Type, wireType));
                    continue;
                }

                lists = lists ?? new Dictionary<TagField, IList>();
                if (!lists.TryGetValue(field, out var list))
                {
                    lists.Add(field, list = (IList)Activator.CreateInstance(field.Type));
                    field.Field.SetValue(item, list);
                }

                list.Add(ReadValue(field.ItemType, wireType));
            }

            return item;
        }

        private object ReadValue(Type type, WireType wireType)
        {
            if (type == typeof(string))
            {
                var len = ReadBlock(out var start);
                return Encoding.UTF8.GetString(_buf, start, len);
            }

            if (type == typeof(byte[]))
            {
                var len = ReadBlock(out var start);
                var bytes = new byte[len];
                Buffer.BlockCopy(_buf, start, bytes, 0, len);
                return bytes;
            }

            if (type == typeof(double)) return BitConverter.ToDouble(Take(8), _pos - 8);
            if (type == typeof(float)) return BitConverter.ToSingle(Take(4), _pos - 4);
            if (type == typeof(DateTime))
                return DateTime.SpecifyKind(UnixTime.ToDateTime(UnZigZag(ReadVarint())), DateTimeKind.Utc);
            if (type == typeof(TimeSpan)) return TimeSpan.FromTicks(UnZigZag(ReadVarint()) * TimeSpan.TicksPerMillisecond);
            if (type == typeof(bool)) return ReadVarint() != 0;
            if (type.IsPrimitive || type.IsEnum)
            {
                var raw = ReadVarint();
                var underlying = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
                var value = Type.GetTypeCode(underlying) == TypeCode.UInt64
                    ? raw
                    : Convert.ChangeType(unchecked((long)raw), underlying);
                return type.IsEnum ? Enum.ToObject(type, value) : value;
            }

            var blockLen = ReadBlock(out var blockStart);
            var end = _end;
            _pos = blockStart;
            _end = blockStart + blockLen;
            var item = TypeModel.Get(TypeModel.IsPolymorphic(type) ? TypeModel.Implementation(type, ReadTypeId()) : type).Create();
            ReadFields(item);
            _pos = _end;
            _end = end;
            return item;
        }

        internal static long UnZigZag(ulong n) => unchecked((long)(n >> 1) ^ -(long)(n & 1));

        /// <summary>Reads a length prefix and moves past the block; returns its length, start = its first byte.</summary>
        private int ReadBlock(out int start)
        {
            var len = checked((int)ReadVarint());
            start = _pos;
            Take(len);
            return len;
        }

        private byte[] Take(int count)
        {
            if (count < 0 || _end - _pos < count) throw new EndOfStreamException("Message truncated");
            _pos += count;
            return _buf;
        }

        private void Skip(WireType wireType)
        {
            switch (wireType)
            {
                case WireType.Varint:
                    ReadVarint();
                    break;
                case WireType.Fixed64:
                    Take(8);
                    break;
                case WireType.LengthDelimited:
                    ReadBlock(out _);
                    break;
                case WireType.Fixed32:
                    Take(4);
                    break;
                default:
                    throw new InvalidDataException($"Unknown wire type {wireType}");
            }
        }

        internal ulong ReadVarint()
        {
            ulong value = 0;
            for (var shift = 0; shift < 64; shift += 7)
            {
                if (_pos >= _end) throw new EndOfStreamException("Message truncated");
                var b = _buf[_pos++];
                value |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80) return value;
            }

            throw new InvalidDataException("Malformed varint");
        }
    }

    public static class DeserializeMsg
    {
        /// <summary>Reads the fields of a T (written by MessageWriter.Write or Serialize&lt;T&gt;).</summary>
        public static T DeserializeField<T>(MessageReader reader) =>
            (T)reader.ReadFields(TypeModel.Get(typeof(T)).Create());

        /// <summary>Reads a top-level message (written by SerializeMsg): its type id, mapped to a class by getType, then its fields.</summary>
        public static T DeserializeTopMsg<T>(Func<int, Type> getType, MessageReader reader) =>
            (T)reader.ReadFields(TypeModel.Get(getType(reader.ReadTypeId())).Create());
    }
}
