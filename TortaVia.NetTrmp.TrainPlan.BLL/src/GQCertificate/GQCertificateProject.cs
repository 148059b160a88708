/*
 * Business layer for certificate training and review projects, which also serves as the audit
 * callback for them through IAuditable. CRUD and list queries pass straight to one data-access
 * object for IGQCertificateProject. When an audit ends, OnAuditCompleted reads the project from
 * storage and publishes it on a topic exchange. For enrollment audits it then creates or updates
 * the matching StuApply, and afterwards it creates or updates the GQCertificateImp record for the
 * project. GetAuditModel hands the project to the audit side through the in-process cache, keyed
 * by project ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using Constants = TortaVia.NetTrmp.Audit.Model.Constants;
using Implement = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    /// <summary>
    /// 证件培训、复审关联项目表
    /// </summary>
    public class GQCertificateProject  :IAuditable
    {
        /// <summary>
        /// Created once and shared by every instance and static call.
        /// </summary>
        private static readonly IGQCertificateProject dal = DataAccess.CreatDalInstace<IGQCertificateProject>();

        /// <summary>
        /// 添加一条数据
        /// </summary>
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新证件培训、复审关联项目表
        /// </summary>
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除证件培训、复审关联项目表
        /// </summary>
        public static bool Delete(string customerToken, Guid ProjectId)
        {
            // Deletes by ProjectId; the model cached under this ID by GetModelByCache is not
            // removed here.
            return dal.Delete(customerToken, ProjectId);
        }

        /// <summary>
        /// 获取一个 <see cref="GQCertificateProject"/>Model
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject GetModel(string customerToken, Guid ProjectId)
        {
            // Returns the first match of a ProjectId-only Search, or null.
            return Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject>(customerToken, ProjectId: ProjectId)?.FirstOrDefault();
        }

        /// <summary>
        /// 根据缓存获取一个 <see cref="GQCertificateProject"/>Model
        /// </summary>
        public static TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject GetModelByCache(string customerToken, Guid ProjectId)
        {
            //证件培训、复审关联项目表（TortaVia.TrainPlan.Model.GQCertificate.GQCertificateProject）单个Model的缓存key键
            string InfoModelCacheKey = "GQCertificateProjectModel-" + ProjectId;
            // The key holds only ProjectId, so every customer token reads the same cached entry
            // for a given project.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(InfoModelCacheKey, key => GetModel(customerToken, ProjectId));
        }

        /// <summary>
        /// 搜索查询证件培训、复审关联项目表
        /// </summary>
        /// <param name="customerToken">参数说明...</param>
        /// <param name="ProjectId">唯一标识</param>
        /// <param name="PlanDetailId">计划明细ID</param>
        /// <param name="CompanyId">所属公司</param>
        /// <param name="TrainName">项目名称</param>
        /// <param name="TrainPeriod">培训期数</param>
        /// <param name="TrainCode">培训编号</param>
        /// <param name="ClassHour">课时</param>
        /// <param name="Credit">学分</param>
        /// <param name="Remark">备注</param>
        /// <param name="TrainObject">培训对象</param>
        /// <param name="TrainDate">培训时间</param>
        /// <param name="ApplyType">办理类型（1：证件取得申请；2：证件增项；3：证件复审）</param>
        /// <param name="TrainAddress">培训地点</param>
        /// <param name="ApplyDeadline">申请结束时间</param>
        /// <param name="ApplyChargerID">项目联系人工号</param>
        /// <param name="Status">项目状态（-1：已删除；0：未开始；1：已开始；2：已完成）</param>
        /// <param name="AuditState">审核状态（0：编辑中；1：审核中；2：审核完成；-1：退回；-2：终止）</param>
        /// <param name="ViewFormId">单据查看页完整URL</param>
        /// <param name="EditFormId">单据修改页完整URL</param>
        /// <param name="ExtendData">扩展数据</param>
        /// <param name="Creator">创建人</param>
        /// <param name="CreateTime">创建时间</param>
        /// <param name="UpdateUser">更新人</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="DeleteSign">删除标记</param>
        /// <param name="pageInfo">分页信息</param>
        public static List<T> Search<T>(string customerToken, Guid? ProjectId = null, Guid? PlanDetailId = null, string CompanyId = null, string TrainName = null, int? TrainPeriod = null, string TrainCode = null, decimal? ClassHour = null, decimal? Credit = null, string Remark = null, string TrainObject = null, string TrainDate = null, int? ApplyType = null, string TrainAddress = null, DateTime? ApplyDeadline = null, string ApplyChargerID = null, int? Status = null, int? AuditState = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, Guid? SpecialWrokId = null, Guid? SpecialProjectId = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject, new()
        {
            // Pass-through of all filters, SpecialWrokId and SpecialProjectId included, with null
            // meaning the filter was not given.
            return dal.Search<T>(customerToken, ProjectId, PlanDetailId, CompanyId, TrainName, TrainPeriod, TrainCode, ClassHour, Credit, Remark, TrainObject, TrainDate, ApplyType, TrainAddress, ApplyDeadline, ApplyChargerID, Status, AuditState, ViewFormId, EditFormId, ExtendData, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, SpecialWrokId, SpecialProjectId, pageInfo);
        }

        /// <summary>
        /// 获取证件培训复审列表
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="typeId"></param>
        /// <param name="serachText"></param>
        /// <param name="auditState"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetSearchList(string customerToken, string companyId, int typeId, string serachText, int auditState,PageInfo pageInfo,string chargerId)
        {
            // Returns the data layer's DataTable as it is; nothing here maps it to models.
            return dal.GetSearchList(customerToken, companyId, typeId, serachText, auditState, pageInfo, chargerId);
        }
        /// <summary>
        /// Same shape as GetSearchList plus graduateState, with filtering and paging left to the
        /// data layer.
        /// </summary>
        public static DataTable GetOverview(string customerToken, string companyId, int typeId, string serachText, int auditState,int graduateState, PageInfo pageInfo)
        {
            return dal.GetOverview(customerToken, companyId, typeId, serachText, auditState, graduateState, pageInfo);
        }
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            // The company that owns the project decides which customer token every read and write
            // below uses.
            var tokenCustomer = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);

            // Reads through GetModel, meaning storage rather than the cache, so the published
            // model reflects the stored state.
            var model = GetModel(tokenCustomer, proj_id);
            // A new publisher is created on each call, typed to the project model, set to a topic
            // exchange and tagged with the project's MessageTypeId.
            var pulisher = NetTrmpEnvironment.MessageQueue.CreatPublisher(new PublishSetting<Model.GQCertificate.GQCertificateProject>()
            {
                ExchangeType = ExchangeTypeEnum.Topic,
                MessageTypeId = Model.GQCertificate.GQCertificateProject.MessageTypeId
            });

            // The routing key is the project ID, a dot, and AuditState cast to
            // Constants.StepResult. A defined enum value prints its member name and an undefined
            // number prints as digits, so subscribers can bind per project or per result.
            pulisher.MessagePublish(model, $"{model.ProjectId}.{(Constants.StepResult)model.AuditState}");


            // A second read of the same project. If it returns null, the enrollment step is
            // skipped, but the implementation step below still dereferences project.
            var project = GetModel(tokenCustomer, proj_id);
            // Any IsSign other than 1, or a null project, skips the StuApply step entirely.
            if (project != null && project.IsSign == 1) //如果是报名审核
            {
                int type = 0;
                // Maps ApplyType to the StuApply ProjType as 1→2, 2→3, 3→4 and 4→6, and any other
                // value leaves 0. For example, a review project with ApplyType 3 becomes ProjType
                // 4.
                switch (project.ApplyType)
                {
                    case 1:
                        type = 2; //获证
                        break;
                    case 2:
                        type = 3; //增项
                        break;
                    case 3:
                        type = 4; //复审
                        break;
                    case 4:
                        type = 6; //证件注销
                        // Only for cancellation does the StuApply belong to ApplyCompany;
                        // projCompany is reassigned here and used as Company below.
                        projCompany = project.ApplyCompany;
                        break;
                    default:
                        break;
                }

                // Undeleted applications for this project. The first one's ID is reused so that
                // the write below updates it instead of adding another.
                var list = ImplementProcess.StuApply.Search<StuApply>(tokenCustomer, ProjID: project.ProjectId, DelSign: 0).ToList();
                var guid = Guid.NewGuid();
                if (list.Count > 0)
                {
                    guid = list[0].ID;
                }

                // The int cast truncates ClassHour toward zero, so 7.5 becomes 7 and null becomes
                // 0. ApplyDeadline and ApplyStartTime are read with .Value, so both must have
                // values here.
                var stuModel = new StuApply
                {
                    ID =guid ,
                    ProjID = project.ProjectId,
                    ProjType = type,
                    Name = project.TrainName,
                    CourseTime = (int)project.ClassHour.GetValueOrDefault(),
                    TrainObject = project.TrainObject,
                    TrainSTime = project.TrainStartDate,
                    TrainETime = project.TrainEndDate,
                    Place = project.TrainAddress,
                    ChargerId = project.ApplyChargerID,
                    ChargerPhone = project.ApplyChargerPhone,
                    State = 0,
                    Creator = project.ApplyChargerID,
                    AddTime = project.CreateTime,
                    TrainInfo = project.Remark,
                    Company = projCompany,
                    LevelPlanId = Guid.Empty,
                    EndTime = project.ApplyDeadline.Value,
                    IsApplyNum = project.IsApplyNum.GetValueOrDefault(),
                    ApplyNum = project.ApplyNum.GetValueOrDefault(),
                    StartTme = project.ApplyStartTime.Value,
                    MoudleCode = "",
                    DelSign = 0
                };
                // Uses the same Count test as the ID choice: a reused ID goes to Update and a
                // fresh one to Add.
                if (list.Count > 0)
                {
                    ImplementProcess.StuApply.Update(tokenCustomer, stuModel);
                }
                else
                {
                    ImplementProcess.StuApply.Add(tokenCustomer, stuModel);
                }
            }

            // Runs for every audit completion, enrollment or not, looking up the project's
            // undeleted implementation records so the first one's ImpId can be reused.
            var listImp = GQCertificateImp.Search<Model.GQCertificate.GQCertificateImp>(tokenCustomer, ProjectID: project.ProjectId, DeleteSign: 0).ToList();
            var impId = Guid.NewGuid();
            if (listImp.Count > 0)
            {
                impId = listImp[0].ImpId;
            }
            // AuditState 0, DeleteSign 0 and CreateTime set to now are filled in on both paths, so
            // on the update path they are passed to Update along with the project fields.
            var modelImp = new Model.GQCertificate.GQCertificateImp
            {
                ImpId = impId,
                ProjectID = project.ProjectId,
                CompanyId = project.CompanyId,
                AuditState = 0,
                CreateTime = DateTime.Now,
                Creator = project.Creator,
                DeleteSign = 0,
                ApplyType =project.ApplyType,
                ProjectName=project.TrainName
            };

            // An existing record is updated under its reused ImpId; otherwise a new record is
            // added with the fresh Guid.
            if (listImp.Count > 0)
            {
                 GQCertificateImp.Update(tokenCustomer, modelImp);
            }
            else
            {
                GQCertificateImp.Add(tokenCustomer, modelImp);
            }
        }

     

        /// <summary>
        /// Gives the audit side the audited project: the token comes from the company, then the
        /// model is read through the in-process cache keyed only by project ID rather than from
        /// storage.
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id,string projCompany)
        {
            var tokenCustomer = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            return GetModelByCache(tokenCustomer, proj_id);
        }
    }


}
