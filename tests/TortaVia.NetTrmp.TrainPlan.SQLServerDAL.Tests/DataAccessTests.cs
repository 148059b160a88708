/*
 * Checks the data access factory and several search filters. DataAccessTests needs no database: by
 * reflection it asks the factory for a class for every public interface in the IDAL assembly.
 * SearchFilterTests uses the shared customer database. Each of its tests adds rows that differ in
 * one value, through the data classes or raw SQL, then asserts that a search returns exactly the
 * one row expected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    public class DataAccessTests
    {
        /// <summary>
        /// Every IDAL interface maps to a SQLServerDAL class: by name (IDAL → SQLServerDAL, drop the
        /// leading I), else the class in the DAL assembly that implements it.
        /// </summary>
        [Fact]
        public void EveryIdalInterfaceGetsItsSqlServerDalClass()
        {
            // GetMethod finds the generic factory method by name, and each interface then makes a
            // closed version of it.
            MethodInfo create = typeof(DataAccess).GetMethod(nameof(DataAccess.CreatDalInstace));
            var interfaces = typeof(IDAL.Plan.IPlanDetail).Assembly.GetTypes().Where(t => t.IsInterface && t.IsPublic).ToList();
            // This lower bound stops an empty type scan from letting the loop pass without
            // checking anything.
            Assert.True(interfaces.Count > 100);
            foreach (Type itf in interfaces)
            {
                object dal = create.MakeGenericMethod(itf).Invoke(null, null);
                Assert.True(dal != null, itf.FullName);
                // Whatever mapping rule applied, the class must come from the assembly that holds
                // DBConnection.
                Assert.Equal(typeof(DBConnection).Assembly, dal.GetType().Assembly);
            }
            Assert.IsType<Plan.PlanDetail>(DataAccess.CreatDalInstace<IDAL.Plan.IPlanDetail>());
            // CertApply is expected without the GQCertificate step of its interface's namespace,
            // so the name rule alone would not find it.
            Assert.IsType<Apply.CertApply>(DataAccess.CreatDalInstace<IDAL.GQCertificate.Apply.ICertApply>());
        }
    }

    [Collection("customer database")]
    public class SearchFilterTests
    {
        private const string C = CustomerDatabaseFixture.Customer;

        /// <summary>
        /// Writes rows straight through the customer's SqlHelper, for tables these tests fill
        /// without a data class.
        /// </summary>
        private static void Sql(string sql, params SqlParameter[] ps) => DBConnection.GetSqlHelper(C).ExecuteNonQuery(sql, ps);

        [Fact]
        public void FilledInCertificateListKeepsOnlyTheRequestedEntry()
        {
            ICertificatefillinInfo dal = DataAccess.CreatDalInstace<ICertificatefillinInfo>();
            Guid view = Guid.NewGuid();
            DateTime due = new DateTime(2030, 1, 1);
            Guid[] ids = { Guid.NewGuid(), Guid.NewGuid() };
            foreach (Guid id in ids)
                Assert.True(dal.Add(C, new Model.Apply.CertificateFillin_Info { FillinID = id, ViewFormId = view, EditFormId = view, DueDate = due, CreateTime = DateTime.Today }));

            // Both entries share the view form and the due date, so only the id argument separates
            // them. One row back shows the id filter is applied together with the others.
            DataTable dt = dal.GetList(C, ids[0], null, null, null, null, null, null, null, null, null, 0, null, null, due, null, null, null, null, null, view, null, null, null, null, null, null, null, null, null);
            Assert.Equal(ids[0], (Guid)Assert.Single(dt.Rows.Cast<DataRow>())["FillinID"]);
        }

        [Fact]
        public void StudentCompletionCountsOnlyUndeletedStudents()
        {
            var imp = new Model.TrainImplement.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), ResolveDetailId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), CompanyId = "SCQ", AuditState = 1, CreateTime = DateTime.Today };
            Assert.True(DataAccess.CreatDalInstace<ITrainImplement>().Add(C, imp));
            // One student has DelSign 0 and one has DelSign 1. A total of 1 shows the deleted
            // student isn't counted.
            for (int del = 0; del < 2; del++)
                Sql("insert into tdTraMS_TrainImpStudent(TrainStudentId,TrainImpId,Source,AddTime,DelSign) values (@id,@imp,0,@t,@del)",
                    new SqlParameter("@id", Guid.NewGuid()), new SqlParameter("@imp", imp.ImpId), new SqlParameter("@t", DateTime.Today), new SqlParameter("@del", del));

            DataRow row = Assert.Single(DataAccess.CreatDalInstace<IQuery>().GetStundentComplete(C, "SCQ", null, null).Rows.Cast<DataRow>());
            Assert.Equal(1, Convert.ToInt32(row["TotalStudent"]));
        }

        [Fact]
        public void PositionSearchNarrowsByType()
        {
            IGQPosition dal = DataAccess.CreatDalInstace<IGQPosition>();
            // Both positions belong to company GQT and differ only in Type, so only the type
            // filter can narrow the search to one.
            for (int type = 1; type <= 2; type++)
                Assert.True(dal.Add(C, new Model.GQCertificate.GQPosition { PositionId = Guid.NewGuid(), PositionName = "Operator " + type, Company = "GQT", CreateTime = DateTime.Today, Type = type }));

            var found = dal.Search<Model.GQCertificate.GQPosition>(C, null, null, null, null, null, null, null, null, null, false, "GQT", null, null, 2, null);
            Assert.Equal("Operator 2", Assert.Single(found).PositionName);
        }

        [Fact]
        public void ForecastSearchNarrowsByCertificateType()
        {
            var dal = DataAccess.CreatDalInstace<IDAL.Certificate.Prediction.IForecastName>();
            // Fresh Guids as types keep earlier rows out of the type filter.
            Guid[] types = { Guid.NewGuid(), Guid.NewGuid() };
            foreach (Guid type in types)
                Assert.True(dal.Add(C, new Model.Certificate.Prediction.ForecastName { ID = Guid.NewGuid(), Name = "Forecast " + type, Type = type, StartTme = DateTime.Today, EndTime = DateTime.Today, AddTime = DateTime.Today }));

            var found = dal.Search<Model.Certificate.Prediction.ForecastName>(C, null, null, null, types[1], null, null, null, null, null, null, null, null, null, null);
            Assert.Equal(types[1], Assert.Single(found).Type);
        }

        [Fact]
        public void SignUpWithSeveralQuotasIsListedOnce()
        {
            var apply = new Model.ImplementProcess.StuApply { ID = Guid.NewGuid(), ProjID = Guid.NewGuid(), Name = "Welding", AddTime = DateTime.Today };
            IStuApply dal = DataAccess.CreatDalInstace<IStuApply>();
            Assert.True(dal.Add(C, apply));
            // Both quota rows point at the same sign-up as their notice. A join against the quotas
            // would list the sign-up twice, and Assert.Single catches that.
            foreach (string unit in new[] { "SQ:1", "SQ:2" })
                Sql("insert into tdTraMS_TrainingNoticeQuota(NoticeQuotaId,TrainingNoticeId,Company,QuotaNum,AddTime,DelSign) values (@id,@notice,@unit,5,@t,0)",
                    new SqlParameter("@id", Guid.NewGuid()), new SqlParameter("@notice", apply.ID), new SqlParameter("@unit", unit), new SqlParameter("@t", DateTime.Today));

            var found = dal.Search<Model.ImplementProcess.StuApply>(C, null, apply.ProjID, null, false, null, false, null, false, null, null, null, false, null, null, null, false, null, null, null, null, false, null, false, null, null, false, null, null, null, null, null, null, null, null);
            Assert.Equal(apply.ID, Assert.Single(found).ID);
        }
    }
}
