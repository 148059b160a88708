/*
 * Stores and queries rows of tdTraMS_PlanMonthAddModifyCancelFile, each linking a file name and a
 * Guid-typed FilePath to an AddModifyCancelId, with AddModifyCancelFileId as the row key. Add and
 * Update take their four parameters from GetModelPara, which must stay in step with insertsql and
 * updatesql. Exists and Delete locate a row by its key and, when AddModifyCancelId is given, also
 * require that link to match. Search and GetList build the same filtered, paged select. Search
 * maps the rows to a model array, while GetList returns the DataTable itself. Every method
 * resolves its database helper from customerToken.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanMonth
{
	/// <summary>
	///数据访问类:AMCFile
	/// </summary>
	public class AMCFile : IAMCFile
	{
		public AMCFile()
		{
		}

		public static readonly string insertsql = "insert into [tdTraMS_PlanMonthAddModifyCancelFile]([AddModifyCancelFileId],[AddModifyCancelId],[FileName],[FilePath]) values (@AddModifyCancelFileId,@AddModifyCancelId,@FileName,@FilePath)";
		/// <summary>
		/// The key appears only in WHERE, so an update can move a file to another AddModifyCancelId
		/// but never changes its own key. When the key is absent, zero rows are affected and Update
		/// returns false.
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_PlanMonthAddModifyCancelFile] set [AddModifyCancelId]=@AddModifyCancelId,[FileName]=@FileName,[FilePath]=@FilePath where [AddModifyCancelFileId]=@AddModifyCancelFileId";

        /// <summary>
        /// The parameter order matches insertsql and updatesql. FileName is sized to 256
        /// characters, and FilePath is sent as a UniqueIdentifier, so the model's FilePath value
        /// must convert to a Guid.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile model)
        {
            // Values are filled in below by index, so the order here must stay
            // AddModifyCancelFileId, AddModifyCancelId, FileName, FilePath.
            SqlParameter[] paras   = new SqlParameter[] 
			{				
						  new SqlParameter("@AddModifyCancelFileId", SqlDbType.UniqueIdentifier,16)
						 ,new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier,16)
						 ,new SqlParameter("@FileName", SqlDbType.NVarChar,256)
						 ,new SqlParameter("@FilePath", SqlDbType.UniqueIdentifier,16) 
};

            // Each Value is taken from the model as is, with no DBNull conversion.
            paras[0].Value = model.AddModifyCancelFileId;
            paras[1].Value = model.AddModifyCancelId;
            paras[2].Value = model.FileName;
            paras[3].Value = model.FilePath;

            return paras;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(string customerToken,Guid AddModifyCancelFileId,Guid? AddModifyCancelId)
        {
            StringBuilder strSql = new StringBuilder();
            // count(1) yields a single number: the rows matching the key and, when given, the
            // AddModifyCancelId.
            strSql.Append("select count(1) from [tdTraMS_PlanMonthAddModifyCancelFile]");
            strSql.Append(" where  [AddModifyCancelFileId]=@AddModifyCancelFileId ");
            List<SqlParameter> paraList=new List<SqlParameter>();
				paraList.Add(new SqlParameter("@AddModifyCancelFileId", SqlDbType.UniqueIdentifier,16));
				// Sets the value of the parameter just added, which is the last one in the list.
				paraList[paraList.Count - 1].Value = AddModifyCancelFileId;
				// With AddModifyCancelId null, only the key is checked. Example: a row keyed K and
				// linked to A matches for (K, null) and (K, A), but not for (K, B).
				if (AddModifyCancelId.HasValue)
				{
					strSql.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
					paraList.Add(new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier,16));
					paraList[paraList.Count - 1].Value = AddModifyCancelId.Value;
				}
			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken),strSql.ToString(), paraList.ToArray());
        }



        #region  BasicMethod

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile model)
        {

              // Returns true when at least one row was inserted.
              return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model)) > 0;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile model)
        {
              // Returns false when no row has this AddModifyCancelFileId.
              return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model)) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken,Guid AddModifyCancelFileId, Guid? AddModifyCancelId)
        {
            
            // Removes the row physically, and the optional AddModifyCancelId narrows the match in
            // the same way as in Exists.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_PlanMonthAddModifyCancelFile] ");
            strSql.Append(" where  [AddModifyCancelFileId]=@AddModifyCancelFileId ");
            List<SqlParameter> paraList=new List<SqlParameter>();
				paraList.Add(new SqlParameter("@AddModifyCancelFileId", SqlDbType.UniqueIdentifier,16));
				paraList[paraList.Count - 1].Value = AddModifyCancelFileId;
				// If AddModifyCancelId is given but differs from the stored link, nothing is
				// deleted and the method returns false.
				if (AddModifyCancelId.HasValue)
				{
					strSql.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
					paraList.Add(new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier,16));
					paraList[paraList.Count - 1].Value = AddModifyCancelId.Value;
				}
			// Returns true when at least one row was deleted.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), paraList.ToArray()) > 0;
        }
		
        /// <summary>
        /// 查找数据(多个参数支持模糊查询)
        /// </summary>
        public T[] Search<T>(string customerToken,Guid? AddModifyCancelFileId, Guid? AddModifyCancelId, string FileName, Guid? FilePath,PageInfo pageInfo)where T:TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile,new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList=new List<SqlParameter>();
            strSql.Append("select [AddModifyCancelFileId],[AddModifyCancelId],[FileName],[FilePath] ");
			strSql.Append("FROM [tdTraMS_PlanMonthAddModifyCancelFile] where 1=1 ");
			if(AddModifyCancelFileId!=null)
			{
				// Each filter is added only for a non-null argument, and WHERE 1=1 lets each start
				// with AND. With every argument null or blank, all rows go to paging.
				strSql.Append(" AND [AddModifyCancelFileId] = @AddModifyCancelFileId ");
				SqlParameter paraAddModifyCancelFileId = new SqlParameter("@AddModifyCancelFileId", SqlDbType.UniqueIdentifier,16);
                // Assigning the nullable here boxes the inner Guid, because the null check above
                // has already passed.
                paraAddModifyCancelFileId.Value = AddModifyCancelFileId;
			    paraList.Add(paraAddModifyCancelFileId);
			}
			if(AddModifyCancelId!=null)
			{
				// The nullable is assigned after its null check, so the stored Guid is what gets
				// sent.
				strSql.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
				SqlParameter paraAddModifyCancelId = new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier,16);
                paraAddModifyCancelId.Value = AddModifyCancelId;
			    paraList.Add(paraAddModifyCancelId);
			}
			if(!string.IsNullOrWhiteSpace(FileName))
			{
				// FileName is skipped when null, empty or whitespace, while the Guid filters are
				// skipped only on null. LIKE is used without adding %, so wildcards come only from
				// the caller; without them this acts as an exact match.
				strSql.Append(" AND [FileName] like @FileName ");
				SqlParameter paraFileName = new SqlParameter("@FileName", SqlDbType.NVarChar,256);
                paraFileName.Value = FileName;
			    paraList.Add(paraFileName);
			}
			if(FilePath!=null)
			{
				// FilePath is compared as a Guid, in the same way GetModelPara sends it.
				strSql.Append(" AND [FilePath] = @FilePath ");
				SqlParameter paraFilePath = new SqlParameter("@FilePath", SqlDbType.UniqueIdentifier,16);
                paraFilePath.Value = FilePath;
			    paraList.Add(paraFilePath);
			}

            SqlParameter[] pms = paraList.ToArray();

            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pms,pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, pms);
			return TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.AMCFile.DataTableToArray<T>(dt);
        }	

        /// <summary>
        /// Takes the same filters and paging as Search, but returns the raw DataTable instead of
        /// mapped models.
        /// </summary>
        public DataTable GetList(string customerToken, Guid? AddModifyCancelFileId, Guid? AddModifyCancelId, string FileName, Guid? FilePath,PageInfo pageInfo)
        {
            // Builds the same statement and parameters as Search, so a change to one filter needs
            // the same change here to keep both results alike.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paraList=new List<SqlParameter>();
            strSql.Append("select [AddModifyCancelFileId],[AddModifyCancelId],[FileName],[FilePath] ");
			strSql.Append("FROM [tdTraMS_PlanMonthAddModifyCancelFile] where 1=1 ");
			if(AddModifyCancelFileId!=null)
			{
				strSql.Append(" AND [AddModifyCancelFileId] = @AddModifyCancelFileId ");
				SqlParameter paraAddModifyCancelFileId = new SqlParameter("@AddModifyCancelFileId", SqlDbType.UniqueIdentifier,16);
                paraAddModifyCancelFileId.Value = AddModifyCancelFileId;
			    paraList.Add(paraAddModifyCancelFileId);
			}
			if(AddModifyCancelId!=null)
			{
				strSql.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
				SqlParameter paraAddModifyCancelId = new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier,16);
                paraAddModifyCancelId.Value = AddModifyCancelId;
			    paraList.Add(paraAddModifyCancelId);
			}
			// A blank FileName adds no condition here either, so the same arguments select the
			// same rows as Search.
			if(!string.IsNullOrWhiteSpace(FileName))
			{
				strSql.Append(" AND [FileName] like @FileName ");
				SqlParameter paraFileName = new SqlParameter("@FileName", SqlDbType.NVarChar,256);
                paraFileName.Value = FileName;
			    paraList.Add(paraFileName);
			}
			if(FilePath!=null)
			{
				strSql.Append(" AND [FilePath] = @FilePath ");
				SqlParameter paraFilePath = new SqlParameter("@FilePath", SqlDbType.UniqueIdentifier,16);
                paraFilePath.Value = FilePath;
			    paraList.Add(paraFilePath);
			}

            // The same parameter array is passed to both the paging helper and the execution, so
            // both see identical values.
            SqlParameter[] pms = paraList.ToArray();

            // GetSqlHelper is called twice with the same token, once to build the paging SQL and
            // once to run it.
            string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pms,pageInfo);
			// Rows come back under the database column names, without the mapping that Search
			// applies through DataTableToArray.
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, pms);
        }
        #endregion  BasicMethod
	}
}
