/*
 * Reads and writes rows of the tdTraMS_Common_CostType table through a SQL helper chosen per
 * branch by customerToken, and maps between those rows and Model.Common.CostType. Inserts and
 * updates share one parameter builder, GetModelPara, whose array positions match the @-names in
 * insertsql and updatesql. Search and GetList build the same filtered SELECT, pass it through the
 * helper's DoPageInfo for paging, and run the result with the same parameters. Search then turns
 * the DataTable into typed models, while GetList returns the table. GetListOrderNum pages the
 * whole table by OrderNum, and UpdateOrderNum renumbers it from a list's order.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.Utility.DataBase;
using System.Collections.Generic;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;
using System.Linq;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common
{
    /// <summary>
    /// 费用项类型
    /// </summary>
    public class CostType : IDAL.Common.ICostType
    {
        /// <summary>
        /// insert语句
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Common_CostType]([TypeID],[ProjType],[TypeName],[Mulit],[OrderNum],[creator],[add_time],[update_time],[update_person],[del_sign]) values (@TypeID,@ProjType,@TypeName,@Mulit,@OrderNum,@creator,@add_time,@update_time,@update_person,@del_sign)";
        /// <summary>
        /// update语句
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Common_CostType] set [ProjType]=@ProjType,[TypeName]=@TypeName,[Mulit]=@Mulit,[OrderNum]=@OrderNum,[creator]=@creator,[add_time]=@add_time,[update_time]=@update_time,[update_person]=@update_person,[del_sign]=@del_sign where [TypeID]=@TypeID";
        /// <summary>
        /// 将数据对象转换为参数
        /// </summary>
        /// <param name="model">费用项类型</param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.Common.CostType model)
        {
            // Array positions 0 to 9 are fixed because the value assignments below write by index,
            // so reordering or inserting an entry here shifts every value into the wrong
            // parameter. The declared sizes (32 for the VarChar columns) cap what is sent for
            // those fields.
            SqlParameter[] parameters = {
                    new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier,16),
                    new SqlParameter("@ProjType", SqlDbType.Int,4),
                    new SqlParameter("@TypeName", SqlDbType.VarChar,32),
                    new SqlParameter("@Mulit", SqlDbType.Int,4),
                    new SqlParameter("@OrderNum", SqlDbType.Int,4),
                    new SqlParameter("@creator", SqlDbType.VarChar,32),
                    new SqlParameter("@add_time", SqlDbType.DateTime),
                    new SqlParameter("@update_time", SqlDbType.DateTime),
                    new SqlParameter("@update_person", SqlDbType.VarChar,32),
                    new SqlParameter("@del_sign", SqlDbType.Int,4)};
            // The model's Id fills @TypeID, which is the key in the WHERE clause of updatesql and
            // the new key for insertsql.
            parameters[0].Value = model.Id;
            parameters[1].Value = model.ProjType;
            parameters[2].Value = model.Name;
            parameters[3].Value = model.Mulit;
            parameters[4].Value = model.OrderNum;
            parameters[5].Value = model.creator;
            parameters[6].Value = model.add_time;
            // A null update_time becomes DBNull.Value, so the column gets SQL NULL on both insert
            // and update.
            if (model.update_time == null)
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.update_time;
            // Empty or whitespace-only names are stored as NULL, so "  " and "" both become NULL.
            // Search relies on the same rule when it turns a blank update_person into an "is null"
            // test. The creator field gets no such treatment and is passed as given.
            if (string.IsNullOrWhiteSpace(model.update_person))
                parameters[8].Value = DBNull.Value;
            else
                parameters[8].Value = model.update_person;
            parameters[9].Value = model.del_sign;

            // A new array is built on every call, so callers can change its values without
            // affecting others.
            return parameters;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        public bool Exists(string customerToken, Guid TypeID)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) returns the number of rows with this key, which the helper's Exists turns
            // into the bool result.
            strSql.Append("select count(1) from [tdTraMS_Common_CostType]");
            strSql.Append(" where  [TypeID]=@TypeID ");

            List<SqlParameter> listParameter = new List<SqlParameter>();
            // The parameter is added and then reached through Count - 1 to set its value, which
            // only works because it is the last item added.
            listParameter.Add(new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier, 16)); listParameter[listParameter.Count - 1].Value = TypeID;

            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), listParameter.ToArray());
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        public bool Add(string customerToken, Model.Common.CostType model)
        {
            // The result is true only when the helper reports at least one affected row. A failed
            // insert, for example a duplicate TypeID if the column is a key, surfaces as whatever
            // the helper throws, not as false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        public bool Update(string customerToken, Model.Common.CostType model)
        {
            // Every column except the key is overwritten from the model, including creator and
            // add_time. A caller updating a record must therefore load and pass back the original
            // values. The result is false when no row has the model's Id.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        public bool Delete(string customerToken, Guid TypeID)
        {
            StringBuilder strSql = new StringBuilder();
            // This removes the row physically. The del_sign column is not consulted or set here.
            strSql.Append("delete from [tdTraMS_Common_CostType] ");
            strSql.Append(" where  [TypeID]=@TypeID ");

            List<SqlParameter> listParameter = new List<SqlParameter>();
            listParameter.Add(new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier, 16)); listParameter[listParameter.Count - 1].Value = TypeID;

            // The result is true when at least one row was removed and false when the TypeID did
            // not exist.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listParameter.ToArray(), CommandType.Text) > 0;
        }
        /// <summary>
        /// 根据条件查询
        /// </summary>
        /// <typeparam name="T">费用项类型实体类</typeparam>
        /// <param name="customerToken">分公司token</param>
        /// <param name="TypeID"></param>
        /// <param name="ProjType"></param>
        /// <param name="TypeName"></param>
        /// <param name="Mulit"></param>
        /// <param name="OrderNum"></param>
        /// <param name="creator"></param>
        /// <param name="add_time"></param>
        /// <param name="update_time">IsSearchupdate_time为true时，如果update_time为null则检索[update_time]为null的数据；</param>
        /// <param name="IsSearchupdate_time">如果为true,则根据update_time的值来确定是否加入检索条件[update_time]；否则，不以update_time作为检索条件</param>
        /// <param name="update_person">IsSearchupdate_person为true时，如果update_person为null则检索[update_person]为null的数据；</param>
        /// <param name="IsSearchupdate_person">如果为true,则根据update_person的值来确定是否加入检索条件[update_person]；否则，不以update_person作为检索条件</param>
        /// <param name="del_sign"></param>
        /// <param name="pageInfo">分页参数实体类</param>
        /// <returns></returns>
        public T[] Search<T>(string customerToken, Guid? TypeID, int? ProjType, string TypeName, int? Mulit, int? OrderNum, string creator, DateTime? add_time, bool IsSearchupdate_time, DateTime? update_time, bool IsSearchupdate_person, string update_person, int? del_sign, PageInfo pageInfo) where T : Model.Common.CostType, new()
        {
            // Each filter below is applied only when its argument is set. A null nullable value or
            // a blank string means "no condition", so passing nothing returns every row, subject
            // to paging.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameter = new List<SqlParameter>();
            // "where 1=1" lets every optional condition be appended uniformly with a leading AND,
            // whichever filters happen to be present.
            strSql.Append("select [TypeID],[ProjType],[TypeName],[Mulit],[OrderNum],[creator],[add_time],[update_time],[update_person],[del_sign] FROM tdTraMS_Common_CostType where 1=1 ");
            if (TypeID != null)
            {
                strSql.Append(" AND [TypeID] = @TypeID ");
                SqlParameter parameter = new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier, 16); parameter.Value = TypeID; listParameter.Add(parameter);
            }
            if (ProjType != null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter parameter = new SqlParameter("@ProjType", SqlDbType.Int, 4); parameter.Value = ProjType; listParameter.Add(parameter);
            }
            // Blank or whitespace-only names are skipped rather than matched.
            if (!string.IsNullOrWhiteSpace(TypeName))
            {
                // LIKE is used with the value exactly as passed. No % is added, so the match is
                // exact unless the caller includes wildcards such as "%bus%".
                strSql.Append(" AND [TypeName] like @TypeName ");
                SqlParameter parameter = new SqlParameter("@TypeName", SqlDbType.VarChar, 32); parameter.Value = TypeName; listParameter.Add(parameter);
            }
            if (Mulit != null)
            {
                strSql.Append(" AND [Mulit] = @Mulit ");
                SqlParameter parameter = new SqlParameter("@Mulit", SqlDbType.Int, 4); parameter.Value = Mulit; listParameter.Add(parameter);
            }
            if (OrderNum != null)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4); parameter.Value = OrderNum; listParameter.Add(parameter);
            }
            if (!string.IsNullOrWhiteSpace(creator))
            {
                strSql.Append(" AND [creator] like @creator ");
                SqlParameter parameter = new SqlParameter("@creator", SqlDbType.VarChar, 32); parameter.Value = creator; listParameter.Add(parameter);
            }
            if (add_time != null)
            {
                strSql.Append(" AND [add_time] = @add_time ");
                SqlParameter parameter = new SqlParameter("@add_time", SqlDbType.DateTime); parameter.Value = add_time; listParameter.Add(parameter);
            }
            // update_time has three outcomes. If the flag is false, there is no condition. If the
            // flag is true and a value is given, the match is exact. If the flag is true and the
            // value is null, the query adds "is null" and no parameter.
            if (IsSearchupdate_time)
            {
                if (update_time != null)
                {
                    strSql.Append(" AND [update_time] = @update_time ");
                    SqlParameter parameter = new SqlParameter("@update_time", SqlDbType.DateTime); parameter.Value = update_time; listParameter.Add(parameter);
                }
                else
                    strSql.Append(" AND [update_time] is null ");
            }
            // For example, IsSearchupdate_person true with update_person "  " adds
            // "[update_person] is null", matching rows GetModelPara saved with a blank name.
            // IsSearchupdate_person false ignores update_person entirely.
            if (IsSearchupdate_person)
            {
                // The blank check mirrors how GetModelPara stores blank update_person values as
                // NULL.
                if (string.IsNullOrWhiteSpace(update_person))
                    strSql.Append(" AND [update_person] is null ");
                else
                {
                    strSql.Append(" AND [update_person] like @update_person ");
                    SqlParameter parameter = new SqlParameter("@update_person", SqlDbType.VarChar, 32); parameter.Value = update_person; listParameter.Add(parameter);
                }
            }
            // del_sign is filtered only when supplied. Without it, rows are returned whatever
            // their del_sign value.
            if (del_sign != null)
            {
                strSql.Append(" AND [del_sign] = @del_sign ");
                SqlParameter parameter = new SqlParameter("@del_sign", SqlDbType.Int, 4); parameter.Value = del_sign; listParameter.Add(parameter);
            }
            // This one array goes to both DoPageInfo and ExecuteDataTable, because the paged SQL
            // still refers to the @-names collected above.
            SqlParameter[] parameters = listParameter.ToArray();
            // DoPageInfo returns the SQL actually executed, built from the filter query and
            // pageInfo. Whatever it does to pageInfo happens before the query runs.
            string realSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql.ToString(), parameters, pageInfo);
            // A second helper is obtained for the same customerToken, so the query runs against
            // the same branch as the paging step.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(realSql, parameters, CommandType.Text);
            // T must derive from the CostType model and have a parameterless constructor, which
            // lets the model's DataTableToArray create one T per row.
            return Model.Common.CostType.DataTableToArray<T>(dt);
        }

        /// <summary>费用项类型 根据条件求List
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        /// <returns>费用项类型的DataTable</returns>
        public DataTable GetList(string customerToken, 
            Guid? TypeID, int? ProjType, string TypeName, int? Mulit, int? OrderNum, string creator, DateTime? add_time, bool IsSearchupdate_time, DateTime? update_time, bool IsSearchupdate_person, string update_person, int? del_sign
            , PageInfo pageInfo)
        {
            // This repeats Search's filter logic condition for condition, so a change to one
            // filter must be mirrored there. The difference is that it returns the raw DataTable
            // instead of typed models.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameter = new List<SqlParameter>();
            // The column list matches Search's, so callers can map this table the same way.
            strSql.Append("select [TypeID],[ProjType],[TypeName],[Mulit],[OrderNum],[creator],[add_time],[update_time],[update_person],[del_sign] FROM tdTraMS_Common_CostType where 1=1 ");
            if (TypeID != null)
            {
                strSql.Append(" AND [TypeID] = @TypeID ");
                SqlParameter parameter = new SqlParameter("@TypeID", SqlDbType.UniqueIdentifier, 16); parameter.Value = TypeID; listParameter.Add(parameter);
            }
            if (ProjType != null)
            {
                strSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter parameter = new SqlParameter("@ProjType", SqlDbType.Int, 4); parameter.Value = ProjType; listParameter.Add(parameter);
            }
            // As in Search, the LIKE value is used without added wildcards, and blank input is
            // skipped.
            if (!string.IsNullOrWhiteSpace(TypeName))
            {
                strSql.Append(" AND [TypeName] like @TypeName ");
                SqlParameter parameter = new SqlParameter("@TypeName", SqlDbType.VarChar, 32); parameter.Value = TypeName; listParameter.Add(parameter);
            }
            if (Mulit != null)
            {
                strSql.Append(" AND [Mulit] = @Mulit ");
                SqlParameter parameter = new SqlParameter("@Mulit", SqlDbType.Int, 4); parameter.Value = Mulit; listParameter.Add(parameter);
            }
            if (OrderNum != null)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4); parameter.Value = OrderNum; listParameter.Add(parameter);
            }
            if (!string.IsNullOrWhiteSpace(creator))
            {
                strSql.Append(" AND [creator] like @creator ");
                SqlParameter parameter = new SqlParameter("@creator", SqlDbType.VarChar, 32); parameter.Value = creator; listParameter.Add(parameter);
            }
            if (add_time != null)
            {
                strSql.Append(" AND [add_time] = @add_time ");
                SqlParameter parameter = new SqlParameter("@add_time", SqlDbType.DateTime); parameter.Value = add_time; listParameter.Add(parameter);
            }
            // The update_time and update_person flags follow the same three-way rule as in Search.
            if (IsSearchupdate_time)
            {
                if (update_time != null)
                {
                    strSql.Append(" AND [update_time] = @update_time ");
                    SqlParameter parameter = new SqlParameter("@update_time", SqlDbType.DateTime); parameter.Value = update_time; listParameter.Add(parameter);
                }
                else
                    strSql.Append(" AND [update_time] is null ");
            }
            if (IsSearchupdate_person)
            {
                if (string.IsNullOrWhiteSpace(update_person))
                    strSql.Append(" AND [update_person] is null ");
                else
                {
                    strSql.Append(" AND [update_person] like @update_person ");
                    SqlParameter parameter = new SqlParameter("@update_person", SqlDbType.VarChar, 32); parameter.Value = update_person; listParameter.Add(parameter);
                }
            }
            if (del_sign != null)
            {
                strSql.Append(" AND [del_sign] = @del_sign ");
                SqlParameter parameter = new SqlParameter("@del_sign", SqlDbType.Int, 4); parameter.Value = del_sign; listParameter.Add(parameter);
            }
            // Parameters are collected only for non-null filters. With no filters the array is
            // empty and the base query returns the whole table, subject to paging.
            SqlParameter[] parameters = listParameter.ToArray();
            
            // This call passes the StringBuilder itself, where Search passes strSql.ToString(). It
            // therefore depends on a DoPageInfo overload that accepts a StringBuilder.
            string realSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameters, pageInfo);
            // The paged SQL and the same parameter array run on the helper for this customerToken.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(realSql, parameters, CommandType.Text);
        }

        /// <summary>费用项类型 根据TypeID批量更新排序号
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        /// <param name="costtypelist">按当前的顺序，要批量更新的CostType列表</param>
        /// <returns></returns>
        public bool UpdateOrderNum(string customerToken, IEnumerable<Model.Common.CostType> costtypelist)
        {
            // Only the Ids are taken, and in the list's own order. That order is the sequence
            // EditOrderIndex receives, so the caller must pass the list already arranged. The
            // Select is lazy and is enumerated inside EditOrderIndex.
            IEnumerable<Guid> pkIDs = costtypelist.Select(m => m.Id);
            // The table, key column and order column names are passed as strings, so they must
            // match the table's real column names. The bool result comes straight from the helper.
            return DBConnection.GetSqlHelper(customerToken).EditOrderIndex("tdTraMS_Common_CostType", "TypeID", "OrderNum", pkIDs);
        }

        /// <summary>费用项类型 按排序号查询列表
        /// </summary>
        /// <param name="customerToken">分公司token</param>
        /// <param name="pageInfo">分页参数实体类</param>
        /// <returns></returns>
        public DataTable GetListOrderNum(string customerToken, PageInfo pageInfo)
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listParameter = new List<SqlParameter>();
            // There is no WHERE clause, so every row is selected regardless of del_sign. The ORDER
            // BY on OrderNum is part of the text handed to DoPageInfo.
            strSql.Append("select [TypeID],[ProjType],[TypeName],[Mulit],[OrderNum],[creator],[add_time],[update_time],[update_person],[del_sign] FROM tdTraMS_Common_CostType  order by OrderNum ");
            // The list is always empty here, but an array is still built because DoPageInfo and
            // ExecuteDataTable take a parameter array.
            SqlParameter[] parameters = listParameter.ToArray();

            // Paging is applied to the ordered query, so with pageInfo the page boundaries follow
            // OrderNum.
            string realSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql.ToString(), parameters, pageInfo);
            // The same empty parameter array is used for execution, and the rows come back as a
            // DataTable in OrderNum order.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(realSql, parameters, CommandType.Text);
        }

    }
}
