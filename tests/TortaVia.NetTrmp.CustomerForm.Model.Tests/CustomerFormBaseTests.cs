/*
 * Checks how a parsed form record keeps JSON fields that have no matching property: typed
 * properties are filled directly, other fields stay readable through GetValueByXmlNodeName, and
 * addOrUpdateNodeValue writes into that extended data, including nested values named by a dotted
 * path.
 */
using System.Collections.Generic;
using TortaVia.NetTrmp.CustomerForm.Model;
using Xunit;

namespace TortaVia.NetTrmp.CustomerForm.Model.Tests
{
    public class Form : CustomerFormBase
    {
        public string Name { get; set; }
    }

    public class CustomerFormBaseTests
    {
        [Fact]
        public void ParsedFormKeepsFieldsItHasNoPropertyFor()
        {
            var form = CustomerFormBase.Parse<Form>("{\"Name\":\"a\",\"Room\":\"101\",\"Tags\":[\"x\",\"y\"]}");

            Assert.Equal("a", form.Name);
            Assert.Equal("101", form.GetValueByXmlNodeName("Room"));
            // An array is read back as its items joined with a pipe; an absent field reads as an
            // empty string.
            Assert.Equal("x|y", form.GetValueByXmlNodeName("Tags"));
            Assert.Equal("", form.GetValueByXmlNodeName("Missing"));
        }

        [Fact]
        public void UpdatedValuesGoToTheExtendedDataAndTypedValuesWin()
        {
            var form = CustomerFormBase.Parse<Form>("{\"Name\":\"a\",\"Room\":\"101\"}");

            form.addOrUpdateNodeValue<Form>(new Dictionary<string, string> { ["Room"] = "202", ["Floor"] = "2", ["Name"] = "b" });

            Assert.Equal("202", form.GetValueByXmlNodeName("Room"));
            Assert.Equal("2", form.GetValueByXmlNodeName("Floor"));
            // Name has a typed property, so the value read is still a, not the b given in the
            // update.
            Assert.Equal("a", form.GetValueByXmlNodeName("Name"));

            // a key given as a path changes the nested value it names
            form = CustomerFormBase.Parse<Form>("{\"Desk\":{\"No\":\"1\"}}");
            form.addOrUpdateNodeValue<Form>(new Dictionary<string, string> { ["Desk.No"] = "7" });
            Assert.Equal("7", form.GetValueByXmlNodeName("Desk.No"));
        }
    }
}
