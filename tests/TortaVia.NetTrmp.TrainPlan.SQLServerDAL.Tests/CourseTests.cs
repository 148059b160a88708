/*
 * Checks that the course data access finds an external teacher's use records by the teacher's id.
 * It adds a teacher and a use that points to it, then expects one row. That row carries the use's
 * Id and the teacher's ClassHourStandard, so it combines data from both records.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanCost;
using TortaVia.NetTrmp.TrainPlan.IDAL.Teacher;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    [Collection("customer database")]
    public class CourseTests
    {
        private const string C = CustomerDatabaseFixture.Customer;

        [Fact]
        public void ExternalTeacherListIsFoundByTheExternalTeachersId()
        {
            var teacher = new Model.Teacher.Extemal { ExTeacherID = Guid.NewGuid(), RealName = "ext", ClassHourStandard = 150, YearInfo = 2024, MonthInfo = 1, CreateTime = DateTime.Today };
            Assert.True(DataAccess.CreatDalInstace<IExtemal>().Add(C, teacher));
            var use = new Model.PlanCost.ExTeacherUse { Id = Guid.NewGuid(), Year = 2024, ProjId = Guid.NewGuid(), TeacherId = teacher.ExTeacherID, TeacherName = "ext", CompanyId = "c1", CreateTime = DateTime.Today };
            Assert.True(DataAccess.CreatDalInstace<IExTeacherUse>().Add(C, use));

            DataTable dt = DataAccess.CreatDalInstace<ICourse>().GetExternalTeacherList(C, teacher.ExTeacherID, null);
            DataRow row = Assert.Single(dt.Rows.Cast<DataRow>());
            Assert.Equal(use.Id, (Guid)row["Id"]);
            Assert.Equal(150d, Convert.ToDouble(row["ClassHourStandard"]));
        }
    }
}
