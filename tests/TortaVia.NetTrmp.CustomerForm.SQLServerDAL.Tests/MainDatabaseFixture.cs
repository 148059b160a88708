/*
 * Gives the 'main database' collection its database: it copies the output's Settings folder to a
 * new temp folder, rewrites the main connection file to point there, starts the platform on that
 * folder and runs the database scripts. Start must come after the file is written and before the
 * connection string is read.
 */
using System;
using System.IO;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;
using Xunit;

namespace TortaVia.NetTrmp.CustomerForm.SQLServerDAL.Tests
{
    /// <summary>
    /// Starts the platform on the service's settings with the main database pointed at a fresh
    /// stand-in database in a temp folder, created from the shipped Database/*.sql.
    /// </summary>
    public class MainDatabaseFixture
    {
        public MainDatabaseFixture()
        {
            // A new GUID folder keeps runs apart and means Copy never meets an existing file.
            string root = Path.Combine(Path.GetTempPath(), "TortaVia.CustomerForm.DAL.Tests." + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"), root);
            // The path's backslashes are doubled so the JSON string stays valid.
            File.WriteAllText(Path.Combine(root, "connection", "MainDatabase.json"),
                "{ \"DS\": \"" + root.Replace("\\", "\\\\") + "\", \"UID\": \"c2E=\", \"PWD\": \"c2E=\", \"DATABASE\": \"NetTrmpMain\" }");
            NetTrmpEnvironment.Start(new PlatformEnvironmentSetting { ConfigFloder = root });
            DatabaseScripts.Run(NetTrmpEnvironment.Setting.Connection.MainDatabase.GetConnectionString());
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    /// <summary>
    /// Test classes with this collection name share one fixture instance and run one after another.
    /// </summary>
    [CollectionDefinition("main database")]
    public class MainDatabaseCollection : ICollectionFixture<MainDatabaseFixture> { }
}
