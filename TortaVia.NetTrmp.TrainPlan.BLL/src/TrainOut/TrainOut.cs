/*
 * Business-layer entry point for external training projects. Most data methods pass the customer
 * token and their arguments straight to one data-access object and return its result. GetModel
 * reuses Search to fetch one record by id, and GetModelByCache wraps GetModel with the in-process
 * cache. GetActualCost is the one method that reshapes a result: it turns the first row of a table
 * into a rounded number. The two instance methods serve the audit workflow. One loads a project by
 * id, and the other reloads it once an audit ends and publishes it to the message queue, keyed by
 * customer and audit result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using static TortaVia.NetTrmp.Audit.Model.Constants;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOut;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    ///<summary>
    /// TrainOut
    ///</summary>
    public class TrainOut: IAuditable
    {
        /// <summary>
        /// Built once by the data-access factory during type initialization and shared by every
        /// static and instance method. It holds no customer state, so each call passes its own
        /// customer token. If the factory throws here, every later use of the class fails with a
        /// TypeInitializationException.
        /// </summary>
        private static readonly ITrainOut dal = DataAccess.CreatDalInstace<ITrainOut>();

        ///<summary>
        /// 是否存在该记录
        ///</summary>
        ///<param name="TrainOutId"></param>
        ///<returns>是否存在</returns>
        public static bool Exists(string customerToken,Guid TrainOutId ,string CompanyId=null)
        {
            // CompanyId is passed through as given, null included. How it narrows the existence
            // check is left to the data layer.
            return dal.Exists(customerToken,TrainOutId,CompanyId);
        }

        ///<summary>
        /// 增加一条数据
        ///</summary>
        public static bool Add(string customerToken,Model.TrainOut.TrainOut model)
        {
            // No check or defaulting is done here; the model goes to the data layer as built by
            // the caller.
            return dal.Add(customerToken,model);
        }

        ///<summary>
        /// 更新一条数据
        ///</summary>
        public static bool Update(string customerToken,Model.TrainOut.TrainOut model)
        {
            // The whole model is handed over; this method does not touch the cache entry that
            // GetModelByCache may hold.
            return dal.Update(customerToken,model);
        }

        ///<summary>
        /// 删除一条数据
        ///</summary>
        public static bool Delete(string customerToken,Guid TrainOutId, string CompanyId = null)
        {
            // The delete is keyed by the project id, with an optional company passed through
            // unchanged.
            return dal.Delete(customerToken,TrainOutId,CompanyId);
        }
        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainOut.TrainOut GetModel(string customerToken,Guid TrainOutId, string CompanyId = null)
        {
            // Only the id and company filters are set and every other filter stays null, so for a
            // unique id the list holds zero or one item.
            var list = Search<Model.TrainOut.TrainOut>(customerToken, TrainOutId,CompanyId);

            // A missing id yields null rather than an exception, so every caller of GetModel
            // receives null for an unknown project.
            return list.Count > 0 ? list[0] : null;
        }
        /// <summary>
        /// 得到线程池中缓存的数据
        /// </summary>
        public static Model.TrainOut.TrainOut GetModelByCache(string customerToken,Guid TrainOutId, string CompanyId = null)
        {

            // The key holds the customer token, company and project id, so each customer and
            // company filter has its own cached entry.
            string cacheKey = "TrainOutModel-" + customerToken + "-" + CompanyId + "-" + TrainOutId;
            // On a miss, the lambda runs GetModel and its result is stored under the key; on a
            // hit, the stored object is returned without a data-layer call. A null CompanyId
            // concatenates as an empty string, so for token "c1" the key reads
            // "TrainOutModel-c1--" followed by the id. A null CompanyId and an empty one share
            // that entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey, key => GetModel(customerToken,TrainOutId, CompanyId));

        }

        ///<summary>
        /// 列出全表记录
        ///</summary>
        public static List<T> Search<T>(string customerToken, Guid? TrainOutId = null, string CompanyId = null, string CompanyName = null, string ProjName = null, string ProjContent = null, DateTime? BeginTime = null, DateTime? EndTime = null, string TrainingLocation = null, decimal? CostBudgeting = null, string TravelType = null, int? AuditState = null, int? IsInnerOrOut = null, int? YearInfo = null, int? MonthInfo = null, int? IsNeedGetCertificate = null, int? PeopleLimitNum = null, string Remark = null, int? FiledStatus = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, int? isAnalysis = null, DateTime? beginTimeInfo = null, DateTime? endTimeInfo = null, string SrchText = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, string CompanyTypeCode = null, Guid? CurrencyId = null,PageInfo pageInfo=null) where T : Model.TrainOut.TrainOut, new()
        {
            // Each filter left null is passed as null, and pageInfo, when given, is forwarded for
            // paging. The new() constraint lets the data layer create instances of T, so callers
            // can ask for any subtype of the model that has a parameterless constructor.
            return dal.Search<T>(customerToken, TrainOutId, CompanyId, CompanyName, ProjName, ProjContent, BeginTime, EndTime, TrainingLocation, CostBudgeting, TravelType, AuditState, IsInnerOrOut, YearInfo, MonthInfo, IsNeedGetCertificate, PeopleLimitNum, Remark, FiledStatus, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, isAnalysis, beginTimeInfo, endTimeInfo, SrchText, ViewFormId, EditFormId, ExtendData, CompanyTypeCode, CurrencyId, pageInfo);
        }
        /// <summary>
        /// 获取外训项目搜索
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="SrchText"></param>
        /// <param name="CompanyId"></param>
        /// <param name="FiledStatus"></param>
        /// <param name="IsInnerOrOut"></param>
        /// <param name="ApplicationStatus"></param>
        /// <param name="BeginTrainingTime"></param>
        /// <param name="EndTrainingTime"></param>
        /// <param name="IsApplication"></param>
        /// <param name="CreatorInfo"></param>
        /// <param name="Username"></param>
        /// <param name="DelSign"></param>
        /// <param name="TrainOutStatus"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetTrainOutSearch(string customerToken, string SrchText = null, string CompanyId = null, int? FiledStatus = null, int? IsInnerOrOut = null, string ApplicationStatus = null, string BeginTrainingTime = null, string EndTrainingTime = null, string IsApplication = null, string CreatorInfo = null, string Username = null, int? DelSign = null, int? TrainOutStatus = null, PageInfo pageInfo = null)
        {
            // The training time bounds arrive as strings and are passed on unparsed, so their
            // format is whatever the data layer expects. The result is a raw DataTable, not
            // models.
            return dal.GetTrainOutSearch(customerToken, SrchText, CompanyId, FiledStatus, IsInnerOrOut, ApplicationStatus, BeginTrainingTime, EndTrainingTime, IsApplication, CreatorInfo, Username, DelSign, TrainOutStatus,pageInfo);
        }
        /// <summary>
        /// 事务保存外训计划单信息
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="trainoutModel"></param>
        /// <param name="empinfoList"></param>
        /// <param name="certificateList"></param>
        /// <returns></returns>
        public static bool InsertTrainOutData(string customerToken, Model.TrainOut.TrainOut trainoutModel, List<Model.TrainOut.TrainOutEmpInfo> empinfoList, List<Model.TrainOut.TrainOutCertificate> certificateList)
        {
            // Saves the project together with its employee and certificate lists in one data-layer
            // call; the lists are neither split nor validated here.
            return dal.InsertTrainOutData(customerToken, trainoutModel, empinfoList, certificateList);
        }
        /// <summary>
        /// 保存员工
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="empinfoList"></param>
        /// <param name="TrainOutId"></param>
        /// <param name="sCurUserName"></param>
        public static bool InsertEmpInfo(string customerToken, List<Model.TrainOut.TrainOutEmpInfo> empinfoList, Guid TrainOutId,string sCurUserName)
        {
            // Adds employees under an existing project id, passing sCurUserName on as given.
            return dal.InsertEmpInfo(customerToken, empinfoList, TrainOutId, sCurUserName);
        }
        /// <summary>
        /// 获取实际费用
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="TrainOutId"></param>
        /// <returns></returns>
        public static double GetActualCost(string customerToken, Guid TrainOutId, PageInfo pageInfo = null)
        {
            // One call fetches the cost table for this project, with pageInfo forwarded.
            DataTable table = dal.GetActualCost(customerToken, TrainOutId, pageInfo);
            // An empty table means no recorded cost, and the method returns 0.
            if (table.Rows.Count > 0)
            {
                // ToList reads every row, taking TrainOutId as a Guid and Cost as a decimal.
                // DataRow.Field throws InvalidCastException on a DBNull cell for these
                // non-nullable types, so a null in any row fails the whole call.
                var cost = table.AsEnumerable().Select(t => new
                {
                    trainOutId = t.Field<Guid>("TrainOutId"),
                    Cost = t.Field<decimal>("Cost")
                }).ToList();
                // Only the first row's Cost is used. The decimal passes through its string form
                // into a double and is rounded to two places, so 1234.5678 becomes 1234.57.
                return Math.Round(Convert.ToDouble(cost[0].Cost.ToString()), 2);
            }
            else
            {
                // This zero looks the same as a recorded cost of zero, so callers cannot tell the
                // two apart.
                return 0;
            }
        }

        /// <summary>
        /// 返回在指定时段内，开始培训的，而且申请通过的外训实施信息（外训费用统计使用）
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Begin"></param>
        /// <param name="End"></param>
        /// <returns></returns>
        public static DataTable GetValidTrainByDate(string customerToken, DateTime Begin, DateTime End)
        {
            // Unlike the report methods below, both date bounds are required here; the result is
            // whatever table the data layer builds.
            return dal.GetValidTrainByDate(customerToken, Begin, End);
        }
        /// <summary>
        /// 获取外训期数表内数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable TrainingNumberData(string customerToken, string companyId, DateTime? beginTime = null,
            DateTime? endTime = null, PageInfo pageInfo = null)
        {
            // This and the report methods after it share one shape: a company id, optional start
            // and end dates, and optional paging, all passed through. The columns of the returned
            // table are set by the data layer.
            return dal.TrainingNumberData(customerToken, companyId, beginTime, endTime, pageInfo);
        }
      
        /// <summary>
        /// 内训师统计
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable InternalTrainers(string customerToken, string companyId, DateTime? beginTime = null,DateTime? endTime = null, PageInfo pageInfo = null)
        {
            // Same pass-through shape as TrainingNumberData, reaching the data layer's trainer
            // statistics.
            return dal.InternalTrainers(customerToken, companyId, beginTime, endTime, pageInfo);
        }
        /// <summary>
        /// 外训统计（培训人员费用）
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable TrainingPersonnel(string customerToken, string companyId, DateTime? beginTime = null,DateTime? endTime = null,PageInfo pageInfo = null)
        {
            // Same pass-through shape, reaching the data layer's per-person cost statistics.
            return dal.TrainingPersonnel(customerToken, companyId,beginTime,endTime, pageInfo);
        }

        /// <summary>
        /// 实际发生费用统计
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable InternalActualCost(string customerToken, string companyId, DateTime? beginTime = null, DateTime? endTime = null
            , PageInfo pageInfo = null)
        {
            // Same pass-through shape, reaching the data layer's actual-cost statistics.
            return dal.InternalActualCost(customerToken, companyId, beginTime, endTime, pageInfo);
        }
        /// <summary>
        /// 外训费用统计
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable ActualGoingOutCost(string customerToken, string companyId, DateTime? beginTime = null, DateTime? endTime = null, PageInfo pageInfo = null)
        {
            // Same pass-through shape, reaching the data layer's external-training cost
            // statistics.
            return dal.ActualGoingOutCost(customerToken, companyId, beginTime, endTime, pageInfo);
        }
        /// <summary>
        /// 外出培训统计
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable ActuallyGoOut(string customerToken, string companyId, DateTime? beginTime = null, DateTime? endTime = null, PageInfo pageInfo = null)
        {
            // Same pass-through shape, reaching the data layer's going-out statistics.
            return dal.ActuallyGoOut(customerToken, companyId, beginTime, endTime, pageInfo);
        }
        /// <summary>
        /// 外部师资统计
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="yearInfo"></param>
        /// <param name="statisticsType"></param>
        /// <param name="teacherType"></param>
        /// <param name="companyId"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="auditState"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetSourceTeachers(string customerToken, int? yearInfo = null, string statisticsType = null, int? teacherType = null,
                                                  string companyId = null, DateTime? beginTime = null, DateTime? endTime = null, int? auditState = null, PageInfo pageInfo = null)
        {
            // Every filter after the token is optional and is forwarded in the same order, with
            // statisticsType kept as a string.
            return dal.GetSourceTeachers(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);
        }

        /// <summary>
        /// 转授员工查询
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="userName"></param>
        /// <param name="companyId"></param>
        /// <param name="isInnerOrOut"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetOutUserList(string customerToken, string userName, string companyId, int isInnerOrOut, DateTime beginTime, DateTime endTime, PageInfo pageInfo)
        {
            // Unlike the other queries, every argument here is required, including the date range
            // and pageInfo.
            return dal.GetOutUserList(customerToken, userName, companyId, isInnerOrOut, beginTime, endTime, pageInfo);
        }
        /// <summary>
        /// MQ专用，事务保存外训计划单信息
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="trainoutModel"></param>
        /// <param name="empinfoList"></param>
        /// <returns></returns>
        public static bool InsertTrainOutData(string customerToken, List<Model.TrainOut.TrainOut> trainoutModel, List<Model.TrainOut.TrainOutEmpInfo> empinfoList)
        {
            // This overload takes a list of projects and no certificates. It calls the data
            // layer's InsertTrainOut, a different method from the one the overload above reaches.
            return dal.InsertTrainOut(customerToken, trainoutModel, empinfoList);
        }

        #region 审批流接口实现

            /// <summary>
            /// 返回审计模型
            /// </summary>
            /// <param name="proj_id"></param>
            /// <param name="companyId"></param>
            /// <returns></returns>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // The company is mapped to its customer. If no customer is found, the ?. operator
            // yields a null token, which is still passed on to the lookup.
            var customerToken = Customer.GetRelatedCustomer(companyId)?.CustomerToken;

            // The project is looked up by id alone, with no company filter, and null is returned
            // when none matches. Returning it as IAuditBase requires the training-out model type
            // to implement that interface.
            return GetModel(customerToken, proj_id);
        }
        /// <summary>
        /// 审核完成时，发送审计结果到MQ
        /// </summary>
        /// <param name="proj_id">业务Id</param>
        /// <param name="type_id">审计流类型Id</param>
        /// <param name="projCompany">项目公司</param>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            // Uses the same company-to-customer mapping as GetAuditModel.
            var customerToken = Customer.GetRelatedCustomer(projCompany)?.CustomerToken;

            // The record is reloaded from the data layer, not from the cache, so the message
            // carries the AuditState currently stored.
            var model = GetModel(customerToken, proj_id);

            // A new publisher is created for each completed audit, set up for a topic exchange and
            // the model's MessageTypeId.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.TrainOut.TrainOut>(new PublishSetting<Model.TrainOut.TrainOut>
            {
                ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = Model.TrainOut.TrainOut.MessageTypeId
            });
            // The key is the customer token, a dot, and the name of the StepResult member whose
            // value equals AuditState. A value with no named member prints as its number, and a
            // null token leaves the key starting with the dot. For token "c1", the key is "c1."
            // followed by the result name.
            var routingKey = customerToken + "." + ((StepResult)model.AuditState);
            // The whole reloaded model is the message body.
            publisher.MessagePublish(model, routingKey);
        }
        #endregion
    }
}
