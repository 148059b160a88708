/*
 * Reads and writes rows of the tdTraMS_TrainCompetition table on the database chosen by a customer
 * token. Add and Update both bind the fourteen parameters built by GetModelPara, so the insert and
 * update statements must name the same placeholders. GetList builds a filtered select from
 * optional arguments and passes it through a paging helper before running it. Search then turns
 * that table into model objects. GetCompetitionIds returns the ID and Username of rows with
 * DelSign 0 for a list of users, optionally bounded by match time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Profile
{
    /// <summary>
    /// 数据访问类:培训竞赛档案[tdTraMS_TrainCompetition]
    /// </summary>
    public class TrainCompetition : TortaVia.NetTrmp.TrainPlan.IDAL.Profile.ITrainCompetition
    {
        /// <summary>
        /// Columns and placeholders must stay in step with GetModelPara; the caller supplies every
        /// value, ID included.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainCompetition]([ID],[Username],[MatchTime],[Result],[MatchName],[CompanyAddress],[Creator],[UpdateTime],[DelSign],[AddTime],[Updater],[EditFormId],[ViewFormId],[ExtendData]) values (@ID,@Username,@MatchTime,@Result,@MatchName,@CompanyAddress,@Creator,@UpdateTime,@DelSign,@AddTime,@Updater,@EditFormId,@ViewFormId,@ExtendData)";
        /// <summary>
        /// Every column is rewritten, Creator and AddTime included, so the model must carry their
        /// stored values or they are overwritten; ID only selects the row.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainCompetition] set [Username]=@Username,[MatchTime]=@MatchTime,[Result]=@Result,[MatchName]=@MatchName,[CompanyAddress]=@CompanyAddress,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[AddTime]=@AddTime,[Updater]=@Updater,[EditFormId]=@EditFormId,[ViewFormId]=@ViewFormId,[ExtendData]=@ExtendData where [ID]=@ID";

        /// <summary>
        /// A null value is sent as DBNull.Value, so a null model field stores NULL instead of
        /// leaving the parameter without a value.
        /// </summary>
        static SqlParameter P(string name, SqlDbType type, object value)
        {
            return new SqlParameter(name, type) { Value = value ?? DBNull.Value };
        }

        /// <summary>
        /// Parameters bind by name, so the order of this array is free, but every name here must
        /// appear in both the insert and the update statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Profile.TrainCompetition model)
        {
            return new SqlParameter[] {
                P("@ID", SqlDbType.UniqueIdentifier, model.ID),
                P("@Username", SqlDbType.VarChar, model.Username),
                P("@MatchTime", SqlDbType.DateTime, model.MatchTime),
                P("@Result", SqlDbType.VarChar, model.Result),
                P("@MatchName", SqlDbType.VarChar, model.MatchName),
                P("@CompanyAddress", SqlDbType.VarChar, model.CompanyAddress),
                P("@Creator", SqlDbType.VarChar, model.Creator),
                P("@UpdateTime", SqlDbType.DateTime, model.UpdateTime),
                P("@DelSign", SqlDbType.Int, model.DelSign),
                P("@AddTime", SqlDbType.DateTime, model.AddTime),
                P("@Updater", SqlDbType.VarChar, model.Updater),
                P("@EditFormId", SqlDbType.UniqueIdentifier, model.EditFormId),
                P("@ViewFormId", SqlDbType.UniqueIdentifier, model.ViewFormId),
                P("@ExtendData", SqlDbType.Xml, model.ExtendData)
            };
        }

        /// <summary>
        /// True when at least one row was inserted; no check for an existing ID is made here.
        /// </summary>
        public bool Add(string customerToken, Model.Profile.TrainCompetition model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Returns false when no row has the model's ID; nothing is inserted in that case.
        /// </summary>
        public bool Update(string customerToken, Model.Profile.TrainCompetition model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Removes the row outright; it does not set DelSign.
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("delete from [tdTraMS_TrainCompetition] where [ID]=@ID", new[] { P("@ID", SqlDbType.UniqueIdentifier, ID) }, CommandType.Text) > 0;
        }

        /// <summary>
        /// Filtering and paging are left to GetList, and each returned row is mapped to a new T.
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, string Username, bool IsSearchMatchTime, DateTime? MatchTime, bool IsSearchResult, string Result, string MatchName, string CompanyAddress, bool IsSearchCreator, string Creator, bool IsSearchUpdateTime, DateTime? UpdateTime, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, PageInfo pageInfo) where T : Model.Profile.TrainCompetition, new()
        {
            DataTable dt = GetList(customerToken, ID, Username, IsSearchMatchTime, MatchTime, IsSearchResult, Result, MatchName, CompanyAddress, IsSearchCreator, Creator, IsSearchUpdateTime, UpdateTime, DelSign, IsSearchAddTime, AddTime, IsSearchUpdater, Updater, IsSearchEditFormId, EditFormId, IsSearchViewFormId, ViewFormId, IsSearchExtendData, ExtendData, pageInfo);
            return Model.Profile.TrainCompetition.DataTableToArray<T>(dt);
        }

        /// <summary>
        /// ID、Username、MatchName、CompanyAddress、DelSign filter when not null; the others when
        /// their IsSearch flag is set (a null value then matches null).
        /// </summary>
        public DataTable GetList(string customerToken, Guid? ID, string Username, bool IsSearchMatchTime, DateTime? MatchTime, bool IsSearchResult, string Result, string MatchName, string CompanyAddress, bool IsSearchCreator, string Creator, bool IsSearchUpdateTime, DateTime? UpdateTime, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, PageInfo pageInfo)
        {
            // The "where 1=1" base lets every optional condition start with "and".
            StringBuilder strSql = new StringBuilder("select * from [tdTraMS_TrainCompetition] where 1=1 ");
            List<SqlParameter> ps = new List<SqlParameter>();
            // Appends one condition and shares strSql and ps with GetList. When use is false the
            // column is not filtered. When value is null it emits "is null" with no parameter, so
            // a flagged null finds rows where the column is NULL.
            void Filter(bool use, string column, SqlDbType type, object value)
            {
                if (!use) return;
                if (value == null) { strSql.Append($" and [{column}] is null "); return; }
                strSql.Append($" and [{column}]=@{column} ");
                ps.Add(P("@" + column, type, value));
            }
            // For the columns gated on a non-null value, the "is null" branch is never reached,
            // because use is false whenever value is null.
            Filter(ID != null, "ID", SqlDbType.UniqueIdentifier, ID);
            Filter(Username != null, "Username", SqlDbType.VarChar, Username);
            Filter(IsSearchMatchTime, "MatchTime", SqlDbType.DateTime, MatchTime);
            Filter(IsSearchResult, "Result", SqlDbType.VarChar, Result);
            Filter(MatchName != null, "MatchName", SqlDbType.VarChar, MatchName);
            Filter(CompanyAddress != null, "CompanyAddress", SqlDbType.VarChar, CompanyAddress);
            Filter(IsSearchCreator, "Creator", SqlDbType.VarChar, Creator);
            Filter(IsSearchUpdateTime, "UpdateTime", SqlDbType.DateTime, UpdateTime);
            // Leaving DelSign null returns deleted and live rows alike.
            Filter(DelSign != null, "DelSign", SqlDbType.Int, DelSign);
            Filter(IsSearchAddTime, "AddTime", SqlDbType.DateTime, AddTime);
            Filter(IsSearchUpdater, "Updater", SqlDbType.VarChar, Updater);
            Filter(IsSearchEditFormId, "EditFormId", SqlDbType.UniqueIdentifier, EditFormId);
            Filter(IsSearchViewFormId, "ViewFormId", SqlDbType.UniqueIdentifier, ViewFormId);
            Filter(IsSearchExtendData, "ExtendData", SqlDbType.VarChar, ExtendData);
            // The same array is handed to the paging helper and to the final query.
            SqlParameter[] param = ps.ToArray();
            // The helper builds the paged statement from strSql and pageInfo. Its result, not
            // strSql, is what runs.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
        }

        public DataTable GetCompetitionIds(string customerToken, List<string> userNames, DateTime? begin, DateTime? end)
        {
            List<SqlParameter> ps = new List<SqlParameter>();
            // Each username gets its own parameter. For example, ["a","b"] adds @u0 and @u1 and
            // yields "in (@u0,@u1)".
            string names = string.Join(",", userNames.Select((u, i) => { ps.Add(P("@u" + i, SqlDbType.VarChar, u)); return "@u" + i; }));
            StringBuilder strSql = new StringBuilder($"select [ID],[Username] from [tdTraMS_TrainCompetition] where [DelSign]=0 and [Username] in ({names}) ");
            // Both bounds are inclusive, and either may be null to leave that side open.
            if (begin != null) { strSql.Append(" and [MatchTime]>=@begin "); ps.Add(P("@begin", SqlDbType.DateTime, begin)); }
            if (end != null) { strSql.Append(" and [MatchTime]<=@end "); ps.Add(P("@end", SqlDbType.DateTime, end)); }
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), ps.ToArray(), CommandType.Text);
        }
    }
}
