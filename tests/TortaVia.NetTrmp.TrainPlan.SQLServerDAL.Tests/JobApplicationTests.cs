/*
 * Checks the ExtendData filter of the job application search. A given XML string finds the
 * application that stores it, and an empty string finds the one whose ExtendData was never set.
 * Company JAX limits both searches to the two rows added here.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    [Collection("customer database")]
    public class JobApplicationTests
    {
        private const string C = CustomerDatabaseFixture.Customer;

        [Fact]
        public void ExtendDataFilterFindsTheGivenDataAndBlankFindsNull()
        {
            IJobApplication dal = DataAccess.CreatDalInstace<IJobApplication>();
            var withData = new Model.Requirement.JobApplication { ID = Guid.NewGuid(), Company = "JAX", ExtendData = "<root><k>v</k></root>" };
            var without = new Model.Requirement.JobApplication { ID = Guid.NewGuid(), Company = "JAX" };
            Assert.True(dal.Add(C, withData));
            Assert.True(dal.Add(C, without));

            // The true just before the ExtendData argument is set in both searches. Only the
            // filter value changes between them.
            var found = dal.Search<Model.Requirement.JobApplication>(C, null, "JAX", null, false, null, false, null, false, null, false, null, false, null, null, true, withData.ExtendData, false, null, null, null, null);
            Assert.Equal(withData.ID, Assert.Single(found).ID);
            var blank = dal.Search<Model.Requirement.JobApplication>(C, null, "JAX", null, false, null, false, null, false, null, false, null, false, null, null, true, "", false, null, null, null, null);
            Assert.Equal(without.ID, Assert.Single(blank).ID);
        }
    }
}
