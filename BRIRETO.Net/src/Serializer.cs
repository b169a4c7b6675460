/*
 * Thin wrappers over the ProtoSharp MessageWriter, MessageReader and DeserializeMsg that turn
 * items into bytes and back.
 */
using System;
using System.IO;
using BRIRETO.ProtoSharp;
using BRIRETO.ProtoSharp.Serialization;

namespace BRIRETO.Net
{
  public static class Serializer
  {
    public static byte[] Serialize<T>(T item)
    {
      return MessageWriter.Write(item);
    }

    public static void Serialize<T>(T item, Stream buffer)
    {
      // Clears the stream first so that it holds only this item.
      buffer.SetLength(0);
      MessageWriter.Write(item, buffer);
    }

    private static readonly byte[] lenbuf = new byte[4];

    public static byte[] SerializeLen<T>(T item)
    {
      var ms = new MemoryStream(128);
      // Reserves four bytes, then overwrites them with the body length; e.g. a 10-byte body yields
      // a 14-byte array that starts with 10 as an Int32 in the platform's byte order.
      ms.Write(lenbuf, 0, 4);
      BRIRETO.ProtoSharp.Serialization.Serialize<T>.WriteFields(item, new MessageWriter(ms));
      ms.Seek(0, SeekOrigin.Begin);
      ms.Write(BitConverter.GetBytes(((int)ms.Length - 4)), 0, 4);
      return ms.ToArray();
    }


    public static T Deserialize<T>(byte[] message) where T : class
    {
      var tag = new MessageReader(false, message.Length, message);
      return DeserializeMsg.DeserializeField<T>(tag);
    }

    public static T Deserialize<T>(byte[] message, int len)
      where T : class
    {
      var tag = new MessageReader(false, len, message);
      return DeserializeMsg.DeserializeField<T>(tag);
    }
  }
}
