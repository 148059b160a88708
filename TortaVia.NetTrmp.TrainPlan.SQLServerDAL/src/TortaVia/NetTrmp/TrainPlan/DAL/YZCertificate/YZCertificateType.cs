/*
 * Reads and writes certificate type rows in tdTraMS_YZCertificateType, and builds two yearly
 * reports over the user-assignment and application tables. Every call runs its SQL on the helper
 * that DBConnection.GetSqlHelper returns for the customerToken. Add and Update share GetModelPara,
 * so the insert and update statements bind the same ten named parameters. Search and the reports
 * build their WHERE clauses step by step and add a parameter to the list only when its filter is
 * present. ImportMuliDataApply reuses the application table's insert statement and parameter
 * builder, and hands a whole batch to SqlHelper_Extend.ExeMulitSqlWithTrans in one call.
 */
using TortaVia.NetTrmp.TrainPlan.IDAL.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.DAL.YZCertificate
{
	/// <summary>
	/// Data access for certificate types in tdTraMS_YZCertificateType, plus the reports and batch
	/// import that join types, users and applications.
	/// </summary>
	public class YZCertificateType:IYZCertificateType 
    {
        #region SQL语句

        /// <summary>
        /// Each column pairs with the placeholder at the same position in VALUES. The placeholders
        /// bind by name to the parameters from GetModelPara, so a new column has to be added here,
        /// in updatesql and in GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_YZCertificateType]([TypeId],Name,[TypeName],[TypeCode],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[DeleteSign],CompanyId) values (@TypeId,@Name,@TypeName,@TypeCode,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@DeleteSign,@CompanyId)";

        /// <summary>
        /// Every column except the key is overwritten, Creator and CreateTime included, so an
        /// update must carry the original creation values or they are replaced. TypeId in WHERE
        /// picks the row.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_YZCertificateType] set  Name=@Name, [TypeName]=@TypeName,[TypeCode]=@TypeCode,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[DeleteSign]=@DeleteSign,CompanyId=@CompanyId WHERE [TypeId]=@TypeId";
        #endregion

        #region 自有函数

        #region 获取命令
        /// <summary>
        /// 根据数据模型获取SqlParameter[]参数
        /// </summary>
        /// <param name="model">数据模型</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.YZCertificate.YZCertificateType model)
        {
            // A new array is built on each call, so no SqlParameter is shared between commands.
            // Nullable members are sent as DBNull.Value when null, so the column becomes NULL;
            // TypeId, Name, CreateTime and DeleteSign are passed as they are.
            SqlParameter[] paras = {
                new SqlParameter("@TypeId",SqlDbType.UniqueIdentifier) { SqlValue = model.TypeId},
                new SqlParameter("@Name",SqlDbType.NVarChar) { SqlValue = model.Name},
                new SqlParameter("@TypeName",SqlDbType.NVarChar) { SqlValue = model.TypeName??(object)DBNull.Value},
                new SqlParameter("@TypeCode",SqlDbType.Int) { SqlValue = model.TypeCode??(object)DBNull.Value},
                new SqlParameter("@Creator",SqlDbType.VarChar) { SqlValue = model.Creator??(object)DBNull.Value},
                new SqlParameter("@CreateTime",SqlDbType.DateTime) { SqlValue = model.CreateTime},
                new SqlParameter("@UpdateUser",SqlDbType.VarChar) { SqlValue = model.UpdateUser??(object)DBNull.Value},
                new SqlParameter("@UpdateTime",SqlDbType.DateTime) { SqlValue = model.UpdateTime??(object)DBNull.Value},
                new SqlParameter("@DeleteSign",SqlDbType.Int) { SqlValue = model.DeleteSign},
                new SqlParameter("@CompanyId",SqlDbType.VarChar) { SqlValue = model.CompanyId??(object)DBNull.Value}               
			};
            return paras;
        }
        #endregion

        #region 添加
        public bool Add(string customerToken, Model.YZCertificate.YZCertificateType model)
        {
            string sql = insertsql;
            // Returns true when the insert affects at least one row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 更新
        public bool Update(string customerToken, Model.YZCertificate.YZCertificateType model)
        {
            string sql = updatesql;
            // Returns false when no row has the model's TypeId, because then zero rows are
            // affected.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, GetModelPara(model), CommandType.Text) > 0;
        }
        #endregion

        #region 删除
        /// <summary>
        /// This removes only the type row; the users assigned to it in tdTraMS_YZCertificaterUser
        /// are left in place.
        /// </summary>
        public bool Delete(string customerToken, Guid TypeId)
        {
            string sql = "DELETE FROM [tdTraMS_YZCertificateType] WHERE " +
" [TypeId]=@TypeId ";
            SqlParameter paraTypeId = new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier) { SqlValue = TypeId };

            // The result is true only if a row with that TypeId existed and was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, new SqlParameter[] { paraTypeId }, CommandType.Text) > 0;
        }
        #endregion

        #region 查询


        /// <summary>
        /// 假删除
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="TypeId"></param>
        /// <returns></returns>
        public bool FalseDelete(string customerToken, Guid TypeId)
        {
            // Sets DeleteSign=1 on every tdTraMS_YZCertificaterUser row with this TypeId; the type
            // row in tdTraMS_YZCertificateType is not changed by this statement. The statement
            // list and the parameter list each hold one entry and are paired by index.
            List<string> listSql = new List<string>();
            List<IList<SqlParameter>> listSPList = new List<IList<SqlParameter>>();
            SqlParameter[] sqlPara = new SqlParameter[] { new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier, 16) };
            sqlPara[0].Value = TypeId;
            listSql.Add("update tdTraMS_YZCertificaterUser set DeleteSign=1 where TypeId=@TypeId");
            listSPList.Add(sqlPara);
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(listSql, listSPList, false);
        }



        public List<T> Search<T>(string customerToken, Guid? TypeId, string Name, string TypeName, int? TypeCode, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? DeleteSign, string CompanyId, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : Model.YZCertificate.YZCertificateType, new()
        {
            StringBuilder sqlStr = new StringBuilder();
            List<SqlParameter> listSqlPara = new List<SqlParameter>();

            // WHERE 1=1 lets every optional filter below start with AND, whichever ones are
            // present. With no filters every row is returned, including rows marked deleted unless
            // DeleteSign is given.
            sqlStr.Append("SELECT * FROM [tdTraMS_YZCertificateType] WHERE 1=1 ");

            if (TypeId != null)
            {
                sqlStr.Append(" AND [TypeId] = @TypeId ");
                SqlParameter para = new SqlParameter("@TypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TypeId.Value };
                listSqlPara.Add(para);
            }
            if (!string.IsNullOrEmpty(Name))
            {
                sqlStr.Append(" AND [Name] like @Name ");
                // Name is wrapped in % for a contains match, and an empty Name is skipped;
                // TypeName below is wrapped too but is skipped only when null, so "" turns into
                // "%%" and matches every non-null TypeName.
                SqlParameter para = new SqlParameter("@Name", SqlDbType.NVarChar, 32) { SqlValue = "%" + Name + "%" };
                listSqlPara.Add(para);
            }
            if (TypeName != null)
            {
                sqlStr.Append(" AND [TypeName] like @TypeName ");
                SqlParameter para = new SqlParameter("@TypeName", SqlDbType.NVarChar, 32) { SqlValue = "%" + TypeName + "%" };
                listSqlPara.Add(para);
            }
            if (TypeCode != null)
            {
                sqlStr.Append(" AND [TypeCode] = @TypeCode ");
                SqlParameter para = new SqlParameter("@TypeCode", SqlDbType.Int, 4) { SqlValue = TypeCode.Value };
                listSqlPara.Add(para);
            }
            // Creator goes to LIKE with no added wildcards, so it matches exactly unless the
            // caller puts in % or _. UpdateUser below works the same way.
            if (Creator != null)
            {
                sqlStr.Append(" AND [Creator] like @Creator ");
                SqlParameter para = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                listSqlPara.Add(para);
            }
            // CreateTime and UpdateTime are compared with =, so a value matches only rows stored
            // at that exact instant, time part included.
            if (CreateTime != null)
            {
                sqlStr.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter para = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                listSqlPara.Add(para);
            }
            if (UpdateUser != null)
            {
                sqlStr.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter para = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                listSqlPara.Add(para);
            }
            if (UpdateTime != null)
            {
                sqlStr.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter para = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                listSqlPara.Add(para);
            }
            if (DeleteSign != null)
            {
                sqlStr.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter para = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                listSqlPara.Add(para);
            }

            if (!string.IsNullOrEmpty(CompanyId))
            {
                // This matches the company itself and any id that starts with it and a colon; for
                // example "A1" matches "A1" and "A1:B2" but not "A10". The placeholder is spelled
                // @companyID while the parameter is @CompanyId; SQL Server parameter names are
                // case-insensitive, so they bind.
                sqlStr.Append(" AND (CompanyId=@companyID or CompanyId like @companyID+':%')  ");
                SqlParameter para =
                    new SqlParameter("@CompanyId", SqlDbType.VarChar, 32) { SqlValue = CompanyId };
                listSqlPara.Add(para);
            }



            SqlParameter[] paras = listSqlPara.ToArray();
            // Paging is done the same way as in the user search, with the filter parameters reused
            // for the rewritten statement.
            string Str = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sqlStr, paras, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(Str, paras, CommandType.Text);
            // Rows are mapped to instances of T by the model's static DataTableToList. T needs a
            // parameterless constructor, which the new() constraint requires.
            return TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateType.DataTableToList<T>(dt);

        }


        /// <summary>
        /// 获取人员证件关系
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <param name="year"></param>
        /// <returns></returns>
        public DataTable GetUserTable(string customerToken, string companyId,int year)
        {
            StringBuilder sqlStr = new StringBuilder();
            List<SqlParameter> listSqlPara = new List<SqlParameter>();
            // Each assignment row is joined to every application with the same Username and to its
            // type, so a user with several applications gives several copies of each assignment.
            sqlStr.Append(" select a.TypeId, a.Username, c.CompanyId, c.Name from  tdTraMS_YZCertificaterUser" +
                          " a " +
                          " left join [tdTraMS_YZCertificateApply]" +
                          " b on a.Username = b.Username left join tdTraMS_YZCertificateType" +
                          " c on c.TypeId= a.TypeId where 1=1 ");
            if (!string.IsNullOrEmpty(companyId))
            {
                // Comparing c.CompanyId in WHERE drops rows with no matching type, so the left
                // join to the type table behaves like an inner join whenever a company filter is
                // given.
                sqlStr.Append(" AND (c.CompanyId=@companyId or c.CompanyId like @companyId+':%')  ");
                SqlParameter para = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                listSqlPara.Add(para);
            }

            // [Year] is not qualified; this works only while just one of the joined tables has a
            // Year column, and filtering in WHERE also drops users without a matching application.
            sqlStr.Append(" AND [Year] = @year ");
            SqlParameter para1 = new SqlParameter("@year", SqlDbType.Int, 32) { SqlValue = year };
            listSqlPara.Add(para1);
            // Grouping by exactly the selected columns works like DISTINCT: it folds those copies
            // into one row per TypeId, Username, CompanyId and Name. The year is always required,
            // so this report and the next have no all-years form.
            sqlStr.Append("group by  a.TypeId, a.Username, c.CompanyId, c.Name");
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlStr.ToString(), listSqlPara.ToArray(), CommandType.Text);
        }



        /// <summary>
        /// 获取人员证件与申请类型不一致的数据
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public DataTable GetNotUserTable(string customerToken, string companyId,int year)
        {
            StringBuilder sqlStr = new StringBuilder();
            List<SqlParameter> listSqlPara = new List<SqlParameter>();
            // Returns each applicant Username once if it has no row at all in
            // tdTraMS_YZCertificaterUser, whatever its TypeId. The company and year filters
            // appended below apply to the application table, the only table in the outer query.
            sqlStr.Append("select distinct Username from [tdTraMS_YZCertificateApply] where " +
                          " Username not in(select Username from  tdTraMS_YZCertificaterUser" +
                          " )");
            if (!string.IsNullOrEmpty(companyId))
            {
                sqlStr.Append(" AND (CompanyId=@companyId or CompanyId like @companyId+':%')  ");
                SqlParameter para = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
                listSqlPara.Add(para);
            }
            sqlStr.Append(" AND [Year] = @year ");
            SqlParameter para1 = new SqlParameter("@year", SqlDbType.Int, 32) { SqlValue = year };
            listSqlPara.Add(para1);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlStr.ToString(), listSqlPara.ToArray(), CommandType.Text);
        }



        //添加一批数据
        public bool ImportMuliDataApply(string customerToken, List<YZCertificateApply> addList)
        {
            List<string> sqlList = new List<string>();
            List<SqlParameter[]> parasList = new List<SqlParameter[]>();

            // One insert statement per model, kept aligned by index with its parameter array. For
            // example, three models give three copies of YZCertificateApply.insertsql and three
            // arrays in the same order.
            foreach (YZCertificateApply model in addList)
            {
                sqlList.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YZCertificate.YZCertificateApply.insertsql);
                // Each statement gets its own parameter array, because a SqlParameter cannot
                // belong to two commands at the same time.
                parasList.Add(TortaVia.NetTrmp.TrainPlan.SQLServerDAL.YZCertificate.YZCertificateApply.GetModelPara(model));
            }
            // The bool result of the batch call is returned unchanged.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlList, parasList, false, null);
        }
        #endregion



        #endregion
    }
}
