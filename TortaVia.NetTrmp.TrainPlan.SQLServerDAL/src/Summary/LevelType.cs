/*
 * Reads and writes tdTraMS_LevelType rows for the LevelType model: it adds, updates and deletes by
 * LevelTypeId and runs a filtered, paged search. Add and Update bind the same nine parameters from
 * GetModelPara, so a column added to the table must be reflected in both SQL strings and in that
 * method. The customerToken passed to each method picks the database helper through DBConnection.
 * In Search, every non-null argument appends one AND condition together with its parameter, and
 * the resulting query goes through DoPageInfo before it runs.
 */
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary
{
    using TortaVia.NetTrmp.Common.Model;
    using TortaVia.NetTrmp.Common.SQLServerDAL;
    using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;
    using TortaVia.NetTrmp.TrainPlan.Model.Summary;
    using TortaVia.Utility.DataBase;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// 表名:tdTraMS_LevelType，说明:LevelType
    /// </summary>
    public class LevelType : ILevelType
    {
        #region sql

        /// <summary>
        /// The nine values bind by parameter name and are stored in the column order listed here,
        /// with OrderNumber third.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_LevelType](" +
                  "[LevelTypeId]," +
                  "[LevelTypeName]," +
                  "[OrderNumber]," +
                  "[Remark]," +
                  "[AddTime]," +
                  "[Creator]," +
                  "[UpdateTime]," +
                  "[UpdatePerson]," +
                  "[DelSign]" +
                  ") values (@LevelTypeId,@LevelTypeName,@OrderNumber,@Remark,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// LevelTypeId is the only key, and every other column is overwritten from the model,
        /// including AddTime, Creator and OrderNumber.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_LevelType] set " +
                  "[LevelTypeName]=@LevelTypeName," +
                  "[OrderNumber]=@OrderNumber," +
                  "[Remark]=@Remark," +
                  "[AddTime]=@AddTime," +
                  "[Creator]=@Creator," +
                  "[UpdateTime]=@UpdateTime," +
                  "[UpdatePerson]=@UpdatePerson," +
                  "[DelSign]=@DelSign" +
                  " WHERE [LevelTypeId]=@LevelTypeId";

        #endregion sql

        /// <summary>
        /// 获得model中的参数
        /// </summary>
        /// <param name="model">LevelType</param>
        /// <returns>SqlParameter[]</returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType model)
        {
            // Nullable fields are mapped to DBNull.Value, since a parameter left null counts as
            // not supplied to SqlClient. OrderNumber and DelSign are bound as Int straight from
            // the model.
            SqlParameter[] parameters ={
					new SqlParameter("@LevelTypeId",SqlDbType.UniqueIdentifier){ SqlValue=model.LevelTypeId},
					new SqlParameter("@LevelTypeName",SqlDbType.VarChar){ SqlValue=model.LevelTypeName},
					new SqlParameter("@OrderNumber",SqlDbType.Int){ SqlValue=model.OrderNumber},
					new SqlParameter("@Remark",SqlDbType.VarChar){ SqlValue=(object)model.Remark ?? DBNull.Value},
					new SqlParameter("@AddTime",SqlDbType.DateTime){ SqlValue=model.AddTime},
					new SqlParameter("@Creator",SqlDbType.VarChar){ SqlValue=model.Creator},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){ SqlValue=(object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@UpdatePerson",SqlDbType.VarChar){ SqlValue=(object)model.UpdatePerson ?? DBNull.Value},
					new SqlParameter("@DelSign",SqlDbType.Int){ SqlValue=model.DelSign}};
            return parameters;
        }

        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="model">LevelType</param>
        /// <returns>是否成功</returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType model)
        {
            // Returns true only when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="model">LevelType</param>
        /// <returns>是否成功</returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType model)
        {
            // Returns false when no row has the model's LevelTypeId, so callers can tell a missing
            // row from a successful update.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 根据编号删除
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="LevelTypeId">LevelTypeId</param>
        /// <returns>是否成功</returns>
        public bool Delete(string customerToken, Guid LevelTypeId)
        {
            // This deletes the row physically; it does not set DelSign.
            string sql = "DELETE FROM [tdTraMS_LevelType] WHERE " +
    " [LevelTypeId]=@LevelTypeId ";
            SqlParameter[] sp = new SqlParameter[]
            {
                       new SqlParameter("@LevelTypeId",SqlDbType.UniqueIdentifier){SqlValue=LevelTypeId}
            };

            // Returns true when at least one row with this id was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, sp, CommandType.Text) > 0;
        }

        /// <summary>
        /// 综合查询（使用全部字段）
        /// </summary>
        /// <param name="customerToken">用户Token</param>
        /// <param name="LevelTypeId">LevelTypeId</param>
        /// <param name="LevelTypeName">LevelTypeName</param>
        /// <param name="OrderNumber">OrderNumber</param>
        /// <param name="Remark">Remark</param>
        /// <param name="AddTime">AddTime</param>
        /// <param name="Creator">Creator</param>
        /// <param name="UpdateTime">UpdateTime</param>
        /// <param name="UpdatePerson">UpdatePerson</param>
        /// <param name="DelSign">DelSign</param>
        /// <param name="pageInfo">分页对象</param>
        /// <returns>查询到的数据集</returns>
        public List<T> Search<T>(string customerToken,
                        Guid? LevelTypeId,
                        string LevelTypeName,
                        int? OrderNumber,
                        string Remark,
                        DateTime? AddTime,
                        string Creator,
                        DateTime? UpdateTime,
                        string UpdatePerson,
                        int? DelSign,
                        PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType, new()
        {
            StringBuilder sqlBuild = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();

            // The fixed 1=1 condition lets each filter below append " AND ..." unconditionally;
            // when every argument is null, the whole table is queried, subject to pageInfo.
            sqlBuild.Append("SELECT * FROM [tdTraMS_LevelType] WHERE 1=1 ");
            // Id filters use equality, so at most the one matching row passes this condition.
            if (LevelTypeId != null)
            {
                sqlBuild.Append(" AND [LevelTypeId] = @LevelTypeId ");
                SqlParameter parameter = new SqlParameter("@LevelTypeId",
                SqlDbType.UniqueIdentifier, 16)
                { SqlValue = LevelTypeId.Value };
                parameters.Add(parameter);
            }
            // LevelTypeName uses LIKE with the caller's text unchanged. For example, "Lv%" matches
            // names starting with Lv, while "Lv" matches only the exact name.
            if (LevelTypeName != null)
            {
                sqlBuild.Append(" AND [LevelTypeName] like @LevelTypeName ");
                SqlParameter parameter = new SqlParameter("@LevelTypeName",
                SqlDbType.VarChar, 32)
                { SqlValue = LevelTypeName };
                parameters.Add(parameter);
            }
            // OrderNumber is matched exactly. For example, 3 keeps only rows whose OrderNumber is
            // 3, and null leaves all order numbers.
            if (OrderNumber != null)
            {
                sqlBuild.Append(" AND [OrderNumber] = @OrderNumber ");
                SqlParameter parameter = new SqlParameter("@OrderNumber",
                SqlDbType.Int, 4)
                { SqlValue = OrderNumber.Value };
                parameters.Add(parameter);
            }
            if (Remark != null)
            {
                sqlBuild.Append(" AND [Remark] like @Remark ");
                SqlParameter parameter = new SqlParameter("@Remark",
                SqlDbType.VarChar, 32)
                { SqlValue = Remark };
                parameters.Add(parameter);
            }
            // AddTime and UpdateTime filters need the exact stored DateTime, so a date alone
            // without its time matches only rows stored at midnight.
            if (AddTime != null)
            {
                sqlBuild.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime",
                SqlDbType.DateTime)
                { SqlValue = AddTime.Value };
                parameters.Add(parameter);
            }
            if (Creator != null)
            {
                sqlBuild.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator",
                SqlDbType.VarChar, 64)
                { SqlValue = Creator };
                parameters.Add(parameter);
            }
            if (UpdateTime != null)
            {
                sqlBuild.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime",
                SqlDbType.DateTime)
                { SqlValue = UpdateTime.Value };
                parameters.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                sqlBuild.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson",
                SqlDbType.VarChar, 64)
                { SqlValue = UpdatePerson };
                parameters.Add(parameter);
            }
            // The DelSign filter applies only when the caller passes a value, so callers wanting
            // just rows with a particular DelSign must pass it.
            if (DelSign != null)
            {
                sqlBuild.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign",
                SqlDbType.Int, 4)
                { SqlValue = DelSign.Value };
                parameters.Add(parameter);
            }
            // One array is shared by the paging call and the query so that both see the same named
            // parameters.
            SqlParameter[] parameterArray = parameters.ToArray();
            // The helper is fetched again by the same token for each call. The query that runs is
            // the string DoPageInfo builds from sqlBuild and pageInfo.
            string sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sqlBuild, parameterArray, pageInfo);
            DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
            // The model's DataTableToList converts the table into a list of T, which is a
            // LevelType or a subclass of it with a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType.DataTableToList<T>(dataTable);

        }
    }
}
