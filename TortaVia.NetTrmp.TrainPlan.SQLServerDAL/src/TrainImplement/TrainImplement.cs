/*
 * Reads and writes training implementation rows in tdTraMS_TrainImplement, and deletes or totals
 * them together with their child tables. Single-row add, update and filtered search go through
 * TableAccess, built over the columns array. The join queries, totals and multi-table operations
 * build SQL text and SqlParameter lists by hand. They run them through the helper that
 * DBConnection.GetSqlHelper returns for the customerToken. AddTran shares the static insertsql and
 * GetModelPara, queuing this table's insert with those of six child tables for
 * ExeMulitSqlWithTrans, and DeleteTran removes rows from the same six child tables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TrainImplementModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement;
using Imp = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
    /// <summary>
    /// 数据访问类：TrainImplement（培训实施，表 tdTraMS_TrainImplement，逻辑删除列为 DeleteSign）
    /// </summary>
    public class TrainImplement : ITrainImplement
    {
        private static readonly string[] columns = { "ImpId", "TrainProgramId", "ResolveDetailId", "PlanDetailId", "CompanyId", "LevelPlanId", "MoudleCode", "Cost", "CountClassHour", "ScorePercentage", "SatifyTableId", "AssessSwitch", "EvaluationId", "IsEvaluation", "BeginTime", "EndTime", "DeleteSign", "AuditState", "Creator", "CreateTime", "UpdateUser", "UpdateTime", "Address", "SatifyTableTime", "TrainingClassId", "TrainingClassName", "OfflineScore", "MarkCourseFees" };

        /// <summary>增加一条数据</summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainImplement](" + string.Join(",", columns.Select(c => "[" + c + "]")) + ") values (" + string.Join(",", columns.Select(c => "@" + c)) + ")";

        /// <summary>获得对应数据库参数</summary>
        public static SqlParameter[] GetModelPara(TrainImplementModel m)
        {
            // One parameter per column, named as in columns. The SqlDbType given here, not the
            // model property type, decides how each value is typed for the server.
            return new[]
            {
                TableAccess.P("ImpId", SqlDbType.UniqueIdentifier, m.ImpId),
                TableAccess.P("TrainProgramId", SqlDbType.UniqueIdentifier, m.TrainProgramId),
                TableAccess.P("ResolveDetailId", SqlDbType.UniqueIdentifier, m.ResolveDetailId),
                TableAccess.P("PlanDetailId", SqlDbType.UniqueIdentifier, m.PlanDetailId),
                TableAccess.P("CompanyId", SqlDbType.VarChar, m.CompanyId),
                TableAccess.P("LevelPlanId", SqlDbType.UniqueIdentifier, m.LevelPlanId),
                TableAccess.P("MoudleCode", SqlDbType.VarChar, m.MoudleCode),
                TableAccess.P("Cost", SqlDbType.Decimal, m.Cost),
                TableAccess.P("CountClassHour", SqlDbType.Decimal, m.CountClassHour),
                TableAccess.P("ScorePercentage", SqlDbType.Decimal, m.ScorePercentage),
                TableAccess.P("SatifyTableId", SqlDbType.UniqueIdentifier, m.SatifyTableId),
                TableAccess.P("AssessSwitch", SqlDbType.Int, m.AssessSwitch),
                TableAccess.P("EvaluationId", SqlDbType.UniqueIdentifier, m.EvaluationId),
                TableAccess.P("IsEvaluation", SqlDbType.Int, m.IsEvaluation),
                TableAccess.P("BeginTime", SqlDbType.DateTime, m.BeginTime),
                TableAccess.P("EndTime", SqlDbType.DateTime, m.EndTime),
                TableAccess.P("DeleteSign", SqlDbType.Int, m.DeleteSign),
                TableAccess.P("AuditState", SqlDbType.Int, m.AuditState),
                TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
                TableAccess.P("CreateTime", SqlDbType.DateTime, m.CreateTime),
                TableAccess.P("UpdateUser", SqlDbType.VarChar, m.UpdateUser),
                TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
                TableAccess.P("Address", SqlDbType.NVarChar, m.Address),
                TableAccess.P("SatifyTableTime", SqlDbType.DateTime, m.SatifyTableTime),
                TableAccess.P("TrainingClassId", SqlDbType.UniqueIdentifier, m.TrainingClassId),
                TableAccess.P("TrainingClassName", SqlDbType.NVarChar, m.TrainingClassName),
                TableAccess.P("OfflineScore", SqlDbType.Decimal, m.OfflineScore),
                TableAccess.P("MarkCourseFees", SqlDbType.Int, m.MarkCourseFees),
            };
        }

        /// <summary>
        /// Each call builds a fresh TableAccess over this table and column list; Add, Update and
        /// Search all start from it.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_TrainImplement", columns);

        public bool Add(string customerToken, TrainImplementModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, TrainImplementModel model) => Table().Update(customerToken, GetModelPara(model));

        /// <summary>
        /// Hard delete of the implementation row only. Rows in the course, exam, student, score,
        /// cost and evaluate tables that point at it through TrainImpId stay. DeleteTran removes
        /// those too, and DeleteTrainImplement only sets DeleteSign.
        /// </summary>
        public bool Delete(string customerToken, Guid ImpId)
        {
            return TableAccess.Execute(customerToken, "DELETE FROM [tdTraMS_TrainImplement] WHERE [ImpId]=@ImpId", TableAccess.P("ImpId", SqlDbType.UniqueIdentifier, ImpId));
        }

        public List<T> Search<T>(string customerToken, Guid? ImpId, Guid? TrainProgramId, Guid? PlanDetailId, decimal? Cost, decimal? CountClassHour, decimal? ScorePercentage, int? AssessSwitch, Guid? EvaluationId, int? IsEvaluation, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string CompanyID, DateTime? SatifyTableTime, Guid? TrainingClassId, string TrainingClassName, PageInfo pageInfo) where T : TrainImplementModel, new()
        {
            // Each argument is handed to TableAccess with its column and SqlDbType. Creator,
            // UpdateUser and TrainingClassName go through Like and the rest through Where; the
            // CompanyID argument maps to the CompanyId column. The DataTable, paged by pageInfo,
            // is mapped onto T by the model's DataTableToList.
            var dt = Table().Where("ImpId", ImpId, SqlDbType.UniqueIdentifier).Where("TrainProgramId", TrainProgramId, SqlDbType.UniqueIdentifier).Where("PlanDetailId", PlanDetailId, SqlDbType.UniqueIdentifier)
                .Where("Cost", Cost, SqlDbType.Decimal).Where("CountClassHour", CountClassHour, SqlDbType.Decimal).Where("ScorePercentage", ScorePercentage, SqlDbType.Decimal)
                .Where("AssessSwitch", AssessSwitch, SqlDbType.Int).Where("EvaluationId", EvaluationId, SqlDbType.UniqueIdentifier).Where("IsEvaluation", IsEvaluation, SqlDbType.Int)
                .Where("AuditState", AuditState, SqlDbType.Int).Where("DeleteSign", DeleteSign, SqlDbType.Int).Like("Creator", Creator).Where("CreateTime", CreateTime, SqlDbType.DateTime)
                .Like("UpdateUser", UpdateUser).Where("UpdateTime", UpdateTime, SqlDbType.DateTime).Where("CompanyId", CompanyID, SqlDbType.VarChar).Where("SatifyTableTime", SatifyTableTime, SqlDbType.DateTime)
                .Where("TrainingClassId", TrainingClassId, SqlDbType.UniqueIdentifier).Like("TrainingClassName", TrainingClassName).Query(customerToken, pageInfo);
            return TrainImplementModel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 当年（培训项目的 YearInfo）全部未删除的培训实施
        /// </summary>
        public List<TrainImplementModel> Search(string customerToken, int YearInfo)
        {
            // Inner join: an implementation whose TrainProgramId has no row in
            // tdTraMS_TrainingProgram is not returned. Only the implementation's own DeleteSign is
            // checked, not the program's DelSign.
            const string sql = "SELECT imp.* FROM [tdTraMS_TrainImplement] imp INNER JOIN [tdTraMS_TrainingProgram] program ON program.TrainingProgramId=imp.TrainProgramId WHERE imp.DeleteSign=0 AND program.YearInfo=@YearInfo";
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, new[] { TableAccess.P("YearInfo", SqlDbType.Int, YearInfo) });
            return TrainImplementModel.DataTableToList<TrainImplementModel>(dt);
        }

        /// <summary>
        /// 审核通过的培训项目及其培训实施（未填写实施时 ImpId 为空），项目的创建人作为班主任 ClassManagerId
        /// </summary>
        private static StringBuilder ProgramList(List<SqlParameter> paras, string applyId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes)
        {
            // The DeleteSign test sits in the LEFT JOIN's ON clause, so an approved, undeleted
            // program with no live implementation still yields one row with null imp columns; in
            // WHERE it would drop such programs. A program with two live implementations yields
            // two rows. The trailing space lets the appended AND conditions follow directly.
            var sb = new StringBuilder("SELECT program.TrainingProgramId,program.TrainingProgramName,program.PlanDetailId,program.ResolveDetailId,program.LevelPlanId,program.MoudleCode,program.PlanType,program.YearInfo,program.Company,program.BeginTime AS ProgramBeginTime,program.EndTime AS ProgramEndTime,program.Creator AS ClassManagerId,imp.ImpId,imp.AuditState,imp.CountClassHour,imp.Cost,imp.BeginTime,imp.EndTime,imp.TrainingClassName"
                + " FROM [tdTraMS_TrainingProgram] program LEFT JOIN [tdTraMS_TrainImplement] imp ON imp.TrainProgramId=program.TrainingProgramId AND imp.DeleteSign=0 WHERE program.DelSign=0 AND program.AuditState=1 ");
            // Appends a condition and its parameter only when the value is not null, keeping the
            // SQL text and paras in step. An empty string is not null, so an empty applyId still
            // adds the Creator condition, with an empty value.
            void Add(string cond, string name, SqlDbType type, object value)
            {
                if (value == null) return;
                sb.Append(cond);
                paras.Add(TableAccess.P(name, type, value));
            }
            Add(" AND program.Creator=@applyId ", "applyId", SqlDbType.VarChar, applyId);
            // Blank or whitespace text becomes null and adds no filter; otherwise it is wrapped
            // for a contains match, so safety becomes %safety%.
            Add(" AND program.TrainingProgramName LIKE @searchText ", "searchText", SqlDbType.NVarChar, string.IsNullOrWhiteSpace(searchText) ? null : "%" + searchText + "%");
            Add(" AND program.MoudleCode=@moudleCode ", "moudleCode", SqlDbType.VarChar, moudleCode);
            // A Guid? or int? without a value boxes to null and is skipped by the helper above.
            Add(" AND program.LevelPlanId=@levelPlanId ", "levelPlanId", SqlDbType.UniqueIdentifier, levelPlanId);
            Add(" AND program.YearInfo=@yearInfo ", "yearInfo", SqlDbType.Int, yearInfo);
            Add(" AND program.PlanType=@planTypes ", "planTypes", SqlDbType.Int, planTypes);
            return sb;
        }

        /// <summary>
        /// ProgramList fills paras as a side effect, and that same list must go to ExecuteDataTable
        /// with the SQL text.
        /// </summary>
        public DataTable GetList(string customerToken, string applyId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes)
        {
            var paras = new List<SqlParameter>();
            var sb = ProgramList(paras, applyId, searchText, moudleCode, levelPlanId, yearInfo, planTypes);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), paras);
        }

        /// <summary>
        /// 同 GetList，只取 TrainingNoticeData 中的培训项目
        /// </summary>
        public DataTable LANVIVOGetTrainingNoticeList(string customerToken, string applyId, string searchText, string moudleCode, Guid? levelPlanId, int? yearInfo, int? planTypes, List<Guid> TrainingNoticeData)
        {
            var paras = new List<SqlParameter>();
            var sb = ProgramList(paras, applyId, searchText, moudleCode, levelPlanId, yearInfo, planTypes);
            // A null list adds no extra filter. An empty list produces IN (NULL), which matches no
            // row, so the result is empty.
            if (TrainingNoticeData != null)
            {
                // One parameter per id, named by position: two ids give an IN list of notice0 and
                // notice1. Both Select calls use the same index, so names and parameters line up.
                var names = TrainingNoticeData.Select((id, i) => "@notice" + i).ToList();
                sb.Append(" AND program.TrainingProgramId IN (" + (names.Count == 0 ? "NULL" : string.Join(",", names)) + ") ");
                paras.AddRange(TrainingNoticeData.Select((id, i) => TableAccess.P("notice" + i, SqlDbType.UniqueIdentifier, id)));
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), paras);
        }

        public bool AddTran(string customerToken, TrainImplementModel implementInfo, List<Imp.TrainImpCourse> courseList, List<Imp.TrainImpExam> examList, List<Imp.TrainImpStudent> studentList, List<Imp.TrainingImpCost> costList, List<Imp.TrainingImpEvaluate> evaluateList, List<Imp.TrainImpExamScore> impExamScore)
        {
            // sqls and paras are parallel lists: entry i of paras holds the parameters for
            // statement i, with one statement per row to insert.
            var sqls = new List<string>();
            var paras = new List<IEnumerable<SqlParameter>>();
            // Skips a null list; otherwise queues the insert SQL and a fresh parameter array for
            // each element, in list order.
            void Add<TM>(IEnumerable<TM> list, string sql, Func<TM, SqlParameter[]> para)
            {
                if (list == null) return;
                foreach (var m in list) { sqls.Add(sql); paras.Add(para(m)); }
            }
            // Statements queue in this order: implementation, courses, exams, students, costs,
            // evaluations, exam scores. For example, one implementation, two courses and three
            // students give six statements. A null implementationInfo queues only the child rows.
            if (implementInfo != null) Add(new[] { implementInfo }, insertsql, GetModelPara);
            Add(courseList, TrainImpCourse.insertsql, TrainImpCourse.GetModelPara);
            Add(examList, TrainImpExam.insertsql, TrainImpExam.GetModelPara);
            Add(studentList, TrainImpStudent.insertsql, TrainImpStudent.GetModelPara);
            Add(costList, TrainingImpCost.insertsql, TrainingImpCost.GetModelPara);
            Add(evaluateList, TrainingImpEvaluate.insertsql, TrainingImpEvaluate.GetModelPara);
            Add(impExamScore, TrainImpExamScore.insertsql, TrainImpExamScore.GetModelPara);
            // All queued statements go to ExeMulitSqlWithTrans in one call, and its bool is
            // returned unchanged.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqls, paras);
        }

        /// <summary>
        /// 在一个事务中删除培训实施及其课程、考试、学员、成绩、费用、评估；
        /// isTrainingClass 为 true 时 impId 为培训班（TrainingClassId），删除该班的全部培训实施
        /// </summary>
        public bool DeleteTran(string customerToken, Guid impId, bool isTrainingClass)
        {
            // imps is the set of implementation ids whose child rows are removed. In class mode it
            // is a subquery over TrainImplement by TrainingClassId; otherwise it is just the given
            // id.
            string imps = isTrainingClass ? "(SELECT ImpId FROM [tdTraMS_TrainImplement] WHERE TrainingClassId=@id)" : "(@id)";
            // Child tables are cleared first, each matched on TrainImpId.
            var sqls = new[] { "tdTraMS_TrainImpCourse", "tdTraMS_TrainImpExam", "tdTraMS_TrainImpExamScore", "tdTraMS_TrainImpStudent", "tdTraMS_TrainingImpCost", "tdTraMS_TrainingImpEvaluate" }
                .Select(t => "DELETE FROM [" + t + "] WHERE TrainImpId IN " + imps).ToList();
            // The implementation rows go last because, in class mode, the child deletes read their
            // ids from this table through the subquery; deleting these first would leave child
            // rows behind. With isTrainingClass false there are seven statements: six matching
            // TrainImpId against @id, then one deleting by ImpId.
            sqls.Add("DELETE FROM [tdTraMS_TrainImplement] WHERE " + (isTrainingClass ? "TrainingClassId" : "ImpId") + "=@id");
            // Each statement gets its own new id parameter, since a SqlParameter can belong to
            // only one SqlParameterCollection at a time.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqls, sqls.Select(s => new[] { TableAccess.P("id", SqlDbType.UniqueIdentifier, impId) }));
        }

        /// <summary>按计划明细逻辑删除培训实施</summary>
        public bool DeleteTrainImplement(string customerToken, Guid PlanDetailId)
        {
            // Soft delete: sets DeleteSign=1 on every implementation of the plan detail, whatever
            // its audit state, and leaves the child tables untouched. Those rows then drop out of
            // the year search, ProgramList and the hour totals.
            return TableAccess.Execute(customerToken, "UPDATE [tdTraMS_TrainImplement] SET DeleteSign=1 WHERE PlanDetailId=@PlanDetailId", TableAccess.P("PlanDetailId", SqlDbType.UniqueIdentifier, PlanDetailId));
        }

        private static decimal Sum(string customerToken, string sql, Guid[] ids)
        {
            // A null or empty id array returns 0 without a query, so no IN list is ever built with
            // nothing in it.
            if (ids == null || ids.Length == 0) return 0;
            var paras = ids.Select((id, i) => TableAccess.P("id" + i, SqlDbType.UniqueIdentifier, id)).ToArray();
            // The parameter names, built from id0, id1 and so on, replace the {0} placeholder in
            // the caller's SQL, so each id is sent as a parameter. For three ids the list holds
            // three names.
            object v = DBConnection.GetSqlHelper(customerToken).ExecuteScalar(string.Format(sql, string.Join(",", paras.Select(p => p.ParameterName))), paras);
            // A null or DBNull scalar reads as 0; any other value is converted to decimal.
            return v == null || v == DBNull.Value ? 0 : Convert.ToDecimal(v);
        }

        /// <summary>计划明细下审核通过的培训实施课时合计</summary>
        public decimal GetSumClassHour(string customerToken, Guid[] PlanDetailId)
        {
            // Counts only undeleted implementations with AuditState 1. For example, approved
            // implementations of 8 and 4.5 hours under the given plan details total 12.5.
            return Sum(customerToken, "SELECT isnull(SUM(CountClassHour),0) FROM [tdTraMS_TrainImplement] WHERE DeleteSign=0 AND AuditState=1 AND PlanDetailId IN ({0})", PlanDetailId);
        }

        /// <summary>计划明细下培训项目的计划课时合计</summary>
        public decimal GetSumProgramClassHour(string customerToken, Guid[] PlanDetailId)
        {
            // Same totalling over tdTraMS_TrainingProgram, filtered only by DelSign, with no audit
            // condition.
            return Sum(customerToken, "SELECT isnull(SUM(CountClassHour),0) FROM [tdTraMS_TrainingProgram] WHERE DelSign=0 AND PlanDetailId IN ({0})", PlanDetailId);
        }

        /// <summary>
        /// 学员（ApplyId）参加的培训实施，带培训项目名称、年度与学员学时
        /// </summary>
        public DataTable GetStudentImplement(string customerToken, Guid? ImpId, Guid? TrainProgramId, string ApplyId, Guid? PlanDetailId, decimal? Cost, decimal? CountClassHour, decimal? ScorePercentage, int? AssessSwitch, Guid? EvaluationId, int? IsEvaluation, int? AuditState, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string CompanyId, DateTime? SatifyTableTime, Guid? TrainingClassId, string TrainingClassName, string PlanTime, int? YearInfo)
        {
            // The inner join to undeleted student rows returns one row per student per
            // implementation and drops implementations with no such student. The program is left
            // joined, so TrainingProgramName and YearInfo may be null. WHERE 1=1 lets every filter
            // below start with AND.
            var sb = new StringBuilder("SELECT imp.*,program.TrainingProgramName,program.YearInfo,student.StudentId,student.StudentName,student.CountClassHour AS StudentClassHour FROM [tdTraMS_TrainImplement] imp"
                + " INNER JOIN [tdTraMS_TrainImpStudent] student ON student.TrainImpId=imp.ImpId AND student.DelSign=0 LEFT JOIN [tdTraMS_TrainingProgram] program ON program.TrainingProgramId=imp.TrainProgramId WHERE 1=1 ");
            var paras = new List<SqlParameter>();
            // Adds "column op @name" and its parameter only for a non-null value; op defaults to
            // equality.
            void Add(string column, string name, SqlDbType type, object value, string op = "=")
            {
                if (value == null) return;
                sb.Append(" AND " + column + " " + op + " @" + name + " ");
                paras.Add(TableAccess.P(name, type, value));
            }
            Add("imp.ImpId", "ImpId", SqlDbType.UniqueIdentifier, ImpId);
            Add("imp.TrainProgramId", "TrainProgramId", SqlDbType.UniqueIdentifier, TrainProgramId);
            // ApplyId is matched against the student's StudentId, not against an implementation
            // column.
            Add("student.StudentId", "ApplyId", SqlDbType.VarChar, ApplyId);
            Add("imp.PlanDetailId", "PlanDetailId", SqlDbType.UniqueIdentifier, PlanDetailId);
            Add("imp.Cost", "Cost", SqlDbType.Decimal, Cost);
            Add("imp.CountClassHour", "CountClassHour", SqlDbType.Decimal, CountClassHour);
            Add("imp.ScorePercentage", "ScorePercentage", SqlDbType.Decimal, ScorePercentage);
            Add("imp.AssessSwitch", "AssessSwitch", SqlDbType.Int, AssessSwitch);
            Add("imp.EvaluationId", "EvaluationId", SqlDbType.UniqueIdentifier, EvaluationId);
            Add("imp.IsEvaluation", "IsEvaluation", SqlDbType.Int, IsEvaluation);
            Add("imp.AuditState", "AuditState", SqlDbType.Int, AuditState);
            Add("imp.DeleteSign", "DeleteSign", SqlDbType.Int, DeleteSign);
            // For the like filters the value is sent unchanged, with no % added, so text without
            // wildcards only matches the whole value.
            Add("imp.Creator", "Creator", SqlDbType.VarChar, Creator, "like");
            Add("imp.CreateTime", "CreateTime", SqlDbType.DateTime, CreateTime);
            Add("imp.UpdateUser", "UpdateUser", SqlDbType.VarChar, UpdateUser, "like");
            Add("imp.UpdateTime", "UpdateTime", SqlDbType.DateTime, UpdateTime);
            Add("imp.CompanyId", "CompanyId", SqlDbType.VarChar, CompanyId);
            Add("imp.SatifyTableTime", "SatifyTableTime", SqlDbType.DateTime, SatifyTableTime);
            Add("imp.TrainingClassId", "TrainingClassId", SqlDbType.UniqueIdentifier, TrainingClassId);
            Add("imp.TrainingClassName", "TrainingClassName", SqlDbType.NVarChar, TrainingClassName, "like");
            // The cast to object lets the conditional yield either null or a boxed DateTime. A
            // non-blank PlanTime is parsed with DateTime.Parse, which throws FormatException on
            // unreadable text, and keeps rows whose BeginTime is on or before it.
            Add("imp.BeginTime", "PlanTime", SqlDbType.DateTime, string.IsNullOrWhiteSpace(PlanTime) ? (object)null : DateTime.Parse(PlanTime), "<=");
            // This filter is on the left-joined program, so rows with no matching program are
            // dropped whenever YearInfo is given.
            Add("program.YearInfo", "YearInfo", SqlDbType.Int, YearInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sb.ToString(), paras);
        }
    }
}
