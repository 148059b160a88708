/*
 * Checks which extended properties customer 12 may use: one it created, one whose pipe-delimited
 * RelatedCustomers lists 12, and one whose RelatedCustomers is -1. A category filter keeps only
 * properties whose RelatedResource lists that category, and deleting a property removes it from
 * both Exists and the list.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using Xunit;

namespace TortaVia.NetTrmp.Common.SQLServerDAL.Tests
{
    [Collection("main database")]
    public class ExtendedPropertiesTests
    {
        private static Guid Add(ExtendedProperties dal, string name, int creator, string relatedCustomers, string resources)
        {
            var model = new Model.ExtendedProperties { PropertyId = Guid.NewGuid(), PropertyName = name, RelatedResource = resources, Creator = "admin", CreateTime = DateTime.Now, UpdateTime = DateTime.Now, CreateCustomer = creator, RelatedCustomers = relatedCustomers };
            Assert.True(dal.Add(model));
            return model.PropertyId;
        }

        [Fact]
        public void CustomersSeeTheirOwnAndSharedPropertiesUntilSoftDeleted()
        {
            var dal = new ExtendedProperties();
            Guid own = Add(dal, "a-own", 12, null, "|1|");
            Guid listed = Add(dal, "b-listed", 2, "|3|12|", "|5|");
            Guid everyone = Add(dal, "c-all", 5, "-1", "|5|");
            // Listing 112 does not admit customer 12, so d-other never appears in the results.
            Add(dal, "d-other", 2, "|3|112|", "|5|");

            var byName = new PageInfo { SortField1 = "PropertyName", SortType1 = Enums.SortType.DESC };
            Guid[] Available(int category) => dal.GetAvailableProperties(12, null, null, null, category, byName).AsEnumerable().Select(r => r.Field<Guid>("PropertyId")).ToArray();
            // Sorted by name descending gives c-all, b-listed, a-own; category 0 applies no
            // resource filter, since own lists only 1.
            Assert.Equal(new[] { everyone, listed, own }, Available(0));
            // Category 5 drops own, whose resources list only 1.
            Assert.Equal(new[] { everyone, listed }, Available(5));

            Assert.True(dal.Delete(listed));
            Assert.False(dal.Exists(listed));
            Assert.Equal(new[] { everyone }, Available(5));
        }
    }
}
