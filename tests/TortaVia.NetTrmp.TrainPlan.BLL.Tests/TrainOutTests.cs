using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOut;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class TrainOutTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void CostsAndCoursesOfATraineeAreKeptAndSoftDeleted()
        {
            Guid emp = Guid.NewGuid();
            var cost = new M.TrainOutCost { TrainOutCostId = Guid.NewGuid(), TrainOutEmpInfoId = emp, Cost = 120.5m, AddTime = DateTime.Now };
            Assert.True(TrainOutCost.Add(C, cost));
            var course = new M.TrainOutCourse { TrainOutCourseId = Guid.NewGuid(), TrainOutEmpInfoId = emp, CourseName = "Safety", ClassHour = 8, AddTime = DateTime.Now };
            Assert.True(TrainOutCourse.Add(C, course));
            course.ClassHour = 6;
            Assert.True(TrainOutCourse.Update(C, course));

            Assert.Equal(120.5m, TrainOutCost.GetModel(C, cost.TrainOutCostId).Cost);
            Assert.Equal(6m, TrainOutCourse.Search<M.TrainOutCourse>(C, TrainOutEmpInfoId: emp, CourseName: "Saf%").Single().ClassHour);
            Assert.True(TrainOutCost.Delete(C, cost.TrainOutCostId));
            Assert.False(TrainOutCost.Exists(C, cost.TrainOutCostId));
            Assert.Empty(TrainOutCost.Search<M.TrainOutCost>(C, TrainOutEmpInfoId: emp, DelSign: 0));
        }

        [Fact]
        public void OutsideTrainingAndItsStudentsAreFoundByTrip()
        {
            Guid trip = Guid.NewGuid();
            Assert.True(Outsidetraining.Add(C, new M.Outsidetraining { ID = Guid.NewGuid(), TrainDays = 3, TrainHours = 24, ActualCost = 900, TotalCost = 1000, AddTime = DateTime.Now, TrainOutId = trip }));
            var student = new M.StudentInfo { ID = Guid.NewGuid(), HRCode = "H1", Name = "Wang", isContract = 1, TrainOutId = trip, AddTime = DateTime.Now };
            Assert.True(StudentInfo.Add(C, student));

            Assert.Equal(1000, Outsidetraining.Search<M.Outsidetraining>(C, TrainOutId: trip).Single().TotalCost);
            Assert.Equal("Wang", StudentInfo.Search<M.StudentInfo>(C, TrainOutId: trip, DelSign: 0).Single().Name);
            Assert.True(StudentInfo.Delete(C, student.ID));
            Assert.Empty(StudentInfo.Search<M.StudentInfo>(C, TrainOutId: trip, DelSign: 0));
        }
    }
}
