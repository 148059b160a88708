/*
 * Maps CertificateType model objects to rows of the tdTraMS_CertificateType table through
 * parameterized SQL, run on the helper that DBConnection.GetSqlHelper returns for each
 * customerToken. Add and Update use the static insert and update texts and fill their parameters
 * through GetModelPara, so the column list, the parameter names and the array indexes must stay in
 * step across the three. Exists and Delete key on the ID alone. Search and GetList build the same
 * optional AND-filter query, pass it with pageInfo to SqlHelper_Extend.DoPageInfo and run the text
 * it returns; Search then turns the result table into typed models.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model;

using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
		/// <summary>
    /// CertificateType数据库访问类
    /// </summary>
    public class CertificateType : ICertificateType
    {
    		/// <summary>
        /// CertificateType:CertificateType 构造函数
        /// </summary>
        public CertificateType()
        { }
	    #region 方法实现
		#region 获取数据库字段信息公共方法
		/// <summary>
		/// 数据表CertificateType的插入语句
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_CertificateType]([ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Name]) values (@ID,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@Name)";
		/// <summary>
		/// 数据表CertificateType的更新语句
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_CertificateType] set [DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[Name]=@Name where [ID]=@ID";
		/// <summary>
        /// 根据CertificateType对象属性值配置参数信息
        /// </summary>
        /// <param name="model">要使用的CertificateType对象</param>
        /// <returns>返回参数数组</returns>
        public static SqlParameter[] GetModelPara(Model.CertificateType model)
        {
            // The seven parameters follow the column order of insertsql and updatesql, and the
            // assignments below address them by index 0 to 6, so inserting or reordering an entry
            // here shifts every index after it.
            SqlParameter[] parameters = {
					    new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),
					    new SqlParameter("@DeleteSign", SqlDbType.Int,4),
					    new SqlParameter("@Creator", SqlDbType.VarChar,32),
					    new SqlParameter("@CreateTime", SqlDbType.DateTime),
					    new SqlParameter("@UpdateUser", SqlDbType.VarChar,32),
					    new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					    new SqlParameter("@Name", SqlDbType.NVarChar,32)};
						
			parameters[0].Value = model.ID;
			parameters[1].Value = model.DeleteSign;
			// Null, empty and whitespace-only strings all become DBNull, so a Creator of "  " is
			// stored as NULL rather than as spaces; this matches Search, where a blank filter
			// value with its flag on looks for is null.
			if (string.IsNullOrWhiteSpace(model.Creator))
			    parameters[2].Value = DBNull.Value;
			else
				parameters[2].Value = model.Creator;
			// updatesql also sets CreateTime and Creator, so an Update writes whatever the model
			// holds for them, not the values already in the row.
			parameters[3].Value = model.CreateTime;
			if (string.IsNullOrWhiteSpace(model.UpdateUser))
			    parameters[4].Value = DBNull.Value;
			else
				parameters[4].Value = model.UpdateUser;
			// When the nullable UpdateTime has no value, DBNull is sent and the column is cleared
			// rather than given a default date.
			if (!model.UpdateTime.HasValue)
			    parameters[5].Value = DBNull.Value;
			else
				parameters[5].Value = model.UpdateTime;
			if (string.IsNullOrWhiteSpace(model.Name))
			    parameters[6].Value = DBNull.Value;
			else
				parameters[6].Value = model.Name;
			
			return parameters;
        }
        #endregion
      	/// <summary>
        /// 根据主键判断记录是否存在
        /// </summary>
        /// <param name="customerToken" type="string">客户端与服务器的连接标记</param>
       	/// <param name="ID" type="System.Guid">ID</param>
        /// <returns>true ：存在，false：不存在</returns>
        public bool Exists(string customerToken,Guid ID)
        {
			// The count query and its single @ID parameter are handed to SqlHelper_Extend.Exists,
			// which produces the bool.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_CertificateType]");
			strSql.Append(" where  [ID]=@ID ");

			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16));			parameters[parameters.Count - 1].Value = ID;			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray());
        }
        /// <summary>
        /// 添加CertificateType一条记录
        /// </summary>
        /// <param name="customerToken">客户端与服务器的连接标记</param>
        /// <param name="model">要添加的CertificateType实体类对象</param>
        /// <returns>true：添加成功，false:添加失败</returns>
		public bool Add(string customerToken,Model.CertificateType model)
        {
            
            // The helper is resolved from customerToken on each call, so the row goes to the
            // database tied to that token; the result is true when at least one row was affected.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
            return rows > 0;
        }
         /// <summary>
        /// 更新修改CertificateType信息
        /// </summary>
        /// <param name="customerToken">客户端与服务器的连接标记</param>
        /// <param name="model">要更新的CertificateType实体类对象</param>
        /// <returns>true：修改成功，false:修改失败</returns>
        public bool Update(string customerToken,Model.CertificateType model)
        {

            // Every column but ID is overwritten from the model, matched on @ID; when no row has
            // that ID, nothing changes, rows is 0 and false is returned.
            int rows = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
            return rows > 0;
        }

        /// <summary>
        /// 根据主键删除一条记录
        /// </summary>
        /// <param name="customerToken" type="string">客户端与服务器的连接标记</param>
        /// <param name="ID" type="System.Guid">ID</param>
		/// <returns>true：删除成功，false:删除失败</returns>
        public bool Delete(string customerToken,System.Guid ID)
        {
			// The row is removed outright by ID rather than marked through DeleteSign; a missing
			// ID gives 0 rows and false.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from [tdTraMS_CertificateType] ");
			strSql.Append(" where  [ID]=@ID ");

			List<SqlParameter> parameters = new List<SqlParameter>();
			parameters.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16));			parameters[parameters.Count - 1].Value = ID;			
			int rows=DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text);
            return rows>0;

        }
		/// <summary>
        /// 根据提供的查询条件查询结果
        /// </summary>
		/// <param name="customerToken" type="string">客户端与服务器的连接标记</param>
		/// <param name="ID" type="System.Guid">那么ID</param>
		/// <param name="DeleteSign" type="System.Int32">那么DeleteSign</param>
		/// <param name="IsSearchCreator" type="bool">标记是否查询创建人</param>
		/// <param name="Creator" type="string">那么Creator</param>
		/// <param name="CreateTime" type="System.DateTime">那么CreateTime</param>
		/// <param name="IsSearchUpdateUser" type="bool">标记是否查询最后更新人</param>
		/// <param name="UpdateUser" type="string">那么UpdateUser</param>
		/// <param name="IsSearchUpdateTime" type="bool">标记是否查询最后更新时间</param>
		/// <param name="UpdateTime" type="System.DateTime">那么UpdateTime</param>
		/// <param name="IsSearchName" type="bool">标记是否查询证件名称</param>
		/// <param name="Name" type="string">那么Name</param>
		/// <param name="pageInfo">PageInfo参数</param>
        /// <returns>返回查询结果</returns>
		public T[] Search<T>(string customerToken,Guid? ID,int? DeleteSign,bool IsSearchCreator,string Creator,DateTime? CreateTime,bool IsSearchUpdateUser,string UpdateUser,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchName,string Name,PageInfo pageInfo) where T : Model.CertificateType, new()
		{
		StringBuilder strSql = new StringBuilder();
		List<SqlParameter> parameters = new List<SqlParameter>();
		// where 1=1 lets every optional filter below begin with AND, and with no filters set all
		// rows are selected. For example, ID set and DeleteSign 0 give "... where 1=1 AND [ID] =
		// @ID AND [DeleteSign] = @DeleteSign" with two parameters.
		strSql.Append("select [ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Name] FROM tdTraMS_CertificateType where 1=1 ");
		if(ID.HasValue){
			strSql.Append(" AND [ID] = @ID ");
			SqlParameter param = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16);
			param.Value = ID;
			parameters.Add(param);
		}
		if(DeleteSign.HasValue){
			strSql.Append(" AND [DeleteSign] = @DeleteSign ");
			SqlParameter param = new SqlParameter("@DeleteSign", SqlDbType.Int,4);
			param.Value = DeleteSign;
			parameters.Add(param);
		}
		// The string filters and UpdateTime carry a separate flag because null is itself a
		// searchable value: with the flag on, a blank Creator such as null or "  " adds is null
		// and no parameter; with the flag off, the argument is ignored.
		if(IsSearchCreator){
			if (string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] is null ");
			}
			else
			{
				// like receives the value exactly as passed, so any % or _ pattern must already be
				// in Creator; without one it matches only that exact text.
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter param = new SqlParameter("@Creator", SqlDbType.VarChar,32);
				param.Value = Creator;
				parameters.Add(param);
			}
		}
		// CreateTime is compared for equality, so only a row with that very datetime matches.
		if(CreateTime.HasValue){
			strSql.Append(" AND [CreateTime] = @CreateTime ");
			SqlParameter param = new SqlParameter("@CreateTime", SqlDbType.DateTime);
			param.Value = CreateTime;
			parameters.Add(param);
		}
		if(IsSearchUpdateUser){
			if (string.IsNullOrWhiteSpace(UpdateUser))
			{
				strSql.Append(" AND [UpdateUser] is null ");
			}
			else
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter param = new SqlParameter("@UpdateUser", SqlDbType.VarChar,32);
				param.Value = UpdateUser;
				parameters.Add(param);
			}
		}
		// The test is the reverse of the string filters: a value adds an equality condition, and
		// no value adds is null.
		if(IsSearchUpdateTime){
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter param = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
				param.Value = UpdateTime;
				parameters.Add(param);
			}
			else
			{
				strSql.Append(" AND [UpdateTime] is null ");
			}
		}
		if(IsSearchName){
			if (string.IsNullOrWhiteSpace(Name))
			{
				strSql.Append(" AND [Name] is null ");
			}
			else
			{
				strSql.Append(" AND [Name] like @Name ");
				SqlParameter param = new SqlParameter("@Name", SqlDbType.NVarChar,32);
				param.Value = Name;
				parameters.Add(param);
			}
		}
		// The same parameter array goes to DoPageInfo and to the query, so every @name in the text
		// that DoPageInfo returns must be among these.
		var sqlParams = parameters.ToArray();
		// The string DoPageInfo returns, built from the helper, strSql, the parameters and
		// pageInfo, is what gets executed, not strSql itself.
		string strSqlDo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, sqlParams, pageInfo);
		DataTable dtResult = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlDo, sqlParams, CommandType.Text);
		// Each row becomes a T through the model's DataTableToArray; T must be CertificateType or
		// a subtype with a parameterless constructor.
		return Model.CertificateType.DataTableToArray<T>(dtResult);
		}
		/// <summary>
        /// 根据提供的查询条件查询结果
        /// </summary>
		/// <param name="customerToken" type="string">客户端与服务器的连接标记</param>
		/// <param name="ID" type="System.Guid">那么ID</param>
		/// <param name="DeleteSign" type="System.Int32">那么DeleteSign</param>
		/// <param name="IsSearchCreator" type="bool">标记是否查询创建人</param>
		/// <param name="Creator" type="string">那么Creator</param>
		/// <param name="CreateTime" type="System.DateTime">那么CreateTime</param>
		/// <param name="IsSearchUpdateUser" type="bool">标记是否查询最后更新人</param>
		/// <param name="UpdateUser" type="string">那么UpdateUser</param>
		/// <param name="IsSearchUpdateTime" type="bool">标记是否查询最后更新时间</param>
		/// <param name="UpdateTime" type="System.DateTime">那么UpdateTime</param>
		/// <param name="IsSearchName" type="bool">标记是否查询证件名称</param>
		/// <param name="Name" type="string">那么Name</param>
		/// <param name="pageInfo">PageInfo参数</param>
        /// <returns>返回查询结果</returns>
		public DataTable GetList(string customerToken,Guid? ID,int? DeleteSign,bool IsSearchCreator,string Creator,DateTime? CreateTime,bool IsSearchUpdateUser,string UpdateUser,bool IsSearchUpdateTime,DateTime? UpdateTime,bool IsSearchName,string Name,PageInfo pageInfo)
		{
		// The filters are built step for step as in Search, so a change to one filter has to be
		// made in both methods to keep their results matching.
		StringBuilder strSql = new StringBuilder();
		List<SqlParameter> parameters = new List<SqlParameter>();
		strSql.Append("select [ID],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Name] FROM tdTraMS_CertificateType where 1=1 ");
		if(ID.HasValue){
			strSql.Append(" AND [ID] = @ID ");
			SqlParameter param = new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16);
			param.Value = ID;
			parameters.Add(param);
		}
		if(DeleteSign.HasValue){
			strSql.Append(" AND [DeleteSign] = @DeleteSign ");
			SqlParameter param = new SqlParameter("@DeleteSign", SqlDbType.Int,4);
			param.Value = DeleteSign;
			parameters.Add(param);
		}
		if(IsSearchCreator){
			if (string.IsNullOrWhiteSpace(Creator))
			{
				strSql.Append(" AND [Creator] is null ");
			}
			else
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter param = new SqlParameter("@Creator", SqlDbType.VarChar,32);
				param.Value = Creator;
				parameters.Add(param);
			}
		}
		if(CreateTime.HasValue){
			strSql.Append(" AND [CreateTime] = @CreateTime ");
			SqlParameter param = new SqlParameter("@CreateTime", SqlDbType.DateTime);
			param.Value = CreateTime;
			parameters.Add(param);
		}
		if(IsSearchUpdateUser){
			if (string.IsNullOrWhiteSpace(UpdateUser))
			{
				strSql.Append(" AND [UpdateUser] is null ");
			}
			else
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter param = new SqlParameter("@UpdateUser", SqlDbType.VarChar,32);
				param.Value = UpdateUser;
				parameters.Add(param);
			}
		}
		if(IsSearchUpdateTime){
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter param = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
				param.Value = UpdateTime;
				parameters.Add(param);
			}
			else
			{
				strSql.Append(" AND [UpdateTime] is null ");
			}
		}
		if(IsSearchName){
			if (string.IsNullOrWhiteSpace(Name))
			{
				strSql.Append(" AND [Name] is null ");
			}
			else
			{
				strSql.Append(" AND [Name] like @Name ");
				SqlParameter param = new SqlParameter("@Name", SqlDbType.NVarChar,32);
				param.Value = Name;
				parameters.Add(param);
			}
		}
		var sqlParams = parameters.ToArray();
		string strSqlDo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, sqlParams, pageInfo);
		// The raw DataTable with the seven selected columns is returned instead of mapped models.
		return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlDo, sqlParams, CommandType.Text);
		}
        #endregion

    }//CertificateType
}
