/*
 * Stores, updates, deletes, checks and queries rows of the tdTraMS_CostReceive table for one
 * customer, reaching the database through the helper that DBConnection.GetSqlHelper returns for
 * the customerToken. Add and Update share GetModelPara, which turns a CostReceive model into the
 * twelve named parameters used by both the insert and update statements. Search and GetList build
 * the same filtered select, pass it with its parameters through SqlHelper_Extend.DoPageInfo, and
 * run the returned command text. Search maps the resulting table to typed model objects, while
 * GetList returns the table itself.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic;
using TortaVia.NetTrmp.TrainPlan.IDAL.Cost;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.Common.Model;
namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
	/// <summary>
	/// 数据访问类:CostReceive
	/// </summary>
	public class CostReceive:ICostReceive
	{
		public CostReceive()
		{}
		#region BasicMethod
        /// <summary>
        /// Column list and parameter names must stay in step with GetModelPara, since every
        /// parameter it builds is named here.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_CostReceive]([Id],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Year],[Cost],[Username],[RealName],[OrderNum],[CostID]) values (@Id,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@Year,@Cost,@Username,@RealName,@OrderNum,@CostID)";
        /// <summary>
        /// Every column except Id is overwritten, Creator and CreateTime included, so the model
        /// passed to Update must carry all current values and not just the changed ones.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_CostReceive] set [DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[Year]=@Year,[Cost]=@Cost,[Username]=@Username,[RealName]=@RealName,[OrderNum]=@OrderNum,[CostID]=@CostID where [Id]=@Id";

        /// <summary>
        /// Builds one parameter per column, with values taken from the model. The array is filled
        /// by index, so the order of the declarations below must match the assignments that follow.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model)
        {
            SqlParameter[] parameters = new SqlParameter[] {
                        new SqlParameter("@Id",SqlDbType.UniqueIdentifier,16),
                        new SqlParameter("@DeleteSign",SqlDbType.Int,4),
                        new SqlParameter("@Creator",SqlDbType.VarChar,32),
                        new SqlParameter("@CreateTime",SqlDbType.DateTime),
                        new SqlParameter("@UpdateUser",SqlDbType.VarChar,32),
                        new SqlParameter("@UpdateTime",SqlDbType.DateTime),
                        new SqlParameter("@Year",SqlDbType.Int,4),
                        new SqlParameter("@Cost",SqlDbType.Decimal,5),
                        new SqlParameter("@Username",SqlDbType.VarChar,32),
                        new SqlParameter("@RealName",SqlDbType.VarChar,32),
                        new SqlParameter("@OrderNum",SqlDbType.Int,4),
                        new SqlParameter("@CostID",SqlDbType.UniqueIdentifier,16)};
            // Id, DeleteSign, Creator and CreateTime are assigned as they are, with no DBNull
            // substitution. The remaining columns are mapped to NULL when empty.
            parameters[0].Value = model.Id;
            parameters[1].Value = model.DeleteSign;
            parameters[2].Value = model.Creator;
            parameters[3].Value = model.CreateTime;
            // Strings that are null, empty or only whitespace are stored as NULL. For example, an
            // UpdateUser of "  " is written as a database NULL, not as spaces.
            if (string.IsNullOrWhiteSpace(model.UpdateUser)) parameters[4].Value = DBNull.Value; else parameters[4].Value = model.UpdateUser;
            // Null nullable values become DBNull.Value, so the column is set to NULL rather than
            // being left out of the insert or update.
            if (model.UpdateTime == null) parameters[5].Value = DBNull.Value; else parameters[5].Value = model.UpdateTime;
            if (model.Year == null) parameters[6].Value = DBNull.Value; else parameters[6].Value = model.Year;
            if (model.Cost == null) parameters[7].Value = DBNull.Value; else parameters[7].Value = model.Cost;
            if (string.IsNullOrWhiteSpace(model.Username)) parameters[8].Value = DBNull.Value; else parameters[8].Value = model.Username;
            if (string.IsNullOrWhiteSpace(model.RealName)) parameters[9].Value = DBNull.Value; else parameters[9].Value = model.RealName;
            if (model.OrderNum == null) parameters[10].Value = DBNull.Value; else parameters[10].Value = model.OrderNum;
            if (model.CostID == null) parameters[11].Value = DBNull.Value; else parameters[11].Value = model.CostID;
            return parameters;
        }


		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken,Guid Id)
		{
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_CostReceive]");
			strSql.Append(" where  [Id]=@Id ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@Id",SqlDbType.UniqueIdentifier,16));parameters[parameters.Count-1].Value=Id; 
			// The count query and its single @Id parameter are handed to SqlHelper_Extend.Exists,
			// which produces the boolean result.
			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken),strSql.ToString(),parameters.ToArray());
		}
		#endregion  BasicMethod

		#region  ExtensionMethod
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public  bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model)
		{
			
			// Succeeds when at least one row was inserted.
			int rows= DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql,GetModelPara(model),System.Data.CommandType.Text);
			return (rows > 0);
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive model)
		{
           
			// Matches on Id only. An Id with no row gives zero affected rows, so the method
			// returns false rather than throwing.
			int rows=DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql,GetModelPara(model),System.Data.CommandType.Text);
			return (rows > 0);
		}


		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken,Guid Id)
		{
			
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from [tdTraMS_CostReceive] ");
			strSql.Append(" where  [Id]=@Id ");
			List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(new SqlParameter("@Id",SqlDbType.UniqueIdentifier,16));parameters[parameters.Count-1].Value=Id; 
			// Removes the row outright, whatever its DeleteSign value. It returns false when no
			// row had this Id.
			int rows=DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(),parameters.ToArray(),System.Data.CommandType.Text);
			return (rows > 0);
		}
		/// <summary>
		/// TModel数组 对象列表(页面用法 支持Null值)
		/// </summary>
		public T[] Search<T>(string customerToken,Guid? Id,int? DeleteSign,string Creator,DateTime? CreateTime,bool IsSearchUpdateUser,string UpdateUser,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchYear,int? Year,bool IsSearchCost,decimal? Cost,bool IsSearchUsername,string Username,bool IsSearchRealName,string RealName,int? OrderNum,Guid? CostID,TortaVia.NetTrmp.Common.Model.PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive,new()
		{
			StringBuilder strSql=new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			// The "where 1=1" lets every optional filter below begin with AND, whether or not an
			// earlier filter was added.
			strSql.Append("select [Id],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Year],[Cost],[Username],[RealName],[OrderNum],[CostID] FROM tdTraMS_CostReceive where 1=1 ");
					// Filters without an IsSearch flag are applied only when a value is given. A
					// null Id, DeleteSign, CreateTime, OrderNum or CostID, or a blank Creator,
					// adds no condition at all.
					if (Id!=null)
			{
				strSql.Append(" AND [Id] = @Id ");
                SqlParameter parameter = new SqlParameter("@Id",SqlDbType.UniqueIdentifier,16);
				parameter.Value = Id;
				parameters.Add(parameter);
			}
			if (DeleteSign!=null)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameter = new SqlParameter("@DeleteSign",SqlDbType.Int,4);
				parameter.Value = DeleteSign;
				parameters.Add(parameter);
			}
			// The value is used with LIKE exactly as passed, with no wildcards added. A caller
			// wanting partial matches must include them itself; without any, the comparison
			// behaves like equality.
			if (!string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator",SqlDbType.VarChar,32);
				parameter.Value = Creator;
				parameters.Add(parameter);
			}
			if (CreateTime!=null)
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameter = new SqlParameter("@CreateTime",SqlDbType.DateTime);
				parameter.Value = CreateTime;
				parameters.Add(parameter);
			}
			// Each IsSearch flag chooses between three outcomes. If the flag is false, the column
			// is ignored. If it is true with a blank value, the query adds "is null". If it is
			// true with a value, the query adds a comparison against a parameter.
			if (IsSearchUpdateUser) 
			{
				if (string.IsNullOrWhiteSpace(UpdateUser))
				{
					strSql.Append(" AND [UpdateUser] is null ");
				}
				else
				{
					strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                    SqlParameter parameter = new SqlParameter("@UpdateUser",SqlDbType.VarChar,32);
					parameter.Value = UpdateUser;
					parameters.Add(parameter);
				}
			}
			if (IsSearchUpdateTime) 
			{
				if (UpdateTime!=null)
				{
					strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter parameter = new SqlParameter("@UpdateTime",SqlDbType.DateTime);
					parameter.Value = UpdateTime;
					parameters.Add(parameter);
				}
				else
				{
					strSql.Append(" AND [UpdateTime] is null ");
				}
			}
			// Worked case: IsSearchYear true with Year null appends "AND [Year] is null" and adds
			// no parameter. IsSearchYear true with Year set appends "AND [Year] = @Year" and binds
			// that value. IsSearchYear false leaves Year out whatever its value.
			if (IsSearchYear) 
			{
				if (Year!=null)
				{
					strSql.Append(" AND [Year] = @Year ");
                    SqlParameter parameter = new SqlParameter("@Year",SqlDbType.Int,4);
					parameter.Value = Year;
					parameters.Add(parameter);
				}
				else
				{
					strSql.Append(" AND [Year] is null ");
				}
			}
			if (IsSearchCost) 
			{
				if (Cost!=null)
				{
					strSql.Append(" AND [Cost] = @Cost ");
                    SqlParameter parameter = new SqlParameter("@Cost",SqlDbType.Decimal,5);
					parameter.Value = Cost;
					parameters.Add(parameter);
				}
				else
				{
					strSql.Append(" AND [Cost] is null ");
				}
			}
			if (IsSearchUsername) 
			{
				if (string.IsNullOrWhiteSpace(Username))
				{
					strSql.Append(" AND [Username] is null ");
				}
				else
				{
					strSql.Append(" AND [Username] like @Username ");
                    SqlParameter parameter = new SqlParameter("@Username",SqlDbType.VarChar,32);
					parameter.Value = Username;
					parameters.Add(parameter);
				}
			}
			if (IsSearchRealName) 
			{
				if (string.IsNullOrWhiteSpace(RealName))
				{
					strSql.Append(" AND [RealName] is null ");
				}
				else
				{
					strSql.Append(" AND [RealName] like @RealName ");
                    SqlParameter parameter = new SqlParameter("@RealName",SqlDbType.VarChar,32);
					parameter.Value = RealName;
					parameters.Add(parameter);
				}
			}
			if (OrderNum!=null)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter parameter = new SqlParameter("@OrderNum",SqlDbType.Int,4);
				parameter.Value = OrderNum;
				parameters.Add(parameter);
			}
			if (CostID!=null)
			{
				strSql.Append(" AND [CostID] = @CostID ");
                SqlParameter parameter = new SqlParameter("@CostID",SqlDbType.UniqueIdentifier,16);
				parameter.Value = CostID;
				parameters.Add(parameter);
			}
			// The same array is given to DoPageInfo and then to ExecuteDataTable, so every
			// parameter named in the filters stays bound when the returned command runs.
			SqlParameter[] parameterArray=parameters.ToArray();
			// The command text that actually runs is whatever DoPageInfo returns for this select,
			// its parameters and pageInfo, not strSql as built above.
			var pagedCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			// A second GetSqlHelper call for the same customerToken executes the command; each
			// parameter object is used in this one execution only.
			System.Data.DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedCmd,parameterArray, System.Data.CommandType.Text);
			// Turns each row of the table into a T through the model's DataTableToArray, which is
			// why T must derive from CostReceive and have a parameterless constructor.
			return TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive.DataTableToArray<T>(dt);
		}

        /// <summary>
        /// DataTable
        /// </summary>
        public System.Data.DataTable GetList(string customerToken, Guid? Id, int? DeleteSign, string Creator, DateTime? CreateTime, bool IsSearchUpdateUser, string UpdateUser, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchYear, int? Year, bool IsSearchCost, decimal? Cost, bool IsSearchUsername, string Username, bool IsSearchRealName, string RealName, int? OrderNum, Guid? CostID, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo)
        {
            // Applies the same filtering as Search but returns the raw DataTable, so any change to
            // the filter rules in one method must be repeated in the other to keep both results
            // consistent.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            // As in Search, "where 1=1" anchors the AND-prefixed optional conditions appended
            // below.
            strSql.Append("select [Id],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Year],[Cost],[Username],[RealName],[OrderNum],[CostID] FROM tdTraMS_CostReceive where 1=1 ");
                    if (Id!=null)
			{
				strSql.Append(" AND [Id] = @Id ");
                SqlParameter parameter = new SqlParameter("@Id",SqlDbType.UniqueIdentifier,16);
				parameter.Value = Id;
				parameters.Add(parameter);
			}
			if (DeleteSign!=null)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter parameter = new SqlParameter("@DeleteSign",SqlDbType.Int,4);
				parameter.Value = DeleteSign;
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter parameter = new SqlParameter("@Creator",SqlDbType.VarChar,32);
				parameter.Value = Creator;
				parameters.Add(parameter);
			}
			if (CreateTime!=null)
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter parameter = new SqlParameter("@CreateTime",SqlDbType.DateTime);
				parameter.Value = CreateTime;
				parameters.Add(parameter);
			}
			// Same three-way IsSearch handling as in Search: a false flag ignores the column, a
			// blank or null value with the flag set matches NULL, and a given value is compared
			// through a parameter.
			if (IsSearchUpdateUser) 
			{
				if (string.IsNullOrWhiteSpace(UpdateUser))
				{
					strSql.Append(" AND [UpdateUser] is null ");
				}
				else
				{
					strSql.Append(" AND [UpdateUser] like @UpdateUser ");
                    SqlParameter parameter = new SqlParameter("@UpdateUser",SqlDbType.VarChar,32);
					parameter.Value = UpdateUser;
					parameters.Add(parameter);
				}
			}
			if (IsSearchUpdateTime) 
			{
				if (UpdateTime!=null)
				{
					strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter parameter = new SqlParameter("@UpdateTime",SqlDbType.DateTime);
					parameter.Value = UpdateTime;
					parameters.Add(parameter);
				}
				else
				{
					strSql.Append(" AND [UpdateTime] is null ");
				}
			}
			if (IsSearchYear) 
			{
				if (Year!=null)
				{
					strSql.Append(" AND [Year] = @Year ");
                    SqlParameter parameter = new SqlParameter("@Year",SqlDbType.Int,4);
					parameter.Value = Year;
					parameters.Add(parameter);
				}
				else
				{
					strSql.Append(" AND [Year] is null ");
				}
			}
			if (IsSearchCost) 
			{
				if (Cost!=null)
				{
					strSql.Append(" AND [Cost] = @Cost ");
                    SqlParameter parameter = new SqlParameter("@Cost",SqlDbType.Decimal,5);
					parameter.Value = Cost;
					parameters.Add(parameter);
				}
				else
				{
					strSql.Append(" AND [Cost] is null ");
				}
			}
			if (IsSearchUsername) 
			{
				if (string.IsNullOrWhiteSpace(Username))
				{
					strSql.Append(" AND [Username] is null ");
				}
				else
				{
					strSql.Append(" AND [Username] like @Username ");
                    SqlParameter parameter = new SqlParameter("@Username",SqlDbType.VarChar,32);
					parameter.Value = Username;
					parameters.Add(parameter);
				}
			}
			if (IsSearchRealName) 
			{
				if (string.IsNullOrWhiteSpace(RealName))
				{
					strSql.Append(" AND [RealName] is null ");
				}
				else
				{
					strSql.Append(" AND [RealName] like @RealName ");
                    SqlParameter parameter = new SqlParameter("@RealName",SqlDbType.VarChar,32);
					parameter.Value = RealName;
					parameters.Add(parameter);
				}
			}
			if (OrderNum!=null)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter parameter = new SqlParameter("@OrderNum",SqlDbType.Int,4);
				parameter.Value = OrderNum;
				parameters.Add(parameter);
			}
			if (CostID!=null)
			{
				strSql.Append(" AND [CostID] = @CostID ");
                SqlParameter parameter = new SqlParameter("@CostID",SqlDbType.UniqueIdentifier,16);
				parameter.Value = CostID;
				parameters.Add(parameter);
			}
			SqlParameter[] parameterArray=parameters.ToArray();
            // DoPageInfo receives the finished filter text and the parameter array, and the string
            // it returns becomes the command text.
            var pagedCmd = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
            // The table is returned as it comes from the query, with the twelve selected columns
            // and no mapping to model objects.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedCmd, parameterArray, System.Data.CommandType.Text);
        }



		#endregion  ExtensionMethod
	}
}
