/*
 * Exposes plan-detail operations as static methods, most of which forward their arguments
 * unchanged to one data-access object that is created once and shared by every call. A few methods
 * add logic of their own. GetModel narrows Search to a single row with DelSign 0, and
 * GetModelByCache stores that row in the process-wide cache. GetClassCode, GetCurrencyCode and
 * LANVIVOCodingRules build code strings from a category or level, a year and an order number. The
 * two audit-count methods fold the first row of a DataTable into a PlanAudit, and GetAuditResult
 * picks the latest decided step from an audit project's history.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{

    public static class PlanDetail
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by all methods. If the factory
        /// throws, every later call into this class fails with TypeInitializationException.
        /// </summary>
        private static readonly IPlanDetail dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<IPlanDetail>();
        public static bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model)
        {
            return dal.Add(customerToken, model);
        }
        public static bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model) {
            return dal.Update(customerToken, model);
        }
        public static bool Delete(string customerToken, System.Guid PlanId, System.Guid PlanDetailId, string UpdatePerson) {
            return dal.Delete(customerToken, PlanId, PlanDetailId, UpdatePerson);
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail GetModel(string customerToken, System.Guid PlanDetailId, System.Guid? PlanId = null, string ClassName = null, System.Guid? SrcId = null, int? YearInfo = 0, string BusinessType = null)
        {
            // DelSign is fixed to 0 whatever the caller wants. YearInfo defaults to 0 rather than
            // null and is passed on exactly as given.
            var lstData = Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>(customerToken:customerToken, PlanDetailId: PlanDetailId, PlanId: PlanId, ClassName: ClassName, SrcId: SrcId, YearInfo : YearInfo, DelSign: 0, BusinessType : BusinessType);
            // Only the first match is returned; an empty list gives null.
            if (lstData.Count > 0)
                return lstData[0];
            else
                return null;
        }
        public static TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail GetModelByCache(string customerToken, System.Guid PlanDetailId, System.Guid? PlanId = null, string ClassName = null)
        {
            // The key holds only PlanDetailId, so customerToken, PlanId and ClassName do not
            // separate entries. Two calls with the same id share one cached result even if their
            // other arguments differ.
            string cacheKey = "PlanDetailModel-" + PlanDetailId;
            // The lambda ignores the key it receives and calls GetModel with the captured
            // arguments.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(cacheKey,key => GetModel(customerToken, PlanDetailId, PlanId, ClassName));
        }

        /// <summary>
        /// Every filter is forwarded to the data layer in declaration order. T must derive from the
        /// PlanDetail model and have a parameterless constructor, which lets a derived row type be
        /// requested.
        /// </summary>
        public static List<T> Search<T>(string customerToken, System.Guid? PlanDetailId = null, System.Guid? PlanDetailOriginId = null, System.Guid? PlanId = null, int? YearInfo = null, System.Guid? LevelPlanId = null, string LevelPlan = null, System.Guid? SurveyId = null, string CompanyType = null, int? OrderNum = null, string ClassCode = null, string ClassName = null, System.Guid? SrcId = null, string Content = null, string Place = null, string Trainee = null, int? CountTrainee = null, int? CountTerm = null, decimal? CountClassHour = null, string ReportingUnitId = null, string HostUnitId = null, string ChargerId = null, int? SumPublishState = null, int? RecitifyState = null, int? PlanLife = null, string Remark = null, string Creator = null, DateTime? AddTime = null, DateTime? UpdateTime = null, string UpdatePerson = null, int? DelSign = null, Guid? ViewFormId = null, Guid? EditFormId = null, string ExtendData = null, int? PlanType = null, string PlanTime = null, string BusinessType = null, string TrainType = null, string CourseName = null, int? BroadcastState = null, string CoursewareType = null, string UndertakeId = null, string Objective = null, string FormType = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail, new() {
            return dal.Search<T>(customerToken, PlanDetailId, PlanDetailOriginId, PlanId, YearInfo, LevelPlanId, LevelPlan, SurveyId, CompanyType, OrderNum, ClassCode, ClassName, SrcId, Content, Place, Trainee, CountTrainee, CountTerm, CountClassHour, ReportingUnitId, HostUnitId, ChargerId, SumPublishState, RecitifyState, PlanLife, Remark, Creator, AddTime, UpdateTime, UpdatePerson, DelSign, ViewFormId, EditFormId, ExtendData, PlanType, PlanTime, BusinessType, TrainType, CourseName, BroadcastState, CoursewareType, UndertakeId, Objective, FormType, pageInfo);
        }

        public static int GetOrderNum(string customerToken, string fromType, int yearInfo)
        {
            return dal.GetOrderNum(customerToken, fromType, yearInfo);
        }

        public static bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan> plan, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId> planId, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> planDetail)
        {
            return dal.ImportMuliDataTran(customerToken,plan, planId, planDetail);
        }

        public static DataTable GetPlanData(string customerToken, string companyType, Guid? levelPlanId, int? yearInfo, int? planType, bool auditState,
            Guid? planYearId = null, Guid? SrcId = null, string selectCompanyId = null, int? state = null,
            PageInfo pageInfo = null) {
                return dal.GetPlanData(customerToken, companyType,levelPlanId, yearInfo,planType,auditState,planYearId,SrcId, selectCompanyId, state, pageInfo);
        }

        public static DataTable GetPlanAuditStateData(string customerToken, int? yearInfo = null, int? moudleCode = null, Guid? levelPlanId = null,
            int? delSign = null, int? auditState = null, int? planType =null)
        {
            return dal.GetPlanAuditStateData(customerToken, yearInfo, moudleCode, levelPlanId, delSign, auditState, planType);
        }

        /// <summary>
        /// 获取培训计划编号
        /// </summary>
        /// <param name="fromType"></param>
        /// <param name="yearInfo"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        public static string GetClassCode(string fromType, int yearInfo, int order)
        {
            // The switch maps a category string to a two-digit type code. A null or unlisted
            // fromType falls to the default "16".
            string strCodeType = "";
            switch (fromType)
            {
                case "经营管理":
                    strCodeType = "11";
                    break;
                case "专业技术":
                    strCodeType = "12";
                    break;
                case "技能操作":
                    strCodeType = "13";
                    break;
                case "网络平台":
                    strCodeType = "14";
                    break;
                case "非集中办班":
                    strCodeType = "15";
                    break;
                default:
                    strCodeType = "16";
                    break;
            }
            // Substring(2) drops the first two characters, so a four-digit year keeps its last two
            // digits. A yearInfo from 0 to 9 has a one-character string and throws
            // ArgumentOutOfRangeException, and a value from 10 to 99 yields an empty year part.
            string strYear = yearInfo.ToString().Substring(2);

            // The result is the year digits, then the type code, then the order padded to at least
            // three digits. For example, order 7 with the default type ends in "16007". An order
            // of 1000 or more keeps all its digits.
            return strYear + strCodeType + order.ToString().PadLeft(3, '0');
        }

        /// <summary>
        /// 培训项目编码获取规则
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="CompanyType"></param>
        /// <param name="order"></param>
        /// <param name="planDetailModel"></param>
        public static string GetCurrencyCode(string customerToken, string CompanyType, int? order,
            TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail planDetailModel = null)
        {
            // This flag is read per customer by indexing the platform settings with customerToken.
            bool isDefaultEncoding = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsDefaultEncoding;
            if (isDefaultEncoding)
            {
                // The default format is CompanyType, then the current calendar year, then order. A
                // null order concatenates as an empty string, so the result ends right after the
                // year.
                return CompanyType + $"{DateTime.Now.Year}" + order;
            }
            else
            {
                string queryString = "";
                // Only this one customer token gets the custom rule. Any other token leaves
                // queryString empty and reaches the same fallback as the default format.
                if (customerToken == "nettrmp.app.customer.lanvivo")
                {
                    int countPlan = 0;   
                    // A null order becomes 0, so the custom rule then yields a code ending in
                    // "000".
                    if( order.HasValue)
                        countPlan = order.Value;
                
                    queryString = LANVIVOCodingRules(customerToken, countPlan, planDetailModel);
                }

                // LANVIVOCodingRules returns an empty string for a null model or for a
                // LevelPlan/PlanType combination it does not cover, and that empty result also
                // falls back to the default format.
                if (string.IsNullOrWhiteSpace(queryString))
                {
                    return CompanyType + $"{DateTime.Now.Year}" + order;
                }
                return queryString;
            }
        }


        /// <summary>
        /// 培训项目编码生成规则
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="order"></param>
        /// <param name="planDetailModel"></param>
        public static string LANVIVOCodingRules(string customerToken, int order,
           TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail planDetailModel)
        {
            // Builds a letter prefix followed by the order padded to three digits. For example,
            // PlanType 1 with order 42 gives "CA042", and a company-level PlanType 0 detail with
            // order 5 gives "A005".
            string AllCode = "";
            string Code = "";
            // A null model skips all rules and returns the empty AllCode.
            if (planDetailModel != null)
            {
                string PrimaryCode = "";
                // The three tests below are separate ifs, but their conditions exclude one another
                // (PlanType 0 versus 1, and two different LevelPlan values), so at most one sets
                // the prefix. If none matches, both parts stay empty and the result is "".
                if (planDetailModel.LevelPlan == "公司级" && planDetailModel.PlanType == 0)
                {
                    // Any value below 10 takes this branch, including a negative order, which gets
                    // "00" placed before its minus sign.
                    if (order < 10)
                    {
                        Code = "00" + order.ToString();
                    }
                    else if (order >= 10 && order < 100)
                    {
                        Code = "0" + order.ToString();
                    }
                    else if (order >= 100)
                    {
                        Code = order.ToString();
                    }

                    PrimaryCode = "A";

                }

                if (planDetailModel.LevelPlan == "部门级" && planDetailModel.PlanType == 0)
                {

                    if (order < 10)
                    {
                        Code = "00" + order.ToString();
                    }
                    else if (order >= 10 && order < 100)
                    {
                        Code = "0" + order.ToString();
                    }
                    else if (order >= 100)
                    {
                        Code = order.ToString();
                    }

                    PrimaryCode = "D";
                }

                // PlanType 1 takes the "CA" prefix whatever LevelPlan holds.
                if (planDetailModel.PlanType == 1)
                {
                    if (order < 10)
                    {
                        Code = "00" + order.ToString();
                    }
                    else if (order >= 10 && order < 100)
                    {
                        Code = "0" + order.ToString();
                    }
                    else if (order >= 100)
                    {
                        Code = order.ToString();
                    }

                    PrimaryCode = "CA";
                }

                AllCode = PrimaryCode + Code;

                return AllCode;
            }
            else
            {
                return AllCode;
            }

        }

        public static bool DeleteCopyPlan(string customerToken,Guid SrcId) {
            return dal.DeleteCopyPlan(customerToken, SrcId);
        }

        public static bool UpdateCopy(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model)
        {
            return dal.UpdateCopy(customerToken, model);
        }

        public static DataTable GetCommpyCount(string customerToken, DateTime Begindate, DateTime Enddate) {
            return dal.GetCommpyCount(customerToken, Begindate, Enddate);
        }
        public static int GetCountPlan(string customerToken,DateTime Begindate, DateTime Enddate) {
            return dal.GetCountPlan(customerToken, Begindate, Enddate);
        }
        public static int GetPlanOrder(string customerToken, string fromType, int? yearInfo) {
            return dal.GetPlanOrder(customerToken,fromType, yearInfo);
        }
        /// <summary>
        /// 根据层级查询单位
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="CompanyID"></param>
        /// <param name="YearInfo"></param>
        /// <param name="ClassName"></param>
        /// <param name="MoudleCode"></param>
        /// <param name="LevelPlanId"></param>
        /// <param name="HostUnitId"></param>
        /// <param name="PlanType"></param>
        /// <param name="CourseName"></param>
        /// <param name="CoursewareType"></param>
        /// <param name="TrainType"></param>
        /// <param name="FormType"></param>
        /// <param name="BusinessType"></param>
        /// <param name="DelState"></param>
        /// <param name="AuditState"></param>
        /// <param name="jobTransfers"></param>
        /// <param name="FormTypeProjects"></param>
        /// <param name="ProfessionalTypes"></param>
        /// <param name="planTime"></param>
        /// <param name="remark"></param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public static DataTable GetPlanTable(string customerToken, string CompanyID, int? YearInfo, string ClassName = null, string MoudleCode = null, Guid? LevelPlanId = null, string HostUnitId = null, int? PlanType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string FormType = null, string BusinessType = null, bool DelState = false, int? AuditState = null, string jobTransfers = null, int? FormTypeProjects = null, string ProfessionalTypes = null, string planTime = null, string remark = null, string teacherSource = null, int planTypeEdit = 0, PageInfo pageInfo = null) {
            // AuditState moves to the second position in the forwarded call, ahead of CompanyID.
            // Argument order here follows the data-layer signature, not this method's own.
            return dal.GetPlanTable(customerToken, AuditState, CompanyID, YearInfo, ClassName, MoudleCode, LevelPlanId, HostUnitId, PlanType, CourseName, CoursewareType, TrainType, FormType, BusinessType, DelState, jobTransfers, FormTypeProjects, ProfessionalTypes, planTime, remark, teacherSource, planTypeEdit, pageInfo);
        }
        public static DataTable GetPlanTablelist(string customerToken, string CompanyID, int? YearInfo, string ClassName = null, string MoudleCode = null, Guid? LevelPlanId = null, string HostUnitId = null, int? PlanType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string FormType = null, string BusinessType = null, bool DelState = false, int? AuditState = null, string jobTransfers = null, int? FormTypeProjects = null, string ProfessionalTypes = null, string planTime = null, string remark = null, string teacherSource = null, int planTypeEdit = 0, string trainingCategorys=null)
        {
            // Calls the same data method name as GetPlanTable, but with trainingCategorys in the
            // last position instead of a PageInfo, so no paging argument is passed.
            return dal.GetPlanTable(customerToken, AuditState, CompanyID, YearInfo, ClassName, MoudleCode, LevelPlanId, HostUnitId, PlanType, CourseName, CoursewareType, TrainType, FormType, BusinessType, DelState, jobTransfers, FormTypeProjects, ProfessionalTypes, planTime, remark, teacherSource, planTypeEdit, trainingCategorys);
        }
        public static DataTable GetClearOrModifty(string customerToken, string type, string CompanyType, string CompanyID, int? YearInfo, Guid? LevelPlanId, string CourseName = null, string TrainType = null, string BusinessType = null, bool DelState = false, string ProfessionalTypes = null, string planTime = null,string trainingCategorys = null, int? PlanType =null, string jobTransfers=null) {
            return dal.GetClearOrModifty(customerToken, type, CompanyType, CompanyID, YearInfo, LevelPlanId, CourseName, TrainType, BusinessType, DelState, ProfessionalTypes, planTime,trainingCategorys, PlanType, jobTransfers);
        }

        public static DataTable GetSummaryPlanTable(string customerToken, int? AuditState, string CompanyID, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string ClassName, string HostUnitId = null, int? PlanType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string FormType = null, string BusinessType = null, bool DelState = false, string planSourceType = null, Guid? planTypeId = null)
        {
            return dal.GetSummaryPlanTable(customerToken, AuditState, CompanyID, LevelPlanId, MoudleCode, YearInfo, ClassName, HostUnitId, PlanType, CourseName, CoursewareType, TrainType, FormType, BusinessType, DelState, planSourceType, planTypeId);
        }
        public static DataTable GetPlanDetails(string customerToken, string CompanyID, int? YearInfo, string ClassName = null, string MoudleCode = null, Guid? LevelPlanId = null, string HostUnitId = null, int? PlanType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string FormType = null, string BusinessType = null, bool DelState = false, int? AuditState = null, string jobTransfers = null, int? FormTypeProjects = null, string ProfessionalTypes = null, string planTime = null, string remark = null, string teacherSource = null, int planTypeEdit = 0, PageInfo pageInfo =null, string professionalTypes = null, string trainingCategorys = null)
        {
            // Both ProfessionalTypes and professionalTypes, whose names differ only in case, are
            // forwarded in separate positions, followed by trainingCategorys.
            return dal.GetPlanDetails(customerToken, AuditState, CompanyID, YearInfo, ClassName, MoudleCode, LevelPlanId, HostUnitId, PlanType, CourseName, CoursewareType, TrainType, FormType, BusinessType, DelState, jobTransfers, FormTypeProjects, ProfessionalTypes, planTime, remark, teacherSource, planTypeEdit, pageInfo, professionalTypes, trainingCategorys);
        }
        public static PlanAudit GetTableAuditcount(string customerToken, int? AuditState, string CompanyID, string CompanyType, int? YearInfo, Guid? LevelPlanId, int? PlanType, bool DelState = false, string BusinessType = null, string jobTransfers = null, string ProfessionalTypes = null, string planTime = null,string trainingCategorys = null)
        {
            // Only the first row of the returned table is read. An empty table gives null, and
            // every count below then becomes 0.
            var model = dal.GetTableAuditcount(customerToken, AuditState, CompanyID, CompanyType, YearInfo, LevelPlanId, PlanType, DelState, BusinessType, jobTransfers, ProfessionalTypes, planTime, trainingCategorys).AsEnumerable().FirstOrDefault();
            // Field<int> throws on a DBNull value or a missing column, so whenever a row exists
            // each listed column must hold a non-null integer.
            PlanAudit audit = new PlanAudit()
            {
                Agree = model != null ? model.Field<int>("Agree") : 0,
                None = model != null ? model.Field<int>("None") : 0,
                Veto = model != null ? model.Field<int>("Veto") : 0,
                ToAudit = model != null ? model.Field<int>("ToAudit") : 0,
                Refuse = model != null ? model.Field<int>("Refuse") : 0,
                InnerCount = model != null ? model.Field<int>("InnerCount") : 0,
                OutCount = model != null ? model.Field<int>("OutCount") : 0,
                JobTransferCount = model != null ? model.Field<int>("JobTransferCount") : 0,
                Clears = model != null ? model.Field<int>("Clears") : 0,
                Modifys = model != null ? model.Field<int>("Modifys") : 0
            };
            return audit;
        }

        public static PlanAudit GetTableAudit(string customerToken, string CompanyID, int? YearInfo, string ClassName = null, string MoudleCode = null, Guid? LevelPlanId = null, string HostUnitId = null, int? PlanType = null, string CourseName = null, string CoursewareType = null, string TrainType = null, string FormType = null, string BusinessType = null, bool DelState = false, string planTime = null, int? AuditState = null, string jobTransfers = null, int? FormTypeProjects = null, string ProfessionalTypes = null, string remark = null, string teacherSource = null, int planTypeEdit = 0)
        {
            var model = dal.GetTableAudit(customerToken, AuditState, CompanyID, YearInfo, ClassName, MoudleCode, LevelPlanId, HostUnitId, PlanType, CourseName, CoursewareType, TrainType, FormType, BusinessType, DelState, jobTransfers, FormTypeProjects, ProfessionalTypes, planTime, remark, teacherSource, planTypeEdit).AsEnumerable().FirstOrDefault();
            // Uses the same mapping as GetTableAuditcount, except that Clears and Modifys are not
            // assigned here.
            PlanAudit audit = new PlanAudit()
            {
                Agree = model != null ? model.Field<int>("Agree") : 0,
                None = model != null ? model.Field<int>("None") : 0,
                Veto = model != null ? model.Field<int>("Veto") : 0,
                ToAudit = model != null ? model.Field<int>("ToAudit") : 0,
                Refuse = model != null ? model.Field<int>("Refuse") : 0,
                InnerCount = model != null ? model.Field<int>("InnerCount") : 0,
                OutCount = model != null ? model.Field<int>("OutCount") : 0,
                JobTransferCount = model != null ? model.Field<int>("JobTransferCount") : 0
            };
            return audit;
        }

        public static DataTable GetPlan(string CustomerToken, int Year, string PlanTime, int PlanType, int PlanState, string SrchText, string[] AnnualPlan, string TrainType)
        {
            // The second argument to the data layer is always passed as null.
            return dal.GetPlan(CustomerToken, null, Year, PlanTime, PlanType, PlanState, SrchText, AnnualPlan, TrainType);
        }


        /// <summary>
        /// Carries the latest decided audit step. GetAuditResult fills step_note and step_result
        /// but not step_time, which therefore stays at default(DateTime).
        /// </summary>
        public class ResultAudtit
        {
            public string step_note { get; set; }
            public int step_result { get; set; }
            public DateTime step_time { get; set; }
        }

        public static ResultAudtit GetAuditResult(string CustomerToken, Guid ProjId)
        {
            var model = AuditProj.GetModel(CustomerToken, ProjId, true);

            // With no matching project, an empty ResultAudtit is returned, with step_result 0 and
            // step_note null.
            if (model == null)
            {
                return new ResultAudtit();
            }
            // Loads the step history for the project's current flow and step. A null step_result
            // is mapped to -1 so that undecided steps can be filtered out below.
            var AuditHistory = AuditStepInfo.GetStepInfo(CustomerToken, model.ProjId, model.FlowId, model.StepId)
                .AsEnumerable()
                .Select(a => new
                {
                    step_note = a.Field<string>("step_note"),
                    step_result = a.Field<int?>("step_result") ?? -1,
                    step_time = a.Field<DateTime?>("step_time")
                })
                                       .ToList();
            // Sorts newest first; a null step_time sorts after every real time in descending
            // order. The Where then drops the -1 entries, so the first remaining row is the most
            // recent decided step.
            var Audit = AuditHistory.OrderByDescending(a => a.step_time)
                                        .Where(a => a.step_result != -1)
                                        .FirstOrDefault();
            // When the history is empty or every step is undecided, the same empty result as above
            // is returned.
            if (Audit!= null)
            {
                ResultAudtit result = new ResultAudtit();
                result.step_note = Audit.step_note;
                result.step_result = Audit.step_result;
                return result;
            }
            else
                return new ResultAudtit();

        }
    }
}
