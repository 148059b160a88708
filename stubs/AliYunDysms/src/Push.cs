// Stand-in for the Aliyun SMS gateway client (TortaVia.Push.Sms.AliYunDysms): the gateway is an outside
// server not available here. It posts each send as JSON to the address in SmsConfig.json's
// Setting:Endpoint (loopback in the shipped settings), e.g. DysmsLoopbackServer.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TortaVia.NetTrmp;

namespace TortaVia.Push.Sms.AliYunDysms
{
    /// <summary>
    /// 短信推送通道
    /// </summary>
    public class Push : IPush
    {
        private static readonly HttpClient client = new HttpClient();
        private readonly Connection connection;
        private readonly Action<Exception> errorHandler;

        public Push(Connection connection, Action<Exception> errorHandler)
        {
            this.connection = connection;
            this.errorHandler = errorHandler;
        }

        /// <summary>
        /// 单次最多号码数
        /// </summary>
        public int TargetMax => 1000;

        public bool CheckTarget(string target) =>
            !string.IsNullOrWhiteSpace(target) && target.TrimStart('+').All(char.IsDigit);

        public async Task<IResult> PushAsync(IEnumerable<string> targetList, IMessage message)
        {
            // The Aliyun SMS API needs every request signed with the access key secret. This stub
            // posts the key id in a plain JSON body and never uses KeySecret.
            var answer = await PostAsync("SendSms", new
            {
                connection.KeyId,
                PhoneNumbers = string.Join(",", targetList ?? Enumerable.Empty<string>()),
                message.SignName,
                message.TemplateCode,
                TemplateParam = JsonConvert.SerializeObject(message.PushData)
            }).ConfigureAwait(false);
            return new Result((string)answer["Code"], (string)answer["Message"], (string)answer["BizId"]);
        }

        public async Task<IState> GetPushState(string pushId, string phoneNumber, DateTime sendDate)
        {
            var answer = await PostAsync("QuerySendDetails", new
            {
                connection.KeyId,
                BizId = pushId,
                PhoneNumber = phoneNumber,
                SendDate = sendDate.ToString("yyyyMMdd")
            }).ConfigureAwait(false);
            // In the real QuerySendDetails answer, each send detail sits in an array. This stub
            // reads SendStatus, SendDate and ReceiveDate from the top level.
            return new State((string)answer["Code"], (string)answer["Message"], (StateEnum?)(int?)answer["SendStatus"] ?? StateEnum.Unkonw,
                (DateTime?)answer["SendDate"], (DateTime?)answer["ReceiveDate"]);
        }

        private async Task<JObject> PostAsync(string action, object body)
        {
            try
            {
                var endpoint = NetTrmpEnvironment.Setting.Connection.SmsSetting.Setting["Endpoint"];
                var content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(new Uri(new Uri(endpoint), action), content).ConfigureAwait(false);
                return JObject.Parse(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            }
            catch (Exception e)
            {
                errorHandler?.Invoke(e);
                return new JObject { ["Code"] = "Error", ["Message"] = e.Message };
            }
        }
    }
}
