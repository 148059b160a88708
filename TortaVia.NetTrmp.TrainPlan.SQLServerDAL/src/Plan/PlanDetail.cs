/*
 * Reads and writes training plan details in tdTraMS_PlanDetail and builds the list, counter and
 * cost queries over them. Each method asks DBConnection.GetSqlHelper for the helper of the
 * caller's customerToken, so the class keeps no state. Writes bind a model through GetModelPara
 * against the static statements at the end of the class. ImportMuliDataTran queues Plan and PlanId
 * inserts with those statements in one transaction. Queries start from fixed SQL ending in WHERE
 * 1=1, add an AND clause and a named parameter for each supplied filter, then run directly or
 * through DoPageInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.Logger;
using TortaVia.Utility;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System.Data.SqlClient;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Plan
{
    /// <summary>
    /// 主要对计划详情的添加，删除，修改，查询等操做
    /// </summary>
    public class PlanDetail : IPlanDetail
    {
        #region 构造函数

        /// <summary>
        /// The constructor sets nothing. The class has no fields, and every method resolves its
        /// database from its customerToken argument, so one instance can serve several customers
        /// and be shared between calls.
        /// </summary>
        public PlanDetail()
        { }
        #endregion

        #region 公共方法

        #region GetModelPara 
        /// <summary>
        /// 获取model的参数集合
        /// </summary>
        /// <param name="model">计划详情</param>
        /// <returns>参数集合</returns>
        public static SqlParameter[] GetModelPara(Model.Plan.PlanDetail model)
        {
            // Parameters are bound by name, so the array order does not matter. The names must
            // still cover every placeholder in insertsql, updatesql and updateCopysql. Nullable
            // members are sent as DBNull, because a null SqlValue would not be sent as a value.
            SqlParameter[] parameters = {
					new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.PlanDetailId},
					new SqlParameter("@PlanDetailOriginId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.PlanDetailOriginId},
					new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.PlanId},
					new SqlParameter("@YearInfo", SqlDbType.Int,4) {SqlValue = model.YearInfo},
					new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.LevelPlanId},
					new SqlParameter("@LevelPlan", SqlDbType.VarChar,6) {SqlValue = model.LevelPlan},
					new SqlParameter("@SurveyId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.SurveyId == null ? DBNull.Value : (object)model.SurveyId},
					new SqlParameter("@CompanyType", SqlDbType.VarChar,32) {SqlValue = model.CompanyType},
					new SqlParameter("@OrderNum", SqlDbType.Int,4) {SqlValue = model.OrderNum == null ? DBNull.Value : (object)model.OrderNum},
					new SqlParameter("@ClassCode", SqlDbType.VarChar,32) {SqlValue = model.ClassCode == null ? DBNull.Value : (object)model.ClassCode},
					new SqlParameter("@ClassName", SqlDbType.VarChar,256) {SqlValue = model.ClassName},
					new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.SrcId == null ? DBNull.Value : (object)model.SrcId},
					new SqlParameter("@Content", SqlDbType.NVarChar,2048) {SqlValue = model.Content},
					new SqlParameter("@Place", SqlDbType.VarChar,256) {SqlValue = model.Place == null ? DBNull.Value : (object)model.Place},
					new SqlParameter("@Trainee", SqlDbType.VarChar,256) {SqlValue = model.Trainee == null ? DBNull.Value : (object)model.Trainee},
					new SqlParameter("@CountTrainee", SqlDbType.Int,4) {SqlValue = model.CountTrainee},
					new SqlParameter("@CountTerm", SqlDbType.Int,4) {SqlValue = model.CountTerm},
					new SqlParameter("@CountClassHour", SqlDbType.Decimal,9) {SqlValue = model.CountClassHour},
					new SqlParameter("@ReportingUnitId", SqlDbType.NVarChar,250) {SqlValue = model.ReportingUnitId},
					new SqlParameter("@HostUnitId", SqlDbType.VarChar,32) {SqlValue = model.HostUnitId},
					new SqlParameter("@ChargerId", SqlDbType.VarChar,32) {SqlValue = model.ChargerId == null ? DBNull.Value : (object)model.ChargerId},
					new SqlParameter("@SumPublishState", SqlDbType.Int,4) {SqlValue = model.SumPublishState},
					new SqlParameter("@RecitifyState", SqlDbType.Int,4) {SqlValue = model.RecitifyState},
					new SqlParameter("@PlanLife", SqlDbType.Int,4) {SqlValue = model.PlanLife},
					new SqlParameter("@Remark", SqlDbType.VarChar,1024) {SqlValue = model.Remark == null ? DBNull.Value : (object)model.Remark},
					new SqlParameter("@Creator", SqlDbType.VarChar,32) {SqlValue = model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime) {SqlValue = model.AddTime},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue = model.UpdateTime == null ? DBNull.Value : (object)model.UpdateTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32) {SqlValue = model.UpdatePerson == null ? DBNull.Value : (object)model.UpdatePerson},
					new SqlParameter("@DelSign", SqlDbType.Int,4) {SqlValue = model.DelSign},
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.ViewFormId},
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16) {SqlValue = model.EditFormId},
					new SqlParameter("@ExtendData", SqlDbType.Xml,-1) {SqlValue = model.ExtendData},
					new SqlParameter("@PlanType", SqlDbType.Int,4) {SqlValue = model.PlanType == null ? DBNull.Value : (object)model.PlanType},
					new SqlParameter("@PlanTime", SqlDbType.VarChar,126) {SqlValue = model.PlanTime == null ? DBNull.Value : (object)model.PlanTime},
					new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) {SqlValue = model.BusinessType == null ? DBNull.Value : (object)model.BusinessType},
					new SqlParameter("@TrainType", SqlDbType.NVarChar,64) {SqlValue = model.TrainType == null ? DBNull.Value : (object)model.TrainType},
					new SqlParameter("@CourseName", SqlDbType.NVarChar,128) {SqlValue = model.CourseName == null ? DBNull.Value : (object)model.CourseName},
					new SqlParameter("@BroadcastState", SqlDbType.Int,4) {SqlValue = model.BroadcastState == null ? DBNull.Value : (object)model.BroadcastState},
					new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) {SqlValue = model.CoursewareType == null ? DBNull.Value : (object)model.CoursewareType},
					new SqlParameter("@UndertakeId", SqlDbType.VarChar,32) {SqlValue = model.UndertakeId == null ? DBNull.Value : (object)model.UndertakeId},
					new SqlParameter("@Objective", SqlDbType.NVarChar,128) {SqlValue = model.Objective == null ? DBNull.Value : (object)model.Objective},
					new SqlParameter("@FormType", SqlDbType.NVarChar,64) {SqlValue = model.FormType == null ? DBNull.Value : (object)model.FormType},
					new SqlParameter("@PlanOutReason", SqlDbType.NVarChar,256) {SqlValue = model.PlanOutReason == null ? DBNull.Value : (object)model.PlanOutReason},
					new SqlParameter("@DetailType", SqlDbType.NVarChar,64) {SqlValue = model.DetailType == null ? DBNull.Value : (object)model.DetailType},
                    new SqlParameter("@JobTransferType", SqlDbType.NVarChar,128) {SqlValue = model.JobTransferType == null ? DBNull.Value : (object)model.JobTransferType}
					};
            // A fresh array is built on every call. ImportMuliDataTran calls this once per detail,
            // so each queued statement gets its own parameter objects. Parameters that a statement
            // does not name are left unused by it, such as @PlanDetailId for updatesql.
            return parameters;
        }
        #endregion

        #region 添加计划
        ///<summary>
        /// 添加计划
        ///</summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model)
        {
            // Returns true when at least one row was inserted. Database errors come from the
            // helper as exceptions, not as false.
            SqlParameter[] parameters = GetModelPara(model);
            // insertsql writes PlanDetailId, PlanId and SrcId exactly as the model holds them. No
            // key is generated here, so the caller sets PlanDetailId first.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model)
        {
            // Every detail row of model.PlanId receives these values; see updatesql.
            SqlParameter[] parameters = GetModelPara(model);
            // updatesql names no @PlanDetailId, so that parameter goes unused. rows counts every
            // detail row that shares model.PlanId, so a plan with 3 details reports 3 and the
            // method returns true.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool UpdateCopy(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail model)
        {
            // Only the row with model.PlanDetailId changes.
            SqlParameter[] parameters = GetModelPara(model);
            // The same parameter set also rewrites PlanId, SrcId and DelSign on that one row, so a
            // model carrying another PlanId moves the detail under that plan. Returns false when
            // no row has model.PlanDetailId.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updateCopysql, parameters);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region 删除计划
        /// <summary>
        /// 删除计划（逻辑删除）
        /// </summary>
        public bool Delete(string customerToken, Guid PlanId, Guid PlanDetailId, string UpdatePerson)
        {
            // sqlList and paraList are parallel. The parameter set at index n belongs to the
            // statement at index n when the helper runs the batch, so both Add calls for a
            // statement go together.
            List<string> sqlList = new List<string>();
            StringBuilder sb = new StringBuilder();
            List<IList<SqlParameter>> paraList = new List<IList<SqlParameter>>();
            // All four parameters travel with the detail statement. This holds even when
            // PlanDetailId is Guid.Empty and the clause that uses @PlanDetailId is left out, since
            // SQL Server accepts a supplied parameter that the text does not name.
            SqlParameter[] parameters = {
                                            new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier,16),
                                            new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier,16),
                                            new SqlParameter("@UpdateTime", SqlDbType.DateTime,16),
                                            new SqlParameter("@UpdatePerson", SqlDbType.NVarChar,16)
                                           };
            parameters[0].Value = PlanId;
            parameters[1].Value = PlanDetailId;
            // The time stamp comes from the web server clock, not the database clock.
            parameters[2].Value = DateTime.Now;
            parameters[3].Value = UpdatePerson;
            // Soft delete marks every detail of the plan. When a detail id is given, rows whose
            // SrcId points at that detail are marked too. The two conditions are joined with OR,
            // so copies are caught even when they sit under another PlanId.
            sb.Append("update  [tdTraMS_PlanDetail] set DelSign=1,UpdateTime=@UpdateTime,UpdatePerson=@UpdatePerson  where [PlanId] = @PlanId ");
            // Guid.Empty means no source detail was named. In that case only the plan's own
            // details are marked, because the empty id is also the SrcId value of every top-level
            // row and must not be matched.
            if (PlanDetailId != Guid.Empty)
            {
                sb.Append("  or SrcId = @PlanDetailId ");
            }
            paraList.Add(parameters);
            sqlList.Add(sb.ToString());

            #region 删除相关计划
            // The plan statement gets its own parameter array instead of reusing the detail one,
            // so each statement in the batch is bound to separate parameter objects.
            SqlParameter[] planParameters = {
                                            new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier,16)
                                        };
            planParameters[0].Value = PlanId;
            // The parent plan row is soft-deleted in the same batch as its details.
            sqlList.Add("update  [tdTraMS_Plan] set DelSign=1 where [PlanId] = @PlanId");
            paraList.Add(planParameters);
            #endregion

            // Both statements run in one transaction. The plan row and its details are either
            // marked together or left unchanged together.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqlList, paraList, false);
        }
        #endregion

        #region 搜索计划详情
        public List<T> Search<T>(string customerToken, Guid? PlanDetailId, Guid? PlanDetailOriginId, Guid? PlanId, int? YearInfo, Guid? LevelPlanId, string LevelPlan, Guid? SurveyId, string CompanyType, int? OrderNum, string ClassCode, string ClassName, Guid? SrcId, string Content, string Place, string Trainee, int? CountTrainee, int? CountTerm,decimal? CountClassHour,string ReportingUnitId, string HostUnitId, string ChargerId, int? SumPublishState, int? RecitifyState, int? PlanLife, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, int? PlanType, string PlanTime, string BusinessType, string TrainType, string CourseName, int? BroadcastState, string CoursewareType, string UndertakeId, string Objective, string FormType, PageInfo pageInfo) where T : Model.Plan.PlanDetail, new()
        {
            // Each non-null argument adds one AND clause and one parameter. A null argument leaves
            // that column unfiltered. With every argument null the result holds all detail rows,
            // deleted ones included, limited only by pageInfo.
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // TeacherSourceA and B are the first and second TeacherSource elements under /root in
            // ExtendData. A missing element yields NULL.
            sb.Append("select *,ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,\r\n ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB FROM tdTraMS_PlanDetail where 1=1 ");
            if (PlanDetailId != null)
            {
                sb.Append(" AND [PlanDetailId] = @PlanDetailId ");
                SqlParameter parameter = new SqlParameter("@PlanDetailId", SqlDbType.UniqueIdentifier,16) { SqlValue = PlanDetailId.Value };
                paraList.Add(parameter);
            }
            // PlanDetailOriginId, PlanId and SurveyId are exact Guid matches. Unlike LevelPlanId
            // further down, Guid.Empty is not treated as absent here.
            if (PlanDetailOriginId != null)
            {
                sb.Append(" AND [PlanDetailOriginId] = @PlanDetailOriginId ");
                SqlParameter parameter = new SqlParameter("@PlanDetailOriginId", SqlDbType.UniqueIdentifier,16) { SqlValue = PlanDetailOriginId.Value };
                paraList.Add(parameter);
            }
            if (PlanId != null)
            {
                sb.Append(" AND [PlanId] = @PlanId ");
                SqlParameter parameter = new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier,16) { SqlValue = PlanId.Value };
                paraList.Add(parameter);
            }
            // A year of 0 is treated as "no year", just like null.
            if (YearInfo != null && YearInfo != 0)
            {
                sb.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,4) { SqlValue = YearInfo.Value };
                paraList.Add(parameter);
            }
            // An empty Guid is treated as "no level plan".
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                sb.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,16) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            // Only null skips LevelPlan, so an empty string still adds the clause. The VarChar
            // size of 6 is the same one GetModelPara uses for this column.
            if (LevelPlan != null)
            {
                sb.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter parameter = new SqlParameter("@LevelPlan", SqlDbType.VarChar,6) { SqlValue = LevelPlan };
                paraList.Add(parameter);
            }
            if (SurveyId != null)
            {
                sb.Append(" AND [SurveyId] = @SurveyId ");
                SqlParameter parameter = new SqlParameter("@SurveyId", SqlDbType.UniqueIdentifier,16) { SqlValue = SurveyId.Value };
                paraList.Add(parameter);
            }
            // CompanyType and the other IsNullOrEmpty checks skip both null and empty text. The
            // plain null checks, such as those on LevelPlan and ClassCode, skip only null.
            if (!string.IsNullOrEmpty(CompanyType))
            {
                sb.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter parameter = new SqlParameter("@CompanyType", SqlDbType.VarChar,32) { SqlValue = CompanyType };
                paraList.Add(parameter);
            }
            if (OrderNum != null)
            {
                sb.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int,4) { SqlValue = OrderNum.Value };
                paraList.Add(parameter);
            }
            // ClassCode uses LIKE, so a % or _ inside a code works as a wildcard rather than as a
            // literal character. For example, 'A_1' also matches 'AB1'.
            if (ClassCode != null)
            {
                sb.Append(" AND [ClassCode] like @ClassCode ");
                SqlParameter parameter = new SqlParameter("@ClassCode", SqlDbType.VarChar,32) { SqlValue = ClassCode };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ClassName))
            {
                sb.Append(" AND [ClassName] like @ClassName ");
                // ClassName is wrapped in % for a contains match. The other LIKE filters use the
                // caller's text as given, so without wildcards they behave like equality.
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar,256) { SqlValue = "%" + ClassName + "%" };
                paraList.Add(parameter);
            }
            if (SrcId != null)
            {
                sb.Append(" AND [SrcId] = @SrcId ");
                SqlParameter parameter = new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier,16) { SqlValue = SrcId.Value };
                paraList.Add(parameter);
            }
            if (Content != null)
            {
                sb.Append(" AND [Content] like @Content ");
                SqlParameter parameter = new SqlParameter("@Content", SqlDbType.VarChar,1024) { SqlValue = Content };
                paraList.Add(parameter);
            }
            if (Place != null)
            {
                sb.Append(" AND [Place] like @Place ");
                SqlParameter parameter = new SqlParameter("@Place", SqlDbType.VarChar,256) { SqlValue = Place };
                paraList.Add(parameter);
            }
            if (Trainee != null)
            {
                sb.Append(" AND [Trainee] like @Trainee ");
                SqlParameter parameter = new SqlParameter("@Trainee", SqlDbType.VarChar,256) { SqlValue = Trainee };
                paraList.Add(parameter);
            }
            // CountTrainee, CountTerm and CountClassHour are equality tests. There is no range
            // filter on counts, so a request such as 'at least 20 trainees' cannot be made through
            // this method.
            if (CountTrainee != null)
            {
                sb.Append(" AND [CountTrainee] = @CountTrainee ");
                SqlParameter parameter = new SqlParameter("@CountTrainee", SqlDbType.Int,4) { SqlValue = CountTrainee.Value };
                paraList.Add(parameter);
            }
            if (CountTerm != null)
            {
                sb.Append(" AND [CountTerm] = @CountTerm ");
                SqlParameter parameter = new SqlParameter("@CountTerm", SqlDbType.Int,4) { SqlValue = CountTerm.Value };
                paraList.Add(parameter);
            }
            // CountClassHour is bound as Decimal and compared exactly, so 1.5 matches only rows
            // that hold 1.5.
            if (CountClassHour != null)
            {
                sb.Append(" AND [CountClassHour] = @CountClassHour ");
                SqlParameter parameter = new SqlParameter("@CountClassHour", SqlDbType.Decimal,9) {SqlValue = CountClassHour.Value};
                paraList.Add(parameter);
            }
            // ReportingUnitId skips null, empty and whitespace-only text, so '  ' leaves the
            // column unfiltered. Any other text is used as a raw LIKE pattern.
            if (!string.IsNullOrWhiteSpace(ReportingUnitId))
            {
                sb.Append(" AND [ReportingUnitId] like @ReportingUnitId ");
                SqlParameter parameter = new SqlParameter("@ReportingUnitId", SqlDbType.VarChar,32) { SqlValue = ReportingUnitId };
                paraList.Add(parameter);
            }
            if (HostUnitId != null)
            {
                // A host unit matches its own id or any id nested under it with a colon. "A01"
                // matches "A01" and "A01:B02", but not "A010".
                sb.Append(" AND ([HostUnitId] = @HostUnitId or [HostUnitId] like @HostUnitId+':%')");
                // One @HostUnitId parameter serves both sides of the OR. SQL Server joins its
                // value with ':%' at run time to build the child pattern.
                SqlParameter parameter = new SqlParameter("@HostUnitId", SqlDbType.VarChar,32) { SqlValue = HostUnitId };
                paraList.Add(parameter);
            }
            // ChargerId, Remark, Creator and UpdatePerson below are raw LIKE patterns. UndertakeId
            // further down is compared with '=' instead.
            if (ChargerId != null)
            {
                sb.Append(" AND [ChargerId] like @ChargerId ");
                SqlParameter parameter = new SqlParameter("@ChargerId", SqlDbType.VarChar,32) { SqlValue = ChargerId };
                paraList.Add(parameter);
            }
            if (SumPublishState != null)
            {
                sb.Append(" AND [SumPublishState] = @SumPublishState ");
                SqlParameter parameter = new SqlParameter("@SumPublishState", SqlDbType.Int,4) { SqlValue = SumPublishState.Value };
                paraList.Add(parameter);
            }
            if (RecitifyState != null)
            {
                sb.Append(" AND [RecitifyState] = @RecitifyState ");
                SqlParameter parameter = new SqlParameter("@RecitifyState", SqlDbType.Int,4) { SqlValue = RecitifyState.Value };
                paraList.Add(parameter);
            }
            if (PlanLife != null)
            {
                sb.Append(" AND [PlanLife] = @PlanLife ");
                SqlParameter parameter = new SqlParameter("@PlanLife", SqlDbType.Int,4) { SqlValue = PlanLife.Value };
                paraList.Add(parameter);
            }
            if (Remark != null)
            {
                sb.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.VarChar,1024) { SqlValue = Remark };
                paraList.Add(parameter);
            }
            if (Creator != null)
            {
                sb.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar,32) { SqlValue = Creator };
                paraList.Add(parameter);
            }
            // AddTime and UpdateTime need the full stored timestamp. A date whose time part is
            // 00:00 matches only rows stamped exactly at midnight.
            if (AddTime != null)
            {
                sb.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                paraList.Add(parameter);
            }
            if (UpdateTime != null)
            {
                sb.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paraList.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                sb.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32) { SqlValue = UpdatePerson };
                paraList.Add(parameter);
            }
            // DelSign is filtered only when given. Null returns live and deleted rows together,
            // and 0 limits the result to live rows.
            if (DelSign != null)
            {
                sb.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int,4) { SqlValue = DelSign.Value };
                paraList.Add(parameter);
            }
            if (ViewFormId != null)
            {
                sb.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16) { SqlValue = ViewFormId.Value };
                paraList.Add(parameter);
            }
            if (EditFormId != null)
            {
                sb.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16) { SqlValue = EditFormId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrWhiteSpace(ExtendData))
            {
                // Both sides are cast to NVARCHAR(MAX) because SQL Server does not allow '=' on
                // the xml type. The match is therefore on the serialized text of both values, not
                // on XML equality.
                sb.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter parameter = new SqlParameter("@ExtendData", SqlDbType.Xml,-1) { SqlValue = ExtendData };
                paraList.Add(parameter);
            }
            // PlanType -1 means every plan type.
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND [PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,4) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            // PlanTime is a plain LIKE here, not the pipe-item match of GetPlanTable. To find '4'
            // inside a stored '3|4|5' the caller passes a pattern such as '%4%', and that pattern
            // also matches '14'.
            if (PlanTime != null)
            {
                sb.Append(" AND [PlanTime] like @PlanTime ");
                SqlParameter parameter = new SqlParameter("@PlanTime", SqlDbType.VarChar,126) { SqlValue = PlanTime };
                paraList.Add(parameter);
            }
            // The all-values literal turns the business-type filter off.
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                sb.Append(" AND [BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                // This literal train type is handled as "anything except type '1'" and binds no
                // parameter. Any other value is an exact match.
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND [TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND [TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }

            }
            // CourseName is a raw LIKE pattern. Unlike ClassName above, no % is added around it.
            if (!string.IsNullOrEmpty(CourseName))
            {
                sb.Append(" AND [CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            if (BroadcastState != null)
            {
                sb.Append(" AND [BroadcastState] = @BroadcastState ");
                SqlParameter parameter = new SqlParameter("@BroadcastState", SqlDbType.Int,4) { SqlValue = BroadcastState.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CoursewareType) && CoursewareType != "全部")
            {
                sb.Append(" AND [CoursewareType] like @CoursewareType ");
                SqlParameter parameter = new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) { SqlValue = CoursewareType };
                paraList.Add(parameter);
            }
            // UndertakeId is the only exact string match among these filters. Only null skips it,
            // so an empty string still adds the clause.
            if (UndertakeId != null)
            {
                sb.Append(" AND [UndertakeId] = @UndertakeId ");
                SqlParameter parameter = new SqlParameter("@UndertakeId", SqlDbType.VarChar,32) { SqlValue = UndertakeId };
                paraList.Add(parameter);
            }
            if (Objective != null)
            {
                sb.Append(" AND [Objective] like @Objective ");
                SqlParameter parameter = new SqlParameter("@Objective", SqlDbType.NVarChar,128) { SqlValue = Objective };
                paraList.Add(parameter);
            }
            // BusinessType, CoursewareType and FormType share one rule: null, empty or the literal
            // all-values option skip the filter. Anything else is used as a raw LIKE pattern.
            if (!string.IsNullOrEmpty(FormType) && FormType != "全部")
            {
                sb.Append(" AND [FormType] like @FormType ");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar,64) { SqlValue = FormType };
                paraList.Add(parameter);
            }           

            SqlParameter[] parameters = paraList.ToArray();
            // DoPageInfo rewrites the built SQL for the page. It must receive the same parameter
            // array used for execution, because the count and data queries share the placeholders.
            string sqlWithPage = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sb, parameters, pageInfo);
            // CommandType.Text marks the string as ad hoc SQL rather than a stored procedure name.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlWithPage, parameters, CommandType.Text);
            // Rows are mapped onto T by the model's DataTableToList, so T must be a PlanDetail
            // type with a parameterless constructor.
            return Model.Plan.PlanDetail.DataTableToList<T>(dt);
        }
        #endregion

        #region 查找sql
        public int GetOrderNum(string customerToken, string fromType, int? yearInfo)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Only live details are counted, so the number of a deleted detail can be handed out
            // again. fromType filters on BusinessType and is skipped when null or empty. A null
            // yearInfo counts every year, so numbering then continues across years.
            sb.Append("SELECT OrderNum from tdTraMS_PlanDetail where DelSign=0  ");
            if (!string.IsNullOrEmpty(fromType))
            {
                sb.Append(" AND [BusinessType] = @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = fromType };
                paraList.Add(parameter);
            }
            if (yearInfo != null)
            {
                sb.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,4) { SqlValue = yearInfo.Value };
                paraList.Add(parameter);
            }
            // This fragment has no leading space. It relies on the trailing space that each
            // earlier fragment ends with; without that space the last condition would run into
            // ORDER BY.
            sb.Append("order by OrderNum desc");
            // ExecuteScalar returns the first column of the first row. With the descending sort,
            // that is the largest OrderNum among matching live rows, for example 7, so the method
            // returns 8.
            object max = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sb.ToString(), paraList);
            // No matching row returns null, so numbering starts at 1 for a new business type or
            // year.
            if (max == null)
            {
                return 1;
            }
            // The unboxing cast needs the scalar to be a boxed int, as returned for an int column.
            return (int)max + 1;
        }
        #endregion

        #region 导入计划
        /// <summary>
        /// 导入计划(批量事务)
        /// </summary>
        /// <param name="plan">计划集合</param>
        /// <param name="planId">计划Id集合</param>
        /// <param name="planDetail">计划详情集合</param>
        /// <returns>是否导入成功</returns>
        public bool ImportMuliDataTran(string customerToken, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan> plan, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId> planId, List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> planDetail)
        {
            // One statement and one parameter array are added for each model, so the two lists
            // keep the same length and stay in step.
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> paraList = new List<SqlParameter[]>();

            // The order is PlanId rows, then Plan rows, then detail rows, so parent keys are
            // inserted before the rows that refer to them in the same transaction. planId may be
            // null or empty and is then skipped. plan and planDetail must not be null, because the
            // foreach loops would throw.
            if (planId != null && planId.Count() > 0)
            {
                foreach (TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId pId in planId)
                {
                    // Inside this namespace, PlanId, Plan and PlanDetail resolve to the
                    // data-access classes of those names, not to the model types imported by the
                    // using directive. These lines therefore read each class's static insertsql
                    // and GetModelPara.
                    sqlList.Add(PlanId.insertsql);
                    paraList.Add(PlanId.GetModelPara(pId));
                }
            }
            foreach (TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan p in plan)
            {
                // Plan.insertsql and Plan.GetModelPara are the public statics of the Plan class.
                // An empty plan list queues nothing, and the batch then holds only the other
                // inserts.
                sqlList.Add(Plan.insertsql);
                paraList.Add(Plan.GetModelPara(p));
            }
            foreach (TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail s in planDetail)
            {
                sqlList.Add(PlanDetail.insertsql);
                paraList.Add(PlanDetail.GetModelPara(s));
            }
            // All statements go to one transaction. A failure in any insert leaves nothing from
            // the batch in the database.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, paraList, false, null);
        }
        #endregion

        #region 获取未变更计划,计划管理

        public DataTable GetPlanData(string customerToken, string companyType, Guid? levelPlanId, int? yearInfo, int? planType, bool auditState, Guid? planYearId, Guid? SrcId, string selectCompanyId, int? state, PageInfo pageInfo)
        {

            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Starts from detail rows and left-joins the parent plan and its plan-year row.
            // PlanAuditState falls back to 0 when no plan-year row matches. plans.AuditState is
            // returned next to it, so the caller sees the state of both the plan and the plan
            // year.
            sb.Append("select  detail.ChargerId,detail.BusinessType,plans.PlanYearId,detail.OrderNum,detail.PlanDetailId,detail.ClassName,detail.ClassCode,detail.HostUnitId, detail.ReportingUnitId,detail.PlanTime,plans.CompanyID,detail.PlanId,detail.CompanyType,detail.LevelPlanId,detail.yearInfo,detail.PlanType,plans.AuditState,plans.LevelFlowId,ISNULL(PlanId.AuditState ,0) AS PlanAuditState ,detail.SrcId,plans.AddTime,ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA," +
" ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB " +
 "from tdTraMS_PlanDetail detail left join tdTraMS_Plan plans on  detail.PlanId = plans.PlanId " + 
 " left join tdTraMS_PlanId   planId on planId.PlanYearId=plans.PlanYearId  WHERE 1=1  ");
            if (!string.IsNullOrEmpty(companyType))
            {
                // companyType is an exact match here, unlike the LIKE used in Search, and it is
                // tested on the detail row.
                sb.Append(" AND detail.[CompanyType] = @companyType ");
                var parameters = new SqlParameter("@companyType", SqlDbType.VarChar,32) { SqlValue = companyType };
                paraList.Add(parameters);
            }
            if (planYearId != null)
            {
                // planYearId is tested on the plan row, so a detail whose plan row is missing
                // never matches it.
                sb.Append(" AND plans.[planYearId] = @planYearId ");
                var parameters = new SqlParameter("@planYearId", SqlDbType.UniqueIdentifier,16) { SqlValue = planYearId };
                paraList.Add(parameters);
            }
            if (levelPlanId != null)
            {
                // levelPlanId and yearInfo have no empty or zero shortcut in this method.
                // Guid.Empty and 0 are matched as literal values, unlike in Search.
                sb.Append(" AND detail.[LevelPlanId] = @levelPlanId ");
                var parameters = new SqlParameter("@levelPlanId", SqlDbType.UniqueIdentifier,16) { SqlValue = levelPlanId };
                paraList.Add(parameters);
            }
            if (yearInfo != null)
            {
                sb.Append(" AND detail.[yearInfo] = @yearInfo ");
                var parameters = new SqlParameter("@yearInfo", SqlDbType.Int,32) { SqlValue = yearInfo.Value };
                paraList.Add(parameters);
            }
            // planType 2 and -1 both mean all plan types, so no filter is added.
            if (planType != null && planType != 2 && planType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @planType ");
                var parameters = new SqlParameter("@PlanType", SqlDbType.Int,32) { SqlValue = planType.Value };
                paraList.Add(parameters);
            }

            if (SrcId != null)
            {
                // SrcId narrows the result to the copies of one source detail. Null leaves
                // top-level rows and copies together in the result.
                sb.Append(" AND detail.[SrcId] = @SrcId ");
                var parameters = new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier,16) { SqlValue = SrcId };
                paraList.Add(parameters);
            }
            // Comparing against a literal token makes behaviour depend on the tenant.
            // Tenant-specific rules must stay in this condition.
            if (!string.IsNullOrEmpty(selectCompanyId)&&customerToken!= "nettrmp.app.customer.lanvivo")
            {
                // Company filter includes colon-nested children of the chosen company. It is
                // skipped entirely for the one customer token named here, so that customer sees
                // every company.
                sb.Append(" AND (plans.[CompanyID] = @CompanyID or plans.CompanyID like @CompanyID+':%')");
                var parameters = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = selectCompanyId };
                paraList.Add(parameters);
            }
            // auditState true restricts to audit states 1, 4 and 5. A non-null state below can
            // narrow this further.
            if (auditState)
            {
                // With auditState true and state 1, both clauses apply and only AuditState 1
                // remains. With auditState true and state 3, nothing can match, because 3 lies
                // outside 1, 4 and 5. With auditState false and state null, every audit state is
                // returned.
                sb.Append(" AND (plans.AuditState = 1 or plans.AuditState = 4  or plans.AuditState = 5) ");
            }
            if (state != null)
            {
                // States 4 and 5 are treated as one group. Asking for either returns both.
                if (state.Value == 4 || state.Value == 5)
                {
                    sb.Append(" AND (plans.AuditState = 4 or plans.AuditState =5)");
                }
                else
                {
                    sb.Append("  AND plans.AuditState = @state");
                    // The nullable state is bound directly. The outer check guarantees that it has
                    // a value.
                    var parameters = new SqlParameter("@state", SqlDbType.Int,32) { SqlValue = state };
                    paraList.Add(parameters);
                }
            }
            // Rows with a JobTransferType are always left out of this view.
            sb.Append(" AND detail.JobTransferType is null ");
            // Both the plan and the detail must be live. A detail whose plan row is missing gets a
            // NULL plans.DelSign and is dropped too, because NULL = 0 is not true.
            sb.Append(" AND (plans.DelSign = 0 and detail.DelSign =0) ");
            SqlParameter[] parameter = paraList.ToArray();
            // DoPageInfo pages the finished text, after the fixed JobTransferType and DelSign
            // conditions have been appended.
            string sqlWithPage = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sb, parameter, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlWithPage, parameter, CommandType.Text);
        }
        #endregion

        #region 获取计划数量统计
        /// <summary>
        /// 按模块和计划级别统计计划数量
        /// </summary>
        public DataTable GetPlanAuditStateData(string customerToken, int? yearInfo, int? moudleCode, Guid? levelPlanId, int? delSign, int? auditState, int? planType)
        {

            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Counts plan rows, not details, grouped by module and plan level. With every filter
            // null the counts cover all years and include deleted plans.
            sb.Append("select MoudleCode,LevelPlanId,LevelPlan,COUNT(*) planCount"+" "+
"from tdTraMS_Plan  WHERE 1=1  ");

            if (yearInfo != null)
            {
                sb.Append(" AND YearInfo = @YearInfo ");
                var parameters = new SqlParameter("@YearInfo", SqlDbType.Int, 32) { SqlValue = yearInfo.Value };
                paraList.Add(parameters);
            }

            if (moudleCode != null)
            {
                sb.Append(" AND MoudleCode = @MoudleCode ");
                var parameters = new SqlParameter("@MoudleCode", SqlDbType.Int, 32) { SqlValue = moudleCode.Value };
                paraList.Add(parameters);
            }

            if (levelPlanId != null)
            {
                sb.Append(" AND LevelPlanId = @LevelPlanId ");
                var parameters = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16) { SqlValue = levelPlanId };
                paraList.Add(parameters);
            }
           
            
            // A null delSign keeps deleted plans in the counts, and 0 counts live plans only.
            // planType below is a plain equality with no -1 shortcut.
            if (delSign != null)
            {
                sb.Append(" AND DelSign = @DelSign ");
                var parameters = new SqlParameter("@DelSign", SqlDbType.Int, 32) { SqlValue = delSign.Value };
                paraList.Add(parameters);
            }
            if (auditState != null)
            {
                // This is an exclusion. Passing an audit state drops that state and counts every
                // other one.
                sb.Append(" AND AuditState != @AuditState ");
                var parameters = new SqlParameter("@AuditState", SqlDbType.Int, 32) { SqlValue = auditState.Value };
                paraList.Add(parameters);
            }
            if (planType != null)
            {
                sb.Append(" AND PlanType = @PlanType ");
                var parameters = new SqlParameter("@PlanType", SqlDbType.Int, 32) { SqlValue = planType.Value };
                paraList.Add(parameters);
            }
            // Grouping columns must match the select list, or SQL Server rejects the query.
            sb.Append(" group by MoudleCode,LevelPlanId,LevelPlan ");
            SqlParameter[] parameter = paraList.ToArray();
            // A null PageInfo is passed, so this grouped count is not paged. The exact effect
            // depends on DoPageInfo.
            string sqlWithPage = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sb, parameter,null);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlWithPage, parameter, CommandType.Text);
        }
        #endregion

        #region 删除相同ID的计划
        public bool DeleteCopyPlan(string customerToken, Guid SrcId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Soft-deletes every copy of one source detail. Returns false when it had no copies.
            sb.Append("update  [tdTraMS_PlanDetail] set DelSign=1 where [SrcId] = @SrcId");
            // Unlike Delete, this stamps no UpdateTime or UpdatePerson. Rows already marked still
            // count as affected, so true means at least one copy exists, not that one changed.
            SqlParameter parameter = new SqlParameter("@SrcId", SqlDbType.UniqueIdentifier,16) { SqlValue = SrcId };
            paraList.Add(parameter);
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sb.ToString(), paraList);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 按时间(两个时间段之间)返回计划实施
        /// <summary>
        /// 按时间(两个时间段之间)返回计划实施
        /// </summary>
        /// <param name="Begindate">开始时间</param>
        /// <param name="Enddate">结束时间</param>
        /// <returns>计划实施的Datatable</returns>
        public DataTable GetCommpyCount(string customerToken, DateTime Begindate, DateTime Enddate)
        {
            string sb = string.Empty;
            List<SqlParameter> paraList = new List<SqlParameter>();

            // Counts resolve-detail rows for each company whose StartDate falls in the range. The
            // DelSign and StartDate tests on the joined tables sit in WHERE, so those left joins
            // keep only matched rows. Details with an approved change in tdTraMS_PlanModify or an
            // approved cancellation in tdTraMS_PlanClear are left out. Each company appears once
            // through GROUP BY.
            sb = " \r\n" +
  "  select plans.CompanyID,COUNT(resolveDetail.ResolveDetailId) as PlanCount from\r\n" +
"tdTraMS_PlanDetail detail left join\r\n"+
"tdTraMS_Plan plans on  detail.PlanId = plans.PlanId left join\r\n"+
"tdTraMS_YearResolve yearResolve on yearResolve.PlanDetailId = detail.PlanDetailId LEFT JOIN\r\n"+
"tdTraMS_YearResolveDetail resolveDetail  on resolveDetail.PlanResolveId=yearResolve.PlanResolveId\r\n"+
"where detail.PlanDetailId   not in (select PlanDetailId from tdTraMS_PlanModify where AuditState=1 )  and  detail.PlanDetailId  not in \r\n"+
"( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1 ) and\r\n"+
"(resolveDetail.DelSign=0 and yearResolve.DelSign=0 and detail.DelSign=0 and plans.DelSign=0) and (resolveDetail.StartDate>=@Begindate and resolveDetail.StartDate<=@Enddate)\r\n"+
" GROUP BY plans.CompanyID";
            // Both bounds are bound as DateTime and both are inclusive.
            SqlParameter beginDateParameter = new SqlParameter("@Begindate", SqlDbType.DateTime) { SqlValue = Begindate };
            SqlParameter endDateParameter = new SqlParameter("@Enddate", SqlDbType.DateTime) { SqlValue = Enddate };
            paraList.Add(beginDateParameter);
            paraList.Add(endDateParameter);
            SqlParameter[] parameterArray = paraList.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb, parameterArray, CommandType.Text);
        }
        #endregion

        #region 按时间(两个时间段之间)返回计划实施总和
        /// <summary>
        /// 按时间(两个时间段之间)返回计划实施总和
        /// </summary>
        /// <param name="Begindate">开始时间</param>
        /// <param name="Enddate">结束时间</param>
        /// <returns>计划实施的总和</returns>
        public int GetCountPlan(string customerToken, DateTime Begindate, DateTime Enddate)
        {
            string sb = string.Empty;
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Both bounds are inclusive. An end date at midnight leaves out later times on that
            // day.
            sb = "\r\n" +
"select count(*) from  tdTraMS_YearResolveDetail where DelSign=0   and (StartDate>=@Begindate and StartDate<=@Enddate)";
            // This total reads only tdTraMS_YearResolveDetail. Unlike GetCommpyCount, it keeps
            // changed or cancelled details and rows of deleted plans, so the per-company counts
            // need not add up to it.
            SqlParameter beginDateParameter = new SqlParameter("@Begindate", SqlDbType.DateTime) { SqlValue = Begindate };
            SqlParameter endDateParameter = new SqlParameter("@Enddate", SqlDbType.DateTime) { SqlValue = Enddate };
            paraList.Add(beginDateParameter);
            paraList.Add(endDateParameter);
            SqlParameter[] parameterArray = paraList.ToArray();
            // COUNT(*) always returns one int row, so the cast is safe even when nothing matches.
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sb, parameterArray, CommandType.Text, null);
        }
        #endregion

        #region 查询计划课程最大编号
        /// <summary>
        /// 查询计划课程最大编号
        /// </summary>
        public int GetPlanOrder(string customerToken, string fromType, int? yearInfo)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Uses the same live-row, BusinessType and YearInfo filters as GetOrderNum, but reads
            // ClassCode, sorts it as text and parses the top value.
            sb.Append("SELECT ClassCode from tdTraMS_PlanDetail where DelSign=0 ");
            if (!string.IsNullOrEmpty(fromType))
            {
                sb.Append(" AND [BusinessType] = @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = fromType };
                paraList.Add(parameter);
            }
            if (yearInfo != null)
            {
                sb.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,4) { SqlValue = yearInfo.Value };
                paraList.Add(parameter);
            }
            // ClassCode is sorted as text, so the first row is the greatest string. That string is
            // then parsed as a number: "0012" gives 13.
            sb.Append(" order by ClassCode   desc ");
            object max = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sb.ToString(), paraList);
            // No row gives null. A NULL ClassCode comes back as DBNull, whose text is empty. Both
            // start numbering at 1.
            if (max == null || string.IsNullOrEmpty(max.ToString()))
            {
                return 1;
            }
            // Convert.ToInt32 throws when the top ClassCode is not purely numeric.
            return Convert.ToInt32(max) + 1;
        }
        #endregion

        #region 根据传递的条件返回计划集合

        /// <summary>
        /// 根据传递的条件返回计划集合
        /// </summary>
        /// <param name="AuditState">状态</param>
        /// <returns>符合传递条件的集合</returns>
        public DataTable GetPlanTable(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit, PageInfo pageInfo)
        {
            var sb = new StringBuilder();
            // Starts from tdTraMS_PlanId and left-joins plans, details, live cancellations and
            // live changes. A detail with two live cancellation or change rows therefore appears
            // once for each combination. CostState, TeacherSourceA and TeacherSourceB,
            // ProfessionalTypes, FormTypeProjects and TeachingMethods come from the first matching
            // elements of the detail's ExtendData, and are NULL when an element is missing.
            sb.Append("\r\n" +
"select   detail.ExtendData.value(' (/root/CostState)[1] ', ' nvarchar(1024) ') as CostState,planId.PlanYearId,plans.CompanyID, planId.AuditState as PAuditState, plans.MoudleCode, plans.AuditState, detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,"+"\r\n"+
" detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') as FormTypeProjects,"+"\r\n"+
"detail.ExtendData.value(' (/root/TeachingMethods)[1] ', ' nvarchar(1024) ') as TeachingMethods\r\n\r\n" +
"from tdTraMS_PlanId planId \r\n" +
"left join tdTraMS_Plan plans on planId.PlanYearId = plans.PlanYearId\r\n" +
"left join tdTraMS_PlanDetail detail   on detail.PlanId = plans.PlanId  \r\n"+
"left join tdTraMS_PlanClear clears on clears.PlanDetailId=detail.PlanDetailId and  clears.DelSign=0\r\n"+
"left join tdTraMS_PlanModify modifys on modifys.PlanDetailId=detail.PlanDetailId   and  modifys.DelSign=0\r\n"+
"WHERE 1=1  ");
            // paraList collects parameters in the order the clauses are appended. Binding is by
            // name, so that order does not matter.
            List<SqlParameter> paraList = new List<SqlParameter>();
            // 10 and 11 disable the audit filter. 4 also includes 5. Any other value is an exact
            // match.
            if (AuditState != null && AuditState != 10 && AuditState != 11)
            {
                if (AuditState == 4)
                {
                    sb.Append(" AND (plans.[AuditState] =4 or plans.[AuditState]=5) ");
                }
                else
                {
                    sb.Append(" AND plans.[AuditState] = @AuditState ");
                    SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int,32) { SqlValue = AuditState.Value };
                    paraList.Add(parameter);
                }


            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                // Guid.Empty skips the level filter here, as in Search, while GetPlanData matches
                // it literally.
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(MoudleCode))
            {
                // MoudleCode is tested on the plan row and must match exactly. Empty text skips
                // it.
                sb.Append(" AND plans.[MoudleCode] = @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar,16) { SqlValue = MoudleCode };
                paraList.Add(parameter);

            }

            if (YearInfo != null)
            {
                // YearInfo comes from the detail row and has no zero shortcut. The nullable value
                // is bound directly, since it is known to hold a value here.
                sb.Append(" AND detail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }

            if (!string.IsNullOrEmpty(ClassName))
            {
                // ClassName is a contains match, and empty text skips it.
                sb.Append(" AND detail.[ClassName] like @ClassName ");
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar,32) { SqlValue = "%" + ClassName + "%" };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                // Company filter takes the company itself plus any id nested under it with ':'.
                // "C1" also returns "C1:D2".
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(HostUnitId))
            {
                // Host unit matches itself or colon-nested children. A prefix without the colon,
                // such as "H1" against "H10", does not match.
                sb.Append(" AND (detail.[HostUnitId] = @HostUnitId or detail.[HostUnitId] like @HostUnitId+':%') ");
                SqlParameter parameter = new SqlParameter("@HostUnitId", SqlDbType.VarChar,32) { SqlValue = HostUnitId };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                // PlanType -1 means every type, as in Search.
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                // BusinessType is used as one raw LIKE pattern in this method. GetPlanDetails
                // splits it on commas instead.
                sb.Append(" AND detail.[BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND detail.[TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND detail.[TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }
            }
            if (!string.IsNullOrEmpty(CourseName))
            {
                // CourseName is a raw LIKE pattern with no added wildcards.
                sb.Append(" AND detail.[CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CoursewareType) && CoursewareType != "全部")
            {
                // CoursewareType is written without a table alias. It resolves only while a single
                // joined table has a column of that name.
                sb.Append(" AND [CoursewareType] like @CoursewareType ");
                SqlParameter parameter = new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) { SqlValue = CoursewareType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(FormType) && FormType != "全部")
            {
                sb.Append(" AND detail.[FormType] like @FormType ");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar,64) { SqlValue = FormType };
                paraList.Add(parameter);
            }
            // DelState true keeps deleted rows. false requires PlanId, plan and detail rows to all
            // be live.
            if (DelState == false)
            {
                sb.Append(" and planId.DelSign = 0 and plans.DelSign = 0 and detail.DelSign = 0");
            }
            // When a job-transfer filter is given with a specific PlanType, only job-transfer rows
            // are kept. When it is given with no PlanType, or PlanType -1, no condition is added.
            // When it is empty, job-transfer rows are excluded.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (PlanType != null && PlanType != -1)
                {
                    sb.Append(" and detail.JobTransferType is not null ");
                }
            }
            else
            {
                sb.Append(" and detail.JobTransferType is null ");
            }

            // FormTypeProjects is an int, and -1 skips it. Any other number is sent through an
            // NVarChar parameter and compared by LIKE with the text of the first FormType element.
            // With no wildcards, 3 keeps rows whose element text is exactly '3'.
            if (FormTypeProjects != null && FormTypeProjects != -1)
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') like @FormTypeProjects ");
                SqlParameter parameter = new SqlParameter("@FormTypeProjects", SqlDbType.NVarChar,64) { SqlValue = FormTypeProjects };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ProfessionalTypes))
            {
                // ProfessionalTypes is a raw LIKE on the first ProfessionalTypes element, and
                // empty text skips it.
                sb.Append(" AND detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') like @ProfessionalTypes ");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", SqlDbType.NVarChar,64) { SqlValue = ProfessionalTypes };
                paraList.Add(parameter);
            }

            // A zero Guid in SrcId marks a top-level detail. Copies carry the id of their source,
            // so they are excluded from these lists.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                List<string> planTimeArr = new List<string>();
                // This overload accepts either a pipe- or a comma-separated list. Pipe wins when
                // present, so "3|4,5" gives the terms "3" and "4,5". Each term becomes its own
                // @PlanTimeN parameter with N starting at 0.
                if (planTime.Contains("|"))
                {
                    planTimeArr = planTime.Split(new char[] { '|' }).ToList();
                }
                else
                {
                    planTimeArr = planTime.Split(new char[] { ',' }).ToList();
                }
                // One pair of brackets wraps every PlanTime term. This keeps the ORs between terms
                // grouped and still ANDed with the earlier conditions; without the brackets, an OR
                // would bypass every filter before it.
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Count; i++)
                {
                    // PlanTime holds pipe-joined values. The four tests match the term as the
                    // whole value, the last item, a middle item, or the first item. Example:
                    // stored "3|4|5" with term "4" matches only the middle-item pattern. "14|5"
                    // does not match "4", because each pattern needs a pipe or the string edge
                    // next to the term.
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Count - 1)
                    {
                        // ' OR ' goes only between terms, so a single term gives one bracketed
                        // test with no trailing OR.
                        sb.Append(" OR ");
                    }
                    // Each term is bound as @PlanTime0, @PlanTime1 and so on, matching the index
                    // written into the clause text in the same loop pass.
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }

            if (!string.IsNullOrEmpty(remark))
            {
                // Remark terms are pipe-separated and combined with OR. Each term is a contains
                // match, so "a|b" keeps remarks containing either "a" or "b".
                string[] remarkArr = remark.Split(new char[] { '|' });
                // The remark terms are bracketed the same way, so the OR stays inside this group.
                // The '%' is added in SQL, so each parameter holds just the term.
                sb.Append(" and (");
                for (int i = 0; i < remarkArr.Length; i++)
                {
                    sb.Append(" detail.Remark like '%'+@Remark" + i + "+'%'  ");
                    if (i < remarkArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@Remark" + i.ToString(), SqlDbType.NVarChar,32) { SqlValue = remarkArr[i] });
                }
                sb.Append(" ) ");
            }
            // "0|1" and empty both mean every teacher source. Any other value must equal the first
            // or second TeacherSource element exactly.
            if (!string.IsNullOrEmpty(teacherSource)&&teacherSource!="0|1")
            {
                sb.Append(" AND ( detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')  =@teacherSource or detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ')  = @teacherSource)");
                SqlParameter parameter = new SqlParameter("@teacherSource", SqlDbType.NVarChar,64) { SqlValue = teacherSource };
                paraList.Add(parameter);
            }
            // planTypeEdit 0 means no cancel or change filter. 1 keeps details with a cancellation
            // in state 1, 4, 5 or 6. Any other value keeps details with a change in state 1, 4 or
            // 5, or with a cancellation in state 6.
            if (planTypeEdit!=0)
            {
                if (planTypeEdit==1)
                {
                    sb.Append("and (clears.AuditState=1 or clears.AuditState=4 or clears.AuditState=5 or clears.AuditState=6 ) ");
                }
                else
                {
                    sb.Append("and (modifys.AuditState=1 or modifys.AuditState=4 or modifys.AuditState=5 or clears.AuditState=6) ");
                }
            }
            // Among top-level rows (empty SrcId, not deleted), this groups by PlanId. For a plan
            // that has more than one such row, it drops the row with the smallest PlanDetailId,
            // using SQL Server's own uniqueidentifier ordering. A plan with a single detail row is
            // never affected.
            sb.Append("and detail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1  )");

            SqlParameter[] parameters = paraList.ToArray();
            // DoPageInfo pages the finished text, after every filter and the fixed exclusions have
            // been appended.
            string sqlWithPage = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sb, parameters, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlWithPage, parameters, CommandType.Text);
        }
        public DataTable GetPlanTable(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit, string trainingCategorys)
        {
            var sb = new StringBuilder();
            // The unpaged overload adds plans.JobTransferType, and the detail's PlanType as
            // PlanTypes, to the column set, and it leaves out TeachingMethods. It uses the same
            // joins, so several live cancellations or changes for one detail repeat that detail
            // here too.
            sb.Append("\r\n" +
"select   plans.JobTransferType,detail.PlanType as PlanTypes,detail.ExtendData.value(' (/root/CostState)[1] ', ' nvarchar(1024) ') as CostState,planId.PlanYearId,plans.CompanyID, planId.AuditState as PAuditState, plans.MoudleCode, plans.AuditState, detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,"
+ "\r\n" +
" detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') as FormTypeProjects from tdTraMS_PlanId planId \r\n" +
"left join tdTraMS_Plan plans on planId.PlanYearId = plans.PlanYearId\r\n" +
"left join tdTraMS_PlanDetail detail   on detail.PlanId = plans.PlanId  \r\n" +
"left join tdTraMS_PlanClear clears on clears.PlanDetailId=detail.PlanDetailId and  clears.DelSign=0\r\n" +
"left join tdTraMS_PlanModify modifys on modifys.PlanDetailId=detail.PlanDetailId   and  modifys.DelSign=0\r\n" +
"WHERE 1=1  ");
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Audit filter: null, 10 or 11 mean any state; 4 covers 4 and 5; any other value must
            // match exactly.
            if (AuditState != null && AuditState != 10 && AuditState != 11)
            {
                if (AuditState == 4)
                {
                    sb.Append(" AND (plans.[AuditState] =4 or plans.[AuditState]=5) ");
                }
                else
                {
                    sb.Append(" AND plans.[AuditState] = @AuditState ");
                    SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int,32) { SqlValue = AuditState.Value };
                    paraList.Add(parameter);
                }


            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(MoudleCode))
            {
                sb.Append(" AND plans.[MoudleCode] = @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar,16) { SqlValue = MoudleCode };
                paraList.Add(parameter);

            }

            if (YearInfo != null)
            {
                sb.Append(" AND detail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }
            // The training category must equal the first TrainingCategorys element exactly.
            if (trainingCategorys != null && !string.IsNullOrEmpty(trainingCategorys))
            {
                sb.Append(" and detail.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ') = @trainingCategorys");
                // No size is given, so the parameter length follows the length of the value.
                SqlParameter parameter = new SqlParameter("@trainingCategorys", SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                paraList.Add(parameter);
            }

            if (!string.IsNullOrEmpty(ClassName))
            {
                sb.Append(" AND detail.[ClassName] like @ClassName ");
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar,32) { SqlValue = "%" + ClassName + "%" };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                // The company and host unit filters keep the value and its colon-nested children,
                // as in the paged overload.
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(HostUnitId))
            {
                sb.Append(" AND (detail.[HostUnitId] = @HostUnitId or detail.[HostUnitId] like @HostUnitId+':%') ");
                SqlParameter parameter = new SqlParameter("@HostUnitId", SqlDbType.VarChar,32) { SqlValue = HostUnitId };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                sb.Append(" AND detail.[BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND detail.[TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND detail.[TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }
            }
            if (!string.IsNullOrEmpty(CourseName))
            {
                sb.Append(" AND detail.[CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CoursewareType) && CoursewareType != "全部")
            {
                sb.Append(" AND [CoursewareType] like @CoursewareType ");
                SqlParameter parameter = new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) { SqlValue = CoursewareType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(FormType) && FormType != "全部")
            {
                sb.Append(" AND detail.[FormType] like @FormType ");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar,64) { SqlValue = FormType };
                paraList.Add(parameter);
            }
            if (DelState == false)
            {
                sb.Append(" and planId.DelSign = 0 and plans.DelSign = 0 and detail.DelSign = 0");
            }
            // This overload has no else branch. With jobTransfers empty, job-transfer rows are
            // kept, unlike the paged overload.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (PlanType != null && PlanType != -1)
                {
                    sb.Append(" and detail.JobTransferType is not null ");
                }
            }

            if (FormTypeProjects != null && FormTypeProjects != -1)
            {
                // FormTypeProjects and ProfessionalTypes follow the same rules as in the paged
                // overload.
                sb.Append(" AND detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') like @FormTypeProjects ");
                SqlParameter parameter = new SqlParameter("@FormTypeProjects", SqlDbType.NVarChar,64) { SqlValue = FormTypeProjects };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ProfessionalTypes))
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') like @ProfessionalTypes ");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", SqlDbType.NVarChar,64) { SqlValue = ProfessionalTypes };
                paraList.Add(parameter);
            }

            // Only top-level details, that is rows with an all-zero SrcId, are listed.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                // Only '|' separates PlanTime terms here, so a comma stays inside its term. '3,4'
                // is searched as one term, while the paged overload would split it into two.
                string[] planTimeArr = planTime.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Length; i++)
                {
                    // Pipe-delimited membership test on PlanTime: whole value, last, middle or
                    // first item. Stored "1|2" matches term "2" through the '%|'+term pattern.
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }

            if (!string.IsNullOrEmpty(remark))
            {
                // Remark terms are split on '|' and ORed as contains matches, as in the paged
                // overload.
                string[] remarkArr = remark.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < remarkArr.Length; i++)
                {
                    sb.Append(" detail.Remark like '%'+@Remark" + i + "+'%'  ");
                    if (i < remarkArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@Remark" + i.ToString(), SqlDbType.NVarChar,32) { SqlValue = remarkArr[i] });
                }
                sb.Append(" ) ");
            }
            if (!string.IsNullOrEmpty(teacherSource) && teacherSource != "0|1")
            {
                sb.Append(" AND ( detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')  =@teacherSource or detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ')  = @teacherSource)");
                SqlParameter parameter = new SqlParameter("@teacherSource", SqlDbType.NVarChar,64) { SqlValue = teacherSource };
                paraList.Add(parameter);
            }
            // 0 means no filter, 1 means cancellations, and anything else means changes, with
            // cancellation state 6 also accepted.
            if (planTypeEdit != 0)
            {
                if (planTypeEdit == 1)
                {
                    sb.Append("and (clears.AuditState=1 or clears.AuditState=4 or clears.AuditState=5 or clears.AuditState=6 ) ");
                }
                else
                {
                    sb.Append("and (modifys.AuditState=1 or modifys.AuditState=4 or modifys.AuditState=5 or clears.AuditState=6) ");
                }
            }
            // Same exclusion as the paged overload. For any plan with two or more live top-level
            // details, the lowest-ordered PlanDetailId is left out, so counts here and there line
            // up.
            sb.Append("and detail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1  )");

            SqlParameter[] parameters = paraList.ToArray();

            // This overload is not paged and returns every matching row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        public DataTable GetClearOrModifty(string customerToken, string type, string CompanyType, string CompanyID, int? YearInfo, Guid? LevelPlanId, string CourseName, string TrainType, string BusinessType, bool DelState, string ProfessionalTypes, string planTime, string trainingCategorys, int? PlanType, string jobTransfers)
        {
            var sb = new StringBuilder();
            // Only the two literal type values are supported. Any other value returns null instead
            // of a table, so callers must check.
            if (type == "取消")
            {
                // The first literal lists approved rows of tdTraMS_PlanClear and the second lists
                // approved rows of tdTraMS_PlanModify. Each branch then reaches the detail, plan
                // and plan-year rows through left joins. No DelSign test is placed on the
                // cancellation or change row itself.
                sb.Append("\r\n" +
  "                select \r\n" +
  "                  detail.PlanType as PlanTypes,detail.ExtendData.value(' (/root/CostState)[1] ', ' nvarchar(1024) ') as CostState,plans.CompanyID, plans.MoudleCode, plans.AuditState, detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,"
  + "\r\n" +
  "                 detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') as FormTypeProjects"
  + "\r\n" + 
   "                 from tdTraMS_PlanClear clears\r\n"+
 "                left join tdTraMS_PlanDetail detail on detail.PlanDetailId = clears.PlanDetailId  \r\n"+
 "                left join tdTraMS_Plan plans on plans.PlanId = detail.PlanId\r\n"+
"                left join tdTraMS_PlanId planId  on planId.PlanYearId = plans.PlanYearId\r\n" +
"                where 1=1 AND clears.AuditState=1");
            }
            else if (type == "变更")
            {
                // This branch has the same column list as the cancellation branch, so the caller
                // can read either result the same way.
                sb.Append("\r\n" +
  "                select \r\n" +
  "                  detail.PlanType as PlanTypes,detail.ExtendData.value(' (/root/CostState)[1] ', ' nvarchar(1024) ') as CostState,plans.CompanyID, plans.MoudleCode, plans.AuditState, detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,"
  + "\r\n" +
  "                 detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') as FormTypeProjects"
  + "\r\n" +
   "                 from tdTraMS_PlanModify Modifty\r\n" +
 "                left join tdTraMS_PlanDetail detail on detail.PlanDetailId = Modifty.PlanDetailId  \r\n" +
 "                left join tdTraMS_Plan plans on plans.PlanId = detail.PlanId\r\n" +
"                left join tdTraMS_PlanId planId  on planId.PlanYearId = plans.PlanYearId\r\n" +
"                where 1=1 AND Modifty.AuditState=1");
            }
            else
            {
                return null;
            }
            // Parameters are collected only after a branch has been chosen, because an unknown
            // type has already returned.
            List<SqlParameter> paraList = new List<SqlParameter>();

            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                // Guid.Empty skips the level filter, and the year below comes from the detail row.
                // This method has no MoudleCode, ClassName or HostUnitId filter.
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyType) && CompanyType != "")
            {
                // CompanyType is not table-qualified. It resolves only while a single joined table
                // has that column, so adding a CompanyType column to another joined table makes
                // this ambiguous.
                sb.Append(" AND [CompanyType]=@CompanyType");
                SqlParameter parameter = new SqlParameter("@CompanyType", SqlDbType.NVarChar) { SqlValue = CompanyType };
                paraList.Add(parameter);
            }

            if (YearInfo != null)
            {
                sb.Append(" AND detail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }
            if (trainingCategorys != null && !string.IsNullOrEmpty(trainingCategorys))
            {
                // trainingCategorys must equal the first TrainingCategorys element exactly. Null
                // or empty skips it.
                sb.Append(" and detail.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ') = @trainingCategorys");
                SqlParameter parameter = new SqlParameter("@trainingCategorys", SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            // A job-transfer filter with a specific PlanType keeps only job-transfer rows. An
            // empty filter drops them.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (PlanType != null && PlanType != -1)
                {
                    sb.Append(" and detail.JobTransferType is not null ");
                }
            }
            else
            {
                sb.Append(" and detail.JobTransferType is null ");
            }
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                sb.Append(" AND detail.[BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND detail.[TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND detail.[TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }
            }
            if (!string.IsNullOrEmpty(CourseName))
            {
                sb.Append(" AND detail.[CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            // With DelState false, the plan-year, plan and detail rows must all be live. A
            // cancellation or change whose detail row is missing then drops out, because its NULL
            // DelSign fails the test.
            if (DelState == false)
            {
                sb.Append(" and planId.DelSign = 0 and plans.DelSign = 0 and detail.DelSign = 0");
            }
            if (!string.IsNullOrEmpty(ProfessionalTypes))
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') like @ProfessionalTypes ");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", SqlDbType.NVarChar,64) { SqlValue = ProfessionalTypes };
                paraList.Add(parameter);
            }
            // Restricts to top-level details. Copies point at their source through SrcId.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                string[] planTimeArr = planTime.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Length; i++)
                {
                    // Membership test on the pipe-joined PlanTime. An exact value, or a term
                    // bounded by pipes or the string ends, counts as a hit; a bare substring does
                    // not.
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }
            // Same lowest-PlanDetailId exclusion used by the other plan lists. Cancelled or
            // changed rows of a multi-detail plan can drop out here as well.
            sb.Append("and detail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1  )");

            // The result is not paged, so every matching row comes back.
            SqlParameter[] parameters = paraList.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        public DataTable GetPlanDetails(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType,  bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit, PageInfo pageInfo, string professionalTypes, string trainingCategorys)
        {
            var sb = new StringBuilder();
            // Built like the paged GetPlanTable, but ClearState reports the AuditState of the
            // joined live cancellation, or 0 when the detail has none. TeachingMethods is not
            // selected.
            sb.Append("\r\n" +
"select  ISNULL(clears.AuditState,0) as ClearState,detail.ExtendData.value(' (/root/CostState)[1] ', ' nvarchar(1024) ') as CostState,planId.PlanYearId,plans.CompanyID, planId.AuditState as PAuditState, plans.MoudleCode, plans.AuditState, detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA,"
+ "\r\n" +
" detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') as FormTypeProjects from tdTraMS_PlanId planId \r\n" +
"left join tdTraMS_Plan plans on planId.PlanYearId = plans.PlanYearId\r\n" +
"left join tdTraMS_PlanDetail detail   on detail.PlanId = plans.PlanId  \r\n" +
"left join tdTraMS_PlanClear clears on clears.PlanDetailId=detail.PlanDetailId and  clears.DelSign=0\r\n" +
"left join tdTraMS_PlanModify modifys on modifys.PlanDetailId=detail.PlanDetailId   and  modifys.DelSign=0\r\n" +
"WHERE 1=1  ");
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Audit state 10 or 11 means no filter, and 4 brings in 5.
            if (AuditState != null && AuditState != 10 && AuditState != 11)
            {
                if (AuditState == 4)
                {
                    sb.Append(" AND (plans.[AuditState] =4 or plans.[AuditState]=5) ");
                }
                else
                {
                    sb.Append(" AND plans.[AuditState] = @AuditState ");
                    SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int,32) { SqlValue = AuditState.Value };
                    paraList.Add(parameter);
                }


            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier,32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(MoudleCode))
            {
                sb.Append(" AND plans.[MoudleCode] = @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar,16) { SqlValue = MoudleCode };
                paraList.Add(parameter);

            }

            if (YearInfo != null)
            {
                sb.Append(" AND detail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }

            if (!string.IsNullOrEmpty(ClassName))
            {
                sb.Append(" AND detail.[ClassName] like @ClassName ");
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar,32) { SqlValue = "%" + ClassName + "%" };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(HostUnitId))
            {
                sb.Append(" AND (detail.[HostUnitId] = @HostUnitId or detail.[HostUnitId] like @HostUnitId+':%') ");
                SqlParameter parameter = new SqlParameter("@HostUnitId", SqlDbType.VarChar,32) { SqlValue = HostUnitId };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }

            // The lowercase parameter is an exact match on ProfessionalTypes. The capitalised one
            // further down is a LIKE on the same element, and both may apply.
            if (professionalTypes != null && !string.IsNullOrEmpty(professionalTypes))
            {
                sb.Append(" and detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') = @professionalTypesEq");
                // The parameter is named @professionalTypesEq so it stays distinct from
                // @ProfessionalTypes, which the LIKE filter further down binds.
                SqlParameter parameter = new SqlParameter("@professionalTypesEq", SqlDbType.NVarChar);
                parameter.Value = professionalTypes;
                paraList.Add(parameter);
            }

            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                // Comma-separated business types are combined with AND, each as a contains match.
                // "A,B" only keeps rows whose BusinessType contains both. The numbering starts at
                // 2 only so that parameter names are unique.
                string[] msg = BusinessType.Split(',');
                int NO = 1;
                foreach (var item in msg)
                {
                    NO += 1;
                    // The '%' is added in SQL around each term. 'A,B' produces two clauses bound
                    // as @item2 and @item3, and both must hold.
                    sb.Append(" AND detail.BusinessType like '%'+@item" + NO + "+'%' ");
                    SqlParameter parameter = new SqlParameter("@item" + NO + "", SqlDbType.NVarChar);
                    parameter.Value = item;
                    paraList.Add(parameter);
                }
            }
           
            if (trainingCategorys != null && !string.IsNullOrEmpty(trainingCategorys))
            {
                // As in GetClearOrModifty, the training category is an exact match on the first
                // TrainingCategorys element.
                sb.Append(" and detail.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ') = @trainingCategorys");
                SqlParameter parameter = new SqlParameter("@trainingCategorys", SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND detail.[TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND detail.[TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }
            }
            if (!string.IsNullOrEmpty(CourseName))
            {
                sb.Append(" AND detail.[CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CoursewareType) && CoursewareType != "全部")
            {
                sb.Append(" AND [CoursewareType] like @CoursewareType ");
                SqlParameter parameter = new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) { SqlValue = CoursewareType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(FormType) && FormType != "全部")
            {
                sb.Append(" AND detail.[FormType] like @FormType ");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar,64) { SqlValue = FormType };
                paraList.Add(parameter);
            }
            if (DelState == false)
            {
                sb.Append(" and planId.DelSign = 0 and plans.DelSign = 0 and detail.DelSign = 0");
            }
            // Same three-way job-transfer rule as GetPlanTable: only job-transfer rows, no filter,
            // or none of them.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (PlanType != null && PlanType != -1)
                {
                    sb.Append(" and detail.JobTransferType is not null ");
                }
            }
            else
            {
                sb.Append(" and detail.JobTransferType is null ");
            }

            if (FormTypeProjects != null && FormTypeProjects != -1)
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') like @FormTypeProjects ");
                SqlParameter parameter = new SqlParameter("@FormTypeProjects", SqlDbType.NVarChar,64) { SqlValue = FormTypeProjects };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ProfessionalTypes))
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') like @ProfessionalTypes ");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", SqlDbType.NVarChar,64) { SqlValue = ProfessionalTypes };
                paraList.Add(parameter);
            }
 
            // Top-level details only; copied rows carry a non-zero SrcId.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                // Only '|' separates PlanTime terms, as in the unpaged GetPlanTable.
                string[] planTimeArr = planTime.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Length; i++)
                {
                    // Matches the term as one complete item of the pipe-joined PlanTime. Stored
                    // "10|11" matches "11" but not "1".
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }

            if (!string.IsNullOrEmpty(remark))
            {
                string[] remarkArr = remark.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < remarkArr.Length; i++)
                {
                    sb.Append(" detail.Remark like '%'+@Remark" + i + "+'%'  ");
                    if (i < remarkArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@Remark" + i.ToString(), SqlDbType.NVarChar,32) { SqlValue = remarkArr[i] });
                }
                sb.Append(" ) ");
            }
            if (!string.IsNullOrEmpty(teacherSource) && teacherSource != "0|1")
            {
                sb.Append(" AND ( detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')  =@teacherSource or detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ')  = @teacherSource)");
                SqlParameter parameter = new SqlParameter("@teacherSource", SqlDbType.NVarChar,64) { SqlValue = teacherSource };
                paraList.Add(parameter);
            }
            // Cancel or change selector: 0 means off, 1 means cancellation states, any other value
            // means change states.
            if (planTypeEdit != 0)
            {
                if (planTypeEdit == 1)
                {
                    sb.Append("and (clears.AuditState=1 or clears.AuditState=4 or clears.AuditState=5 or clears.AuditState=6 ) ");
                }
                else
                {
                    sb.Append("and (modifys.AuditState=1 or modifys.AuditState=4 or modifys.AuditState=5 or clears.AuditState=6) ");
                }
            }
            // Same lowest-PlanDetailId exclusion per multi-detail plan as in GetPlanTable. Keep it
            // in step with that method, or totals and lists will disagree.
            sb.Append("and detail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1  )");

            SqlParameter[] parameters = paraList.ToArray();
            // The result is paged with pageInfo, unlike the unpaged GetPlanTable overload, which
            // returns every row.
            string sqlWithPage = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sb, parameters, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlWithPage, parameters, CommandType.Text);
        }

        #endregion

        #region 计划汇总
        public DataTable GetSummaryPlanTable(string customerToken, int? AuditState, string CompanyID, Guid? LevelPlanId, string MoudleCode, int? YearInfo, string ClassName, 
            string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState,
            string planSourceType, Guid? planTypeId)
        {
            var sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();

            // Starts from tdTraMS_PlanId and left-joins plans, details and the summary link row.
            // Each detail is returned with its plan's year, company and audit state, plus the
            // summary's PlanSourceType and PlanTypeId. A plan with several summary rows repeats
            // its details once for each summary row.
            sb.Append("\r\n" +
"select  detail.UpdateTime,detail.UpdatePerson,detail.DelSign,planId.PlanYearId,plans.CompanyID, planId.AuditState as PAuditState, plans.MoudleCode, plans.YearInfo, plans.AuditState, detail.*,detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ') as TeacherSourceA," +
"\r\n detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ') as TeacherSourceB,detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') as ProfessionalTypes,detail.ClassCode,summaryPlan.PlanSourceType,summaryPlan.PlanTypeId from tdTraMS_PlanId planId \r\n" +
"left join tdTraMS_Plan plans on planId.PlanYearId = plans.PlanYearId\r\n" +
"left join tdTraMS_PlanDetail detail   on detail.PlanId = plans.PlanId\r\n" +
"left join tdTraMS_Summary_Plan summaryPlan on summaryPlan.PlanId = plans.PlanId  ");
            sb.Append(" WHERE 1=1  ");
            // Audit state handling matches the plan lists: 10 and 11 mean all, and 4 pairs with 5.
            if (AuditState != null && AuditState != 10 && AuditState != 11)
            {
                if (AuditState == 4)
                {
                    sb.Append(" AND (plans.[AuditState] =4 or plans.[AuditState]=5) ");
                }
                else
                {
                    sb.Append(" AND plans.[AuditState] = @AuditState ");
                    SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int, 32) { SqlValue = AuditState.Value };
                    paraList.Add(parameter);
                }


            }
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                // The level and module filters follow the plan lists, and Guid.Empty skips the
                // level filter.
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(MoudleCode))
            {
                sb.Append(" AND plans.[MoudleCode] = @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar, 16) { SqlValue = MoudleCode };
                paraList.Add(parameter);

            }

            if (YearInfo != null)
            {
                // The year is taken from the plan row here, while the other lists use the detail
                // row's YearInfo.
                sb.Append(" AND plans.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }

            if (!string.IsNullOrEmpty(ClassName))
            {
                sb.Append(" AND detail.[ClassName] like @ClassName ");
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar, 32) { SqlValue = "%" + ClassName + "%" };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                // The company and host unit filters keep the value and its colon-nested children.
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar, 32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(HostUnitId))
            {
                sb.Append(" AND (detail.[HostUnitId] = @HostUnitId or detail.[HostUnitId] like @HostUnitId+':%') ");
                SqlParameter parameter = new SqlParameter("@HostUnitId", SqlDbType.VarChar, 32) { SqlValue = HostUnitId };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                sb.Append(" AND detail.[BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND detail.[TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND detail.[TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }
            }
            if (!string.IsNullOrEmpty(CourseName))
            {
                sb.Append(" AND detail.[CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CoursewareType) && CoursewareType != "全部")
            {
                sb.Append(" AND [CoursewareType] like @CoursewareType ");
                SqlParameter parameter = new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) { SqlValue = CoursewareType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(FormType) && FormType != "全部")
            {
                sb.Append(" AND detail.[FormType] like @FormType ");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar,64) { SqlValue = FormType };
                paraList.Add(parameter);
            }
            if (DelState == false)
            {
                // With DelState false, the plan-year, plan and detail rows must all be live.
                sb.Append(" and planId.DelSign = 0 and plans.DelSign = 0 and detail.DelSign = 0");
            }
            // Plan source and plan type come from the summary link table. Because it is a left
            // join, plans without a summary row are dropped as soon as either filter is set.
            if (!string.IsNullOrEmpty(planSourceType))
            {
                sb.Append(" AND summaryPlan.PlanSourceType like @planSourceType ");
                SqlParameter parameter = new SqlParameter("@planSourceType", SqlDbType.NVarChar, 64) { SqlValue = planSourceType };
                paraList.Add(parameter);
            }
            if (planTypeId != null && planTypeId != Guid.Empty)
            {
                sb.Append(" AND summaryPlan.PlanTypeId = @planTypeId ");
                SqlParameter parameter = new SqlParameter("@planTypeId", SqlDbType.UniqueIdentifier, 32) { SqlValue = planTypeId.Value };
                paraList.Add(parameter);
            }

            // Summary lists top-level details only.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            // This method has no paging, no JobTransferType rule and no lowest-PlanDetailId
            // exclusion, so it can list rows that GetPlanTable leaves out.
            SqlParameter[] parameters = paraList.ToArray();

            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        #endregion

        #region  状态计数器
        public DataTable GetTableAuditcount(string customerToken, int? AuditState, string CompanyID, string CompanyType, int? YearInfo, Guid? LevelPlanId, int? PlanType, bool DelState, string BusinessType, string jobTransfers, string ProfessionalTypes, string planTime, string trainingCategorys)
        {
            // Returns one row of counters over the filtered details joined to their plans, live
            // cancellations and live changes. Clears and Modifys count non-null Creator values
            // from the joined rows, so a detail with two live cancellations adds 2 to Clears. That
            // same fan-out also counts the detail twice in the audit and plan-type counters.
            var sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Each COUNT(CASE ...) counts only the rows where the CASE gives 1. Rows that fall
            // through yield NULL and are skipped, so one pass produces every bucket.
            sb.Append("\r\n" +
"SELECT count(case when plans.AuditState=1 then 1  end)as 'Agree',"+
"\r\n" +
"count(case when plans.AuditState=0 then 1  end)as 'None',"+
"\r\n" +
"count(case when plans.AuditState=3 then 1 end)as 'Veto'," +
"\r\n" +
"count(case when plans.AuditState=4 or plans.AuditState=5 then 1 end)as 'ToAudit'," +
"\r\n" +
"count(case when plans.AuditState=6 then 1 end)as 'Refuse'," +
"\r\n" +
"count(case when detail.PlanType=0 then 1 end) as InnerCount," +
"\r\n" +
"count(case when detail.PlanType=1 then 1 end) as OutCount,"+
"\r\n" +
"count(case when plans.JobTransferType=1 then 1 end) as JobTransferCount,"+
"\r\n" +
"count(clears.Creator) as Clears,"+
"\r\n" +
"count(modifys.Creator) as Modifys"+
"\r\n" +
"FROM  tdTraMS_PlanDetail  detail  left join   tdTraMS_Plan plans " +
"\r\n" +
"on detail.PlanId =plans.PlanId" +
"\r\n" +
"left join tdTraMS_PlanClear clears on clears.PlanDetailId=detail.PlanDetailId and  clears.DelSign=0\r\n" +
"left join tdTraMS_PlanModify modifys on modifys.PlanDetailId=detail.PlanDetailId and  modifys.DelSign=0\r\n"+
"\r\n" +
"WHERE 1=1  ");

            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (YearInfo != null)
            {
                sb.Append(" AND detail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }
            if (trainingCategorys != null && !string.IsNullOrEmpty(trainingCategorys))
            {
                sb.Append(" and detail.ExtendData.value(' (/root/TrainingCategorys)[1] ', ' nvarchar(1024) ') = @trainingCategorys");
                SqlParameter parameter = new SqlParameter("@trainingCategorys", SqlDbType.NVarChar);
                parameter.Value = trainingCategorys;
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyType))
            {
                sb.Append(" AND CompanyType=@CompanyType ");
                SqlParameter parameter = new SqlParameter("@CompanyType", SqlDbType.VarChar,32) { SqlValue = CompanyType };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(BusinessType)&&BusinessType!="全部")
            {
                sb.Append(" AND detail.[BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (DelState == false)
            {
                // tdTraMS_PlanId is not joined here, so DelState false checks only the plan and
                // detail rows.
                sb.Append(" and plans.DelSign = 0 and detail.DelSign = 0");
            }
            // Job-transfer handling follows the plan lists, so the counters match what is shown.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (PlanType != null && PlanType != -1)
                {
                    sb.Append(" and detail.JobTransferType is not null ");
                }
            }
            else
            {
                sb.Append(" and detail.JobTransferType is null ");
            }
            if (!string.IsNullOrEmpty(ProfessionalTypes))
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') like @ProfessionalTypes ");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", SqlDbType.NVarChar,64) { SqlValue = ProfessionalTypes };
                paraList.Add(parameter);
            }
            // Counters only cover top-level details.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                string[] planTimeArr = planTime.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Length; i++)
                {
                    // Item-wise PlanTime match across the pipe list, the same as the list queries,
                    // so the counters cover the same rows.
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }
            // The counters apply the same lowest-PlanDetailId exclusion as the lists they sit
            // beside. Removing it here alone would make a counter exceed the number of rows shown.
            sb.Append("and detail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1  )");

            SqlParameter[] parameters = paraList.ToArray();
            // The result is not paged; it is the single aggregate row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        public DataTable GetTableAudit(string customerToken, int? AuditState, string CompanyID, int? YearInfo, string ClassName, string MoudleCode, Guid? LevelPlanId, string HostUnitId, int? PlanType, string CourseName, string CoursewareType, string TrainType, string FormType, string BusinessType, bool DelState, string jobTransfers, int? FormTypeProjects, string ProfessionalTypes, string planTime, string remark, string teacherSource, int planTypeEdit)
        {
            var sb = new StringBuilder();
           
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Gives the same audit and plan-type counters as GetTableAuditcount, without Clears
            // and Modifys. It takes the wider filter set of the paged GetPlanTable.
            sb.Append("\r\n" +
"SELECT count(case when plans.AuditState=1 then 1  end)as 'Agree',"+
"\r\n" +
"count(case when plans.AuditState=0 then 1  end)as 'None',"+
"\r\n" +
"count(case when plans.AuditState=3 then 1 end)as 'Veto'," +
"\r\n" +
"count(case when plans.AuditState=4 or plans.AuditState=5 then 1 end)as 'ToAudit'," +
"\r\n" +
"count(case when plans.AuditState=6 then 1 end)as 'Refuse'," +
"\r\n" +
"count(case when detail.PlanType=0 then 1 end) as InnerCount," +
"\r\n" +
"count(case when detail.PlanType=1 then 1 end) as OutCount,"+
"\r\n" +
"count(case when plans.JobTransferType=1 then 1 end) as JobTransferCount\r\nFROM  tdTraMS_PlanDetail  detail  left join   tdTraMS_Plan plans " +
"\r\n" +
"on detail.PlanId =plans.PlanId" +
"\r\n" +
"left join tdTraMS_PlanClear clears on clears.PlanDetailId=detail.PlanDetailId and  clears.DelSign=0\r\n" +
"left join tdTraMS_PlanModify modifys on modifys.PlanDetailId=detail.PlanDetailId and  modifys.DelSign=0\r\n"+
"\r\n" +
"WHERE 1=1  ");
            if (LevelPlanId != null && LevelPlanId != Guid.Empty)
            {
                sb.Append(" AND detail.[LevelPlanId] = @LevelPlanId ");
                SqlParameter parameter = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 32) { SqlValue = LevelPlanId.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(MoudleCode))
            {
                sb.Append(" AND plans.[MoudleCode] = @MoudleCode ");
                SqlParameter parameter = new SqlParameter("@MoudleCode", SqlDbType.VarChar,16) { SqlValue = MoudleCode };
                paraList.Add(parameter);

            }

            if (YearInfo != null)
            {
                sb.Append(" AND detail.[YearInfo] = @YearInfo ");
                SqlParameter parameter = new SqlParameter("@YearInfo", SqlDbType.Int,16) { SqlValue = YearInfo };
                paraList.Add(parameter);
            }

            if (!string.IsNullOrEmpty(ClassName))
            {
                sb.Append(" AND detail.[ClassName] like @ClassName ");
                SqlParameter parameter = new SqlParameter("@ClassName", SqlDbType.VarChar,32) { SqlValue = "%" + ClassName + "%" };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CompanyID))
            {
                sb.Append(" AND (plans.CompanyID = @CompanyID or plans.CompanyID like @CompanyID+':%') ");
                SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar,32) { SqlValue = CompanyID };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(HostUnitId))
            {
                sb.Append(" AND (detail.[HostUnitId] = @HostUnitId or detail.[HostUnitId] like @HostUnitId+':%') ");
                SqlParameter parameter = new SqlParameter("@HostUnitId", SqlDbType.VarChar,32) { SqlValue = HostUnitId };
                paraList.Add(parameter);
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND detail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,16) { SqlValue = PlanType.Value }; 
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(BusinessType) && BusinessType != "全部")
            {
                sb.Append(" AND detail.[BusinessType] like @BusinessType ");
                SqlParameter parameter = new SqlParameter("@BusinessType", SqlDbType.NVarChar,64) { SqlValue = BusinessType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(TrainType))
            {
                if (TrainType == "分散培训")
                {
                    sb.Append(" AND detail.[TrainType] !='1'  ");
                }
                else
                {
                    sb.Append(" AND detail.[TrainType] = @TrainType ");
                    SqlParameter parameter = new SqlParameter("@TrainType", SqlDbType.NVarChar,64) { SqlValue = TrainType };
                    paraList.Add(parameter);
                }
            }
            if (!string.IsNullOrEmpty(CourseName))
            {
                sb.Append(" AND detail.[CourseName] like @CourseName ");
                SqlParameter parameter = new SqlParameter("@CourseName", SqlDbType.NVarChar,128) { SqlValue = CourseName };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(CoursewareType) && CoursewareType != "全部")
            {
                sb.Append(" AND [CoursewareType] like @CoursewareType ");
                SqlParameter parameter = new SqlParameter("@CoursewareType", SqlDbType.NVarChar,64) { SqlValue = CoursewareType };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(FormType) && FormType != "全部")
            {
                sb.Append(" AND detail.[FormType] like @FormType ");
                SqlParameter parameter = new SqlParameter("@FormType", SqlDbType.NVarChar,64) { SqlValue = FormType };
                paraList.Add(parameter);
            }
            if (DelState == false)
            {
                sb.Append("and plans.DelSign = 0 and detail.DelSign = 0");
            }
            // Same job-transfer rule as the list queries.
            if (!string.IsNullOrWhiteSpace(jobTransfers))
            {
                if (PlanType != null && PlanType != -1)
                {
                    sb.Append(" and detail.JobTransferType is not null ");
                }
            }
            else
            {
                sb.Append(" and detail.JobTransferType is null ");
            }

            if (FormTypeProjects != null && FormTypeProjects != -1)
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/FormType)[1] ', ' nvarchar(1024) ') like @FormTypeProjects ");
                SqlParameter parameter = new SqlParameter("@FormTypeProjects", SqlDbType.NVarChar,64) { SqlValue = FormTypeProjects };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(ProfessionalTypes))
            {
                sb.Append(" AND detail.ExtendData.value(' (/root/ProfessionalTypes)[1] ', ' nvarchar(1024) ') like @ProfessionalTypes ");
                SqlParameter parameter = new SqlParameter("@ProfessionalTypes", SqlDbType.NVarChar,64) { SqlValue = ProfessionalTypes };
                paraList.Add(parameter);
            }

            // Counts only top-level details.
            sb.Append(" and detail.SrcId = '00000000-0000-0000-0000-000000000000'  ");

            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                string[] planTimeArr = planTime.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Length; i++)
                {
                    // Whole-item PlanTime match. Each term gets its own numbered parameter, so any
                    // number of terms can be combined with OR.
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }

            if (!string.IsNullOrEmpty(remark))
            {
                string[] remarkArr = remark.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < remarkArr.Length; i++)
                {
                    sb.Append(" detail.Remark like '%'+@Remark" + i + "+'%'  ");
                    if (i < remarkArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    // Each remark term is bound as VarChar here, while the list queries bind it as
                    // NVarChar.
                    paraList.Add(new SqlParameter("@Remark" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = remarkArr[i] });
                }
                sb.Append(" ) ");
            }
            // Here the teacher source is a contains match on either of the first two TeacherSource
            // elements. There is no "0|1" shortcut, so "0|1" itself is searched as text.
            if (!string.IsNullOrEmpty(teacherSource))
            {
                sb.Append(" AND ( detail.ExtendData.value(' (/root/TeacherSource)[2] ', ' nvarchar(1024) ')  like  '%'+@teacherSource+'%' or detail.ExtendData.value(' (/root/TeacherSource)[1] ', ' nvarchar(1024) ')  like  '%'+@teacherSource+'%')");
                SqlParameter parameter = new SqlParameter("@teacherSource", SqlDbType.NVarChar,64) { SqlValue = teacherSource };
                paraList.Add(parameter);
            }
            // Unlike the list queries, state 6 is not part of either branch here.
            if (planTypeEdit != 0)
            {
                if (planTypeEdit == 1)
                {
                    sb.Append("and (clears.AuditState=1 or clears.AuditState=4 or clears.AuditState=5) ");
                }
                else
                {
                    sb.Append("and (modifys.AuditState=1 or modifys.AuditState=4 or modifys.AuditState=5) ");
                }
            }
            // Keeps the counts consistent with GetPlanTable by excluding the same
            // lowest-PlanDetailId row of each multi-detail plan.
            sb.Append("and detail.PlanDetailId not in (select min(PlanDetailId)  from tdTraMS_PlanDetail where  SrcId='00000000-0000-0000-0000-000000000000' and DelSign=0 group by PlanId having count(PlanId)>1  )");

            SqlParameter[] parameters = paraList.ToArray();
            // The result is not paged; it is the single aggregate row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        #endregion
        #region 计划实施
        /// <summary>
        /// 返回此条计划的详细信息
        /// </summary>
        /// <param name="planId">计划Id</param>
        /// <param name="year">计划年度</param>
        /// <returns>此条计划的详细信息的DataTable</returns>
        public DataTable GetPlanInfo(string customerToken, Guid? planId, int? year)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Lists live details with their plan's company. A detail is left out when it has an
            // approved live change. It is also left out when its source detail has a live change
            // not in state 1, or an approved cancellation.
            sb.Append("select  \r\n"+
			  "\t\t\t  planDetail.ClassCode, planDetail.CountTrainee, planDetail.ClassName ,planDetail.CourseName,\r\n"+
               "               planDetail.PlanTime, planDetail.CountTerm,plans.CompanyID,planDetail.PlanDetailId,planDetail.CountClassHour,planDetail.PlanId from  tdTraMS_PlanDetail planDetail \r\n"+
	 "\t left  join  tdTraMS_Plan plans on plans.PlanId=planDetail.PlanId\r\n"+
" where \r\n"+
" planDetail.PlanDetailId not in (\r\n"+
"  select PlanDetailId from tdTraMS_PlanModify  where AuditState=1 and DelSign=0 \r\n"+
" ) \r\n"+
" and planDetail.SrcId not in (  select PlanDetailId from tdTraMS_PlanModify where DelSign=0 and AuditState!=1)\r\n"+
" and planDetail.DelSign=0 \r\n"+
" and planDetail.SrcId   not in ( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1)\r\n");
            if (planId != null)
            {
                // planId and year are both optional. With both null, the method lists every live
                // detail that passes the exclusions above.
                sb.Append(" AND planDetail.[PlanId] = @PlanId ");
                SqlParameter parameter = new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier,32) { SqlValue = planId.Value };
                paraList.Add(parameter);
            }
            if (year != null)
            {
                sb.Append(" AND planDetail.YearInfo = @year ");
                SqlParameter parameter = new SqlParameter("@year", SqlDbType.Int,32) { SqlValue = year.Value};
                paraList.Add(parameter);
            }
            SqlParameter[] parameters = paraList.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        /// <summary>
        /// 根据计划明细Id返回已开课的方案的开课学员数，期数，课程学时和
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        /// <returns>返回已开课的方案的开课学员数，期数，课程学时和</returns>
        public DataTable GetImpCount(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // The WHERE conditions on student and imp turn the left join into an inner match. Only
            // approved, live implementations with at least one live student row are counted.
            sb.Append(" \r\n SELECT  COUNT(StudentId) as StudentCount,count(imp.ImpId) as CountTerm,sum(imp.CountClassHour) as CountClassHour  FROM  tdTraMS_TrainImplement imp \r\n left join    [tdTraMS_TrainImpStudent] student on imp.ImpId=student.TrainImpId where 1=1 ");
            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                // GetSqlInValues writes the ids into the IN list text instead of binding them as
                // parameters, which is why paraList stays empty.
                sb.Append(" AND PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            sb.Append("  and imp.DeleteSign=0 and student.DelSign=0 and  imp.AuditState=1");
            SqlParameter[] parameters = paraList.ToArray();
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
            return DataTableFit.Decimal(dt, "CountClassHour");
        }
        /// <summary>
        /// 根据计划明细Id查询实施课程的总费用
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        /// <returns>实施课程的总费用</returns>
        public decimal GetImpCourse(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Cost is the sum of hours times rate over approved live courses. For example, 3 h at
            // 100 and 2 h at 50 give 400.
            sb.Append(" \r\n select SUM(course.CountClassHour*course.Cost) as cost  FROM  tdTraMS_TrainImplement imp \r\n   left join  tdTraMS_TrainImpCourse course on course.TrainImpId=imp.ImpId where  1=1");
            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                sb.Append(" AND PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            sb.Append("  and imp.DeleteSign=0 and course.DelSign=0 and  imp.AuditState=1");
            SqlParameter[] parameters = paraList.ToArray();
            // The live-row tests on course sit in WHERE, so an implementation with no live course
            // adds nothing to the sum.
            object obj = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sb.ToString(), parameters, CommandType.Text, null);
            // SUM over no rows returns DBNull, whose text is empty, so the method returns 0. Any
            // other result is converted to decimal.
            if (string.IsNullOrEmpty(obj.ToString()))
                return 0;
            else
                return Convert.ToDecimal(obj);
        }
        #endregion
        #region 返回项目成本预算
        /// <summary>
        /// 根据（开课PlanDetailId）查询计划预算总和
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        /// <returns>返回项目成本预算</returns>
        public decimal GetProgramCourse(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // The budget multiplies each arranged course's hours by the program's single Cost. For
            // example, courses of 4 h and 6 h under a program costing 80 give 800.
            sb.Append(" \r\nselect SUM(course.CountClassHour*program.Cost) as cost  FROM  tdTraMS_TrainingProgram program \r\n   left join  tdTraMS_TrainingCourseArrangement course on course.TrainingProgramId=program.TrainingProgramId  where 1=1  ");
            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                sb.Append(" AND PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            // These tests come after the IN list and always apply. The course tests in WHERE make
            // the left join keep only programs that have a live arranged course.
            sb.Append(" and program.DelSign=0 and course.DelSign=0 and  program.AuditState=1");
            SqlParameter[] parameters = paraList.ToArray();
            object obj = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sb.ToString(), parameters, CommandType.Text, null);
            // No matching rows gives DBNull and a result of 0.
            if (string.IsNullOrEmpty(obj.ToString()))
                return 0;
            else
                return Convert.ToDecimal(obj);
        }
        /// <summary>
        /// 返回开课费用实施明细
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        public DataTable GetCostImpTable(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Costs are summed per cost type name. Only live cost rows under approved
            // implementations are included.
            sb.Append(" \r\n  select costType.TypeName,SUM(cost.Cost) as Cost  from tdTraMS_TrainingImpCost cost  left join tdTraMS_Common_CostType costType  on costType.TypeID=cost.CostTypeId\r\n  left join tdTraMS_TrainImplement imp on imp.ImpId=cost.TrainImpId  where cost.DelSign=0 and imp.AuditState=1 ");
            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                sb.Append(" AND imp.PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            // Rows are grouped by type name. A cost row whose CostTypeId finds no type gets a NULL
            // name and forms its own group.
            sb.Append("   group by   costType.TypeName ");
            SqlParameter[] parameters = paraList.ToArray();
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
            return DataTableFit.Decimal(dataTable, "Cost");
        }
        /// <summary>
        /// 实施费用分项统计
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        public DataTable GetImpCostTable(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // TypeCount counts cost rows per type, not distinct implementations.
            sb.Append(" \r\n select COUNT( costType.TypeName) AS TypeCount, costType.TypeName, SUM(cost.Cost)  Cost  from tdTraMS_TrainingImpCost cost  left join tdTraMS_Common_CostType costType  on costType.TypeID=cost.CostTypeId\r\n  left join tdTraMS_TrainImplement imp on imp.ImpId=cost.TrainImpId  where cost.DelSign=0  and imp.AuditState=1 ");
            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                sb.Append(" AND imp.PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            // COUNT(costType.TypeName) skips NULL names, so the unmatched-type group reports a
            // TypeCount of 0 while it still sums its Cost.
            sb.Append("   group by   costType.TypeName ");
            SqlParameter[] parameters = paraList.ToArray();
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
            return DataTableFit.Decimal(dataTable, "Cost");
        }
        /// <summary>
        /// 查询项目预算费用分项统计
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        public DataTable GetCostProgramTable(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // The budget links to implementations through the program. One program with several
            // approved implementations adds its budget rows once per implementation.
            sb.Append(" \r\n  select costType.TypeName,SUM(cost.Cost) as Cost  from tdTraMS_TrainingBudget cost  left join tdTraMS_Common_CostType costType  on costType.TypeID=cost.CostTypeId\r\n  left join tdTraMS_TrainingProgram program on program.TrainingProgramId=cost.TrainingProgramId \r\n  left join tdTraMS_TrainImplement imp on imp.TrainProgramId=program.TrainingProgramId\r\n  where cost.DelSign=0 and imp.AuditState=1 and program.DelSign=0");

            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                sb.Append(" AND imp.PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            // Grouping by type name adds the budgets of different programs with the same type into
            // one row.
            sb.Append("     group by costType.TypeName");
            SqlParameter[] parameters = paraList.ToArray();
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
            return DataTableFit.Decimal(dataTable, "Cost");
        }
        /// <summary>
        /// 查询开课课程实施明细
        /// </summary>
        /// <param name="PlanDetailId">计划明细Id</param>
        public DataTable GetImpCourseTable(string customerToken, Guid[] PlanDetailId)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Returns one row for each live course of each approved, live implementation, with no
            // grouping or totals.
            sb.Append(" \r\n    select imp.PlanDetailId,course.CourseName,course.TeacherId,course.TeacherName,course.TeacherType,course.CountClassHour,course.Cost  from tdTraMS_TrainImpCourse course left join   tdTraMS_TrainImplement  imp  on course.TrainImpId=imp.ImpId \r\n  where imp.DeleteSign=0 and course.DelSign=0  and imp.AuditState=1");
            if (!string.IsNullOrEmpty(PlanDetailId.ToString()))
            {
                sb.Append(" AND imp.PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            SqlParameter[] parameters = paraList.ToArray();
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameters, CommandType.Text);
        }
        #endregion
        #region 返回计划明细
        /// <summary>
        /// 返回此条计划明细
        /// </summary>
        /// <param name="planId">计划Id</param>
        /// <param name="year">计划年度</param>
        /// <returns>计划明细的DataTable</returns>
        public DataTable GetPlan(string customerToken, Guid? planId, int? year, string planTime, int? PlanType, int? AuditState, string srchText, string[] PlanDetailId,string trainType)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> paraList = new List<SqlParameter>();
            // Also requires an approved training implementation for the detail, so only details
            // that have actually run are returned.
            sb.Append("select planDetail.ClassCode,planDetail.ClassName,\r\nplanDetail.PlanDetailId,planDetail.PlanId from  tdTraMS_PlanDetail planDetail \r\nleft  join  tdTraMS_Plan plans on plans.PlanId=planDetail.PlanId\r\n where \r\n planDetail.PlanDetailId not in (\r\n  select PlanDetailId from tdTraMS_PlanModify  where AuditState=1 and DelSign=0 \r\n ) \r\n and planDetail.DelSign=0 \r\n and planDetail.SrcId   not in ( select PlanDetailId from  tdTraMS_PlanClear where AuditState=1)\r\n and planDetail.PlanDetailId  in ( select PlanDetailId from  tdTraMS_TrainImplement where AuditState=1)\r\n  "+
                "and planDetail.SrcId not in (  select PlanDetailId from tdTraMS_PlanModify where DelSign=0 \r\n and AuditState!=1)\r\n ");
            if (!string.IsNullOrEmpty(trainType)&& trainType != "全部")
            {
                // trainType is an exact match, and the literal all-values option skips it.
                sb.Append(" AND planDetail.TrainType = @trainType ");
                SqlParameter parameter = new SqlParameter("@trainType", SqlDbType.NVarChar,64) { SqlValue = trainType };
                paraList.Add(parameter);
            }
            // The IN list is built from the values through GetSqlInValues rather than from
            // parameters. An empty array skips the filter, and a null array would throw.
            if (PlanDetailId.Length!=0)
            {
                sb.Append(" AND planDetail.PlanDetailId in (" + SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), PlanDetailId) + " )");
            }
            if (!string.IsNullOrEmpty(srchText))
            {
                // srchText is a contains match on ClassName, and empty text skips it.
                sb.Append(" AND planDetail.ClassName like @srchText ");
                SqlParameter parameters = new SqlParameter("@srchText", SqlDbType.NVarChar,64) { SqlValue = "%" + srchText + "%" };
                paraList.Add(parameters);
            }
            if (planId != null)
            {
                sb.Append(" AND planDetail.[PlanId] = @PlanId ");
                SqlParameter parameter = new SqlParameter("@PlanId", SqlDbType.UniqueIdentifier,32) { SqlValue = planId.Value };
                paraList.Add(parameter);
            }
            if (year != null)
            {
                sb.Append(" AND planDetail.YearInfo = @year ");
                SqlParameter parameter = new SqlParameter("@year", SqlDbType.Int,32) { SqlValue = year.Value };
                paraList.Add(parameter);
            }
            if (!string.IsNullOrEmpty(planTime) && planTime != "全部")
            {
                string[] planTimeArr = planTime.Split(new char[] { '|' });
                sb.Append(" and (");
                for (int i = 0; i < planTimeArr.Length; i++)
                {
                    // Whole-item match on the pipe-joined PlanTime, the same rule as the plan list
                    // queries.
                    sb.Append("(PlanTime=@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + " or PlanTime like '%|'+@PlanTime" + i + "+'|%' or PlanTime like @PlanTime" + i + "+'|%')  ");
                    if (i < planTimeArr.Length - 1)
                    {
                        sb.Append(" OR ");
                    }
                    paraList.Add(new SqlParameter("@PlanTime" + i.ToString(), SqlDbType.VarChar,32) { SqlValue = planTimeArr[i] });
                }
                sb.Append(" ) ");
            }
            if (PlanType != null && PlanType != -1)
            {
                sb.Append(" AND planDetail.[PlanType] = @PlanType ");
                SqlParameter parameter = new SqlParameter("@PlanType", SqlDbType.Int,4) { SqlValue = PlanType.Value };
                paraList.Add(parameter);
            }
            // Same audit-state rule as the plan lists: 10 and 11 skip the filter, and 4 also takes
            // 5.
            if (AuditState != null && AuditState != 10 && AuditState !=11)
            {
                if (AuditState==4)
                {
                    sb.Append(" AND (plans.[AuditState] =4 or plans.[AuditState]=5) ");
                }
                else
                {
                    sb.Append(" AND plans.[AuditState] = @AuditState ");
                    SqlParameter parameter = new SqlParameter("@AuditState", SqlDbType.Int,32) { SqlValue = AuditState.Value };
                    paraList.Add(parameter);
                }
            }
            SqlParameter[] parameterss = paraList.ToArray();

            // The result is not paged, so every matching detail is returned.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), parameterss, CommandType.Text);
        }
        #endregion

        /// <summary>
        /// Column list and VALUES list must stay in the same order. The values are bound by name
        /// from GetModelPara, so every placeholder here needs a parameter of the same name there.
        /// ImportMuliDataTran also reuses this text.
        /// </summary>
        public static readonly string insertsql = "insert into" + " [tdTraMS_PlanDetail]([PlanDetailId],[PlanDetailOriginId],[PlanId],[YearInfo],[LevelPlanId],[LevelPlan],[SurveyId],[CompanyType],[OrderNum],[ClassCode],[ClassName],[SrcId],[Content],[Place],[Trainee],[CountTrainee],[CountTerm],[CountClassHour],[ReportingUnitId],[HostUnitId],[ChargerId],[SumPublishState],[RecitifyState],[PlanLife],[Remark],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[ViewFormId],[EditFormId],[ExtendData],[PlanType],[PlanTime],[BusinessType],[TrainType],[CourseName],[BroadcastState],[CoursewareType],[UndertakeId],[Objective],[FormType],[PlanOutReason],DetailType,JobTransferType) values (@PlanDetailId,@PlanDetailOriginId,@PlanId,@YearInfo,@LevelPlanId,@LevelPlan,@SurveyId,@CompanyType,@OrderNum,@ClassCode,@ClassName,@SrcId,@Content,@Place,@Trainee,@CountTrainee,@CountTerm,@CountClassHour,@ReportingUnitId,@HostUnitId,@ChargerId,@SumPublishState,@RecitifyState,@PlanLife,@Remark,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@ViewFormId,@EditFormId,@ExtendData,@PlanType,@PlanTime,@BusinessType,@TrainType,@CourseName,@BroadcastState,@CoursewareType,@UndertakeId,@Objective,@FormType,@PlanOutReason,@DetailType,@JobTransferType)";
        /// <summary>
        /// This statement matches on PlanId, not PlanDetailId. One call writes the same values into
        /// every detail row of that plan, including PlanDetailId-independent fields such as
        /// ClassName and DelSign. UpdateCopy uses updateCopysql to change a single row.
        /// </summary>
        public static readonly string updatesql = "update" + " [tdTraMS_PlanDetail] set [PlanDetailOriginId]=@PlanDetailOriginId,[PlanId]=@PlanId,[YearInfo]=@YearInfo,[LevelPlanId]=@LevelPlanId,[LevelPlan]=@LevelPlan,[SurveyId]=@SurveyId,[CompanyType]=@CompanyType,[OrderNum]=@OrderNum,[ClassCode]=@ClassCode,[ClassName]=@ClassName,[SrcId]=@SrcId,[Content]=@Content,[Place]=@Place,[Trainee]=@Trainee,[CountTrainee]=@CountTrainee,[CountTerm]=@CountTerm,[CountClassHour]=@CountClassHour,[ReportingUnitId]=@ReportingUnitId,[HostUnitId]=@HostUnitId,[ChargerId]=@ChargerId,[SumPublishState]=@SumPublishState,[RecitifyState]=@RecitifyState,[PlanLife]=@PlanLife,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[PlanType]=@PlanType,[PlanTime]=@PlanTime,[BusinessType]=@BusinessType,[TrainType]=@TrainType,[CourseName]=@CourseName,[BroadcastState]=@BroadcastState,[CoursewareType]=@CoursewareType,[UndertakeId]=@UndertakeId,[Objective]=@Objective,[FormType]=@FormType,[PlanOutReason]=@PlanOutReason,DetailType=@DetailType,JobTransferType=@JobTransferType where [PlanId]=@PlanId";
        /// <summary>
        /// Same SET list as updatesql, but matched on PlanDetailId, so at most one row changes. The
        /// two strings have to be edited together, or Update and UpdateCopy will write different
        /// column sets.
        /// </summary>
        public static readonly string updateCopysql = "update" + " [tdTraMS_PlanDetail] set [PlanDetailOriginId]=@PlanDetailOriginId,[PlanId]=@PlanId,[YearInfo]=@YearInfo,[LevelPlanId]=@LevelPlanId,[LevelPlan]=@LevelPlan,[SurveyId]=@SurveyId,[CompanyType]=@CompanyType,[OrderNum]=@OrderNum,[ClassCode]=@ClassCode,[ClassName]=@ClassName,[SrcId]=@SrcId,[Content]=@Content,[Place]=@Place,[Trainee]=@Trainee,[CountTrainee]=@CountTrainee,[CountTerm]=@CountTerm,[CountClassHour]=@CountClassHour,[ReportingUnitId]=@ReportingUnitId,[HostUnitId]=@HostUnitId,[ChargerId]=@ChargerId,[SumPublishState]=@SumPublishState,[RecitifyState]=@RecitifyState,[PlanLife]=@PlanLife,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[PlanType]=@PlanType,[PlanTime]=@PlanTime,[BusinessType]=@BusinessType,[TrainType]=@TrainType,[CourseName]=@CourseName,[BroadcastState]=@BroadcastState,[CoursewareType]=@CoursewareType,[UndertakeId]=@UndertakeId,[Objective]=@Objective,[FormType]=@FormType,[PlanOutReason]=@PlanOutReason,DetailType=@DetailType,JobTransferType=@JobTransferType where [PlanDetailId]=@PlanDetailId";
        #endregion
    }
}
