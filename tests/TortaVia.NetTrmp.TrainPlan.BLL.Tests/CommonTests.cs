using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;
using Xunit;
using DetailModel = TortaVia.NetTrmp.TrainPlan.Model.Common.TrainTypeDetail;
using TypeModel = TortaVia.NetTrmp.TrainPlan.Model.Common.TrainTypeInfo;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class CommonTests
    {
        private const string C = EnvironmentFixture.Customer;

        [Fact]
        public void TrainTypesAndTheirDetailsAreMaintained()
        {
            var type = new TypeModel { ID = Guid.NewGuid(), TrainType = "Safety", Year = 2024, AddDate = DateTime.Now };
            Assert.True(TrainType.Add(C, type));
            type.Remark = "yearly";
            Assert.True(TrainType.Update(C, type));
            Assert.Equal("yearly", TrainType.Search<TypeModel>(C, IsSearchTrainType: true, TrainType: "Safe%", IsSearchYear: true, Year: 2024, DelSign: 0).Single().Remark);

            TrainTypeDetail.Add(C, new DetailModel { ID = Guid.NewGuid(), TypeID = type.ID, Name = "second", OrderNum = 2 });
            var first = new DetailModel { ID = Guid.NewGuid(), TypeID = type.ID, Name = "first", OrderNum = 1 };
            TrainTypeDetail.Add(C, first);
            Assert.Equal(new[] { "first", "second" }, TrainTypeDetail.Search<DetailModel>(C, TypeID: type.ID).Select(d => d.Name));

            Assert.True(TrainTypeDetail.Delete(C, first.ID));
            Assert.Null(TrainTypeDetail.GetModel(C, first.ID));
            Assert.True(TrainType.Delete(C, type.ID));
            Assert.False(TrainType.Exists(C, type.ID));
        }
    }
}
