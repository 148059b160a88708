/*
 * Reads and writes rows of the tdTraMS_TrainingDevice table in the database that a customer token
 * selects; every method passes that token to DBConnection.GetSqlHelper before running its SQL. Add
 * and Update both take their parameters from GetModelPara, which fills every column from a model,
 * and run them against the fixed insertsql and updatesql statements. Exists and Delete look rows
 * up by DeviceId and can narrow the match to one YearInfo. Search builds a WHERE clause from
 * whichever filters are non-null and passes it with a PageInfo to the helper's DoPageInfo. It then
 * runs the SQL that DoPageInfo returns and converts the resulting DataTable into a list of the
 * caller's model type.
 */
using TortaVia.Utility.DataBase;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System;
using System.Data.Sql;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.MonthlyTraining
{
	/// <summary>
	/// 数据访问:参训设备
	/// </summary>
	public class TrainingDevice : TortaVia.NetTrmp.TrainPlan.IDAL.MonthlyTraining.ITrainingDevice
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public TrainingDevice()
		{}
		#region 处理[TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice]的私有方法
		/// <summary>
		/// Builds one parameter for each of the eleven table columns, named as in insertsql and
		/// updatesql, so both statements can take the same array. Only UpdatePerson and UpdateTime
		/// fall back to DBNull.Value when null, which stores SQL NULL in those columns for a record
		/// that has not been updated; the other values go in as the model holds them.
		/// </summary>
		public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice model)
		{
			SqlParameter[] parameters = new[] {
					new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier,16){SqlValue= model.DeviceId},
					new SqlParameter("@DeviceName", SqlDbType.NVarChar,64){SqlValue= model.DeviceName},
					new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue= model.Company},
					new SqlParameter("@CompanyName", SqlDbType.NVarChar,64){SqlValue= model.CompanyName},
					new SqlParameter("@IsTurnOn", SqlDbType.Int,4){SqlValue= model.IsTurnOn},
					new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue= model.YearInfo},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue= model.Creator},
					new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue= model.AddTime},
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= model.UpdatePerson??(object)DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= model.UpdateTime??(object)DBNull.Value},
					new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue= model.DelSign}};
			return parameters;
		}
		#endregion

		#region BasicMethod
		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken, Guid DeviceId, int? YearInfo)
		{
			// Counts the rows with the given DeviceId and hands that query to the helper's Exists.
			// The YearInfo condition is added only when a year is supplied: a null year asks
			// whether the device has a row in any year, and a given year asks about that year
			// alone.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_TrainingDevice]");
			strSql.Append(" where  [DeviceId]=@DeviceId ");
			List<SqlParameter> parameters = new List<SqlParameter>
			{
				new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier,16){Value = DeviceId} 		};
            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");            
                parameters.Add(new SqlParameter("@YearInfo", SqlDbType.Int,4){Value = YearInfo.Value});
            }
			return DBConnection.GetSqlHelper(customerToken).Exists(strSql.ToString(), parameters.ToArray());
		}

		/// <summary>
		/// Inserts the model as a new row and returns true only when the command reports at least
		/// one affected row.
		/// </summary>
		public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice model)
		{
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql,GetModelPara(model),System.Data.CommandType.Text)>0;
		}

		/// <summary>
		/// Overwrites every column except DeviceId in the row whose DeviceId matches the model,
		/// including YearInfo, Creator and AddTime, so the model must carry the current values of
		/// any fields that should stay as they are. Returns false when no row has that DeviceId.
		/// </summary>
		public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice model)
		{
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql,GetModelPara(model),System.Data.CommandType.Text)>0;
		}

		public bool Delete(string customerToken, Guid DeviceId, int? YearInfo)
		{
			// With a year given, removes only the device's row for that year; with a null year it
			// removes every row holding the DeviceId. Returns true if at least one row was
			// deleted.
			StringBuilder strSql = new StringBuilder();
			strSql.Append("delete from [tdTraMS_TrainingDevice] ");
			strSql.Append(" where  [DeviceId]=@DeviceId ");
			List<SqlParameter> parameters = new List<SqlParameter>
            {
                new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier, 16) { Value = DeviceId }};
            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");            
                parameters.Add(new SqlParameter("@YearInfo", SqlDbType.Int,4){Value = YearInfo.Value});
            }
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), System.Data.CommandType.Text) > 0;
		}
		/// <summary>
		/// 查询数据
		/// </summary>
		/// <returns></returns>
		public List<T> Search<T>(string customerToken,
                                  Guid? DeviceId,
								  string DeviceName,
								  string Company,bool isCompany,
								  string CompanyName,
								  int? IsTurnOn,
								  int? YearInfo,
								  string Creator,
								  DateTime? AddTime,
								  string UpdatePerson,
								  DateTime? UpdateTime,
								  int? DelSign,
		PageInfo pageInfo)where T:TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice,new()
		{
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();
			strSql.Append("select * FROM tdTraMS_TrainingDevice where 1=1 ");
            if (DeviceId != null)
            {
                // The fixed "1=1" lets every filter begin with AND. Each non-null argument adds
                // one condition and one parameter, all joined by AND, so a call with only nulls
                // selects the whole table, limited only by the paging.
                strSql.Append(" AND [DeviceId] = @DeviceId ");                                                        
                var para = new SqlParameter("@DeviceId", SqlDbType.UniqueIdentifier,16){SqlValue= DeviceId.Value}; 
                parameters.Add(para);
            }
            if (DeviceName != null)
            {
                // Text filters use LIKE with the caller's value as the pattern and add no
                // wildcards of their own, so "pump" matches only that exact name while "%pump%"
                // matches any name containing it.
                strSql.Append(" AND [DeviceName] like @DeviceName ");                                                        
                var para = new SqlParameter("@DeviceName", SqlDbType.NVarChar,64){SqlValue= DeviceName}; 
                parameters.Add(para);
            }
            if (isCompany)
            {
                // With isCompany set, a company code matches its own rows and also rows whose code
                // starts with it followed by a colon. For example, "A01" matches "A01" and
                // "A01:02" but not "A010". When Company is null, isCompany has no effect.
                if (Company != null)
                {
                    strSql.Append(" AND ([Company] = @Company or [Company] like @Company+':%') ");                                                        
                    var para = new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue= Company}; 
                    parameters.Add(para);
                }
            }
            else
            {
                if (Company != null)
                {
                    // Without isCompany, the company code is a plain LIKE pattern, handled the
                    // same way as the other text filters.
                    strSql.Append(" AND [Company] like @Company ");                                                        
                    var para = new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue= Company}; 
                    parameters.Add(para);
                }
            }
            if (CompanyName != null)
            {
                strSql.Append(" AND [CompanyName] like @CompanyName ");                                                        
                var para = new SqlParameter("@CompanyName", SqlDbType.NVarChar,64){SqlValue= CompanyName}; 
                parameters.Add(para);
            }
            if (IsTurnOn != null)
            {
                strSql.Append(" AND [IsTurnOn] = @IsTurnOn ");                                                        
                var para = new SqlParameter("@IsTurnOn", SqlDbType.Int,4){SqlValue= IsTurnOn.Value}; 
                parameters.Add(para);
            }
            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");                                                        
                var para = new SqlParameter("@YearInfo", SqlDbType.Int,4){SqlValue= YearInfo.Value}; 
                parameters.Add(para);
            }
            if (Creator != null)
            {
                strSql.Append(" AND [Creator] like @Creator ");                                                        
                var para = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue= Creator}; 
                parameters.Add(para);
            }
            if (AddTime != null)
            {
                // AddTime and UpdateTime are compared with equality, so a filter value must match
                // the stored date and time exactly, including the time of day.
                strSql.Append(" AND [AddTime] = @AddTime ");                                                        
                var para = new SqlParameter("@AddTime", SqlDbType.DateTime){SqlValue= AddTime.Value}; 
                parameters.Add(para);
            }
            if (UpdatePerson != null)
            {
                strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");                                                        
                var para = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32){SqlValue= UpdatePerson}; 
                parameters.Add(para);
            }
            if (UpdateTime != null)
            {
                strSql.Append(" AND [UpdateTime] = @UpdateTime ");                                                        
                var para = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue= UpdateTime.Value}; 
                parameters.Add(para);
            }
            if (DelSign != null)
            {
                // DelSign is the last filter. The finished parameter array goes both to DoPageInfo
                // and to the execution of the SQL it returns, so each name used in the WHERE
                // clause still has a bound value when the paged query runs.
                strSql.Append(" AND [DelSign] = @DelSign ");                                                        
                var para = new SqlParameter("@DelSign", SqlDbType.Int,4){SqlValue= DelSign.Value}; 
                parameters.Add(para);
            }
            var parameterArr = parameters.ToArray();
            string sql =  DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, parameterArr,pageInfo);
            var dt=DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql,parameterArr,System.Data.CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingDevice.DataTableToList<T>(dt);	

		}



        #endregion  BasicMethod
        #region  ExtensionMethod
        /// <summary>
        /// Lists the columns and the values in the same order, and each value is a parameter that
        /// GetModelPara supplies by name.
        /// </summary>
        public static readonly string insertsql =
				@"insert into [tdTraMS_TrainingDevice]([DeviceId],[DeviceName],[Company],[CompanyName],[IsTurnOn],[YearInfo],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@DeviceId,@DeviceName,@Company,@CompanyName,@IsTurnOn,@YearInfo,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";
		public static readonly string updatesql =
				@"update [tdTraMS_TrainingDevice] set [DeviceName]=@DeviceName,[Company]=@Company,[CompanyName]=@CompanyName,[IsTurnOn]=@IsTurnOn,[YearInfo]=@YearInfo,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign where [DeviceId]=@DeviceId";
        #endregion  ExtensionMethod
	}
}
