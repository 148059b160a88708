/*
 * Prepares one settings folder and customer database for all test classes in the "customer
 * database" collection. The order of steps matters: the settings are copied and the customer file
 * is written before Start reads the folder, and the scripts run only after Start, so they use the
 * connection string of the started settings.
 */
using System;
using System.IO;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Tests
{
    /// <summary>
    /// Starts the platform on a copy of the service's settings whose customer "demo" has a fresh
    /// stand-in database in a temp folder, created from the shipped Database/*.sql.
    /// </summary>
    public class CustomerDatabaseFixture
    {
        public const string Customer = "demo";

        public CustomerDatabaseFixture()
        {
            // The Guid gives each run its own folder, so File.Copy never meets a file left from an
            // earlier run, which it would refuse to overwrite.
            string root = Path.Combine(Path.GetTempPath(), "TortaVia.TrainPlan.DAL.Tests." + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"), root);
            // The folder path goes into hand-written JSON, so its backslashes are doubled to stay
            // valid string escapes.
            File.WriteAllText(Path.Combine(root, "connection", "Database", Customer + ".json"),
                "{ \"CustomerToken\": \"demo\", \"DS\": \"" + root.Replace("\\", "\\\\") + "\", \"UID\": \"c2E=\", \"PWD\": \"c2E=\", \"DATABASE\": \"NetTrmp_demo\" }");
            NetTrmpEnvironment.Start(new PlatformEnvironmentSetting { ConfigFloder = root });
            DatabaseScripts.Run(NetTrmpEnvironment.Setting.Connection.Database[Customer].GetSettingByMoudle("TrainPlan").GetConnectionString());
        }

        /// <summary>
        /// Depth-first copy: the files of each folder first, then each subfolder with the same
        /// call.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    /// <summary>
    /// xUnit creates the fixture once for every class marked with this collection name, and it
    /// doesn't run those classes in parallel with each other.
    /// </summary>
    [CollectionDefinition("customer database")]
    public class CustomerDatabaseCollection : ICollectionFixture<CustomerDatabaseFixture> { }
}
