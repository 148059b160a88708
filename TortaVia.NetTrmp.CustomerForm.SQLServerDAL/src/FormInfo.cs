/*
 * Reads and writes rows of the CustomerForm_FormInfo table through the static SqlHelper, always
 * with parameterized SQL. Add and Update run the fixed insertsql and updatesql texts, and
 * GetModelPara fills both from one model. Delete is a soft delete that sets State to -1. Search
 * returns only rows with State above -1, while Exists counts a row whatever its State. Search
 * builds its WHERE clause from whichever filters are supplied and maps the result table to a list
 * of T.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.CustomerForm.IDAL;
using TortaVia.NetTrmp.CustomerForm.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.CustomerForm.SQLServerDAL
{
    using Model = TortaVia.NetTrmp.CustomerForm.Model.FormInfo;

	/// <summary>
	/// 数据访问类:FormInfo
	/// </summary>
	public partial class FormInfo : IFormInfo
	{

        public FormInfo()
        { }

        #region BasicMethod

        public static readonly string insertsql= "INSERT INTO [CustomerForm_FormInfo]"
                +"([FormId],[Name],[Content],[State],[Remark],[Creater],[CreatTime]) " 
				+"VALUES "+
				"(@FormId,@Name,@Content,@State,@Remark,@Creater,@CreatTime)";
		public static readonly string updatesql= "UPDATE [CustomerForm_FormInfo] "+
		@"SET [Name]=@Name,[Content]=@Content,[State]=@State,[Remark]=@Remark,[Creater]=@Creater,[CreatTime]=@CreatTime WHERE [FormId]=@FormId";

        /// <summary>
        /// Builds a new array on every call, because an ADO.NET SqlParameter can belong to only one
        /// command's parameter collection at a time.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model model) {
            SqlParameter[] parameters = {
					new SqlParameter("@FormId", SqlDbType.UniqueIdentifier)
                    {
                     SqlValue = model.FormId 
                    },
					new SqlParameter("@Name", SqlDbType.NVarChar)
                    { 
                     SqlValue = model.Name 
                    },
					new SqlParameter("@Content", SqlDbType.NVarChar)
                    { 
                     SqlValue = model.Content 
                    },
					new SqlParameter("@State", SqlDbType.Int)
                    { 
                     SqlValue = model.State 
                    },
					new SqlParameter("@Remark", SqlDbType.NVarChar)
                    { 
                     SqlValue = model.Remark 
                    },
					new SqlParameter("@Creater", SqlDbType.NVarChar)
                    { 
                     SqlValue = model.Creater 
                    },
					new SqlParameter("@CreatTime", SqlDbType.DateTime)
                    { 
                     SqlValue = model.CreatTime 
                    }};
            return parameters;
        }
        /// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(Guid FormId)
		{
			// There is no State filter here, so a row already soft-deleted by Delete still counts
			// as existing.
			string strSql=@"SELECT COUNT(1) FROM [CustomerForm_FormInfo] WHERE [FormId]=@FormId ";
			var strSqlPara=new List<SqlParameter>();
			strSqlPara.Add(new SqlParameter("@FormId", SqlDbType.UniqueIdentifier,16){Value = FormId});
			return SqlHelper.Exists(strSql,strSqlPara.ToArray());
		}
        /// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(Model model)
		{
			int rows=SqlHelper.ExecuteNonQuery(insertsql,GetModelPara(model));

            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(Model model)
		{

			// Returns false when no row has model.FormId, because the UPDATE then affects zero
			// rows. It never falls back to an insert.
			int rows=SqlHelper.ExecuteNonQuery(updatesql,GetModelPara(model));

            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(Guid FormId)
		{
			
			// The row stays in the table with State -1, which Search's base condition State > -1
			// hides. Calling Delete again on the same id still returns true while the row exists.
			string strSql=@"UPDATE [CustomerForm_FormInfo] SET [State]=-1 WHERE [FormId]=@FormId ";
			var strSqlPara=new List<SqlParameter>();
			strSqlPara.Add(new SqlParameter("@FormId", SqlDbType.UniqueIdentifier,16){Value = FormId});
			int rows=SqlHelper.ExecuteNonQuery(strSql,strSqlPara.ToArray());
			if (rows > 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

        public List<T> Search<T>(
			Guid? FormId,
			string Name,
			string Content,
			int? State,
			string Remark,
			string Creater,
			DateTime? CreatTime, PageInfo pageInfo=null) where T:Model,new()
        {
            StringBuilder strSql=new StringBuilder();
			List<SqlParameter> sqlParameters=new List<SqlParameter>();
            // Each supplied filter appends one AND clause and its matching parameter, so the
            // parameter list always lines up with the placeholders in the text.
            strSql.Append("SELECT * FROM [CustomerForm_FormInfo] WHERE [State] > -1 ");

			if (FormId.HasValue)
			{
				strSql.Append(" AND [FormId] = @FormId ");
						    SqlParameter pFormId= new SqlParameter("@FormId", SqlDbType.UniqueIdentifier,16){SqlValue = FormId.Value};
					sqlParameters.Add(pFormId);
			}
			// Name is skipped when it is null, empty or whitespace. Content and Remark are skipped
			// only when null, so an empty Content adds like '' and matches only empty Content
			// values.
			if (!string.IsNullOrWhiteSpace(Name))
			{
				// The value goes to LIKE unchanged, with no wildcards added. A caller wanting a
				// partial match passes something like "%order%", while "order" matches only that
				// exact text.
				strSql.Append(" AND [Name] like @Name ");
						    SqlParameter pName= new SqlParameter("@Name", SqlDbType.NVarChar,64){SqlValue = Name};
					sqlParameters.Add(pName);
			}
			if (Content!=null)
			{
				strSql.Append(" AND [Content] like @Content ");
						    SqlParameter pContent= new SqlParameter("@Content", SqlDbType.NVarChar,255){SqlValue = Content};
					sqlParameters.Add(pContent);
			}
			if (State.HasValue)
			{
				strSql.Append(" AND [State] = @State ");
						    SqlParameter pState= new SqlParameter("@State", SqlDbType.Int,4){SqlValue = State.Value};
					sqlParameters.Add(pState);
			}
			if (Remark!=null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
						    SqlParameter pRemark= new SqlParameter("@Remark", SqlDbType.NVarChar,255){SqlValue = Remark};
					sqlParameters.Add(pRemark);
			}
			if (Creater!=null)
			{
				strSql.Append(" AND [Creater] = @Creater ");
						    SqlParameter pCreater= new SqlParameter("@Creater", SqlDbType.NVarChar,64){SqlValue = Creater};
					sqlParameters.Add(pCreater);
			}
			if (CreatTime.HasValue)
			{
				strSql.Append(" AND [CreatTime] = @CreatTime ");
						    SqlParameter pCreatTime= new SqlParameter("@CreatTime", SqlDbType.DateTime){SqlValue = CreatTime.Value};
					sqlParameters.Add(pCreatTime);
			}
			SqlParameter[] p=sqlParameters.ToArray();
			// DoPageInfo receives the builder, the parameters and the optional pageInfo and
			// returns the SQL to run. The same parameter array then goes to ExecuteDataTable.
			string sql = SqlHelper.DoPageInfo(strSql, p, pageInfo);
			DataTable dt = SqlHelper.ExecuteDataTable(sql, p, CommandType.Text);
            return Model.DataTableToList<T>(dt);
         }
        #endregion  BasicMethod
    }
}
