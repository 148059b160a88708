/*
 * Reads and writes training programs in tdTraMS_TrainingProgram, and builds report queries that
 * join them to plan periods, monthly plan rows, notices and implementations. Single-table work
 * (exists, insert, update, soft delete, search) goes through a fresh TableAccess built from
 * Columns, with GetModelPara supplying one parameter per column. Report methods instead start a
 * Query from a fixed select, add optional parameterised conditions and some raw SQL fragments,
 * then call Run. Run pages and executes the statement through the helper chosen by customerToken,
 * and Fit normalises column types in the result. PlanPeriods is the shared base for period-driven
 * views and Overview extends it, while MonthPrograms is the shared base for the month-plan
 * reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TrainingProgramModel = TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingProgram;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ImplementProcess
{
    /// <summary>
    /// 数据访问类:TrainingProgram（培训方案，表 tdTraMS_TrainingProgram）。
    /// 统计类查询以计划分期（tdTraMS_YearResolveDetail → tdTraMS_YearResolve → tdTraMS_PlanDetail）为主表，
    /// 左连接其方案：没有方案的分期 TrainingProgramId 为空 Guid（待填写方案）。
    /// </summary>
    public class TrainingProgram : ITrainingProgram
    {
        /// <summary>
        /// Lists the same names, in the same order, as the parameters built by GetModelPara, so a
        /// column added to one should be added to the other.
        /// </summary>
        private static readonly string[] Columns = { "TrainingProgramId", "TrainingProgramName", "ResolveDetailId", "PlanDetailId", "LevelPlanId", "MoudleCode", "ObjectAttributes", "PlanType", "CopyProgramId", "AuditState", "IsSignUp", "ApplyStartTme", "ApplyEndTime", "IsApplyNum", "ApplyNum", "CompanyRange", "IsTrainingClass", "TrainingClassId", "TrainingLocation", "IsOnlineLocation", "Content", "CountClassHour", "Cost", "Remark", "PlanCompany", "Company", "BeginTime", "EndTime", "YearInfo", "Creator", "AddTime", "UpdatePerson", "UpdateTime", "DelSign", "ViewFormId", "EditFormId", "ExtendData" };

        /// <summary>
        /// A new TableAccess is built on every call, so conditions chained for one query never
        /// carry over into the next.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainingProgram", Columns);

        /// <summary>
        /// Builds one typed parameter per column straight from the model, and Add and Update both
        /// send this full set. A column therefore cannot be left out of an update except by
        /// changing this list.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainingProgramModel m) => new[]
        {
            TableAccess.P("TrainingProgramId", SqlDbType.UniqueIdentifier, m.TrainingProgramId),
            TableAccess.P("TrainingProgramName", SqlDbType.NVarChar, m.TrainingProgramName),
            TableAccess.P("ResolveDetailId", SqlDbType.UniqueIdentifier, m.ResolveDetailId),
            TableAccess.P("PlanDetailId", SqlDbType.UniqueIdentifier, m.PlanDetailId),
            TableAccess.P("LevelPlanId", SqlDbType.UniqueIdentifier, m.LevelPlanId),
            TableAccess.P("MoudleCode", SqlDbType.VarChar, m.MoudleCode),
            TableAccess.P("ObjectAttributes", SqlDbType.NVarChar, m.ObjectAttributes),
            TableAccess.P("PlanType", SqlDbType.Int, m.PlanType),
            TableAccess.P("CopyProgramId", SqlDbType.UniqueIdentifier, m.CopyProgramId),
            TableAccess.P("AuditState", SqlDbType.Int, m.AuditState),
            TableAccess.P("IsSignUp", SqlDbType.Int, m.IsSignUp),
            TableAccess.P("ApplyStartTme", SqlDbType.DateTime, m.ApplyStartTme),
            TableAccess.P("ApplyEndTime", SqlDbType.DateTime, m.ApplyEndTime),
            TableAccess.P("IsApplyNum", SqlDbType.Int, m.IsApplyNum),
            TableAccess.P("ApplyNum", SqlDbType.Int, m.ApplyNum),
            TableAccess.P("CompanyRange", SqlDbType.NVarChar, m.CompanyRange),
            TableAccess.P("IsTrainingClass", SqlDbType.Int, m.IsTrainingClass),
            TableAccess.P("TrainingClassId", SqlDbType.UniqueIdentifier, m.TrainingClassId),
            TableAccess.P("TrainingLocation", SqlDbType.NVarChar, m.TrainingLocation),
            TableAccess.P("IsOnlineLocation", SqlDbType.Int, m.IsOnlineLocation),
            TableAccess.P("Content", SqlDbType.NVarChar, m.Content),
            TableAccess.P("CountClassHour", SqlDbType.Decimal, m.CountClassHour),
            TableAccess.P("Cost", SqlDbType.Decimal, m.Cost),
            TableAccess.P("Remark", SqlDbType.NVarChar, m.Remark),
            TableAccess.P("PlanCompany", SqlDbType.VarChar, m.PlanCompany),
            TableAccess.P("Company", SqlDbType.VarChar, m.Company),
            TableAccess.P("BeginTime", SqlDbType.DateTime, m.BeginTime),
            TableAccess.P("EndTime", SqlDbType.DateTime, m.EndTime),
            TableAccess.P("YearInfo", SqlDbType.Int, m.YearInfo),
            TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
            TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
            TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
            TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
            TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
            TableAccess.P("ViewFormId", SqlDbType.UniqueIdentifier, m.ViewFormId),
            TableAccess.P("EditFormId", SqlDbType.UniqueIdentifier, m.EditFormId),
            TableAccess.P("ExtendData", SqlDbType.NVarChar, m.ExtendData),
        };

        /// <summary>
        /// Chains one equality condition per argument onto a fresh table access. Exists, Delete and
        /// Search all start from this same filter and then add their own conditions.
        /// </summary>
        private static TableAccess Filter(Guid? TrainingProgramId, Guid? ResolveDetailId, Guid? LevelPlanId, string MoudleCode, int? PlanType, int? IsSignUp, int? IsTrainingClass, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo)
            => Table().Where("TrainingProgramId", TrainingProgramId, SqlDbType.UniqueIdentifier).Where("ResolveDetailId", ResolveDetailId, SqlDbType.UniqueIdentifier).Where("LevelPlanId", LevelPlanId, SqlDbType.UniqueIdentifier)
                .Where("MoudleCode", MoudleCode, SqlDbType.VarChar).Where("PlanType", PlanType, SqlDbType.Int).Where("IsSignUp", IsSignUp, SqlDbType.Int).Where("IsTrainingClass", IsTrainingClass, SqlDbType.Int)
                .Where("Company", Company, SqlDbType.VarChar).Where("BeginTime", BeginTime, SqlDbType.DateTime).Where("EndTime", EndTime, SqlDbType.DateTime).Where("YearInfo", YearInfo, SqlDbType.Int);

        /// <summary>
        /// TrainingProgramId is a non-nullable Guid here and ResolveDetailId is passed as null, so
        /// the id is always part of the check and the period is never part of it.
        /// </summary>
        public bool Exists(string customerToken, Guid TrainingProgramId, Guid? LevelPlanId, string MoudleCode, int? PlanType, int? IsSignUp, int? IsTrainingClass, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo)
            => Filter(TrainingProgramId, null, LevelPlanId, MoudleCode, PlanType, IsSignUp, IsTrainingClass, Company, BeginTime, EndTime, YearInfo).Any(customerToken);
        /// <summary>
        /// Inserts one row with every column taken from the model, including the id, AddTime and
        /// DelSign, so the caller must fill these in.
        /// </summary>
        public bool Add(string customerToken, TrainingProgramModel model) => Table().Insert(customerToken, GetModelPara(model));
        /// <summary>
        /// Sends the whole parameter set, so every column is written from the model, including
        /// fields the caller did not mean to change.
        /// </summary>
        public bool Update(string customerToken, TrainingProgramModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>逻辑删除满足条件的方案；没有任何条件时不删除</summary>
        public bool Delete(string customerToken, Guid? TrainingProgramId, Guid? ResolveDetailId, Guid? LevelPlanId, string MoudleCode, int? PlanType, int? IsSignUp, int? IsTrainingClass, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo, int? AuditState)
        {
            // Only these five arguments count as a real condition. For example, a call that sets
            // only Company or only AuditState returns false without touching the database.
            if (TrainingProgramId == null && ResolveDetailId == null && LevelPlanId == null && MoudleCode == null && YearInfo == null) return false;
            // Adds AuditState on top of the shared filter, so the soft delete can be limited to
            // programs in one audit state.
            return Filter(TrainingProgramId, ResolveDetailId, LevelPlanId, MoudleCode, PlanType, IsSignUp, IsTrainingClass, Company, BeginTime, EndTime, YearInfo).Where("AuditState", AuditState, SqlDbType.Int).SoftDeleteWhere(customerToken);
        }

        /// <summary>
        /// T must derive from the program model and have a parameterless constructor, because the
        /// rows are turned into new T instances.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainingProgramId, string TrainingProgramName, Guid? ResolveDetailId, Guid? PlanDetailId, Guid? LevelPlanId, string MoudleCode, string ObjectAttributes, int? PlanType, Guid? CopyProgramId, int? AuditState, int? IsSignUp, DateTime? ApplyStartTme, DateTime? ApplyEndTime, int? IsApplyNum, int? ApplyNum, string CompanyRange, int? IsTrainingClass, Guid? TrainingClassId, string TrainingLocation, int? IsOnlineLocation, string Content, decimal? CountClassHour, decimal? Cost, string Remark, string PlanCompany, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : TrainingProgramModel, new()
        {
            // Id, number, date and flag arguments become equality conditions, while the free-text
            // fields (name, attributes, range, location, content, remark, people, extend data) are
            // matched with Like.
            var data = Filter(TrainingProgramId, ResolveDetailId, LevelPlanId, MoudleCode, PlanType, IsSignUp, IsTrainingClass, Company, BeginTime, EndTime, YearInfo)
                .Like("TrainingProgramName", TrainingProgramName).Where("PlanDetailId", PlanDetailId, SqlDbType.UniqueIdentifier).Like("ObjectAttributes", ObjectAttributes).Where("CopyProgramId", CopyProgramId, SqlDbType.UniqueIdentifier)
                .Where("AuditState", AuditState, SqlDbType.Int).Where("ApplyStartTme", ApplyStartTme, SqlDbType.DateTime).Where("ApplyEndTime", ApplyEndTime, SqlDbType.DateTime).Where("IsApplyNum", IsApplyNum, SqlDbType.Int).Where("ApplyNum", ApplyNum, SqlDbType.Int)
                .Like("CompanyRange", CompanyRange).Where("TrainingClassId", TrainingClassId, SqlDbType.UniqueIdentifier).Like("TrainingLocation", TrainingLocation).Where("IsOnlineLocation", IsOnlineLocation, SqlDbType.Int).Like("Content", Content)
                .Where("CountClassHour", CountClassHour, SqlDbType.Decimal).Where("Cost", Cost, SqlDbType.Decimal).Like("Remark", Remark).Like("PlanCompany", PlanCompany).Like("Creator", Creator).Where("AddTime", AddTime, SqlDbType.DateTime)
                .Like("UpdatePerson", UpdatePerson).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("DelSign", DelSign, SqlDbType.Int).Where("ViewFormId", ViewFormId, SqlDbType.UniqueIdentifier).Where("EditFormId", EditFormId, SqlDbType.UniqueIdentifier)
                .Like("ExtendData", ExtendData).Query(customerToken, pageInfo);
            // Converts the paged DataTable into a typed list. Columns are mapped by the model's
            // own conversion routine.
            return TrainingProgramModel.DataTableToList<T>(data);
        }

        #region 统计查询
        /// <summary>条件拼接：值为 null/空 的条件不参与，全部用参数</summary>
        private sealed class Query
        {
            /// <summary>
            /// Holds the growing statement; callers sometimes append raw SQL to it directly,
            /// alongside the parameterised And conditions.
            /// </summary>
            public readonly StringBuilder Sql;
            /// <summary>
            /// Parameters are numbered from the current count, so this list also decides the name
            /// of the next parameter.
            /// </summary>
            public readonly List<SqlParameter> Paras = new List<SqlParameter>();
            /// <summary>
            /// The constant "where 1=1" lets every later condition start with "and", whether or not
            /// any condition came before it.
            /// </summary>
            public Query(string select) { Sql = new StringBuilder(select).Append(" where 1=1 "); }
            public Query And(string condition, object value, SqlDbType type)
            {
                // A null or zero-length string means that filter is not used at all: nothing is
                // added to the SQL and no parameter is created.
                if (value == null || (value is string s && s.Length == 0)) return this;
                // Names run @p0, @p1, and so on in the order of the conditions that were actually
                // added, so skipped conditions leave no gaps.
                string name = "@p" + Paras.Count;
                // Every @v in the condition is replaced, so "a like @v or b like @v" uses one
                // parameter twice. The parentheses keep such an "or" from mixing with the
                // surrounding "and" clauses.
                Sql.Append(" and (").Append(condition.Replace("@v", name)).Append(") ");
                // The parameter is created from the name without its leading "@", the same form
                // used for the other parameters in this class.
                Paras.Add(TableAccess.P(name.Substring(1), type, value));
                return this;
            }
            /// <summary>
            /// Wraps the value in % on both sides for a contains match, for example "abc" becomes
            /// "%abc%". An empty value skips the condition, and any % or _ inside the value keeps
            /// its LIKE meaning.
            /// </summary>
            public Query Like(string condition, string value) => And(condition, string.IsNullOrEmpty(value) ? null : "%" + value + "%", SqlDbType.NVarChar);
            /// <summary>
            /// Executes the built statement with paging and returns the result after its types are
            /// normalised.
            /// </summary>
            public DataTable Run(string customerToken, PageInfo pageInfo)
            {
                var helper = DBConnection.GetSqlHelper(customerToken);
                // The same parameter array goes to both the paging step and the execution, because
                // the paged text still refers to @p0, @p1 and the rest.
                var paras = Paras.ToArray();
                // The SQL returned by the paging step is run as plain text, and its result goes
                // through Fit before it is returned.
                return Fit(helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, Sql.ToString(), paras, pageInfo), paras, CommandType.Text));
            }
        }

        /// <summary>isnull(...) 计算列按调用方读取的类型给出：Id 为 Guid，审核状态为 int，学时与费用为 decimal</summary>
        private static DataTable Fit(DataTable dt)
        {
            // Each pair names a computed column that the calling code reads as a fixed type. A
            // column missing from the result is skipped.
            foreach (var (name, type) in new[] { ("TrainingProgramId", typeof(Guid)), ("AuditState", typeof(int)), ("ImplementAuditState", typeof(int)), ("TrainingNoticeId", typeof(Guid)), ("NoticeAuditState", typeof(int)),
                ("TrainImplementsId", typeof(Guid)), ("ImplementsAuditState", typeof(int)), ("TrainingCost", typeof(decimal)), ("ImplementsCountClassHour", typeof(decimal)), ("ImplementsCost", typeof(decimal)) })
            {
                var col = dt.Columns[name];
                // Columns that already have the wanted type are left alone, so calling Fit on a
                // table that is already correct changes nothing.
                if (col == null || col.DataType == type) continue;
                // A DataColumn's type cannot be changed once the table holds rows, so a new column
                // of the right type is added under a temporary name that cannot clash with the
                // original.
                var typed = dt.Columns.Add(name + "_typed", type);
                // Copies each non-null value with conversion and leaves DBNull rows empty. For
                // example, an AuditState held as Int16 value 1 becomes Int32 1, and a Guid held as
                // text is parsed from its string form.
                foreach (DataRow row in dt.Rows)
                    if (row[col] != DBNull.Value) row[typed] = type == typeof(Guid) ? (object)new Guid(row[col].ToString()) : type == typeof(int) ? (object)Convert.ToInt32(row[col]) : Convert.ToDecimal(row[col]);
                // The old position is saved first so the replacement column can take its place and
                // column order stays the same for callers that read by index.
                int ordinal = col.Ordinal;
                // The original column is removed before the rename, because two columns in one
                // table cannot share a name.
                dt.Columns.Remove(col);
                typed.ColumnName = name;
                typed.SetOrdinal(ordinal);
            }
            return dt;
        }

        /// <summary>
        /// A quoted SQL literal that is spliced into select text as the isnull fallback for missing
        /// ids, not passed as a parameter.
        /// </summary>
        private const string EmptyGuid = "'00000000-0000-0000-0000-000000000000'";

        /// <summary>计划分期 + 方案（没有方案时 TrainingProgramId 为空 Guid）及其实施（ImpId，ImplementAuditState 没有实施时为 0），istrainingProgramId 时带上方案表的字段（TeachingForm 取自方案的扩展数据）</summary>
        private static Query PlanPeriods(bool istrainingProgramId, string applyId, bool isClassManagerId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, Guid? planDetailIds, Guid? trainingProgramIds, int? planTypes, int? delSign, string PlanCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string hostUnitCompany)
        {
            // Period rows drive the result: the program join keeps DelSign = 0 inside ON, so a
            // period whose program was soft-deleted still appears, with default values. One row is
            // produced for each period, live program and live implementation combination, so a
            // period with two programs or implementations appears more than once.
            string select = "select r.ResolveDetailId, r.PlanResolveId, r.PeriodNum, r.TrainName, r.ApplyId, r.ClassManagerId, r.HostUnitId, r.StartDate, r.EndDate, y.PlanDetailId, d.ClassName, d.YearInfo, d.LevelPlanId, d.PlanType, d.PlanTime, d.CourseName, d.FormType, d.CoursewareType, d.TrainType, d.BusinessType, "
                + "isnull(p.TrainingProgramId, " + EmptyGuid + ") as TrainingProgramId, isnull(p.AuditState, -1) as AuditState, i.ImpId, isnull(i.AuditState, 0) as ImplementAuditState"
                + (istrainingProgramId ? ", p.TrainingProgramName, p.MoudleCode, p.PlanCompany, p.Company, p.BeginTime, p.EndTime, p.TrainingLocation, p.CountClassHour, p.Cost, p.IsSignUp, p.IsTrainingClass, p.CompanyRange, p.Remark, p.Content, p.ExtendData.value('(/root/TeachingForm)[1]', 'nvarchar(64)') as TeachingForm" : "")
                + " from tdTraMS_YearResolveDetail r inner join tdTraMS_YearResolve y on y.PlanResolveId = r.PlanResolveId left join tdTraMS_PlanDetail d on d.PlanDetailId = y.PlanDetailId"
                + " left join tdTraMS_TrainingProgram p on p.ResolveDetailId = r.ResolveDetailId and p.DelSign = 0 left join tdTraMS_TrainImplement i on i.TrainProgramId = p.TrainingProgramId and i.DeleteSign = 0";
            // Applicant matching is a contains match on ApplyId, widened to ClassManagerId when
            // isClassManagerId is set. Conditions on p columns drop periods that have no program,
            // since NULL never equals a value.
            var q = new Query(select)
                .And(isClassManagerId ? "r.ApplyId like @v or r.ClassManagerId like @v" : "r.ApplyId like @v", string.IsNullOrEmpty(applyId) ? null : "%" + applyId + "%", SqlDbType.NVarChar)
                .Like("r.TrainName like @v or d.ClassName like @v or p.TrainingProgramName like @v", searchText)
                .And("p.MoudleCode = @v", moudleCode, SqlDbType.VarChar).And("d.LevelPlanId = @v", levelPlanId, SqlDbType.UniqueIdentifier).And("d.YearInfo = @v", yearInfo, SqlDbType.Int)
                .And("y.PlanDetailId = @v", planDetailIds, SqlDbType.UniqueIdentifier).And("p.TrainingProgramId = @v", trainingProgramIds, SqlDbType.UniqueIdentifier).And("d.PlanType = @v", planTypes, SqlDbType.Int)
                .And("r.DelSign = @v", delSign, SqlDbType.Int).And("p.PlanCompany = @v or d.ReportingUnitId = @v", PlanCompany, SqlDbType.VarChar).And("d.FormType = @v", FormType, SqlDbType.NVarChar)
                .Like("d.CourseName like @v", CourseName).And("d.CoursewareType = @v", CoursewareType, SqlDbType.NVarChar).And("d.TrainType = @v", TrainType, SqlDbType.NVarChar)
                .And("d.BusinessType = @v", BusinessType, SqlDbType.NVarChar).And("r.HostUnitId = @v", hostUnitCompany, SqlDbType.VarChar);
            // The caller receives the Query before it runs, so more conditions or raw SQL can
            // still be added to it.
            return q;
        }

        /// <summary>courseState：0 未开课（无方案或未到开始时间），1 进行中，2 已结束</summary>
        public DataTable TrainingProgramData(string customerToken, string applyId, bool isClassManagerId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, Guid? planDetailIds, bool istrainingProgramId, Guid? trainingProgramIds, int? planTypes, int? delSign, string PlanCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string hostUnitCompany, int? courseState, PageInfo pageInfo)
        {
            // Builds the shared period query first. The course-state filter below is appended as
            // raw SQL and needs no parameter.
            var q = PlanPeriods(istrainingProgramId, applyId, isClassManagerId, searchText, moudleCode, levelPlanId, yearInfo, planDetailIds, trainingProgramIds, planTypes, delSign, PlanCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, hostUnitCompany);
            // getdate() uses the database server's clock. A period with no program, or a program
            // with no begin time, counts as not started, and any other courseState value,
            // including null, adds no filter.
            if (courseState == 0) q.Sql.Append(" and (p.TrainingProgramId is null or p.BeginTime is null or p.BeginTime > getdate()) ");
            else if (courseState == 1) q.Sql.Append(" and p.BeginTime <= getdate() and (p.EndTime is null or p.EndTime >= getdate()) ");
            else if (courseState == 2) q.Sql.Append(" and p.EndTime < getdate() ");
            // Pages and runs the combined statement, and Fit normalises the id and audit-state
            // column types.
            return q.Run(customerToken, pageInfo);
        }

        /// <summary>公司在报名范围内、尚未开课的方案</summary>
        public DataTable TrainingCompanyRange(string customerToken, Guid? TrainingProgramId, string CompanyRange, int? DelSign, PageInfo pageInfo)
            => new Query("select * from tdTraMS_TrainingProgram").And("TrainingProgramId = @v", TrainingProgramId, SqlDbType.UniqueIdentifier).Like("CompanyRange like @v", CompanyRange)
                .And("DelSign = @v", DelSign, SqlDbType.Int).And("BeginTime is null or BeginTime > @v", DateTime.Now, SqlDbType.DateTime).Run(customerToken, pageInfo);

        /// <summary>
        /// 月计划的方案：方案的 PlanDetailId 是月计划明细 Id。行为月计划明细的全部字段（含发布与增改撤信息，OldPMDID 为明细本身，班主任取自明细扩展数据），
        /// 加上方案（TrainingAuditState、学时与费用、实际开始/结束时间）、开班通知（TrainingNoticeId、NoticeAuditState）与实施（TrainImplementsId、ImplementsAuditState、学时与费用）；
        /// 没有通知或实施时 Id 为空 Guid，审核状态为 0（未提交），学时与费用为 0
        /// </summary>
        private const string MonthPrograms = "select m.*, pub.PublishID, amc.AddModifyCancelId, amc.AddModifyCancelType, amc.AuditState as AMCAuditState, amc.Reason, m.PlanMonthDetailId as OldPMDID, m.ExtendData.value('(/root/ClassManagerId)[1]', 'varchar(32)') as ClassManagerId,"
            + " p.TrainingProgramId, p.TrainingProgramName, p.TrainingProgramName as TrainName, p.AuditState as TrainingAuditState, p.CountClassHour as TrainingCountClassHour, isnull(p.Cost, 0) as TrainingCost, p.BeginTime, p.EndTime, p.PlanCompany, p.Company,"
            + " isnull(n.TrainingNoticeId, " + EmptyGuid + ") as TrainingNoticeId, isnull(n.AuditState, 0) as NoticeAuditState,"
            + " isnull(i.ImpId, " + EmptyGuid + ") as TrainImplementsId, isnull(i.AuditState, 0) as ImplementsAuditState, isnull(i.CountClassHour, 0) as ImplementsCountClassHour, isnull(i.Cost, 0) as ImplementsCost"
            + " from tdTraMS_TrainingProgram p inner join tdTraMS_PlanMonthDetail m on m.PlanMonthDetailId = p.PlanDetailId"
            + " left join tdTraMS_PlanMonthPublish pub on pub.PlanMonthDetailId = m.PlanMonthDetailId and pub.DelSign = 0 left join tdTraMS_PlanMonthAMCInfo amc on amc.PlanMonthDetailId = m.PlanMonthDetailId and amc.DelSign = 0"
            + " left join tdTraMS_TrainingNotice n on n.TrainingProgramId = p.TrainingProgramId and n.DelSign = 0 left join tdTraMS_TrainImplement i on i.TrainProgramId = p.TrainingProgramId and i.DeleteSign = 0";

        /// <summary>开课报表：月计划中已有方案的项目；planDetailIds 为月计划明细所属的年度计划明细 Id</summary>
        public DataTable TrainingCourseOpeningReport(string customerToken, string applyId, string searchText, string moudleCode, Guid? levelPlanId, DateTime? currentTime, int? yearInfo, Guid? planDetailIds, int? auditState, int? delSign, Guid? planMonthDetailId, Guid? trainingProgramIds, PageInfo pageInfo)
            => new Query(MonthPrograms).Like("p.TrainingProgramName like @v or m.ClassName like @v", searchText).And("p.MoudleCode = @v", moudleCode, SqlDbType.VarChar).And("p.LevelPlanId = @v", levelPlanId, SqlDbType.UniqueIdentifier)
                .And("p.BeginTime <= @v", currentTime, SqlDbType.DateTime).And("p.YearInfo = @v", yearInfo, SqlDbType.Int).And("m.PlanYearDetailId = @v", planDetailIds, SqlDbType.UniqueIdentifier).And("p.AuditState = @v", auditState, SqlDbType.Int)
                .And("p.DelSign = @v", delSign, SqlDbType.Int).And("m.PlanMonthDetailId = @v", planMonthDetailId, SqlDbType.UniqueIdentifier).And("p.TrainingProgramId = @v", trainingProgramIds, SqlDbType.UniqueIdentifier).Run(customerToken, pageInfo);

        /// <summary>培训课程总览：月计划中已有方案的项目</summary>
        public DataTable OverviewTrainingCourse(string customerToken, string searchText, string companyId, int? yearInfo, int? delSign, string modelCode, Guid? levelPlanId, PageInfo pageInfo)
            => new Query(MonthPrograms).Like("p.TrainingProgramName like @v or m.ClassName like @v", searchText).And("p.PlanCompany = @v or p.Company = @v", companyId, SqlDbType.VarChar).And("p.YearInfo = @v", yearInfo, SqlDbType.Int)
                .And("p.DelSign = @v", delSign, SqlDbType.Int).And("p.MoudleCode = @v", modelCode, SqlDbType.VarChar).And("p.LevelPlanId = @v", levelPlanId, SqlDbType.UniqueIdentifier).Run(customerToken, pageInfo);

        /// <summary>把被复制方案的课程安排与预算复制到新方案</summary>
        public bool CopyProgramData(string customerToken, Guid copyProgramId, Guid trainingProgramIds, int? delSign, PageInfo pageInfo)
        {
            // One helper serves both inserts, so they run against the same customer database.
            var helper = DBConnection.GetSqlHelper(customerToken);
            // A local function builds new parameter objects for each command, because one
            // SqlParameter cannot belong to two SqlParameterCollections at once. delSign falls
            // back to 0.
            SqlParameter[] Paras() => new[] { TableAccess.P("from", SqlDbType.UniqueIdentifier, copyProgramId), TableAccess.P("to", SqlDbType.UniqueIdentifier, trainingProgramIds), TableAccess.P("del", SqlDbType.Int, delSign ?? 0) };
            // Copies the source program's course arrangements that have the given DelSign. Each
            // copy gets a new id, the target program id and the current server time as AddTime,
            // and keeps the other fields.
            int n = helper.ExecuteNonQuery("insert into tdTraMS_TrainingCourseArrangement (TrainingCourseId, TrainingProgramId, CourseTitle, BeginTime, EndTime, TeacherId, TeacherName, TeacherType, SourceRemuneration, CountClassHour, ClassRemuneration, Remark, Orders, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, CourseCourseware, TeacherTypeId, TeacherLevelId)"
                + " select newid(), @to, CourseTitle, BeginTime, EndTime, TeacherId, TeacherName, TeacherType, SourceRemuneration, CountClassHour, ClassRemuneration, Remark, Orders, Creator, getdate(), UpdatePerson, UpdateTime, DelSign, CourseCourseware, TeacherTypeId, TeacherLevelId from tdTraMS_TrainingCourseArrangement where TrainingProgramId = @from and DelSign = @del", Paras(), CommandType.Text);
            // Copies the budget lines the same way; the affected row counts from both inserts are
            // added together.
            n += helper.ExecuteNonQuery("insert into tdTraMS_TrainingBudget (TrainingBudgetId, TrainingProgramId, CostTypeId, Cost, Remark, Creator, AddTime, UpdatePerson, UpdateTime, DelSign)"
                + " select newid(), @to, CostTypeId, Cost, Remark, Creator, getdate(), UpdatePerson, UpdateTime, DelSign from tdTraMS_TrainingBudget where TrainingProgramId = @from and DelSign = @del", Paras(), CommandType.Text);
            // Returns false only when neither table had a matching row, for example when the
            // source program has no arrangements and no budget with that DelSign.
            return n > 0;
        }

        /// <summary>按计划明细/分期逻辑删除方案</summary>
        public bool DeleteProgramData(string customerToken, Guid? PlanDetailId, Guid? ResolveDetailId, int? AuditState)
        {
            // Needs a plan detail or a period id. AuditState alone never triggers a delete.
            if (PlanDetailId == null && ResolveDetailId == null) return false;
            // AuditState only narrows the delete; when it is null, programs in every audit state
            // under the given plan detail or period are marked deleted.
            return Table().Where("PlanDetailId", PlanDetailId, SqlDbType.UniqueIdentifier).Where("ResolveDetailId", ResolveDetailId, SqlDbType.UniqueIdentifier).Where("AuditState", AuditState, SqlDbType.Int).SoftDeleteWhere(customerToken);
        }

        /// <summary>timeType：1 未开始，2 已结束，其余为 currentTime 当天进行中的方案</summary>
        public List<TrainingProgramModel> GetTodayPrograms(string customerToken, string searchText, string planCompany, string companyId, int? delSign, int? auditState, int? timeType, string currentTime, PageInfo pageInfo)
        {
            // An empty currentTime means the application's local time. Otherwise the text is
            // parsed with DateTime.Parse, which throws on text it cannot read.
            DateTime now = string.IsNullOrEmpty(currentTime) ? DateTime.Now : DateTime.Parse(currentTime);
            // companyId is a contains match against either CompanyRange or Company, so one value
            // can find programs a company belongs to by range or by owner.
            var q = new Query("select * from tdTraMS_TrainingProgram").Like("TrainingProgramName like @v", searchText).And("PlanCompany = @v", planCompany, SqlDbType.VarChar).Like("CompanyRange like @v or Company like @v", companyId)
                .And("DelSign = @v", delSign, SqlDbType.Int).And("AuditState = @v", auditState, SqlDbType.Int);
            // And changes the query in place, so its return value can be ignored here. With now at
            // 15:00 on day D, type 1 keeps programs beginning after 15:00 on D, and type 2 keeps
            // programs ending before 00:00 on D.
            if (timeType == 1) q.And("BeginTime > @v", now, SqlDbType.DateTime);
            else if (timeType == 2) q.And("EndTime < @v", now.Date, SqlDbType.DateTime);
            else q.And("BeginTime < @v", now.Date.AddDays(1), SqlDbType.DateTime).And("EndTime >= @v", now.Date, SqlDbType.DateTime);
            // Runs with paging and converts the rows into models.
            return TrainingProgramModel.DataTableToList<TrainingProgramModel>(q.Run(customerToken, pageInfo));
        }

        /// <summary>
        /// Export fixes the program columns on, limits periods to DelSign 0, ignores the applicant,
        /// plan detail and host-unit filters, and passes null page info.
        /// </summary>
        public DataTable GetExportData(string customerToken, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes, string PlanCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType)
            => PlanPeriods(true, null, false, searchText, moudleCode, levelPlanId, yearInfo, null, null, planTypes, 0, PlanCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, null).Run(customerToken, null);

        /// <summary>培训实施总览的共用条件：PlanState 1 已有方案 / 0 没有；ImplementState 1 方案已审核通过 / 0 未通过；ActualTime 为开班时间区间</summary>
        private static Query Overview(bool istrainingProgramId, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, Guid? planDetailIds, int? planTypes, string planCompany, string hostUnitCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string remark, string teacherSource, int? PlanState, int? ImplementState, string[] ActualTime, string LastAuditTime, string planTime)
        {
            // Extends the period query with conditions on the plan detail (remark, teacher source,
            // plan time) and a lower bound on the program's UpdateTime parsed from LastAuditTime.
            // Periods are always limited to DelSign 0.
            var q = PlanPeriods(istrainingProgramId, null, false, searchText, moudleCode, levelPlanId, yearInfo, planDetailIds, null, planTypes, 0, planCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, hostUnitCompany)
                .Like("d.Remark like @v", remark).Like("d.TeacherSourceA like @v", teacherSource).Like("d.PlanTime like @v", planTime).And("p.UpdateTime >= @v", string.IsNullOrEmpty(LastAuditTime) ? (object)null : DateTime.Parse(LastAuditTime), SqlDbType.DateTime);
            // Because of the left join, "no program" shows up as a NULL TrainingProgramId here,
            // before the isnull default appears in the output.
            if (PlanState == 1) q.Sql.Append(" and p.TrainingProgramId is not null ");
            else if (PlanState == 0) q.Sql.Append(" and p.TrainingProgramId is null ");
            // ImplementState 1 keeps programs whose AuditState is 0, and 0 keeps every other case,
            // including periods with no program at all.
            if (ImplementState == 1) q.Sql.Append(" and p.AuditState = 0 ");
            else if (ImplementState == 0) q.Sql.Append(" and (p.AuditState is null or p.AuditState <> 0) ");
            // The time range is used only when exactly two bounds are given; either bound may be
            // empty, and then only the other side applies.
            if (ActualTime != null && ActualTime.Length == 2)
                q.And("p.BeginTime >= @v", string.IsNullOrEmpty(ActualTime[0]) ? (object)null : DateTime.Parse(ActualTime[0]), SqlDbType.DateTime).And("p.BeginTime <= @v", string.IsNullOrEmpty(ActualTime[1]) ? (object)null : DateTime.Parse(ActualTime[1]), SqlDbType.DateTime);
            return q;
        }

        /// <summary>
        /// Runs the shared overview query with paging, so Fit normalises its types.
        /// </summary>
        public DataTable GetOverviewProgramData(string customerToken, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, Guid? planDetailIds, bool istrainingProgramId, int? planTypes, string planCompany, string hostUnitCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string remark, string teacherSource, int? PlanState, int? ImplementState, string[] ActualTime, string LastAuditTime, string planTime, PageInfo pageInfo)
            => Overview(istrainingProgramId, moudleCode, levelPlanId, searchText, yearInfo, planDetailIds, planTypes, planCompany, hostUnitCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, remark, teacherSource, PlanState, ImplementState, ActualTime, LastAuditTime, planTime).Run(customerToken, pageInfo);

        /// <summary>实施总览：只列出已有方案的分期</summary>
        public DataTable GetImplementationOverview(string customerToken, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, Guid? planDetailIds, bool istrainingProgramId, int? planTypes, string planCompany, string hostUnitCompany, string FormType, string CourseName, string CoursewareType, string TrainType, string BusinessType, string remark, string teacherSource, int? PlanState, int? ImplementState, string[] ActualTime, string LastAuditTime, string planTime, PageInfo pageInfo)
        {
            // istrainingProgramId is forced to true here, so the program columns are always
            // included whatever the caller passes.
            var q = Overview(true, moudleCode, levelPlanId, searchText, yearInfo, planDetailIds, planTypes, planCompany, hostUnitCompany, FormType, CourseName, CoursewareType, TrainType, BusinessType, remark, teacherSource, PlanState, ImplementState, ActualTime, LastAuditTime, planTime);
            // Always keeps only periods with a program, so together with PlanState 0 both "is
            // null" and "is not null" apply and no row can match.
            q.Sql.Append(" and p.TrainingProgramId is not null ");
            return q.Run(customerToken, pageInfo);
        }

        /// <summary>
        /// Counts the rows returned without paging, so a period with more than one program or
        /// implementation is counted once for each joined row.
        /// </summary>
        public int GetPlanProjectNumber(string customerToken, string moudleCode, Guid? levelPlanId, string searchText, int? yearInfo, int? planTypes, string planCompany, string hostUnitCompany, string CoursewareType, int? PlanState, int? ImplementState, string[] ActualTime, string planTime)
            => Overview(false, moudleCode, levelPlanId, searchText, yearInfo, null, planTypes, planCompany, hostUnitCompany, null, null, CoursewareType, null, null, null, null, PlanState, ImplementState, ActualTime, null, planTime).Run(customerToken, null).Rows.Count;

        /// <summary>计划明细下未删除的方案数</summary>
        public int GetProgramCount(string customerToken, Guid guid)
            => Convert.ToInt32(DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from tdTraMS_TrainingProgram where PlanDetailId = @id and DelSign = 0", new[] { TableAccess.P("id", SqlDbType.UniqueIdentifier, guid) }));

        /// <summary>计划明细下已实施（方案审核通过）的方案数</summary>
        public int GetImpCount(string customerToken, Guid guid)
            => Convert.ToInt32(DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from tdTraMS_TrainingProgram where PlanDetailId = @id and DelSign = 0 and AuditState = 0", new[] { TableAccess.P("id", SqlDbType.UniqueIdentifier, guid) }));

        /// <summary>学员（ApplyId）参加的方案</summary>
        public DataTable GetStudentProgram(string customerToken, Guid? TrainingProgramId, string ApplyId, string TrainingProgramName, Guid? ResolveDetailId, Guid? PlanDetailId, Guid? LevelPlanId, string MoudleCode, string ObjectAttributes, int? PlanType, Guid? CopyProgramId, int? AuditState, int? IsSignUp, DateTime? ApplyStartTme, DateTime? ApplyEndTime, int? IsApplyNum, int? ApplyNum, string CompanyRange, int? IsTrainingClass, Guid? TrainingClassId, string TrainingLocation, int? IsOnlineLocation, string Content, decimal? CountClassHour, decimal? Cost, string Remark, string PlanCompany, string Company, DateTime? BeginTime, DateTime? EndTime, int? YearInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string PlanTime)
            => new Query("select p.*, s.TrainingStudentId, s.StudentId, s.StudentName from tdTraMS_TrainingProgram p inner join tdTraMS_TrainingStudent s on s.TrainingProgramId = p.TrainingProgramId and s.DelSign = 0")
                .And("s.StudentId = @v", ApplyId, SqlDbType.NVarChar).And("p.TrainingProgramId = @v", TrainingProgramId, SqlDbType.UniqueIdentifier).Like("p.TrainingProgramName like @v", TrainingProgramName)
                .And("p.ResolveDetailId = @v", ResolveDetailId, SqlDbType.UniqueIdentifier).And("p.PlanDetailId = @v", PlanDetailId, SqlDbType.UniqueIdentifier).And("p.LevelPlanId = @v", LevelPlanId, SqlDbType.UniqueIdentifier)
                .And("p.MoudleCode = @v", MoudleCode, SqlDbType.VarChar).And("p.PlanType = @v", PlanType, SqlDbType.Int).And("p.AuditState = @v", AuditState, SqlDbType.Int).And("p.IsSignUp = @v", IsSignUp, SqlDbType.Int)
                .And("p.IsTrainingClass = @v", IsTrainingClass, SqlDbType.Int).And("p.PlanCompany = @v", PlanCompany, SqlDbType.VarChar).And("p.Company = @v", Company, SqlDbType.VarChar)
                .And("p.BeginTime >= @v", BeginTime, SqlDbType.DateTime).And("p.EndTime <= @v", EndTime, SqlDbType.DateTime).And("p.YearInfo = @v", YearInfo, SqlDbType.Int).And("p.DelSign = @v", DelSign, SqlDbType.Int)
                .Run(customerToken, null);
        #endregion
    }
}
