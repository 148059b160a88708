using System;
using System.Linq;
using System.Reflection;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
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
            MethodInfo create = typeof(DataAccess).GetMethod(nameof(DataAccess.CreatDalInstace));
            var interfaces = typeof(IDAL.Plan.IPlanDetail).Assembly.GetTypes().Where(t => t.IsInterface && t.IsPublic).ToList();
            Assert.True(interfaces.Count > 100);
            foreach (Type itf in interfaces)
            {
                object dal = create.MakeGenericMethod(itf).Invoke(null, null);
                Assert.True(dal != null, itf.FullName);
                Assert.Equal(typeof(DBConnection).Assembly, dal.GetType().Assembly);
            }
            Assert.IsType<Plan.PlanDetail>(DataAccess.CreatDalInstace<IDAL.Plan.IPlanDetail>());
            Assert.IsType<Apply.CertApply>(DataAccess.CreatDalInstace<IDAL.GQCertificate.Apply.ICertApply>());
        }
    }
}
