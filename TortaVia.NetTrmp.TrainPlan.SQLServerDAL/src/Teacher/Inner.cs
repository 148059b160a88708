/*
 * Reads and writes internal teacher records and builds teaching statistics from implementation
 * courses on SQL Server. The record methods either bind every column through GetModelPara or build
 * a WHERE 1=1 query through the Filter closure. Each statistics method first builds a
 * CourseCondition: CourseFilter appends the base filters to courseSql, and NewFilter can add
 * filters on the teacher record. ByTeacher, ByTime, Grouped or Details then wrap that query as a
 * derived table, aggregate it, page it through Query and retype its columns through Fit.
 * TeacherHours starts from the teacher records instead and sums each teacher's course hours for
 * that record's year.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Teacher;
using InnerModel = TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Teacher
{
    /// <summary>
    /// 数据访问类:内部教师 [tdTraMS_Teacher_Inner]，以及按实施课程（tdTraMS_TrainImpCourse）统计的师资授课数据
    /// </summary>
    public class Inner : IInner
    {
        #region SQL
        /// <summary>
        /// Columns and values are listed in the same order and bound by name from GetModelPara. A
        /// new column has to be added here, in updatesql and in GetModelPara together.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Teacher_Inner]([InTeacherId],[LevelTypeId],[Username],[Sex],[School],[Degree],[Major],[JobTitle],[Job],[StatusGrade],[TeachDirection],[Phone],[IsEmploy],[Company],[CompanyName],[YearInfo],[MonthInfo],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]) values (@InTeacherId,@LevelTypeId,@Username,@Sex,@School,@Degree,@Major,@JobTitle,@Job,@StatusGrade,@TeachDirection,@Phone,@IsEmploy,@Company,@CompanyName,@YearInfo,@MonthInfo,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
        /// <summary>
        /// Every column except the key is overwritten, Creator and AddTime included, so the model
        /// must carry the stored values of fields it does not mean to change.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Teacher_Inner] set [LevelTypeId]=@LevelTypeId,[Username]=@Username,[Sex]=@Sex,[School]=@School,[Degree]=@Degree,[Major]=@Major,[JobTitle]=@JobTitle,[Job]=@Job,[StatusGrade]=@StatusGrade,[TeachDirection]=@TeachDirection,[Phone]=@Phone,[IsEmploy]=@IsEmploy,[Company]=@Company,[CompanyName]=@CompanyName,[YearInfo]=@YearInfo,[MonthInfo]=@MonthInfo,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData WHERE [InTeacherId]=@InTeacherId";

        /// <summary>
        /// One row per course of a not deleted implementation, with the host unit, the hours, the
        /// fee (hours × cost per hour) and, for internal teachers (TeacherType 0), the teacher's
        /// record of that year and its level.
        /// </summary>
        private const string courseSql = @"select imp.[ImpId],imp.[PlanDetailId],imp.[TrainingClassName] as ClassName,imp.[CompanyId] as HostUnitID,imp.[CreateTime],imp.[AuditState],
course.[TeacherId],course.[TeacherName],course.[TeacherType],course.[CourseName],course.[BeginTime],course.[EndTime],course.[CountClassHour],course.[CountClassHour]*course.[Cost] as Cost,
course.[EvaluationScore],course.[TeacherLevelId],course.[TeacherTypeId],inn.[InTeacherId],inn.[IsEmploy],inn.[StatusGrade],inn.[JobTitle],inn.[Job],lt.[ClassHourStandard]
from [tdTraMS_TrainImpCourse] course
inner join [tdTraMS_TrainImplement] imp on imp.[ImpId]=course.[TrainImpId] and imp.[DeleteSign]=0
left join [tdTraMS_Teacher_Inner] inn on course.[TeacherType]=0 and inn.[Username]=course.[TeacherId] and inn.[YearInfo]=year(imp.[CreateTime]) and inn.[DelSign]=0
left join [tdTraMS_Teacher_LevelType] lt on lt.[LevelTypeId]=inn.[LevelTypeId]
where course.[DelSign]=0 ";
        #endregion

        /// <summary>
        /// Builds the full parameter set used by both insertsql and updatesql. A new array is built
        /// on each call, so no SqlParameter is shared between two commands.
        /// </summary>
        public static SqlParameter[] GetModelPara(InnerModel model)
        {
            // Maps a null reference to DBNull so the column receives SQL NULL instead of the
            // parameter being left without a value. Fields passed without N, such as YearInfo or
            // AddTime, are bound as they are.
            object N(object v) => v ?? DBNull.Value;
            return new SqlParameter[]
            {
                new SqlParameter("@InTeacherId", SqlDbType.UniqueIdentifier){ SqlValue=model.InTeacherId},
                new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier){ SqlValue=model.LevelTypeId},
                new SqlParameter("@Username", SqlDbType.VarChar){ SqlValue=N(model.Username)},
                new SqlParameter("@Sex", SqlDbType.NVarChar){ SqlValue=N(model.Sex)},
                new SqlParameter("@School", SqlDbType.NVarChar){ SqlValue=N(model.School)},
                new SqlParameter("@Degree", SqlDbType.UniqueIdentifier){ SqlValue=N(model.Degree)},
                new SqlParameter("@Major", SqlDbType.NVarChar){ SqlValue=N(model.Major)},
                new SqlParameter("@JobTitle", SqlDbType.NVarChar){ SqlValue=N(model.JobTitle)},
                new SqlParameter("@Job", SqlDbType.NVarChar){ SqlValue=N(model.Job)},
                new SqlParameter("@StatusGrade", SqlDbType.NVarChar){ SqlValue=N(model.StatusGrade)},
                new SqlParameter("@TeachDirection", SqlDbType.NVarChar){ SqlValue=N(model.TeachDirection)},
                new SqlParameter("@Phone", SqlDbType.VarChar){ SqlValue=N(model.Phone)},
                new SqlParameter("@IsEmploy", SqlDbType.Int){ SqlValue=N(model.IsEmploy)},
                new SqlParameter("@Company", SqlDbType.VarChar){ SqlValue=N(model.Company)},
                new SqlParameter("@CompanyName", SqlDbType.NVarChar){ SqlValue=N(model.CompanyName)},
                new SqlParameter("@YearInfo", SqlDbType.Int){ SqlValue=model.YearInfo},
                new SqlParameter("@MonthInfo", SqlDbType.Int){ SqlValue=model.MonthInfo},
                new SqlParameter("@Creator", SqlDbType.VarChar){ SqlValue=N(model.Creator)},
                new SqlParameter("@AddTime", SqlDbType.DateTime){ SqlValue=model.AddTime},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){ SqlValue=N(model.UpdatePerson)},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){ SqlValue=N(model.UpdateTime)},
                new SqlParameter("@DelSign", SqlDbType.Int){ SqlValue=model.DelSign},
                new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.ViewFormId},
                new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier){ SqlValue=model.EditFormId},
                new SqlParameter("@ExtendData", SqlDbType.Xml){ SqlValue=N(model.ExtendData)},
            };
        }

        #region 增删改查
        /// <summary>
        /// count(1) on the key column, with the helper's Exists deciding on the count. DelSign is
        /// not checked, so rows flagged as deleted still count as existing.
        /// </summary>
        public bool Exists(string customerToken, Guid InTeacherId)
        {
            var sql = "select count(1) from [tdTraMS_Teacher_Inner] where [InTeacherId]=@InTeacherId";
            return DBConnection.GetSqlHelper(customerToken).Exists(sql, new[] { new SqlParameter("@InTeacherId", SqlDbType.UniqueIdentifier) { SqlValue = InTeacherId } });
        }

        /// <summary>
        /// True when at least one row was inserted. A duplicate InTeacherId or a missing non-null
        /// value comes back as a SqlException, not as false.
        /// </summary>
        public bool Add(string customerToken, InnerModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// False when no row has the model's InTeacherId. Nothing is inserted in that case.
        /// </summary>
        public bool Update(string customerToken, InnerModel model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// This is a physical delete; DelSign is neither consulted nor set. False means no row
        /// matched.
        /// </summary>
        public bool Delete(string customerToken, Guid InTeacherId)
        {
            var sql = "DELETE FROM [tdTraMS_Teacher_Inner] WHERE [InTeacherId]=@InTeacherId";
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new[] { new SqlParameter("@InTeacherId", SqlDbType.UniqueIdentifier) { SqlValue = InTeacherId } }) > 0;
        }

        /// <summary>
        /// Each argument that is not null adds one AND condition; passing only nulls returns every
        /// row, paged by pageInfo. Text columns use like with the caller's value as the pattern, so
        /// wildcards must be supplied by the caller, and without them the match is exact. An empty
        /// string is not null and still adds a filter.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? InTeacherId, Guid? LevelTypeId, string Username, string Sex, string School, Guid? Degree, string Major, string JobTitle, string Job, string StatusGrade, string TeachDirection, string Phone, int? IsEmploy, string Company, string CompanyName, int? YearInfo, int? MonthInfo, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : InnerModel, new()
        {
            // "1=1" lets every optional condition start with AND. For example, only YearInfo given
            // yields "WHERE 1=1 AND [YearInfo] = @YearInfo".
            var strSql = new StringBuilder("SELECT * FROM [tdTraMS_Teacher_Inner] WHERE 1=1 ");
            var pList = new List<SqlParameter>();
            // The returned closure appends to strSql and pList directly, so the calls below build
            // the query and its parameters in the same order.
            var filter = Filter(strSql, pList);
            filter("InTeacherId", SqlDbType.UniqueIdentifier, InTeacherId, false);
            filter("LevelTypeId", SqlDbType.UniqueIdentifier, LevelTypeId, false);
            filter("Username", SqlDbType.VarChar, Username, true);
            filter("Sex", SqlDbType.NVarChar, Sex, true);
            filter("School", SqlDbType.NVarChar, School, true);
            filter("Degree", SqlDbType.UniqueIdentifier, Degree, false);
            filter("Major", SqlDbType.NVarChar, Major, true);
            filter("JobTitle", SqlDbType.NVarChar, JobTitle, true);
            filter("Job", SqlDbType.NVarChar, Job, true);
            filter("StatusGrade", SqlDbType.NVarChar, StatusGrade, true);
            filter("TeachDirection", SqlDbType.NVarChar, TeachDirection, true);
            filter("Phone", SqlDbType.VarChar, Phone, true);
            filter("IsEmploy", SqlDbType.Int, IsEmploy, false);
            filter("Company", SqlDbType.VarChar, Company, true);
            filter("CompanyName", SqlDbType.NVarChar, CompanyName, true);
            filter("YearInfo", SqlDbType.Int, YearInfo, false);
            filter("MonthInfo", SqlDbType.Int, MonthInfo, false);
            filter("Creator", SqlDbType.VarChar, Creator, true);
            filter("AddTime", SqlDbType.DateTime, AddTime, false);
            filter("UpdatePerson", SqlDbType.VarChar, UpdatePerson, true);
            filter("UpdateTime", SqlDbType.DateTime, UpdateTime, false);
            filter("DelSign", SqlDbType.Int, DelSign, false);
            filter("ViewFormId", SqlDbType.UniqueIdentifier, ViewFormId, false);
            filter("EditFormId", SqlDbType.UniqueIdentifier, EditFormId, false);
            // ExtendData is xml, which like does not take: it is matched as text.
            if (ExtendData != null) { strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) like @ExtendData "); pList.Add(new SqlParameter("@ExtendData", SqlDbType.NVarChar) { SqlValue = ExtendData }); }
            // Query pages the text and runs it, and the model's DataTableToList maps the rows to
            // T, which needs a parameterless constructor.
            return InnerModel.DataTableToList<T>(Query(customerToken, strSql, pList, pageInfo));
        }

        public List<T> SearchInnerList<T>(string customerToken, Guid? InTeacherId, Guid? LevelTypeId, int? IsEmploy, string Company, int? YearInfo, int? DelSign, PageInfo pageInfo) where T : InnerModel, new()
        {
            // Only the id, level, employment, company, year and delete flag are passed on; every
            // other filter is null and adds no condition. Company still goes through like.
            return Search<T>(customerToken, InTeacherId, LevelTypeId, null, null, null, null, null, null, null, null, null, null, IsEmploy, Company, null, YearInfo, null, null, null, null, null, DelSign, null, null, null, pageInfo);
        }
        #endregion

        #region 师资统计
        /// <summary>
        /// Course rows grouped per teacher (id, name, type), with the number of course rows as
        /// TeachNum plus the summed hours and fees.
        /// </summary>
        public DataTable GetTeacherClassHour(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => ByTeacher(customerToken, CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), pageInfo);

        /// <summary>
        /// Produces the same per-teacher grouping as GetTeacherClassHour from the same filters.
        /// </summary>
        public DataTable GetTeacherName(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => ByTeacher(customerToken, CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), pageInfo);

        /// <summary>
        /// Distinct teachers per TeacherType. A teacher who appears in many courses counts once
        /// within a type.
        /// </summary>
        public DataTable GetTeacherNumber(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => Grouped(customerToken, CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), "TeacherType", "count(distinct TeacherId) as TeacherNum", pageInfo);

        /// <summary>
        /// Average evaluation per teacher and course. avg ignores null scores, and a group whose
        /// scores are all null gets 0 through isnull.
        /// </summary>
        public DataTable GetCourseSatisfaction(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => Grouped(customerToken, CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), "TeacherId,TeacherName,CourseName", "isnull(avg(EvaluationScore),0) as Satisfaction", pageInfo);

        /// <summary>
        /// Hours and fees per year, month or day of the implementation's creation time, depending
        /// on statisticsType.
        /// </summary>
        public DataTable GetTeacherDataTime(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => ByTime(customerToken, CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), statisticsType, pageInfo);

        /// <summary>
        /// Hours and fees per host unit, with no extra columns.
        /// </summary>
        public DataTable GetTeacherCompany(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => Grouped(customerToken, CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), "HostUnitID", null, pageInfo);

        /// <summary>
        /// Year and audit state are passed as null, so only teacher type, host unit, the time range
        /// and the clicked node narrow the detail rows.
        /// </summary>
        public DataTable GetTeacherDetails(string customerToken, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, string incomingType, string incomingValue, PageInfo pageInfo)
            => Details(customerToken, CourseFilter(null, teacherType, companyId, beginTime, endTime, null, incomingType, incomingValue), pageInfo);

        /// <summary>
        /// All internal teacher records matching the filters, with their level and the hours they
        /// taught in their own year.
        /// </summary>
        public DataTable GetTeacherDetaAll(string customerToken, string srchText, string companyId, int? year, Guid? teacherType, Guid? teacherRank, int? hireType, bool? State, PageInfo pageInfo)
            => TeacherHours(customerToken, srchText, companyId, year, teacherType, teacherRank, hireType, State, false, pageInfo);

        /// <summary>
        /// Same as GetTeacherDetaAll but keeps only records whose summed hours are 0.
        /// </summary>
        public DataTable GetTeacherDetaNOGenerateAll(string customerToken, string srchText, string companyId, int? year, Guid? teacherType, Guid? teacherRank, int? hireType, bool? State, PageInfo pageInfo)
            => TeacherHours(customerToken, srchText, companyId, year, teacherType, teacherRank, hireType, State, true, pageInfo);

        /// <summary>
        /// Per-teacher grouping like GetTeacherClassHour, narrowed further by NewFilter.
        /// </summary>
        public DataTable GetTeacherNewClassHour(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo)
            => ByTeacher(customerToken, NewFilter(CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType), pageInfo);

        /// <summary>
        /// Teacher type is forced to 0 here whatever teacherType holds, because the class-hour
        /// standard exists only on internal teacher records.
        /// </summary>
        public DataTable GetTClassHourComplianceRateNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo)
        {
            // Internal teachers only: hours against the class-hour standard of their level.
            var f = NewFilter(CourseFilter(yearInfo, 0, companyId, beginTime, endTime, auditState), selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType);
            // max() takes the standard out of the group, since all of a teacher's rows join the
            // same level record for a given year. For example, 30 hours against a standard of 40
            // gives 30*1.0/40 = 0.75. A missing or zero standard gives a rate of 0 instead of a
            // division by zero.
            return Grouped(customerToken, f, "TeacherId,TeacherName", "isnull(max(ClassHourStandard),0) as ClassHourStandard,case when max(ClassHourStandard)>0 then sum(CountClassHour)*1.0/max(ClassHourStandard) else 0 end as ComplianceRate", pageInfo);
        }

        /// <summary>
        /// Delegates unchanged; the new filters play no part in this count.
        /// </summary>
        public DataTable GetTeacherNewNumber(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => GetTeacherNumber(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);

        /// <summary>
        /// Delegates unchanged, like GetTeacherNewNumber.
        /// </summary>
        public DataTable GetCourseSatisfactionNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, PageInfo pageInfo)
            => GetCourseSatisfaction(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, pageInfo);

        /// <summary>
        /// The time series of GetTeacherDataTime with the NewFilter conditions added.
        /// </summary>
        public DataTable GetTeacherDataTimeNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo)
            => ByTime(customerToken, NewFilter(CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType), statisticsType, pageInfo);

        /// <summary>
        /// Hours and fees per host unit with the NewFilter conditions added.
        /// </summary>
        public DataTable GetTeacherCompanyNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo)
            => Grouped(customerToken, NewFilter(CourseFilter(yearInfo, teacherType, companyId, beginTime, endTime, auditState), selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType), "HostUnitID", null, pageInfo);

        /// <summary>
        /// Delegates to GetTeacherNewClassHour with every argument passed through.
        /// </summary>
        public DataTable GetTeacherNameNew(string customerToken, int? yearInfo, string statisticsType, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo)
            => GetTeacherNewClassHour(customerToken, yearInfo, statisticsType, teacherType, companyId, beginTime, endTime, auditState, selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType, pageInfo);

        /// <summary>
        /// Detail rows of the clicked node with the NewFilter conditions added; year and audit
        /// state are not applied.
        /// </summary>
        public DataTable GetTeacherDetailsNew(string customerToken, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, string incomingType, string incomingValue, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType, PageInfo pageInfo)
            => Details(customerToken, NewFilter(CourseFilter(null, teacherType, companyId, beginTime, endTime, null, incomingType, incomingValue), selectedLevelId, IsSearchOldTeacher, ThreeMembers, PersonnelLevel, job, teacherTypeId, employmentType), pageInfo);

        /// <summary>
        /// Every non-deleted record of one user name, one row per year, newest year first. A null
        /// user name is sent as SQL NULL, and because = NULL matches nothing, that returns an empty
        /// table.
        /// </summary>
        public DataTable GetWorkTeacher(string customerToken, string userName)
        {
            var sql = "select * from [tdTraMS_Teacher_Inner] where [Username]=@Username and [DelSign]=0 order by [YearInfo] desc";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, new[] { new SqlParameter("@Username", SqlDbType.VarChar) { SqlValue = (object)userName ?? DBNull.Value } });
        }
        #endregion

        #region 统计用的筛选与分组
        /// <summary>筛选条件：courseSql 之后追加的 and 子句与其参数</summary>
        private class CourseCondition
        {
            /// <summary>
            /// Starts from courseSql, whose WHERE already holds course.[DelSign]=0, so each
            /// appended condition begins with " and ".
            /// </summary>
            public StringBuilder Sql = new StringBuilder(courseSql);
            /// <summary>
            /// Collects the parameters in the order the conditions are appended. Each condition
            /// uses its own name, so two filters on the same column, such as companyId and a
            /// company node, can both be present.
            /// </summary>
            public List<SqlParameter> Parameters = new List<SqlParameter>();
            /// <summary>
            /// Appends the condition and its parameter as a pair, so the SQL text and the parameter
            /// list cannot drift apart.
            /// </summary>
            public void Add(string condition, string name, SqlDbType type, object value)
            {
                // Null means "no filter". Callers turn blank strings, or values outside the
                // accepted range, into null before calling.
                if (value == null) return;
                Sql.Append(" and ").Append(condition).Append(' ');
                Parameters.Add(new SqlParameter(name, type) { SqlValue = value });
            }
        }

        /// <summary>
        /// Year of the implementation, teacher type (0 internal, 1 external, any other value both), host unit, creation
        /// time range and audit state; incomingType names the tree node the details are for
        /// (company, teacher or time, the latter matched against the start of yyyy-MM-dd).
        /// </summary>
        private static CourseCondition CourseFilter(int? yearInfo, int? teacherType, string companyId, DateTime? beginTime, DateTime? endTime, int? auditState, string incomingType = null, string incomingValue = null)
        {
            // Each Add below skips a null argument, so a call with all nulls keeps every
            // non-deleted course of a non-deleted implementation.
            var c = new CourseCondition();
            // The year comes from the implementation's creation time, the same year the left join
            // uses to pick the teacher record.
            c.Add("year(imp.[CreateTime])=@yearInfo", "@yearInfo", SqlDbType.Int, yearInfo);
            // Only 0 and 1 become a filter. For example, 2 or null turns into null and returns
            // both internal and external teachers.
            c.Add("course.[TeacherType]=@teacherType", "@teacherType", SqlDbType.Int, teacherType == 0 || teacherType == 1 ? teacherType : null);
            // A blank or whitespace company id is treated as no filter rather than as a match on
            // empty text.
            c.Add("imp.[CompanyId]=@companyId", "@companyId", SqlDbType.VarChar, string.IsNullOrWhiteSpace(companyId) ? null : companyId);
            // Both ends of the range are inclusive and apply independently, so giving only
            // beginTime leaves the range open at the end.
            c.Add("imp.[CreateTime]>=@beginTime", "@beginTime", SqlDbType.DateTime, beginTime);
            c.Add("imp.[CreateTime]<=@endTime", "@endTime", SqlDbType.DateTime, endTime);
            c.Add("imp.[AuditState]=@auditState", "@auditState", SqlDbType.Int, auditState);
            // A blank incomingValue adds no node filter, whatever incomingType says.
            if (!string.IsNullOrWhiteSpace(incomingValue))
            {
                // The type is compared in lower case, so "Company" and "company" behave alike. An
                // unknown type adds nothing.
                switch ((incomingType ?? string.Empty).ToLowerInvariant())
                {
                    case "company": c.Add("imp.[CompanyId]=@incomingValue", "@incomingValue", SqlDbType.VarChar, incomingValue); break;
                    case "teacher": c.Add("course.[TeacherId]=@incomingValue", "@incomingValue", SqlDbType.VarChar, incomingValue); break;
                    // Style 120 writes the date as yyyy-MM-dd, and a trailing % turns the value
                    // into a prefix match. A value of yyyy selects a whole year and yyyy-MM a
                    // whole month.
                    case "time": c.Add("convert(varchar(10),imp.[CreateTime],120) like @incomingValue", "@incomingValue", SqlDbType.VarChar, incomingValue + "%"); break;
                }
            }
            // Callers may pass the result to NewFilter, which keeps appending to the same builder.
            return c;
        }

        /// <summary>
        /// The filters of the new statistics: teacher level and type of the course, the teacher's
        /// status grade, title and job, employment type (-1 all). IsSearchOldTeacher picks the
        /// internal teachers that have no teacher record in the course's year (former teachers);
        /// otherwise those are left out.
        /// </summary>
        private static CourseCondition NewFilter(CourseCondition c, Guid? selectedLevelId, bool IsSearchOldTeacher, string ThreeMembers, string PersonnelLevel, string job, Guid? teacherTypeId, int employmentType)
        {
            // The level and type filters use the ids stored on the course row, so they also work
            // for external teachers.
            c.Add("course.[TeacherLevelId]=@selectedLevelId", "@selectedLevelId", SqlDbType.UniqueIdentifier, selectedLevelId);
            c.Add("course.[TeacherTypeId]=@teacherTypeId", "@teacherTypeId", SqlDbType.UniqueIdentifier, teacherTypeId);
            // The three filters on inn columns take the caller's pattern as given, with no %
            // added. Because external teachers and former teachers have null inn columns, any of
            // these filters drops them.
            c.Add("inn.[StatusGrade] like @ThreeMembers", "@ThreeMembers", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(ThreeMembers) ? null : ThreeMembers);
            c.Add("inn.[JobTitle] like @PersonnelLevel", "@PersonnelLevel", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(PersonnelLevel) ? null : PersonnelLevel);
            c.Add("inn.[Job] like @job", "@job", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(job) ? null : job);
            // -1 means all employment types. Any other value, 0 included, becomes an equality
            // filter on the teacher record.
            c.Add("inn.[IsEmploy]=@employmentType", "@employmentType", SqlDbType.Int, employmentType == -1 ? (object)null : employmentType);
            // Exactly one of the two branches is always appended. When true, only internal course
            // rows with no teacher record in that year remain; combined with teacherType 1 from
            // CourseFilter, nothing can match. When false, those rows are excluded and external
            // teachers stay.
            c.Sql.Append(IsSearchOldTeacher ? " and course.[TeacherType]=0 and inn.[InTeacherId] is null " : " and not (course.[TeacherType]=0 and inn.[InTeacherId] is null) ");
            return c;
        }

        /// <summary>
        /// Teacher type is part of the key, so one id that appears as both internal and external
        /// gives two rows.
        /// </summary>
        private static DataTable ByTeacher(string customerToken, CourseCondition c, PageInfo pageInfo)
            => Grouped(customerToken, c, "TeacherId,TeacherName,TeacherType", "count(1) as TeachNum", pageInfo);

        /// <summary>
        /// statisticsType is compared case-insensitively. Any value other than year or month, null
        /// included, groups by day.
        /// </summary>
        private static DataTable ByTime(string customerToken, CourseCondition c, string statisticsType, PageInfo pageInfo)
        {
            // year → yyyy, month → yyyy-MM, otherwise the day yyyy-MM-dd.
            int length = string.Equals(statisticsType, "year", StringComparison.OrdinalIgnoreCase) ? 4 : string.Equals(statisticsType, "month", StringComparison.OrdinalIgnoreCase) ? 7 : 10;
            // Truncating the style-120 text to the chosen length gives the group key. For example,
            // length 7 keeps the year and month, so all days of a month fall into one row. The
            // ordering is on the text key, which sorts chronologically because the format is
            // fixed-width.
            var sql = new StringBuilder($"select convert(varchar({length}),CreateTime,120) as CreateTime,isnull(sum(CountClassHour),0) as CountClassHour,isnull(sum(Cost),0) as Cost from ({c.Sql}) t group by convert(varchar({length}),CreateTime,120) order by CreateTime");
            return Fit(Query(customerToken, sql, c.Parameters, pageInfo));
        }

        /// <summary>Hours and fees summed per <paramref name="groupBy"/>, plus <paramref name="more"/> columns.</summary>
        private static DataTable Grouped(string customerToken, CourseCondition c, string groupBy, string more, PageInfo pageInfo)
        {
            // groupBy is used for the select list, the grouping and the ordering, so it must name
            // columns of the derived table t. A null more adds no extra columns, as
            // GetTeacherCompany uses it.
            var sql = new StringBuilder($"select {groupBy},isnull(sum(CountClassHour),0) as CountClassHour,isnull(sum(Cost),0) as Cost{(more == null ? "" : "," + more)} from ({c.Sql}) t group by {groupBy} order by {groupBy}");
            return Fit(Query(customerToken, sql, c.Parameters, pageInfo));
        }

        private static DataTable Details(string customerToken, CourseCondition c, PageInfo pageInfo)
        {
            // Rows come out in the order of implementation creation, then course start.
            var sql = new StringBuilder($"select * from ({c.Sql}) t order by CreateTime,BeginTime");
            return Fit(Query(customerToken, sql, c.Parameters, pageInfo));
        }

        /// <summary>
        /// Internal teachers with their level and the hours taught in their year; onlyWithoutCourse
        /// keeps those that taught nothing. State true keeps only not deleted teachers.
        /// </summary>
        private static DataTable TeacherHours(string customerToken, string srchText, string companyId, int? year, Guid? teacherType, Guid? teacherRank, int? hireType, bool? State, bool onlyWithoutCourse, PageInfo pageInfo)
        {
            // The correlated subquery sums a teacher's internal course hours only in the year of
            // that teacher record. isnull turns "no courses" into 0, which the onlyWithoutCourse
            // filter relies on. The whole query is wrapped as t so that its computed columns can
            // be filtered.
            var sql = new StringBuilder(@"select * from (select inn.*,lt.[LevelTypeName],lt.[TypeId],isnull(lt.[ClassHourStandard],0) as ClassHourStandard,
isnull((select sum(course.[CountClassHour]) from [tdTraMS_TrainImpCourse] course inner join [tdTraMS_TrainImplement] imp on imp.[ImpId]=course.[TrainImpId] and imp.[DeleteSign]=0
 where course.[DelSign]=0 and course.[TeacherType]=0 and course.[TeacherId]=inn.[Username] and year(imp.[CreateTime])=inn.[YearInfo]),0) as CountClassHour
from [tdTraMS_Teacher_Inner] inn left join [tdTraMS_Teacher_LevelType] lt on lt.[LevelTypeId]=inn.[LevelTypeId]) t where 1=1 ");
            var pList = new List<SqlParameter>();
            // Works the same way as CourseCondition.Add, but on this method's own builder and
            // list.
            void Add(string condition, string name, SqlDbType type, object value)
            {
                if (value == null) return;
                sql.Append(" and ").Append(condition).Append(' ');
                pList.Add(new SqlParameter(name, type) { SqlValue = value });
            }
            // The search text is trimmed and wrapped in %, so it matches anywhere in the user name
            // or the company name. A single parameter serves both sides of the or.
            Add("([Username] like @srchText or [CompanyName] like @srchText)", "@srchText", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(srchText) ? null : "%" + srchText.Trim() + "%");
            Add("[Company]=@companyId", "@companyId", SqlDbType.VarChar, string.IsNullOrWhiteSpace(companyId) ? null : companyId);
            // Filters on the teacher record's own year, not on implementation dates.
            Add("[YearInfo]=@year", "@year", SqlDbType.Int, year);
            Add("[TypeId]=@teacherType", "@teacherType", SqlDbType.UniqueIdentifier, teacherType);
            Add("[LevelTypeId]=@teacherRank", "@teacherRank", SqlDbType.UniqueIdentifier, teacherRank);
            Add("[IsEmploy]=@hireType", "@hireType", SqlDbType.Int, hireType);
            // Only true filters out deleted records; false and null both keep them.
            if (State == true) sql.Append(" and [DelSign]=0 ");
            // Combined with a year filter, this lists the teachers who had a record that year but
            // taught no internal course in it.
            if (onlyWithoutCourse) sql.Append(" and [CountClassHour]=0 ");
            // Sorting by user name keeps the page boundaries stable for DoPageInfo.
            sql.Append(" order by [Username]");
            return Fit(Query(customerToken, sql, pList, pageInfo));
        }

        private static DataTable Query(string customerToken, StringBuilder sql, List<SqlParameter> pList, PageInfo pageInfo)
        {
            // The same array goes both to DoPageInfo, which builds the page query from the text,
            // and to the execution, so the parameter names in the text must match it.
            var parameters = pList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            return helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, sql, parameters, pageInfo), parameters);
        }

        /// <summary>
        /// Result columns that Fit retypes, looked up by name without regard to case. A column not
        /// listed here keeps the type the reader produced.
        /// </summary>
        private static readonly Dictionary<string, Type> columnTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "CountClassHour", typeof(decimal) }, { "Cost", typeof(decimal) }, { "Satisfaction", typeof(decimal) },
            { "ClassHourStandard", typeof(decimal) }, { "ComplianceRate", typeof(decimal) },
            { "TeachNum", typeof(int) }, { "TeacherNum", typeof(int) }, { "TeacherType", typeof(int) },
        };

        /// <summary>
        /// Gives the computed columns the types readers expect (sums as decimal, counts as int);
        /// a column already of that type is left as it is.
        /// </summary>
        private static DataTable Fit(DataTable dt)
        {
            // Columns whose type already matches are skipped. If none needs a change, the original
            // table is returned with no copy.
            var retype = new List<DataColumn>();
            foreach (DataColumn col in dt.Columns)
                if (columnTypes.TryGetValue(col.ColumnName, out Type type) && col.DataType != type) retype.Add(col);
            if (retype.Count == 0) return dt;
            // A column's DataType cannot be changed once the table holds rows, so the retyping is
            // done on an empty clone that the rows are then copied into.
            var fitted = dt.Clone();
            foreach (var col in retype) fitted.Columns[col.ColumnName].DataType = columnTypes[col.ColumnName];
            foreach (DataRow row in dt.Rows)
            {
                var values = row.ItemArray;
                foreach (var col in retype)
                {
                    int i = col.Ordinal;
                    // SQL NULL stays DBNull. Any other value is converted with the invariant
                    // culture, so a double sum of 1.5 becomes decimal 1.5 whatever the thread
                    // culture is.
                    if (values[i] != DBNull.Value) values[i] = Convert.ChangeType(values[i], columnTypes[col.ColumnName], CultureInfo.InvariantCulture);
                }
                // ItemArray returns a copy, so changing values leaves the source row untouched.
                fitted.Rows.Add(values);
            }
            return fitted;
        }

        /// <summary>
        /// The column name doubles as the parameter name, so each column can be filtered at most
        /// once per query.
        /// </summary>
        private static Action<string, SqlDbType, object, bool> Filter(StringBuilder strSql, List<SqlParameter> pList)
        {
            // A null argument adds no condition; text columns are matched with like.
            return (column, type, value, like) =>
            {
                if (value == null) return;
                // For example, ("Phone", VarChar, "138%", true) appends " AND [Phone] like @Phone
                // " and binds @Phone to "138%".
                strSql.Append($" AND [{column}] {(like ? "like" : "=")} @{column} ");
                pList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            };
        }
        #endregion
    }
}
