/*
 * Builds and runs read-only reports over plan items, plans, implementations, programs and
 * trainees. Each method writes SQL into a StringBuilder. For each filter argument that is given
 * and not at its "all" value, it appends an AND clause together with a parameter of the matching
 * name, then runs the text through the helper that customerToken selects and returns a DataTable
 * or a single number. Several filters recur with one meaning: a company id mostly matches itself
 * and its ':' children, a date range needs both ends, and deleted rows are dropped through DelSign
 * or DeleteSign. The class holds no fields, so calls may come in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// Read-only SQL Server queries for plans, implementations and trainees. Each call runs against
    /// the database chosen by customerToken.
    /// </summary>
    public class Query : IQuery
    {
        /// <summary>
        /// Lists plan items with their latest clear, modify and resolve state. Missing related rows
        /// give an empty GUID id and a state of 0. An item with several matching clear, undeleted
        /// modify or resolve rows appears once per combination.
        /// </summary>
        public DataTable GetPlanQuery(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, int? DelSign,
     string sSrchText, string clearState, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, 
     string userName = null, string planTime = null)
        {
            // Each filter below appends an " AND ..." clause together with its parameter, so the
            // text and the list must stay in step. A clause whose parameter is missing makes SQL
            // Server reject the batch for an undeclared variable.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // planModify joins only undeleted rows, while planClear and yearResolve join every
            // row, so a deleted clear still appears with its DelSign in ClearDelSign. The inner
            // join to tdTraMS_Plan drops items with no plan row. TeacherSource joins the first two
            // TeacherSource nodes with '|', and because CONCAT_WS skips NULLs, a single node gives
            // its value with no separator.
            strSql.Append("select planDetail.[PlanType],planModify.PlanModifyId,planDetail.SrcId,planDetail.CourseName,planDetail.TrainType,planDetail.FormType,planDetail.CoursewareType,planDetail.PlanTime,planDetail.ClassName,planDetail.Remark,CONCAT_WS('|',ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) '),\r\n                ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')) as TeacherSource,planDetail.PlanDetailId,planDetail.PlanId,plans.CompanyID,planDetail.CountTerm,planDetail.CountTrainee,CountClassHour ,\r\n     planDetail.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(1024) ') as BudgetCost, ISNULL(planClear.PlanClearId,'00000000-0000-0000-0000-000000000000') as PlanClearId ,ISNULL(planClear.DelSign,0)  as ClearDelSign,\r\nISNULL(planClear.AuditState,0)  as ClearState,ISNULL(yearResolve.PlanResolveId,'00000000-0000-0000-0000-000000000000') as PlanResolveId,\r\n     ISNULL(planModify.PlanModifyId,'00000000-0000-0000-0000-000000000000') PlanModifyId ,ISNULL(planModify.AuditState,0)  as ModifyState,\r\n\t ISNULL(planModify.DelSign,0)  as ModifyDelSign,\r\n\t  planDetail.ExtendData.value(' (/root/TeachingMethods)[1] ', ' nvarchar(1024) ') as TeachingMethods\r\n     from tdTraMS_PlanDetail planDetail  join tdTraMS_Plan plans on planDetail.PlanId = plans.PlanId\r\n     left join tdTraMS_PlanClear planClear on planDetail.PlanDetailId = planClear.PlanDetailId \r\n\t left join tdTraMS_PlanModify planModify on planModify.PlanDetailId=planDetail.PlanDetailId and planModify.DelSign=0\r\n\t left join tdTraMS_YearResolve yearResolve on yearResolve.PlanDetailId=planDetail.PlanDetailId\r\n\t where  planDetail.DelSign=0 and plans.DelSign=0 ");

            // "全部" or empty means every business type; the match is exact here, unlike the
            // contains match in GetImplementation.
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                strSql.Append(" AND  planDetail.BusinessType = @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar);
                parameter.Value = BusinessType;
                sqlParameters.Add(parameter);
            }
            // A null year lists every year.
            if (YearInfo != null)
            {
                strSql.Append(" AND planDetail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                parameter.Value = YearInfo;
                sqlParameters.Add(parameter);
            }
            // A planType of 2 means every plan type.
            if (planType != 2)
            {
                // Any value other than 2, including a negative one, is matched exactly.
                strSql.Append(" AND planDetail.[PlanType] = @planType ");
                SqlParameter parameter = new SqlParameter("@planType", SqlDbType.Int, 4);
                parameter.Value = planType;
                sqlParameters.Add(parameter);
            }
            // Both null and Guid.Empty mean every level plan.
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                strSql.Append(" AND planDetail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = LevelPlanId;
                sqlParameters.Add(parameter);
            }
            // "-1" means every company type.
            if (!string.IsNullOrEmpty(ModelCode) && ModelCode != "-1")
            {
                // CompanyType must equal ModelCode exactly.
                strSql.Append(" AND planDetail.CompanyType = @ModelCode ");
                SqlParameter parameter = new SqlParameter("@ModelCode", SqlDbType.NVarChar);
                parameter.Value = ModelCode;
                sqlParameters.Add(parameter);
            }
            // Empty or "0" means every unit.
            if (!string.IsNullOrEmpty(CompanyId) && CompanyId != "0")
            {
                // Matches the unit itself or any id that starts with it followed by ':'. Example:
                // "12" matches "12" and "12:5" but not "123".
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyId;
                sqlParameters.Add(parameter);
            }
            // Both ends must be given, and DateTime.MaxValue on either end disables the range.
            // BETWEEN includes both ends.
            if (beginTime.HasValue && endTime.HasValue && beginTime.Value != DateTime.MaxValue && endTime.Value != DateTime.MaxValue)
            {
                strSql.Append(" AND  planDetail.AddTime   between  @beginTime    and @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                endTimeParameter.Value = endTime;
                sqlParameters.Add(beginTimeParameter);
                sqlParameters.Add(endTimeParameter);
            }
            // Matches the plan's Creator exactly, not a column of the item.
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" AND plans.[Creator] = @Creator  ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar);
                parameter.Value = userName;
                sqlParameters.Add(parameter);
            }
            // Several months are passed comma separated, and any one of them may match.
            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                // Example: "3月,5月" adds @PlanTime0 and @PlanTime1 and keeps items that match
                // either month.
                string[] times = planTime.Split(',');
                strSql.Append(" and (");
                for (int i = 0; i < times.Length; i++)
                {
                    // PlanTime stores several values joined by '|'. The four tests match the value
                    // as the whole field, as the last element, as a middle element, and as the
                    // first element. Example: "3月" matches "3月", "1月|3月", "1月|3月|5月" and "3月|5月",
                    // but not "13月|5月".
                    strSql.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    // The OR goes only between terms, so the group ends in a complete condition
                    // before the closing parenthesis.
                    if (i < times.Length - 1)
                    {
                        strSql.Append(" OR ");
                    }
                    // The index in the name keeps each month's parameter distinct, and all four
                    // tests for one month share it.
                    sqlParameters.Add(new SqlParameter("@PlanTime" + i, SqlDbType.VarChar, 32) { SqlValue = times[i] });
                }
                strSql.Append(" ) ");
            }
            // Lists only source items, not copies created from them.
            strSql.Append($" and  SrcId='00000000-0000-0000-0000-000000000000'");
            // The array holds exactly the parameters whose placeholders were appended above.
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }

        #region 导出excel
        /// <summary>
        /// Export data. Excludes items that have an approved modification, items whose source has a
        /// pending modification, and items that are approved clears or whose source is one.
        /// </summary>
        public DataTable GetPlanCountTerm(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, string BusinessType, int planType,
   DateTime? beginTime = null, DateTime? endTime = null, string userName = null, string planTime = null)
        {
            // Unlike GetPlanQuery, copies are listed alongside source items, plans are left joined
            // with no test on plans.DelSign, and the clear subqueries ignore the clear row's
            // DelSign.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            strSql.Append($@"
	 SELECT   planDetail.planType,planDetail.ExtendData.value(' (/root/TeachingMethods)[1] ', ' nvarchar(1024) ') as TeachingMethods,
			    planDetail.SrcId, planDetail.CountClassHour,planDetail.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(1024) ') as BudgetCost,planDetail.TrainType,planDetail.FormType,planDetail.CoursewareType,
	planDetail.CourseName,planDetail.Remark,CONCAT_WS('|',ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) '),
                ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')) as TeacherSource,planDetail.PlanTime, planDetail.CountTerm,plans.CompanyID,planDetail.PlanDetailId,planDetail.CountTrainee from  tdTraMS_PlanDetail planDetail 
	 left  join  tdTraMS_Plan plans on plans.PlanId=planDetail.PlanId
 where  
 planDetail.PlanDetailId not in (
 select PlanDetailId from tdTraMS_PlanModify  where AuditState=1 and DelSign=0 
  ) 
  and planDetail.SrcId not in (  select PlanDetailId from tdTraMS_PlanModify where DelSign=0 and AuditState!=1)
 and planDetail.DelSign=0   and planDetail.PlanDetailId not in ( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1) 
  and planDetail.SrcId   not in ( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1)
");
            // The filters below repeat GetPlanQuery's with the same "all" values: "全部" or empty
            // for business type, 2 for plan type, null or Guid.Empty for level plan, "-1" or empty
            // for ModelCode, and "0" or empty for company.
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                strSql.Append(" AND  planDetail.BusinessType = @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar);
                parameter.Value = BusinessType;
                sqlParameters.Add(parameter);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND planDetail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                parameter.Value = YearInfo;
                sqlParameters.Add(parameter);
            }
            if (planType != 2)
            {
                strSql.Append(" AND planDetail.[PlanType] = @planType ");
                SqlParameter parameter = new SqlParameter("@planType", SqlDbType.Int, 4);
                parameter.Value = planType;
                sqlParameters.Add(parameter);
            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                strSql.Append(" AND planDetail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = LevelPlanId;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ModelCode) && ModelCode != "-1")
            {
                strSql.Append(" AND planDetail.CompanyType = @ModelCode ");
                SqlParameter parameter = new SqlParameter("@ModelCode", SqlDbType.NVarChar);
                parameter.Value = ModelCode;
                sqlParameters.Add(parameter);
            }
            // Because plans is left joined, an item whose plan row is missing has a NULL CompanyId
            // and fails this test, so giving a company also drops such items. The creator filter
            // below has the same effect.
            if (!string.IsNullOrEmpty(CompanyId) && CompanyId != "0")
            {
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyId;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue && beginTime.Value != DateTime.MaxValue && endTime.Value != DateTime.MaxValue)
            {
                strSql.Append(" AND  planDetail.AddTime   between  @beginTime    and @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                endTimeParameter.Value = endTime;
                sqlParameters.Add(beginTimeParameter);
                sqlParameters.Add(endTimeParameter);
            }
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" AND plans.[Creator] = @Creator  ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar);
                parameter.Value = userName;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                string[] times = planTime.Split(',');
                strSql.Append(" and (");
                for (int i = 0; i < times.Length; i++)
                {
                    // Same element match on the '|'-separated PlanTime as in GetPlanQuery, so "3月"
                    // never matches inside "13月".
                    strSql.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < times.Length - 1)
                    {
                        strSql.Append(" OR ");
                    }
                    sqlParameters.Add(new SqlParameter("@PlanTime" + i, SqlDbType.VarChar, 32) { SqlValue = times[i] });
                }
                strSql.Append(" ) ");
            }
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }

        /// <summary>
        /// Like GetPlanCountTerm, but keeps items that have an approved modification.
        /// </summary>
        public DataTable GetPlanInfo(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, string BusinessType, int planType
    , DateTime? beginTime = null, DateTime? endTime = null, string userName = null)
        {
            // Takes no planTime argument, so unlike GetPlanCountTerm it cannot narrow by month.
            // The remaining filters and their "all" values are the same.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            strSql.Append($@"
	 SELECT   planDetail.planType,planDetail.ExtendData.value(' (/root/TeachingMethods)[1] ', ' nvarchar(1024) ') as TeachingMethods,
			    planDetail.SrcId, planDetail.CountClassHour,planDetail.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(1024) ') as BudgetCost,planDetail.TrainType,planDetail.FormType,planDetail.CoursewareType,
	planDetail.CourseName,planDetail.Remark,CONCAT_WS('|',ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) '),
                ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')) as TeacherSource,planDetail.PlanTime, planDetail.CountTerm,plans.CompanyID,planDetail.PlanDetailId,planDetail.CountTrainee from  tdTraMS_PlanDetail planDetail 
	 left  join  tdTraMS_Plan plans on plans.PlanId=planDetail.PlanId
 where  
  planDetail.SrcId not in (  select PlanDetailId from tdTraMS_PlanModify where DelSign=0 and AuditState!=1)
 and planDetail.DelSign=0   and planDetail.PlanDetailId not in ( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1) 
  and planDetail.SrcId   not in ( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1)
");
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                strSql.Append(" AND  planDetail.BusinessType = @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar);
                parameter.Value = BusinessType;
                sqlParameters.Add(parameter);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND planDetail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                parameter.Value = YearInfo;
                sqlParameters.Add(parameter);
            }
            if (planType != 2)
            {
                strSql.Append(" AND planDetail.[PlanType] = @planType ");
                SqlParameter parameter = new SqlParameter("@planType", SqlDbType.Int, 4);
                parameter.Value = planType;
                sqlParameters.Add(parameter);
            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                strSql.Append(" AND planDetail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = LevelPlanId;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ModelCode) && ModelCode != "-1")
            {
                strSql.Append(" AND planDetail.CompanyType = @ModelCode ");
                SqlParameter parameter = new SqlParameter("@ModelCode", SqlDbType.NVarChar);
                parameter.Value = ModelCode;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyId) && CompanyId != "0")
            {
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyId;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue && beginTime.Value != DateTime.MaxValue && endTime.Value != DateTime.MaxValue)
            {
                strSql.Append(" AND  planDetail.AddTime   between  @beginTime    and @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                endTimeParameter.Value = endTime;
                sqlParameters.Add(beginTimeParameter);
                sqlParameters.Add(endTimeParameter);
            }
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" AND plans.[Creator] = @Creator  ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar);
                parameter.Value = userName;
                sqlParameters.Add(parameter);
            }
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }
        #endregion

        /// <summary>
        /// Gives one row per approved implementation of the plan item, with its trainee count, the
        /// item's CountTerm and the implementation's class hours.
        /// </summary>
        public DataTable GetPeopleCount(string customerToken, Guid PlanDetailId)
        {
            // Starts from enrollment rows, so an approved implementation with no undeleted student
            // gives no row at all.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The WHERE tests on implementation columns fail when the left join finds no
            // implementation, so only students whose implementation exists remain. The detail join
            // can still leave CountTerm and detail.PlanDetailId null when the plan item row is
            // missing.
            strSql.Append($@"
SELECT detail.CountTerm,implement.ImpId, count(student.TrainImpId) as StudentCount,detail.PlanDetailId ,student.TrainImpId,implement.CountClassHour AS CountClassHour FROM tdTraMS_TrainImpStudent student  
LEFT JOIN  tdTraMS_TrainImplement implement on student.TrainImpId =implement.ImpId 
 LEFT JOIN   tdTraMS_PlanDetail detail  on implement.PlanDetailId=detail.PlanDetailId 
 where Implement.DeleteSign=0 and student.DelSign=0 AND Implement.AuditState=1");
            // The plan item filter is always applied here, and there is no "all" value for it.
            strSql.Append(" AND implement.PlanDetailId = @PlanDetailId  ");
            SqlParameter parameter = new SqlParameter("PlanDetailId", SqlDbType.UniqueIdentifier, 16);
            parameter.Value = PlanDetailId;
            sqlParameters.Add(parameter);
            // Grouping by ImpId together with columns that are fixed per implementation gives one
            // row per implementation. StudentCount counts its undeleted enrollment rows, so a
            // trainee entered twice counts twice: rows for trainees A, A and B in one
            // implementation give StudentCount 3.
            strSql.Append(" group by implement.ImpId,implement.CompanyId, detail.PlanDetailId ,student.TrainImpId,implement.CountClassHour,detail.CountTerm");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);

        }
        /// <summary>
        /// Groups by StudentId, so the row count equals the number of distinct trainees in
        /// approved, undeleted implementations. A null array leaves the plan item unfiltered.
        /// </summary>
        public int GetUserCount(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Each group holds one StudentId, so the aggregate column is 1 on every row, and the
            // useful figure is the number of rows.
            strSql.Append($@"
SELECT  student.StudentId, count(distinct(student.StudentId))  FROM tdTraMS_TrainImpStudent student  
LEFT JOIN  tdTraMS_TrainImplement implement on student.TrainImpId =implement.ImpId 
 LEFT JOIN   tdTraMS_PlanDetail detail  on implement.PlanDetailId=detail.PlanDetailId 
 where Implement.DeleteSign=0 and student.DelSign=0 AND Implement.AuditState=1 ");
            // A non-null array adds an IN list built by GetSqlInValues on a helper for the same
            // token.
            if (PlanDetailId != null)
            {
                // The ids are placed inline through GetSqlInValues rather than as parameters.
                strSql.Append(" AND implement.PlanDetailId in (" + DBConnection.GetSqlHelper(customerToken).GetSqlInValues(PlanDetailId) + " )");

            }
            strSql.Append(" group by student.StudentId");
            // sqlParameters stays empty here, because the ids are already in the text.
            DataTable dataset = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
            // The count comes from the number of grouped rows, not from the aggregate column.
            return dataset.Rows.Count;
        }
        /// <summary>
        /// Distinct trainee count for one plan item; Guid.Empty counts across all plan items.
        /// </summary>
        public int GetUserCount(string customerToken, Guid PlanDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            strSql.Append($@"
SELECT  student.StudentId, count(distinct(student.StudentId))  FROM tdTraMS_TrainImpStudent student  
LEFT JOIN  tdTraMS_TrainImplement implement on student.TrainImpId =implement.ImpId 
 LEFT JOIN   tdTraMS_PlanDetail detail  on implement.PlanDetailId=detail.PlanDetailId 
 where Implement.DeleteSign=0 and student.DelSign=0 AND Implement.AuditState=1 ");
            // Guid.Empty plays the "all items" role that null plays in the array overload.
            if (PlanDetailId != Guid.Empty)
            {
                strSql.Append(" AND implement.PlanDetailId = @PlanDetailId  ");
                SqlParameter parameter = new SqlParameter("PlanDetailId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = PlanDetailId;
                sqlParameters.Add(parameter);
            }
            // Example: enrollments for trainees A, A and B across two approved implementations
            // form groups A and B, so the method returns 2.
            strSql.Append(" group by student.StudentId");
            DataTable dataset = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
            return dataset.Rows.Count;

        }
        /// <summary>
        /// Lists trainees of approved implementations with the program's company and plan item. The
        /// year argument adds no condition.
        /// </summary>
        public DataTable GetUserCount(string customerToken, int year)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // There is no grouping, so a trainee enrolled in several approved implementations
            // appears once per enrollment. The program join is a left join, so an implementation
            // without a matching program gives null PlanCompany and PlanDetailId.
            strSql.Append($@"

SELECT   student.StudentId, program.PlanCompany,program.PlanDetailId    FROM tdTraMS_TrainImpStudent student  
LEFT JOIN  tdTraMS_TrainImplement implement on student.TrainImpId =implement.ImpId 
left join tdTraMS_TrainingProgram program on program.TrainingProgramId=implement.TrainProgramId
 where Implement.DeleteSign=0 and student.DelSign=0 AND Implement.AuditState=1  ");
            // The list is empty, so the query runs with no parameters.
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);

        }
        /// <summary>
        /// Sums implementation cost lines per implementing company. Guid.Empty sums over every plan
        /// item.
        /// </summary>
        public DataTable GetTrainingImpCost(string customerToken, Guid PlanDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Cost lines are grouped by the implementing company, whose id is not among the
            // selected columns. The table therefore has one Cost column and one row per company
            // that has matching lines; with Guid.Empty and three such companies it has three rows.
            strSql.Append($@"
	  SELECT Sum(cost.Cost) as Cost FROM tdTraMS_TrainingImpCost cost   LEFT JOIN  tdTraMS_TrainImplement implement on cost.TrainImpId =implement.ImpId 
 LEFT JOIN   tdTraMS_PlanDetail detail  on implement.PlanDetailId=detail.PlanDetailId 
 where Implement.DeleteSign=0 and cost.DelSign=0 AND Implement.AuditState=1 ");
            // Guid.Empty is the "all items" value here.
            if (PlanDetailId != Guid.Empty)
            {
                strSql.Append(" AND implement.PlanDetailId = @PlanDetailId ");
                SqlParameter parameter = new SqlParameter("PlanDetailId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = PlanDetailId;
                sqlParameters.Add(parameter);
            }
            // With no matching cost lines, GROUP BY returns an empty table, not a row holding
            // NULL.
            strSql.Append(" group by Implement.CompanyId");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);

        }
        /// <summary>
        /// A null id sums the approved, undeleted implementation costs of every plan item.
        /// </summary>
        public decimal GetSumTrainingImpCost(string customerToken, Guid? PlanDetailId)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Reads Cost from the implementation rows themselves, not from the cost lines that
            // GetTrainingImpCost sums.
            strSql.Append($@"select SUM(Cost) as Cost from tdTraMS_TrainImplement  where DeleteSign=0 AND AuditState=1 ");
            if (PlanDetailId != null)
            {
                strSql.Append(" AND PlanDetailId = @PlanDetailId ");
                SqlParameter parameter = new SqlParameter("PlanDetailId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = PlanDetailId;
                sqlParameters.Add(parameter);
            }
            // SUM without GROUP BY always yields exactly one row, so the scalar is either a number
            // or NULL.
            var result = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql.ToString(), sqlParameters, CommandType.Text, null);
            // SUM over no rows returns NULL, which comes back as DBNull whose ToString is empty,
            // so the result is 0. Any other value is unboxed as decimal, so the Cost column has to
            // be decimal.
            return string.IsNullOrEmpty(result.ToString()) ? 0 : (decimal)result;

        }
        /// <summary>
        /// Total course class hours per implementing unit. An empty CompanyId returns every unit.
        /// </summary>
        public DataTable GetTrainingCourse(string customerToken, string CompanyId)
        {

            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The course.DelSign=0 test sits in WHERE, so implementations without a course row
            // drop out and the left join acts as an inner join. Unlike the cost and count methods,
            // implementations are not limited to AuditState 1 here.
            strSql.Append($@"
	  select SUM(course.CountClassHour) as CountClassHour,Implement.CompanyId FROM  tdTraMS_TrainImplement as Implement  left join tdTraMS_TrainImpCourse course 
	 on Implement.ImpId=course.TrainImpId  where Implement.DeleteSign=0 and course.DelSign=0 ");

            if (!string.IsNullOrEmpty(CompanyId))
            {
                // Otherwise the unit and its ':' children match, for example "7" matches "7" and
                // "7:1".
                strSql.Append(" AND (Implement.[CompanyId] = @CompanyID or Implement.[CompanyId] like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyId;
                sqlParameters.Add(parameter);
            }
            // Gives one row per implementing unit, in no set order because there is no ORDER BY.
            strSql.Append(" group by Implement.CompanyId");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// The right join keeps programs that have no implementation; such a row has a null ImpId
        /// and States 0. A program with several implementations yields one row per implementation.
        /// </summary>
        public DataTable GetTrainPlanComplete(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // States is 1 only for implementations with AuditState = 1, so summing it counts
            // approved implementations per program.
            strSql.Append($@"
	  select program.AddTime,program.TrainingProgramId,program.Company, implemen.ImpId,(case when implemen.AuditState=1  then 1 else 0 end) as States   from tdTraMS_TrainImplement implemen    right join 
 tdTraMS_TrainingProgram program   on  implemen.TrainProgramId=program.TrainingProgramId 
 where  program.DelSign=0 ");
            // Filters on the program's Company, not on the implementation's unit.
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(" AND (program.[Company] = @CompanyID or program.[Company] like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            // Both ends are needed. Unlike the plan listings, DateTime.MaxValue is not treated as
            // "no range" here and is used as an ordinary bound.
            if (beginTime.HasValue && endTime.HasValue)
            {
                strSql.Append(" AND program.AddTime  BETWEEN @beginTime AND @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// Teachers of approved implementation courses. The unprefixed DelSign and AuditState names
        /// have to resolve to a single joined table.
        /// </summary>
        public DataTable GetTecherTypeCount(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // There is no grouping, so every matching course row is returned: a teacher on three
            // courses appears three times, each with that course's AddTime and the
            // implementation's unit.
            strSql.Append($@"
select TeacherId,TeacherName,TeacherType,course.AddTime,implenet.CompanyId from tdTraMS_TrainImpCourse course left join  tdTraMS_TrainImplement implenet
on course.TrainImpId=implenet.ImpId where DelSign=0 and AuditState=1");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(" AND (implenet.[CompanyId] = @CompanyId or implenet.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue)
            {
                // The range applies to the course's AddTime, not to the implementation's dates.
                strSql.Append(" AND course.AddTime  BETWEEN @beginTime AND @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// Per implementation, TotalStudent counts undeleted students and SuessStudent counts those
        /// with AuditState = 1.
        /// </summary>
        public DataTable GetStundentComplete(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Correlated subqueries count students for each implementation row, so an
            // implementation without students stays in the table with 0 in both counts. No
            // DeleteSign or AuditState test is applied to the implementations themselves.
            strSql.Append($@"
 select CompanyId,CreateTime,ImpId,( SELECT count(1) from tdTraMS_TrainImpStudent  where DelSign=0 and ImpId=TrainImpId) as TotalStudent,
 ( SELECT count(1) from tdTraMS_TrainImpStudent  where DelSign=0 and ImpId=TrainImpId and AuditState=1 ) as SuessStudent 
 from  tdTraMS_TrainImplement  where 1=1
");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(" AND  ([CompanyId] = @CompanyId or [CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue)
            {
                // The range applies to the implementation's CreateTime.
                strSql.Append(" AND CreateTime  BETWEEN @beginTime AND @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// One row per plan item. TrainNumber counts distinct trainees and StudentCount counts
        /// enrollment rows, so a trainee in two implementations of one item adds 1 to TrainNumber
        /// and 2 to StudentCount.
        /// </summary>
        public DataTable GetTrainStundentCount(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // student.DelSign=0 in WHERE drops implementations without students, and
            // detail.DelSign=0 drops implementations whose plan item is missing, so both left
            // joins act as inner joins. The plans join stays optional unless a company or date
            // filter tests its columns.
            strSql.Append($@"
	 SELECT  count(distinct(student.StudentId)) as  TrainNumber ,detail.CountTrainee,COUNT(student.TrainStudentId) as StudentCount,implement.PlanDetailId   FROM tdTraMS_TrainImplement implement
 left JOIN   tdTraMS_PlanDetail detail  on implement.PlanDetailId=detail.PlanDetailId 
 left join tdTraMS_Plan plans on plans.PlanId =detail.PlanId
 left join tdTraMS_TrainImpStudent student on student.TrainImpId=implement.ImpId
 where 
 detail.PlanDetailId not in (
  select PlanDetailId from tdTraMS_PlanModify  where AuditState=1 and DelSign=0 
 )  and implement.DeleteSign=0 and student.DelSign=0 and  implement.AuditState=1 and detail.DelSign=0
");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue)
            {
                // The range tests the plan's AddTime, so all items of a plan are included or
                // excluded together.
                strSql.Append(" AND plans.AddTime  BETWEEN @beginTime AND @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            // CountTrainee comes from the item row, so adding it to the grouping still leaves one
            // row per item.
            strSql.Append("  group by implement.PlanDetailId,detail.CountTrainee ");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// Returns one row per approved implementation and undeleted enrollment, with the
        /// implementation's cost and every item column, for items without an approved undeleted
        /// modification. Cost repeats on each student row, so summing it over the table counts an
        /// implementation once per student: two students on an implementation costing 100 give 200.
        /// </summary>
        public DataTable GetTrainPlanStudentNumber(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Unlike GetTrainStundentCount, item rows are not tested for DelSign here. The NOT IN
            // test also fails when the item row is missing, because detail.PlanDetailId is then
            // NULL and the comparison is unknown.
            strSql.Append($@"

SELECT  implement.ImpId,implement.Cost,student.StudentId,detail.*   FROM  tdTraMS_TrainImplement implement
 left JOIN   tdTraMS_PlanDetail detail  on implement.PlanDetailId=detail.PlanDetailId 
 left join tdTraMS_Plan plans on plans.PlanId =detail.PlanId
 left join tdTraMS_TrainImpStudent student on student.TrainImpId=implement.ImpId
 where 
 detail.PlanDetailId not in (
  select PlanDetailId from tdTraMS_PlanModify  where AuditState=1 and DelSign=0 
 )  and   implement.DeleteSign=0 and implement.AuditState=1  and  student.DelSign=0 
");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue)
            {
                // Uses the same plan AddTime range as GetTrainStundentCount.
                strSql.Append(" AND plans.AddTime  BETWEEN @beginTime AND @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// Returns distinct trainees of approved implementations as a double.
        /// </summary>
        public double GetTrainImplementNumber(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // count(Distinct StudentId) counts each trainee once across every matching
            // implementation, and ignores the null StudentId that an implementation without
            // students would give.
            strSql.Append($@"
select count(Distinct StudentId) from tdTraMS_TrainImplement implement left join tdTraMS_TrainImpStudent student 
on implement.ImpId=student.TrainImpId where DelSign=0 and AuditState=1
");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                // Matches the implementation's unit and its ':' children.
                strSql.Append(" AND (implement.CompanyId = @CompanyId or implement.CompanyId like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue)
            {
                // An implementation counts when its start or its end lies in the range. One that
                // starts before the range and ends after it is not counted.
                strSql.Append(" AND ((implement.BeginTime >=@beginTime and implement.BeginTime<=@endTime) or (implement.EndTime >= @beginTime  and implement.EndTime<=@endTime))");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            // COUNT always returns a row, so the "?? 0" only guards a null scalar result.
            var result = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(strSql.ToString(), sqlParameters, CommandType.Text, null) ?? 0;
            return Convert.ToDouble(result);
        }
        /// <summary>
        /// Approved, undeleted plans. BudgetCost falls back to 0 when the extend data has no
        /// BudgetCost node.
        /// </summary>
        public DataTable GetTrainPlan(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // SELECT * returns every column of both tables, so names they share, such as PlanId
            // and DelSign, come back twice, followed by BudgetCost. ISNULL keeps the nvarchar type
            // of its first argument, so the fallback arrives as the text '0'. The tests on plans
            // columns in WHERE drop items whose plan row is missing.
            strSql.Append($@"
SELECT *,ISNULL(detail.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(1024) '),0)  as BudgetCost FROM   tdTraMS_PlanDetail detail 
 left join tdTraMS_Plan plans on plans.PlanId =detail.PlanId
 where 
 detail.PlanDetailId not in (
  select PlanDetailId from tdTraMS_PlanModify  where AuditState=1 and DelSign=0 
 )  and   plans.DelSign=0 and plans.AuditState=1  and detail.DelSign=0
");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            // The range tests the plan's AddTime.
            if (beginTime.HasValue && endTime.HasValue)
            {
                strSql.Append(" AND plans.AddTime  BETWEEN @beginTime AND @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }
        /// <summary>
        /// One row per approved program. StudentCount is the distinct trainee count taken from the
        /// program's own student list.
        /// </summary>
        public DataTable GetTrainPlanCost(string customerToken, string CompanyID, DateTime? beginTime, DateTime? endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // detail.DelSign=0 in WHERE drops programs without a matching plan item, so the left
            // join acts as an inner join. The cost column is the item's BudgetCost text, '0' when
            // the node is absent, and it sits beside the program's own Cost, returned as
            // ProgramCost.
            strSql.Append($@"
 select program.Cost as ProgramCost,program.PlanCompany, (select  Count( Distinct StudentId) from  tdTraMS_TrainingStudent a where DelSign=0 and a.TrainingProgramId=program.TrainingProgramId) as StudentCount,  program.TrainingProgramId, program.BeginTime,program.EndTime,detail.*,ISNULL(detail.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(1024) '),0) AS cost
 from tdTraMS_TrainingProgram program left join  tdTraMS_PlanDetail detail
 on program.PlanDetailId=detail.PlanDetailId
 where program.AuditState=1 and program.DelSign=0 and detail.DelSign=0

");
            if (!string.IsNullOrEmpty(CompanyID))
            {
                // Filters on the program's PlanCompany, matching the unit and its ':' children.
                strSql.Append(" AND (program.PlanCompany = @CompanyId or program.PlanCompany like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyID;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue)
            {
                // Same overlap rule as above, applied to program begin and end times.
                strSql.Append(" AND ((program.BeginTime >=@beginTime and program.BeginTime<=@endTime) or (program.EndTime >= @beginTime  and program.EndTime<=@endTime))");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                sqlParameters.Add(beginTimeParameter);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                endTimeParameter.Value = endTime;
                sqlParameters.Add(endTimeParameter);

            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }

        /// <summary>
        /// Gives one row per host unit. Numberplan counts items. PlannedCompletions counts only
        /// items that have at least one approved implementation in an undeleted program, because
        /// COUNT skips the nulls left by the outer join. The other sums split items by form type
        /// and by plan level.
        /// </summary>
        public DataTable GetImplementation(string customerToken, string[] month, string trainingCategorys, string ProfessionalTypes,
            string formTypeProjects)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();

            // aaaaa is the distinct set of plan items that have an approved, undeleted
            // implementation in an undeleted program, so it joins at most one row per item and
            // does not inflate Numberplan. The WHERE drops every item that an undeleted copy
            // points to through SrcId, so a copied source is counted through its copy. The flag
            // sums compare FormType with '0' and '1'; any other value falls in neither.
            strSql.Append($@"
                select PlanDetails.HostUnitId,Companys.Name,COUNT(PlanDetails.PlanDetailId) as Numberplan,COUNT(aaaaa.PlanDetailId) as PlannedCompletions,
                SUM(CASE WHEN PlanDetails.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') = '0' THEN 1 ELSE 0 END) AS FocusNumber,
                SUM(CASE WHEN PlanDetails.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') = '1' THEN 1 ELSE 0 END) AS NoFocusNumber,
                SUM(CASE WHEN PlanDetails.LevelPlan = '公司级' THEN 1 ELSE 0 END) AS Firm,
                SUM(CASE WHEN PlanDetails.LevelPlan = '部门级' THEN 1 ELSE 0 END) AS Department
                from tdTraMS_PlanDetail as PlanDetails
                left join JLSHNetTrmpMain35.dbo.Company as Companys on Companys.ID=PlanDetails.HostUnitId
                left join (select * from(
                select distinct PlanDetailId from (
                select trainImplement.* from tdTraMS_TrainingProgram as trainingProgram
                inner join tdTraMS_TrainImplement as trainImplement on trainingProgram.TrainingProgramId=trainImplement.TrainProgramId and trainingProgram.DelSign=0 and trainImplement.DeleteSign=0 and trainImplement.AuditState=1) trainImplementAdd
                ) trainImplementAddSet) aaaaa on PlanDetails.PlanDetailId=aaaaa.PlanDetailId
                 where PlanDetails.PlanDetailId not in(
                select SrcId from tdTraMS_PlanDetail where SrcId!='00000000-0000-0000-0000-000000000000' and DelSign=0)
                and PlanDetails.DelSign=0
            ");

            // "-1" and "0" both mean no category filter.
            if (trainingCategorys != "-1" && trainingCategorys != "0")
            {
                strSql.Append(" and PlanDetails.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ')=@TrainingCategorys");
                SqlParameter parameter = new SqlParameter("@TrainingCategorys", System.Data.SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                sqlParameters.Add(parameter);
            }
            // Each month entry must appear in PlanTime followed by "月". Example: "3" matches "3月"
            // and "1月|3月". An empty array adds no filter.
            if (month.Length != 0)
            {
                strSql.Append(" and (");
                for (int i = 0; i < month.Length; i++)
                {
                    // Because this is a substring test, "3" also matches "13月".
                    strSql.Append("PlanTime like '%'+@month" + i + "+'月%'");
                    SqlParameter parameter = new SqlParameter("@month" + i, System.Data.SqlDbType.NVarChar);
                    parameter.Value = month[i];
                    sqlParameters.Add(parameter);
                    if (i != month.Length - 1)
                    {
                        strSql.Append(" or ");
                    }

                }
                strSql.Append(" )");
            }
            // Only "" and "-1" skip the form-type filter.
            if (formTypeProjects != "" && formTypeProjects != "-1")
            {
                strSql.Append(" and PlanDetails.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ')=@formTypeProjects");
                SqlParameter parameter = new SqlParameter("@formTypeProjects", System.Data.SqlDbType.NVarChar);
                parameter.Value = formTypeProjects;
                sqlParameters.Add(parameter);
            }
            // An empty value and "0" both mean no professional-type filter.
            if (ProfessionalTypes != "" && ProfessionalTypes != "0")
            {
                strSql.Append(" and PlanDetails.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ')=@ProfessionalTypes");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", System.Data.SqlDbType.NVarChar);
                parameter.Value = ProfessionalTypes;
                sqlParameters.Add(parameter);
            }
            // The group-by text starts with a space, so it stays separate from the text before it.
            strSql.Append($@" group by PlanDetails.HostUnitId,Companys.Name 
                            order by PlanDetails.HostUnitId");
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }

        /// <summary>
        /// Lists plan items like GetPlanQuery, adding 0/1 flags for form type and plan level that
        /// callers can sum. It also adds ExtendData filters, a job-transfer rule and containment
        /// matching for business types.
        /// </summary>
        public DataTable GetImplementation(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, int? DelSign,
            string sSrchText, string clearState, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null,
            string trainingCategorys = null, string professionalTypes = null, string FormType = null, string jobTransfers = null)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The columns are GetPlanQuery's minus PlanType and TeachingMethods, plus FocusNumber,
            // NoFocusNumber, Firm, Department and LevelPlan. The joins are the same, so an item
            // repeats once per combination of clear, undeleted modify and resolve rows.
            strSql.Append(@"select planModify.PlanModifyId,planDetail.SrcId,planDetail.CourseName,planDetail.TrainType,planDetail.FormType,planDetail.CoursewareType,planDetail.PlanTime,planDetail.ClassName,planDetail.Remark,CONCAT_WS('|',ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) '),
                ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')) as TeacherSource,planDetail.PlanDetailId,planDetail.PlanId,plans.CompanyID,planDetail.CountTerm,planDetail.CountTrainee,CountClassHour ,
     planDetail.ExtendData.value(' (/root/BudgetCost)[1] ', ' nvarchar(1024) ') as BudgetCost, ISNULL(planClear.PlanClearId,'00000000-0000-0000-0000-000000000000') as PlanClearId ,ISNULL(planClear.DelSign,0)  as ClearDelSign,
ISNULL(planClear.AuditState,0)  as ClearState,ISNULL(yearResolve.PlanResolveId,'00000000-0000-0000-0000-000000000000') as PlanResolveId,
     ISNULL(planModify.PlanModifyId,'00000000-0000-0000-0000-000000000000') PlanModifyId ,ISNULL(planModify.AuditState,0)  as ModifyState,
	 ISNULL(planModify.DelSign,0)  as ModifyDelSign,
     CASE WHEN planDetail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') = '0' THEN 1 ELSE 0 END as FocusNumber,
	 CASE WHEN planDetail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') = '1' THEN 1 ELSE 0 END as NoFocusNumber,
	 CASE WHEN planDetail.LevelPlan = '公司级' THEN 1 ELSE 0 END AS Firm,
	 CASE WHEN planDetail.LevelPlan = '部门级' THEN 1 ELSE 0 END AS Department,
     planDetail.LevelPlan
     from tdTraMS_PlanDetail planDetail  join tdTraMS_Plan plans on planDetail.PlanId = plans.PlanId
     left join tdTraMS_PlanClear planClear on planDetail.PlanDetailId = planClear.PlanDetailId 
	 left join tdTraMS_PlanModify planModify on planModify.PlanDetailId=planDetail.PlanDetailId and planModify.DelSign=0
	 left join tdTraMS_YearResolve yearResolve on yearResolve.PlanDetailId=planDetail.PlanDetailId
	 where  planDetail.DelSign=0 and plans.DelSign=0 ");

            // Every comma-separated business type must appear in BusinessType, since the
            // conditions are joined with AND. Parameter names start at @item2.
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            { 
                // Example: "A,B" adds @item2 and @item3 and keeps only items whose BusinessType
                // contains both A and B. An empty entry, as in "A,", adds a test that matches
                // every non-null BusinessType.
                string[] businessTypes = BusinessType.Split(',');
                int v = 1;
                foreach (string item in businessTypes)
                {
                    v++;
                    strSql.Append(" AND planDetail.BusinessType like '%'+@item" + v.ToString() + "+'%' ");
                    SqlParameter parameter = new SqlParameter("@item" + v.ToString(), SqlDbType.NVarChar);
                    parameter.Value = item;
                    sqlParameters.Add(parameter);
                }
            }
                // A null FormType or "-1" skips this filter.
                if (FormType != null && FormType != "-1")
            {
                strSql.Append(" and planDetail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') = @FormType");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar);
                parameter.Value = FormType;
                sqlParameters.Add(parameter);
            }
            // Null, empty or "-1" skips the professional-type filter.
            if (professionalTypes != null && !string.IsNullOrEmpty(professionalTypes) && professionalTypes != "-1")
            {
                strSql.Append(" and planDetail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') = @professionalTypes");
                SqlParameter parameter = new SqlParameter("@professionalTypes", SqlDbType.NVarChar);
                parameter.Value = professionalTypes;
                sqlParameters.Add(parameter);
            }
            // Null, empty or "-1" skips the category filter. Like the form-type test, it compares
            // the first matching ExtendData node exactly.
            if (trainingCategorys != null && !string.IsNullOrEmpty(trainingCategorys) && trainingCategorys != "-1")
            {
                strSql.Append(" and planDetail.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ') = @trainingCategorys");
                SqlParameter parameter = new SqlParameter("@trainingCategorys", SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                sqlParameters.Add(parameter);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND planDetail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                parameter.Value = YearInfo;
                sqlParameters.Add(parameter);
            }
            // A planType of 2 or -1 means all plan types. Type 1 without jobTransfers is limited
            // to items with no JobTransferType.
            if (planType != 2 && planType != -1)
            {
                // Example: planType 1 with blank jobTransfers lists type-1 items whose
                // JobTransferType is null, while planType 1 with jobTransfers set lists type-1
                // items whose JobTransferType is not null, through the later test.
                if (planType == 1 && string.IsNullOrWhiteSpace(jobTransfers))
                {
                    strSql.Append(" AND planDetail.[PlanType] = @planType and planDetail.JobTransferType is null");
                }
                else
                {
                    strSql.Append(" AND planDetail.[PlanType] = @planType ");
                }
                // The parameter is added once, whichever branch wrote the clause.
                SqlParameter parameter = new SqlParameter("@planType", SqlDbType.Int, 4);
                parameter.Value = planType;
                sqlParameters.Add(parameter);
            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                strSql.Append(" AND planDetail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = LevelPlanId;
                sqlParameters.Add(parameter);
            }
            // With jobTransfers set and a concrete planType, only items that have a
            // JobTransferType remain.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (planType != 2 && planType != -1)
                {
                    strSql.Append(" and planDetail.JobTransferType is not null ");
                }
            }
            if (!string.IsNullOrEmpty(ModelCode) && ModelCode != "-1")
            {
                strSql.Append(" AND planDetail.CompanyType = @ModelCode ");
                SqlParameter parameter = new SqlParameter("@ModelCode", SqlDbType.NVarChar);
                parameter.Value = ModelCode;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyId) && CompanyId != "0")
            {
                // Matches the plan's unit and its ':' children; "0" and empty skip the filter.
                strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                parameter.Value = CompanyId;
                sqlParameters.Add(parameter);
            }
            if (beginTime.HasValue && endTime.HasValue && beginTime.Value != DateTime.MaxValue && endTime.Value != DateTime.MaxValue)
            {
                strSql.Append(" AND  planDetail.AddTime   between  @beginTime    and @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                endTimeParameter.Value = endTime;
                sqlParameters.Add(beginTimeParameter);
                sqlParameters.Add(endTimeParameter);
            }
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" AND plans.[Creator] = @Creator  ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar);
                parameter.Value = userName;
                sqlParameters.Add(parameter);
            }
            // Keeps only source items, whose SrcId is the empty GUID; copied items carry their
            // source's id there. It also drops, from every plan with more than one source item,
            // the item with the smallest PlanDetailId under SQL Server's uniqueidentifier
            // ordering. A plan with one source item keeps it. Example: a plan with items A < B < C
            // lists only B and C.
            strSql.Append($" and  SrcId='00000000-0000-0000-0000-000000000000' and planDetail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1   )");
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }

        /// <summary>
        /// Returns the full item row with the plan's company, module code and audit state, the
        /// clear state and several ExtendData fields. It uses GetImplementation's filters except
        /// for the planType 1 job-transfer rule and a company rule that treats "0" and "-1"
        /// differently.
        /// </summary>
        public DataTable GetPlanDetails(string customerToken, int? YearInfo, Guid? LevelPlanId, string ModelCode, string CompanyId, int? DelSign,
          string sSrchText, string clearState, string BusinessType, int planType, DateTime? beginTime = null, DateTime? endTime = null, string userName = null,
          string trainingCategorys = null, string professionalTypes = null, string FormType = null, string jobTransfers = null)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();

            // Each left join can repeat an item, so an item with two clear rows or two undeleted
            // modify rows appears twice. ClearState is 0 when no clear row exists. The join to
            // plans is a left join, but plans.DelSign=0 in WHERE drops items whose plan row is
            // missing.
            strSql.Append($@"select 
	   ISNULL(planClear.AuditState,0)  as ClearState,planDetail.ExtendData.value(' (/root/CostState)[1] ', ' nvarchar(1024) ') as CostState,plans.CompanyID,  plans.MoudleCode, plans.AuditState, planDetail.*,planDetail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,
 planDetail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,planDetail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,planDetail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') as FormTypeProjects
     from tdTraMS_PlanDetail planDetail 
	 left join tdTraMS_Plan plans on planDetail.PlanId = plans.PlanId
     left join tdTraMS_PlanClear planClear on planDetail.PlanDetailId = planClear.PlanDetailId 
	 left join tdTraMS_PlanModify planModify on planModify.PlanDetailId=planDetail.PlanDetailId and planModify.DelSign=0
	 left join tdTraMS_YearResolve yearResolve on yearResolve.PlanDetailId=planDetail.PlanDetailId
	 where  planDetail.DelSign=0 and plans.DelSign=0");
            // Same rule: all comma-separated business types must be contained.
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                string[] businessTypes = BusinessType.Split(',');
                int v = 1;
                foreach (string item in businessTypes)
                {
                    v++;
                    strSql.Append(" AND planDetail.BusinessType like '%'+@item" + v.ToString() + "+'%' ");
                    SqlParameter parameter = new SqlParameter("@item" + v.ToString(), SqlDbType.NVarChar);
                    parameter.Value = item;
                    sqlParameters.Add(parameter);
                }
            }
            // A null FormType or "-1" skips the form-type filter.
            if (FormType != null && FormType != "-1")
            {
                strSql.Append(" and planDetail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') = @FormType");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar);
                parameter.Value = FormType;
                sqlParameters.Add(parameter);
            }
            if (professionalTypes != null && !string.IsNullOrEmpty(professionalTypes) && professionalTypes != "-1")
            {
                strSql.Append(" and planDetail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') = @professionalTypes");
                SqlParameter parameter = new SqlParameter("@professionalTypes", SqlDbType.NVarChar);
                parameter.Value = professionalTypes;
                sqlParameters.Add(parameter);
            }
            if (trainingCategorys != null && !string.IsNullOrEmpty(trainingCategorys) && trainingCategorys != "-1")
            {
                strSql.Append(" and planDetail.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ') = @trainingCategorys");
                SqlParameter parameter = new SqlParameter("@trainingCategorys", SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                sqlParameters.Add(parameter);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND planDetail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                parameter.Value = YearInfo;
                sqlParameters.Add(parameter);
            }
            // 2 and -1 both mean every plan type.
            if (planType != 2 && planType != -1)
            {
                strSql.Append(" AND planDetail.[PlanType] = @planType ");
                SqlParameter parameter = new SqlParameter("@planType", SqlDbType.Int, 4);
                parameter.Value = planType;
                sqlParameters.Add(parameter);
            }
            // Same job-transfer rule as in GetImplementation, but here planType 1 alone does not
            // exclude job-transfer items.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (planType != 2 && planType != -1)
                {
                    strSql.Append(" and planDetail.JobTransferType is not null ");
                }
            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                strSql.Append(" AND planDetail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = LevelPlanId;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ModelCode) && ModelCode != "-1")
            {
                strSql.Append(" AND planDetail.CompanyType = @ModelCode ");
                SqlParameter parameter = new SqlParameter("@ModelCode", SqlDbType.NVarChar);
                parameter.Value = ModelCode;
                sqlParameters.Add(parameter);
            }
            // "-1" or empty means every unit. "0" matches only the exact id, without its ':'
            // children. Any other value matches the unit and its children.
            if (!string.IsNullOrEmpty(CompanyId))
            {
                if (CompanyId != "-1")
                {
                    if (CompanyId == "0")
                    {
                        strSql.Append(" AND plans.[CompanyId] = @CompanyId ");
                        SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                        parameter.Value = CompanyId;
                        sqlParameters.Add(parameter);
                    }
                    else
                    {
                        strSql.Append(" AND (plans.[CompanyId] = @CompanyId or plans.[CompanyId] like @CompanyId+':%') ");
                        SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.NVarChar);
                        parameter.Value = CompanyId;
                        sqlParameters.Add(parameter);
                    }
                }
            }
            if (beginTime.HasValue && endTime.HasValue && beginTime.Value != DateTime.MaxValue && endTime.Value != DateTime.MaxValue)
            {
                strSql.Append(" AND  planDetail.AddTime   between  @beginTime    and @endTime  ");
                SqlParameter beginTimeParameter = new SqlParameter("@beginTime", SqlDbType.DateTime);
                SqlParameter endTimeParameter = new SqlParameter("@endTime", SqlDbType.DateTime);
                beginTimeParameter.Value = beginTime;
                endTimeParameter.Value = endTime;
                sqlParameters.Add(beginTimeParameter);
                sqlParameters.Add(endTimeParameter);
            }
            if (!string.IsNullOrEmpty(userName))
            {
                strSql.Append(" AND plans.[Creator] = @Creator  ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.NVarChar);
                parameter.Value = userName;
                sqlParameters.Add(parameter);
            }
            // Same rule as in GetImplementation: source items only, minus the smallest-id source
            // item of any plan that has two or more of them.
            strSql.Append($" and  SrcId='00000000-0000-0000-0000-000000000000' and planDetail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1   )");
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }



        /// <summary>
        /// Lists people from the People table of the main database. Each row carries the number of
        /// plan items assigned to that person in the year and the numbers of their implementations
        /// still to be trained and already completed. Month filters narrow plan items by PlanTime
        /// text and implementations by start date, and the list is paged.
        /// </summary>
        public DataTable GetTrainingSituation(string CustomerToken, int? YeatInfo, string Name,
           string Company, string Months, string planTime, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Both month filters are built before the SELECT so they can be placed into its {0}
            // slots, and left empty they add nothing. AppendFormat reads { and } as format items,
            // so any literal brace added to those SQL texts has to be doubled.
            StringBuilder implementTimeFilter = new StringBuilder();
            // An empty value, "全部" or "0月" means no month filter.
            if (!string.IsNullOrEmpty(planTime) && planTime != "全部" && planTime != "0月")
            {
                // "全部" entries are dropped, so a list like "全部,3月" still filters by March.
                List<string> planYear = planTime.Split(',').Where(n => n != "全部").ToList(); ;
                implementTimeFilter.Append(" and (");
                for (int i = 0; i < planYear.Count; i++)
                {
                    // The month number is the text before "月". Example: YeatInfo 2024 and "3月"
                    // give a range from 2024-3-1 to 2024-03-31 00:00. An entry without "月" makes
                    // IndexOf return -1 and Substring throw. A null YeatInfo gives an unparsable
                    // date.
                    var BeginTime = YeatInfo + "-" + planYear[i].Substring(0, planYear[i].IndexOf("月")) + "-1";
                    // Convert.ToDateTime parses the text with the current culture, so the
                    // year-month-day form must be readable there.
                    var beginDate = Convert.ToDateTime(YeatInfo + "-" + planYear[i].Substring(0, planYear[i].IndexOf("月")) + "-01");
                    // Moves back to day 1, adds a month and steps back one day, so the result is
                    // the month's last day. Example: 2024-02-01 gives 2024-02-29.
                    DateTime lastDayOfMonth = beginDate.AddDays(1 - beginDate.Day).AddMonths(1).AddDays(-1);
                    var endTime = lastDayOfMonth;
                    // Both bounds are compared as dates at midnight, so the upper bound is the
                    // start of the last day.
                    implementTimeFilter.Append(" [tdTraMS_TrainImplement].BeginTime>= @BeginTime" + i + " and [tdTraMS_TrainImplement].BeginTime<=@endTime" + i + "");
                    if (i < planYear.Count - 1)
                    {
                        implementTimeFilter.Append(" OR ");
                    }
                    // BeginTime and endTime are suffixed by index, so several months can share one
                    // parameter list with the PlanTime parameters.
                    sqlParameters.Add(new SqlParameter("@BeginTime" + i, SqlDbType.VarChar, 32) { SqlValue = BeginTime });
                    sqlParameters.Add(new SqlParameter("@endTime" + i, SqlDbType.VarChar, 32) { SqlValue = endTime });
                }
                implementTimeFilter.Append(" ) ");
            }
            StringBuilder planTimeFilter = new StringBuilder();
            // implementTimeFilter filters implementations by start date; planTimeFilter filters
            // plan items by a substring match on PlanTime. Each set of parameters has its own
            // names, so both fit in the one list.
            if (!string.IsNullOrEmpty(planTime) && planTime != "全部" && planTime != "0月")
            {
                // Unlike the date filter, this split keeps "全部" entries, so "全部,3月" also adds a
                // PlanTime test for "全部".
                string[] times = planTime.Split(',');
                planTimeFilter.Append(" and (");
                for (int i = 0; i < times.Length; i++)
                {
                    // Because this is a substring test, "3月" also matches "13月".
                    planTimeFilter.Append(" PlanTime like '%'+@PlanTime" + i + "+'%'");
                    if (i < times.Length - 1)
                    {
                        planTimeFilter.Append(" OR ");
                    }
                    sqlParameters.Add(new SqlParameter("@PlanTime" + i, SqlDbType.VarChar, 32) { SqlValue = times[i] });
                }
                planTimeFilter.Append(" ) ");
            }
            // {0} receives the PlanTime filter. Each count is tied to the outer People row by
            // Username, so every person gets their own figures.
            strSql.AppendFormat(@"select 
				   (SELECT Count(*) FROM (select detail.*
						from tdTraMS_PlanDetail detail
								 left join tdTraMS_Plan plans on detail.PlanId = plans.PlanId
								 left join tdTraMS_PlanModify modifys on modifys.PlanDetailId = detail.PlanDetailId and modifys.DelSign = 0
						where detail.PlanDetailId not in (select PlanDetailId from tdTraMS_PlanClear where AuditState = 1 and DelSign = 0)
						  and plans.[YearInfo] = @YearInfo
						  and plans.[AuditState] = 1
						  AND detail.[DelSign] = 0
						  and plans.DelSign = 0
						  AND detail.[SrcId] = '00000000-0000-0000-0000-000000000000') AS tbPlan  JOIN ( SELECT * FROM  tdTraMS_Plan_TrainingStudent WHERE [Year] = @YearInfo ) AS tbTrainStudent ON tbPlan.PlanDetailId = tbTrainStudent.PlanId and Username=People.Username {0}) as PlanCount,", planTimeFilter);

            // Counts this person's implementations that are not yet audited as passed (AuditState
            // != 1) and fall in the year, narrowed by the start-date months in {0}.
            strSql.AppendFormat(@" (SELECT Count(*) FROM [tdTraMS_TrainImplement]
		             left Join tdTraMS_TrainingProgram on tdTraMS_TrainingProgram.TrainingProgramId=tdtraMS_TrainImplement.TrainProgramId 
		             left join tdTraMS_TrainingStudent on tdTraMS_TrainingProgram.TrainingProgramId=tdTraMS_TrainingStudent.TrainingProgramId 
		             left Join tdTraMS_PlanDetail on tdTraMS_PlanDetail.PlanDetailId=tdTraMS_TrainingProgram.PlanDetailId 
	                 WHERE 1=1 and tdTraMS_TrainingStudent.StudentId=People.Username And tdTraMS_TrainImplement.AuditState!=1 and tdTraMS_TrainingProgram.DelSign=0 and tdTraMS_PlanDetail.YearInfo=@YearInfo {0} ) ToBeTrained ", implementTimeFilter);
            // The same count restricted to AuditState = 1. The outer People table is read from the
            // main database named in the connection settings.
            strSql.AppendFormat(@" ,(SELECT Count(*) FROM [tdTraMS_TrainImplement]
		             left Join tdTraMS_TrainingProgram on tdTraMS_TrainingProgram.TrainingProgramId=tdtraMS_TrainImplement.TrainProgramId 
		             left join tdTraMS_TrainingStudent on tdTraMS_TrainingProgram.TrainingProgramId=tdTraMS_TrainingStudent.TrainingProgramId 
		             left Join tdTraMS_PlanDetail on tdTraMS_PlanDetail.PlanDetailId=tdTraMS_TrainingProgram.PlanDetailId 
	                 WHERE 1=1 and tdTraMS_TrainingStudent.StudentId=People.Username And tdTraMS_TrainImplement.AuditState=1 and tdTraMS_TrainingProgram.DelSign=0 and tdTraMS_PlanDetail.YearInfo=@YearInfo {0}) as Completed,
					 Username,
					 Name,
					 Company
					  from {1}.dbo.People where 1=1 ", implementTimeFilter, NetTrmpEnvironment.Setting.Connection.MainDatabase.DATABASE);
            // Every subquery references @YearInfo, so the parameter is needed for the command to
            // run; when YeatInfo is null it is not added.
            if (YeatInfo != null)
            {
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int);
                parameter.Value = YeatInfo;
                sqlParameters.Add(parameter);
            };
            // Name is matched as a substring of either the display name or the username.
            if (Name != null)
            {
                strSql.Append(" and (People.[Name] like '%'+@Name+'%' or People.Username like '%'+@Name+'%') ");
                SqlParameter parameter = new SqlParameter("@Name", SqlDbType.NVarChar, 128) { SqlValue = Name };
                sqlParameters.Add(parameter);
            };
            if (Company != null)
            {
                // Matches the person's company and its ':' children.
                strSql.Append(" AND (People.[Company] = @Company or People.[Company] like @Company+':%') ");
                SqlParameter parameter = new SqlParameter("@Company", SqlDbType.NVarChar);
                parameter.Value = Company;
                sqlParameters.Add(parameter);
            }
            var parameters = sqlParameters.ToArray();
            // Paging wraps the built query, and the same parameter array is passed to the paged
            // command.
            var pageSql = DBConnection.GetSqlHelper(CustomerToken).DoPageInfo(strSql, parameters, pageInfo);
            return DBConnection.GetSqlHelper(CustomerToken).ExecuteDataTable(pageSql, parameters, CommandType.Text);
        }

        public DataTable GetStudentPlan(string CustomerToken, int? YearInfo, string Username, string Company)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // The modify left join adds no columns to tbPlan, since only detail.* is selected, but
            // it repeats an item once per undeleted modify row.
            strSql.Append(@"SELECT tbPlan.*, tbTrainStudent.Username, tbTrainStudent.Name AS Realname, tbTrainStudent.Source AS UserType FROM (select detail.*
                            from tdTraMS_PlanDetail detail
                            left join tdTraMS_Plan plans on detail.PlanId = plans.PlanId
                            left join tdTraMS_PlanModify modifys on modifys.PlanDetailId = detail.PlanDetailId and modifys.DelSign = 0
                            where detail.PlanDetailId not in (select PlanDetailId from tdTraMS_PlanClear where AuditState = 1 and DelSign = 0)
                              and plans.[YearInfo] = @YearInfo
                              and plans.[AuditState] = 1
                              AND detail.[DelSign] = 0
                              and plans.DelSign = 0
                              AND detail.[SrcId] = '00000000-0000-0000-0000-000000000000'");
            if (YearInfo != null)
            {
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                parameter.Value = YearInfo;
                sqlParameters.Add(parameter);
            }
            if (!string.IsNullOrEmpty(Company))
            {
                // Matches HostUnitId equal to or starting with Company, so "12" also matches
                // "123".
                strSql.Append(" AND (detail.HostUnitId like @Company or detail.HostUnitId like @Company+'%') ");
                SqlParameter parameter = new SqlParameter("@Company", SqlDbType.NVarChar);
                parameter.Value = Company;
                sqlParameters.Add(parameter);
            }
            // The optional Username test is added to the join condition, not to a WHERE clause.
            strSql.Append(@"  ) AS tbPlan JOIN ( SELECT * FROM  tdTraMS_Plan_TrainingStudent WHERE [Year] = @YearInfo ) AS tbTrainStudent ON tbPlan.PlanDetailId = tbTrainStudent.PlanId ");
            // A null or empty Username lists every assigned trainee.
            if (Username != null & Username != "")
            {
                strSql.Append(" AND [tbTrainStudent].[Username] = @Username");
                SqlParameter parameter = new SqlParameter("@Username", SqlDbType.NVarChar);
                parameter.Value = Username;
                sqlParameters.Add(parameter);
            }
            var parameters = sqlParameters.ToArray();
            return DBConnection.GetSqlHelper(CustomerToken).ExecuteDataTable(strSql.ToString(), parameters, CommandType.Text);
        }

        /// <summary>
        /// Same plan-to-trainee listing, filtered by month text and by exact username. A null
        /// YeatInfo is sent as DBNull, which matches no year.
        /// </summary>
        public DataTable GetTrainingSituations(string CustomerToken, int? YeatInfo, string Name, string planTime)
        {
            // Extra conditions are gathered here and appended after the month filter, each
            // preceded by " and ".
            List<string> sqlAppendConditions = new List<string>();
            // @YearInfo is added first and always, since the text uses it twice; its SQL type is
            // inferred from the value.
            List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@YearInfo", (object)YeatInfo ?? DBNull.Value) };
            StringBuilder strSql = new StringBuilder();
            // Same base query as GetStudentPlan, ending in "where 1=1" so that each later
            // condition can start with "and".
            strSql.Append("SELECT tbPlan.*, tbTrainStudent.Username, tbTrainStudent.Name AS Realname, tbTrainStudent.Source AS UserType FROM (select detail.*" + 
"from tdTraMS_PlanDetail detail         left join tdTraMS_Plan plans on detail.PlanId = plans.PlanId         left join tdTraMS_PlanModify modifys on modifys.PlanDetailId = detail.PlanDetailId and modifys.DelSign = 0 where detail.PlanDetailId not in (select PlanDetailId from tdTraMS_PlanClear where AuditState = 1 and DelSign = 0) and plans.[YearInfo] = @YearInfo  and plans.[AuditState] = 1  AND detail.[DelSign] = 0  and plans.DelSign = 0  AND detail.[SrcId] = '00000000-0000-0000-0000-000000000000') AS tbPlan  JOIN ( SELECT * FROM  tdTraMS_Plan_TrainingStudent WHERE [Year] = @YearInfo ) AS tbTrainStudent ON tbPlan.PlanDetailId = tbTrainStudent.PlanId where 1=1 ");
            // PlanTime is matched as a substring here, so "3月" also matches "13月".
            if (!string.IsNullOrEmpty(planTime) && planTime != "全部" && planTime != "0月")
            {
                string[] s = planTime.Split(',');
                strSql.Append(" and (");
                for (int i = 0; i < s.Length; i++)
                {
                    strSql.Append(" PlanTime like '%'+@PlanTime" + i + "+'%'");
                    if (i < s.Length - 1)
                    {
                        strSql.Append(" OR ");
                    }
                    parameters.Add(new SqlParameter("@PlanTime" + i, SqlDbType.VarChar, 32) { SqlValue = s[i] });
                }
                strSql.Append(" ) ");
            }
            // Name is compared with Username for equality, not as a pattern.
            if (Name != null)
            {
                sqlAppendConditions.Add("[tbTrainStudent].[Username]=@Username");
                // Sent as an NVarChar of size 32.
                parameters.Add(new SqlParameter("@Username", SqlDbType.NVarChar, 32) { SqlValue = Name ?? (object)DBNull.Value });
            }
            foreach (string condition in sqlAppendConditions)
            {
                strSql.Append(" and " + condition);
            }

            var sqlParameters = parameters.ToArray();
            return DBConnection.GetSqlHelper(CustomerToken).ExecuteDataTable(strSql.ToString(), sqlParameters, CommandType.Text);
        }

    }
}
