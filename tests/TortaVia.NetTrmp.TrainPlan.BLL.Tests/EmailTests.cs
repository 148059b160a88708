using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using DBConnection = TortaVia.NetTrmp.TrainPlan.SQLServerDAL.DBConnection;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Tests
{
    [Collection("environment")]
    public class EmailTests
    {
        private const string Miralix = "nettrmp.app.customer.miralix.json";
        private readonly EnvironmentFixture env;

        public EmailTests(EnvironmentFixture env) { this.env = env; }

        /// <summary>Serves SMTP sessions on the listener until one is addressed to the address; returns what that client sent.</summary>
        private static async Task<string> ReceiveMailTo(TcpListener listener, string address)
        {
            for (;;)
            {
                string session = await Session(listener);
                if (session.Contains("<" + address + ">")) return session;
            }
        }

        private static async Task<string> Session(TcpListener listener)
        {
            using (var client = await listener.AcceptTcpClientAsync())
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.ASCII))
            using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                var got = new StringBuilder();
                writer.WriteLine("220 test");
                for (string line; (line = await reader.ReadLineAsync()) != null;)
                {
                    got.AppendLine(line);
                    if (line.StartsWith("DATA")) { writer.WriteLine("354 go"); while ((line = await reader.ReadLineAsync()) != "." && line != null) got.AppendLine(line); writer.WriteLine("250 ok"); }
                    else if (line.StartsWith("QUIT")) { writer.WriteLine("221 bye"); break; }
                    else writer.WriteLine(line.StartsWith("EHLO") ? "250 test" : "250 ok");
                }
                return got.ToString();
            }
        }

        [Fact]
        public void PersonWithAPlanPeriodWithoutProgramIsRemindedByMail()
        {
            // The reminder job reads the miralix customer: here it shares the demo database.
            File.WriteAllText(Path.Combine(env.Root, "connection", "Database", Miralix), File.ReadAllText(Path.Combine(env.Root, "connection", "Database", EnvironmentFixture.Customer + ".json")).Replace("\"demo\"", "\"" + Miralix + "\""));
            NetTrmp.Common.BLL.People.Add(new NetTrmp.Common.Model.People { Username = "mailer", Name = "Mailer", Email = "mailer@test.local", RegTime = DateTime.Now });
            Guid id = Guid.NewGuid();
            DBConnection.GetSqlHelper(Miralix).ExecuteNonQuery("insert into tdTraMS_YearResolve(PlanResolveId,PlanDetailId,AddTime,DelSign,PeriodNum) values (@id,@id,getdate(),0,1); "
                + "insert into tdTraMS_YearResolveDetail(ResolveDetailId,PlanResolveId,AddTime,DelSign,PeriodNum,ApplyId,ViewFormId,EditFormId) values (@id,@id,getdate(),0,1,'mailer',@id,@id)", new[] { new SqlParameter("@id", id) });

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string config = Path.Combine(env.Root, "connection", "EmailConfig.json");
            File.WriteAllText(config, "{ \"Setting\": { \"Start\": false, \"Smtp\": { \"Server\": \"127.0.0.1\", \"Port\": " + ((IPEndPoint)listener.LocalEndpoint).Port + ", \"FromAddress\": \"trmp@test.local\" } } }");
            try
            {
                for (int i = 0; i < 100 && NetTrmpEnvironment.Setting.Connection.EmailUrlSetting.Setting["Smtp:Server"] == null; i++) System.Threading.Thread.Sleep(100);
                var mail = ReceiveMailTo(listener, "mailer@test.local");
                Email.Email.GetAudtInfo();
                Assert.True(mail.Wait(10000));
                Assert.Contains("RCPT TO:<mailer@test.local>", mail.Result);
            }
            finally
            {
                listener.Stop();
                File.WriteAllText(config, "{ \"Setting\": { \"Start\": false } }");
            }
        }
    }
}
