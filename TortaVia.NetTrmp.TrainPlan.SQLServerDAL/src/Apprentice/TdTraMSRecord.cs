/*
 * Reads and writes scoring records in tdTraMS_TrainApperntice_Record, each with a ProjID, an
 * integer Type, a creator, an add time and a DelSign mark. Add and UpdateAsync share GetModelPara
 * for their parameters. SearchAsync builds a filtered, paged SELECT and maps each row into T by
 * hand. Each call first obtains the SQL helper for the customer token.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice
{
    /// <summary>
    /// Data access for the apprenticeship scoring records (师带徒打分记录: 1 师傅学员打分, 2 考核小组打分, 3 管理监督填写); the BLL binds this class directly, there is no interface. The Async names run synchronously, as the BLL reads their results directly.
    /// </summary>
    public class TdTraMSRecord
    {
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_Record]([ID],[ProjID],[Type],[Creator],[AddTime],[DelSign]) values (@ID,@ProjID,@Type,@Creator,@AddTime,@DelSign)";

        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_Record] set [ProjID]=@ProjID,[Type]=@Type,[Creator]=@Creator,[AddTime]=@AddTime,[DelSign]=@DelSign WHERE [ID]=@ID";

        /// <summary>
        /// Shared by insert and update: every name here appears in both statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.TdTraMSRecord model)
        {
            // Creator is the only field given a DBNull fallback. Every other value is passed
            // exactly as it is in the model.
            SqlParameter[] list = new SqlParameter[]{
                new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ID},
                new SqlParameter("@ProjID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ProjID},
                new SqlParameter("@Type", System.Data.SqlDbType.Int){SqlValue = model.Type},
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign}
            };
            return list;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.TdTraMSRecord model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// Overwrites every column except ID, including AddTime and Creator. Returns false when no
        /// row has the model's ID.
        /// </summary>
        public bool UpdateAsync(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.TdTraMSRecord model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索（字符串条件用 like，通配符由调用方给出；null 表示不过滤）
        /// </summary>
        public List<T> SearchAsync<T>(string customerToken, Guid? ID, Guid? ProjID, int? Type, string Creator, DateTime? AddTime, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.TdTraMSRecord, new()
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // With no filters set, every row is returned whatever its DelSign, since DelSign is
            // only filtered when passed.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_Record] WHERE 1=1 ");
            if (ID.HasValue) { sql.Append(" AND [ID] = @ID "); pars.Add(new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ID.Value}); }
            if (ProjID.HasValue) { sql.Append(" AND [ProjID] = @ProjID "); pars.Add(new SqlParameter("@ProjID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ProjID.Value}); }
            if (Type.HasValue) { sql.Append(" AND [Type] = @Type "); pars.Add(new SqlParameter("@Type", System.Data.SqlDbType.Int){SqlValue = Type.Value}); }
            // Creator is the only LIKE filter in this search. An empty string, unlike null, still
            // adds the condition.
            if (Creator != null) { sql.Append(" AND [Creator] like @Creator "); pars.Add(new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = Creator}); }
            if (AddTime.HasValue) { sql.Append(" AND [AddTime] = @AddTime "); pars.Add(new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value}); }
            if (DelSign.HasValue) { sql.Append(" AND [DelSign] = @DelSign "); pars.Add(new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = DelSign.Value}); }

            SqlParameter[] parameters = pars.ToArray();
            // Paging wraps the filtered query, and the same parameter array is sent with the paged
            // SQL, so the names added above must survive in it.
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            // Field<T> throws when a column mapped to a non-nullable type holds NULL. A NULL in
            // ID, ProjID, Type, AddTime or DelSign therefore stops the search, while a NULL
            // Creator simply becomes null. An empty table yields an empty list.
            return dt.AsEnumerable().Select(r => new T { ID = r.Field<Guid>("ID"), ProjID = r.Field<Guid>("ProjID"), Type = r.Field<int>("Type"), Creator = r.Field<string>("Creator"), AddTime = r.Field<DateTime>("AddTime"), DelSign = r.Field<int>("DelSign") }).ToList();
        }
    }
}
