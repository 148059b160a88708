/*
 * Tests the audit data layer against a real database that is built once from the service's
 * settings files and SQL scripts. The Lazy Db copies the settings, writes a connection file for
 * customer "demo", starts NetTrmpEnvironment on the copy and runs the scripts. The tests then
 * insert projects and steps through SqlHelper and read them back through the DAL instance the
 * factory creates.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Data;
using TortaVia.NetTrmp.Audit.DALFactory;
using TortaVia.NetTrmp.Audit.IDAL;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;
using Xunit;

namespace TortaVia.NetTrmp.Audit.DALFactory.Tests
{
    public class AuditTests
    {
        private const string Customer = "demo";
        /// <summary>
        /// Static and lazy, so the folder and database are built on first use and then shared by
        /// both tests.
        /// </summary>
        private static readonly Lazy<SqlHelper> Db = new Lazy<SqlHelper>(() =>
        {
            // The service's settings with customer "demo" on a fresh stand-in database built from Database/*.sql.
            string root = Path.Combine(Path.GetTempPath(), "TortaVia.Audit.DAL.Tests." + Guid.NewGuid().ToString("N"));
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"), "*", SearchOption.AllDirectories))
            {
                // Strips the Settings prefix so each file keeps its relative path under the new
                // root.
                string target = root + file.Substring(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings").Length);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // DS points at the temp root. Backslashes are doubled because the path sits inside a
            // JSON string.
            File.WriteAllText(Path.Combine(root, "connection", "Database", Customer + ".json"),
                "{ \"CustomerToken\": \"demo\", \"DS\": \"" + root.Replace("\\", "\\\\") + "\", \"UID\": \"c2E=\", \"PWD\": \"c2E=\", \"DATABASE\": \"NetTrmp_demo\" }");
            NetTrmpEnvironment.Start(new PlatformEnvironmentSetting { ConfigFloder = root });
            // The connection string comes from the settings just written, chosen by customer and
            // then by the module "Audit".
            string conn = NetTrmpEnvironment.Setting.Connection.Database[Customer].GetSettingByMoudle("Audit").GetConnectionString();
            DatabaseScripts.Run(conn);
            return new SqlHelper(conn);
        });

        /// <summary>The DAL setting (SQLServerDAL) picks the class: IDAL.IAudit → SQLServerDAL.Audit.</summary>
        [Fact]
        public void FactoryCreatesSqlServerDalFromSetting()
        {
            Assert.IsType<SQLServerDAL.Audit>(DataAccess.CreatDalInstace<IAudit>());
        }

        /// <summary>
        /// The to-audit list holds, per in-progress project (state 4/5), the auditors of its current step
        /// without a result yet; finished auditors, earlier steps and closed projects stay out.
        /// </summary>
        [Fact]
        public void ListsAuditorsStillToActOnCurrentStep()
        {
            // A fresh type id per run lets the query below pick out this test's rows even though
            // the database is shared.
            Guid open = Guid.NewGuid(), passed = Guid.NewGuid(), step = Guid.NewGuid(), earlier = Guid.NewGuid(), type = Guid.NewGuid();
            // Only e1 should be listed. e2 already has result 1, e3 is on an earlier step, and e4
            // belongs to a project in state 1.
            Project(open, "月度计划", 5, step, type);
            Project(passed, "年度计划", 1, step, type);
            Proc(open, step, "e1", null);
            Proc(open, step, "e2", 1);
            Proc(open, earlier, "e3", null);
            Proc(passed, step, "e4", null);

            DataTable list = DataAccess.CreatDalInstace<IAudit>().GetToAuditList(Customer);

            DataRow row = Assert.Single(list.AsEnumerable().Where(r => r.Field<Guid>("type_id") == type));
            Assert.Equal(("TrainPlan_PlanMonth", "e1", open, "月度计划", "C1", new DateTime(2024, 1, 2)),
                (row.Field<string>("table_name"), row.Field<string>("emp_id"), row.Field<Guid>("proj_id"), row.Field<string>("proj_name"),
                 row.Field<string>("company_id"), row.Field<DateTime>("add_date")));
        }

        private static void Project(Guid id, string name, int state, Guid step, Guid type) => Db.Value.ExecuteNonQuery(
            "INSERT INTO [Audit_Proj]([proj_id],[proj_name],[table_name],[type_id],[step_id],[company_id],[add_date],[audit_state]) VALUES (@id,@name,'TrainPlan_PlanMonth',@type,@step,'C1','2024-01-02',@state)",
            new[] { P("@id", id), P("@name", name), P("@type", type), P("@step", step), P("@state", state) });

        /// <summary>
        /// A null result is written as DBNull, so the step_result column stays NULL, which marks an
        /// auditor as not yet acted.
        /// </summary>
        private static void Proc(Guid proj, Guid step, string emp, int? result) => Db.Value.ExecuteNonQuery(
            "INSERT INTO [Audit_Proc]([proc_id],[proj_id],[step_id],[step_emp_id],[step_result]) VALUES (@id,@proj,@step,@emp,@result)",
            new[] { P("@id", Guid.NewGuid()), P("@proj", proj), P("@step", step), P("@emp", emp), P("@result", (object)result ?? DBNull.Value) });

        private static SqlParameter P(string name, object value) => new SqlParameter(name, value);
    }
}
