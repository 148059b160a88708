/*
 * Prepares one database for every test in the 'form database' collection: it copies the output's
 * Settings folder, rewrites the main connection file, starts the platform and runs the scripts, in
 * that order because Start reads the rewritten file and the scripts use the connection it sets up.
 * It then stores a form with three field rules, a company share for c1, and a rule of priority 1
 * that gives Target that form. Tests receive the single fixture instance and read FormId and UseId
 * from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;
using Xunit;
using FormModel = TortaVia.NetTrmp.CustomerForm.Model.FormInfo;
using UseModel = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

namespace TortaVia.NetTrmp.CustomerForm.BLL.Tests
{
    /// <summary>
    /// Starts the platform on the service's settings with the main database in a fresh stand-in
    /// database (Database/*.sql), holding one form and the rule that gives it to the target for company c1
    /// (a company share, read by the shipped function IsInShareExIP).
    /// </summary>
    public class FormDatabaseFixture
    {
        public const string Target = "Test.Trainee";
        /// <summary>
        /// New for each fixture instance; tests compare parsed rows and chosen rules against these
        /// IDs.
        /// </summary>
        public readonly Guid FormId = Guid.NewGuid(), UseId = Guid.NewGuid();

        public FormDatabaseFixture()
        {
            // A new GUID folder keeps each run apart and means Copy never meets an existing file.
            string root = Path.Combine(Path.GetTempPath(), "TortaVia.CustomerForm.BLL.Tests." + Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings"), root);
            // Overwrites the copied MainDatabase.json; backslashes in the path are doubled to stay
            // valid inside the JSON string.
            File.WriteAllText(Path.Combine(root, "connection", "MainDatabase.json"),
                "{ \"DS\": \"" + root.Replace("\\", "\\\\") + "\", \"UID\": \"c2E=\", \"PWD\": \"c2E=\", \"DATABASE\": \"NetTrmpMain\" }");
            NetTrmpEnvironment.Start(new PlatformEnvironmentSetting { ConfigFloder = root });
            DatabaseScripts.Run(NetTrmpEnvironment.Setting.Connection.MainDatabase.GetConnectionString());

            // Name carries a required rule with its message, Age is numeric, and Sex maps labels
            // to values 1 and 2; the import and export tests rely on these titles and options.
            new SQLServerDAL.FormInfo().Add(new FormModel { FormId = FormId, Name = "学员", State = 1, CreatTime = DateTime.Now, Content =
                "{\"Title\":\"学员\",\"Rules\":[{\"type\":\"input\",\"field\":\"Name\",\"title\":\"姓名\",\"validate\":[{\"required\":true,\"message\":\"不能为空\"}]}," +
                "{\"type\":\"inputNumber\",\"field\":\"Age\",\"title\":\"年龄\"}," +
                "{\"type\":\"select\",\"field\":\"Sex\",\"title\":\"性别\",\"options\":[{\"label\":\"男\",\"value\":\"1\"},{\"label\":\"女\",\"value\":\"2\"}]}]}" });
            var share = Guid.NewGuid();
            new Common.SQLServerDAL.DirectShare.DirectShare().Add(new Common.Model.DirectShare.DirectShare { ID = share, Type = (int)Common.Enums.DirectionalType.Company });
            // Listing c1 puts any user passed with company c1 inside this share.
            new Common.SQLServerDAL.DirectShare.DirectShare_com().Add(share, new List<string> { "c1" });
            // Priority 1 is below the priority 5 rule that a test adds for u2, so that user's own
            // rule wins.
            new SQLServerDAL.UseInfo().Add(new UseModel { UseId = UseId, DirectShareId = share, Priority = 1, TargetName = Target,
                EditFormId = FormId, ViewFormId = FormId, CreatTime = DateTime.Now });
        }

        /// <summary>
        /// Recursive copy; File.Copy without overwrite throws on an existing file, which the fresh
        /// folder rules out.
        /// </summary>
        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }

    /// <summary>
    /// Test classes marked with this collection share one fixture instance and do not run in
    /// parallel with each other.
    /// </summary>
    [CollectionDefinition("form database")]
    public class FormDatabaseCollection : ICollectionFixture<FormDatabaseFixture> { }
}
