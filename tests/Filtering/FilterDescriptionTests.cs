using System.IO;
using System.Xml;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.FilterDescriptions;
using Xunit;

namespace BRIRETO.Tests.Filtering
{
    public class FilterDescriptionTests
    {
        public class Trade
        {
            public double Qty;
            public double Price;
        }

        static FilterDescriptionTests()
        {
            var provider = new FieldProvider<Trade>();
            provider.Add(new IFieldWrapper<Trade>[]
            {
                new FieldWrapper<Trade, double>("Qty", t => t.Qty),
                new FieldWrapper<Trade, double>("Price", t => t.Price),
            });
            FieldFactory.Instance.RegisterFieldProvider(provider);
        }

        private static FilterDescription<Trade> Read(string xml)
        {
            var description = new FilterDescription<Trade>();
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                reader.MoveToContent();
                description.ReadXml(reader);
            }
            return description;
        }

        [Fact]
        public void FilterReadFromXmlTestsItemsAndWritesBackTheSameConditions()
        {
            const string xml = "<filter name=\"big\" logic=\"Or\">" +
                               "<condition field=\"Qty\" op=\"Greater\" expression=\"10\" />" +
                               "<condition field=\"Price\" op=\"NotLess\" expression=\"Qty{Mult}2\" /></filter>";
            var description = Read(xml);
            Assert.Equal(2, description.Conditions.Count);
            var filter = description.CreateFilter();
            Assert.True(filter.Test(new Trade { Qty = 11, Price = 1 }));   // Qty > 10
            Assert.True(filter.Test(new Trade { Qty = 3, Price = 6 }));    // Price >= Qty * 2
            Assert.False(filter.Test(new Trade { Qty = 3, Price = 5.9 }));
            Assert.False(filter.Test(new Trade { Qty = 10, Price = 0 }));

            var written = new StringWriter();
            using (var writer = XmlWriter.Create(written, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("filter");
                description.WriteXml(writer);
                writer.WriteEndElement();
            }
            var again = Read(written.ToString());
            Assert.Equal(description, again);
            Assert.Equal("big", again.Name);
            Assert.Equal(description.LogicalOperation, again.LogicalOperation);
            Assert.Equal("Qty{Mult}2", again.Conditions[1].RightExpression);
        }

        [Fact]
        public void ConditionOnUnknownFieldOrOperationIsSkipped()
        {
            var description = Read("<filter><condition field=\"Nope\" op=\"Equal\" expression=\"1\" />" +
                                   "<condition field=\"Qty\" op=\"Bogus\" expression=\"1\" />" +
                                   "<condition field=\"Qty\" op=\"Equal\" expression=\"1\" /></filter>");
            Assert.Single(description.Conditions);
            Assert.True(description.CreateFilter().Test(new Trade { Qty = 1 }));
        }

        [Fact]
        public void GreaterDateConditionLeavesOutTheChosenDateItself()
        {
            var chosen = new System.DateTime(2024, 3, 15, 10, 0, 0);
            var condition = new DateTimeCondition<System.DateTime>(new FieldProvider<System.DateTime>(), new FieldWrapper<System.DateTime, System.DateTime>("Time", d => d))
            {
                Operation = Singleton<DateTimeCondition<System.DateTime>.Greater>.Instance,
                RightExpression = chosen.ToString(System.Globalization.CultureInfo.InvariantCulture),
            };
            var filter = condition.GetFilter();
            Assert.True(filter.Test(chosen.AddMinutes(1)));
            Assert.False(filter.Test(chosen));
        }
    }
}
