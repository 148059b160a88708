/*
 * Checks that the reminder job mails a person who has a plan period without a program. The test
 * adds person mailer with an email address and inserts a period and its detail row directly into
 * the customer database. It then runs the job while a loopback SMTP server listens and expects
 * exactly one mail.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using TortaVia.Stubs.SmtpLoopback;
using Xunit;
using DBConnection = TortaVia.NetTrmp.TrainPlan.SQLServerDAL.DBConnection;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class EmailTests
    {
        /// <summary>The customer the reminder job names in code; its settings ship in connection/Database.</summary>
        private const string Miralix = "nettrmp.app.customer.miralix.json";
        [Fact]
        public void PersonWithAPlanPeriodWithoutProgramIsRemindedByMail()
        {
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "mailer", Name = "Mailer", Email = "mailer@test.local", RegTime = DateTime.Now });
            Guid id = Guid.NewGuid();
            // One Guid fills every id, so the detail row's PlanResolveId points at the inserted
            // period and its form ids are set. ApplyId ties the row to mailer.
            DBConnection.GetSqlHelper(Miralix).ExecuteNonQuery("insert into tdTraMS_YearResolve(PlanResolveId,PlanDetailId,AddTime,DelSign,PeriodNum) values (@id,@id,getdate(),0,1); "
                + "insert into tdTraMS_YearResolveDetail(ResolveDetailId,PlanResolveId,AddTime,DelSign,PeriodNum,ApplyId,ViewFormId,EditFormId) values (@id,@id,getdate(),0,1,'mailer',@id,@id)", new[] { new SqlParameter("@id", id) });

            // The server listens on the port that the settings give to SMTP, so the job's mail is
            // captured in server.Mails instead of leaving the machine.
            using (var server = new SmtpLoopbackServer(int.Parse(NetTrmpEnvironment.Setting.Connection.EmailUrlSetting.Setting["Smtp:Port"])))
            {
                Email.Email.GetAudtInfo();
                var mail = Assert.Single(server.Mails);
                Assert.Equal(("trmp@localhost", "mailer@test.local"), (mail.From, mail.To.Single()));
            }
        }
    }
}
