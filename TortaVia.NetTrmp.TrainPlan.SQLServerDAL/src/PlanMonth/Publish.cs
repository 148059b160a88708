/*
 * Reads and writes rows of the tdTraMS_PlanMonthPublish table through SqlClient, and each call
 * takes its database helper from DBConnection.GetSqlHelper using the caller's customer token.
 * insertsql and updatesql both bind the one positional parameter array that GetModelPara builds,
 * so their placeholders must stay in step with it. Exists and Delete match on PublishID,
 * optionally narrowed by PlanMonthDetailId. Search and GetList build the same filtered select,
 * pass it through DoPageInfo, and differ only in returning typed models or a raw DataTable.
 * InsertBatch guards insertsql so a detail id that already has a row gets no second one.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanMonth
{
    /// <summary>
    /// [tdTraMS_PlanMonthPublish]月计划发布
    /// </summary>
    public class Publish : IPublish
    {
        /// <summary>
        /// The class holds no instance state: every member works only on its arguments and the
        /// static SQL strings.
        /// </summary>
        public Publish()
        { }

        /// <summary>
        /// insert(客户端 无自增列)
        /// </summary>
        public static readonly string insertsql = @"insert into [tdTraMS_PlanMonthPublish]([PublishID],[PlanMonthDetailId],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson]) values (@PublishID,@PlanMonthDetailId,@Creator,@DelSign,@AddTime,@UpdateTime,@UpdatePerson)";

        /// <summary>
        /// update(客户端 无自增列)
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_PlanMonthPublish] set [PlanMonthDetailId]=@PlanMonthDetailId,[Creator]=@Creator,[DelSign]=@DelSign,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson where [PublishID]=@PublishID";

        /// <summary>
        /// 参数构造(客户端 无自增列)
        /// </summary>
        public static SqlParameter[] GetModelPara(TrainPlan.Model.PlanMonth.Publish model)
        {
            // The assignments below index into this array by position 0 to 6, so adding or moving
            // an entry means renumbering them. The names must match the @placeholders in both
            // insertsql and updatesql, since both statements receive this same array.
            SqlParameter[] parameters = new SqlParameter[]{
                new SqlParameter("@PublishID", System.Data.SqlDbType.UniqueIdentifier,16),
                new SqlParameter("@PlanMonthDetailId", System.Data.SqlDbType.UniqueIdentifier,16),
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar,32),
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int,4),
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime),
                new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime),
                new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar,32)
            };

            // The first five values are assigned exactly as the model holds them. Only the two
            // optional columns below are mapped to DBNull.
            parameters[0].Value = model.PublishID;
            parameters[1].Value = model.PlanMonthDetailId;
            parameters[2].Value = model.Creator;
            parameters[3].Value = model.DelSign;
            parameters[4].Value = model.AddTime;

            // A model with no UpdateTime stores SQL NULL. That is the state Search matches in its
            // "is null" branch when IsSearchUpdateTime is true and UpdateTime is null.
            if (model.UpdateTime == null)
                parameters[5].Value = DBNull.Value;
            else
                parameters[5].Value = model.UpdateTime;

            // Blank and whitespace-only names count as absent. For example, "  " is stored as
            // NULL, which matches Search treating a blank UpdatePerson as an "is null" filter.
            if (string.IsNullOrWhiteSpace(model.UpdatePerson))
                parameters[6].Value = DBNull.Value;
            else
                parameters[6].Value = model.UpdatePerson;

            return parameters;
        }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken, Guid PublishID, Guid? PlanMonthDetailId)
        {
            // The detail-id condition and its parameter are appended together, so the SQL text and
            // the parameter list stay consistent. The answer comes from the helper's Exists.
            StringBuilder strSql = new StringBuilder();

            strSql.Append("select count(1) from [tdTraMS_PlanMonthPublish]");
            strSql.Append(" where  [PublishID]=@PublishID ");

            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@PublishID", System.Data.SqlDbType.UniqueIdentifier, 16));
            paras[paras.Count - 1].Value = PublishID;

            // With PlanMonthDetailId null, PublishID alone decides. With a value, a row that has
            // the PublishID but a different detail id counts as absent.
            if (PlanMonthDetailId != null)
            {
                strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                paras.Add(new SqlParameter("@PlanMonthDetailId", System.Data.SqlDbType.UniqueIdentifier, 16));
                paras[paras.Count - 1].Value = PlanMonthDetailId.Value;
            }

            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), paras.ToArray());
        }


        /// <summary>
        /// 增加一条数据(客户端 无自增列)
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish model)
        {
            // Success means at least one row was affected. The caller must already have set
            // PublishID, because insertsql writes the value it is given.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据(客户端 无自增列)
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Publish model)
        {
            // Every column is overwritten from the model, AddTime and Creator included, and a
            // blank UpdatePerson becomes NULL. The result is false when no row has that PublishID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), System.Data.CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid PublishID, Guid? PlanMonthDetailId)
        {

            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_PlanMonthPublish] ");
            // The placeholder here is @PubID, not @PublishID, and the parameter created below uses
            // the same name. Both must change together.
            strSql.Append(" where  [PublishID]=@PubID ");

            List<SqlParameter> paras = new List<SqlParameter>();
            paras.Add(new SqlParameter("@PubID", System.Data.SqlDbType.UniqueIdentifier, 16));
            paras[paras.Count - 1].Value = PublishID;

            // Same narrowing as Exists: a given detail id must also match, or nothing is deleted.
            if (PlanMonthDetailId != null)
            {
                strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                paras.Add(new SqlParameter("@PlanMonthDetailId", System.Data.SqlDbType.UniqueIdentifier, 16));
                paras[paras.Count - 1].Value = PlanMonthDetailId.Value;
            }

            // Returns false when no row matched the conditions.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paras.ToArray(), System.Data.CommandType.Text) > 0;
        }

        /// <summary>
        /// 获取列表(无IsView)
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? PublishID, Guid? PlanMonthDetailId, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo) where T : TrainPlan.Model.PlanMonth.Publish, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            // "where 1=1" lets every optional filter below begin with AND, whichever of them end
            // up included.
            strSql.Append("select [PublishID],[PlanMonthDetailId],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson] FROM tdTraMS_PlanMonthPublish where 1=1 ");
            if (PublishID != null)
            {
                strSql.Append(" AND [PublishID] = @PublishID ");
                SqlParameter temp = new SqlParameter("@PublishID", System.Data.SqlDbType.UniqueIdentifier, 16);
                temp.Value = PublishID;
                paras.Add(temp);
            }
            if (PlanMonthDetailId != null)
            {
                strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                SqlParameter temp = new SqlParameter("@PlanMonthDetailId", System.Data.SqlDbType.UniqueIdentifier, 16);
                temp.Value = PlanMonthDetailId;
                paras.Add(temp);
            }
            // The caller's text goes to LIKE unchanged and no % is added here. Without wildcards
            // in the text, the filter acts as an equality test on Creator.
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter temp = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32);
                temp.Value = Creator;
                paras.Add(temp);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter temp = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4);
                temp.Value = DelSign;
                paras.Add(temp);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter temp = new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime);
                temp.Value = AddTime;
                paras.Add(temp);
            }
            // Two inputs control this filter. With IsSearchUpdateTime false, UpdateTime is
            // ignored; with it true and UpdateTime null, only rows never given an update time are
            // returned.
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter temp = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime);
                    temp.Value = UpdateTime;
                    paras.Add(temp);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            // Same scheme as UpdateTime, except a blank or whitespace-only UpdatePerson selects
            // rows whose UpdatePerson is NULL. Otherwise LIKE is used with the text as given.
            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter temp = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar, 32);
                    temp.Value = UpdatePerson;
                    paras.Add(temp);
                }
            }

            // The one parameter array goes both to DoPageInfo and to ExecuteDataTable, which runs
            // the SQL text that DoPageInfo returns.
            var paraArr = paras.ToArray();
            var sqlPage = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paraArr, pageInfo);
            var list = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlPage, paraArr, System.Data.CommandType.Text);

            // Rows are turned into T by Publish.DataTableToArray. The constraint requires T to
            // derive from Publish and have a parameterless constructor.
            return TrainPlan.Model.PlanMonth.Publish.DataTableToArray<T>(list);
        }

        /// <summary>
        /// 获取列表(无IsView)
        /// </summary>
        public System.Data.DataTable GetList(string customerToken, Guid? PublishID, Guid? PlanMonthDetailId, string Creator, int? DelSign, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, PageInfo pageInfo)
        {
            // The query building here mirrors Search filter for filter, so a change to one filter
            // must be made in both methods.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paras = new List<SqlParameter>();

            strSql.Append("select [PublishID],[PlanMonthDetailId],[Creator],[DelSign],[AddTime],[UpdateTime],[UpdatePerson] FROM tdTraMS_PlanMonthPublish where 1=1 ");
            if (PublishID != null)
            {
                strSql.Append(" AND [PublishID] = @PublishID ");
                SqlParameter temp = new SqlParameter("@PublishID", System.Data.SqlDbType.UniqueIdentifier, 16);
                temp.Value = PublishID;
                paras.Add(temp);
            }
            if (PlanMonthDetailId != null)
            {
                strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                SqlParameter temp = new SqlParameter("@PlanMonthDetailId", System.Data.SqlDbType.UniqueIdentifier, 16);
                temp.Value = PlanMonthDetailId;
                paras.Add(temp);
            }
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter temp = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32);
                temp.Value = Creator;
                paras.Add(temp);
            }
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter temp = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4);
                temp.Value = DelSign;
                paras.Add(temp);
            }
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter temp = new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime);
                temp.Value = AddTime;
                paras.Add(temp);
            }
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter temp = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime);
                    temp.Value = UpdateTime;
                    paras.Add(temp);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter temp = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar, 32);
                    temp.Value = UpdatePerson;
                    paras.Add(temp);
                }
            }

            // Same paging call as Search, but the DataTable is returned as is, without conversion
            // to models.
            var paraArr = paras.ToArray();
            var sqlPage = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paraArr, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sqlPage, paraArr, System.Data.CommandType.Text);
        }
        /// <summary>
        /// 新增月计划发布
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="pmdid_list"></param>
        /// <param name="sCurUserName"></param>
        /// <returns></returns>
        public bool InsertBatch(string customerToken, IEnumerable<Guid> pmdid_list,string sCurUserName)
        {
            // A single statement, held in a list of one, wraps insertsql in IF NOT EXISTS on
            // PlanMonthDetailId. A detail id that already has a publish row, in any DelSign state,
            // is skipped rather than duplicated. The guard reuses the @PlanMonthDetailId parameter
            // from GetModelPara.
            List<string> listSql = new List<string>(new string[] { $@" IF NOT EXISTS (SELECT * FROM [tdTraMS_PlanMonthPublish] WHERE [PlanMonthDetailId] = @PlanMonthDetailId) " +
                $" BEGIN {insertsql} END " });
            var listParas = new List<SqlParameter[]>();

            // Each id gets its own parameter array with a fresh PublishID, the given user name as
            // Creator, local DateTime.Now as AddTime and DelSign 0. UpdatePerson is left unset, so
            // GetModelPara sends NULL.
            foreach (var pmdid in pmdid_list)
            {
                listParas.Add(GetModelPara(new TrainPlan.Model.PlanMonth.Publish() { PublishID=Guid.NewGuid(), Creator= sCurUserName, PlanMonthDetailId= pmdid, AddTime= DateTime.Now,DelSign=0 }));
            }

            // The one statement text, one parameter array per id, and true are handed to
            // ExeMulitSqlWithTrans, and its result is returned unchanged.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(listSql, listParas,true);
        }

        /// <summary>
        /// 是否存在未填写班级编码的月计划详情
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="pydid_list"></param>
        /// <returns></returns>
        public bool CheckHasClassCode(string customerToken, List<Guid> pydid_list)
        {
            // The IN list is built as text by joining the Guids with "','" inside outer quotes;
            // for example, ids A and B give in ('A','B'). The query counts listed detail rows
            // whose ClassCode is NULL or empty, so true means at least one of them lacks a class
            // code.
            string sql = $@" select count(1) from tdTraMS_PlanMonthDetail where (ClassCode is null or ClassCode ='') and PlanMonthDetailId in ('{string.Join("','", pydid_list)}')";

            // count(1) returns an int, which is why the scalar is cast straight to int.
            return (int)DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sql, null, System.Data.CommandType.Text) > 0;
        }

        /// <summary>
        /// 获取已发布的月计划详情ID
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="planMonthDetailIds"></param>
        /// <returns></returns>
        public System.Data.DataTable GetPublishedIds(string customerToken, List<Guid> planMonthDetailIds)
        {
            // The IN list is built the same way as in CheckHasClassCode. There is no DelSign
            // filter, so ids are returned whatever their DelSign value, which is the same set of
            // rows InsertBatch's guard checks.
            string sql = $@" select PlanMonthDetailId from tdTraMS_PlanMonthPublish where PlanMonthDetailId in ('{string.Join("','", planMonthDetailIds)}')";

            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, null, System.Data.CommandType.Text);
        }
        #endregion
    }
}
