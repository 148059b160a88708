/*
 * Checks that an audit result published on the message queue is written into a project's
 * AuditState column when a second InPlant environment consumes it, and that setting the result of
 * a project with no row reports failure. The main test inserts a row with state 0 and registers
 * the AuditSetProjState consumer. It then starts InPlantHost in a new application domain,
 * publishes the message on a topic exchange and polls the table until the state changes.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Starts the environment as an InPlant host does, with the BLL's modules, in its own application domain.
    /// </summary>
    public class InPlantHost : MarshalByRefObject
    {
        /// <summary>
        /// This runs inside the second application domain because the class derives from
        /// MarshalByRefObject and is created there through CreateInstanceAndUnwrap. settings is
        /// passed on as ConfigFloder, and only the BLL assembly is listed for loading.
        /// </summary>
        public void Start(string settings) => NetTrmpEnvironment.Start(new PlatformEnvironmentSetting
        {
            PlatformType = PlatformTypeEnum.InPlant,
            ConfigFloder = settings,
            AssemblyNameArray = new[] { "TortaVia.NetTrmp.TrainPlan.BLL" }
        });
    }

    [Collection("environment")]
    public class AuditSetProjStateTests
    {
        private const string C = EnvironmentFixture.Customer;
        private readonly EnvironmentFixture env;

        public AuditSetProjStateTests(EnvironmentFixture env) { this.env = env; }

        private static object State(Guid id) => DBConnection.GetSqlHelper(C).ExecuteScalar(
            "select AuditState from tdTraMS_YearResolveDetail where ResolveDetailId=@id", new[] { new SqlParameter("@id", id) });

        [Fact]
        public void AuditMessageOnTheQueueSetsTheProjectsStateOnAnInPlantHost()
        {
            var id = Guid.NewGuid();
            // The same id fills every Guid column, so the row needs no other records. AuditState
            // starts at 0, which is the value the polling loop waits to leave.
            DBConnection.GetSqlHelper(C).ExecuteNonQuery("insert into tdTraMS_YearResolveDetail(ResolveDetailId,PlanResolveId,AddTime,DelSign,AuditState,ViewFormId,EditFormId) values (@id,@id,getdate(),0,0,@id,@id)",
                new[] { new SqlParameter("@id", id) });
            var message = new AuditMessage { CstomerToken = C, TableName = "tdTraMS_YearResolveDetail", KeyColumnName = "ResolveDetailId", ProjId = id, AuditStateColumnName = "AuditState", Result = (int)Constants.StepResult.Audit };

            // The fixture's APP server host does not register the consumer.
            new AuditSetProjState().OnApplicationInit();
            // Its own host: an InPlant environment (static per application domain) that runs the BLL's modules.
            var domain = AppDomain.CreateDomain("InPlant", null, AppDomain.CurrentDomain.SetupInformation);
            ((InPlantHost)domain.CreateInstanceAndUnwrap(typeof(InPlantHost).Assembly.FullName, typeof(InPlantHost).FullName)).Start(env.Root);

            NetTrmpEnvironment.MessageQueue.CreatPublisher(new PublishSetting<AuditMessage> { MessageTypeId = AuditMessage.MessageTypeId, ExchangeType = ExchangeTypeEnum.Topic })
                .MessagePublish(message, "trainplan.yearresolve");
            // The consumer in the other domain handles the message asynchronously. The loop polls
            // every 100 ms for at most 100 tries, about ten seconds, and stops as soon as the
            // state is no longer 0.
            for (int i = 0; i < 100 && Convert.ToInt32(State(id)) == 0; i++) Thread.Sleep(100);
            // After the message with Result StepResult.Audit is handled, the stored value must be
            // 4.
            Assert.Equal(4, Convert.ToInt32(State(id)));
        }

        [Fact]
        public void UnknownProjectIsNotSet()
        {
            // A fresh Guid matches no row, so SetProjAuditResult returns false.
            Assert.False(Utility.SetProjAuditResult(C, "tdTraMS_YearResolveDetail", "ResolveDetailId", Guid.NewGuid(), "AuditState", 1));
        }
    }
}
