/*
 * Reads and writes tdTraMS_SummaryLevel, whose rows tie a summary node to a level type and carry
 * an audit type. Each call selects its database by passing customerToken to
 * DBConnection.GetSqlHelper. Add and Update share the parameters built by GetModelPara. Search
 * adds filters, and SqlHelper_Extend.DoPageInfo produces the paged SQL. Other methods find a level
 * by its node and level type (GetId, Exists), read that level's managers through
 * tdTraMS_SummaryManager, list a node's levels with their type names, and change only the audit
 * type. Delete removes a level's manager rows before the level itself, handing both statements as
 * one batch to ExeMulitSqlWithTrans.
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
    public class SummaryLevel : TortaVia.NetTrmp.TrainPlan.IDAL.Summary.ISummaryLevel
    {







        /// <summary>
        /// The caller supplies SummaryLevelId, and the parameter names must match those created in
        /// GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_SummaryLevel]([SummaryLevelId],[SummaryNodeId],[LevelTypeId],[Remark],[AuditTypeId],[AddTime],[Creator],[UpdateTime],[UpdatePerson],[DelSign]) values (@SummaryLevelId,@SummaryNodeId,@LevelTypeId,@Remark,@AuditTypeId,@AddTime,@Creator,@UpdateTime,@UpdatePerson,@DelSign)";
        /// <summary>
        /// Overwrites every non-key column, including AddTime and Creator. The model passed in
        /// should therefore be complete, for example a row read through Search and then changed, or
        /// those columns lose their values.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_SummaryLevel] set [SummaryNodeId]=@SummaryNodeId,[LevelTypeId]=@LevelTypeId,[Remark]=@Remark,[AuditTypeId]=@AuditTypeId,[AddTime]=@AddTime,[Creator]=@Creator,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [SummaryLevelId]=@SummaryLevelId";       

        /// <summary>
        /// Builds the ten parameters shared by insertsql and updatesql. The nullable ids
        /// (SummaryNodeId, LevelTypeId, AuditTypeId), UpdateTime, Remark and UpdatePerson become
        /// DBNull.Value when null, so they are stored as NULL.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model)
        {
           
            SqlParameter[] parameters = {
					new SqlParameter("@SummaryLevelId", SqlDbType.UniqueIdentifier){SqlValue=model.SummaryLevelId},
					new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier){SqlValue=model.SummaryNodeId==null?DBNull.Value:(object)model.SummaryNodeId},
					new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier){SqlValue=model.LevelTypeId==null?DBNull.Value:(object)model.LevelTypeId},
					new SqlParameter("@Remark", SqlDbType.NVarChar){SqlValue=(object)model.Remark??DBNull.Value},
					new SqlParameter("@AuditTypeId", SqlDbType.UniqueIdentifier){SqlValue=model.AuditTypeId==null?DBNull.Value:(object)model.AuditTypeId},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@Creator", SqlDbType.VarChar){SqlValue=model.Creator},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue=model.UpdateTime==null?DBNull.Value:(object)model.UpdateTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar){SqlValue=(object)model.UpdatePerson??DBNull.Value},
					new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign}
            };
            return parameters;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model)
        {
            // True when at least one row was inserted. Database errors are not caught here.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel model)
        {
            // False when no row has model.SummaryLevelId.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Each non-null argument adds one AND condition, and null arguments are skipped. The Guid,
        /// time and DelSign filters use exact equality, so AddTime must equal the stored DateTime
        /// value to match. Remark, Creator and UpdatePerson use LIKE, and the caller supplies any
        /// wildcards.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? SummaryLevelId, Guid? SummaryNodeId, Guid? LevelTypeId, string Remark, Guid? AuditTypeId, DateTime? AddTime, string Creator, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            strSql.Append("SELECT * FROM [tdTraMS_SummaryLevel] WHERE 1=1 ");

            if (SummaryLevelId != null)
            {
                strSql.Append(" AND [SummaryLevelId] = @SummaryLevelId ");
                SqlParameter parameter = new SqlParameter("@SummaryLevelId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SummaryLevelId.Value };
                paramList.Add(parameter);
            }
            if (SummaryNodeId != null)
            {
                strSql.Append(" AND [SummaryNodeId] = @SummaryNodeId ");
                SqlParameter parameter = new SqlParameter("@SummaryNodeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = SummaryNodeId.Value };
                paramList.Add(parameter);
            }
            if (LevelTypeId != null)
            {
                strSql.Append(" AND [LevelTypeId] = @LevelTypeId ");
                SqlParameter parameter = new SqlParameter("@LevelTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = LevelTypeId.Value };
                paramList.Add(parameter);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                // The parameter's Size is set to 512 characters. Like the other filters, its name
                // must match the placeholder appended just above, because the text and the
                // parameter array are built in step.
                SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 512) { SqlValue = Remark };
                paramList.Add(parameter);
            }
            if (AuditTypeId != null)
            {
                strSql.Append(" AND [AuditTypeId] = @AuditTypeId ");
                SqlParameter parameter = new SqlParameter("@AuditTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = AuditTypeId.Value };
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

            // The same parameter array goes to both the paging call and ExecuteDataTable, so the
            // paged SQL still refers to the names added above.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
            // DataTableToList maps the result rows to T.
            return TortaVia.NetTrmp.TrainPlan.Model.Summary.SummaryLevel.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 删除一个层级
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="summary_level_id"></param>
        /// <returns></returns>
        public bool Delete(string customerToken,Guid summary_level_id)
        {
            // Both statements are collected with their parameters and sent together, so the
            // manager rows and the level row are deleted in one call.
            List<string> list = new List<string>();
            List<SqlParameter[]> paraList = new List<SqlParameter[]>();
            // Manager rows go first, so no tdTraMS_SummaryManager row is left pointing at a
            // SummaryLevelId that no longer exists.
            list.Add("delete from tdTraMS_SummaryManager where SummaryLevelId=@summary_level_id; ");
            // Each statement gets its own SqlParameter instance, because a SqlParameter that
            // already belongs to one command's parameter collection cannot be added to another.
            paraList.Add(new SqlParameter[] { new SqlParameter("@summary_level_id", summary_level_id) });
            list.Add("delete from tdTraMS_SummaryLevel  where SummaryLevelId=@summary_level_id; ");
            paraList.Add(new SqlParameter[] { new SqlParameter("@summary_level_id", summary_level_id) });
            // The helper's bool is returned as it is. A level that had no managers is still
            // deleted by the second statement.
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), list, paraList);
        }
        /// <summary>
        /// 获取层级id
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="g_node_id"></param>
        /// <param name="g_level_id"></param>
        /// <returns></returns>
        public Guid GetId(string customerToken, Guid g_node_id, Guid g_level_id)
        {
            // If several rows share the same node and level type, top 1 without ORDER BY leaves it
            // undefined which SummaryLevelId is returned.
            string sql = @"select top 1 SummaryLevelId from tdTraMS_SummaryLevel where [SummaryNodeId]=@summary_node_id and [LevelTypeId]=@level_id ";
            SqlParameter[] _paras = new SqlParameter[] {new SqlParameter("@summary_node_id",g_node_id), new SqlParameter("@level_id",g_level_id) };
            var obj=DBConnection.GetSqlHelper(customerToken).ExecuteScalar(sql, _paras);
            // A null from ExecuteScalar means no matching row, and Guid.Empty is returned in that
            // case. Callers therefore compare the result with Guid.Empty to tell whether a level
            // exists.
            if(obj!=null)
                return Guid.Parse(obj.ToString());
            return Guid.Empty;
        }

        /// <summary>
        /// 获取指定节点指定层次下的负责人信息
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="g_node_id"></param>
        /// <param name="g_level_id"></param>
        /// <returns></returns>
        public DataTable GetManagers(string customerToken, Guid g_node_id, Guid g_level_id)
        {
            // Returns one row per manager of the level that matches both the node and the level
            // type, with the columns SummaryManagerId, SummaryNodeId, LevelTypeId, Username and
            // CompanyId. An empty table means either the level does not exist or it has no
            // managers.
            StringBuilder _sql = new StringBuilder();
            _sql.Append(@"select a.SummaryManagerId ,b.SummaryNodeId ,b.LevelTypeId ,a.Username ,a.CompanyId  from tdTraMS_SummaryManager a ");
            // The inner join drops manager rows whose SummaryLevelId has no matching level row.
            _sql.Append(" inner join tdTraMS_SummaryLevel b on a.SummaryLevelId=b.SummaryLevelId ");
            _sql.AppendFormat(" where b.SummaryNodeId=@summary_node_id and b.LevelTypeId=@level_id");
            SqlParameter[] _paras = new SqlParameter[] { new SqlParameter("@summary_node_id", g_node_id), new SqlParameter("@level_id", g_level_id) };
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(_sql.ToString(), _paras);
        }
        /// <summary>
        /// 检测指定节点指定层次是否存在
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="summary_node_id"></param>
        /// <param name="level_id"></param>
        /// <returns></returns>
        public bool Exists(string customerToken, Guid summary_node_id, Guid level_id)
        {
            // The count is handed to SqlHelper_Extend.Exists, which turns it into the bool
            // returned. The lookup uses the same node and level type pair as GetId.
            string _sql = "select count(1) from tdTraMS_SummaryLevel where SummaryNodeId=@summary_node_id and LevelTypeId=@level_id";
            SqlParameter[] _pars = new SqlParameter[] { new SqlParameter("@summary_node_id", summary_node_id), new SqlParameter("@level_id", level_id) };
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), _sql, _pars);
            
        }

        /// <summary>
        /// 获取一个节点下各层级的审核类型
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="summary_node_id"></param>
        /// <returns></returns>
        public DataTable GetLevelAuditInfoOfSummaryNode(string customerToken, Guid summary_node_id)
        {
            // Lists every level of one node together with its level type name, audit type and
            // times. Levels whose level type is missing, or has DelSign other than 0, are dropped
            // by the inner join and do not appear.
            StringBuilder _sql = new StringBuilder();
            _sql.Append(@"select a.SummaryLevelId,a.SummaryNodeId,a.LevelTypeId,b.LevelTypeName ,a.Remark ,a.AuditTypeId,a.AddTime,a.UpdateTime from tdTraMS_SummaryLevel a ");
            _sql.Append(" inner join tdTraMS_LevelType b on a.LevelTypeId=b.LevelTypeId and b.DelSign=0");
            _sql.AppendFormat(" where a.SummaryNodeId=@summary_node_id");
            SqlParameter[] _paras = new SqlParameter[] { new SqlParameter("@summary_node_id", summary_node_id) };
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(_sql.ToString(), _paras);
        }

        /// <summary>
        /// 更新台账审核类型
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="g_summary_level_id"></param>
        /// <param name="g_audit_type_id"></param>
        /// <returns></returns>
        public bool UpdateAuditTypeOfSummaryLevel(string customerToken, Guid g_summary_level_id, Guid g_audit_type_id)
        {
            // Changes only AuditTypeId. UpdateTime and UpdatePerson keep their old values. Returns
            // false when no row has g_summary_level_id.
            string _sql = "update tdTraMS_SummaryLevel set AuditTypeId=@audit_type_id where SummaryLevelId=@summary_level_id";
            SqlParameter[] _paras = new SqlParameter[] { new SqlParameter("@summary_level_id", g_summary_level_id), new SqlParameter("@audit_type_id", g_audit_type_id) };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(_sql, _paras) > 0;
        }

    }
}
