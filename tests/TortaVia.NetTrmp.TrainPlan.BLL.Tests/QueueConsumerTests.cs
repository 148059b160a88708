/*
 * Feeds messages to the MiddlePort consumers of the implementation module over RabbitMQ and polls
 * the database until they take effect. MiddlePortHost is created in a second application domain,
 * so a MiddlePort environment with the BLL's modules starts there beside the test domain's own
 * environment; the constructor does this once per process through a static flag. Each test builds
 * an implementation with two terms and publishes a message on a direct exchange with route key
 * 602600. It then uses Until to re-read the record until the expected change shows or about 10
 * seconds pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Evaluation.Model.Satisfaction;
using TortaVia.NetTrmp.TrainPlan.BLL.Implement;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model.Implement;
using Change = TortaVia.NetTrmp.TrainPlan.Model.PlanCost.Message.ClassHourOrCostChange;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Starts the environment as a MiddlePort host does, with the BLL's modules, in its own application domain.
    /// </summary>
    public class MiddlePortHost : MarshalByRefObject
    {
        /// <summary>
        /// Runs inside the new domain. The settings are the configuration folder, and the BLL
        /// assembly is named so that its modules load.
        /// </summary>
        public void Start(string settings) => NetTrmpEnvironment.Start(new PlatformEnvironmentSetting
        {
            PlatformType = PlatformTypeEnum.MiddlePort,
            ConfigFloder = settings,
            AssemblyNameArray = new[] { "TortaVia.NetTrmp.TrainPlan.BLL" }
        });
    }

    /// <summary>
    /// The MiddlePort consumers of the implementation module (route key 602600), fed over RabbitMQ.
    /// </summary>
    [Collection("environment")]
    public class QueueConsumerTests
    {
        private const string C = EnvironmentFixture.Customer;
        /// <summary>
        /// Static, so the host is started only by the first instance of this class in the process.
        /// </summary>
        private static bool started;

        public QueueConsumerTests(EnvironmentFixture env)
        {
            if (started) return;
            // The new domain copies this domain's setup information, so it uses the same base
            // directory and configuration.
            var domain = AppDomain.CreateDomain("MiddlePort", null, AppDomain.CurrentDomain.SetupInformation);
            ((MiddlePortHost)domain.CreateInstanceAndUnwrap(typeof(MiddlePortHost).Assembly.FullName, typeof(MiddlePortHost).FullName)).Start(env.Root);
            started = true;
        }

        /// <summary>
        /// A direct exchange with route key 602600, the key the implementation consumers are fed
        /// on.
        /// </summary>
        private static void Publish<T>(string type, T message) => NetTrmpEnvironment.MessageQueue
            .CreatPublisher(new PublishSetting<T> { MessageTypeId = type, ExchangeType = ExchangeTypeEnum.Direct }).MessagePublish(message, "602600");

        /// <summary>
        /// Reads once, then up to 100 more times with a 100 ms pause after each read while done is
        /// false. It returns the last value even if done never held, so the caller's assert shows
        /// what was found.
        /// </summary>
        private static T Until<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            for (int i = 0; i < 100 && !done(value); i++, Thread.Sleep(100)) value = read();
            return value;
        }

        /// <summary>An implementation with two terms; term 1 has assessment on with its satisfaction table.</summary>
        private static (M.Info info, List<M.Period> periods) Implementation()
        {
            var info = new M.Info { ImpId = Guid.NewGuid(), PMID = Guid.NewGuid(), SatifyTableId = Guid.NewGuid(), CreateTime = DateTime.Now };
            Assert.True(Info.Add(C, info));
            // AssessSwitch = 2 - n gives term 1 the value 1 and term 2 the value 0. Both terms
            // share the implementation's satisfaction table.
            var periods = Enumerable.Range(1, 2).Select(n => new M.Period { PeriodId = Guid.NewGuid(), ImpId = info.ImpId, PeriodNum = n, AssessSwitch = 2 - n, SatifyTableId = info.SatifyTableId, CreateTime = DateTime.Now }).ToList();
            Assert.True(Period.SaveList(C, info.ImpId, periods));
            return (info, periods);
        }

        /// <summary>The customer's own unit, so that the consumer finds the customer through it.</summary>
        private static string CustomerCompany()
        {
            // Inserts the demo customer with unit MQ only if no such row exists, then reads the
            // unit back, so an existing unit wins.
            NetTrmp.Common.DBUtility.SqlHelper.ExecuteNonQuery("insert into Customer(CustomerToken,CustomerCompanyId) select 'demo','MQ' where not exists(select 1 from Customer where CustomerToken='demo')");
            return NetTrmp.Common.DBUtility.SqlHelper.ExecuteScalar("select CustomerCompanyId from Customer where CustomerToken='demo'").ToString();
        }

        [Fact]
        public void CourseChangeSetsThePlansAndEachTermsHoursAndCost()
        {
            var (info, _) = Implementation();
            // Term 1 gets 4 hours and 100, term 2 gets 6 hours and 200. The implementation should
            // total 4 + 6 = 10 hours and 100 + 200 + 30 book cost = 330.
            Publish(Change.MessageTypeId, new Change { CustomerToken = C, ProjId = info.ImpId, CourseData = new List<(int, decimal, decimal)> { (1, 4, 100), (2, 6, 200) }, BookCost = 30 });
            // The consumer works asynchronously, so the test waits for the hour total to reach 10.
            var saved = Until(() => Info.GetModel(C, info.ImpId), i => i.CountClassHour == 10);
            Assert.Equal((10m, 330m), (saved.CountClassHour, saved.Cost));
            Assert.Equal(new[] { (4m, 100m), (6m, 200m) }, Period.Search<M.Period>(C, ImpId: info.ImpId).OrderBy(p => p.PeriodNum).Select(p => (p.CountClassHour, p.Cost)));
        }

        [Fact]
        public void AnsweredSurveyMarksTheStudentAsAssessed()
        {
            var (info, periods) = Implementation();
            // The person belongs to the customer's unit, through which the consumer finds the
            // customer.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "mq01", Name = "mq01", Company = CustomerCompany(), RegTime = DateTime.Now });
            var student = new M.Student { StudentId = Guid.NewGuid(), ImpId = info.ImpId, PeriodId = periods[0].PeriodId, Username = "mq01", Creator = "mq01", CreateTime = DateTime.Now };
            Assert.True(Student.Add(C, student));
            // ProjID carries the term id and Proj2ID the implementation id, both as strings.
            Publish(UserSaveResultOkMessage.MessageTypeId, new UserSaveResultOkMessage { Username = "mq01", ProjID = periods[0].PeriodId.ToString(), Proj2ID = info.ImpId.ToString() });
            Assert.Equal(1, Until(() => Student.GetModel(C, student.StudentId).IsAssess, a => a == 1));
        }

        /// <summary>Per satisfaction type and teacher the score is the sum of SumScore / UserCount; a term without assessment keeps none.</summary>
        [Fact]
        public void SurveyResultIsSavedAsAverageScoresOfTheAssessedTerm()
        {
            var (info, periods) = Implementation();
            var type = Guid.NewGuid();
            // Two rows for the same type and teacher: 90/3 + 40/2 = 30 + 20 = 50.
            CalculateResultOkMessage Result(M.Period p) => new CalculateResultOkMessage
            {
                CompnyId = CustomerCompany(), ProjID = info.ImpId.ToString(), Proj2ID = p.PeriodId.ToString(), SatifyTableID = info.SatifyTableId,
                SumData = new List<SumData> { new SumData { SatifyTypeID = type, TeacherId = "t1", SumScore = 90, UserCount = 3 }, new SumData { SatifyTypeID = type, TeacherId = "t1", SumScore = 40, UserCount = 2 } }
            };
            // The term without assessment is published first, so the one score at the end shows
            // that it saved no row.
            Publish(CalculateResultOkMessage.MessageTypeId, Result(periods[1]));
            Publish(CalculateResultOkMessage.MessageTypeId, Result(periods[0]));
            // Waits until any score exists for the implementation.
            var scores = Until(() => AssessScore.Search<M.AssessScore>(C, ImpId: info.ImpId), s => s.Any());
            Assert.Equal((periods[0].PeriodId, "t1", type, 50m), scores.Select(s => (s.PeriodId, s.TeacherId, s.SatisfyTypeId, s.ResultScore)).Single());
        }
    }
}
