/*
 * Tests that a message published through the queue base classes reaches a listener of the platform
 * the environment fixture started (APPServer), and that the listener runs under the culture named
 * by the sender's user Language. A second listener, limited to another platform, is expected to
 * stay silent. The test sets the shared static Expected id first, then initialises both listeners
 * and the publisher, and only then sends.
 */
using System;
using System.Globalization;
using System.Threading;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using TortaVia.NetTrmp40.Model;
using Xunit;

namespace TortaVia.NetTrmp40.Tests
{
    public sealed class SyncPublisher : PublishBase<SyncMessage>
    {
        public void Send(SyncMessage message, UserInfo user) => Publish(message, user, "tests.sync");
    }

    /// <summary>Listens to the publisher's exchange and keeps what belongs to the running test.</summary>
    public class SyncListener : CustomerBase<SyncMessage>
    {
        /// <summary>
        /// Static so the test can set it before any listener exists; a message with any other
        /// ProjectId is ignored and never sets Received.
        /// </summary>
        public static Guid Expected;
        public readonly ManualResetEventSlim Received = new ManualResetEventSlim();
        public string Culture;

        protected override string MessageTypeId => "TortaVia.NetTrmp.DataCenter.Model.Archives.SyncMessage";

        protected override bool OnMessageReceive(string routeKey, SyncMessage data, UserInfo user)
        {
            if (data.ProjectId == Expected)
            {
                // Records the culture current while the message is handled, so the test can
                // compare it with the sender's Language.
                Culture = CultureInfo.CurrentCulture.Name;
                Received.Set();
            }
            // Returns true for every message, including ones ignored by the filter.
            return true;
        }
    }

    public sealed class DkzySyncListener : SyncListener
    {
        /// <summary>
        /// Only the platform list differs from the base listener; the fixture starts an APPServer,
        /// so this listener should receive nothing.
        /// </summary>
        protected override PlatformTypeEnum[] WorkingPlatform => new[] { PlatformTypeEnum.DkzyServer };
    }

    [Collection("environment")]
    public class MessageQueueTests
    {
        public MessageQueueTests(EnvironmentFixture env) { }

        [Fact]
        public void PublishedMessageReachesListenersOfTheWorkingPlatformInTheUsersLanguage()
        {
            SyncListener.Expected = Guid.NewGuid();
            var listener = new SyncListener();
            var otherPlatform = new DkzySyncListener();
            listener.OnApplicationInit();
            otherPlatform.OnApplicationInit();
            var publisher = new SyncPublisher();
            publisher.OnApplicationInit();

            publisher.Send(new SyncMessage { ProjectId = SyncListener.Expected }, new UserInfo { Language = "fr-FR" });

            Assert.True(listener.Received.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("fr-FR", listener.Culture);
            Assert.False(otherPlatform.Received.Wait(TimeSpan.FromSeconds(1)));
        }
    }
}
