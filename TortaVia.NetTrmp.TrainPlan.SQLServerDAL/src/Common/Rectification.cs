/*
 * Stores, changes, removes and queries rows of the tdTraMS_Common_Rectification table through the
 * SQL helper that DBConnection returns for a customer token, and each method looks that helper up
 * again on every call. Add and Update share one parameter builder, so the insert and update
 * statements must use only its thirteen parameter names. Search composes a WHERE clause from
 * whichever filters are non-null, passes it with its parameters to SqlHelper_Extend.DoPageInfo,
 * runs the returned SQL and maps the resulting table to model objects. UpdateReadState marks a
 * batch of records as read, skipping any that the given user created.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.Common;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.Utility.DataBase;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Common
{
    /// <summary>
    /// tdTraMS_Common_Rectification 表数据库访问类
    /// </summary>
    public class Rectification : IRectification
    {
        /// <summary>
        /// Inserts all thirteen columns including RecitifiedId, so the caller must supply the key
        /// in the model; every @ name here must match one created in GetModelPara.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Common_Rectification](" +
                                  "[RecitifiedId]," +
                                  "[ProjType]," +
                                  "[YearInfo]," +
                                  "[AuditNodeId]," +
                                  "[ProjId]," +
                                  "[ProjId2]," +
                                  "[Reason]," +
                                  "[IsRead]," +
                                  "[UpdateTime]," +
                                  "[UpdatePerson]," +
                                  "[Creator]," +
                                  "[AddTime]," +
                                  "[DelSign]" +
                                  ") " +
                                  "values (" +
                                  "@RecitifiedId," +
                                  "@ProjType," +
                                  "@YearInfo," +
                                  "@AuditNodeId," +
                                  "@ProjId," +
                                  "@ProjId2," +
                                  "@Reason," +
                                  "@IsRead," +
                                  "@UpdateTime," +
                                  "@UpdatePerson," +
                                  "@Creator," +
                                  "@AddTime," +
                                  "@DelSign" +
                                  ")";

        /// <summary>
        /// Overwrites every column except the key, Creator and AddTime included, so the model
        /// passed to Update must carry the stored values of any fields it does not mean to change;
        /// RecitifiedId only selects the row.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Common_Rectification] set " +
                                            "[ProjType]=@ProjType,[YearInfo]=@YearInfo,[AuditNodeId]=@AuditNodeId,[ProjId]=@ProjId,[ProjId2]=@ProjId2,[Reason]=@Reason,[IsRead] = @IsRead,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign WHERE [RecitifiedId]=@RecitifiedId";


        /// <summary>
        /// Builds the one parameter array bound by both insertsql and updatesql, with parameters
        /// matched by name rather than position. ProjId2, UpdateTime and UpdatePerson are sent as
        /// DBNull.Value when null so those columns receive SQL NULL; the other values are assigned
        /// straight from the model.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Common.Rectification model)
        {
            SqlParameter[] parameters =  {
					new SqlParameter("@RecitifiedId",SqlDbType.UniqueIdentifier){SqlValue=model.RecitifiedId},
					new SqlParameter("@ProjType",SqlDbType.Int){SqlValue=model.ProjType},
					new SqlParameter("@YearInfo",SqlDbType.Int){SqlValue=model.YearInfo},
					new SqlParameter("@AuditNodeId",SqlDbType.UniqueIdentifier){SqlValue=model.AuditNodeId},
					new SqlParameter("@ProjId",SqlDbType.UniqueIdentifier){SqlValue=model.ProjId},
					new SqlParameter("@ProjId2",SqlDbType.UniqueIdentifier){SqlValue=model.ProjId2==null?DBNull.Value:(object)model.ProjId2},
					new SqlParameter("@Reason",SqlDbType.NVarChar){SqlValue=model.Reason},
					new SqlParameter("@IsRead",SqlDbType.Int){SqlValue=model.IsRead},
					new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime==null?DBNull.Value:(object) model.UpdateTime},
					new SqlParameter("@UpdatePerson",SqlDbType.VarChar){SqlValue=model.UpdatePerson==null?DBNull.Value:(object)model.UpdatePerson},
					new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue=model.Creator},
					new SqlParameter("@AddTime",SqlDbType.DateTime){SqlValue=model.AddTime},
					new SqlParameter("@DelSign",SqlDbType.Int){SqlValue=model.DelSign}

            };
            return parameters;
        }

        /// <summary>
        /// 添加表记录。
        /// </summary>
        /// <param name="model">Model.Common.Rectification 模型</param>
        /// <param name="customerToken"></param>
        /// <returns>操作是否成功</returns>
        public bool Add(string customerToken,Model.Common.Rectification model)
        {
            bool success = false;

            IList<SqlParameter> parameters = Rectification.GetModelPara(model);
            // Success means the helper reported more than zero affected rows for the insert.
            success = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(Rectification.insertsql, parameters) > 0;
            
            return success;
        }

        /// <summary>
        /// 更新当前模型对应的数据库记录
        /// </summary>
        /// <param name="model">Model.Common.Rectification 模型，及其属性</param>
        /// <param name="customerToken"></param>
        /// <returns>操作是否成功</returns>
        public bool Update(string customerToken,Model.Common.Rectification model)
        {
            bool success = false;

            IList<SqlParameter> parameters = Rectification.GetModelPara(model);
            // Returns false when no row has the model's RecitifiedId, because the update then
            // affects zero rows.
            success = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(Rectification.updatesql, parameters) > 0;
            
            return success;
        }

        /// <summary>
        /// 删除数据库记录
        /// </summary>       
        public bool Delete(string customerToken ,Guid RecitifiedId)
        {
		
            // Removes the row outright by key instead of setting DelSign; returns false when no
            // row has that RecitifiedId.
            string sql = "DELETE FROM [tdTraMS_Common_Rectification] WHERE " +
 " [RecitifiedId]=@RecitifiedId ";
 
            SqlParameter[] parameters = {
					new SqlParameter("@RecitifiedId",SqlDbType.UniqueIdentifier){SqlValue=RecitifiedId}
};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameters) > 0;

        }

        /// <summary>
        /// 按条件查询数据返回实体对象集合
        /// </summary> 
        public List<T> Search<T>(
	            string customerToken,
				Guid? RecitifiedId,
				int? ProjType,
				int? YearInfo,
				Guid? AuditNodeId,
				Guid? ProjId,
				Guid? ProjId2,
				string Reason,
				int? IsRead,
				DateTime? UpdateTime,
				string UpdatePerson,
				string Creator,
				DateTime? AddTime,
				int? DelSign,PageInfo pageInfo) where T : Model.Common.Rectification, new() {
            // Each non-null filter appends one AND condition plus its matching parameter; passing
            // null for every filter leaves only WHERE 1=1, which selects all rows.
            StringBuilder srcSql = new StringBuilder();
            List<SqlParameter> plist = new List<SqlParameter>();

            #region StringBuilder sql and list<SqlParameter> plit

            // The always-true 1=1 lets every optional condition begin with AND, whichever filters
            // come before it.
            srcSql.Append("SELECT * FROM [tdTraMS_Common_Rectification] WHERE 1=1 ");

            if (RecitifiedId != null)
            {
                srcSql.Append(" AND [RecitifiedId] = @RecitifiedId ");
                // Guid and int filters use exact equality, with parameter sizes matching their SQL
                // types: 16 bytes for uniqueidentifier and 4 for int.
                SqlParameter dmpara = new SqlParameter("@RecitifiedId", SqlDbType.UniqueIdentifier, 16) { SqlValue = RecitifiedId.Value };
                plist.Add(dmpara);
            }
            if (ProjType != null)
            {
                srcSql.Append(" AND [ProjType] = @ProjType ");
                SqlParameter dmpara = new SqlParameter("@ProjType", SqlDbType.Int, 4) { SqlValue = ProjType.Value };
                plist.Add(dmpara);
            }
            if (YearInfo != null)
            {
                srcSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter dmpara = new SqlParameter("@YearInfo", SqlDbType.Int, 4) { SqlValue = YearInfo.Value };
                plist.Add(dmpara);
            }
            if (AuditNodeId != null)
            {
                srcSql.Append(" AND [AuditNodeId] = @AuditNodeId ");
                SqlParameter dmpara = new SqlParameter("@AuditNodeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = AuditNodeId.Value };
                plist.Add(dmpara);
            }
            if (ProjId != null)
            {
                srcSql.Append(" AND [ProjId] = @ProjId ");
                SqlParameter dmpara = new SqlParameter("@ProjId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjId.Value };
                plist.Add(dmpara);
            }
            if (ProjId2 != null)
            {
                srcSql.Append(" AND [ProjId2] = @ProjId2 ");
                SqlParameter dmpara = new SqlParameter("@ProjId2", SqlDbType.UniqueIdentifier, 16) { SqlValue = ProjId2.Value };
                plist.Add(dmpara);
            }
            if (Reason != null)
            {
                // LIKE uses Reason exactly as given, with no wildcards added, so the caller must
                // include any % it wants; without one the whole value has to match.
                srcSql.Append(" AND [Reason] like @Reason ");
                SqlParameter dmpara = new SqlParameter("@Reason", SqlDbType.NVarChar, 256) { SqlValue = Reason };
                plist.Add(dmpara);
            }
            if (IsRead != null)
            {
                srcSql.Append(" AND [IsRead] like @IsRead");
                SqlParameter dmpara = new SqlParameter("@IsRead", SqlDbType.Int ) { SqlValue = IsRead };
                plist.Add(dmpara);
            }
            if (UpdateTime != null)
            {
                srcSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter dmpara = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                plist.Add(dmpara);
            }
            if (UpdatePerson != null)
            {
                // UpdatePerson and Creator are likewise caller-supplied LIKE patterns with no
                // wildcards added.
                srcSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                SqlParameter dmpara = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32) { SqlValue = UpdatePerson };
                plist.Add(dmpara);
            }
            if (Creator != null)
            {
                srcSql.Append(" AND [Creator] like @Creator ");
                SqlParameter dmpara = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                plist.Add(dmpara);
            }
            if (AddTime != null)
            {
                srcSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter dmpara = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime.Value };
                plist.Add(dmpara);
            }
            if (DelSign != null)
            {
                srcSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter dmpara = new SqlParameter("@DelSign", SqlDbType.Int, 4) { SqlValue = DelSign.Value };
                plist.Add(dmpara);
            }
			#endregion
            SqlParameter[] parameter = plist.ToArray();

            // The finished parameter array goes both to DoPageInfo, which receives the source SQL
            // and pageInfo and returns the statement to run, and to ExecuteDataTable for that
            // statement.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), srcSql, parameter, pageInfo);

            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameter, CommandType.Text);
 
            // The model's DataTableToList converts the rows to T, so callers may ask for any
            // Rectification subtype that has a parameterless constructor.
            return Model.Common.Rectification.DataTableToList<T>(dt);
           
        }

        /// <summary>
        /// Sets IsRead to 1 for the listed records, except those whose Creator equals username, and
        /// returns true when at least one row changed; already-read rows are still counted as
        /// changed.
        /// </summary>
        public bool UpdateReadState(string customerToken, string username, string[] rectifyIdArray)
        {
            List<SqlParameter> plist = new List<SqlParameter>() {
                new SqlParameter("@username",SqlDbType.NVarChar,32){Value= username} 
            };
            List<string> idNames = new List<string>();
            // Each id gets its own numbered parameter so no value is written into the SQL text;
            // for example, two ids give @rectifyId0 and @rectifyId1, and the statement reads in
            // (@rectifyId0,@rectifyId1).
            for (int i = 0; i < rectifyIdArray.Length; i++)
            {
                string idName = "@rectifyId" + i;
                idNames.Add(idName);
                // Ids are bound as strings, and a null entry is sent as an empty string instead of
                // NULL.
                plist.Add(new SqlParameter(idName, SqlDbType.NVarChar, 64) { Value = (object)rectifyIdArray[i] ?? string.Empty });
            }

            // An empty array returns false without touching the database, because an empty IN ()
            // list is not valid SQL.
            if (idNames.Count == 0)
            {
                return false;
            }

            string sql = $@"update tdTraMS_Common_Rectification set IsRead = 1 where RecitifiedId in ({String.Join(",", idNames)}) and Creator != @username";

            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, plist.ToArray()) > 0;
        }
    }
}
