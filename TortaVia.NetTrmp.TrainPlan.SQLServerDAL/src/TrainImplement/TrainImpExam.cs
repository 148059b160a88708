/*
 * Reads and writes rows of the tdTraMS_TrainImpExam table in the database chosen by customerToken
 * through DBConnection.GetSqlHelper, using plain text SQL. Add and Update both take their
 * parameters from GetModelPara and differ only in the fixed statement, with updatesql keyed on
 * TrainExamId. Delete removes rows by TrainExamId. Search builds a filtered query from its
 * non-null arguments, lets SqlHelper_Extend.DoPageInfo apply pageInfo, and maps the rows to model
 * objects.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.TrainPlan.IDAL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using System.Linq;
using TrainImpExamModel = TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpExam;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.TrainImplement
{
	/// <summary>
	/// 数据访问类：TrainImpExam
	/// </summary>
	public class TrainImpExam : ITrainImpExam
	{
		#region 构造SQL语句与参数
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_TrainImpExam]([TrainExamId],[TrainImpId],[ExamId],[ExamName],[ExamType],[BeginTime],[EndTime],[Remark],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign]) values (@TrainExamId,@TrainImpId,@ExamId,@ExamName,@ExamType,@BeginTime,@EndTime,@Remark,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign)";

		/// <summary>
		/// 更新一条数据
		/// </summary>
		public static readonly string updatesql = "update [tdTraMS_TrainImpExam] set [TrainImpId]=@TrainImpId,[ExamId]=@ExamId,[ExamName]=@ExamName,[ExamType]=@ExamType,[BeginTime]=@BeginTime,[EndTime]=@EndTime,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign WHERE [TrainExamId]=@TrainExamId";

		/// <summary>
		/// 获得对应数据库参数
		/// </summary>
		public static SqlParameter[] GetModelPara(TrainImpExamModel model)
		{
			// These parameters bind to insertsql and updatesql by name, so only the indexed
			// assignments below must follow this order; for example, index 2 is @ExamId and index
			// 12 is @DelSign.
			SqlParameter[] parameters = new SqlParameter[]{					
					new SqlParameter("@TrainExamId", SqlDbType.UniqueIdentifier,16),
					 new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier,16),
					new SqlParameter("@ExamName", SqlDbType.NVarChar,128),
					new SqlParameter("@ExamType", SqlDbType.NVarChar,32),
					new SqlParameter("@BeginTime", SqlDbType.DateTime),
					new SqlParameter("@EndTime", SqlDbType.DateTime),
					new SqlParameter("@Remark", SqlDbType.NVarChar,256),
					new SqlParameter("@Creator", SqlDbType.VarChar,32),
					new SqlParameter("@AddTime", SqlDbType.DateTime),
					new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32),
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),
					new SqlParameter("@DelSign", SqlDbType.Int,4)};
			// Index 0 is the new row's key for insertsql and the WHERE key for updatesql.
			parameters[0].SqlValue = model.TrainExamId;		
			parameters[1].SqlValue = model.TrainImpId;		
			// ExamId, ExamName, Remark, UpdatePerson and UpdateTime become DBNull.Value when null,
			// so they are stored as SQL NULL; the other values go through as they are.
			parameters[2].SqlValue = model.ExamId == null ? DBNull.Value : (object)model.ExamId;
			parameters[3].SqlValue = model.ExamName == null ? DBNull.Value : (object)model.ExamName;
			parameters[4].SqlValue = model.ExamType;		
			parameters[5].SqlValue = model.BeginTime;		
			parameters[6].SqlValue = model.EndTime;		
			parameters[7].SqlValue = model.Remark == null ? DBNull.Value : (object)model.Remark;
			parameters[8].SqlValue = model.Creator;		
			parameters[9].SqlValue = model.AddTime;		
			parameters[10].SqlValue = model.UpdatePerson == null ? DBNull.Value : (object)model.UpdatePerson;
			parameters[11].SqlValue = model.UpdateTime == null ? DBNull.Value : (object)model.UpdateTime;
			parameters[12].SqlValue = model.DelSign;			
			return parameters;
		}
		#endregion
		#region 方法实现

		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken,TrainImpExamModel model)
		{			
			// True when ExecuteNonQuery reports more than zero rows inserted.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model),  CommandType.Text) > 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken,TrainImpExamModel model)
		{
			// Overwrites every non-key column of the row whose TrainExamId matches, and returns
			// false when no row matched.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// 删除一条记录
		/// </summary>
		public bool Delete(string customerToken,Guid TrainExamId)
		{			
			// The row is matched on TrainExamId alone, with no TrainImpId check.
			string sql = "DELETE FROM [tdTraMS_TrainImpExam] WHERE  [TrainExamId]=@TrainExamId ";
			SqlParameter[] param = new SqlParameter[]
			{
				new SqlParameter("@TrainExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainExamId }
			};
			// False when no row had that TrainExamId, so false does not mean the command failed.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, param, CommandType.Text) > 0;
		}

		/// <summary>
		/// 查询数据
		/// </summary>
		public List<T> Search<T>(string customerToken,Guid? TrainExamId,Guid? TrainImpId,Guid? ExamId,string ExamName,string ExamType,DateTime? BeginTime,DateTime? EndTime,string Remark,string Creator,DateTime? AddTime,string UpdatePerson,DateTime? UpdateTime,int? DelSign, PageInfo pageInfo) where T : TrainImpExamModel, new()
		{
			StringBuilder strSql=new StringBuilder();
			List<SqlParameter> SqlParams = new List<SqlParameter>();                         
			// WHERE 1=1 lets each non-null filter below append its own AND clause. With all
			// filters null, every row is selected, subject to paging.
			strSql.Append("SELECT * FROM [tdTraMS_TrainImpExam] WHERE 1=1 ");
            // A filter is added only for a non-null argument, so an empty string still constrains
            // its column.
            if (TrainExamId != null)
            {
                strSql.Append(" AND [TrainExamId] = @TrainExamId ");
                SqlParameter paraTrainExamId = new SqlParameter("@TrainExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainExamId };
                SqlParams.Add(paraTrainExamId);
            }
			if (TrainImpId != null)
			{
				strSql.Append(" AND [TrainImpId] = @TrainImpId ");
				SqlParameter paraTrainImpId = new SqlParameter("@TrainImpId", SqlDbType.UniqueIdentifier, 16) { SqlValue = TrainImpId };
				SqlParams.Add(paraTrainImpId);
			}
			if (ExamId != null)
			{
				strSql.Append(" AND [ExamId] = @ExamId ");
				SqlParameter paraExamId = new SqlParameter("@ExamId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ExamId };
				SqlParams.Add(paraExamId);
			}
			// ExamName is compared with =, unlike the LIKE filters, so it must equal the whole
			// stored name and % is treated as a literal character.
			if (ExamName != null)
			{
				strSql.Append(" AND [ExamName] = @ExamName ");
				SqlParameter paraExamName = new SqlParameter("@ExamName", SqlDbType.NVarChar, 128) { SqlValue = ExamName };
				SqlParams.Add(paraExamName);
			}
			// LIKE filters add no wildcards, so a caller wanting a partial ExamType match passes a
			// value such as "%abc%".
			if (ExamType != null)
			{
				strSql.Append(" AND [ExamType] like @ExamType ");
				SqlParameter paraExamType = new SqlParameter("@ExamType", SqlDbType.NVarChar,32) { SqlValue = ExamType };
				SqlParams.Add(paraExamType);
			}
			// BeginTime and EndTime are matched exactly with =, not as a range, so only an exam
			// stored with that exact time is returned.
			if (BeginTime != null)
			{
				strSql.Append(" AND [BeginTime] = @BeginTime ");
				SqlParameter paraBeginTime = new SqlParameter("@BeginTime", SqlDbType.DateTime) { SqlValue = BeginTime };
				SqlParams.Add(paraBeginTime);
			}
			if (EndTime != null)
			{
				strSql.Append(" AND [EndTime] = @EndTime ");
				SqlParameter paraEndTime = new SqlParameter("@EndTime", SqlDbType.DateTime) { SqlValue = EndTime };
				SqlParams.Add(paraEndTime);
			}
			if (Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter paraRemark = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
				SqlParams.Add(paraRemark);
			}
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter paraCreator = new SqlParameter("@Creator", SqlDbType.VarChar,32) { SqlValue = Creator };
				SqlParams.Add(paraCreator);
			}
			if (AddTime != null)
			{
				strSql.Append(" AND [AddTime] = @AddTime ");
				SqlParameter paraAddTime = new SqlParameter("@AddTime", SqlDbType.DateTime) { SqlValue = AddTime };
				SqlParams.Add(paraAddTime);
			}
			if (UpdatePerson != null)
			{
				strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
				SqlParameter paraUpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar,32) { SqlValue = UpdatePerson };
				SqlParams.Add(paraUpdatePerson);
			}
			if (UpdateTime != null)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter paraUpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime };
				SqlParams.Add(paraUpdateTime);
			}
			// DelSign uses integer equality, so passing 0 returns only rows stored with 0.
			if (DelSign != null)
			{
				strSql.Append(" AND [DelSign] = @DelSign ");
				SqlParameter paraDelSign = new SqlParameter("@DelSign", SqlDbType.Int,4) { SqlValue = DelSign };
				SqlParams.Add(paraDelSign);
			}
            // The same parameter array goes to DoPageInfo, which returns the paged command text,
            // and then to ExecuteDataTable together with that text.
            var searchParams = SqlParams.ToArray();
            var commandText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, searchParams, pageInfo);
            var dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(commandText, searchParams,  CommandType.Text);
			// DataTableToList<T> converts each result row into a T, which the new() constraint
			// allows it to create.
			return TrainImpExamModel.DataTableToList<T>(dt);
		}
		#endregion
	}
}
