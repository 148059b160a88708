/*
 * Reads and writes rows of tdTraMS_RequireSpecialPeople, using the database connection that
 * DBConnection returns for a customer token. Each row holds the Guids ApplD, OperationID and
 * ProjectID, a Category and a Num. Add and Update share GetModelPara, which fills the named
 * parameters of the fixed insert and update statements from a model. Exists and Delete target one
 * row by its Guid key. Search appends a condition for each argument that is set, passes the query
 * with pageInfo to SqlHelper_Extend.DoPageInfo, runs the SQL that comes back and converts the
 * resulting table to model objects.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    public class RequireSpecialPeople : IRequireSpecialPeople
    {
        #region Common Function

        /// <summary>
        /// The column and parameter are spelt ApplD here, in the update statement and in Search, so
        /// renaming it means changing all of them together.
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_RequireSpecialPeople]([ID],[ApplD],[OperationID],[ProjectID],[AddDate],[DelSign],[Creator],[Category],[Num]) values (@ID,@ApplD,@OperationID,@ProjectID,@AddDate,@DelSign,@Creator,@Category,@Num)";
        /// <summary>
        /// The where clause is the only place ID appears, so an update keeps the key and affects no
        /// row when the ID is absent.
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_RequireSpecialPeople] set [ApplD]=@ApplD,[OperationID]=@OperationID,[ProjectID]=@ProjectID,[AddDate]=@AddDate,[DelSign]=@DelSign,[Creator]=@Creator,[Category]=@Category,[Num]=@Num where [ID]=@ID";

        public RequireSpecialPeople()
        {
        }

        /// <summary>
        /// 组装RequireSpecialPeople的model成SQL语句的参数
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople model)
        {
            // The assignments below use indexes, so the order of this array must stay in step with
            // them. Category is NVarChar while Creator is VarChar, so only Category is sent as
            // Unicode text.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ApplD", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@OperationID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ProjectID", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@AddDate", SqlDbType.DateTime),
					new SqlParameter("@DelSign", SqlDbType.Int,4),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@Category", SqlDbType.NVarChar,32),
					new SqlParameter("@Num", SqlDbType.Int,4)};
            parameters[0].Value = model.ID;
            // The Guid columns, DelSign, Creator and Num are passed as they are; only AddDate and
            // Category are converted to DBNull when missing.
            parameters[1].Value = model.ApplD;
            parameters[2].Value = model.OperationID;
            parameters[3].Value = model.ProjectID;
            // A null AddDate is sent as DBNull.Value, because ADO.NET treats a null parameter
            // Value as not supplied.
            if (model.AddDate == null) parameters[4].Value = DBNull.Value; else parameters[4].Value = model.AddDate;
            parameters[5].Value = model.DelSign;
            parameters[6].Value = model.Creator;
            // A Category that is empty or only whitespace is stored as NULL. For example, a
            // Category of " " saves NULL, and Search matches that row when IsSearchCategory is
            // true and Category is blank.
            if (string.IsNullOrWhiteSpace(model.Category)) parameters[7].Value = DBNull.Value; else parameters[7].Value = model.Category;
            parameters[8].Value = model.Num;


            return parameters;
        }
        #endregion  

        #region 基本方法 | 重载方法

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) counts the rows with this key, and SqlHelper_Extend.Exists turns that count
            // into the boolean result.
            strSql.Append("select count(1) from [tdTraMS_RequireSpecialPeople]");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)); paras[paras.Count - 1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), paras.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople model)
        {
            // Returns true when at least one row was inserted; any exception from executing the
            // statement is not caught here and reaches the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople model)
        {
            // Returns false when no row carries the model's ID, because zero affected rows fails
            // the > 0 test.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_RequireSpecialPeople] ");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16)); paras[paras.Count - 1].Value = ID;
            // Deleting an ID that is not present returns false rather than throwing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// 搜索
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID,
            Guid? ApplD,
            Guid? OperationID,
            Guid? ProjectID,
            bool IsSearchAddDate,
            DateTime? AddDate,
            int? DelSign,
            string Creator,
            bool IsSearchCategory,
            string Category,
            int? Num,
            PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();
            // The constant condition 1=1 lets each filter below be appended as " AND ..."
            // regardless of which filters came before it.
            strSql.Append(@"select [ID],[ApplD],[OperationID],[ProjectID],[AddDate],[DelSign],[Creator],[Category],[Num] FROM tdTraMS_RequireSpecialPeople where 1=1 ");
            // Each Guid filter applies only when its argument has a value, and it matches exactly.
            if (ID != null) { strSql.Append(" AND [ID] = @ID "); SqlParameter sqlPara = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16); sqlPara.Value = ID; paras.Add(sqlPara); }
            if (ApplD != null) { strSql.Append(" AND [ApplD] = @ApplD "); SqlParameter sqlPara = new SqlParameter("@ApplD", SqlDbType.UniqueIdentifier, 16); sqlPara.Value = ApplD; paras.Add(sqlPara); }
            if (OperationID != null) { strSql.Append(" AND [OperationID] = @OperationID "); SqlParameter sqlPara = new SqlParameter("@OperationID", SqlDbType.UniqueIdentifier, 16); sqlPara.Value = OperationID; paras.Add(sqlPara); }
            if (ProjectID != null) { strSql.Append(" AND [ProjectID] = @ProjectID "); SqlParameter sqlPara = new SqlParameter("@ProjectID", SqlDbType.UniqueIdentifier, 16); sqlPara.Value = ProjectID; paras.Add(sqlPara); }

            // If IsSearchAddDate is false, AddDate is ignored. If it is true, a null AddDate
            // requires a NULL column and a date that is set requires an exact match.
            if (IsSearchAddDate && AddDate != null)
            {
                strSql.Append(" AND [AddDate] = @AddDate ");
                SqlParameter sqlPara = new SqlParameter("@AddDate", SqlDbType.DateTime);
                sqlPara.Value = AddDate;
                paras.Add(sqlPara);
            }
            else if (IsSearchAddDate && AddDate == null)
                strSql.Append(" AND [AddDate] is null ");
            if (DelSign != null) { strSql.Append(" AND [DelSign] = @DelSign "); SqlParameter sqlPara = new SqlParameter("@DelSign", SqlDbType.Int, 4); sqlPara.Value = DelSign; paras.Add(sqlPara); }
            // Creator has no search flag, so a blank value adds no filter and rows with a NULL
            // creator cannot be selected. Any other text goes to like as given, so it matches
            // exactly unless the caller includes wildcards.
            if (!string.IsNullOrWhiteSpace(Creator)) { strSql.Append(" AND [Creator] like @Creator "); SqlParameter sqlPara = new SqlParameter("@Creator", SqlDbType.VarChar, 32); sqlPara.Value = Creator; paras.Add(sqlPara); }

            // IsSearchCategory chooses the case. If it is false, Category is ignored. If it is
            // true and Category is blank, the column must be NULL. If it is true and Category has
            // text, the column must match with like.
            if (IsSearchCategory && string.IsNullOrWhiteSpace(Category))
                strSql.Append(" AND [Category] is null ");
            else if (IsSearchCategory && !string.IsNullOrWhiteSpace(Category))
            {
                strSql.Append(" AND [Category] like @Category "); SqlParameter sqlPara = new SqlParameter("@Category", SqlDbType.NVarChar, 32); sqlPara.Value = Category; paras.Add(sqlPara);
            }

            // Num, like DelSign, filters only when it has a value, and it cannot ask for NULL.
            if (Num != null) { strSql.Append(" AND [Num] = @Num "); SqlParameter sqlPara = new SqlParameter("@Num", SqlDbType.Int, 4); sqlPara.Value = Num; paras.Add(sqlPara); }

            SqlParameter[] paraarr = paras.ToArray();
            // The filter query and the final query share paraarr, so the SQL that DoPageInfo
            // returns must keep the parameter names added above.
            string doresult = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paraarr, pageInfo);

            // The SQL returned by DoPageInfo runs here rather than strSql, and DataTableToArray
            // maps each row into a T.
            DataTable datatable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(doresult, paraarr, CommandType.Text); 
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireSpecialPeople.DataTableToArray<T>(datatable);
        }
        #endregion
    }
}
