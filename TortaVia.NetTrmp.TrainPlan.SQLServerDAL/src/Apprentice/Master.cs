/*
 * Reads and writes master records in tdTraMS_TrainApperntice_Master, holding personal and job
 * attributes plus MasterType and audit columns. Every call goes through the SQL helper that
 * DBConnection returns for the caller's token. Add and Update share GetModelPara, so both
 * statements depend on the twenty parameter names it builds. Delete removes one row by MasterID.
 * Search joins the non-null criteria with AND, lets the helper rewrite the query for paging, and
 * converts the rows to model objects.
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
    public class Master : IMaster
     {
        /// <summary>
        /// MasterID is taken from the model, so the caller must assign a unique Guid before Add,
        /// since none is generated here.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_Master]([MasterID],[ApplicationID],[UserName],[Name],[CompanyID],[Sex],[BornTime],[JoinTime],[Degree],[Political],[Job],[JLV],[Post],[Remark],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[MasterType]) values (@MasterID,@ApplicationID,@UserName,@Name,@CompanyID,@Sex,@BornTime,@JoinTime,@Degree,@Political,@Job,@JLV,@Post,@Remark,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@MasterType)";

        /// <summary>
        /// Overwrites all nineteen non-key columns, including Creator, AddTime and BornTime. Update
        /// therefore needs a fully populated model, because any field left unset replaces the
        /// stored value.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_Master] set [ApplicationID]=@ApplicationID,[UserName]=@UserName,[Name]=@Name,[CompanyID]=@CompanyID,[Sex]=@Sex,[BornTime]=@BornTime,[JoinTime]=@JoinTime,[Degree]=@Degree,[Political]=@Political,[Job]=@Job,[JLV]=@JLV,[Post]=@Post,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[MasterType]=@MasterType WHERE [MasterID]=@MasterID";


        /// <summary>
        /// Builds a fresh array per call, because a SqlParameter can be attached to only one
        /// command's collection at a time. JoinTime, Degree, Political, Job, JLV, Post, Remark,
        /// UpdateTime and UpdatePerson become DBNull when null. A null MasterType is instead sent
        /// as an empty string, so it is stored as '' rather than NULL.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master model)
        {
            SqlParameter[] list = new SqlParameter[]{
			    new SqlParameter("@MasterID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.MasterID},
			    new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ApplicationID},
			    new SqlParameter("@UserName", System.Data.SqlDbType.VarChar){SqlValue = model.UserName},
			    new SqlParameter("@Name", System.Data.SqlDbType.NVarChar){SqlValue = model.Name},
			    new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar){SqlValue = model.CompanyID},
			    new SqlParameter("@Sex", System.Data.SqlDbType.NVarChar){SqlValue = model.Sex},
			    new SqlParameter("@BornTime", System.Data.SqlDbType.DateTime){SqlValue = model.BornTime},
			    new SqlParameter("@JoinTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.JoinTime ?? DBNull.Value},
			    new SqlParameter("@Degree", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Degree ?? DBNull.Value},
			    new SqlParameter("@Political", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Political ?? DBNull.Value},
			    new SqlParameter("@Job", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Job ?? DBNull.Value},
			    new SqlParameter("@JLV", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.JLV ?? DBNull.Value},
			    new SqlParameter("@Post", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Post ?? DBNull.Value},
			    new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Remark ?? DBNull.Value},
			    new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = model.Creator},
			    new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
			    new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
			    new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
			    new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign},
				new SqlParameter("@MasterType", System.Data.SqlDbType.VarChar){SqlValue = model.MasterType ?? ""}
            };
            return list;
        }


        /// <summary>
        /// Returns true when the insert reports at least one affected row.
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }


        /// <summary>
        /// Returns false when no row has the model's MasterID, because the UPDATE then affects zero
        /// rows.
        /// </summary>
        public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }


        /// <summary>
        /// Removes the row physically, and DelSign is neither checked nor set.
        /// </summary>
        public bool Delete(string customerToken,Guid MasterID)
        {
            string sql = "DELETE FROM [tdTraMS_TrainApperntice_Master] WHERE  [MasterID]=@MasterID ";
            SqlParameter[] parameter = new SqlParameter[]
            {
				new SqlParameter("@MasterID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = MasterID}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索
        /// </summary>
        public List<T> Search<T>(string customerToken,Guid? MasterID,Guid? ApplicationID,string UserName,string Name,string CompanyID,string Sex,DateTime? BornTime,DateTime? JoinTime,string Degree,string Political,string Job,string JLV,string Post,string Remark,string Creator,DateTime? AddTime,DateTime? UpdateTime,string UpdatePerson,int? DelSign,Guid? ViewFormId,Guid? EditFormId,string ExtendData,PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master, new()
        {
            // Each non-null criterion adds one AND condition and one parameter. With all criteria
            // null, the query selects the whole table before paging.
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();

            // The always-true 1=1 lets every optional condition start with AND, however many of
            // the earlier ones were skipped.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_Master] WHERE 1=1 ");

            if (MasterID.HasValue)
            {
                sql.Append(" AND [MasterID] = @MasterID ");
				SqlParameter par = new SqlParameter("@MasterID", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = MasterID.Value};
				pars.Add(par);
            }
            if (ApplicationID.HasValue)
            {
                sql.Append(" AND [ApplicationID] = @ApplicationID ");
				SqlParameter par = new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = ApplicationID.Value};
				pars.Add(par);
            }
            // String criteria use LIKE with the value exactly as given, so the caller adds any %
            // or _ wildcards, and a value without them matches as equality. Because Size is 32, a
            // longer value is truncated before it is sent, which can cut a trailing wildcard.
            if (UserName != null)
            {
                sql.Append(" AND [UserName] like @UserName ");
				SqlParameter par = new SqlParameter("@UserName", System.Data.SqlDbType.VarChar, 32){SqlValue = UserName};
				pars.Add(par);
            }
            if (Name != null)
            {
                sql.Append(" AND [Name] like @Name ");
				SqlParameter par = new SqlParameter("@Name", System.Data.SqlDbType.NVarChar, 32){SqlValue = Name};
				pars.Add(par);
            }
            if (CompanyID != null)
            {
                sql.Append(" AND [CompanyID] like @CompanyID ");
				SqlParameter par = new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar, 128){SqlValue = CompanyID};
				pars.Add(par);
            }
            if (Sex != null)
            {
                sql.Append(" AND [Sex] like @Sex ");
				// With Size 2, a longer pattern is truncated to its first two characters. For
				// example, "%ab%" is sent as "%a" and so matches any value containing "a".
				SqlParameter par = new SqlParameter("@Sex", System.Data.SqlDbType.NVarChar, 2){SqlValue = Sex};
				pars.Add(par);
            }
            // Date criteria compare with exact equality, so a row matches only when its stored
            // time equals the value to the column's precision.
            if (BornTime.HasValue)
            {
                sql.Append(" AND [BornTime] = @BornTime ");
				SqlParameter par = new SqlParameter("@BornTime", System.Data.SqlDbType.DateTime){SqlValue = BornTime.Value};
				pars.Add(par);
            }
            if (JoinTime.HasValue)
            {
                sql.Append(" AND [JoinTime] = @JoinTime ");
				SqlParameter par = new SqlParameter("@JoinTime", System.Data.SqlDbType.DateTime){SqlValue = JoinTime.Value};
				pars.Add(par);
            }
            if (Degree != null)
            {
                sql.Append(" AND [Degree] like @Degree ");
				SqlParameter par = new SqlParameter("@Degree", System.Data.SqlDbType.NVarChar, 32){SqlValue = Degree};
				pars.Add(par);
            }
            if (Political != null)
            {
                sql.Append(" AND [Political] like @Political ");
				SqlParameter par = new SqlParameter("@Political", System.Data.SqlDbType.NVarChar, 32){SqlValue = Political};
				pars.Add(par);
            }
            if (Job != null)
            {
                sql.Append(" AND [Job] like @Job ");
				SqlParameter par = new SqlParameter("@Job", System.Data.SqlDbType.NVarChar, 32){SqlValue = Job};
				pars.Add(par);
            }
            if (JLV != null)
            {
                sql.Append(" AND [JLV] like @JLV ");
				SqlParameter par = new SqlParameter("@JLV", System.Data.SqlDbType.NVarChar, 32){SqlValue = JLV};
				pars.Add(par);
            }
            if (Post != null)
            {
                sql.Append(" AND [Post] like @Post ");
				SqlParameter par = new SqlParameter("@Post", System.Data.SqlDbType.NVarChar, 64){SqlValue = Post};
				pars.Add(par);
            }
            if (Remark != null)
            {
                sql.Append(" AND [Remark] like @Remark ");
				SqlParameter par = new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar, 256){SqlValue = Remark};
				pars.Add(par);
            }
            if (Creator != null)
            {
                sql.Append(" AND [Creator] like @Creator ");
				SqlParameter par = new SqlParameter("@Creator", System.Data.SqlDbType.VarChar, 32){SqlValue = Creator};
				pars.Add(par);
            }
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
            // The two form-ID filters follow the same pattern as the other Guid criteria, with
            // exact equality added only when a value is given.
            if (ViewFormId.HasValue)
            {
                sql.Append(" AND [ViewFormId] = @ViewFormId ");
				SqlParameter par = new SqlParameter("@ViewFormId", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = ViewFormId.Value};
				pars.Add(par);
            }
            if (EditFormId.HasValue)
            {
                sql.Append(" AND [EditFormId] = @EditFormId ");
				SqlParameter par = new SqlParameter("@EditFormId", System.Data.SqlDbType.UniqueIdentifier, 16){SqlValue = EditFormId.Value};
				pars.Add(par);
            }
            
            // The same parameter array feeds both the paging rewrite and the execution, so the
            // names used in the rewritten SQL must match these.
            SqlParameter[] parameters = pars.ToArray();
            // Example: with UserName "a%" and DelSign 0, the text passed here is SELECT * ...
            // WHERE 1=1 AND [UserName] like @UserName AND [DelSign] = @DelSign, with two
            // parameters. The string returned is the SQL that actually runs.
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);

            // Rows are turned into T by the model's DataTableToList. T must have a parameterless
            // constructor, as the generic constraint requires.
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master.DataTableToList<T>(dt);
        }
    }
}
