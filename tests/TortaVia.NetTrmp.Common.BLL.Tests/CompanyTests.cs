using TortaVia.NetTrmp.Common.BLL;
using Xunit;

namespace TortaVia.NetTrmp.Common.BLL.Tests
{
    public class CompanyTests
    {
        // Imports reject a person whose unit is outside the importer's management range:
        // the range covers its own unit and every unit below it, by the ID path.
        [Theory]
        [InlineData("01:03", "01:03", true)]
        [InlineData("01:03", "01:03:02", true)]
        [InlineData("01:03", "01:030", false)]
        [InlineData("01:03", "01", false)]
        [InlineData("01:03", "01:04:01", false)]
        [InlineData("", "01", false)]
        public void ManagementAuthority_CoversOwnUnitAndUnitsBelow(string range, string companyId, bool expected)
        {
            Assert.Equal(expected, Company.ManagementAuthority(range, companyId));
        }
    }
}
