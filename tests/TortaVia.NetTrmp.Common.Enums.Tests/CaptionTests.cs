/*
 * Checks two caption helpers against their enums: the name GetResourceTypeName gives each
 * ResourceType value must equal that member's Description attribute, an undefined value must give
 * an empty string, and the keys of GetStudentAuthorizations must match the Authorization values in
 * the order Enum.GetValues returns them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using TortaVia.NetTrmp.Common.Enums;
using Xunit;

namespace TortaVia.NetTrmp.Common.Enums.Tests
{
    public class CaptionTests
    {
        [Fact]
        public void ResourceTypeNameMatchesItsDescriptionAndIsEmptyForUnknownValues()
        {
            foreach (Courseware.ResourceType type in Enum.GetValues(typeof(Courseware.ResourceType)))
            {
                // Single() makes the test throw unless each member carries exactly one Description
                // attribute.
                var description = (DescriptionAttribute)typeof(Courseware.ResourceType).GetField(type.ToString())
                    .GetCustomAttributes(typeof(DescriptionAttribute), false).Single();
                Assert.Equal(description.Description, Courseware.GetResourceTypeName((int)type));
            }
            Assert.Equal("", Courseware.GetResourceTypeName(99));
        }

        [Fact]
        public void StudentAuthorizationCaptionsAreKeyedByTheAuthorizationValues()
        {
            var values = Enum.GetValues(typeof(SimExam.Authorization)).Cast<int>();
            Assert.Equal(values, SimExam.GetStudentAuthorizations().Keys);
        }
    }
}
