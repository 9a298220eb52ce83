/*
 * Tests command-line switch parsing, the XML round trip of a class with a CData member, the string
 * values of enum members and the flattening of nested exceptions. RuleSettings exists only as the
 * type for the round trip.
 */
using System;
using BankFileParser.Enums;
using KonvToolbox;
using Xunit;

namespace KonvToolbox.Tests
{
    /// <summary>
    /// Public settable properties let the XML serializer write and read every member; Pattern is
    /// the member the CDATA check looks at.
    /// </summary>
    public class RuleSettings
    {
        public string Name { get; set; }
        public int Priority { get; set; }
        public CData Pattern { get; set; }
    }

    public class KonvToolboxTests
    {
        [Fact]
        public void Params_ReadsBothSwitchFormsIgnoringCase()
        {
            // Switches may start with "-" or "/", and the value is everything after the first "=",
            // so the connection string keeps its own "=" signs. An argument without a prefix is
            // not a switch.
            var pars = new Params(new[] { "-NoUI", "/connectionstring=Data Source=127.0.0.1;Initial Catalog=Drift", "plain", "-LogToFile" });

            Assert.True(pars.ValueExists("noui"));
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=Drift", pars.Value("ConnectionString"));
            Assert.True(pars.ValueExists("LogToFile"));
            // A switch without "=" exists but has an empty value, the same value that an absent
            // switch like dbid gives.
            Assert.Equal("", pars.Value("LogToFile"));
            Assert.False(pars.ValueExists("plain"));
            Assert.False(pars.ValueExists("dbid"));
            Assert.Equal("", pars.Value("dbid"));
        }

        [Fact]
        public void SerializerHelper_RoundTripKeepsCDataText()
        {
            // The pattern holds "<" and "&&", which would need escaping in XML if they were not
            // written as CDATA.
            var settings = new RuleSettings { Name = "Husleje", Priority = 3, Pattern = new CData("[Amount] < 0 && [Text] like '%<leje>%'") };

            var xml = settings.SaveToXmlString();
            var loaded = SerializerHelper.LoadXmlString<RuleSettings>(xml);

            Assert.Contains("<![CDATA[[Amount] < 0 && [Text] like '%<leje>%']]>", xml);
            Assert.Equal("Husleje", loaded.Name);
            Assert.Equal(3, loaded.Priority);
            Assert.Equal(settings.Pattern.Value, (string)loaded.Pattern);
            // An empty string loads as null instead of throwing.
            Assert.Null(SerializerHelper.LoadXmlString<RuleSettings>(""));
        }

        [Fact]
        public void StringEnum_GivesTheStringValueAlsoForAnotherNameOfAMember()
        {
            // Both enum members resolve to their own string value, and a null argument gives null.
            Assert.Equal("Nordea PSD2", StringEnum.GetStringValue(FileBankType.NordeaPsd2Fil));
            Assert.Equal("Internal account", StringEnum.GetStringValue(FileBankType.InternAccount));
            Assert.Null(StringEnum.GetStringValue(null));
        }

        [Fact]
        public void FlattenException_ListsEveryInnerExceptionOutermostFirst()
        {
            var exception = new InvalidOperationException("Fejl ved opstart", new ArgumentException("Forkert dbid", new Exception("Ingen forbindelse")));

            var text = exception.FlattenException();

            // Any missing message makes one of the comparisons fail, because IndexOf then returns
            // -1.
            var outer = text.IndexOf("Fejl ved opstart", StringComparison.Ordinal);
            var middle = text.IndexOf("Forkert dbid", StringComparison.Ordinal);
            var inner = text.IndexOf("Ingen forbindelse", StringComparison.Ordinal);
            Assert.True(outer >= 0 && outer < middle && middle < inner);
        }
    }
}
