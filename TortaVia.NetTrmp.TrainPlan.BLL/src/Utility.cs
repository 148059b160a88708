/*
 * Shared helpers for the training-plan modules. They look up a user's permissions and tie them to
 * level types, convert between module IDs, company codes and company-type labels, check whether a
 * summary workflow is configured, and snapshot platform settings. The permission helpers keep
 * permissions whose ClassOrder falls in the tens bucket two above the module's own. Each kept
 * permission's Description is then matched against a level type's Remark. The conversion switches
 * cover three company levels, CS, EJ and ZS, and fall back to an empty string or a common module
 * ID otherwise.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Data;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.Summary;
using TortaVia.NetTrmp.Evaluation.Model;
using TortaVia.NetTrmp;
using TortaVia.Logger;
using System.Configuration;
using LevelTypeModel = TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType;
using LevelTypeBLL = TortaVia.NetTrmp.TrainPlan.BLL.Summary.LevelType;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 训练实绩用到的一些方法
    /// </summary>
    public static class Utility
    {
        #region Define

        /// <summary>
        /// Result shape of GetMoudleLevelTypes, with one entry per distinct pair of ClassOrder and
        /// trimmed Class, holding the level types matched to that pair.
        /// </summary>
        public class MoudleLevelType
        {
            /// <summary>
            /// 模块编码
            /// </summary>
            public int ModelCode { get; set; }

            /// <summary>
            /// The permission's Class text after its first underscore.
            /// </summary>
            public string ModelName { get; set; }

            /// <summary>
            /// Sorted by OrderNumber. An item whose permission matched no level type has all three
            /// fields null.
            /// </summary>
            public LevelType[] LevelType { get; set; }
        }

        /// <summary>
        /// Flattened copy of a level-type model with only the fields the grouped result needs. The
        /// fields are nullable because a permission may match no level type.
        /// </summary>
        public class LevelType
        {
            /// <summary>
            /// 类型ID
            /// </summary>
            public Guid? LevelTypeId { get; set; }

            /// <summary>
            /// 类型名
            /// </summary>
            public string LevelTypeName { get; set; }

            /// <summary>
            /// 排序条件
            /// </summary>
            public int? OrderNumber { get; set; }
        }

        #endregion

        #region 变量

        /// <summary>
        /// Shared DAL instance created once. In this class only SetProjAuditResult uses it.
        /// </summary>
        private static readonly IUtility dal = DataAccess.CreatDalInstace<IUtility>();

        #endregion

        #region 函数
        /// <summary>
        /// 获取用户权限
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="isAdmin">是否管理员</param>
        /// <param name="username">用户名</param>
        /// <param name="moudle">模块ID</param>
        /// <returns>用户权限</returns>
        public static Tuple<int, string, string>[] GetUserPermission(string customerToken, bool isAdmin, string username, MoudleId moudle)
        {
            // Integer division groups ClassOrder by tens. For a module value of 1234, 1234 / 10 +
            // 2 is 125, so only ClassOrder values 1250 to 1259 pass. Item2 is Class after its
            // first underscore, so "Abc_Def" gives "Def". With no underscore, IndexOf returns -1,
            // the start becomes 0 and the whole Class is kept.
            return NetTrmp.Common.BLL.Permission.Permissions.GetPermissionsByUser(isAdmin, username, 60)
                .Where(a => a.ClassOrder / 10 == ((int)moudle) / 10 + 2)
                .Select(a => new Tuple<int, string, string>(a.ClassOrder, a.Class.Substring(a.Class.IndexOf("_") + 1), a.Description)).ToArray();
        }

        /// <summary>
        /// 根据模块获取类型
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="isAdmin">是否管理员</param>
        /// <param name="username">用户名</param>
        /// <param name="module">模块ID</param>
        /// <returns>类型列表</returns>
        public static LevelTypeModel[] GetLevelTypeByModule(string customerToken, bool isAdmin, string username, int module)
        {
            // All of the customer's level types are loaded once per call, so the matching below
            // runs in memory.
            var levelType = LevelTypeBLL.Search<LevelTypeModel>(customerToken);

            // Applies the same tens-bucket filter as GetUserPermission to a plain int. Each
            // permission maps to the first level type whose Remark equals its Description, and
            // unmatched permissions are dropped. A level type matched by two permissions appears
            // twice in the result.
            return NetTrmp.Common.BLL.Permission.Permissions.GetPermissionsByUser(isAdmin, username, 60)
               .Where(a => a.ClassOrder / 10 == (module) / 10 + 2)
               .Select(a => levelType.FirstOrDefault(b => b.Remark == a.Description)).Where(a => a != null).ToArray();
        }
        /// <summary>
        /// 设置项目审核结果
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="tableName">表名</param>
        /// <param name="keyColumnName">主键名</param>
        /// <param name="projId">项目ID</param>
        /// <param name="auditStateColumnName">审核结果字段</param>
        /// <returns></returns>
        public static bool SetProjAuditResult(string customerToken, string tableName, string keyColumnName, Guid projId, string auditStateColumnName, int result)
        {
            // Forwards the table name, key column, row ID, state column and result value straight
            // to the DAL, which performs the update.
            return dal.SetProjAuditResult(customerToken, tableName, keyColumnName, projId, auditStateColumnName, result);
        }

        /// <summary>
        /// 根据培训单位层级模块类型获取分析字段
        /// </summary>
        /// <param name="moduleType">模块类型</param>
        public static string FormatMoudleType_ToCompanyTypeName(MoudleId moduleType)
        {
            // Returns the same label that FormatCompanyCode_ToCompanyTypeName gives for the code
            // FormatMoudleType_ToCompanyCode returns, so these three switches must stay in step.
            // Modules outside the nine listed give an empty string.
            switch (moduleType)
            {
                case MoudleId.CS_TrainMgr_TrainYearCoursePlan:
                case MoudleId.CS_TrainMgr_TrainYearPlan:
                case MoudleId.CS_TrainMgr_QingBaoGYChuangXinYeZSourceManage:
                    return "机关处室";
                case MoudleId.EJ_TrainMgr_TrainYearCoursePlan:
                case MoudleId.EJ_TrainMgr_TrainYearPlan:
                case MoudleId.EJ_TrainMgr_QingBaoGYChuangXinYeZSourceManage:
                    return "二级单位";
                case MoudleId.ZS_TrainMgr_TrainYearCoursePlan:
                case MoudleId.ZS_TrainMgr_TrainYearPlan:
                case MoudleId.ZS_TrainMgr_QingBaoGYChuangXinYeZSourceManage:
                    return "直属单位";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 根据培训单位层级模块类型获取分析字段
        /// </summary>
        /// <param name="CompanyCode">单位编码</param>
        public static string FormatCompanyCode_ToCompanyTypeName(string CompanyCode)
        {
            // Uses an exact, case-sensitive match on the code. Null, lower-case or unknown codes
            // give an empty string.
            switch (CompanyCode)
            {
                case "CS":
                    return "机关处室";
                case "EJ":
                    return "二级单位";
                case "ZS":
                    return "直属单位";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// 根据培训单位层级模块类型获取分析字段
        /// </summary>
        /// <param name="moduleType">模块类型</param>
        public static string FormatMoudleType_ToCompanyCode(MoudleId moduleType)
        {
            // Maps each of the nine modules to its two-letter company code. Any other module gives
            // an empty string.
            switch (moduleType)
            {
                case MoudleId.CS_TrainMgr_TrainYearCoursePlan:
                case MoudleId.CS_TrainMgr_TrainYearPlan:
                case MoudleId.CS_TrainMgr_QingBaoGYChuangXinYeZSourceManage:
                    return "CS";
                case MoudleId.EJ_TrainMgr_TrainYearCoursePlan:
                case MoudleId.EJ_TrainMgr_TrainYearPlan:
                case MoudleId.EJ_TrainMgr_QingBaoGYChuangXinYeZSourceManage:
                    return "EJ";
                case MoudleId.ZS_TrainMgr_TrainYearCoursePlan:
                case MoudleId.ZS_TrainMgr_TrainYearPlan:
                case MoudleId.ZS_TrainMgr_QingBaoGYChuangXinYeZSourceManage:
                    return "ZS";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Reverse mapping for the year-plan modules. For example, "EJ" gives
        /// EJ_TrainMgr_TrainYearPlan, which FormatMoudleType_ToCompanyCode maps back to "EJ". A
        /// null or unknown code goes to the default branch.
        /// </summary>
        public static int ToCompanyCodes(string moduleType)
        {
            switch (moduleType)
            {
                case "CS":
                    return (int)MoudleId.CS_TrainMgr_TrainYearPlan;
                case "EJ":
                    return (int)MoudleId.EJ_TrainMgr_TrainYearPlan;
                case "ZS":
                    return (int)MoudleId.ZS_TrainMgr_TrainYearPlan;
                default:
                    // The fallback is an existing module ID rather than an error value, so every
                    // input produces a valid module number.
                    return (int)MoudleId.CommonMgr_TrainMgr_ClassRoom;
            }
        }
        /// <summary>
        /// 获取根据不同的层级获取对应的审核节点流程
        /// </summary>
        /// <param name="sCompanyType">单位类型：CS-机关,EJ-二级单位,ZS-直属单位</param>
        public static bool ValidateSummaryInfo(string customerToken, Guid gLevelTypeID, int iModuleCode, string sCurCompanyID, out Guid gAuditTypeID, out OrderedSummaryNode orderedSummaryNodes, out string sErrorMsg, string sCompanyType = null)
        {
            // Outputs are set before any lookup, so every return path leaves them assigned.
            orderedSummaryNodes = null;
            sErrorMsg = string.Empty;
            int nIsSummary = 0;
            // The association lookup fills nIsSummary. gAuditTypeID keeps this result on every
            // path, including the ones that return false.
            gAuditTypeID = Summary.MTC_Association.GetAuditTypeIDAndIsSummary(customerToken, gLevelTypeID, iModuleCode, sCurCompanyID, out nIsSummary, sCompanyType);

            //需要进行汇总
            if (1 == nIsSummary)
            {
                // Nodes are fetched only when a summary is required. Otherwise orderedSummaryNodes
                // stays null, even on success.
                orderedSummaryNodes = Summary.SummaryNode.GetNodesByCompany(customerToken, iModuleCode, sCurCompanyID);
                // A null result, null OrderedNodes or an empty array all count as an unconfigured
                // summary flow, and the method returns false with a message.
                if (orderedSummaryNodes == null || orderedSummaryNodes.OrderedNodes == null || (orderedSummaryNodes.OrderedNodes != null && orderedSummaryNodes.OrderedNodes.Length == 0))
                {
                    sErrorMsg = "汇总流程还未配置，请联系系统管理员！";
                    return false;
                }
            }
            else if (-1 == nIsSummary)
            {
                // A lookup result of -1 is treated as a failure.
                sErrorMsg = "获取是否需要汇总标识时出错，请联系系统管理员！";
                return false;
            }

            // Any value other than 1 and -1, for example 0, returns true with no summary nodes.
            return true;
        }

        /// <summary>
        /// 根据模块获取类型
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <param name="username">用户名</param>
        /// <param name="isAdmin">是否管理员</param>
        /// <param name="modeid">模块Id</param>
        /// <returns>模块类型列表</returns>
        public static MoudleLevelType[] GetMoudleLevelTypes(string customerToken, string username, bool isAdmin, MoudleId modeid)
        {
            // All level types are loaded once, then matched to permissions in memory.
            var levelTypes = LevelTypeBLL.Search<LevelTypeModel>(customerToken);

            // Each permission is paired with the first level type whose Remark equals its
            // Description, or null if none matches. The pairs are grouped by ClassOrder and
            // trimmed Class, and each group becomes one MoudleLevelType. Unmatched permissions
            // still produce a LevelType with null fields, and OrderBy places null OrderNumbers
            // first.
            return GetUserPermission(customerToken, isAdmin, username, modeid)
            .Select(a => new Tuple<int, string, LevelTypeModel>(a.Item1, a.Item2, levelTypes.FirstOrDefault(b => b.Remark == a.Item3))).GroupBy(a => new Tuple<int, string>(a.Item1, a.Item2)).Select(a => new MoudleLevelType()
            {
                ModelName = a.Key.Item2,
                ModelCode = a.Key.Item1,
                LevelType = a.Select(b => new LevelType() { LevelTypeId = b.Item3?.LevelTypeId, LevelTypeName = b.Item3?.LevelTypeName, OrderNumber = b.Item3?.OrderNumber }).OrderBy(b => b.OrderNumber).ToArray()
            }).ToArray();
        }

        /// <summary>
        /// 获取param_value表部分平台配置
        /// </summary>
        /// <param name="customerToken">单位口令</param>
        /// <returns>平台配置</returns>
        public static List<object> GetConfiguration(string customerToken)
        {
            // Always returns a list with exactly one element, an anonymous object whose member
            // names repeat the names of the settings they copy.
            List<object> param_value = new List<object>();
            // Each member reads the customer's platform settings at call time. All come from
            // BasicSettingsSetting except CanEditCourseFee and MustCourseAssessScore, which come
            // from TrainingProgramRelatedSetting.
            param_value.Add(new
            {
                OverallEvaluation = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.OverallEvaluation,

                IsTutorFees = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsTutorFees,

                IsDelayTime = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsDelayTime,

                IsConversion = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsConversion,

                IsExpenseType = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsExpenseType,

                ClassroomAppointmentPeriod = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.ClassroomAppointmentPeriod,

                IsBatchAudit = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsBatchAudit,

                IsTeacherOutCost = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsTeacherOutCost,

                CertificateTakeReApplyCycle = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.CertificateTakeReApplyCycle,

                CertificateSpecialWorkApplyCycle = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.CertificateSpecialWorkApplyCycle,

                IsHeadTeacher = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsHeadTeacher,

                IsIndividualRegistration = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsIndividualRegistration,

                IsCkTeacherType = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsCkTeacherType,

                BatchDecompose= NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.BatchDecompose,

                IsPayeeId = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsPayeeId,

                IsHostUnitCompany = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsHostUnitCompany,
                CanEditCourseFee = NetTrmpEnvironment.Setting.Platform[customerToken].TrainingProgramRelatedSetting.CustomConfigurationSetting.CanEditCourseFee,
                MustCourseAssessScore = NetTrmpEnvironment.Setting.Platform[customerToken].TrainingProgramRelatedSetting.CustomConfigurationSetting.MustCourseAssessScore,
                IsDirectionKeys = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsDirectionKeys,

                IsTeacherGeneration = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsTeacherGeneration,

                IsRelatedExams = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsRelatedExams,

                IsPlanYear = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.IsPlanYear,

                PlanIsStudent = NetTrmpEnvironment.Setting.Platform[customerToken].CustomConfigurationSetting.BasicSettingsSetting.PlanIsStudent,
            });
            return param_value;
        }

        #endregion
    }
}
