/*
 * Reads and writes rows of the tdTraMS_TrainApperntice_FileInfo table, each tying a project
 * (ProjID and ProjType) to a file (FileID and FileName). Every call goes through the SQL helper
 * that DBConnection returns for the caller's token. Add and Update share one parameter builder, so
 * both statements must keep using the ten parameter names it produces. Delete removes a single row
 * by ID. Search builds a filtered SELECT from the criteria it is given, hands it to the helper for
 * paging, and maps the resulting table to model objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice
{
    public class FileInfo : IFileInfo
     {
        /// <summary>
        /// The ID value comes from the model, so the caller must assign a unique Guid before
        /// calling Add, since none is generated here.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_FileInfo]([ID],[ProjID],[ProjType],[FileID],[FileName],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@ID,@ProjID,@ProjType,@FileID,@FileName,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// Every column except ID is overwritten, including Creator and AddTime. The model passed
        /// to Update must therefore carry the full current row, or those stored values are replaced
        /// by whatever the model holds.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_FileInfo] set [ProjID]=@ProjID,[ProjType]=@ProjType,[FileID]=@FileID,[FileName]=@FileName,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [ID]=@ID";


        /// <summary>
        /// Builds a new array on every call, because an ADO.NET SqlParameter can belong to only one
        /// command's parameter collection at a time. UpdateTime and UpdatePerson are sent as DBNull
        /// when null, and the other fields go as the model holds them.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo model)
        {
            SqlParameter[] list = new SqlParameter[]{
			    new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ID},
			    new SqlParameter("@ProjID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ProjID},
			    new SqlParameter("@ProjType", System.Data.SqlDbType.Int){SqlValue = model.ProjType},
			    new SqlParameter("@FileID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.FileID},
			    new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar){SqlValue = model.FileName},
			    new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = model.Creator},
			    new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
			    new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
			    new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
			    new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign}
            };
            return list;
        }


        /// <summary>
        /// Returns true when the insert reports at least one affected row.
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }


        /// <summary>
        /// Returns false when no row has the model's ID, because the UPDATE then affects zero rows.
        /// </summary>
        public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }


        /// <summary>
        /// Removes the row physically, and the DelSign column is neither checked nor set.
        /// </summary>
        public bool Delete(string customerToken,Guid ID)
        {
            string sql = "DELETE FROM [tdTraMS_TrainApperntice_FileInfo] WHERE  [ID]=@ID ";
            SqlParameter[] parameter = new SqlParameter[]
            {
				new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ID}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索
        /// </summary>
        public List<T> Search<T>(string customerToken,Guid? ID,Guid? ProjID,int? ProjType,Guid? FileID,string FileName,string Creator,DateTime? AddTime,DateTime? UpdateTime,string UpdatePerson,int? DelSign,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo, new()
        {
            // Filters are joined with AND, and only non-null criteria take part. With every
            // criterion null, the query covers the whole table before paging is applied.
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();

            // The always-true 1=1 lets each optional filter start with AND, whichever filters come
            // before it.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_FileInfo] WHERE 1=1 ");

            if (ID.HasValue)
            {
                sql.Append(" AND [ID] = @ID ");
				SqlParameter par = new SqlParameter("@ID", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = ID.Value};
				pars.Add(par);
            }
            if (ProjID.HasValue)
            {
                sql.Append(" AND [ProjID] = @ProjID ");
				SqlParameter par = new SqlParameter("@ProjID", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = ProjID.Value};
				pars.Add(par);
            }
            if (ProjType.HasValue)
            {
                sql.Append(" AND [ProjType] = @ProjType ");
				SqlParameter par = new SqlParameter("@ProjType", System.Data.SqlDbType.Int, 4){SqlValue = ProjType.Value};
				pars.Add(par);
            }
            if (FileID.HasValue)
            {
                sql.Append(" AND [FileID] = @FileID ");
				SqlParameter par = new SqlParameter("@FileID", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = FileID.Value};
				pars.Add(par);
            }
            if (FileName != null)
            {
                // String criteria use LIKE with the value exactly as given, so the caller supplies
                // any % or _ wildcards, and without them the match acts as equality. Because the
                // parameter Size is 128, a longer value is truncated before it is sent.
                sql.Append(" AND [FileName] like @FileName ");
				SqlParameter par = new SqlParameter("@FileName", System.Data.SqlDbType.NVarChar, 128){SqlValue = FileName};
				pars.Add(par);
            }
            if (Creator != null)
            {
                sql.Append(" AND [Creator] like @Creator ");
				SqlParameter par = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32){SqlValue = Creator};
				pars.Add(par);
            }
            // Date criteria use exact equality, so a row matches only if its stored time equals
            // the value to the column's precision.
            if (AddTime.HasValue)
            {
                sql.Append(" AND [AddTime] = @AddTime ");
				SqlParameter par = new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value};
				pars.Add(par);
            }
            if (UpdateTime.HasValue)
            {
                sql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter par = new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = UpdateTime.Value};
				pars.Add(par);
            }
            if (UpdatePerson != null)
            {
                sql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter par = new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar, 32){SqlValue = UpdatePerson};
				pars.Add(par);
            }
            if (DelSign.HasValue)
            {
                sql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter par = new SqlParameter("@DelSign", System.Data.SqlDbType.Int, 4){SqlValue = DelSign.Value};
				pars.Add(par);
            }
            
            // The same array is passed to both the paging step and the execution, so the parameter
            // names in the rewritten SQL must match these.
            SqlParameter[] parameters = pars.ToArray();
            // Example: with ProjID set and FileName "%plan%", the text passed here is SELECT * ...
            // WHERE 1=1 AND [ProjID] = @ProjID AND [FileName] like @FileName, with a two-element
            // parameter array. The string returned is what actually runs.
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);

            // Rows are converted to T by the model's DataTableToList. T must have a parameterless
            // constructor, as the generic constraint requires.
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.FileInfo.DataTableToList<T>(dt);
        }
    }
}
