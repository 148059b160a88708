using System;
using System.Linq;
using System.Threading;
using TortaVia.MessageQueue;
using TortaVia.MessageQueue.RabbitMessageQueue;
using TortaVia.NetTrmp.TrainPlan.BLL.Listener40;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using Xunit;
using CompanyMessage = TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.Company;
using CompanyModel = TortaVia.NetTrmp.Common.Model.Company;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// The 4.0 platform's consumers run on the APP server, the fixture's platform.
    /// </summary>
    [Collection("environment")]
    public class Listener40Tests
    {
        private static void Publish(CompanyMessage company, string routeKey)
        {
            var queue = new RabbitMessageQueue(NetTrmpEnvironment.Setting.Connection.NetTrmp40.MessageQueue, ex => { });
            queue.CreatPublisher(new PublishSetting<DataHoldler<CompanyMessage>> { MessageTypeId = "TortaVia.NetTrmp.Common.Model.Company.Company", ExchangeType = ExchangeTypeEnum.Topic })
                .MessagePublish(new DataHoldler<CompanyMessage> { Data = company }, routeKey);
        }

        private static CompanyModel ByLink(string linkId)
        {
            CompanyModel found = null;
            for (int i = 0; i < 100 && found == null; i++, Thread.Sleep(100))
                found = NetTrmp.Common.BLL.Company.Search<CompanyModel>(linkId: linkId).FirstOrDefault();
            return found;
        }

        [Fact]
        public void CompanyAddedOnThePlatformIsNumberedUnderItsParent()
        {
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "L40", Name = "Parent", Parent = "0", State = 1, LinkId = "40001" });
            new CompanyListener().OnApplicationInit();

            Publish(new CompanyMessage { CompanyId = 40002, CompanyName = "Workshop", Parent = 40001, State = CompanyMessage.StateEnum.Normal }, "Add");
            var child = ByLink("40002");
            Assert.Equal("L40:00", child.ID);
            Assert.Equal("L40", child.Parent);
            Assert.Equal(1, child.State);

            Publish(new CompanyMessage { CompanyId = 40003, CompanyName = "Stopped", Parent = 40001, State = CompanyMessage.StateEnum.InValid }, "Add");
            var second = ByLink("40003");
            Assert.Equal("L40:01", second.ID);
            Assert.Equal(-1, second.State);
        }
    }
}
