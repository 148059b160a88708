/*
 * Checks that each business class's OnAuditCompleted callback publishes a message onto the
 * exchange named by its model's MessageTypeId. Each test first subscribes a temporary topic queue
 * through Listen, so the subscription exists before anything is published. It then inserts records
 * for customer C, fires two audit callbacks back to back with the demo company, and polls the
 * collected messages for one carrying each record's id. Pairing two classes on one exchange shows
 * that a later approval still publishes after an earlier one in the same process.
 */
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.Apprentice;
using TortaVia.NetTrmp.TrainPlan.BLL.Plan;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew;
using Xunit;
using M = TortaVia.NetTrmp.TrainPlan.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Approvals of different business classes that publish on one exchange, run one after the other
    /// in one process as a web host runs them; each message is read off the queue.
    /// </summary>
    [Collection("environment")]
    public class PublisherTests
    {
        /// <summary>
        /// Customer token under which every record is inserted; the audit callbacks receive the
        /// company instead.
        /// </summary>
        private const string C = EnvironmentFixture.Customer;
        /// <summary>The company whose customer is "demo" (the audit callbacks find the customer by company).</summary>
        private readonly string company;

        public PublisherTests()
        {
            // xUnit builds a new instance for each fact, so the demo company is resolved once per
            // test.
            company = EnvironmentFixture.DemoCompany();
        }

        /// <summary>Subscribes a temporary queue to every key of a topic exchange; the call returned waits for the message whose field holds the id.</summary>
        private static Func<string, Guid, JObject> Listen(string exchange)
        {
            // The consumer's callback fills this queue on its own thread while the polling
            // function reads it, hence a concurrent collection.
            var got = new ConcurrentQueue<JObject>();
            // RouteKey "#" on a topic exchange matches every routing key, so the test sees the
            // message whatever key the publisher chose. The action keeps every message and returns
            // true for each one.
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<JObject>
            {
                TempCustomer = true, RouteKey = "#", ExchangeType = ExchangeTypeEnum.Topic, MessageTypeId = exchange,
                Action = (key, m) => { got.Enqueue(m); return true; }
            });
            // The returned function checks up to 100 times with a 100 ms sleep after each miss, so
            // it gives up with null after about 10 seconds. A message lacking the field casts to a
            // null Guid? and never matches.
            return (field, id) =>
            {
                for (int i = 0; i < 100; i++, Thread.Sleep(100))
                    if (got.Any(m => (Guid?)m[field] == id)) return got.First(m => (Guid?)m[field] == id);
                return null;
            };
        }

        /// <summary>
        /// Minimal plan detail with fresh ids, used by the tests that need a detail to hang a
        /// modification or a clear on.
        /// </summary>
        private static M.Plan.PlanDetail Detail() => new M.Plan.PlanDetail { PlanDetailId = Guid.NewGuid(), PlanId = Guid.NewGuid(), YearInfo = 2039, ClassName = "pub", PlanType = 2, AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid(), ExtendData = "<root/>" };

        [Fact]
        public void AppraisalIsPublishedAfterAnAgreementApproval()
        {
            // Subscribed before any record or approval so no published message can be missed.
            var message = Listen(M.Apprentice.ApplicationInfo.MessageTypeId);
            var agreement = new M.Apprentice.ApplicationInfo { ApplicationID = Guid.NewGuid(), RelationType = 1, Periods = 1, AuditState = 1, TimeStart = DateTime.Today, TimeEnd = DateTime.Today, AddTime = DateTime.Now };
            Assert.True(ApplicationInfo.Add(C, agreement));
            // The appraisal's ApplicationID is a fresh id, unrelated to the agreement inserted
            // above.
            var appraise = new M.Apprentice.Appraise { AppraiseID = Guid.NewGuid(), ApplicationID = Guid.NewGuid(), AuditState = 1, AddTime = DateTime.Now };
            Assert.True(Appraise.Add(C, appraise));

            // Both approvals run in this thread before any message is awaited, so the two
            // publishes happen one after the other as they would in a web host.
            new ApplicationInfo().OnAuditCompleted(agreement.ApplicationID, Guid.Empty, company);
            new Appraise().OnAuditCompleted(appraise.AppraiseID, Guid.Empty, company);

            // Each lookup matches on the id field of the model that was approved and waits up to
            // about 10 seconds.
            Assert.NotNull(message("ApplicationID", agreement.ApplicationID));
            Assert.NotNull(message("AppraiseID", appraise.AppraiseID));
        }

        [Fact]
        public void TripResultIsPublishedAfterATripApproval()
        {
            var message = Listen(M.TrainOutNew.TrainOutNew.MessageTypeId);
            var trip = new M.TrainOutNew.TrainOutNew { TrainOutId = Guid.NewGuid(), Username = "pubout", CompanyId = "PUB", BeginTime = DateTime.Today, EndTime = DateTime.Today, AuditState = 1, PAuditState = 1, TrainSummary = Guid.NewGuid(), AddTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainOutNew.TrainOutNew.Add(C, trip));
            var result = new M.TrainOutNew.TrainOutResultNew { TrainOutResultId = Guid.NewGuid(), TrainOutId = Guid.NewGuid(), AuditState = 1, AddTime = DateTime.Now, EndTime = DateTime.Today, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainOutResultNew.Add(C, result));

            new TrainOutNew.TrainOutNew().OnAuditCompleted(trip.TrainSummary.Value, Guid.Empty, company); // the summary's approval
            new TrainOutResultNew().OnAuditCompleted(result.TrainOutResultId, Guid.Empty, company);

            // The message is matched by the trip's own TrainOutId, although the approval was
            // called with the TrainSummary id.
            Assert.NotNull(message("TrainOutId", trip.TrainOutId));
            Assert.NotNull(message("TrainOutResultId", result.TrainOutResultId));
        }

        [Fact]
        public void AdjustmentIsPublishedAfterAYearPlanApproval()
        {
            // Two subscriptions, one per exchange, so the assertions can tell on which exchange
            // each message arrived.
            var message = Listen(M.Plan.PlanId.MessageTypeId);
            var change = Listen(M.Plan.PlanModify.MessageTypeId);
            var year = new M.Plan.PlanId { PlanYearId = Guid.NewGuid(), MoudleCode = "1", YearInfo = 2049, CompanyID = company, LevelPlan = "GS", LevelPlanId = Guid.NewGuid(), AuditState = 1, AddTime = DateTime.Now };
            Assert.True(PlanId.Add(C, year));
            var detail = Detail();
            Assert.True(PlanDetail.Add(C, detail));
            // The modification points at the detail inserted just above.
            var modify = new M.Plan.PlanModify { PlanModifyId = Guid.NewGuid(), PlanDetailId = detail.PlanDetailId, AuditState = 1, AddTime = DateTime.Now };
            Assert.True(PlanModify.Add(C, modify));

            new PlanId().OnAuditCompleted(year.PlanYearId, Guid.Empty, company);
            new PlanModify().OnAuditCompleted(modify.PlanModifyId, Guid.Empty, company);

            Assert.NotNull(message("PlanYearId", year.PlanYearId));
            Assert.NotNull(change("PlanModifyId", modify.PlanModifyId));
            Assert.Null(message("PlanModifyId", modify.PlanModifyId)); // not taken for a plan-year approval
        }

        [Fact]
        public void CancellationIsPublishedAfterACertificateApplicationApproval()
        {
            var message = Listen(M.CertificateApply.MessageTypeId);
            var apply = new M.CertificateApply { ApplyID = Guid.NewGuid(), CompanyId = "PUB", AuditState = 1, TypeID = Guid.NewGuid(), CreateTime = DateTime.Now, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(CertificateApply.Add(C, apply));
            var detail = Detail();
            Assert.True(PlanDetail.Add(C, detail));
            // vetoed: an approved cancellation would hide the plan details without a source from the plan queries of other tests
            var clear = new M.Plan.PlanClear { PlanClearId = Guid.NewGuid(), PlanDetailId = detail.PlanDetailId, AuditState = 3, Creator = "admin", AddTime = DateTime.Now };
            Assert.True(PlanClear.Add(C, clear));

            // Both callbacks get Guid.Empty as the second argument, as in every test here.
            new CertificateApply().OnAuditCompleted(apply.ApplyID, Guid.Empty, company);
            new PlanClear().OnAuditCompleted(clear.PlanClearId, Guid.Empty, company);

            Assert.NotNull(message("ApplyID", apply.ApplyID));
            // The clear is still expected on the exchange although its state was set to 3.
            Assert.NotNull(message("PlanClearId", clear.PlanClearId));
        }

        [Fact]
        public void CertificateApplicationIsPublishedAfterATrainingTripApproval()
        {
            // Both the TrainOut approval and the CertApply approval are expected on this one
            // exchange.
            var message = Listen(M.TrainOut.TrainOut.MessageTypeId);
            var trip = new M.TrainOut.TrainOut { TrainOutId = Guid.NewGuid(), CompanyId = "PUB", ProjName = "Trip", BeginTime = DateTime.Today, EndTime = DateTime.Today, AuditState = 1, ViewFormId = Guid.NewGuid(), EditFormId = Guid.NewGuid() };
            Assert.True(TrainOut.TrainOut.Add(C, trip));
            var apply = new M.GQCertificate.Apply.CertApply { Id = Guid.NewGuid(), Name = "pub", CreateTime = DateTime.Now, AuditState = 1 };
            Assert.True(Apply.CertApply.Add(C, apply));

            new TrainOut.TrainOut().OnAuditCompleted(trip.TrainOutId, Guid.Empty, company);
            new Apply.CertApply().OnAuditCompleted(apply.Id, Guid.Empty, company);

            Assert.NotNull(message("TrainOutId", trip.TrainOutId));
            // CertApply messages carry their key in the field named Id.
            Assert.NotNull(message("Id", apply.Id));
        }
    }
}
