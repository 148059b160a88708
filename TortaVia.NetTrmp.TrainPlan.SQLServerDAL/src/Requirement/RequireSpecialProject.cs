/*
 * Reads and writes rows of tdTraMS_RequireSpecialProject. Each call picks its database through the
 * SqlHelper that DBConnection.GetSqlHelper returns for the customer token. Add and Update bind the
 * one parameter array from GetModelPara to the fixed insertsql and updatesql text, so a column
 * added to either statement needs its parameter there too. Exists and Delete bind only @ID. Search
 * builds a where clause from its arguments, lets the helper turn it into paged SQL, runs that with
 * the same parameters and maps the rows to T.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Requirement
{
    /// <summary>
    /// 特种作业项目数据访问（每个调用按客户令牌取该客户库的 SqlHelper）
    /// </summary>
    public class RequireSpecialProject : IRequireSpecialProject
    {
        /// <summary>
        /// Writes all ten columns, ID included, so the caller must supply the new row's ID.
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_RequireSpecialProject]([ID],[OperationID],[Creator],[AddDate],[DelSign],[Name],[Category],[Price],[OrderNum],[Remark]) values (@ID,@OperationID,@Creator,@AddDate,@DelSign,@Name,@Category,@Price,@OrderNum,@Remark)";
        /// <summary>
        /// Overwrites every non-key column, Creator and AddDate included, so the model must carry
        /// their current values; a null one is written as NULL.
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_RequireSpecialProject] set [OperationID]=@OperationID,[Creator]=@Creator,[AddDate]=@AddDate,[DelSign]=@DelSign,[Name]=@Name,[Category]=@Category,[Price]=@Price,[OrderNum]=@OrderNum,[Remark]=@Remark where [ID]=@ID";

        /// <summary>
        /// Builds one parameter per column, named as in both statements. Null reference or nullable
        /// fields become DBNull.Value so the column is written as NULL. ID, OperationID, DelSign
        /// and Price are assigned without that mapping.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject model)
        {
            return new SqlParameter[] {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = model.ID },
                new SqlParameter("@OperationID", SqlDbType.UniqueIdentifier) { Value = model.OperationID },
                new SqlParameter("@Creator", SqlDbType.VarChar, 32) { Value = (object)model.Creator ?? DBNull.Value },
                new SqlParameter("@AddDate", SqlDbType.DateTime) { Value = (object)model.AddDate ?? DBNull.Value },
                new SqlParameter("@DelSign", SqlDbType.Int) { Value = model.DelSign },
                new SqlParameter("@Name", SqlDbType.NVarChar, 64) { Value = (object)model.Name ?? DBNull.Value },
                new SqlParameter("@Category", SqlDbType.NVarChar, 64) { Value = (object)model.Category ?? DBNull.Value },
                new SqlParameter("@Price", SqlDbType.Decimal) { Value = model.Price },
                new SqlParameter("@OrderNum", SqlDbType.Int) { Value = (object)model.OrderNum ?? DBNull.Value },
                new SqlParameter("@Remark", SqlDbType.NVarChar) { Value = (object)model.Remark ?? DBNull.Value } };
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            // The result of the count query is judged by the helper's Exists.
            SqlParameter[] paras = { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = ID } };
            return DBConnection.GetSqlHelper(customerToken).Exists("select count(1) from [tdTraMS_RequireSpecialProject] where [ID]=@ID", paras);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject model)
        {
            // Returns true only when at least one row was written.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject model)
        {
            // Returns false when no row has the model's ID, since zero rows are affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据（物理删除）
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            SqlParameter[] paras = { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = ID } };
            // Removes the row outright rather than setting DelSign, and returns false when no row
            // had the ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_RequireSpecialProject] where [ID]=@ID", paras, CommandType.Text) > 0;
        }

        /// <summary>
        /// 搜索：值非空的条件直接过滤；IsSearchX 为真时按 X 过滤（X 为空时查 is null），文本用 like
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, Guid? OperationID, bool IsSearchCreator, string Creator, bool IsSearchAddDate, DateTime? AddDate, int? DelSign, bool IsSearchName, string Name, string Category, decimal? Price, bool IsSearchOrderNum, int? OrderNum, bool IsSearchRemark, string Remark, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject, new()
        {
            // "where 1=1" lets every appended condition start with AND, whether or not an earlier
            // one was added.
            StringBuilder strSql = new StringBuilder("select [ID],[OperationID],[Creator],[AddDate],[DelSign],[Name],[Category],[Price],[OrderNum],[Remark] FROM tdTraMS_RequireSpecialProject where 1=1 ");
            List<SqlParameter> paras = new List<SqlParameter>();
            // Adds a condition and its parameter together, with the parameter named after the
            // column. Nothing is added when search is false. A null value adds "is null" with no
            // parameter; for example IsSearchName true with Name null adds " AND [Name] is null ".
            void Where(bool search, string column, string op, SqlDbType type, object value)
            {
                if (!search) return;
                if (value == null) { strSql.Append(" AND [" + column + "] is null "); return; }
                strSql.Append(" AND [" + column + "] " + op + " @" + column + " ");
                paras.Add(new SqlParameter("@" + column, type) { Value = value });
            }
            // For ID, OperationID, DelSign, Category and Price the search flag is "value != null",
            // so these only filter by value and can never select NULL.
            Where(ID != null, "ID", "=", SqlDbType.UniqueIdentifier, ID);
            Where(OperationID != null, "OperationID", "=", SqlDbType.UniqueIdentifier, OperationID);
            // like gets the value unchanged, so the caller supplies any % or _ wildcards; "abc"
            // without them matches only "abc".
            Where(IsSearchCreator, "Creator", "like", SqlDbType.VarChar, Creator);
            Where(IsSearchAddDate, "AddDate", "=", SqlDbType.DateTime, AddDate);
            Where(DelSign != null, "DelSign", "=", SqlDbType.Int, DelSign);
            Where(IsSearchName, "Name", "like", SqlDbType.NVarChar, Name);
            Where(Category != null, "Category", "like", SqlDbType.NVarChar, Category);
            Where(Price != null, "Price", "=", SqlDbType.Decimal, Price);
            Where(IsSearchOrderNum, "OrderNum", "=", SqlDbType.Int, OrderNum);
            Where(IsSearchRemark, "Remark", "like", SqlDbType.NVarChar, Remark);

            // The same array goes to DoPageInfo and ExecuteDataTable, so the paged SQL may bind
            // only these parameters.
            SqlParameter[] paraarr = paras.ToArray();
            string doresult = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paraarr, pageInfo);
            DataTable datatable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(doresult, paraarr, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialProject.DataTableToArray<T>(datatable);
        }
    }
}
