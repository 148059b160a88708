using System;
using TortaVia.NetTrmp.Common.Model;
using Offline = TortaVia.NetTrmp.TrainPlan.BLL.Profile.OfflineTrain;
using OfflineModel = TortaVia.NetTrmp.TrainPlan.Model.Profile.OfflineTrain;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class ProfileTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void OfflineTrainingIsMaintainedAndPaged()
        {
            OfflineModel Train(string name) => new OfflineModel { ID = Guid.NewGuid(), Username = "offline01", OfflineTrainName = name, ClassHour = 2m, StartTime = DateTime.Today, StopTime = DateTime.Today, DelSign = 0, AddTime = DateTime.Now };
            var first = Train("first aid");
            Assert.True(Offline.Add(C, first));
            Assert.True(Offline.Add(C, Train("fire drill")));

            var page = new PageInfo { IsPage = true, PageSize = 1, CurrentPageIndex = 1, SortField1 = "OfflineTrainName" };
            Assert.Equal("first aid", Assert.Single(Offline.Search<OfflineModel>(C, IsSearchUsername: true, Username: "offline01", pageInfo: page)).OfflineTrainName);
            Assert.Equal(2, page.RecordCount);

            first.ClassHour = 3m;
            Assert.True(Offline.Update(C, first));
            Assert.Equal(3m, Offline.GetModel(C, first.ID).ClassHour);
            Assert.True(Offline.Delete(C, first.ID));
            Assert.Null(Offline.GetModel(C, first.ID));
        }
    }
}
