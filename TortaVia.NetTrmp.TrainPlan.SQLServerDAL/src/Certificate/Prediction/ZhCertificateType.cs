/*
 * Maps ZhCertificateType model objects to rows of the tdTraMS_ZhCertificateType table, with
 * insert, update, delete by ID and a filtered, paged search. Each operation gets its database
 * helper from DBConnection.GetSqlHelper using the customer token, so the token picks the target
 * database on every call. Insert and update share one parameter set built by GetModelPara. Search
 * adds a filter for each argument that is not null and converts the returned rows back into the
 * requested model type.
 */
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Certificate.Prediction
{
    using TortaVia.NetTrmp.Common.Model;
    using TortaVia.NetTrmp.TrainPlan.IDAL.Certificate.Prediction;
    using TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction;
    using TortaVia.Utility.DataBase;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;

    /// <summary>
    /// ZhCertificateType数据访问实现类。
    /// </summary>
    public class ZhCertificateType : IZhCertificateType
    {
        /// <summary>
        /// Column values come from GetModelPara, so the parameter names here must match the ones it
        /// creates.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_ZhCertificateType]" +
                                                     "([ID],[Name],[PID],[DelSign]) values " +
                                                     "(@ID,@Name,@PID,@DelSign)";

        public static readonly string updatesql = "update [tdTraMS_ZhCertificateType] set " +
                                                         "[Name]=@Name,[PID]=@PID,[DelSign]=@DelSign " +
                                                         "WHERE [ID]=@ID";

        /// <summary>
        /// Builds the four parameters shared by insertsql and updatesql. Name and PID become
        /// DBNull.Value when null, so the columns are written as SQL NULL. ID and DelSign are
        /// passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType model)
        {
            SqlParameter[] para = new SqlParameter[] {new SqlParameter("@ID",SqlDbType.UniqueIdentifier)
                                                                           {
                                                                               SqlValue = model.ID,
                                                                           },
                    new SqlParameter("@Name",SqlDbType.NVarChar)
                                                                           {
                                                                               SqlValue = model.Name??(Object)DBNull.Value,
                                                                           },
                    new SqlParameter("@PID",SqlDbType.UniqueIdentifier)
                                                                           {
                                                                               SqlValue = model.PID??(Object)DBNull.Value,
                                                                           },
                    new SqlParameter("@DelSign",SqlDbType.Int)
                                                                           {
                                                                               SqlValue = model.DelSign,
                                                                           }                 };
            return para;
        }

        /// <summary>
        /// 增加一个数据对象。
        /// </summary>
        /// <param name="model">要增加的数据对象。</param>
        /// <returns>是否增加成功。</returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType model)
        {
            // ExecuteNonQuery returns the number of affected rows, so a single-row insert gives 1
            // and the method returns true.
            int count = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model));
            return count > 0;
        }

        /// <summary>
        /// 更新模型对象。
        /// </summary>
        /// <param name="model">模型对象。</param>
        /// <returns>是否更新成功。</returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType model)
        {
            // If no row has the model's ID, the count is 0 and the method returns false; no row is
            // inserted in that case.
            int count = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model));
            return count > 0;
        }

        /// <summary>
        /// 删除一个数据对象。
        /// </summary>
        /// <param name="customerToken">数据库客户端标示</param>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // Removes the row itself rather than setting DelSign.
            strSql.Append("DELETE FROM [tdTraMS_ZhCertificateType] WHERE  [ID]=@ID ");
            SqlParameter[] parameters =  {
					new SqlParameter("@ID",SqlDbType.UniqueIdentifier){SqlValue = ID }			};
            int result = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters);
            // False means no row had that ID.
            return result > 0;
        }
        /// <summary>
        /// 获得数据对象列表。
        /// </summary>
        /// <returns>数据对象列表。</returns>
        public List<T> Search<T>(string customerToken,Guid? ID, string Name, Guid? PID, int? DelSign,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType, new()
        {
            StringBuilder strSearch = new StringBuilder();
            List<SqlParameter> pList = new List<SqlParameter>();
            // "WHERE 1=1" lets every optional filter below start with " AND " whether or not any
            // filter came before it.
            strSearch.Append("SELECT * FROM [tdTraMS_ZhCertificateType] WHERE 1=1 ");
            if (ID != null)
            {
               strSearch.Append(" AND [ID] = @ID ");
               SqlParameter pID = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ID.Value };
               pList.Add(pID);
            }
            if (Name != null)
            {
               // Name is passed to LIKE without added wildcards, so the caller must include % for
               // a partial match. For example, "%bolt%" matches any name containing "bolt", while
               // "bolt" matches only that exact text. An empty string is not null, so it still
               // adds this filter.
               strSearch.Append(" AND [Name] like @Name ");
               // The parameter is declared with a length of 32 characters.
               SqlParameter pName = new SqlParameter("@Name", SqlDbType.NVarChar, 32) { SqlValue = Name };
               pList.Add(pName);
            }
            if (PID != null)
            {
               strSearch.Append(" AND [PID] = @PID ");
               SqlParameter pPID = new SqlParameter("@PID", SqlDbType.UniqueIdentifier, 16) { SqlValue = PID.Value };
               pList.Add(pPID);
            }
            if (DelSign != null)
            {
               strSearch.Append(" AND [DelSign] = @DelSign ");
               SqlParameter pDelSign = new SqlParameter("@DelSign", SqlDbType.Int,4) { SqlValue = DelSign.Value };
               pList.Add(pDelSign);
            }

            // With ID null, Name "%bolt%" and DelSign 0, the query ends in "AND [Name] like @Name
            // AND [DelSign] = @DelSign", and this array holds those two parameters.
            SqlParameter[] parameters = pList.ToArray();
            // DoPageInfo receives the built WHERE query and pageInfo and returns the SQL string
            // that is actually executed.
            string strSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSearch, parameters, pageInfo);
            // The same parameter array is passed to the final statement, so every @name added to
            // strSearch must have a matching entry in pList.
            DataTable data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql, parameters);
            // Each row becomes an instance of T, which the generic constraint requires to have a
            // parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Certificate.Prediction.ZhCertificateType.DataTableToList<T>(data);
        }
    }
}
