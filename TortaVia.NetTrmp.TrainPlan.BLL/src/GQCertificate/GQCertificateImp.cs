/*
 * Business logic for certificate admission applications. The static methods pass calls to a shared
 * data-access object. GetModel and GetModelByCache build on Search. The IAuditable members react
 * to audit events. When an approval completes, OnAuditCompleted loads the application and
 * publishes it to a topic exchange. Then, depending on ApplyType 1 to 4, it moves the project's
 * passed applicant rows to the Audit state and writes one certificate ledger record per applicant.
 * GetAuditModel resolves the customer token from the company and returns the cached model.
 */
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GQModel = TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using People = TortaVia.NetTrmp.Common.BLL.People;
using PeopleModel = TortaVia.NetTrmp.Common.Model.People;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    /// <summary>
    /// 操作证准入申请 BLL
    /// </summary>
    public class GQCertificateImp : IAuditable
    {
        /// <summary>
        /// Created once, during static initialization, through the data-access factory, and shared
        /// by every static method here. If the factory throws, the type cannot be initialized and
        /// no member is usable.
        /// </summary>
        private static readonly IGQCertificateImp dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<IGQCertificateImp>();

        #region public methods
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public static bool Add(string customerToken, GQModel.GQCertificateImp model)
        {
            // Forwards unchanged to the data layer; the boolean result comes straight from it.
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public static bool Update(string customerToken, GQModel.GQCertificateImp model)
        {
            return dal.Update(customerToken, model);
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public static bool Delete(string customerToken, Guid ImpId)
        {
            return dal.Delete(customerToken, ImpId);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static GQModel.GQCertificateImp GetModel(string customerToken, Guid? ImpId = null, Guid? ProjectID = null)
        {
            // Both ids go to Search as filters. The result is the first row in whatever order the
            // data layer returns, or null when the list is null or empty.
            var list = Search<GQModel.GQCertificateImp>(customerToken, ImpId: ImpId, ProjectID: ProjectID);
            return list?.FirstOrDefault();
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public static GQModel.GQCertificateImp GetModelByCache(string customerToken, Guid ImpId, Guid? ProjectID = null)
        {
            // The cache key holds only ImpId ("GQCertificateImpModel-" plus the Guid). A second
            // call with the same ImpId but a different ProjectID or customerToken gets whatever
            // the first call stored.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache("GQCertificateImpModel-" + ImpId, key => GetModel(customerToken, ImpId: ImpId, ProjectID: ProjectID));
        }

        /// <summary>
        /// 搜索数据
        /// </summary>
        public static List<T> Search<T>(string customerToken, Guid? ImpId = null, Guid? ProjectID = null, string Remark = null, string CompanyId = null, int? AuditState = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, int? DeleteSign = null, PageInfo pageInfo = null) where T : GQModel.GQCertificateImp, new()
        {
            // Arguments are passed by position in the order the data-layer signature expects, so
            // adding or reordering a filter must be done in both places. T must derive from the
            // application model and have a parameterless constructor.
            return dal.Search<T>(customerToken, ImpId, ProjectID, Remark, CompanyId, AuditState, Creator, CreateTime, UpdateUser, UpdateTime, DeleteSign, pageInfo);
        }

        /// <summary>
        /// 获取操作证申请单信息列表
        /// </summary>
        public static DataTable GetList(string customerToken, string projectName, int? auditState, string chargerId, PageInfo pageInfo)
        {
            // Returns the data layer's DataTable for the listing query, filtered by project name,
            // audit state and charger, with paging.
            return dal.GetList(customerToken, projectName, auditState, chargerId, pageInfo);

        }
        #endregion

        #region IAuditable
        /// <summary>
        /// 审批通过完成事件处理
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {
            // The audit callback supplies only the project's company, so the customer token used
            // for every later call is looked up from it.
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);

            #region 操作证办理审批通过推送
            // proj_id lands in the first optional parameter, ImpId, so the audit's project id is
            // treated as the application id. If no application matches, app is null and the next
            // line throws a NullReferenceException.
            GQModel.GQCertificateImp app = GetModel(customerToken, proj_id);

            // Routing name is the ImpId, a dot, then AuditState cast to StepResult, for example
            // "<ImpId>.Pass" when the state equals StepResult.Pass. An undefined value prints as
            // its number, and a null AuditState throws InvalidOperationException on .Value.
            var queueName = $"{app.ImpId}.{(Constants.StepResult)app.AuditState.Value}";
            // A new publisher is created on every completion, bound to a topic exchange and tagged
            // with the model's MessageTypeId.
            var publisher =
                NetTrmpEnvironment.MessageQueue.CreatPublisher<GQModel.GQCertificateImp>(new PublishSetting<GQModel.GQCertificateImp>
                {
                    ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                    MessageTypeId = GQModel.GQCertificateImp.MessageTypeId
                });

            // Publishing comes before the ledger migration, so subscribers receive the message
            // even if a later step throws.
            publisher.MessagePublish(app, queueName);
            #endregion

            #region 申请单信息完成后，取证复证人员台账内容 数据迁移到台账信息
            // ApplyType selects which applicant table is migrated. Any value other than 1 to 4
            // leaves nothing done beyond the publish above.
            if (app.ApplyType == 1)//（1.取证/复证）
            {
                // Rows are selected by the application's ProjectID and the Pass state, not by
                // ImpId. Every passed row of the project is taken.
                List<GQModel.GQCertificateTakeReUser> lsReUsers = GQCertificateTakeReUser.Search<GQModel.GQCertificateTakeReUser>(customerToken, ProjectID: app.ProjectID, AuditState: Convert.ToInt32(Constants.StepResult.Pass), pageInfo: null);

                foreach (GQModel.GQCertificateTakeReUser item in lsReUsers)
                {
                    // Moving each row from Pass to Audit keeps a later completion on the same
                    // project from picking it up again, because the search filters on Pass.
                    item.AuditState = (int)Constants.StepResult.Audit;
                    GQCertificateTakeReUser.Update(customerToken, item);
                }

                // The in-memory list still holds the rows just updated, so each row moved to Audit
                // also gets a ledger record below.
                if (lsReUsers != null && lsReUsers.Count > 0)
                {
                    foreach (GQModel.GQCertificateTakeReUser item in lsReUsers)
                    {
                        PeopleModel user = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.Username);
                        // Equipment id falls back in order: ApplyEquipId, else ReEquipId, else
                        // Guid.Empty. For example, with ApplyEquipId null and ReEquipId X, X is
                        // used.
                        Guid equipId = Guid.Empty;
                        if (item.ApplyEquipId != null)
                        {
                            equipId = item.ApplyEquipId.Value;
                        }
                        else
                        {
                            if (item.ReEquipId != null)
                            {
                                equipId = item.ReEquipId.Value;
                            }
                        }

                        // Positional call: equipId is the position id, and the last argument
                        // restricts results to Normal data status. With no match applyEquip is
                        // null, and the ?. uses below leave OperationType and Project null.
                        GQModel.GQPosition applyEquip = GQPosition.Search<GQModel.GQPosition>(customerToken, equipId, null, null, null, null, null, null, null, (int)Constants.DataStatus.Normal).FirstOrDefault();

                        // The ledger record merges the applicant row, the person's profile and the
                        // application. Score goes from Credit through its string form to double,
                        // or 0 when Credit is null. ObtainType is "复证" when TakeType is "1" and
                        // "取证" otherwise. The certificate name repeats CertificateNo.
                        GQModel.GQCertificateInfo ModelInfo = new GQModel.GQCertificateInfo()
                        {
                            ID = Guid.NewGuid(),
                            UserName = item.Username,//人员账号
                            RealName = user.Name,//姓名
                            CompanyID = user.Company,//单位ID
                            CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(item.Username),//单位名称
                            Sources = (int)Constants.FromSources.AppliedToEnter,//来源
                            CertificateNo = item.CertificateNo,//证件编号
                            CertificeteName = item.CertificateNo,//证书名称/上机证
                            Authority = item.Authority,//发证机关
                            ObtainType = item.TakeType == "1" ? "复证" : "取证",//取得方式_操作证        
                            Category = app.ApplyType,//证件分类（1：操作证，2：专项证、4：三维证）
                            Score = item.Credit != null ? double.Parse(item.Credit.Value.ToString()) : 0,//学分
                            CertificateID = user.RealIDCard,//身份证号
                            InitialDate = item.CardGetDate,//初领日期
                            DueDate = item.TakeExamDate,//有效期至
                            CreateTime = DateTime.Now,//创建时间
                            Creator = app.Creator,//创建人
                            ImpId = app.ImpId,//准入申请id
                            ProjectId = app.ProjectID,//项目id
                            YearInfo = item.YearInfo,//年度
                            RequiredAchievements = item.ExamOne,//考试成绩要求点
                            ExpectedResults = item.ExamTwo,//合格考试成绩          
                            HSEAchievements = item.ExamThree,//HSE考试成绩
                            CreditNature = item.CreditType,//学时性质
                            OperationType = applyEquip?.DeviceName,//操作证类别
                            Project = applyEquip?.PositionName,//工程项目名称
                            WorkType = user.Job,//工种
                            PositionRank = user.PositionRank,//岗位等级
                            Job = user.WorkType,//职务
                        };
                        // Each Add is a separate call. If one throws part-way, earlier ledger rows
                        // stay written and all of this project's rows are already in the Audit
                        // state.
                        GQCertificateInfo.Add(customerToken, ModelInfo);
                    }
                }
            }
            else if (app.ApplyType == 2)//（2.专项）
            {
                // The specialty branch follows the same select, mark as Audit, then write pattern
                // as the first branch.
                List<GQModel.GQCertificateSpecialUser> specialUsers = GQCertificateSpecialUser.Search<GQModel.GQCertificateSpecialUser>(customerToken, ProjectID: app.ProjectID, AuditState: Convert.ToInt32(Constants.StepResult.Pass), pageInfo: null);
                foreach (GQModel.GQCertificateSpecialUser item in specialUsers)
                {
                    item.AuditState = (int)Constants.StepResult.Audit;
                    GQCertificateSpecialUser.Update(customerToken, item);
                }
                // The project is loaded once for all rows. Its SpecialProjectName becomes the
                // certificate name, so a null project throws inside the initializer when there is
                // at least one row.
                GQModel.GQCertificateProject project = GQCertificateProject.GetModel(customerToken, app.ProjectID);
                if (specialUsers != null && specialUsers.Count > 0)
                {
                    foreach (GQModel.GQCertificateSpecialUser item in specialUsers)
                    {
                        PeopleModel user = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.Username);
                        // Unlike the first branch, ObtainType comes from CardType and DueDate from
                        // ValidDate. No exam or equipment fields are filled.
                        GQModel.GQCertificateInfo ModelInfo = new GQModel.GQCertificateInfo()
                        {
                            ID = Guid.NewGuid(),
                            UserName = item.Username,//人员账号
                            RealName = user.Name,//姓名
                            CompanyID = user.Company,//单位ID
                            CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(item.Username),//单位名称
                            Sources = (int)Constants.FromSources.AppliedToEnter,//来源
                            CertificateNo = item.CertificateNo,//证件编号
                            CertificeteName = project.SpecialProjectName,//专项名字
                            Authority = item.Authority,//发证机关
                            ObtainType = item.CardType,//取得方式_操作证
                            Category = app.ApplyType,//证件分类（1：操作证，2：专项证、4：三维证）
                            Score = item.Credit != null ? double.Parse(item.Credit.Value.ToString()) : 0,//学分
                            CertificateID = user.RealIDCard,//身份证号
                            InitialDate = item.CardGetDate,//初领日期 
                            DueDate = item.ValidDate,//有效期至
                            CreateTime = DateTime.Now,//创建时间
                            Creator = app.Creator,//创建人
                            ImpId = app.ImpId,//准入申请id
                            ProjectId = app.ProjectID,//项目id
                            YearInfo = item.YearInfo,//年度                    
                            CreditNature = item.CreditType,//学时性质                
                            WorkType = user.Job,//工种
                            PositionRank = user.PositionRank,//岗位等级
                            Job = user.WorkType,//职务
                        };
                        GQCertificateInfo.Add(customerToken, ModelInfo);
                    }
                }
            }
            else if (app.ApplyType == 3)//（3.技能等级）
            {
                // The skill-level branch selects this project's passed skill-level rows and moves
                // them to Audit before migrating them.
                List<GQModel.GQCertificateSkillLevelUser> skillLevels = GQCertificateSkillLevelUser.Search<GQModel.GQCertificateSkillLevelUser>(customerToken, ProjectID: app.ProjectID, AuditState: Convert.ToInt32(Constants.StepResult.Pass), pageInfo: null);
                foreach (GQModel.GQCertificateSkillLevelUser item in skillLevels)
                {
                    item.AuditState = (int)Constants.StepResult.Audit;
                    GQCertificateSkillLevelUser.Update(customerToken, item);
                }
                if (skillLevels != null && skillLevels.Count > 0)
                {
                    foreach (GQModel.GQCertificateSkillLevelUser item in skillLevels)
                    {
                        PeopleModel user = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.Username);

                        // ObtainType is the fixed text "无", DueDate is stored as
                        // DateTime.MaxValue, and the certificate name and Level come from the
                        // applied level.
                        GQModel.GQCertificateInfo ModelInfo = new GQModel.GQCertificateInfo()
                        {
                            ID = Guid.NewGuid(),
                            UserName = item.Username,//人员账号
                            RealName = user.Name,//姓名
                            CompanyID = user.Company,//单位ID
                            CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(item.Username),//单位名称
                            Sources = (int)Constants.FromSources.AppliedToEnter,//来源
                            CertificateNo = item.CertificateNo,//证件编号
                            CertificeteName = item.ApplyLevelName,//名字
                            Authority = item.Authority,//发证机关
                            ObtainType = "无",//取得方式_操作证
                            Category = app.ApplyType,//证件分类（1：操作证，2：专项证、4：三维证）
                            Score = item.Credit != null ? double.Parse(item.Credit.Value.ToString()) : 0,//学分
                            CertificateID = user.RealIDCard,//身份证号
                            InitialDate = item.CardGetDate,//初领日期            
                            DueDate = DateTime.MaxValue,//有效期至
                            CreateTime = DateTime.Now,//创建时间
                            Creator = app.Creator,//创建人
                            ImpId = app.ImpId,//准入申请id
                            ProjectId = app.ProjectID,//项目id
                            YearInfo = item.YearInfo,//年度                    
                            CreditNature = item.CreditType,//学时性质
                            Level = item.ApplyLevel,//技能等级 
                            WorkType = user.Job,//工种
                            PositionRank = user.PositionRank,//岗位等级
                            Job = user.WorkType,//职务
                        };
                        GQCertificateInfo.Add(customerToken, ModelInfo);
                    }
                }
            }
            else if (app.ApplyType == 4)//（4.三维/五项考试）
            {
                // Type 4 repeats the first branch's flow, including the equipment lookup, against
                // the three-major applicant table.
                List<GQModel.GQCertificateThreeMajorUser> threeMajorUsers = GQCertificateThreeMajorUser.Search<GQModel.GQCertificateThreeMajorUser>(customerToken, ProjectID: app.ProjectID, AuditState: Convert.ToInt32(Constants.StepResult.Pass), pageInfo: null);
                foreach (GQModel.GQCertificateThreeMajorUser item in threeMajorUsers)
                {
                    item.AuditState = (int)Constants.StepResult.Audit;
                    GQCertificateThreeMajorUser.Update(customerToken, item);
                }
                if (threeMajorUsers != null && threeMajorUsers.Count > 0)
                {
                    foreach (GQModel.GQCertificateThreeMajorUser item in threeMajorUsers)
                    {
                        PeopleModel user = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.Username);
                        Guid equipId = Guid.Empty;
                        if (item.ApplyEquipId != null)
                        {
                            equipId = item.ApplyEquipId.Value;
                        }
                        else
                        {
                            if (item.ReEquipId != null)
                            {
                                equipId = item.ReEquipId.Value;
                            }
                        }

                        // Same Normal-status position lookup as the first branch. A missing
                        // position leaves the operation type and project fields null.
                        GQModel.GQPosition applyEquip = GQPosition.Search<GQModel.GQPosition>(customerToken, equipId, null, null, null, null, null, null, null, (int)Constants.DataStatus.Normal).FirstOrDefault();
                        // Field mapping matches the first branch except that HSEAchievements is
                        // not set.
                        GQModel.GQCertificateInfo ModelInfo = new GQModel.GQCertificateInfo()
                        {
                            ID = Guid.NewGuid(),
                            UserName = item.Username,//人员账号
                            RealName = user.Name,//姓名
                            CompanyID = user.Company,//单位ID
                            CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(item.Username),//单位名称
                            Sources = (int)Constants.FromSources.AppliedToEnter,//来源
                            CertificateNo = item.CertificateNo,//证件编号
                            CertificeteName = item.CertificateNo,//证书名称/上机证
                            Authority = item.Authority,//发证机关
                            ObtainType = item.TakeType == "1" ? "复证" : "取证",//取得方式_操作证        
                            Category = app.ApplyType,//证件分类（1：操作证，2：专项证、4：三维证）
                            Score = item.Credit != null ? double.Parse(item.Credit.Value.ToString()) : 0,//学分
                            CertificateID = user.RealIDCard,//身份证号
                            InitialDate = item.CardGetDate,//初领日期
                            DueDate = item.TakeExamDate,//有效期至
                            CreateTime = DateTime.Now,//创建时间
                            Creator = app.Creator,//创建人
                            ImpId = app.ImpId,//准入申请id
                            ProjectId = app.ProjectID,//项目id
                            YearInfo = item.YearInfo,//年度
                            RequiredAchievements = item.ExamOne,//考试成绩要求点
                            ExpectedResults = item.ExamTwo,//合格考试成绩          
                            CreditNature = item.CreditType,//学时性质
                            OperationType = applyEquip?.DeviceName,//操作证类别
                            Project = applyEquip?.PositionName,//工程项目名称
                            WorkType = user.Job,//工种
                            PositionRank = user.PositionRank,//岗位等级
                            Job = user.WorkType,//职务
                        };
                        GQCertificateInfo.Add(customerToken, ModelInfo);
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// 获取审批对象实体（带缓存）
        /// </summary>
        public IAuditBase GetAuditModel(Guid proj_id, string projCompany)
        {
            string customerToken = TortaVia.NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            // proj_id is used as the ImpId. The result comes from the same cache entry that
            // GetModelByCache fills, so it may be the copy stored by an earlier call.
            return GetModelByCache(customerToken, proj_id);
        }

        #endregion
    }
}
