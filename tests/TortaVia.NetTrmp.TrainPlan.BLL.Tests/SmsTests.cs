/*
 * Tests of SMS reminders and their send records, run in the shared "environment" collection
 * against customer C. The first test starts a loopback Dysms server on the port of the configured
 * SMS endpoint and sends one reminder through SendSms. It checks what reached the server, then
 * waits for the send record and takes it through update and delete. The other tests check that the
 * cached record follows update and delete, and that a user with no People row gets no record.
 */
using System;
using System.Linq;
using System.Threading;
using TortaVia.NetTrmp.TrainPlan.BLL.Sms;
using TortaVia.Push.Sms.AliYunDysms;
using PeopleModel = TortaVia.NetTrmp.Common.Model.People;
using RecordModel = TortaVia.NetTrmp.TrainPlan.Model.Sms.SmsSendRecord;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class SmsTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void ReminderIsTextedThroughTheGatewayAndRecorded()
        {
            NetTrmp.Common.BLL.People.Add(new PeopleModel { Username = "smsuser", Name = "Sms User", RealTelephone = "+8613800000000", RegTime = DateTime.Now });
            // A fresh ModelsId means the record search finds only this test's record.
            var models = Guid.NewGuid();
            RecordModel record = null;
            using (var gateway = new DysmsLoopbackServer(new Uri(NetTrmpEnvironment.Setting.Connection.SmsSetting.Setting["Endpoint"]).Port))
            {
                new SendSms(C, "smsuser", new RecordModel { ModelsId = models, Username = "smsuser", Content = "class" }, "Safety class", "2024-05-01").Send();

                // Waits up to 10000 ms for the server to capture a request; the request's
                // parameters are then read by name.
                Assert.True(gateway.Requests.TryTake(out var sent, 10000));
                Assert.Equal("13800000000", (string)sent["PhoneNumbers"]); // "+86" is stripped
                Assert.Equal("SMS_462170031", (string)sent["TemplateCode"]);
                Assert.Contains("Safety class", (string)sent["TemplateParam"]);
                // The record is looked up inside the using block, while the server still runs.
                // There are up to 50 tries with a 100 ms sleep after each miss, about five seconds
                // in all.
                for (int i = 0; i < 50 && record == null; i++, Thread.Sleep(100))
                    record = SmsSendRecord.Search<RecordModel>(C, ModelsId: models).FirstOrDefault();
            }
            Assert.Equal(1, record.IsSuccess);

            record.IsSuccess = 2;
            Assert.True(SmsSendRecord.Update(C, record));
            Assert.Equal(2, SmsSendRecord.GetModel(C, record.RecordId).IsSuccess);
            Assert.True(SmsSendRecord.Delete(C, record.RecordId));
            Assert.False(SmsSendRecord.Exists(C, record.RecordId));
        }

        [Fact]
        public void CachedRecordFollowsUpdateAndDelete()
        {
            var record = new RecordModel { RecordId = Guid.NewGuid(), ModelsId = Guid.NewGuid(), Username = "smsuser", Content = "class", IsSuccess = 1, CreateTime = DateTime.Now };
            Assert.True(SmsSendRecord.Add(C, record));
            // The first cached read must show 1 and the read after Update must show 2, so Update
            // has to refresh or drop the cached entry.
            Assert.Equal(1, SmsSendRecord.GetModelByCache(C, record.RecordId).IsSuccess);
            record.IsSuccess = 2;
            Assert.True(SmsSendRecord.Update(C, record));
            Assert.Equal(2, SmsSendRecord.GetModelByCache(C, record.RecordId).IsSuccess);
            Assert.True(SmsSendRecord.Delete(C, record.RecordId));
            Assert.Null(SmsSendRecord.GetModelByCache(C, record.RecordId));
        }

        [Fact]
        public void UnknownUserGetsNoText()
        {
            var send = new SendSms(C, "nobody", new RecordModel { ModelsId = Guid.NewGuid() }, "x", "y");
            send.Send();
            Assert.Equal("x", send.Message.PushData["name"]);
            // The message is still built with the name "x", but no record is stored for the
            // unknown user.
            Assert.Empty(SmsSendRecord.Search<RecordModel>(C, ModelsId: send.SmsSendRecord.ModelsId));
        }
    }
}
