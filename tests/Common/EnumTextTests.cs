using System;
using System.ComponentModel;
using Common;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// The key rule of enum texts: prefix + member with EnumResourcePrefix, else the full type
    /// name with '.' and '+' as '_', then '_' + member; the member name where no text is found.
    /// The texts are in tests/Properties/Resources.resx (Tests.Properties.Resources).
    /// </summary>
    public class EnumTextTests
    {
        [EnumResourcePrefix("Pfx_", "Tests.Properties.Resources", "Tests.dll")]
        [TypeConverter(typeof(global::Common.ComponentModel.EnumConverter))]
        public enum Prefixed { Alpha, Missing }

        [TypeConverter(typeof(global::Common.ComponentModel.EnumConverter))]
        public enum Plain { Beta }

        [Theory]
        [InlineData(Prefixed.Alpha, "Alpha text")]
        [InlineData(Prefixed.Missing, "Missing")]
        [InlineData(Plain.Beta, "Beta text")]
        public void EnumConverterReadsTheTextUnderTheKeyTheRuleGives(Enum value, string text)
        {
            Assert.Equal(text, TypeDescriptor.GetConverter(value.GetType()).ConvertToString(value));
            Assert.Equal(text, EnumResourcePrefixAttribute.GetStrings(value.GetType())[value]);
        }
    }
}
