/*
 * Reads and writes summary nodes in tdTraMS_SummaryNode and finds which nodes apply to a unit
 * through tdTraMS_SummaryCompany. Add and Update share one parameter set built by GetModelPara.
 * Search adds a condition only for each non-null argument and then pages through
 * SqlHelper_Extend.DoPageInfo. Unit matching happens in memory in Covers, where a unit id covers
 * itself and every id that extends it with ':'. GetNodesByCompany uses Covers to pick nodes,
 * GetCurNodeNearestCompanyID uses it to pick the deepest covering unit, and the last two queries
 * return raw DataTables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Summary;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Summary
{
    /// <summary>
    /// 数据访问类:汇总节点[tdTraMS_SummaryNode]；节点的单位在 tdTraMS_SummaryCompany。
    /// 单位ID形如 上级ID:序号，所以上级单位的ID是下级ID的前缀。
    /// </summary>
    public class SummaryNode : ISummaryNode
    {
        public static readonly string insertsql = @"insert into [tdTraMS_SummaryNode]([SummaryNodeId],[SummaryNodeName],[NextSummaryNodeId],[IsHead],[MoudleCode],[AddTime],[Creator],[UpdateTime],[UpdatePerson],[DelSign]) values (@SummaryNodeId,@SummaryNodeName,@NextSummaryNodeId,@IsHead,@MoudleCode,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";
        /// <summary>
        /// Writes every column except the key from the model, so a reference field left null in the
        /// model becomes NULL in the row rather than keeping its stored value.
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_SummaryNode] set [SummaryNodeName]=@SummaryNodeName,[NextSummaryNodeId]=@NextSummaryNodeId,[IsHead]=@IsHead,[MoudleCode]=@MoudleCode,[AddTime]=@AddTime,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [SummaryNodeId]=@SummaryNodeId";

        /// <summary>
        /// Reference-typed and nullable fields go through "?? DBNull.Value" so that null reaches
        /// SQL as NULL; SummaryNodeId, IsHead, MoudleCode, AddTime and DelSign are passed as they
        /// are.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model)
        {
            return new SqlParameter[] {
                new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier){SqlValue = model.SummaryNodeId},
                new SqlParameter("@SummaryNodeName", SqlDbType.VarChar){SqlValue = (object)model.SummaryNodeName ?? DBNull.Value},
                new SqlParameter("@NextSummaryNodeId", SqlDbType.UniqueIdentifier){SqlValue = (object)model.NextSummaryNodeId ?? DBNull.Value},
                new SqlParameter("@IsHead", SqlDbType.Int){SqlValue = model.IsHead},
                new SqlParameter("@MoudleCode", SqlDbType.Int){SqlValue = model.MoudleCode},
                new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
                new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
                new SqlParameter("@DelSign", SqlDbType.Int){SqlValue = model.DelSign}
            };
        }

        /// <summary>
        /// Returns true when the insert affected at least one row.
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Returns false when no row has the model's SummaryNodeId, because then nothing is
        /// updated.
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Removes the row itself instead of setting DelSign, so later queries that filter on
        /// DelSign=0 never see it again.
        /// </summary>
        public bool Delete(string customerToken, Guid SummaryNodeId)
        {
            SqlParameter[] param = { new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier) { SqlValue = SummaryNodeId } };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery("DELETE FROM [tdTraMS_SummaryNode] WHERE [SummaryNodeId]=@SummaryNodeId", param, CommandType.Text) > 0;
        }

        public List<T> Search<T>(string customerToken, Guid? SummaryNodeId, string SummaryNodeName, Guid? NextSummaryNodeId, int? IsHead, int? MoudleCode, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo)
            where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode, new()
        {
            // "WHERE 1=1" lets every later condition start with AND, whether or not an earlier one
            // was added.
            StringBuilder strSql = new StringBuilder("SELECT * FROM [tdTraMS_SummaryNode] WHERE 1=1 ");
            List<SqlParameter> lstParams = new List<SqlParameter>();
            // Adds "AND [column] op @column" plus a matching parameter, and does nothing for a
            // null value; because the parameter is named after the column, each column can be
            // filtered only once here.
            void Filter(object value, string column, SqlDbType type, string op = "=")
            {
                if (value == null) return;
                strSql.Append($" AND [{column}] {op} @{column} ");
                lstParams.Add(new SqlParameter("@" + column, type) { SqlValue = value });
            }
            Filter(SummaryNodeId, "SummaryNodeId", SqlDbType.UniqueIdentifier);
            // Text values are used with like exactly as given and no % is added, so "abc" matches
            // only "abc" and the caller must supply any wildcards.
            Filter(SummaryNodeName, "SummaryNodeName", SqlDbType.VarChar, "like");
            Filter(NextSummaryNodeId, "NextSummaryNodeId", SqlDbType.UniqueIdentifier);
            Filter(IsHead, "IsHead", SqlDbType.Int);
            Filter(MoudleCode, "MoudleCode", SqlDbType.Int);
            Filter(AddTime, "AddTime", SqlDbType.DateTime);
            Filter(Creator, "Creator", SqlDbType.VarChar, "like");
            Filter(UpdateTime, "UpdateTime", SqlDbType.DateTime);
            Filter(UpdatePerson, "UpdatePerson", SqlDbType.VarChar, "like");
            Filter(DelSign, "DelSign", SqlDbType.Int);
            SqlParameter[] param = lstParams.ToArray();
            // The same parameter array is passed to the paging step and to the query, so the paged
            // text must keep the @names that Filter added.
            string strSql_ext = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, param, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql_ext, param, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode.DataTableToList<T>(dt);
        }

        /// <summary>
        /// True when company is the node company itself or lies under it.
        /// </summary>
        static bool Covers(string nodeCompany, string company)
        {
            return nodeCompany != null && company != null && (company == nodeCompany || company.StartsWith(nodeCompany + ":"));
        }

        public T[] GetNodesByCompany<T>(string customerToken, int module_code, string company_id) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode, new()
        {
            // Returns one row per node–unit pair, with the unit id aliased to
            // SummaryCompanyId_CompanyId for the in-memory filter; only the module and the two
            // DelSign flags are filtered in SQL.
            string sql = @"select a.*, b.CompanyId as SummaryCompanyId_CompanyId from tdTraMS_SummaryNode a inner join tdTraMS_SummaryCompany b on a.SummaryNodeId=b.SummaryNodeId
                where a.MoudleCode=@MoudleCode and a.DelSign=0 and b.DelSign=0";
            SqlParameter[] param = { new SqlParameter("@MoudleCode", SqlDbType.Int) { SqlValue = module_code } };
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
            // Every live pair of the module is loaded, and the unit hierarchy is tested here
            // rather than in SQL.
            var rows = dt.AsEnumerable().Where(r => Covers(r["SummaryCompanyId_CompanyId"] as string, company_id));
            // A node tied to several units that all cover company_id appears in several rows;
            // grouping by SummaryNodeId keeps the first row, so each node is returned once.
            return rows.Select(r => TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryNode.DataRowToModel<T>(r))
                .GroupBy(n => n.SummaryNodeId).Select(g => g.First()).ToArray();
        }

        public string GetCurNodeNearestCompanyID(string customerToken, string sCurCompanyID, Guid gNodeID)
        {
            string sql = "select CompanyId from tdTraMS_SummaryCompany where SummaryNodeId=@SummaryNodeId and DelSign=0";
            SqlParameter[] param = { new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier) { SqlValue = gNodeID } };
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
            // Among this node's units that cover the current unit, the longest id is the nearest
            // ancestor: with units "1" and "1:2" and current "1:2:5", both match and "1:2" is
            // returned. Returns null when none covers it.
            return dt.AsEnumerable().Select(r => r["CompanyId"] as string).Where(c => Covers(c, sCurCompanyID))
                .OrderByDescending(c => c.Length).FirstOrDefault();
        }

        public DataTable GetAllMySummaryNodeInfo(string customerToken, string sCurUsername, int iModuleTypeForLike)
        {
            // MoudleCode/100 is integer division, so @ModuleType 3 selects codes 300 to 399, for
            // example 305/100 = 3; rows come back ordered by module code and then node name.
            string sql = @"select c.MoudleCode, a.CompanyId, c.SummaryNodeId, c.SummaryNodeName, b.LevelTypeId, d.LevelTypeName
                from tdTraMS_SummaryManager a
                inner join tdTraMS_SummaryLevel b on a.SummaryLevelId=b.SummaryLevelId
                inner join tdTraMS_SummaryNode c on b.SummaryNodeId=c.SummaryNodeId and c.DelSign=0
                inner join tdTraMS_LevelType d on b.LevelTypeId=d.LevelTypeId and d.DelSign=0
                where a.Username=@Username and c.MoudleCode/100=@ModuleType
                order by c.MoudleCode, c.SummaryNodeName";
            SqlParameter[] param = {
                new SqlParameter("@Username", SqlDbType.VarChar) { SqlValue = (object)sCurUsername ?? DBNull.Value },
                new SqlParameter("@ModuleType", SqlDbType.Int) { SqlValue = iModuleTypeForLike } };
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
        }

        public DataTable GetPrevSummaryNodeInfo(string customerToken, Guid summaryNodeId, Guid levelTypeId, int moudleCode)
        {
            // Selects the nodes whose NextSummaryNodeId points at the given node, which are its
            // predecessors. The level-type and DelSign tests sit in the left join's ON clause, so
            // a predecessor with no matching level row is still returned, with null level columns.
            // A node with several matching level rows appears once per row.
            string sql = @"select a.*, b.SummaryLevelId, b.LevelTypeId, b.AuditTypeId
                from tdTraMS_SummaryNode a
                left join tdTraMS_SummaryLevel b on a.SummaryNodeId=b.SummaryNodeId and b.LevelTypeId=@LevelTypeId and b.DelSign=0
                where a.NextSummaryNodeId=@SummaryNodeId and a.MoudleCode=@MoudleCode and a.DelSign=0";
            SqlParameter[] param = {
                new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier) { SqlValue = summaryNodeId },
                new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier) { SqlValue = levelTypeId },
                new SqlParameter("@MoudleCode", SqlDbType.Int) { SqlValue = moudleCode } };
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, param, CommandType.Text);
        }
    }
}
