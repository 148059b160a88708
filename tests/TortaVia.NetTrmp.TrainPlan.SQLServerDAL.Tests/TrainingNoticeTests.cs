/*
 * Checks that the training notice search filters add time by year: a notice added on 1 June 2020
 * is found with 1 January 2020 as the filter value, which an exact date match would miss.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    [Collection("customer database")]
    public class TrainingNoticeTests
    {
        private const string C = CustomerDatabaseFixture.Customer;

        [Fact]
        public void AddTimeFilterUsesTheYearOfTheGivenDate()
        {
            ITrainingNotice dal = DataAccess.CreatDalInstace<ITrainingNotice>();
            var notice = new Model.ImplementProcess.TrainingNotice { TrainingNoticeId = Guid.NewGuid(), TrainingProgramId = Guid.NewGuid(), Company = "TNX", Creator = "u1", AddTime = new DateTime(2020, 6, 1) };
            Assert.True(dal.Add(C, notice));

            // The program id narrows the search to this notice, and the date goes in the add-time
            // place.
            var found = dal.Search<Model.ImplementProcess.TrainingNotice>(C, null, notice.TrainingProgramId, null, null, null, null, null, null, null, null, null, null, null, null, null, new DateTime(2020, 1, 1), null, null, null, null, null, null, null);
            Assert.Equal(notice.TrainingNoticeId, Assert.Single(found).TrainingNoticeId);
        }
    }
}
