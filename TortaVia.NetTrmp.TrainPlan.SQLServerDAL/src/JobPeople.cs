/*
 * Reads and writes rows of the tdTraMS_JobPeople table through a SQL helper that each call picks
 * with its customer token, binding the seven columns of the JobPeople model. Add and Update share
 * the parameter array built by GetModelPara, so their SQL strings and that array must use the same
 * parameter names. Exists and Delete each build a single @ID parameter. Search appends an AND
 * clause and a matching parameter for each filter supplied, then pages the query and maps the rows
 * to T. The two static SQL strings are the only state shared between calls.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// Has no instance fields, so each method works only from its arguments.
    /// </summary>
    public class JobPeople : IJobPeople
    {
        public JobPeople()
        {
        }

        /// <summary>
        /// Values bind by parameter name, so this column list may be in any order as long as every
        /// name appears in GetModelPara's array.
        /// </summary>
        public readonly static string insertsql = "insert into [tdTraMS_JobPeople]([ID],[AppID],[EquipName],[Num],[Content],[Company],[ProjectType]) values (@ID,@AppID,@EquipName,@Num,@Content,@Company,@ProjectType)";
        /// <summary>
        /// Every column except ID is overwritten, and ID only selects the row, so a model whose ID
        /// is not in the table updates nothing.
        /// </summary>
        public readonly static string updatesql = "update [tdTraMS_JobPeople] set [AppID]=@AppID,[EquipName]=@EquipName,[Num]=@Num,[Content]=@Content,[Company]=@Company,[ProjectType]=@ProjectType where [ID]=@ID"; 
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model)
        {
                SqlParameter[] paras = new SqlParameter[]
                {
                            new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16),
                            new SqlParameter("@AppID",SqlDbType.UniqueIdentifier,16),
                            new SqlParameter("@EquipName",SqlDbType.NVarChar,64),
                            new SqlParameter("@Num",SqlDbType.Int,4),
                            new SqlParameter("@Content",SqlDbType.NVarChar,64),
                            new SqlParameter("@Company",SqlDbType.VarChar,32),
                            new SqlParameter("@ProjectType",SqlDbType.NVarChar,64)
                };
                paras[0].Value=model.ID;
                paras[1].Value=model.AppID;
                paras[2].Value=model.EquipName;
                paras[3].Value=model.Num;
                paras[4].Value=model.Content;
                paras[5].Value=model.Company;
                paras[6].Value=model.ProjectType;
                return paras;
        }

        /// <summary>
        /// 是否存在
        /// </summary>
        public bool Exists(string customerToken, Guid ID)
        {
                StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_JobPeople]");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> listpara = new List<SqlParameter>() ;
            listpara.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
                listpara[listpara.Count - 1].Value = ID;
            // The helper gets a count(1) query, so the result reflects whether any row carries
            // this ID.
            return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), listpara.ToArray());
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model)
        {
            // True when the insert affected at least one row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople model)
        {
            // False when no row has model.ID, which lets callers tell a missing record from an
            // updated one.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) >0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_JobPeople] ");
            strSql.Append(" where  [ID]=@ID ");
			List<SqlParameter> listpara = new List<SqlParameter>();
            	listpara.Add(new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16));
                listpara[listpara.Count - 1].Value = ID;
            // False when nothing matched, so deleting the same ID twice gives true and then false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listpara.ToArray(), CommandType.Text) >0;
        }

        /// <summary>
        /// 按条件分页查询数据列表
        /// </summary>
        public T[] Search<T>(string customerToken,Guid? ID,Guid? AppID,string EquipName,int? Num,string Content,string Company,string ProjectType,PageInfo pageInfo)where T:TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listpara = new List<SqlParameter>();
            strSql.Append("select [ID],[AppID],[EquipName],[Num],[Content],[Company],[ProjectType] FROM tdTraMS_JobPeople where 1=1 " );
			if(ID.HasValue)
			{
			 // The base text ends in 'where 1=1', so each optional filter can start with AND
			 // whichever earlier filters were skipped. A null ID adds no clause and no parameter.
			 strSql.Append(" AND [ID] = @ID ");
             SqlParameter Paraeter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16);
			 Paraeter.Value = ID;
             listpara.Add(Paraeter);
			 }
			if(AppID.HasValue)
			{
			 strSql.Append(" AND [AppID] = @AppID ");
             SqlParameter Paraeter = new SqlParameter("@AppID", SqlDbType.UniqueIdentifier,16);
			 Paraeter.Value = AppID;
             listpara.Add(Paraeter);
			 }
			if(!string.IsNullOrWhiteSpace(EquipName))
			{
			 // LIKE receives EquipName unchanged, so it is an exact match unless the caller puts %
			 // or _ in the value. A null, empty or whitespace value skips the filter.
			 strSql.Append(" AND [EquipName] like @EquipName ");
             SqlParameter Paraeter = new SqlParameter("@EquipName", SqlDbType.NVarChar,64);
			 Paraeter.Value = EquipName;
             listpara.Add(Paraeter);
			 }
			if(Num.HasValue)
			{
			 strSql.Append(" AND [Num] = @Num ");
             SqlParameter Paraeter = new SqlParameter("@Num", SqlDbType.Int,4);
			 Paraeter.Value = Num;
             listpara.Add(Paraeter);
			 }
			if(!string.IsNullOrWhiteSpace(Content))
			{
			 strSql.Append(" AND [Content] like @Content ");
             SqlParameter Paraeter = new SqlParameter("@Content", SqlDbType.NVarChar,64);
			 Paraeter.Value = Content;
             listpara.Add(Paraeter);
			 }
			if(!string.IsNullOrWhiteSpace(Company))
			{
			 // Matches a Company equal to the value or starting with the value followed by ':'.
			 // For 'A01', both 'A01' and 'A01:07' match, but 'A012' does not. The single @Company
			 // parameter serves both sides of the OR.
			 strSql.Append("  AND ([Company] like @Company+':%'  OR [Company]=@Company )");
             SqlParameter Paraeter = new SqlParameter("@Company", SqlDbType.VarChar,32);
			 Paraeter.Value = Company;
             listpara.Add(Paraeter);
			 }
			if(!string.IsNullOrWhiteSpace(ProjectType))
			{
			 strSql.Append(" AND [ProjectType] like @ProjectType ");
             SqlParameter Paraeter = new SqlParameter("@ProjectType", SqlDbType.NVarChar,64);
			 Paraeter.Value = ProjectType;
             listpara.Add(Paraeter);
			 }
            var paras = listpara.ToArray();
            var pagedSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paras, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedSql, paras, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.JobPeople.DataTableToArray<T>(dt);
        }

    }
}
