/*
 * When the configured switch is on, GetTraveListAsync signs a POST to a fixed gateway URL for the
 * current Monday-to-Sunday week, reads a JSON list of travel records and passes any non-empty list
 * to SaveTrainOut. SaveTrainOut keeps records whose REMARK contains the filter text and skips
 * records whose bill ID already appears as a CurrencyId in the existing TrainOut rows. It also
 * skips records whose employee cannot be found. It builds one TrainOut and one linked
 * TrainOutEmpInfo per kept record and inserts both lists in a single call. The Authorization, Date
 * and Content-MD5 headers must all come from the same HmacInfo, because the signature covers that
 * date and MD5. Failures in either method are logged and not rethrown.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp;
using TortaVia.Logger;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOut;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;

using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml;







namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut.TraveInfoDRANODEX
{
  /// <summary>
  /// 财务数据
  /// </summary>
  public class GetTraveInfo
    {
        public static async Task<string> GetTraveListAsync()
        {
            // The financial connection settings hold a configuration section that is bound to the
            // nested Setting class on the next line.
            DRANODEXFinancialSetting setting = NetTrmpEnvironment.Setting.Connection.DRANODEXFinancialSetting;

            Setting Data = setting.Setting.Get<GetTraveInfo.Setting>();

            NetTrmpEnvironment.Logger.Info("是否启用：" + Data.switchState);


            // When switchState is false, no request is made and the method falls through to return
            // an empty string.
            if (Data.switchState)
            {
                // 调用方法生成authorization
                HmacInfo dataInfo = HmacUtils.DoSignature("YOUR_ACCESS_KEY", "YOUR_SECRET_KEY", "hmac");


                // The endpoint is fixed here, so the request is built from this literal rather
                // than from Data.url.
                string url = "https://api.gateway.example/prod/R2_TRAINING/R2_TRAVEL_INFO";

                NetTrmpEnvironment.Logger.Info("开始c参数1：" + JsonConvert.SerializeObject(new { Data.url, Data.switchState, Data.beginTime, Data.endTime }));

                UriBuilder uriBuilder = new UriBuilder(url);
                DateTime time = DateTime.Now;
                // DayOfWeek numbers Sunday as 0 and Monday as 1, so the expression shifts the week
                // to start on Monday. For a Wednesday, (3+6)%7=2, so the week starts two days back
                // and ends 6-2=4 days ahead. For a Sunday, (0+6)%7=6, so the week starts six days
                // back and ends on that same day.
                int daysFromMonday = ((int)time.DayOfWeek + 6) % 7;
                //本周第一天

                string geDATE = time.AddDays(-daysFromMonday).ToString("yyyMMdd");

                //本周最后一天

                string leDATE = time.AddDays(6 - daysFromMonday).ToString("yyyMMdd");

                NetTrmpEnvironment.Logger.Info("参数时间：" + geDATE + leDATE);

                // Only page 1 with a page size of 1000 is requested, so one call fetches at most
                // one page of records for the week.
                var query = new Dictionary<string, string>
                {
                    { "pageSize", "1000" },
                    { "pageNum", "1" },
                    { "geDATE", geDATE },
                    { "leDATE", leDATE }
                };
                // FormUrlEncodedContent URL-encodes the pairs into
                // pageSize=1000&pageNum=1&geDATE=...&leDATE=..., and that text becomes the query
                // string. The filters therefore travel in the URL, not in the body.
                uriBuilder.Query = new FormUrlEncodedContent(query).ReadAsStringAsync().Result;

                using (HttpClient client = new HttpClient())
                {

                    // This is a POST, even though the filters are carried in the query string.
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uriBuilder.Uri);

                    // 添加Authorization头部，设置Date和Content-MD5字段的信息到Headers中，不设置会导致签名验证失败
                    request.Headers.Add("Authorization", dataInfo.Authorization);

                    // The body is the Base64 MD5 string from dataInfo itself, and the same string
                    // is also sent as the Content-MD5 header below.
                    StringContent content = new StringContent(dataInfo.ContentMd5);

                    request.Content = content;
                    // The header is added without validation so the Base64 text is sent exactly as
                    // it was signed.
                    request.Content.Headers.TryAddWithoutValidation("Content-MD5", dataInfo.ContentMd5);


                    // UtcDateStr is derived from the same UtcDate that went into the signed
                    // string, so the server sees the identical date text.
                    request.Headers.Add("Date", dataInfo.UtcDateStr);

                    // 发送请求并接收响应
                    HttpResponseMessage response = new HttpResponseMessage();
                    try
                    {
                        // Network and timeout exceptions from SendAsync are caught by the catch
                        // block below.
                        response = await client.SendAsync(request);


                        NetTrmpEnvironment.Logger.Info("数据：response1" + JsonConvert.SerializeObject(response));

                        if (response.IsSuccessStatusCode)
                        {
                            string responseBody = await response.Content.ReadAsStringAsync();
                            // If the body has no data array, result.data is null and Count()
                            // throws into the catch block, so nothing is saved.
                            ResultState result = JsonConvert.DeserializeObject<ResultState>(responseBody);

                            NetTrmpEnvironment.Logger.Info("数据：数量" + result.data.Count());

                            // Only a non-empty list is passed on, so an empty week causes no
                            // database work.
                            if (result.data.Count() > 0) {

                                NetTrmpEnvironment.Logger.Info("数据1" + result.data?.ToString());
                                // SaveTrainOut is synchronous and catches its own errors, so a
                                // failure there does not surface here.
                                SaveTrainOut(result.data);
                            }
                        }
                        else
                        {
                            // A non-success status is logged with its numeric code and reason
                            // phrase, for example 401 and Unauthorized, and nothing is saved.
                            NetTrmpEnvironment.Logger.Error(string.Format("请求出错：{0} - {1}", (int)response.StatusCode, response.ReasonPhrase));

                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception is logged, and the method still returns an empty string.
                        NetTrmpEnvironment.Logger.Error("错：" + ex?.ToString());
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// The property names must match the keys of the configuration section for
        /// Get&lt;Setting&gt;() to fill them.
        /// </summary>
        [Serializable]
        public class Setting
        {
            public string ak { get; set; }
            public string sk { get; set; }
            public string url { get; set; }
            /// <summary>
            /// 参数是否启用
            /// </summary>
            public bool switchState { get; set; }

            public string beginTime { get; set; }

            public string endTime { get; set; }

        }

        /// <summary>
        /// 财务数据结果类
        /// </summary>
        public class ResultState
        {
            /// <summary>
            /// Only data is read by this code; code and total are deserialized but not used.
            /// </summary>
            public List<TraveInfo> data { get; set; }
            public string code { get; set; }
            public string total { get; set; }
        }

        /// <summary>
        /// 出差数据类
        /// </summary>
        public class TraveInfo
        {

            /// <summary>
            /// This ID is copied into TrainOut.CurrencyId and is the key used to detect records
            /// that were already imported.
            /// </summary>
            public Guid TRAVEL_BILL_ID { get; set; }

            /// <summary>
            /// BEG_DATE and END_DATE must be exact yyyyMMdd text. ParseExact throws otherwise, and
            /// because the whole loop is inside one try block, one bad record stops the entire
            /// batch from being inserted.
            /// </summary>
            public string BEG_DATE { get; set; }

            public string END_DATE { get; set; }
            /// <summary>
            /// EMP_ID has its leading zeros stripped before the person lookup, so "000123" is
            /// looked up as "123".
            /// </summary>
            public string EMP_ID { get; set; }

            public string EMP_NAME { get; set; }
            public string DESTIN_CODE { get; set; }
            public string DESTIN_NAME { get; set; }
            public string CREATER { get; set; }

            /// <summary>
            /// CREATE_DATE supplies the project name suffix, YearInfo, MonthInfo and AddTime.
            /// </summary>
            public DateTime CREATE_DATE { get; set; }

            public string REMARK { get; set; }

            public string IS_DELETE { get; set; }
        }
        /// <summary>
        /// 同步数据到系统里面
        /// </summary>
        /// <param name="result"></param>

        public static void SaveTrainOut(List<TraveInfo> result) {


            // The insert happens only after the loop ends, so an exception on any record means
            // none of the records are inserted.
            try
          {

            NetTrmpEnvironment.Logger.Error("数new" + result?.ToString());

            // Only records with a non-null REMARK that contains the filter text are imported. The
            // query is deferred, so the Count() below and the foreach each evaluate it again.
            var list = result.Where(a => a.REMARK != null && a.REMARK.Contains("出票"));

            NetTrmpEnvironment.Logger.Error("数newcount" + list.Count());

            // The same fixed customer token is used for the existing-row search and for the
            // insert.
            string customerToken = "nettrmp.app.customer.example";

            //获取已经存在的出差数据

            var oldOutlist = TrainOut.Search<Model.TrainOut.TrainOut>(customerToken, null, null, null, null, null, null, null, null, null, null, null, null, DateTime.Now.Year, null, null, null, null, null, null, null, null, null, 0);


                // outPut and outemp grow together: each accepted record adds exactly one entry to
                // each list, and the two entries are linked by TrainOutId.
                List<Model.TrainOut.TrainOut> outPut = new List<Model.TrainOut.TrainOut>();

                List<Model.TrainOut.TrainOutEmpInfo> outemp = new List<Model.TrainOut.TrainOutEmpInfo>();


                foreach (var item in list)
                {
                    NetTrmpEnvironment.Logger.Info("item" + item.TRAVEL_BILL_ID);
                    NetTrmpEnvironment.Logger.Info("oldOutlist" + oldOutlist.Count());
                    // A record is skipped when any existing row's CurrencyId equals its
                    // TRAVEL_BILL_ID. Running the sync again for the same week therefore does not
                    // insert those bills twice.
                    if (oldOutlist.Where(a => a.CurrencyId == item.TRAVEL_BILL_ID).Count() > 0)
                    {
                        continue;
                    }



                    NetTrmpEnvironment.Logger.Info("user" + item.EMP_ID);
                    Model.TrainOut.TrainOut outPutOne = new Model.TrainOut.TrainOut();

                    // An ID made only of zeros becomes an empty string after TrimStart.
                    string user = item.EMP_ID.TrimStart('0');
                    //处理规则人员数据

                    People people = NetTrmp.Common.BLL.People.GetModelByCache(user);
                    // People who cannot be resolved from the cache are skipped without logging.
                    if (people == null)
                    {
                        continue;
                    }

                    Company company = new Company();

                // If the lookup returns null, the CompanyName assignment below falls back to the
                // default name.
                company = NetTrmp.Common.BLL.Company.GetModelByCache(people.Company);


                    NetTrmpEnvironment.Logger.Error("company" + JsonConvert.SerializeObject(company));



                    outPutOne.TrainOutId = Guid.NewGuid();

                    // people is non-null at this point, so the ?? only applies when people.Company
                    // is null, giving "0".
                    outPutOne.CompanyId = people?.Company ?? "0";
                    outPutOne.CompanyName = company == null ? "示例公司" : company.Name;
                    // The project name is the fixed prefix followed by the creation time formatted
                    // as yyyy-MM-dd HH:mm.
                    outPutOne.ProjName = "外出培训项目-" + item.CREATE_DATE.ToString("yyyy-MM-dd HH:mm");
                    outPutOne.ProjContent = "无";
                outPutOne.BeginTime = DateTime.ParseExact(item.BEG_DATE, "yyyyMMdd", CultureInfo.CurrentCulture);
                    outPutOne.EndTime = DateTime.ParseExact(item.END_DATE, "yyyyMMdd", CultureInfo.CurrentCulture);
                    outPutOne.TrainingLocation = item.DESTIN_NAME;
                    // The year and month are taken from the bill's creation date, not from the
                    // training dates.
                    outPutOne.YearInfo = item.CREATE_DATE.Year;
                    outPutOne.MonthInfo = item.CREATE_DATE.Month;
                    outPutOne.CostBudgeting = 0;
                    outPutOne.TravelType = "其他";
                    //自己手工同步的审核通过
                    outPutOne.AuditState = 1;
                    outPutOne.IsNeedGetCertificate = 0;
                    outPutOne.PeopleLimitNum = 1;
                    outPutOne.Creator = user;
                    outPutOne.AddTime = item.CREATE_DATE;
                    outPutOne.DelSign = 0;
                    // This CurrencyId is what the duplicate check above compares against on later
                    // runs.
                    outPutOne.CurrencyId = item.TRAVEL_BILL_ID;
                    //扩展字段
                    string wu = JsonConvert.SerializeObject(outPutOne);

                    // The object is serialized to JSON and converted to XML under a root element
                    // named root, with each property becoming a child element. That XML is stored
                    // in ExtendData before the Parse round trip below.
                    XmlDocument doc = JsonConvert.DeserializeXmlNode(wu, "root");


                    outPutOne.ExtendData = doc.OuterXml;



                    string outPutOneJson = JsonConvert.SerializeObject(outPutOne);

                    // The object is serialized again, this time including the XML ExtendData. Then
                    // ExtendData is replaced with the value that TrainOut.Parse produces from that
                    // JSON.
                    Model.TrainOut.TrainOut deserializeOut = Model.TrainOut.TrainOut.Parse<Model.TrainOut.TrainOut>(outPutOneJson);
                    //使用扩展字段xml属性值
                    outPutOne.ExtendData = deserializeOut.ExtendData;



                    outPut.Add(outPutOne);







                    // The participant row gets its own new ID and points at the TrainOut row
                    // through TrainOutId. The username comes from the resolved person, not from
                    // EMP_ID.
                    Model.TrainOut.TrainOutEmpInfo trainOutEmpInfo = new Model.TrainOut.TrainOutEmpInfo();
                    trainOutEmpInfo.TrainOutEmpInfoId = System.Guid.NewGuid();
                    trainOutEmpInfo.TrainOutId = outPutOne.TrainOutId;
                    trainOutEmpInfo.Username = people.Username;
                    trainOutEmpInfo.CompanyId = outPutOne.CompanyId;
                    trainOutEmpInfo.Creator = outPutOne.CompanyId;
                    trainOutEmpInfo.AddTime = outPutOne.AddTime;

                    string jsonapply = JsonConvert.SerializeObject(trainOutEmpInfo);

                    // This uses the same Parse round trip as for TrainOut, but ExtendData was not
                    // set on trainOutEmpInfo before it was serialized.
                    Model.TrainOut.TrainOutEmpInfo deserializeJsonapply = Model.TrainOut.TrainOutEmpInfo.Parse<Model.TrainOut.TrainOutEmpInfo>(jsonapply);
                    //使用扩展字段xml属性值
                    trainOutEmpInfo.ExtendData = deserializeJsonapply.ExtendData;

                    outemp.Add(trainOutEmpInfo);
                }

                NetTrmpEnvironment.Logger.Error("开始执行7：" + JsonConvert.SerializeObject(outPut) + "人员" + JsonConvert.SerializeObject(outemp));
                // Both lists go to the database in one call, which also runs when every record was
                // filtered out and both lists are empty.
                var inserted = TrainOut.InsertTrainOutData(customerToken, outPut, outemp);

                NetTrmpEnvironment.Logger.Error("数据返回结果：" + inserted);


            }
            catch (Exception ex)
            {
                // Errors are logged here and not rethrown, so the caller continues normally.
                NetTrmpEnvironment.Logger.Error("数据错误信息：" + ex?.ToString());
            }

        }
    }
}
