/*
 * Builds a map from message tag ID to type by scanning the exported types of each representative's
 * assembly, keeping those that are assignable to TBase and carry TopMsgTypeTagAttribute.
 * ToDictionary throws if two kept types share an ID, including the same type found twice through
 * two representatives from one assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRIRETO.ProtoSharp.Tags;
using LanguageExt;

namespace BRIRETO.Net
{
  public static class GetDeserializationTypeMap
  {
    public static Dictionary<int, Type> Get<TBase>(IEnumerable<Type> representatives)
    {
      return representatives.SelectMany(rep => rep.Assembly.GetExportedTypes())
        .Where(type => typeof(TBase).IsAssignableFrom(type))
        .Bind(type => Prelude.Optional(type.GetCustomAttribute<TopMsgTypeTagAttribute>())
          .Map(att => new KeyValuePair<int, Type>(att.ID, type)))
        .ToDictionary(pair => pair.Key, pair => pair.Value);
    }
  }
}
