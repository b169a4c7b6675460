using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BRIRETO.ProtoSharp.Serialization;
using BRIRETO.ProtoSharp.Tags;
using Xunit;

namespace BRIRETO.Tests.ApiMsgs
{
    public class MessageModelTests
    {
        // The serializer refuses a class whose fields share a tag: every message class must write.
        [Fact]
        public void EveryMessageClassSerializes()
        {
            var assemblies = new[] { typeof(BRIRETO.Api.Msgs.IMsg).Assembly, typeof(BRIRETO.Api.Msgs.Order.IOrderRequestMsg).Assembly,
                typeof(BRIRETO.Api.Msgs.Price.IPriceRequestMsg).Assembly, typeof(BRIRETO.Api.Msgs.Order.Admin.Sent.AcceptOrderMsg).Assembly };
            var failures = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters &&
                            t.GetFields(BindingFlags.Public | BindingFlags.Instance).Any(f => f.IsDefined(typeof(TagAttribute), true)))
                .Select(t =>
                {
                    try { MessageWriter.Write(FormatterServices.GetUninitializedObject(t)); return null; }
                    catch (Exception ex) { return t.Name + ": " + ex.Message; }
                })
                .Where(f => f != null).ToList();
            Assert.Empty(failures);
        }
    }
}
