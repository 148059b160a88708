/*
 * Reads and writes the cost application table and builds the row sets behind cost summaries.
 * Exists, Add, Update and Delete pass the key or the parameter array from GetModelPara to a
 * TableAccess built for each call. Search builds a filtered SELECT from optional arguments and
 * pages it. Each summary method supplies a SELECT holding a {R} marker and one " WHERE " to the
 * private Query, which joins collection records, appends the time, user and record-state filters,
 * and runs the statement on the customer's SQL helper. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Cost;
using CostInfoModel = TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Cost
{
    /// <summary>
    /// 数据访问类：CostInfo（费用申请，表 tdTraMS_CostInfo），以及费用汇总的各数据源。
    /// 各汇总行的 RecordId 为领取记录（tdTraMS_CollectionRecord.PayeeId = 该行主键）的 Id；
    /// recordState：0 只取未领取，1 只取已领取，其它值（-1）不限。
    /// </summary>
    public class CostInfo : ICostInfo
    {
        /// <summary>
        /// Lists the same 22 columns, in the same order, that GetModelPara builds parameters for,
        /// so a new column belongs in both places.
        /// </summary>
        private static readonly string[] columns = { "ID", "ProjType", "Company", "CompanyName", "RegistTime", "Cost", "PeopleType", "ApplyUsername", "ApplyName", "Content", "AuditState", "Creator", "AddTime", "UpdateTime", "UpdatePerson", "DelSign", "Year", "ViewFormId", "EditFormId", "ExtendData", "ProjName", "ReceivePeople" };

        /// <summary>获得对应数据库参数</summary>
        public static SqlParameter[] GetModelPara(CostInfoModel m)
        {
            // Parameters are named with the bare column name, with no @, and Search passes names
            // to TableAccess.P the same way.
            return new[]
            {
                TableAccess.P("ID", SqlDbType.UniqueIdentifier, m.ID),
                TableAccess.P("ProjType", SqlDbType.NVarChar, m.ProjType),
                TableAccess.P("Company", SqlDbType.VarChar, m.Company),
                TableAccess.P("CompanyName", SqlDbType.NVarChar, m.CompanyName),
                TableAccess.P("RegistTime", SqlDbType.DateTime, m.RegistTime),
                TableAccess.P("Cost", SqlDbType.Decimal, m.Cost),
                TableAccess.P("PeopleType", SqlDbType.NVarChar, m.PeopleType),
                TableAccess.P("ApplyUsername", SqlDbType.VarChar, m.ApplyUsername),
                TableAccess.P("ApplyName", SqlDbType.NVarChar, m.ApplyName),
                TableAccess.P("Content", SqlDbType.NVarChar, m.Content),
                TableAccess.P("AuditState", SqlDbType.Int, m.AuditState),
                TableAccess.P("Creator", SqlDbType.VarChar, m.Creator),
                TableAccess.P("AddTime", SqlDbType.DateTime, m.AddTime),
                TableAccess.P("UpdateTime", SqlDbType.DateTime, m.UpdateTime),
                TableAccess.P("UpdatePerson", SqlDbType.VarChar, m.UpdatePerson),
                TableAccess.P("DelSign", SqlDbType.Int, m.DelSign),
                TableAccess.P("Year", SqlDbType.Int, m.Year),
                TableAccess.P("ViewFormId", SqlDbType.UniqueIdentifier, m.ViewFormId),
                TableAccess.P("EditFormId", SqlDbType.UniqueIdentifier, m.EditFormId),
                TableAccess.P("ExtendData", SqlDbType.NText, m.ExtendData),
                TableAccess.P("ProjName", SqlDbType.NVarChar, m.ProjName),
                TableAccess.P("ReceivePeople", SqlDbType.NVarChar, m.ReceivePeople),
            };
        }

        /// <summary>
        /// A new TableAccess is built on every call, so nothing is cached across requests or
        /// customer tokens.
        /// </summary>
        private static TableAccess Table() => new TableAccess("tdTraMS_CostInfo", columns);

        /// <summary>
        /// Every operation passes the customer token through, so it runs against the database that
        /// token selects; Add and Update send the full 22-parameter set.
        /// </summary>
        public bool Exists(string customerToken, Guid ID) => Table().Exists(customerToken, ID);
        public bool Add(string customerToken, CostInfoModel model) => Table().Insert(customerToken, GetModelPara(model));
        public bool Update(string customerToken, CostInfoModel model) => Table().Update(customerToken, GetModelPara(model));
        /// <summary>
        /// Delete hands only the key to the helper's SoftDelete and builds no SQL itself.
        /// </summary>
        public bool Delete(string customerToken, Guid ID) => Table().SoftDelete(customerToken, ID);

        /// <summary>
        /// IsSearchXxx 为 true 时该列参与条件（值为空时查 IS NULL）；文本列用 like（通配符由调用方给出）
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, string ProjType, string Company, string CompanyName, DateTime? RegistTime, bool IsSearchCost, decimal? Cost, bool IsSearchPeopleType, string PeopleType, bool IsSearchApplyUsername, string ApplyUsername, bool IsSearchApplyName, string ApplyName, bool IsSearchContent, string Content, bool IsSearchAuditState, int? AuditState, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, int? Year, string ProjName, string ReceivePeople, PageInfo pageInfo) where T : CostInfoModel, new()
        {
            // The WHERE 1=1 lets each filter below start with AND, whichever of them are present.
            var sql = new StringBuilder("SELECT * FROM [tdTraMS_CostInfo] WHERE 1=1 ");
            var paras = new List<SqlParameter>();
            // Skips null values, otherwise appends [column] op @column and a matching parameter. A
            // Guid?, int? or DateTime? with no value boxes to null, so it is skipped too, but an
            // empty string is not null: ProjType "" adds AND [ProjType] = ''.
            void Add(string column, object value, SqlDbType type, string op = "=")
            {
                if (value == null) return;
                sql.Append(" AND [" + column + "] " + op + " @" + column + " ");
                paras.Add(TableAccess.P(column, type, value));
            }
            // Applies an IsSearch switch: false ignores the value, true with null or a zero-length
            // string adds IS NULL with no parameter, and anything else goes to Add. For example,
            // IsSearchApplyName true with ApplyName "" gives AND [ApplyName] IS NULL.
            void Flag(bool isSearch, string column, object value, SqlDbType type, string op)
            {
                if (!isSearch) return;
                // Only a zero-length string counts as blank here, so a string of spaces goes to
                // the like branch.
                if (value == null || value is string s && s.Length == 0) sql.Append(" AND [" + column + "] IS NULL ");
                else Add(column, value, type, op);
            }
            // The SQL text and the parameter list grow together, so each @ placeholder has exactly
            // one parameter.
            Add("ID", ID, SqlDbType.UniqueIdentifier);
            Add("ProjType", ProjType, SqlDbType.NVarChar);
            // Text columns use like with the value exactly as given, so a partial match needs %
            // from the caller.
            Add("Company", Company, SqlDbType.VarChar, "like");
            Add("CompanyName", CompanyName, SqlDbType.NVarChar, "like");
            Add("RegistTime", RegistTime, SqlDbType.DateTime);
            Flag(IsSearchCost, "Cost", Cost, SqlDbType.Decimal, "=");
            Flag(IsSearchPeopleType, "PeopleType", PeopleType, SqlDbType.NVarChar, "like");
            Flag(IsSearchApplyUsername, "ApplyUsername", ApplyUsername, SqlDbType.VarChar, "like");
            Flag(IsSearchApplyName, "ApplyName", ApplyName, SqlDbType.NVarChar, "like");
            Flag(IsSearchContent, "Content", Content, SqlDbType.NVarChar, "like");
            Flag(IsSearchAuditState, "AuditState", AuditState, SqlDbType.Int, "=");
            Add("Creator", Creator, SqlDbType.VarChar, "like");
            Add("AddTime", AddTime, SqlDbType.DateTime);
            Flag(IsSearchUpdateTime, "UpdateTime", UpdateTime, SqlDbType.DateTime, "=");
            Flag(IsSearchUpdatePerson, "UpdatePerson", UpdatePerson, SqlDbType.VarChar, "like");
            Add("DelSign", DelSign, SqlDbType.Int);
            Add("ViewFormId", ViewFormId, SqlDbType.UniqueIdentifier);
            Add("EditFormId", EditFormId, SqlDbType.UniqueIdentifier);
            Flag(IsSearchExtendData, "ExtendData", ExtendData, SqlDbType.NVarChar, "like");
            Add("Year", Year, SqlDbType.Int);
            Add("ProjName", ProjName, SqlDbType.NVarChar, "like");
            Add("ReceivePeople", ReceivePeople, SqlDbType.NVarChar, "like");
            // The helper is fetched once and used for both paging and execution, and the same
            // array goes to both calls.
            var helper = DBConnection.GetSqlHelper(customerToken);
            var arr = paras.ToArray();
            return CostInfoModel.DataTableToArray<T>(helper.ExecuteDataTable(SqlHelper_Extend.DoPageInfo(helper, sql, arr, pageInfo), arr));
        }

        /// <summary>
        /// 执行汇总查询：select 中 {R} 为领取记录的 Id，{J} 处左联领取记录（PayeeId = idColumn），
        /// 时间列 timeColumn 在 [begin,end] 内，userColumn 等于 userName，再按 recordState 过滤
        /// </summary>
        private static DataTable Query(string customerToken, string select, string idColumn, string timeColumn, DateTime? begin, DateTime? end, string userColumn, string userName, int? recordState, List<SqlParameter> paras = null)
        {
            // paras can already hold caller parameters, such as the @trainType from
            // GetTeacherCostTable; null becomes a new list so the appends below work.
            paras = paras ?? new List<SqlParameter>();
            // {R} in the select becomes rec.Id, and the record-state filters test this same
            // expression for NULL.
            string record = "rec.Id";
            // The join is spliced in by replacing every " WHERE " in select with the LEFT JOIN
            // plus " WHERE ", so select must hold that token exactly once. Only records with
            // DeleteSign=0 join, so a row whose records are all deleted gets a NULL RecordId, and
            // a row matching two records comes back twice.
            var sql = new StringBuilder(select.Replace("{R}", record).Replace(" WHERE ", " LEFT JOIN [tdTraMS_CollectionRecord] rec ON rec.PayeeId=" + idColumn + " AND rec.DeleteSign=0 WHERE "));
            // begin and end are inclusive bounds on timeColumn, and either can be null to leave
            // that side open.
            if (begin != null) { sql.Append(" AND " + timeColumn + ">=@begin"); paras.Add(TableAccess.P("begin", SqlDbType.DateTime, begin)); }
            if (end != null) { sql.Append(" AND " + timeColumn + "<=@end"); paras.Add(TableAccess.P("end", SqlDbType.DateTime, end)); }
            // A null, empty or whitespace userName adds no user filter; otherwise userColumn must
            // equal it exactly, with no like.
            if (!string.IsNullOrWhiteSpace(userName)) { sql.Append(" AND " + userColumn + "=@userName"); paras.Add(TableAccess.P("userName", SqlDbType.VarChar, userName)); }
            // recordState 0 keeps rows with no live collection record and 1 keeps rows that have
            // one; null or any other value, such as -1, adds no filter.
            if (recordState == 0) sql.Append(" AND " + record + " IS NULL");
            else if (recordState == 1) sql.Append(" AND " + record + " IS NOT NULL");
            // Summaries are run without paging and return every matching row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql.ToString(), paras);
        }

        /// <summary>
        /// 审核通过的培训班中各课程的课酬（每课时课酬 Cost、课时）；trainType 为课酬来源（培训费/工资），为空或“所有”时不限
        /// </summary>
        public DataTable GetTeacherCostTable(string customerToken, string trainType, string userName, int? recordState, DateTime? beginTrainingTime, DateTime? endTrainingTime)
        {
            var paras = new List<SqlParameter>();
            string select = "SELECT program.TrainingProgramName,course.Cost,course.CountClassHour,course.TeacherId,course.TeacherName,course.TeacherType,course.BeginTime,course.EndTime,course.TrainCourseId,course.Creator,{R} AS RecordId"
                + " FROM [tdTraMS_TrainImpCourse] course INNER JOIN [tdTraMS_TrainImplement] imp ON imp.ImpId=course.TrainImpId LEFT JOIN [tdTraMS_TrainingProgram] program ON program.TrainingProgramId=imp.TrainProgramId"
                + " WHERE course.DelSign=0 AND imp.DeleteSign=0 AND imp.AuditState=1";
            // A blank trainType and the literal "所有" both skip the source filter. The clause comes
            // after WHERE, so Query's join still goes in front of it.
            if (!string.IsNullOrWhiteSpace(trainType) && trainType != "所有")
            {
                select += " AND course.SourceRemuneration=@trainType";
                paras.Add(TableAccess.P("trainType", SqlDbType.NVarChar, trainType));
            }
            // Records join on the course id, the time window applies to the course BeginTime, and
            // userName is compared with TeacherId.
            return Query(customerToken, select, "course.TrainCourseId", "course.BeginTime", beginTrainingTime, endTrainingTime, "course.TeacherId", userName, recordState, paras);
        }

        /// <summary>
        /// 审核通过的培训班的费用（收款人 PayeeId，费用 ImpCost）；trainType 不参与
        /// </summary>
        public DataTable GetFinalCost(string customerToken, string trainType, DateTime? beginTime, DateTime? endTime, string userName, int? recordState)
        {
            // Cost is returned as ImpCost, and only approved, undeleted implementations are
            // included.
            string select = "SELECT cost.TrainingCostId,cost.PayeeId,cost.Creator,cost.Cost AS ImpCost,program.TrainingProgramName,{R} AS RecordId"
                + " FROM [tdTraMS_TrainingImpCost] cost INNER JOIN [tdTraMS_TrainImplement] imp ON imp.ImpId=cost.TrainImpId LEFT JOIN [tdTraMS_TrainingProgram] program ON program.TrainingProgramId=imp.TrainProgramId"
                + " WHERE cost.DelSign=0 AND imp.DeleteSign=0 AND imp.AuditState=1";
            // The time window uses the implementation's BeginTime, and userName is matched against
            // PayeeId.
            return Query(customerToken, select, "cost.TrainingCostId", "imp.BeginTime", beginTime, endTime, "cost.PayeeId", userName, recordState);
        }

        /// <summary>
        /// The cost type is left-joined, so a cost whose type row is missing is kept with a NULL
        /// TypeName.
        /// </summary>
        private const string OutCost = "SELECT emp.TrainOutEmpInfoId,emp.Username,emp.CompanyId,trip.ProjName,costType.TypeName,cost.Cost AS cost,{R} AS RecordId"
            + " FROM [tdTraMS_TrainOutCost] cost INNER JOIN [tdTraMS_TrainOutEmpInfo] emp ON emp.TrainOutEmpInfoId=cost.TrainOutEmpInfoId INNER JOIN [tdTraMS_TrainOut] trip ON trip.TrainOutId=emp.TrainOutId"
            + " LEFT JOIN [tdTraMS_Common_CostType] costType ON costType.TypeID=cost.CostTypeId WHERE cost.DelSign=0 AND emp.DelSign=0 AND trip.DelSign=0";

        /// <summary>外训人员的各项费用（按费用类型名称 TypeName）</summary>
        public DataTable GetOutCostTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState)
        {
            // Records join on the person's TrainOutEmpInfoId rather than on the cost row, so every
            // cost line of one person carries the same RecordId.
            return Query(customerToken, OutCost, "emp.TrainOutEmpInfoId", "trip.BeginTime", beginTime, endTime, "emp.Username", userName, recordState);
        }

        /// <summary>同 GetOutCostTable（带外训项目名称 ProjName）</summary>
        public DataTable GetOutCostInfoTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState)
        {
            // Same query and arguments as GetOutCostTable, so the two methods return the same
            // rows.
            return Query(customerToken, OutCost, "emp.TrainOutEmpInfoId", "trip.BeginTime", beginTime, endTime, "emp.Username", userName, recordState);
        }

        /// <summary>外训转化的评价等级（Evaluation）</summary>
        public DataTable GetOutConvertTable(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState)
        {
            // Only conversions with AuditState=1 and DelSign=0 are selected.
            string select = "SELECT conv.ConversionId,conv.Evaluation,emp.Username,emp.CompanyId,trip.ProjName,{R} AS RecordId"
                + " FROM [tdTraMS_TrainOutConversion] conv INNER JOIN [tdTraMS_TrainOutEmpInfo] emp ON emp.TrainOutEmpInfoId=conv.TrainOutEmpInfoId INNER JOIN [tdTraMS_TrainOut] trip ON trip.TrainOutId=emp.TrainOutId"
                + " WHERE conv.DelSign=0 AND conv.AuditState=1";
            // Records join on ConversionId, and the time window uses the trip's BeginTime.
            return Query(customerToken, select, "conv.ConversionId", "trip.BeginTime", beginTime, endTime, "emp.Username", userName, recordState);
        }

        /// <summary>审核通过的费用申请（申请人 ApplyUsername 作为 Username）</summary>
        public DataTable GetFeeApplication(string customerToken, DateTime? beginTime, DateTime? endTime, string userName, int? recordState)
        {
            // ApplyUsername and ApplyName are returned as Username and RealName.
            string select = "SELECT info.ID AS Id,info.ProjType,info.Company,info.ApplyUsername AS Username,info.ApplyName AS RealName,info.ProjName,info.Cost,{R} AS RecordId FROM [tdTraMS_CostInfo] info WHERE info.DelSign=0 AND info.AuditState=1";
            // Records join on info.ID, the time window uses RegistTime, and userName is matched
            // against ApplyUsername.
            return Query(customerToken, select, "info.ID", "info.RegistTime", beginTime, endTime, "info.ApplyUsername", userName, recordState);
        }
    }
}
