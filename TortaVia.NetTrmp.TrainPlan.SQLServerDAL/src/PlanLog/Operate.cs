/*
 * Reads and writes rows of the operation log table for a single customer database. The helper that
 * runs each command comes from DBConnection.GetSqlHelper(customerToken). Add and Update share
 * GetModelPara to turn a model into named parameters for the static insert and update statements.
 * Delete binds only the RecordId. Search appends an AND clause and a matching parameter for each
 * filter that is given. It hands the query to DoPageInfo for paging, runs the result and converts
 * the rows to T. The class keeps no instance state beyond its static SQL strings.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanLog;
using TortaVia.NetTrmp.TrainPlan.Model.PlanLog;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanLog
{
    /// <summary>
    /// [tdTraMS_PlanLogOperate](运输日志-操作日志表)
    /// </summary>
    public class Operate : IOperate
    {
        /// <summary>
        /// The constructor sets nothing, and each method gets its helper per call from
        /// customerToken, so one instance can serve different customer databases.
        /// </summary>
        public Operate()
        { }

        /// <summary>
        /// insert(客户端无自增列)
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_PlanLogOperate]([RecordId],[ProjId],[ProjType],[Username],[Realname],[CompanyId],[CompanyName],[Content],[IP],[AddTime]) values (@RecordId,@ProjId,@ProjType,@Username,@Realname,@CompanyId,@CompanyName,@Content,@IP,@AddTime)";

        /// <summary>
        /// update(客户端无自增列)
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_PlanLogOperate] set [ProjId]=@ProjId,[ProjType]=@ProjType,[Username]=@Username,[Realname]=@Realname,[CompanyId]=@CompanyId,[CompanyName]=@CompanyName,[Content]=@Content,[IP]=@IP WHERE [RecordId]=@RecordId";
      
        /// <summary>
        /// 参数构造(客户端无自增列)
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainPlan.Model.PlanLog.Operate model)
        {
            // The array order follows insertsql. updatesql uses every parameter except @AddTime.
            // An extra unused parameter is allowed.
            SqlParameter[] parameters = new SqlParameter[]{
                    new SqlParameter("@RecordId", System.Data.SqlDbType.UniqueIdentifier){SqlValue=model.RecordId},
                    new SqlParameter("@ProjId", System.Data.SqlDbType.UniqueIdentifier){SqlValue=model.ProjId},
                    new SqlParameter("@ProjType", System.Data.SqlDbType.Int){SqlValue=model.ProjType},
                    new SqlParameter("@Username", System.Data.SqlDbType.VarChar){SqlValue=model.Username},
                    new SqlParameter("@Realname", System.Data.SqlDbType.NVarChar){SqlValue=model.Realname},
                    new SqlParameter("@CompanyId", System.Data.SqlDbType.VarChar){SqlValue=model.CompanyId},
                    new SqlParameter("@CompanyName", System.Data.SqlDbType.NVarChar){SqlValue=model.CompanyName},
                    new SqlParameter("@Content", System.Data.SqlDbType.NVarChar){SqlValue=model.Content},
                    new SqlParameter("@IP", System.Data.SqlDbType.VarChar){SqlValue=model.IP??(object)DBNull.Value},
                    new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue=model.AddTime}};

            return parameters;
        }
        #region  BasicMethod
        #region 增改删

        /// <summary>
        /// 增加一条数据(客户端无自增列)
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate model)
        {
            // RecordId and AddTime are taken from the model as given; this method generates
            // neither, so the caller must fill them in before calling.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据(客户端无自增列)
        /// </summary>
        public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate model)
        {
            // AddTime is not in updatesql's SET list, so an update keeps the time the record was
            // first logged.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken,Guid RecordId)
        {

            // The match is on RecordId alone, so every row with that RecordId is removed.
            string sql = "DELETE FROM [tdTraMS_PlanLogOperate] WHERE  [RecordId]=@RecordId ";

            // The parameter name has to stay @RecordId to match the placeholder in the SQL text
            // above.
            SqlParameter[] paras = new SqlParameter[]{
                new SqlParameter("@RecordId", System.Data.SqlDbType.UniqueIdentifier){SqlValue=RecordId},
                };
            // Returns false when no record has this RecordId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, paras, System.Data.CommandType.Text) > 0;
        }
        /// <summary>
        /// 获取列表(无IsView)
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? RecordId = null, Guid? ProjId = null, int? ProjType = null, string Username = null, string Realname = null, string CompanyId = null, string CompanyName = null, string Content = null, string IP = null, PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanLog.Operate, new()
        {
            // strSql and paras are built together: each placeholder appended to strSql needs a
            // parameter of the same name in paras, or the query fails when it is run.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            // Every parameter defaults to null, so a call with no filters returns every log row,
            // paged only by pageInfo.
            strSql.Append("SELECT * FROM [tdTraMS_PlanLogOperate] WHERE 1=1 ");
            // Guid filters test equality and are added only when a value is given. For example,
            // passing only RecordId gives "WHERE 1=1 AND [RecordId] = @RecordId" with one
            // parameter in paras.
            if (RecordId != null)
            {
                strSql.Append(" AND [RecordId] = @RecordId ");
                SqlParameter temp = new SqlParameter("@RecordId", System.Data.SqlDbType.UniqueIdentifier){SqlValue=RecordId.Value  };
                paras.Add(temp);
            }
            if (ProjId != null)
            {
                strSql.Append(" AND [ProjId] = @ProjId ");
                SqlParameter temp = new SqlParameter("@ProjId", System.Data.SqlDbType.UniqueIdentifier){SqlValue=ProjId.Value  };
                paras.Add(temp);
            }
            // Only null skips this filter, so ProjType 0 is a real filter value that matches rows
            // whose ProjType is 0.
            if (ProjType != null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter temp = new SqlParameter("@ProjType", System.Data.SqlDbType.Int){SqlValue=ProjType.Value  };
                paras.Add(temp);
            }
            // The text filters check only for null, unlike Publish.Search. An empty string still
            // adds a LIKE '' filter, which matches only empty values.
            if (Username != null)
            {
                // The value goes to LIKE unchanged, so wildcards have to come from the caller.
                // "abc" with no % or _ matches only "abc" and acts like an equality test.
                strSql.Append(" AND [Username] like @Username ");
                SqlParameter temp = new SqlParameter("@Username", System.Data.SqlDbType.VarChar){SqlValue=Username  };
                paras.Add(temp);
            }
            if (Realname != null)
            {
                strSql.Append(" AND [Realname] like @Realname ");
                SqlParameter temp = new SqlParameter("@Realname", System.Data.SqlDbType.NVarChar){SqlValue=Realname  };
                paras.Add(temp);
            }
            if (CompanyId != null)
            {
                strSql.Append(" AND [CompanyId] like @CompanyId ");
                SqlParameter temp = new SqlParameter("@CompanyId", System.Data.SqlDbType.VarChar){SqlValue=CompanyId  };
                paras.Add(temp);
            }
            if (CompanyName != null)
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter temp = new SqlParameter("@CompanyName", System.Data.SqlDbType.NVarChar){SqlValue=CompanyName  };
                paras.Add(temp);
            }
            if (Content != null)
            {
                strSql.Append(" AND [Content] like @Content ");
                SqlParameter temp = new SqlParameter("@Content", System.Data.SqlDbType.NVarChar){SqlValue=Content  };
                paras.Add(temp);
            }
            // A null IP is saved as DBNull by GetModelPara, and such NULL rows never match this
            // LIKE filter, whatever pattern is passed.
            if (IP != null)
            {
                strSql.Append(" AND [IP] like @IP ");
                SqlParameter temp = new SqlParameter("@IP", System.Data.SqlDbType.VarChar){SqlValue=IP  };
                paras.Add(temp);
            }

            // The same parameter array is used to build the paged query and to run it.
            var paraArr = paras.ToArray();
            // DoPageInfo takes the filtered query and pageInfo and returns the SQL text that is
            // then run. The helper is fetched again here with the same customerToken, so both
            // calls use the same customer database.
            var sqlPage = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paraArr, pageInfo);
            var list = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlPage, paraArr, System.Data.CommandType.Text);
            // The table returned by ExecuteDataTable goes to the model's DataTableToList<T>, which
            // builds the returned list. T is limited to the log model or a type derived from it,
            // with a parameterless constructor.
            return TrainPlan.Model.PlanLog.Operate.DataTableToList<T>(list);
        }
        #endregion
        #endregion
    }
}
