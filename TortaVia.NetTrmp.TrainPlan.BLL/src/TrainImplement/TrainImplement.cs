/*
 * Business logic for training implementations with two roles: a static facade that hands each call
 * and its customer token to a shared data-access instance, and an instance implementation of the
 * audit interface. The audit callbacks resolve a company to a customer token and load the
 * implementation. On completion they publish it to a headers-exchange queue with a header built
 * from its id and audit result, pass it to SendImplementMessage40, and for one fixed token also
 * publish an integral message. SvaeIntegralSync runs integral summing on a background thread.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.Logger;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using System.Threading;
using TortaVia.Push;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    /// <summary>
    /// 培训实施业务逻辑类TrainImplement
    /// </summary>
    public class TrainImplement : IAuditable
    {
        /// <summary>
        /// Built once through the factory and shared by all static methods and by the audit
        /// callbacks.
        /// </summary>
        private readonly static ITrainImplement dal = DataAccess.CreatDalInstace<ITrainImplement>();

        #region  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, Model.TrainImplement.TrainImplement model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, Model.TrainImplement.TrainImplement model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken,Guid ImpId)
        {
            return dal.Delete(customerToken,ImpId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainImplement.TrainImplement GetModel(string customerToken,Guid? ImpId=null,Guid?TrainProgramId=null)
        {
            List<Model.TrainImplement.TrainImplement> list = Search<Model.TrainImplement.TrainImplement>(customerToken,ImpId,TrainProgramId);
            // The null-conditional guards against a null list. With several matches only the first
            // is returned, so callers should pass a filter that identifies one record, such as
            // ImpId.
            return list?.FirstOrDefault();
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static Model.TrainImplement.TrainImplement GetModelByCache(string customerToken, Guid ImpId, Guid? TrainProgramId = null)
        {
            string CacheKey = "TrainImplementModel-" + ImpId;
            // The key uses only ImpId, so TrainProgramId has no effect on a hit; the lookup
            // delegate runs only when the key is missing.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(CacheKey, key => GetModel(customerToken, ImpId, TrainProgramId));
        }

        public static List<T> Search<T>(
            string customerToken, 
            Guid? ImpId = null,
            Guid? TrainProgramId = null,
            Guid? PlanDetailId=null,
            decimal? Cost = null,
            decimal? CountClassHour = null,
            decimal? ScorePercentage = null,
            int? AssessSwitch = null,
            Guid? EvaluationId = null,
            int? IsEvaluation = null,
            int? AuditState = null,
            int? DeleteSign = null,
             string Creator = null,
             DateTime? CreateTime = null,
             string UpdateUser = null,
             DateTime? UpdateTime = null,
            string CompanyID = null,
             DateTime? SatifyTableTime = null,
             Guid? TrainingClassId = null,
             string TrainingClassName = null,
             PageInfo pageInfo = null
            ) where T : Model.TrainImplement.TrainImplement, new()
        {
            // Arguments are passed by position, so their order here must match the
            // ITrainImplement.Search signature exactly. Many neighbouring parameters share a type
            // (several Guid?, decimal?, int? and string), so a swap would still compile but would
            // filter on the wrong column.
            return dal.Search<T>(customerToken, ImpId,TrainProgramId,PlanDetailId,Cost,CountClassHour,ScorePercentage,AssessSwitch,
                EvaluationId,IsEvaluation,AuditState,DeleteSign,Creator,CreateTime,UpdateUser,UpdateTime,CompanyID,SatifyTableTime,TrainingClassId,
                TrainingClassName,pageInfo);
        }
        #endregion  ExtensionMethod

        /// <summary>
        /// 获取列表
        /// </summary>
        public static DataTable GetList(string customerToken, string applyId = null, string searchText = null, string moudleCode = null, Guid? levelPlanId = null, int? yearInfo = null, int? planTypes = null)
        {
            // Every filter is optional and is passed through as given. The result is an untyped
            // DataTable, so callers read its columns by name.
            return dal.GetList(customerToken, applyId, searchText,moudleCode,levelPlanId, yearInfo, planTypes);
        }

        public static DataTable LANVIVOGetTrainingNoticeList(string customerToken, string applyId = null, string searchText = null, string moudleCode = null, Guid? levelPlanId = null, int? yearInfo = null, int? planTypes = null,List<Guid> TrainingNoticeData =null)
        {
            // Takes the same filters as GetList plus an optional list of ids, all forwarded
            // unchanged to the data layer.
            return dal.LANVIVOGetTrainingNoticeList(customerToken, applyId, searchText, moudleCode, levelPlanId, yearInfo, planTypes,TrainingNoticeData);
        }

        /// <summary>
        /// 添加培训实施及其附属信息
        /// </summary>
        public static bool AddTran(string customerToken, Model.TrainImplement.TrainImplement implementInfo = null,
            List<Model.TrainImplement.TrainImpCourse> courseList = null,
            List<Model.TrainImplement.TrainImpExam> examList = null,
            List<Model.TrainImplement.TrainImpStudent> studentList = null,
            List<Model.TrainImplement.TrainingImpCost> costList = null, List<Model.TrainImplement.TrainingImpEvaluate> evaluateList = null, 
            List<Model.TrainImplement.TrainImpExamScore> impExamScore=null)
        {
            // The implementation and its courses, exams, students, costs, evaluations and exam
            // scores are all optional and are handed over together in one call; how they are
            // stored is left to the data layer.
            return dal.AddTran(customerToken, implementInfo, courseList, examList, studentList, costList, evaluateList, impExamScore);
        }

        /// <summary>
        /// 删除培训实施及附属子表
        /// </summary>
        public static bool DeleteTran(string customerToken, Guid impId,bool isTrainingClass=false)
        {
            // isTrainingClass is forwarded unchanged; the data layer decides what it changes in
            // the delete.
            return dal.DeleteTran(customerToken, impId, isTrainingClass);
        }

        public static bool DeleteTrainImplement(string customerToken, Guid PlanDetailId)
        {
            // Unlike Delete and DeleteTran, this call identifies rows by plan detail id rather
            // than by implementation id.
            return dal.DeleteTrainImplement(customerToken, PlanDetailId);
        }

        /// <summary>
        /// 获取课时-计划课时，否则总课时
        /// </summary>
        public static decimal GetSumClassHour(
            string customerToken, 
            Guid[] PlanDetailId)
        {
           // Takes an array so that the class hours of several plan details come back as one
           // decimal total.
           return dal.GetSumClassHour(customerToken,PlanDetailId);
        }

        /// <summary>
        /// 获取课时-项目计划课时
        /// </summary>
        public static decimal GetSumProgramClassHour(string customerToken, Guid[] PlanDetailId)
        {
            return dal.GetSumProgramClassHour(customerToken, PlanDetailId);
        }

        /// <summary>
        /// 获取当年全部的培训实施
        /// </summary>
        public static List<Model.TrainImplement.TrainImplement> Search(string customerToken, int YearInfo)
        {
           // Returns every implementation for one year as a typed list, whereas GetList returns a
           // DataTable.
           return dal.Search(customerToken, YearInfo);
        }

        public static DataTable GetStudentImplement(
               string customerToken,
               Guid? ImpId = null,
               Guid? TrainProgramId = null,
               string ApplyId = null,
               Guid? PlanDetailId = null,
               decimal? Cost = null,
               decimal? CountClassHour = null,
               decimal? ScorePercentage = null,
               int? AssessSwitch = null,
               Guid? EvaluationId = null,
               int? IsEvaluation = null,
               int? AuditState = null,
               int? DeleteSign = null,
               string Creator = null,
               DateTime? CreateTime = null,
               string UpdateUser = null,
               DateTime? UpdateTime = null,
               string CompanyId = null,
               DateTime? SatifyTableTime = null,
               Guid? TrainingClassId = null,
               string TrainingClassName = null,
               string PlanTime = null,
               int? YearInfo = null)
        {
            // The same positional hand-off as Search: the order of the many optional filters must
            // match the data-layer signature.
            return dal.GetStudentImplement(customerToken, ImpId, TrainProgramId, ApplyId, PlanDetailId, Cost, CountClassHour,
                                           ScorePercentage, AssessSwitch, EvaluationId, IsEvaluation, AuditState, DeleteSign,
                                           Creator, CreateTime, UpdateUser, UpdateTime, CompanyId, SatifyTableTime, TrainingClassId,
                                           TrainingClassName, PlanTime, YearInfo);
        }
        #endregion  BasicMethod

        #region IAudit接口实现
        public IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            // The audit framework passes only a project id and a company, so the customer token is
            // resolved from the company first. proj_id is then used as the implementation id.
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // Goes through the cache, so the audit view may receive an object loaded earlier
            // rather than a fresh read.
            return GetModelByCache(customerToken,proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            string customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // A direct read rather than the cached copy, so the published message reflects the
            // stored audit state. proj_id must match an existing record, because the lines below
            // read its fields with no null check.
            var implementinfo = GetModel(customerToken, proj_id);

            // A new publisher is created on each completion. It uses a headers exchange and the
            // model's message type id so that subscribers can pick out these messages.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.TrainImplement.TrainImplement>(new PublishSetting<Model.TrainImplement.TrainImplement>
            {
                ExchangeType = MessageQueue.ExchangeTypeEnum.Headers,
                MessageTypeId = Model.TrainImplement.TrainImplement.MessageTypeId
            });
            // The header is the implementation id, a dot, then the audit state cast to
            // Constants.StepResult. The state formats as the enum member name when the value is
            // defined, or as the bare number otherwise.
            string headerInfo = string.Format("{0}.{1}", implementinfo.ImpId, (Constants.StepResult) implementinfo.AuditState);
            publisher.MessagePublish(implementinfo,headerInfo);

            // Runs after the queue publish, so it is reached only if publishing did not throw.
            SendImplementMessage40.Instance.Add(customerToken, implementinfo);

            // The integral message is sent only when the token equals this fixed value; every
            // other customer gets just the implementation message.
            if (customerToken == "nettrmp.app.customer.evralix")
            {
                //发布培训积分队列消息
                var integralPublisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<IntegralPeopleMQ>(new PublishSetting<IntegralPeopleMQ>
                {
                    ExchangeType = MessageQueue.ExchangeTypeEnum.Headers,
                    MessageTypeId = IntegralPeopleMQ.MessageTypeId
                });
                var integralHeaderInfo = string.Format("{0}.{1}", implementinfo.ImpId, (Constants.StepResult)implementinfo.AuditState);
                // The message carries only the implementation id, the program id and the customer
                // token.
                var integralInfo = new IntegralPeopleMQ
                {
                    ImpId = implementinfo.ImpId,
                    ProgramId = implementinfo.TrainProgramId,
                    Token = customerToken
                };
                // Published with headerInfo, the same id.state header used for the implementation
                // message.
                integralPublisher.MessagePublish(integralInfo, headerInfo);
            }

        }
        #endregion


        /// <summary>
        /// 积分汇总回调方法
        /// </summary>
        public static void SvaeIntegralSync(string customerToken, Guid impId, Guid trainProgramId, Model.TrainImplement.TrainImplement trainImplement)
        {
            // A new thread is started on each call and is not joined, so the method returns before
            // the summing finishes and the caller gets back neither a result nor an error.
            new Thread(()=> {
                try
                {
                    TrainIntegral_DRANODEX.SvaeIntegral(customerToken, impId, trainProgramId);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged here. Without this catch, an unhandled exception on
                    // this thread would end the process.
                    NetTrmpEnvironment.Logger.Error(ex);
                }
            }).Start();
        }

        /// <summary>
        /// Nested serializable settings holder made of string values and two switches. The explicit
        /// parameterless constructor lets code create an empty instance and fill in the properties
        /// afterwards.
        /// </summary>
        [Serializable]
        public class Setting
        {
            public Setting() { }
            public string ak { get; set; }
            public string sk { get; set; }
            public string url { get; set; }
            public bool switchState { get; set; }
            public string beginTime { get; set; }
            public string endTime { get; set; }
            public bool sync { get; set; }
        }
    }
}
