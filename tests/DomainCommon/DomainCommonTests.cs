using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Common.Contracts;
using BRIRETO.Domain.Common.Structures;
using LanguageExt;
using Xunit;

namespace BRIRETO.Tests.DomainCommon
{
    public class DomainCommonTests
    {
        [Fact]
        public void ContractMonthCodesMapBothWays()
        {
            Assert.Equal(Option<char>.Some('F'), ContractMonth.NumberToCode(1));
            Assert.Equal(Option<char>.Some('Z'), ContractMonth.NumberToCode(12));
            Assert.True(ContractMonth.NumberToCode(13).IsNone);
            Assert.True(ContractMonth.NumberToCode(0).IsNone);
            for (var m = 1; m <= 12; m++)
                Assert.Equal(Option<int>.Some(m), ContractMonth.CodeToNumber(ContractMonth.Months[m - 1]));
            Assert.True(ContractMonth.CodeToNumber('I').IsNone);
            Assert.True(ContractMonth.CodeToNumber('A').IsNone);
            Assert.Equal("H5", ContractMonth.DateToExpirationMonth(new DateTime(2025, 3, 21)));
        }

        private static CommonLegDeclaration Leg(int qty, string monthYear, string suffix = "") =>
            new CommonLegDeclaration { Quantity = qty, MonthYear = monthYear, Suffix = suffix, ExpirationDate = new DateTime(2025, 3, 21) };

        [Fact]
        public void ComposedContractNames()
        {
            // legs in different months, opposite sides: the months go on the legs with their signs
            Assert.Equal("ES SP +H5,-M5",
                ComposeContractName.Compose("SP", "ES", DateTime.MinValue, new List<CommonLegDeclaration> { Leg(1, "H5"), Leg(-1, "M5") }));
            // one month, all bought once: the month joins the symbol, legs show their suffixes only
            Assert.Equal("ESH5 STD C4000,P4000",
                ComposeContractName.Compose("STD", "ES 1", DateTime.MinValue, new List<CommonLegDeclaration> { Leg(1, "H5", "C4000"), Leg(1, "H5", "P4000") }));
            // ratios other than one are written before each leg
            Assert.Equal("ESH5 RS +1 C4000,-2 C4100",
                ComposeContractName.Compose("RS", "ES", DateTime.MinValue, new List<CommonLegDeclaration> { Leg(1, "H5", "C4000"), Leg(-2, "H5", "C4100") }));

            Assert.Equal("P4000", ComposeContractName.ComposeSuffix(true, true, 4000, 0));
            Assert.Equal("C1.2345", ComposeContractName.ComposeSuffix(true, false, 1.2345, 1));
            Assert.Equal(string.Empty, ComposeContractName.ComposeSuffix(false, false, 1, 1));
        }

        public enum Left { A = 1, B = 2, C = 5 }
        public enum Right { C = 0, A = 7, B = 9, D = 10 }
        [Flags] public enum LeftFlags { None = 0, X = 1, Y = 2 }
        [Flags] public enum RightFlags { None = 0, Y = 4, X = 8 }

        [Fact]
        public void EnumMapMatchesValuesByName()
        {
            Assert.Equal(Right.A, EnumMap<Left, Right>.Map(Left.A));
            Assert.Equal(Right.C, EnumMap<Left, Right>.Map(Left.C));
            Assert.Equal(Left.B, EnumMap<Left, Right>.Map(Right.B));
            Assert.Equal(default(Left), EnumMap<Left, Right>.Map(Right.D));   // no such name on the left
            Assert.Equal(RightFlags.X | RightFlags.Y, EnumMap<LeftFlags, RightFlags>.Map(LeftFlags.X | LeftFlags.Y));
            Assert.Equal(LeftFlags.Y, EnumMap<LeftFlags, RightFlags>.Map(RightFlags.Y));
        }

        [Fact]
        public void TypedPriceTakesACommaAsTheDecimalPoint()
        {
            var us = CultureInfo.GetCultureInfo("en-US");
            var decimals = new PriceIntern(2, 0, 0.01, null);
            Assert.True(decimals.FromString("1,25", us));
            Assert.Equal(1.25, decimals.Value.Value, 6);
            // 1/3200ths with cents: "99,01 18" is 99.01 and 18/3200
            var fractional = new PriceIntern(-3200, 0, 1.0 / 3200, null);
            Assert.True(fractional.FromString("99,01 18", us));
            Assert.Equal(99.015625, fractional.Value.Value, 6);
        }
    }
}
