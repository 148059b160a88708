/*
 * Checks that the 4.0 platform listeners copy platform changes into the local tables. Each test
 * seeds local companies, people and user-id links, then starts a listener with OnApplicationInit.
 * It then publishes a typed message to a RabbitMQ topic exchange, or calls the handler directly,
 * and polls the database until the change shows. The cases covered are company numbering under a
 * linked parent, a new person with range and user id, an attribute update, and the replacement or
 * creation of a management range.
 */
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
using CompanyModel40 = TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.CompanyModel;
using AttributeModel = TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.AttributeModel;
using RangeMessage = TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.RangeMessage;
using PeopleMessage = TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People;
using Range = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange;
using Relation = TortaVia.NetTrmp.Common.Model.UserIdRelation;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// The 4.0 platform's consumers run on the APP server, the fixture's platform.
    /// </summary>
    [Collection("environment")]
    public class Listener40Tests
    {
        /// <summary>
        /// Publishes a company message under its MessageTypeId with the given route key. The error
        /// callback ignores queue exceptions, so a publish failure shows up only as a timed-out
        /// poll.
        /// </summary>
        private static void Publish(CompanyMessage company, string routeKey)
        {
            var queue = new RabbitMessageQueue(NetTrmpEnvironment.Setting.Connection.NetTrmp40.MessageQueue, ex => { });
            queue.CreatPublisher(new PublishSetting<DataHoldler<CompanyMessage>> { MessageTypeId = "TortaVia.NetTrmp.Common.Model.Company.Company", ExchangeType = ExchangeTypeEnum.Topic })
                .MessagePublish(new DataHoldler<CompanyMessage> { Data = company }, routeKey);
        }

        /// <summary>
        /// Generic form of the company publisher. The MessageTypeId string tells the consumers
        /// which payload type they receive.
        /// </summary>
        private static void Publish<T>(string type, T data, string routeKey) => new RabbitMessageQueue(NetTrmpEnvironment.Setting.Connection.NetTrmp40.MessageQueue, ex => { })
            .CreatPublisher(new PublishSetting<DataHoldler<T>> { MessageTypeId = type, ExchangeType = ExchangeTypeEnum.Topic }).MessagePublish(new DataHoldler<T> { Data = data }, routeKey);

        /// <summary>
        /// Reads once at once, then re-reads every 100 ms up to 100 more times, about 10 seconds in
        /// all. It returns the last value even if done never held, leaving the following assertions
        /// to fail.
        /// </summary>
        private static T Until<T>(Func<T> read, Func<T, bool> done)
        {
            T value = read();
            for (int i = 0; i < 100 && !done(value); i++, Thread.Sleep(100)) value = read();
            return value;
        }

        /// <summary>A platform user known here by its 4.0 user id, with one management range.</summary>
        private static void User(string username, int userId, int rangeId)
        {
            // Seeds the person in company "0", links the username to the platform user id, and
            // gives the person one range with a chosen ID, so tests can later fetch that range by
            // ID.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = username, Name = username, Company = "0", RegTime = DateTime.Now });
            NetTrmp.Common.BLL.UserIdRelation.Add(new Relation { Username = username, UserId = userId });
            Range.Add(new NetTrmp.Common.Model.Permission.PeopleRange { ID = rangeId, Username = username, CompanyID = "0", ApplyRange = "0", Flag = 1 });
        }

        /// <summary>
        /// Polls for the local company whose LinkId holds the platform id, giving the listener time
        /// to consume. Returns null if it never appears.
        /// </summary>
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
            // LinkId 40001 ties the platform company 40001 to the local ID "L40", which the
            // message's Parent resolves through.
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "L40", Name = "Parent", Parent = "0", State = 1, LinkId = "40001" });
            // The consumer must start before publishing so that it receives the message.
            new CompanyListener().OnApplicationInit();

            Publish(new CompanyMessage { CompanyId = 40002, CompanyName = "Workshop", Parent = 40001, State = CompanyMessage.StateEnum.Normal }, "Add");
            var child = ByLink("40002");
            // The expected IDs are the parent ID plus a colon and a two-digit number: "L40:00" for
            // the first child, "L40:01" for the next.
            Assert.Equal("L40:00", child.ID);
            Assert.Equal("L40", child.Parent);
            // A Normal state is expected as 1, and InValid as -1 on the second company.
            Assert.Equal(1, child.State);

            Publish(new CompanyMessage { CompanyId = 40003, CompanyName = "Stopped", Parent = 40001, State = CompanyMessage.StateEnum.InValid }, "Add");
            var second = ByLink("40003");
            Assert.Equal("L40:01", second.ID);
            Assert.Equal(-1, second.State);
        }
    
        [Fact]
        public void CompanyAddedUnderAParentWhoseFirstChildWasRemovedTakesAFreeNumber()
        {
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "G40", Name = "Parent", Parent = "0", State = 1, LinkId = "40011" });
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "G40:01", Name = "Second", Parent = "G40", State = 1, LinkId = "40012" }); // "G40:00" is gone
            new CompanyListener().OnApplicationInit();

            Publish(new CompanyMessage { CompanyId = 40013, CompanyName = "Workshop", Parent = 40011, State = CompanyMessage.StateEnum.Normal }, "Add");
            // With only ":01" present, the expected ID is ":02", the number after the highest
            // existing child, not the vacant ":00".
            Assert.Equal("G40:02", ByLink("40013")?.ID);
        }

        [Fact]
        public void PersonAddedOnThePlatformGetsItsUnitRangeAndUserId()
        {
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "P40", Name = "People unit", Parent = "0", State = 1, LinkId = "40101" });
            User("mq40a", 40100, 4100);
            new PeopleListener().OnApplicationInit();
            // CompanyId 40101 matches P40's LinkId, so the new person should be placed in P40.
            Publish("TortaVia.NetTrmp.Common.Model.People.People", new PeopleMessage { UserId = 40101, Username = "mq40b", Realname = "Wang", CompanyId = 40101, Sex = PeopleMessage.PeopleSexEnum.Female, Password = "pw" }, "add");

            // The user-id link is polled as the sign that the listener has finished the person.
            var relation = Until(() => NetTrmp.Common.BLL.UserIdRelation.GetModel("mq40b"), r => r != null);
            Assert.Equal(40101, relation.UserId);
            var person = NetTrmp.Common.BLL.People.GetModel("mq40b");
            // The expected values are the sex stored as the character shown and the person marked
            // as audited.
            Assert.Equal(("Wang", "P40", "女", "1"), (person.Name, person.Company, person.sex, person.Audited));
            var range = Range.Search(username: "mq40b").Rows[0];
            // The new person's range covers the own unit for both managing and applying.
            Assert.Equal(("P40", "P40"), ((string)range["CompanyID"], (string)range["ApplyRange"]));
        }

        [Fact]
        public void AttributeOnThePlatformSetsThePersonsField()
        {
            User("mq40c", 40102, 4102);
            new AttributeListener().OnApplicationInit();
            // The assertion ties this AttributeType to the WorkNo field of the person linked to
            // user id 40102.
            Publish("TortaVia.NetTrmp.Common.Model.People.Attribute", new AttributeModel { UserId = 40102, AttributeType = 7, AttributeValue = "W-17" }, "update");
            Assert.Equal("W-17", Until(() => NetTrmp.Common.BLL.People.GetModel("mq40c").WorkNo, w => w != null));
        }

        [Fact]
        public void AttributeForAUserIdWithoutAPersonIsSkipped()
        {
            NetTrmp.Common.BLL.UserIdRelation.Add(new Relation { Username = "mq40g", UserId = 40106 });
            // Calls the non-public handler by reflection, synchronously and without a broker,
            // passing the route key, the payload and null.
            var receive = typeof(AttributeListener).GetMethod("OnMessageReceive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            // The handler reports true even though user id 40106 links to a username with no
            // person, and it creates none.
            Assert.True((bool)receive.Invoke(new AttributeListener(), new object[] { "update", new AttributeModel { UserId = 40106, AttributeType = 7, AttributeValue = "W-18" }, null }));
            Assert.Null(NetTrmp.Common.BLL.People.GetModel("mq40g"));
        }

        [Fact]
        public void RangeUpdatedOnThePlatformReplacesTheUsersRange()
        {
            // These companies have no LinkId, and the assertion expects the message's company ids
            // 4031 and 4032 to come back as these local IDs.
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "4031", Name = "Managed", Parent = "0", State = 1 });
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "4032", Name = "Applied", Parent = "0", State = 1 });
            User("mq40d", 40103, 4103);
            new PermissionRangeListener().OnApplicationInit();
            Publish("TortaVia.NetTrmp.Common.Model.Permission.RangeMessage", new RangeMessage { UserId = 40103, ManageRange = new[] { new CompanyModel40 { Id = 4031 } }.ToList(), ApplyRange = new[] { new CompanyModel40 { Id = 4032 } }.ToList() }, "update");
            // Polls until the seeded range, whose CompanyID starts at "0", shows the new values.
            var range = Until(() => Range.GetModel(4103), r => r.CompanyID != "0");
            Assert.Equal(("4031", "4032"), (range.CompanyID, range.ApplyRange));
        }

        [Fact]
        public void RangeMessageForAUserWithoutARangeGivesThatUserOne()
        {
            NetTrmp.Common.BLL.Company.Add(new CompanyModel { ID = "4041", Name = "Managed new", Parent = "0", State = 1 });
            User("mq40e", 40104, 4104); // a range is there already, the new one is numbered after it
            // mq40f gets a person and a user-id link but no range, unlike users seeded through
            // User.
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "mq40f", Name = "mq40f", Company = "0", RegTime = DateTime.Now });
            NetTrmp.Common.BLL.UserIdRelation.Add(new Relation { Username = "mq40f", UserId = 40105 });
            new PermissionRangeListener().OnApplicationInit();
            Publish("TortaVia.NetTrmp.Common.Model.Permission.RangeMessage", new RangeMessage { UserId = 40105, ManageRange = new[] { new CompanyModel40 { Id = 4041 } }.ToList(), ApplyRange = new[] { new CompanyModel40 { Id = 4041 } }.ToList() }, "update");
            // Polls until a range row for mq40f exists.
            var range = Until(() => Range.Search(username: "mq40f"), r => r.Rows.Count > 0);
            Assert.Equal(("4041", "4041"), ((string)range.Rows[0]["CompanyID"], (string)range.Rows[0]["ApplyRange"]));
        }
    }
}
