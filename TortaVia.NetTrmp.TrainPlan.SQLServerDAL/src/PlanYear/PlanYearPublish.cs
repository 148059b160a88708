/*
 * Reads and writes rows of the tdTraMS_PlanYearPublish table, where each row records that one
 * plan-year detail row has been published, for the database chosen by the customer token.
 * GetModelPara turns a model into the parameter set that Add, Update and InsertBatch all bind to
 * the shared insert and update texts. Search builds a filtered query, hands it to the helper's
 * DoPageInfo for paging and maps the result back to models. InsertBatch republishes several detail
 * rows at once. The two list lookups bind one numbered parameter per id to check detail rows
 * before and after publishing.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanYear;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanYear
{
    public class PlanYearPublish : IPlanYearPublish
    {
        public static readonly string insertsql = "insert into [tdTraMS_PlanYearPublish]([PlanYearPublishId],[PlanYearDetailId],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson]) values (@PlanYearPublishId,@PlanYearDetailId,@Creator,@DelSign,@AddTime,@UpdateTime,@UpdatePerson)";

        /// <summary>
        /// Every non-key column is rewritten, so a model field left null is stored as NULL rather
        /// than keeping its old value.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_PlanYearPublish] set [PlanYearDetailId]=@PlanYearDetailId,[Creator]=@Creator,[DelSign]=@DelSign,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson WHERE [PlanYearPublishId]=@PlanYearPublishId";

        /// <summary>
        /// A new array is built on each call, and null fields become DBNull.Value so the column
        /// gets SQL NULL instead of the parameter being treated as not supplied.
        /// </summary>
        public static  SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish model)
        {
            SqlParameter[] parameters = {
					new SqlParameter("@PlanYearPublishId", SqlDbType.UniqueIdentifier){SqlValue = model.PlanYearPublishId},
					new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier){SqlValue = model.PlanYearDetailId},
					new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue =  (object)model.Creator ?? DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = (object)model.AddTime ?? DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue =  (object)model.UpdatePerson ?? DBNull.Value}};
            return parameters;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish model)
        {
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
            return rows > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish model)
        {
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
            // False when no row carries the model's PlanYearPublishId.
            return rows > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PlanYearPublishId)
        {
            var strSql = "DELETE FROM [tdTraMS_PlanYearPublish] WHERE  [PlanYearPublishId]=@PlanYearPublishId ";
            SqlParameter[] paras = {
					new SqlParameter("@PlanYearPublishId",SqlDbType.UniqueIdentifier){SqlValue = PlanYearPublishId}			};
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, paras, CommandType.Text);
            // True when at least one row with that id was removed, false when none matched.
            return rows > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? PlanYearPublishId, Guid? PlanYearDetailId, string Creator, Int32? DelSign, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish, new()
        {
            var strSql = new StringBuilder();
            var pms = new List<SqlParameter>();
            // WHERE 1=1 lets every optional filter below start with AND. A null argument adds no
            // filter. For example, PlanYearDetailId=X and DelSign=0 yield "... WHERE 1=1 AND
            // [PlanYearDetailId] = @PlanYearDetailId AND [DelSign] = @DelSign" with two
            // parameters.
            strSql.Append("SELECT * FROM [tdTraMS_PlanYearPublish] WHERE 1=1 ");
            if (PlanYearPublishId != null)
            {
                strSql.Append(" AND [PlanYearPublishId] = @PlanYearPublishId ");
                var param = new SqlParameter("@PlanYearPublishId", SqlDbType.UniqueIdentifier, 16) {SqlValue= PlanYearPublishId.Value };
                pms.Add(param);
            }
            if (PlanYearDetailId != null)
            {
                strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                var param = new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16) { SqlValue = PlanYearDetailId.Value };
                pms.Add(param);
            }
            if (Creator != null)
            {
                // LIKE takes the caller's string as the pattern, so any % or _ wildcards must
                // already be in it. Without wildcards it matches only that exact text.
                strSql.Append(" AND [Creator] like @Creator ");
                var param = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                pms.Add(param);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                var param = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                pms.Add(param);
            }
            if (AddTime != null)
            {
                // Equality on a DateTime matches only rows stored with exactly this timestamp, not
                // the whole day.
                strSql.Append(" AND [AddTime] = @AddTime ");
                var param = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                pms.Add(param);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                var param = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                pms.Add(param);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                var param = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                pms.Add(param);
            }
            var parameters = pms.ToArray();

            // DoPageInfo receives the filtered query and the page settings and returns the SQL
            // text that is actually run, bound to the same filter parameters.
            var sql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);

            return TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish.DataTableToList<T>(dt);
        }
        /// <summary>
        /// 批量下发
        /// </summary>
        public bool InsertBatch(string customerToken, List<Guid> pydid_list,string sCurUserName)
        {
            List<String> sqlList = new List<string>();
            List<SqlParameter[]> parasList = new List<SqlParameter[]>();
            foreach (var pydid in pydid_list)
            {
                // Each detail id gets a delete and then an insert in one statement, so publishing
                // an already published detail replaces its row instead of adding a second one. The
                // delete reuses the @PlanYearDetailId parameter that GetModelPara supplies for the
                // insert.
                sqlList.Add("delete from tdTraMS_PlanyearPublish where PlanYearDetailId=@PlanYearDetailId; "+ insertsql);
                // Every row gets a new PlanYearPublishId and the current time. UpdateTime and
                // UpdatePerson are unset, so they go in as NULL.
                parasList.Add(GetModelPara(
                        new TortaVia.NetTrmp.TrainPlan.Model.PlanYear.PlanYearPublish
                        {
                            PlanYearPublishId = Guid.NewGuid(),
                            Creator = sCurUserName,
                            PlanYearDetailId = pydid,
                            AddTime = DateTime.Now,
                            DelSign=0
                        }));
            }
            // The statement list and the parameter list are index-aligned, one pair per detail id.
            // With three ids, both lists hold three entries.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken),sqlList, parasList);
        }
        /// <summary>
        /// 判断分类编号为空
        /// </summary>
        public bool CheckHasClassCode(string customerToken, List<Guid> pydid_list)
        {
            // One parameter is built per id, named by its position. For two ids this gives @id0
            // and @id1, and the IN list becomes "in (@id0,@id1)".
            var pms = pydid_list.Select((id, i) => new SqlParameter("@id" + i, SqlDbType.UniqueIdentifier) { Value = id }).ToArray();
            var sql = " select count(1) from tdTraMS_PlanYearDetail where ClassCode is null and PlanYearDetailId in (" + string.Join(",", pms.Select(p => p.ParameterName)) + ")";
            // count(1) comes back as an int. The result is true when at least one of the given
            // detail rows has no ClassCode.
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sql, pms, CommandType.Text) > 0;
        }

        public DataTable GetPublishedIds(string customerToken, List<Guid> planYearDetailIds)
        {
            var pms = planYearDetailIds.Select((id, i) => new SqlParameter("@id" + i, SqlDbType.UniqueIdentifier) { Value = id }).ToArray();
            // The table holds only the detail ids that already have a publish row. Ids that were
            // never published are simply absent.
            var sql = " select PlanYearDetailId from tdTraMS_PlanyearPublish where PlanYearDetailId in (" + string.Join(",", pms.Select(p => p.ParameterName)) + ")";
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, pms, CommandType.Text);
        }

    }
}
