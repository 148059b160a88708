/*
 * Reads and writes rows of the problem record table, getting a SqlHelper for the customer's
 * database from the token on each call. Add and Update run fixed insert and update texts, and
 * GetModelPara supplies the parameters for both. Exists and Delete act on a single row by ID.
 * Search builds its WHERE clause and parameter list together through a local helper, then passes
 * both to DoPageInfo before running the query and turning the rows into model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ComputerRoom
{
    /// <summary>
    /// 机房问题记录数据访问（每个调用按客户令牌取该客户库的 SqlHelper）
    /// </summary>
    public class ProblemRecord : IProblemRecord
    {
        /// <summary>
        /// The ID value comes from the model, so callers must set it before adding.
        /// </summary>
        public static readonly string insertsql =
            "insert into [tdTraMS_Computer_ProblemRecord]([ID],[RoomID],[RoomName],[Info],[Type],[ViewFormId],[EditFormId],[ExtendData],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[isView],[AuditState]) values (@ID,@RoomID,@RoomName,@Info,@Type,@ViewFormId,@EditFormId,@ExtendData,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@isView,@AuditState)";

        /// <summary>
        /// Every column except ID is overwritten from the model, including Creator and CreateTime,
        /// so callers should load the full record before updating.
        /// </summary>
        public static readonly string updatesql =
            "update [tdTraMS_Computer_ProblemRecord] set [RoomID]=@RoomID,[RoomName]=@RoomName,[Info]=@Info,[Type]=@Type,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[isView]=@isView,[AuditState]=@AuditState WHERE [ID]=@ID";

        /// <summary>
        /// Insert and update both use this parameter set, matched by name, so each name here must
        /// appear in both insertsql and updatesql.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model)
        {
            // Boxing a nullable through "as object" gives null when it has no value, and the ??
            // turns that into DBNull. ID, RoomID, the form ids, DeleteSign and CreateTime are
            // passed as they stand.
            return new SqlParameter[] {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) {SqlValue=model.ID},
                new SqlParameter("@RoomID", SqlDbType.UniqueIdentifier) {SqlValue=model.RoomID},
                new SqlParameter("@RoomName", SqlDbType.NVarChar) {SqlValue=model.RoomName as object??DBNull.Value},
                new SqlParameter("@Info", SqlDbType.NVarChar) {SqlValue=model.Info as object??DBNull.Value},
                new SqlParameter("@Type", SqlDbType.Int) {SqlValue=model.Type as object??DBNull.Value},
                new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier) {SqlValue=model.ViewFormId},
                new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier) {SqlValue=model.EditFormId},
                new SqlParameter("@ExtendData", SqlDbType.NVarChar) {SqlValue=model.ExtendData as object??DBNull.Value},
                new SqlParameter("@DeleteSign", SqlDbType.Int) {SqlValue=model.DeleteSign},
                new SqlParameter("@Creator", SqlDbType.VarChar) {SqlValue=model.Creator as object??DBNull.Value},
                new SqlParameter("@CreateTime", SqlDbType.DateTime) {SqlValue=model.CreateTime},
                new SqlParameter("@UpdateUser", SqlDbType.VarChar) {SqlValue=model.UpdateUser as object??DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue=model.UpdateTime as object??DBNull.Value},
                new SqlParameter("@isView", SqlDbType.Int) {SqlValue=model.isView as object??DBNull.Value},
                new SqlParameter("@AuditState", SqlDbType.Int) {SqlValue=model.AuditState as object??DBNull.Value}};
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            SqlParameter[] parameters = { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID } };
            // count(1) yields the number of rows with that ID.
            object count = DBConnection.GetSqlHelper(customerToken).ExecuteScalar("select count(1) from [tdTraMS_Computer_ProblemRecord] where [ID]=@ID", parameters, CommandType.Text);
            return Convert.ToInt32(count) > 0;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model)
        {
            // Returns true when at least one row was written.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据（物理删除）
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            SqlParameter[] parameters = { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { SqlValue = ID } };
            // Returns false when no row has that ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("DELETE FROM [tdTraMS_Computer_ProblemRecord] WHERE [ID]=@ID", parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询：值非空的条件直接过滤；IsSearchX 为真时按 X 过滤（X 为空时查 IS NULL），文本用 like
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? RoomID, Guid? ID, bool IsSearchRoomName, string RoomName, bool IsSearchInfo, string Info, bool IsSearchType, int? Type, int? DeleteSign, string Creator, DateTime? CreateTime, bool IsSearchUpdateUser, string UpdateUser, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchisView, int? isView, bool IsSearchAuditState, int? AuditState, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord, new()
        {
            // The "WHERE 1=1" clause lets every condition added below start with AND.
            StringBuilder strSql = new StringBuilder("SELECT * FROM [tdTraMS_Computer_ProblemRecord] WHERE 1=1 ");
            List<SqlParameter> param = new List<SqlParameter>();
            // A false search flag adds nothing. A null value adds "IS NULL" and no parameter. Any
            // other value adds a condition and a parameter, both named after the column. The
            // column names are fixed strings, each used once, so parameter names never clash.
            void Where(bool search, string column, string op, SqlDbType type, object value)
            {
                if (!search) return;
                if (value == null) { strSql.Append($" AND [{column}] IS NULL "); return; }
                strSql.Append($" AND [{column}] {op} @{column} ");
                param.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            // For these five columns the flag is the null test itself, so they never produce IS
            // NULL. The IsSearch flags do: IsSearchUpdateUser set to true with a null UpdateUser
            // adds "AND [UpdateUser] IS NULL".
            Where(RoomID != null, "RoomID", "=", SqlDbType.UniqueIdentifier, RoomID);
            Where(ID != null, "ID", "=", SqlDbType.UniqueIdentifier, ID);
            // LIKE is used without added wildcards, so the caller supplies any % or _. A value
            // with no wildcards matches exactly.
            Where(IsSearchRoomName, "RoomName", "like", SqlDbType.NVarChar, RoomName);
            Where(IsSearchInfo, "Info", "like", SqlDbType.NVarChar, Info);
            Where(IsSearchType, "Type", "=", SqlDbType.Int, Type);
            Where(DeleteSign != null, "DeleteSign", "=", SqlDbType.Int, DeleteSign);
            Where(Creator != null, "Creator", "like", SqlDbType.VarChar, Creator);
            // Times are compared for equality, so only that exact stored value matches, not a
            // range.
            Where(CreateTime != null, "CreateTime", "=", SqlDbType.DateTime, CreateTime);
            Where(IsSearchUpdateUser, "UpdateUser", "like", SqlDbType.VarChar, UpdateUser);
            Where(IsSearchUpdateTime, "UpdateTime", "=", SqlDbType.DateTime, UpdateTime);
            Where(IsSearchisView, "isView", "=", SqlDbType.Int, isView);
            Where(IsSearchAuditState, "AuditState", "=", SqlDbType.Int, AuditState);

            // One parameter array is used both to build the paged text and to run it.
            SqlParameter[] parameters = param.ToArray();
            // Paging wraps the assembled filter text, so every condition must be appended before
            // this call.
            string strSqlRowNum = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlRowNum, parameters, CommandType.Text);
            // The rows are converted by the model's own DataTableToArray into an array of T.
            return TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ProblemRecord.DataTableToArray<T>(dt);
        }
    }
}
