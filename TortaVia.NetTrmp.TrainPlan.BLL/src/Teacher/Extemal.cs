/*
 * Business-layer wrapper for external-teacher records. Add, update, delete and the two searches
 * pass the caller's customer token straight to a data-access object that is created once. A single
 * record is read through Search filtered by id, taking the first match. GetModelByCache keeps that
 * result in the in-process cache, and Update and Delete evict that entry before writing. As an
 * IAuditable, the class turns a company id into a customer token and loads the record for the
 * audit flow. When an audit completes, it publishes the record to a direct exchange, routed by
 * token and audit state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Teacher;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using Customer = TortaVia.NetTrmp.Common.BLL.Customer;
using CommonCustomer = TortaVia.NetTrmp.Common.Model.Customer;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher
{
    /// <summary>
    /// 外部教师
    /// </summary>
    public class Extemal : IAuditable
    {
        /// <summary>
        /// The static readonly initializer runs once for the type, so every static method and both
        /// instance audit methods share this one data-access object.
        /// </summary>
        private static readonly IExtemal dal = DataAccess.CreatDalInstace<IExtemal>();
        #region 添加

        /// <summary>
        /// 添加
        /// </summary>
        public static bool Add(string customerToken, TrainPlan.Model.Teacher.Extemal model)
        {
            return dal.Add(customerToken, model);
        }

        #endregion

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        public static bool Update(string customerToken, TrainPlan.Model.Teacher.Extemal model)
        {
            // The cache entry is evicted before the write, so a later GetModelByCache reloads from
            // the data layer instead of returning the old record. The eviction happens whether or
            // not the update then succeeds.
            DeleteCache(customerToken, model.ExTeacherID);

            return dal.Update(customerToken, model);
        }
        #endregion

        #region 删除

        /// <summary>
        /// 删除
        /// </summary>
        public static bool Delete(string customerToken, Guid ExTeacherID)
        {
            // The entry is evicted first so a cached read after deletion does not keep returning
            // the removed teacher.
            DeleteCache(customerToken, ExTeacherID);

            return dal.Delete(customerToken, ExTeacherID);
        }

        #endregion

        #region 获取实体

        /// <summary>
        /// 获取实体
        /// </summary>
        public static TrainPlan.Model.Teacher.Extemal GetModel(string customerToken, Guid ExTeacherID)
        {
            // Only ExTeacherID is set and every other filter stays null. The null-conditional
            // returns null if Search returns null, and FirstOrDefault returns null when nothing
            // matches.
            return Search<TrainPlan.Model.Teacher.Extemal>(customerToken, ExTeacherID: ExTeacherID)?.FirstOrDefault();
        }

        public static void DeleteCache(string customerToken, Guid ExTeacherID)
        {
            // This key must be built exactly as in GetModelByCache, or the eviction misses the
            // cached entry. It contains only the teacher id, not the customer token.
            var key = $"ExtemalModel-{ExTeacherID}";
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        public static TrainPlan.Model.Teacher.Extemal GetModelByCache(string customerToken, Guid ExTeacherID)
        {
            var key = $"ExtemalModel-{ExTeacherID}";
            // The loader lambda calls GetModel with this token and id, so the cached value has the
            // same shape as an uncached GetModel result.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, k => GetModel(customerToken, ExTeacherID));
        }
        #endregion

        #region 查询
        /// <summary>
        /// All arguments are forwarded positionally to dal.Search, so their order here must stay in
        /// step with the IExtemal signature. Reordering either side would silently bind a value to
        /// the wrong filter wherever the types agree.
        /// </summary>
        public static List<T> Search<T>(string customerToken,
                Guid? ExTeacherID = null,
                string RealName = null,
                string IDCard = null,
                 string Sex = null,
                string Degree = null,
                string JobTitle = null,
                 string Job = null,
                string Strength = null,
                string Qualification = null,
                string CompanyName = null,
                decimal? ClassHourStandard = null,
                string BankAccount = null,
                string Telephone = null,
                string FileName = null,
                int? YearInfo = null,
                int? MonthInfo = null,
                int? AuditState = null,
                Guid? FileID = null,
                Guid? ViewFormId = null,
                Guid? EditFormId = null,
                string ExtendData = null,
                int? DeleteSign = null,
                string Creator = null,
                DateTime? CreateTime = null,
                string UpdateUser = null,
                DateTime? UpdateTime = null,
                int? teacherState = null,
                bool? isFilter = null,
                PageInfo pageInfo = null)
                where T : Model.Teacher.Extemal, new()
        {
            return dal.Search<T>(customerToken,
                ExTeacherID,
                RealName,
                IDCard,
                Sex,
                Degree,
                JobTitle,
                Job,
                Strength,
                Qualification,
                CompanyName,
                ClassHourStandard,
                BankAccount,
                Telephone,
                FileName,
                YearInfo,
                MonthInfo,
                AuditState,
                FileID,
                ViewFormId,
                EditFormId,
                ExtendData,
                DeleteSign,
                Creator,
               CreateTime,
                UpdateUser,
                UpdateTime,
                teacherState,
                isFilter,
                pageInfo
            );
        }


        /// <summary>
        /// This is the same pass-through as Search, but it calls dal.SearchList and adds a Company
        /// filter just before pageInfo. The positional order again has to match the data-layer
        /// method.
        /// </summary>
        public static List<T> SearchList<T>(string customerToken,
               Guid? ExTeacherID = null,
               string RealName = null,
               string IDCard = null,
                string Sex = null,
               string Degree = null,
               string JobTitle = null,
                string Job = null,
               string Strength = null,
               string Qualification = null,
               string CompanyName = null,
               decimal? ClassHourStandard = null,
               string BankAccount = null,
               string Telephone = null,
               string FileName = null,
               int? YearInfo = null,
               int? MonthInfo = null,
               int? AuditState = null,
               Guid? FileID = null,
               Guid? ViewFormId = null,
               Guid? EditFormId = null,
               string ExtendData = null,
               int? DeleteSign = null,
               string Creator = null,
               DateTime? CreateTime = null,
               string UpdateUser = null,
               DateTime? UpdateTime = null,
               int? teacherState = null,
               bool? isFilter = null,
               string Company = null,
               PageInfo pageInfo = null)
               where T : Model.Teacher.Extemal, new()
        {
            return dal.SearchList<T>(customerToken,
                ExTeacherID,
                RealName,
                IDCard,
                Sex,
                Degree,
                JobTitle,
                Job,
                Strength,
                Qualification,
                CompanyName,
                ClassHourStandard,
                BankAccount,
                Telephone,
                FileName,
                YearInfo,
                MonthInfo,
                AuditState,
                FileID,
                ViewFormId,
                EditFormId,
                ExtendData,
                DeleteSign,
                Creator,
               CreateTime,
                UpdateUser,
                UpdateTime,
                teacherState,
                isFilter,
                Company,
                pageInfo
            );
        }

        #endregion

        #region 提供审核业务

        /// <summary>
        /// proj_id is used directly as the external teacher id. The company id is mapped to a
        /// customer, and if no customer is found the token is null and GetModel is still called
        /// with it.
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            CommonCustomer customer = Customer.GetRelatedCustomer(companyId?.ToString());
            string customerToken = customer?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }

        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            CommonCustomer customer = Customer.GetRelatedCustomer(projCompany?.ToString());
            string customerToken = customer?.CustomerToken;

            Model.Teacher.Extemal model = GetModel(customerToken, proj_id);

            // A new publisher is created on every completion, using a direct exchange and the
            // model's MessageTypeId. Consumers therefore receive messages only on an exact
            // routing-key match.
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.Teacher.Extemal>(new MessageQueue.PublishSetting<Model.Teacher.Extemal>
            {
                ExchangeType = MessageQueue.ExchangeTypeEnum.Direct,
                MessageTypeId = Model.Teacher.Extemal.MessageTypeId
            });

            // The routing key is the token, a dot, and the audit state cast to StepResult. Enum
            // formatting gives the member name, or the plain number if the value has no member.
            // For example, token "t1" with a state whose member is X becomes "t1.X".
            var routingKey = $"{customerToken}.{(Constants.StepResult)model.AuditState}";
            publisher.MessagePublish(model, routingKey);
        }
        #endregion
    }
}
