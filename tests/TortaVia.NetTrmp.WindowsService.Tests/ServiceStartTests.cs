/*
 * Starts the Windows service once and checks what that start brought up: the Log4Net logger, the
 * message queue, the timer, both caches, module initialisation, settings lookups, the class-hour
 * consumer and the log cleaner. All classes in the "service" collection share the one started
 * platform, so they read and write its global NetTrmpEnvironment state, such as the demo database,
 * caches and log folder.
 */
using System;
using System.IO;
using System.Threading;
using TortaVia.Cache;
using TortaVia.Logger;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using Xunit;
using Imp = TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImplement;
using M = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.WindowsService.Tests
{
    /// <summary>
    /// Starts the platform once per test run the way the service's -test mode does.
    /// </summary>
    public class ServiceFixture
    {
        /// <summary>
        /// xUnit builds this fixture once for the collection, so Start runs before any test in it.
        /// </summary>
        public ServiceFixture()
        {
            new MainService().Start();
        }
    }

    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }

    [Collection("service")]
    public class ServiceStartTests
    {
        [Fact]
        public void StartBringsUpLoggerQueueCachesAndTimer()
        {
            Assert.IsType<Logger.Log4Net.Logger>(NetTrmpEnvironment.Logger);
            Assert.NotNull(NetTrmpEnvironment.MessageQueue);
            Assert.NotNull(NetTrmpEnvironment.TimerInstance);
            NetTrmpEnvironment.InProcessCache.Insert("in", "value");
            Assert.Equal("value", NetTrmpEnvironment.InProcessCache.Get("in"));
            // the start's memcached round trip left its key, and logged no error
            Assert.Equal("TortaVia.NetTrmp.WindowsService.TestKey", NetTrmpEnvironment.OutProcessCache.Get("TortaVia.NetTrmp.WindowsService.TestKey"));
            // the scan found the business modules beside the exe and ran each of them
            var info = Path.Combine(Logger.Utils.GetExceFloder(), "Logs", "Info");
            // Reads every Info log and joins them into one string, so a module's line passes
            // wherever the logger wrote it.
            var log = string.Concat(Array.ConvertAll(Directory.GetFiles(info, "*.log"), ReadShared));
            Assert.Contains("TortaVia.NetTrmp.TrainPlan.BLL.AuditSetProjState OnApplicationInit", log);
            Assert.Contains("TortaVia.NetTrmp.TrainPlan.BLL.Listener40.PeopleListener OnApplicationInit", log);
        }

        /// <summary>The started service's class-hour consumer recalculates an implementation in the demo database it built.</summary>
        [Fact]
        public void StartedServiceRecalculatesAnImplementationInItsDatabase()
        {
            // The two courses total 4 + 2 = 6 class hours and a cost of 4 × 50 + 2 × 30 = 260.
            var imp = new M.TrainImplement { ImpId = Guid.NewGuid(), TrainProgramId = Guid.NewGuid(), PlanDetailId = Guid.NewGuid(), CompanyId = "WS", AuditState = 1, CreateTime = DateTime.Now, BeginTime = DateTime.Today, EndTime = DateTime.Today };
            Assert.True(Imp.Add("demo", imp));
            Assert.True(TrainImpCourse.Add("demo", new M.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, CourseName = "c1", CountClassHour = 4, Cost = 50, Year = 2030, AddTime = DateTime.Now }));
            Assert.True(TrainImpCourse.Add("demo", new M.TrainImpCourse { TrainCourseId = Guid.NewGuid(), TrainImpId = imp.ImpId, CourseName = "c2", CountClassHour = 2, Cost = 30, Year = 2030, AddTime = DateTime.Now }));

            M.TrainImplement saved = null;
            // The consumer updates the implementation asynchronously, so the test polls up to 100
            // times, 100 ms apart. saved always holds the last read, so a timeout fails with the
            // values found.
            for (int i = 0; i < 100 && (saved = Imp.GetModel("demo", imp.ImpId)).CountClassHour != 6m; i++) Thread.Sleep(100);
            Assert.Equal((6m, 260m), (saved.CountClassHour, saved.Cost));
        }

        /// <summary>
        /// Opens with FileShare.ReadWrite because the logger may still hold the file open for
        /// writing, which a plain read would clash with.
        /// </summary>
        private static string ReadShared(string file)
        {
            using (var stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(stream)) return reader.ReadToEnd();
        }

        [Fact]
        public void MemcachedCacheStoresReplacesAndRemoves()
        {
            var cache = NetTrmpEnvironment.OutProcessCache;
            // The first insert uses a relative expiry and the second an absolute one, so both
            // Insert forms store a value and replace an existing key.
            cache.Insert("mc-key", new[] { 1, 2 }, TimeSpan.FromMinutes(1));
            Assert.Equal(new[] { 1, 2 }, cache.Get("mc-key"));
            cache.Insert("mc-key", "second", DateTime.Now.AddMinutes(1));
            Assert.Equal("second", cache.Get("mc-key"));
            cache.Remove("mc-key");
            Assert.Null(cache.Get("mc-key"));
        }

        [Fact]
        public void PlatformSettingsAreTieredOverTheDefault()
        {
            // The "tiered" platform takes YearSystemBuild 2030 from its own file and LoggerDebug
            // from the default file. An unknown name falls back to the current year.
            var tiered = NetTrmpEnvironment.Setting.Platform["tiered"];
            Assert.Equal(2030, tiered.Global.YearSystemBuild);
            Assert.True(tiered.Global.LoggerDebug); // from the default file
            Assert.Equal(DateTime.Now.Year, NetTrmpEnvironment.Setting.Platform["absent"].Global.YearSystemBuild);
        }

        [Fact]
        public void CustomerDatabaseSettingsFallBackFromPeriodToModuleToCustomer()
        {
            // "moduled" has a database for the TrainPlan module and a different name for period 2,
            // and DS "Data" comes through for that period. The Other module falls back to the
            // customer's own database.
            var customer = NetTrmpEnvironment.Setting.Connection.Database["moduled"];
            Assert.Equal("NetTrmp_trainplan", customer.GetSettingByMoudle("TrainPlan").DATABASE);
            Assert.Equal("NetTrmp_trainplan_2", customer.GetSettingByMoudleAndPeriod("TrainPlan", 2).DATABASE);
            Assert.Equal("Data", customer.GetSettingByMoudleAndPeriod("TrainPlan", 2).DS);
            Assert.Equal("NetTrmp_moduled", customer.GetSettingByMoudle("Other").DATABASE);
            Assert.Contains("User ID=sa", customer.GetConnectionString());
            // Asking the indexer for an unknown customer throws.
            Assert.Throws<FileNotFoundException>(() => NetTrmpEnvironment.Setting.Connection.Database["nobody"]);
        }

        [Fact]
        public void PublishedMessageReachesTheCustomer()
        {
            // A new type id for each run keeps this temporary customer from receiving other runs'
            // messages.
            var typeId = "TortaVia.Tests.Message." + Guid.NewGuid().ToString("N");
            var received = new ManualResetEventSlim();
            string got = null, gotKey = null;
            NetTrmpEnvironment.MessageQueue.SetCustomer(new CustomerSetting<string>
            {
                MessageTypeId = typeId,
                TempCustomer = true,
                ExchangeType = ExchangeTypeEnum.Topic,
                RouteKey = "demo.*",
                Action = (key, message) => { gotKey = key; got = message; received.Set(); return true; }
            });
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher(new PublishSetting<string> { MessageTypeId = typeId, ExchangeType = ExchangeTypeEnum.Topic });
            // In topic routing, "demo.*" matches a key with one word after "demo.", so
            // "demo.created" reaches the customer and comes with the key.
            publisher.MessagePublish("hello", "demo.created");
            // Delivery is asynchronous, so the test waits up to 10 seconds for the action to
            // signal.
            Assert.True(received.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("hello", got);
            Assert.Equal("demo.created", gotKey);
        }

        [Fact]
        public void StartRegistersTheLogCleanerThatDeletesLogsOlderThanAMonth()
        {
            // Logging once makes sure a current log file exists that the cleaner must keep.
            NetTrmpEnvironment.Logger.Info("keep");
            var folder = Path.Combine(Logger.Utils.GetExceFloder(), "Logs", "Info");
            var old = Path.Combine(folder, "Info.2000-01-01.log");
            File.WriteAllText(old, "old");
            // The last-write time two months back puts the file past the one-month limit.
            File.SetLastWriteTime(old, DateTime.Now.AddMonths(-2));

            NetTrmpEnvironment.TimerInstance.Check(DateTime.Now.AddDays(1)); // past the cleaner's next 02:30

            Assert.False(File.Exists(old));
            // Recent logs survive the cleaning.
            Assert.NotEmpty(Directory.GetFiles(folder, "*.log"));
        }
    }
}
