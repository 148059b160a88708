using System;
using System.Data.SqlClient;
using System.IO;
using NetTrmp40Api;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;
using Xunit;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    /// <summary>
    /// Starts the platform once per test run (APP server) on a copy of the service's settings whose main
    /// database and customer databases (demo and the others shipped) are fresh stand-in databases in a temp
    /// folder, created from the shipped Database/*.sql; and the 4.0 API stand-in at the address NetTrmp40.json names.
    /// </summary>
    public class EnvironmentFixture : IDisposable
    {
        public const string Customer = "demo";

        public EnvironmentFixture()
        {
            Root = Path.Combine(Path.GetTempPath(), "TortaVia.TrainPlan.BLL.Tests." + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"), Root);
            string ds = Root.Replace("\\", "\\\\");
            File.WriteAllText(Path.Combine(Root, "connection", "MainDatabase.json"),
                "{ \"DS\": \"" + ds + "\", \"UID\": \"c2E=\", \"PWD\": \"c2E=\", \"DATABASE\": \"NetTrmpMain\" }");
            string[] customers = Directory.GetFiles(Path.Combine(Root, "connection", "Database"));
            foreach (string file in customers)
                File.WriteAllText(file, File.ReadAllText(file).Replace("\"DS\": \"Data\"", "\"DS\": \"" + ds + "\""));
            NetTrmpEnvironment.Start(new PlatformEnvironmentSetting { PlatformType = PlatformTypeEnum.APPServer, ConfigFloder = Root });
            DatabaseScripts.Run(NetTrmpEnvironment.Setting.Connection.MainDatabase.GetConnectionString());
            foreach (string file in customers)
                DatabaseScripts.Run(NetTrmpEnvironment.Setting.Connection.Database[Path.GetFileName(file)].GetSettingByMoudle("TrainPlan").GetConnectionString());
            Api = new NetTrmp40ApiServer(NetTrmpEnvironment.Setting.Connection.NetTrmp40.ApiUrl.Port);
        }

        /// <summary>The company of customer "demo" in the main database's Customer table, entered on first use.</summary>
        public static string DemoCompany()
        {
            NetTrmp.Common.DBUtility.SqlHelper.ExecuteNonQuery("insert into Customer(CustomerToken,CustomerName,CustomerCompanyId) select @t,'Demo','IPC' where not exists(select 1 from Customer where CustomerToken=@t)", new[] { new SqlParameter("@t", Customer) });
            return (string)NetTrmp.Common.DBUtility.SqlHelper.ExecuteScalar("select CustomerCompanyId from Customer where CustomerToken=@t", new[] { new SqlParameter("@t", Customer) });
        }

        /// <summary>The temp settings folder (databases and work files live here).</summary>
        public string Root { get; }

        public NetTrmp40ApiServer Api { get; }

        public void Dispose() => Api.Dispose();

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    [CollectionDefinition("environment")]
    public class EnvironmentCollection : ICollectionFixture<EnvironmentFixture> { }
}
