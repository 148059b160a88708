/*
 * Stores and reads operation records in the tdTraMS_Common_OperationRecord table, on a SQL Server
 * connection chosen by the customer token. Add and Update both bind the parameter array from
 * GetModelPara to the static insert and update statements, so the placeholder names in those
 * strings and in GetModelPara must stay in step. Delete removes a row by Id. Search builds a WHERE
 * clause from whichever filters are non-null, passes it to the helper's DoPageInfo for paging, and
 * maps the resulting table to a list of the model type. Each method gets its helper from
 * DBConnection.GetSqlHelper and keeps no per-call state in the class.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.Utility.DataBase;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common
{
    /// <summary>
    /// 数据操作具体方法
    /// </summary>
    public class OperationRecord : IOperationRecord
    {
        /// <summary>
        /// All thirteen columns are written, Id included, so no key is generated here and the
        /// caller must put the new Id in the model before calling Add.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Common_OperationRecord]([Id],[Year],[ProjType],[ProjId],[Proj2Id],[StepId],[State],[Msg],[UpdateTime],[UpdatePerson],[Creator],[AddTime],[DelSign]) values (@Id,@Year,@ProjType,@ProjId,@Proj2Id,@StepId,@State,@Msg,@UpdateTime,@UpdatePerson,@Creator,@AddTime,@DelSign)";
        public static readonly string updatesql = @"update [tdTraMS_Common_OperationRecord] set [Year]=@Year,[ProjType]=@ProjType,[ProjId]=@ProjId,[Proj2Id]=@Proj2Id,[StepId]=@StepId,[State]=@State,[Msg]=@Msg,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign WHERE [Id]=@Id";
        /// <summary>
        /// Builds one parameter per column for both statements. Proj2Id, Msg, UpdateTime and
        /// UpdatePerson become DBNull when null, so those columns can be left empty. Creator and
        /// the remaining values are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Common.OperationRecord model)
        {
            // Property-initialised parameters give no size, so the length is taken from the value
            // at run time.
            SqlParameter[] parameters = {
                new SqlParameter("@Id", SqlDbType.UniqueIdentifier){SqlValue=model.Id},
                new SqlParameter("@Year", SqlDbType.Int){SqlValue=model.Year},
                new SqlParameter("@ProjType", SqlDbType.Int){SqlValue=model.ProjType},
                new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier){SqlValue=model.ProjId},
                new SqlParameter("@Proj2Id", SqlDbType.UniqueIdentifier){SqlValue=model.Proj2Id==null? DBNull.Value:(object)model.Proj2Id},
                new SqlParameter("@StepId", SqlDbType.UniqueIdentifier){SqlValue=model.StepId},
                new SqlParameter("@State", SqlDbType.Int){SqlValue=model.State},
                new SqlParameter("@Msg", SqlDbType.NVarChar){SqlValue=model.Msg??(object)DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime==null? DBNull.Value :(object)model.UpdateTime},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue=model.UpdatePerson??(object)DBNull.Value},
                new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator},
                new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
                new SqlParameter("@DelSign", SqlDbType.Int){SqlValue=model.DelSign}
            };

            // A new array is built on every call, so Add and Update never reuse the same parameter
            // objects across commands.
            return parameters;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.Common.OperationRecord model)
        {
            // The statement runs as plain text. The result is true when the affected row count is
            // above zero, so a single inserted row returns true.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model),CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.Common.OperationRecord model)
        {
            // All columns, including Creator and AddTime, are replaced from the model, so a
            // partially filled model overwrites stored values. False means no row had this Id.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model),CommandType.Text) > 0;

        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="Id"></param>
        /// <returns></returns>
        public bool Delete(string customerToken,Guid Id)
        {
            // Matches on the key alone. The result is false when no row has this Id, including one
            // that was already deleted.
            string sql = @"DELETE FROM [tdTraMS_Common_OperationRecord] WHERE  [Id]=@Id ";
            SqlParameter[] parameters =
            {
               new SqlParameter("@Id",SqlDbType.UniqueIdentifier){SqlValue=Id}
            };
            // This is a physical delete and ignores DelSign.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters,CommandType.Text) > 0;
        }

        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <param name="customerToken"></param>
        public List<T> Search<T>(
            string customerToken,
            Guid? Id,
            int? Year,
            int? ProjType,
            Guid? ProjId,
            Guid? Proj2Id,
            Guid? StepId,
            int? State,
            string Msg,
            DateTime? UpdateTime,
            string UpdatePerson,
            string Creator,
            DateTime? AddTime,
            int? DelSign, PageInfo pageInfo)where T:Model.Common.OperationRecord, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameter = new List<SqlParameter>();
            strSql.Append("SELECT * FROM [tdTraMS_Common_OperationRecord] WHERE 1=1 ");
            if (Id != null)
            {
                // Each filter appends its SQL fragment and adds the matching parameter in the same
                // block, so the text and the parameter array always name the same placeholders.
                strSql.Append(" AND [Id] = @Id ");
                // The explicit sizes, 16 for a uniqueidentifier and 4 for an int, match the fixed
                // storage sizes of those SQL types.
                SqlParameter parameter = new SqlParameter("@Id", SqlDbType.UniqueIdentifier, 16) { SqlValue = Id.Value }; listParameter.Add(parameter);
            }
            if (Year != null)
            {
                strSql.Append(" AND [Year] = @Year ");
                SqlParameter parameter = new SqlParameter("@Year", SqlDbType.Int, 4) { SqlValue = Year.Value }; listParameter.Add(parameter);
            }
            if (ProjType != null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter parameter = new SqlParameter("@ProjType", SqlDbType.Int, 4) { SqlValue = ProjType.Value }; listParameter.Add(parameter);
            }
            if (ProjId != null)
            {
                strSql.Append(" AND [ProjId] = @ProjId ");
                SqlParameter parameter = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjId.Value }; listParameter.Add(parameter);
            }
            if (Proj2Id != null)
            {
                // A NULL Proj2Id never satisfies this equality, so rows stored without a second
                // project id are left out whenever this filter is set.
                strSql.Append(" AND [Proj2Id] = @Proj2Id ");
                SqlParameter parameter = new SqlParameter("@Proj2Id", SqlDbType.UniqueIdentifier, 16) { SqlValue = Proj2Id.Value }; listParameter.Add(parameter);
            }
            if (StepId != null)
            {
                strSql.Append(" AND [StepId] = @StepId ");
                SqlParameter parameter = new SqlParameter("@StepId", SqlDbType.UniqueIdentifier, 16) { SqlValue = StepId.Value }; listParameter.Add(parameter);
            }
            if (State != null)
            {
                // State and the other int filters compare exactly. A value of 0 is still applied
                // as a filter, because only null skips it.
                strSql.Append(" AND [State] = @State ");
                SqlParameter parameter = new SqlParameter("@State", SqlDbType.Int, 4) { SqlValue = State.Value }; listParameter.Add(parameter);
            }
            if (Msg != null)
            {
                // The filter applies whenever Msg is non-null, so an empty string adds a LIKE ''
                // condition that matches only empty messages, not all rows. No wildcards are added
                // here.
                strSql.Append(" AND [Msg] like @Msg ");
                // The 128-character size also limits the pattern, because SqlClient truncates
                // input values longer than Size. A longer Msg pattern is cut to 128 characters
                // before LIKE sees it.
                SqlParameter parameter = new SqlParameter("@Msg", SqlDbType.NVarChar, 128) { SqlValue = Msg }; listParameter.Add(parameter);
            }
            if (UpdateTime != null)
            {
                // Exact DateTime equality; the value must match the stored time to its full
                // precision.
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value }; listParameter.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                // As with Msg, a non-null but empty value still filters, and the value is matched
                // only through wildcards the caller supplies.
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                // The same truncation applies at 32 characters, so a longer UpdatePerson pattern
                // is shortened before matching.
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson }; listParameter.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                // Creator follows the UpdatePerson rules: LIKE with caller-supplied wildcards, a
                // 32-character size, and null skips the filter while an empty string still
                // applies.
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator }; listParameter.Add(parameter);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                // Like UpdateTime, this is an exact equality, so in practice it matches only a
                // value read back from the same column.
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value }; listParameter.Add(parameter);
            }
            if (DelSign != null)
            {
                // DelSign is not filtered by default, so records marked deleted are returned
                // unless the caller passes a value.
                strSql.Append(" AND [DelSign] = @DelSign ");
                // Passing 0 or 1 here, for example, restricts the result to rows holding exactly
                // that DelSign value. Any other int is compared the same way.
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value }; listParameter.Add(parameter);
            }
            SqlParameter[] parameters = listParameter.ToArray();
            string realSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            DataTable dt= DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(realSql, parameters, CommandType.Text);
            return   Model.Common.OperationRecord.DataTableToList<T>(dt);
        }


    }
}
