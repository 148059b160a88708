/*
 * Data access for the [tdTraMS_TrainOutNew] table. Add and Update build their SQL from the shared
 * Columns list and bind values through GetModelPara, so a column and its parameter must be kept in
 * step. Delete only sets DelSign, while Search, GetTrainOutList and GetStatisticsList read rows
 * back; only the last two skip flagged rows on their own. Every method fetches a SQL helper per
 * call from customerToken and holds no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainOutNew;
using TrainOutNewModel = TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutNew;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainOutNew
{
    /// <summary>
    /// 类名：TrainOutNew
    /// 属性描述：培训外出申请（表 tdTraMS_TrainOutNew）
    /// </summary>
    public class TrainOutNew : ITrainOutNew
    {
        /// <summary>
        /// Add and Update both derive their SQL from this list, so a new column is added here and
        /// in GetModelPara with a parameter of the same name. Update needs [TrainOutId] to stay
        /// first.
        /// </summary>
        private const string Columns = "[TrainOutId],[Username],[Name],[Sex],[PositionRank],[JobTitle],[CompanyId],[ProjCompany],[ProjName],[BeginTime],[EndTime],[CostBudgeting],[OutTrainType],[ProgrammeId],[UserType],[TravelBusin],[AuditState],[PAuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData],[TrainSummary]";

        /// <summary>
        /// Shared by Add and Update. Reference and nullable fields become DBNull when null, and
        /// value fields are passed as they are. No sizes are given, so SqlClient infers lengths and
        /// Decimal precision from each value.
        /// </summary>
        private static SqlParameter[] GetModelPara(TrainOutNewModel model)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier) { SqlValue = model.TrainOutId },
                new SqlParameter("@Username", SqlDbType.VarChar) { SqlValue = model.Username ?? (object)DBNull.Value },
                new SqlParameter("@Name", SqlDbType.NVarChar) { SqlValue = model.Name ?? (object)DBNull.Value },
                new SqlParameter("@Sex", SqlDbType.NVarChar) { SqlValue = model.Sex ?? (object)DBNull.Value },
                new SqlParameter("@PositionRank", SqlDbType.NVarChar) { SqlValue = model.PositionRank ?? (object)DBNull.Value },
                new SqlParameter("@JobTitle", SqlDbType.NVarChar) { SqlValue = model.JobTitle ?? (object)DBNull.Value },
                new SqlParameter("@CompanyId", SqlDbType.VarChar) { SqlValue = model.CompanyId ?? (object)DBNull.Value },
                new SqlParameter("@ProjCompany", SqlDbType.NVarChar) { SqlValue = model.ProjCompany ?? (object)DBNull.Value },
                new SqlParameter("@ProjName", SqlDbType.NVarChar) { SqlValue = model.ProjName ?? (object)DBNull.Value },
                new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = model.BeginTime },
                new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = model.EndTime },
                new SqlParameter("@CostBudgeting", SqlDbType.Decimal) { SqlValue = model.CostBudgeting },
                new SqlParameter("@OutTrainType", SqlDbType.Int) { SqlValue = model.OutTrainType },
                new SqlParameter("@ProgrammeId", SqlDbType.UniqueIdentifier) { SqlValue = model.ProgrammeId ?? (object)DBNull.Value },
                new SqlParameter("@UserType", SqlDbType.NVarChar) { SqlValue = model.UserType ?? (object)DBNull.Value },
                new SqlParameter("@TravelBusin", SqlDbType.Int) { SqlValue = model.TravelBusin ?? (object)DBNull.Value },
                new SqlParameter("@AuditState", SqlDbType.Int) { SqlValue = model.AuditState },
                new SqlParameter("@PAuditState", SqlDbType.Int) { SqlValue = model.PAuditState },
                new SqlParameter("@Creator", SqlDbType.VarChar) { SqlValue = model.Creator ?? (object)DBNull.Value },
                new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = model.AddTime },
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar) { SqlValue = model.UpdatePerson ?? (object)DBNull.Value },
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = model.UpdateTime ?? (object)DBNull.Value },
                new SqlParameter("@DelSign", SqlDbType.Int) { SqlValue = model.DelSign },
                new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier) { SqlValue = model.ViewFormId },
                new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier) { SqlValue = model.EditFormId },
                new SqlParameter("@ExtendData", SqlDbType.NVarChar) { SqlValue = model.ExtendData ?? (object)DBNull.Value },
                new SqlParameter("@TrainSummary", SqlDbType.UniqueIdentifier) { SqlValue = model.TrainSummary ?? (object)DBNull.Value },
            };
        }

        /// <summary>
        /// 新增一条记录
        /// </summary>
        public bool Add(string customerToken, TrainOutNewModel model)
        {
            // Each bracketed column turns into its parameter name, so "[TrainOutId],[Username]"
            // becomes "@TrainOutId,@Username". TrainOutId comes from the model and must be set by
            // the caller before this call.
            string sql = "insert into [tdTraMS_TrainOutNew](" + Columns + ") values (" + Columns.Replace("[", "@").Replace("]", "") + ")";
            // True when a row was inserted; a key clash or constraint failure surfaces as an
            // exception instead.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条记录（全部列）
        /// </summary>
        public bool Update(string customerToken, TrainOutNewModel model)
        {
            // Skip(1) drops [TrainOutId] so the key is not in SET, and "[Username]" becomes
            // "[Username]=@Username". This relies on TrainOutId being the first column.
            string sets = string.Join(",", Columns.Split(',').Skip(1).Select(c => c + "=" + c.Replace("[", "@").Replace("]", "")));
            // Every other column is overwritten, including Creator, AddTime and DelSign. A partly
            // loaded model blanks fields, and a model with DelSign 0 brings back a deleted row.
            string sql = "update [tdTraMS_TrainOutNew] set " + sets + " where [TrainOutId]=@TrainOutId";
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 逻辑删除一条记录（DelSign=1）
        /// </summary>
        public bool Delete(string customerToken, Guid TrainOutId)
        {
            var p = new SqlParameter("@TrainOutId", SqlDbType.UniqueIdentifier) { SqlValue = TrainOutId };
            // The row stays in the table, flagged. A row that is already flagged still matches and
            // returns true; false means the id is unknown.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("update [tdTraMS_TrainOutNew] set DelSign=1 where [TrainOutId]=@TrainOutId", new[] { p }, CommandType.Text) > 0;
        }

        /// <summary>
        /// 条件为空则不参与筛选；字符串条件用 like（调用方自带通配符）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? TrainOutId, string Username, string Name, string Sex, string PositionRank, string JobTitle, string CompanyId, string ProjCompany, string ProjName, DateTime? BeginTime, DateTime? EndTime, decimal? CostBudgeting, int? OutTrainType, Guid? ProgrammeId, string UserType, int? TravelBusin, int? AuditState, int? PAuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? TrainSummary, PageInfo pageInfo) where T : TrainOutNewModel, new()
        {
            // The 1=1 base lets each optional condition be appended with a leading AND.
            StringBuilder sqlText = new StringBuilder("SELECT * FROM [tdTraMS_TrainOutNew] WHERE 1=1 ");
            List<SqlParameter> parmList = new List<SqlParameter>();
            // This local function hides the class's Add inside Search. A null Nullable value boxes
            // to null, so an absent filter is skipped. The column name doubles as the parameter
            // name, so each column can be used once.
            void Add(string column, string op, object value, SqlDbType type)
            {
                if (value == null) return;
                sqlText.Append(" AND [" + column + "] " + op + " @" + column + " ");
                parmList.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Add("TrainOutId", "=", TrainOutId, SqlDbType.UniqueIdentifier);
            // Text filters take the caller's value as given for LIKE, so the caller supplies % for
            // partial matches.
            Add("Username", "like", Username, SqlDbType.VarChar);
            Add("Name", "like", Name, SqlDbType.NVarChar);
            Add("Sex", "like", Sex, SqlDbType.NVarChar);
            Add("PositionRank", "like", PositionRank, SqlDbType.NVarChar);
            Add("JobTitle", "like", JobTitle, SqlDbType.NVarChar);
            Add("CompanyId", "like", CompanyId, SqlDbType.VarChar);
            Add("ProjCompany", "like", ProjCompany, SqlDbType.NVarChar);
            Add("ProjName", "like", ProjName, SqlDbType.NVarChar);
            // BeginTime and EndTime form a range: rows starting on or after BeginTime and ending
            // on or before EndTime. The other datetime filters, AddTime and UpdateTime, use exact
            // equality.
            Add("BeginTime", ">=", BeginTime, SqlDbType.DateTime);
            Add("EndTime", "<=", EndTime, SqlDbType.DateTime);
            Add("CostBudgeting", "=", CostBudgeting, SqlDbType.Decimal);
            Add("OutTrainType", "=", OutTrainType, SqlDbType.Int);
            Add("ProgrammeId", "=", ProgrammeId, SqlDbType.UniqueIdentifier);
            Add("UserType", "like", UserType, SqlDbType.NVarChar);
            Add("TravelBusin", "=", TravelBusin, SqlDbType.Int);
            Add("AuditState", "=", AuditState, SqlDbType.Int);
            Add("PAuditState", "=", PAuditState, SqlDbType.Int);
            Add("Creator", "like", Creator, SqlDbType.VarChar);
            Add("AddTime", "=", AddTime, SqlDbType.DateTime);
            Add("UpdatePerson", "like", UpdatePerson, SqlDbType.VarChar);
            Add("UpdateTime", "=", UpdateTime, SqlDbType.DateTime);
            // DelSign is not filtered unless one is given, so flagged rows come back by default.
            Add("DelSign", "=", DelSign, SqlDbType.Int);
            Add("TrainSummary", "=", TrainSummary, SqlDbType.UniqueIdentifier);
            SqlParameter[] sqlParams = parmList.ToArray();
            var helper = DBConnection.GetSqlHelper(customerToken);
            // The paging helper wraps the filtered query and receives the same parameter array
            // that the final query runs with.
            string sql = SqlHelper_Extend.DoPageInfo(helper, sqlText, sqlParams, pageInfo);
            return TrainOutNewModel.DataTableToList<T>(helper.ExecuteDataTable(sql, sqlParams, CommandType.Text));
        }

        /// <summary>
        /// 取指定外出申请（未删除）
        /// </summary>
        public DataTable GetTrainOutList(string customerToken, IEnumerable<Guid> ProjIds)
        {
            var ids = ProjIds.ToList();
            // An empty list would make "in ()", which is invalid SQL, so a 1=0 query returns an
            // empty table that still has the table's columns.
            if (ids.Count == 0) return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable("SELECT * FROM [tdTraMS_TrainOutNew] WHERE 1=0", null, CommandType.Text);
            // One parameter per id, so two ids give "in (@Id0,@Id1)". Duplicate ids only repeat a
            // value in the list.
            var paras = ids.Select((id, i) => new SqlParameter("@Id" + i, SqlDbType.UniqueIdentifier) { SqlValue = id }).ToArray();
            // Unlike Search, this skips rows flagged by DelSign.
            string sql = "SELECT * FROM [tdTraMS_TrainOutNew] WHERE DelSign=0 AND TrainOutId in (" + string.Join(",", paras.Select(p => p.ParameterName)) + ")";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paras, CommandType.Text);
        }

        /// <summary>
        /// 按外出类型（OutTrainType：0 同类装置外出，1 通知外出）统计外出批次数
        /// </summary>
        public DataTable GetStatisticsList(string customerToken, DateTime? BeginTime, DateTime? EndTime, string UserType)
        {
            // One row per OutTrainType with its count of non-deleted rows; a type with no matching
            // rows is absent, not zero.
            StringBuilder sql = new StringBuilder("SELECT OutTrainType, count(*) AS BatchCount FROM [tdTraMS_TrainOutNew] WHERE DelSign=0 ");
            List<SqlParameter> paras = new List<SqlParameter>();
            if (BeginTime != null) { sql.Append(" AND BeginTime>=@BeginTime "); paras.Add(new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = BeginTime.Value }); }
            if (EndTime != null) { sql.Append(" AND EndTime<=@EndTime "); paras.Add(new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = EndTime.Value }); }
            // UserType is matched exactly here, unlike the LIKE used for it in Search.
            if (UserType != null) { sql.Append(" AND UserType=@UserType "); paras.Add(new SqlParameter("@UserType", SqlDbType.NVarChar) { SqlValue = UserType }); }
            sql.Append(" GROUP BY OutTrainType");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql.ToString(), paras.ToArray(), CommandType.Text);
        }
    }
}
