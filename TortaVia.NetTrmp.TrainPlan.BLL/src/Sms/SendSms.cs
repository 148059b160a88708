/*
 * Sends one templated SMS to a user and records the attempt. The constructor stores the token, the
 * user name, the record and the two template values. Send builds the message, looks up the user's
 * phone, strips a +86 prefix and pushes through the shared SMS channel, then fills in and saves
 * the given record. Send returns early without sending when the user, the phone or the record is
 * missing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Sms;
using TortaVia.NetTrmp.TrainPlan.BLL.Sms;
using TortaVia.Push;
using TortaVia.Logger;
using TortaVia.NetTrmp.TrainPlan.BLL;
using People = TortaVia.NetTrmp.Common.BLL.People;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Sms
{
    /// <summary>
    /// 发送短信类
    /// </summary>
    public class SendSms
    {
        /// <summary>
        /// 数据安全标识
        /// </summary>
        public string CustomerToken { get; set; }

        public string Username { get; set; }

        public string ClassName { get; set; }

        public string DueDate { get; set; }

        /// <summary>
        /// Send sets this from ClassName and DueDate on each call, so any value assigned beforehand
        /// is overwritten.
        /// </summary>
        public Push.Sms.IMessage Message { get; set; }

        /// <summary>
        /// Send completes and saves this record after each push.
        /// </summary>
        public Model.Sms.SmsSendRecord SmsSendRecord { get; set; }

        public SendSms(string customerToken, string username, Model.Sms.SmsSendRecord smsSendRecord, string className, string dueDate)
        {
            CustomerToken = customerToken;
            Username = username;
            ClassName = className;
            DueDate = dueDate;
            SmsSendRecord = smsSendRecord;
        }

        /// <summary>
        /// 发送短信
        /// </summary>
        public async Task Send()
        {

            // The message is built first, so it is set even when Send then returns early.
            Message = GetMessage(ClassName, DueDate);
            var people = People.GetModel(Username);
            if (people == null) return;
            if (string.IsNullOrWhiteSpace(people.RealTelephone))
            {
                return;
            }

            //假如短信发送记录等于空 能证明发过了 就返回
            if (SmsSendRecord == null)
            {
                return;
            }
            string phones = people.RealTelephone;
            if (!string.IsNullOrWhiteSpace(phones))
            {
                // Drops a leading "+86" so the channel gets the bare number, e.g. "+86" followed
                // by 11 digits becomes those 11 digits; other prefixes pass through unchanged.
                string preNumber = phones.Substring(0, 3);
                if (preNumber == "+86")
                {
                    phones = phones.Substring(3);
                }
            }
            try
            {
                //第二个参数是Message，也即短信的内容，上面已经处理过了
                var pushResult = await Services.Sms.PushAsync(new string[] { phones }, Message)
                    .ConfigureAwait(false);

                //发送成功后保存发送的记录
                SmsSendRecord.RecordId = Guid.NewGuid();
                // The record is saved whether or not the push succeeded. IsSuccess is 1 on success
                // and 0 otherwise, and a fresh RecordId means each send adds a new row.
                SmsSendRecord.IsSuccess = (pushResult.Success ? 1 : 0);
                SmsSendRecord.DeleteSign =(int)DelSginType.NoDel;
                // Uses local server time, not UTC.
                SmsSendRecord.CreateTime = DateTime.Now;
                //保存记录
                BLL.Sms.SmsSendRecord.Add(CustomerToken, SmsSendRecord);
            }
            catch (Exception e)
            {

                // The error is logged and rethrown into the task Send returns, where the caller
                // can await or observe it.
                NetTrmpEnvironment.Logger.Error("短信错误信息结果返回：" + e.Message);
                // A throw from the push skips the record save entirely.
                throw;
            }
        }

        /// <summary>
        /// The keys "name" and "date" fill the template's parameters. The signature and template
        /// code are fixed, so every message uses the same template.
        /// </summary>
        public Push.Sms.IMessage GetMessage(string name, string date)
        {
            return new Push.Sms.Message()
            {
                //发送内容后台限制传参数名不能带有“_”，最好为name,date,这些可以自行测试看看
                PushData = new Dictionary<string, string>()
                                                {
                                                    { "name",name },
                                                    { "date", date },
                                                },
                //签名
                SignName = "示例平台",
                //模板CODE
                TemplateCode = "SMS_462170031"
            };
        }

        /// <summary>
        /// 积分检测推送模型
        /// </summary>
        public class IntegralCheckPush
        {
            /// <summary>
            /// 日期信息
            /// </summary>
            public string DateInfo { get; set; }
        }
    }
}
