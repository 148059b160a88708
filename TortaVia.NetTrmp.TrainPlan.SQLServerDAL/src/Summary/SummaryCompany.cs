/*
 * Reads and writes the tdTraMS_SummaryCompany table, which links companies to summary nodes. Each
 * method passes customerToken to DBConnection.GetSqlHelper to get the database helper for that
 * call. Add and Update both build their parameters through GetModelPara, so the two static SQL
 * strings and that method must keep the same parameter names. Search builds a filtered SELECT, has
 * SqlHelper_Extend.DoPageInfo turn it into the paged SQL that is run, and converts the rows into
 * model objects. AddCompaniesUnderNode replaces all of a node's company rows with a delete
 * followed by one insert per company, handed as one batch to ExeMulitSqlWithTrans.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;




namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary

{
    public class SummaryCompany : TortaVia.NetTrmp.TrainPlan.IDAL.Summary.ISummaryCompany
    {







        /// <summary>
        /// The caller supplies every column, including the key, so model.SummaryCompanyId must
        /// already be set before Add is called.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_SummaryCompany]([SummaryCompanyId],[SummaryNodeId],[CompanyId],[AddTime],[Creator],[UpdateTime],[UpdatePerson],[DelSign]) values (@SummaryCompanyId,@SummaryNodeId,@CompanyId,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";
        /// <summary>
        /// Writes every non-key column, so a model field left null (SummaryNodeId, CompanyId,
        /// UpdateTime, UpdatePerson) sets that column to NULL rather than leaving it as it was.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_SummaryCompany] set [SummaryNodeId]=@SummaryNodeId,[CompanyId]=@CompanyId,[AddTime]=@AddTime,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [SummaryCompanyId]=@SummaryCompanyId";       

        /// <summary>
        /// Builds the eight parameters shared by insertsql and updatesql. Nullable model fields are
        /// mapped to DBNull.Value so that they reach the table as NULL. Creator, AddTime and
        /// DelSign are passed as they are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model)
        {
           
            SqlParameter[] parameters = {
					new SqlParameter("@SummaryCompanyId", SqlDbType.UniqueIdentifier){SqlValue=model.SummaryCompanyId},
					new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier){SqlValue=model.SummaryNodeId==null?DBNull.Value:(object)model.SummaryNodeId},
					new SqlParameter("@CompanyId", SqlDbType.VarChar){SqlValue=(object)model.CompanyId??DBNull.Value},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime==null?DBNull.Value:(object)model.UpdateTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue=(object)model.UpdatePerson??DBNull.Value},
					new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign}
            };
            return parameters;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model)
        {
            // True when at least one row was inserted. A duplicate key or any other database error
            // is not caught here and reaches the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany model)
        {
            // The row is matched on SummaryCompanyId, so this returns false when no row has that
            // key.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Removes the row outright instead of setting DelSign, and returns false when the key is
        /// not found.
        /// </summary>
        public bool Delete(string customerToken, Guid SummaryCompanyId)
        {
            string sql = @"DELETE FROM [tdTraMS_SummaryCompany] WHERE  [SummaryCompanyId]=@SummaryCompanyId ";
            SqlParameter[] parameters = { new SqlParameter("@SummaryCompanyId", SqlDbType.UniqueIdentifier){SqlValue=SummaryCompanyId} };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// Each non-null argument adds one AND condition and its parameter. If every filter is
        /// null, all rows are returned, subject to paging. The string filters use LIKE with the
        /// value exactly as given, so the caller must add any wildcards. For example, CompanyId
        /// "A%" matches every id that starts with A, while "A" matches only "A".
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? SummaryCompanyId, Guid? SummaryNodeId, string CompanyId, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // WHERE 1=1 lets each optional filter begin with AND, whether or not an earlier filter
            // was added.
            strSql.Append("SELECT * FROM [tdTraMS_SummaryCompany] WHERE 1=1 ");

            if (SummaryCompanyId != null)
            {
                strSql.Append(" AND [SummaryCompanyId] = @SummaryCompanyId ");
                SqlParameter parameter = new SqlParameter("@SummaryCompanyId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SummaryCompanyId.Value };
                paramList.Add(parameter);
            }
            if (SummaryNodeId != null)
            {
                strSql.Append(" AND [SummaryNodeId] = @SummaryNodeId ");
                SqlParameter parameter = new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SummaryNodeId.Value };
                paramList.Add(parameter);
            }
            if (CompanyId != null)
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter parameter = new SqlParameter("@CompanyId", SqlDbType.VarChar, 256) { SqlValue = CompanyId };
                paramList.Add(parameter);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                paramList.Add(parameter);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 64) { SqlValue = Creator };
                paramList.Add(parameter);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paramList.Add(parameter);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter parameter = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 64) { SqlValue = UpdatePerson };
                paramList.Add(parameter);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                paramList.Add(parameter);
            }
            var parameters = paramList.ToArray();

            // DoPageInfo gets the builder, the parameters and pageInfo, and returns the SQL text
            // that is run next. The same parameter array is passed to ExecuteDataTable, so every
            // name added above must appear in that text.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
            // The model's DataTableToList maps the rows to T, which the constraint requires to
            // derive from the model and to have a parameterless constructor.
            return TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryCompany.DataTableToList<T>(dt);
        }

        #region 节点组成员
        /// <summary>
        /// 将指定的公司组成一个节点
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="g_node_id"></param>
        /// <param name="Creator"></param>
        /// <param name="companies">公司列表业务账务</param>
        /// <returns></returns>
        public bool AddCompaniesUnderNode(string customerToken, Guid g_node_id, string Creator, string[] companies)
        {
            // A null or empty list returns false and changes nothing, so this method cannot be
            // used to clear a node's companies.
            if (companies == null || companies.Length < 1)
                return false;
            List<SqlParameter[]> paraList = new List<SqlParameter[]>();
            List<string> list = new List<string>();
            // The delete comes first, so the node's old membership is replaced rather than merged.
            // A company that appears twice in companies gets two rows.
            list.Add("delete from tdTraMS_SummaryCompany where SummaryNodeId=@SummaryNodeId");
            paraList.Add(new SqlParameter[] { new SqlParameter() { ParameterName = "@SummaryNodeId", SqlDbType = SqlDbType.UniqueIdentifier, SqlValue = g_node_id } });
            foreach (var company in companies)
            {
                // The server generates the key and AddTime through NEWID() and getdate().
                // UpdateTime, UpdatePerson and DelSign are not set by this statement.
                list.Add("insert into tdTraMS_SummaryCompany (SummaryCompanyId,SummaryNodeId,CompanyId,AddTime,creator) values(NEWID(),@SummaryNodeId,@CompanyId,getdate(),@creator)");
                paraList.Add(
                    new SqlParameter[] {
                        new SqlParameter() { ParameterName = "@SummaryNodeId", SqlDbType = SqlDbType.UniqueIdentifier, SqlValue = (object)g_node_id??DBNull.Value},
                        new SqlParameter() { ParameterName = "@CompanyId", SqlDbType = SqlDbType.NVarChar, SqlValue = company },
                        new SqlParameter() { ParameterName = "@Creator", SqlDbType = SqlDbType.VarChar, SqlValue = Creator }
                    }
                );
            }

            // Statements and parameter arrays are paired by position, so list and paraList must
            // stay the same length and in the same order.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), list, paraList);
        }

        #endregion
    }


}
