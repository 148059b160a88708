/*
 * Queries the view viTraMS_PlanYear_ComplementInfo, which joins year-plan detail data with month,
 * change, major-change and clearing data, using any mix of filters and optional paging. The first
 * group of filters applies only when its value is non-null or non-blank. Every later filter is
 * paired with an IsSearch flag: when the flag is set, a value gives an equality test and a null
 * value demands IS NULL in that column. The assembled SQL and its parameters go through
 * SqlHelper_Extend.DoPageInfo, are run with the helper for the customer token, and the resulting
 * table is turned into T[] by ComplementInfo.DataTableToArray<T>.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using System.Data.SqlClient;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
    /// <summary>
    /// 年度计划/视图/年度计划补充信息
    /// </summary>
    public class ComplementInfo : IComplementInfo
    {

    

        /// <summary>
        /// 获取列表项目
        /// </summary>
        /// <typeparam name="T">模型类型</typeparam>
        /// <param name="customerToken">用户凭据</param>
        /// <param name="PlanYearDetailId">年度计划详情表Id</param>
        /// <param name="YearInfo">年度</param>
        /// <param name="LevelPlan">计划类别</param>
        /// <param name="CompanyType">培训班类型</param>
        /// <param name="ClassName">项目名称</param>
        /// <param name="ClassCode">项目复训编号</param>
        /// <param name="Trainee">培训对象</param>
        /// <param name="PYTerm">年度学期数</param>
        /// <param name="PYHour">年度学时时长</param>
        /// <param name="PYTraineeCount">年度预计学员数（人）</param>
        /// <param name="HostUnitID">主办机构Id</param>
        /// <param name="IsSearchPlanMonthDetailId">是否搜索:月度计划分解表Id</param>
        /// <param name="PlanMonthDetailId">月度计划分解表Id</param>
        /// <param name="IsSearchPMTerm">是否搜索:学期数</param>
        /// <param name="PMTerm">学期数</param>
        /// <param name="IsSearchPMHour">是否搜索:学时时长</param>
        /// <param name="PMHour">学时时长</param>
        /// <param name="IsSearchPMTraineeCount">是否搜索:预计学员数（人）</param>
        /// <param name="PMTraineeCount">预计学员数（人）</param>
        /// <param name="IsSearchPMAuditState">是否搜索:审核状态代码</param>
        /// <param name="PMAuditState">审核状态代码</param>
        /// <param name="IsSearchMonthInfo">是否搜索:月度</param>
        /// <param name="MonthInfo">月度</param>
        /// <param name="IsSearchAddModifyCancelId">是否搜索:增补变更撤销记录表Id</param>
        /// <param name="AddModifyCancelId">增补变更撤销记录表Id</param>
        /// <param name="IsSearchAddModifyCancelType">是否搜索:增补变更类型代码</param>
        /// <param name="AddModifyCancelType">增补变更类型代码 pu_paxxxx 方案批复， pu_jhxz 年度计划下达， mr_plan 月度计划，mr_ModifyJoinTest 月中变更，mr_cancelJoinTest 月中撤销</param>
        /// <param name="IsSearchAMCAuditState">是否搜索:增补变更撤销审核状态</param>
        /// <param name="AMCAuditState">增补变更撤销审核状态</param>
        /// <param name="IsSearchImpID">是否搜索:方案重大修改ID</param>
        /// <param name="ImpID">方案重大修改ID</param>
        /// <param name="IsSearchIMPAuditState">是否搜索:方案重大修改审核状态</param>
        /// <param name="IMPAuditState">方案重大修改审核状态</param>
        /// <param name="IsSearchPlanYearClearId">是否搜索:年度计划清理记录</param>
        /// <param name="PlanYearClearId">年度计划清理记录</param>
        /// <param name="IsSearchCLRAuditState">是否搜索:清理审核状态</param>
        /// <param name="CLRAuditState">清理审核状态</param>
        /// <param name="pageInfo">分页情况 为Null 时，不分页，直接返回全部</param>
        /// <returns>模型列表</returns>
        public T[] Search<T>(string customerToken, Guid? PlanYearDetailId, int? YearInfo, string LevelPlan, string CompanyType, string ClassName, string ClassCode, string Trainee, int? PYTerm, decimal? PYHour, int? PYTraineeCount, string HostUnitID, bool IsSearchPlanMonthDetailId, Guid? PlanMonthDetailId, bool IsSearchPMTerm, int? PMTerm, bool IsSearchPMHour, decimal? PMHour, bool IsSearchPMTraineeCount, int? PMTraineeCount, bool IsSearchPMAuditState, int? PMAuditState, bool IsSearchMonthInfo, int? MonthInfo, bool IsSearchAddModifyCancelId, Guid? AddModifyCancelId, bool IsSearchAddModifyCancelType, string AddModifyCancelType, bool IsSearchAMCAuditState, int? AMCAuditState, bool IsSearchImpID, Guid? ImpID, bool IsSearchIMPAuditState, int? IMPAuditState, bool IsSearchPlanYearClearId, Guid? PlanYearClearId, bool IsSearchCLRAuditState, int? CLRAuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.ComplementInfo, new()
        {
            // The SQL text and the parameter list are built in step. Each appended @name has
            // exactly one matching entry in paras.
            StringBuilder sBuilder = new StringBuilder();

            List<SqlParameter> paras = new List<SqlParameter>();
            // The "where 1=1" lets every later condition start with AND without tracking whether
            // it is the first one. With no filters it matches every row of the view.
            sBuilder.Append("select * FROM [viTraMS_PlanYear_ComplementInfo] where 1=1 ");

            if (PlanYearDetailId != null)
            {
                sBuilder.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                // Size 16 is the byte length of a uniqueidentifier. The nullable Guid is boxed
                // into Value as its Guid.
                var para = new SqlParameter("@PlanYearDetailId", System.Data.SqlDbType.UniqueIdentifier, 16);
                para.Value = PlanYearDetailId;
                paras.Add(para);
            }
            if (YearInfo != null)
            {
                sBuilder.Append(" AND [YearInfo] = @YearInfo ");
                var para = new SqlParameter("@YearInfo", System.Data.SqlDbType.Int, 4);
                para.Value = YearInfo;
                paras.Add(para);
            }
            // IsNullOrWhiteSpace also skips strings of spaces. The value is passed to LIKE
            // unchanged, with no % added, so a partial match needs the caller to include
            // wildcards. Without them the test behaves as an equality comparison.
            if (!string.IsNullOrWhiteSpace(LevelPlan))
            {
                sBuilder.Append(" AND [LevelPlan] like @LevelPlan ");
                // The declared size of 4 limits how much of LevelPlan is sent to the server.
                var para = new SqlParameter("@LevelPlan", System.Data.SqlDbType.VarChar, 4);
                para.Value = LevelPlan;
                paras.Add(para);
            }
            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                sBuilder.Append(" AND [CompanyType] like @CompanyType ");
                var para = new SqlParameter("@CompanyType", System.Data.SqlDbType.VarChar, 32);
                para.Value = CompanyType;
                paras.Add(para);
            }
            // ClassName, ClassCode and Trainee follow the same LIKE rule as LevelPlan, each with a
            // 256-character parameter.
            if (!string.IsNullOrWhiteSpace(ClassName))
            {
                sBuilder.Append(" AND [ClassName] like @ClassName ");
                var para = new SqlParameter("@ClassName", System.Data.SqlDbType.VarChar, 256);
                para.Value = ClassName;
                paras.Add(para);
            }
            if (!string.IsNullOrWhiteSpace(ClassCode))
            {
                sBuilder.Append(" AND [ClassCode] like @ClassCode ");
                var para = new SqlParameter("@ClassCode", System.Data.SqlDbType.VarChar, 256);
                para.Value = ClassCode;
                paras.Add(para);
            }
            if (!string.IsNullOrWhiteSpace(Trainee))
            {
                sBuilder.Append(" AND [Trainee] like @Trainee ");
                var para = new SqlParameter("@Trainee", System.Data.SqlDbType.VarChar, 256);
                para.Value = Trainee;
                paras.Add(para);
            }
            // The year figures PYTerm, PYHour and PYTraineeCount are plain equality filters, used
            // only when a value is given.
            if (PYTerm != null)
            {
                sBuilder.Append(" AND [PYTerm] = @PYTerm ");
                var para = new SqlParameter("@PYTerm", System.Data.SqlDbType.Int, 4);
                para.Value = PYTerm;
                paras.Add(para);
            }
            if (PYHour != null)
            {
                sBuilder.Append(" AND [PYHour] = @PYHour ");
                var para = new SqlParameter("@PYHour", System.Data.SqlDbType.Decimal, 9);
                para.Value = PYHour;
                paras.Add(para);
            }
            if (PYTraineeCount != null)
            {
                sBuilder.Append(" AND [PYTraineeCount] = @PYTraineeCount ");
                // PYTraineeCount is an int? but is bound here as a Decimal parameter.
                var para = new SqlParameter("@PYTraineeCount", System.Data.SqlDbType.Decimal, 9);
                para.Value = PYTraineeCount;
                paras.Add(para);
            }
            if (!string.IsNullOrWhiteSpace(HostUnitID))
            {

                // The unit matches either exactly or as a prefix followed by a colon. For example,
                // HostUnitID "A1" matches "A1" and "A1:B2" but not "A12", because the pattern
                // built is 'A1:%'.
                sBuilder.Append(" AND ([HostUnitId] = @HostUnitID OR [HostUnitId] like  @HostUnitID +':%')");
                var para = new SqlParameter("@HostUnitID", System.Data.SqlDbType.VarChar, 32);
                para.Value = HostUnitID;
                paras.Add(para);
            }
            // When the flag is false, the PlanMonthDetailId argument is ignored even if it holds a
            // value. When the flag is true and the value is null, only rows with no
            // PlanMonthDetailId are returned, not all rows.
            if (IsSearchPlanMonthDetailId)
            {
                if (PlanMonthDetailId != null)
                {
                    sBuilder.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                    var para = new SqlParameter("@PlanMonthDetailId", System.Data.SqlDbType.UniqueIdentifier, 16);
                    para.Value = PlanMonthDetailId;
                    paras.Add(para);
                }
                else
                {
                    // No parameter is added on the IS NULL branch, because the condition names
                    // none.
                    sBuilder.Append(" AND [PlanMonthDetailId] is null ");
                }
            }
            if (IsSearchPMTerm)
            {
                if (PMTerm != null)
                {
                    sBuilder.Append(" AND [PMTerm] = @PMTerm ");
                    var para = new SqlParameter("@PMTerm", System.Data.SqlDbType.Int, 4);
                    para.Value = PMTerm;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [PMTerm] is null ");
                }
            }
            // PMHour is compared as Decimal with size 9, the same binding used for PYHour.
            if (IsSearchPMHour)
            {
                if (PMHour != null)
                {
                    sBuilder.Append(" AND [PMHour] = @PMHour ");
                    var para = new SqlParameter("@PMHour", System.Data.SqlDbType.Decimal, 9);
                    para.Value = PMHour;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [PMHour] is null ");
                }
            }
            if (IsSearchPMTraineeCount)
            {
                if (PMTraineeCount != null)
                {
                    sBuilder.Append(" AND [PMTraineeCount] = @PMTraineeCount ");
                    var para = new SqlParameter("@PMTraineeCount", System.Data.SqlDbType.Decimal, 9);
                    para.Value = PMTraineeCount;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [PMTraineeCount] is null ");
                }
            }
            // Audit-state filters (PMAuditState, AMCAuditState, IMPAuditState, CLRAuditState) are
            // int codes compared by equality. With the flag set and a null value, they select rows
            // where that state is absent.
            if (IsSearchPMAuditState)
            {
                if (PMAuditState != null)
                {
                    sBuilder.Append(" AND [PMAuditState] = @PMAuditState ");
                    var para = new SqlParameter("@PMAuditState", System.Data.SqlDbType.Int, 4);
                    para.Value = PMAuditState;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [PMAuditState] is null ");
                }
            }
            // MonthInfo follows the same flag rule. Passing the flag with a null value finds rows
            // that have no month entry in the view.
            if (IsSearchMonthInfo)
            {
                if (MonthInfo != null)
                {
                    sBuilder.Append(" AND [MonthInfo] = @MonthInfo ");
                    var para = new SqlParameter("@MonthInfo", System.Data.SqlDbType.Int, 4);
                    para.Value = MonthInfo;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [MonthInfo] is null ");
                }
            }
            // AddModifyCancelId, ImpID and PlanYearClearId each select one linked record by Guid.
            // With the flag set and a null value, they keep rows with no such record.
            if (IsSearchAddModifyCancelId)
            {
                if (AddModifyCancelId != null)
                {
                    sBuilder.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
                    var para = new SqlParameter("@AddModifyCancelId", System.Data.SqlDbType.UniqueIdentifier, 16);
                    para.Value = AddModifyCancelId;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [AddModifyCancelId] is null ");
                }
            }
            if (IsSearchAddModifyCancelType)
            {
                // Unlike the other flagged filters, this one treats an empty or whitespace string
                // the same as null and produces IS NULL.
                if (string.IsNullOrWhiteSpace(AddModifyCancelType))
                {
                    sBuilder.Append(" AND [AddModifyCancelType] is null ");
                }
                else
                {
                    // The type code is passed to LIKE as given. A code without wildcards is
                    // matched exactly, and the parameter is declared VarChar of size 4.
                    sBuilder.Append(" AND [AddModifyCancelType] like @AddModifyCancelType ");
                    var para = new SqlParameter("@AddModifyCancelType", System.Data.SqlDbType.VarChar, 4);
                    para.Value = AddModifyCancelType;
                    paras.Add(para);
                }
            }
            if (IsSearchAMCAuditState)
            {
                if (AMCAuditState != null)
                {
                    sBuilder.Append(" AND [AMCAuditState] = @AMCAuditState ");
                    var para = new SqlParameter("@AMCAuditState", System.Data.SqlDbType.Int, 4);
                    para.Value = AMCAuditState;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [AMCAuditState] is null ");
                }
            }
            if (IsSearchImpID)
            {
                if (ImpID != null)
                {
                    sBuilder.Append(" AND [ImpID] = @ImpID ");
                    var para = new SqlParameter("@ImpID", System.Data.SqlDbType.UniqueIdentifier, 16);
                    para.Value = ImpID;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [ImpID] is null ");
                }
            }
            if (IsSearchIMPAuditState)
            {
                if (IMPAuditState != null)
                {
                    sBuilder.Append(" AND [IMPAuditState] = @IMPAuditState ");
                    var para = new SqlParameter("@IMPAuditState", System.Data.SqlDbType.Int, 4);
                    para.Value = IMPAuditState;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [IMPAuditState] is null ");
                }
            }
            if (IsSearchPlanYearClearId)
            {
                if (PlanYearClearId != null)
                {
                    sBuilder.Append(" AND [PlanYearClearId] = @PlanYearClearId ");
                    var para = new SqlParameter("@PlanYearClearId", System.Data.SqlDbType.UniqueIdentifier, 16);
                    para.Value = PlanYearClearId;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [PlanYearClearId] is null ");
                }
            }
            // CLRAuditState is the last flagged filter. The conditions are joined only by AND, so
            // every requested filter must hold for a row to be returned.
            if (IsSearchCLRAuditState)
            {
                if (CLRAuditState != null)
                {
                    sBuilder.Append(" AND [CLRAuditState] = @CLRAuditState ");
                    var para = new SqlParameter("@CLRAuditState", System.Data.SqlDbType.Int, 4);
                    para.Value = CLRAuditState;
                    paras.Add(para);
                }
                else
                {
                    sBuilder.Append(" AND [CLRAuditState] is null ");
                }
            }


            // The list is turned into an array once so that paging and execution share the same
            // parameter objects.
            var paramsLikeDin = paras.ToArray();
            //将sql语句和page信息传入，返回最终经过拼接后，带top的sql语句
            string sql_Page = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sBuilder, paramsLikeDin, pageInfo);
            // A helper is fetched again for the same customer token to run the paged SQL with the
            // shared parameters.
            var d = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql_Page, paramsLikeDin, CommandType.Text);
            // Row-to-object mapping is left to the model's static DataTableToArray<T>, so the
            // view's column set must match what that method reads.
            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.ComplementInfo.DataTableToArray<T>(d);
        }
    }
}
