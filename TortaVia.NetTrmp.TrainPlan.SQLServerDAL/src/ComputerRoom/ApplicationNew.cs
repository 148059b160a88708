/*
 * Reads and writes rows of the tdTraMS_Computer_ApplicationNew table through a SQL helper fetched
 * per customerToken, and passes every value as a SqlParameter. Add and Update share one parameter
 * set built by GetModelPara. That set is matched by name against the static insertsql and
 * updatesql texts, so the three must stay in step. Exists and Delete look rows up by
 * ApplicationNewID and can also narrow by ApplicationID. Search and ApplicationNewData build a
 * WHERE clause from whichever filters are given, then pass the text and the same parameter array
 * through SqlHelper_Extend.DoPageInfo before running it. Search maps the rows to models, while
 * ApplicationNewData returns a raw DataTable that adds a count of joined application rows.
 */
using System.Data;
using System.Data.SqlClient;
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using Newtonsoft.Json;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.Utility.DataBase;
using ApplicationNewModel = TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom.ApplicationNew;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ComputerRoom
{
	/// <summary>
	/// 数据访问类:申请人信息
	/// </summary>
	public class ApplicationNew : IApplicationNew
	{
		#region  BasicMethod

		/// <summary>
		/// 是否存在该记录
		/// </summary>
		public bool Exists(string customerToken,Guid ApplicationNewID,Guid? ApplicationID)
		{
			// Builds the count query as text so the ApplicationID condition can be appended only
			// when a value is given.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("select count(1) from [tdTraMS_Computer_ApplicationNew]");
			strSql.Append(" where  [ApplicationNewID]=@ApplicationNewID ");

			var listPars = new List<SqlParameter>();
			listPars.Add(new SqlParameter("@ApplicationNewID", SqlDbType.UniqueIdentifier,16){Value = ApplicationNewID });
			// With ApplicationID null only the key is checked. With a value, the row must also
			// carry that ApplicationID, so a mismatched pair reports false.
			if (ApplicationID != null && ApplicationID.HasValue)
			{
				strSql.Append(" AND [ApplicationID] = @ApplicationID ");
				listPars.Add(new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier,16){Value = ApplicationID.Value });
			}
			// The boolean comes from SqlHelper_Extend.Exists, which receives the count query and
			// the parameters collected above.
			return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), listPars.ToArray());
		}



		/// <summary>
		/// 增加一条数据
		/// </summary>
		public bool Add(string customerToken,ApplicationNewModel model)
		{
			// Returns true when at least one row was inserted. The parameters come from
			// GetModelPara and must cover every name in insertsql.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public bool Update(string customerToken,ApplicationNewModel model)
		{
			// Rewrites every column except the key for the row matching model.ApplicationNewID. It
			// returns false when no row has that key, since then zero rows are affected.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken,Guid ApplicationNewID,Guid? ApplicationID)
		{
			// Uses the same key and optional ApplicationID narrowing as Exists, but issues a
			// DELETE statement that removes the rows rather than changing DeleteSign.
			var strSql=new StringBuilder();
			strSql.Append("delete from [tdTraMS_Computer_ApplicationNew] ");
			strSql.Append(" where  [ApplicationNewID]=@ApplicationNewID ");
			var listPars = new List<SqlParameter>();
			listPars.Add(new SqlParameter("@ApplicationNewID", SqlDbType.UniqueIdentifier,16){Value = ApplicationNewID });
			if (ApplicationID != null && ApplicationID.HasValue)
			{
				strSql.Append(" AND [ApplicationID] = @ApplicationID ");
				listPars.Add(new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier,16){Value = ApplicationID.Value });
			}
			// True when at least one row was deleted. A key that does not exist, or an
			// ApplicationID that does not match it, yields false.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), listPars.ToArray(), CommandType.Text) > 0;
		}

		/// <summary>
		/// 搜索
		/// </summary>
		public List<T> Search<T>(string customerToken,Guid? ApplicationNewID, string ApplicationNewName, Guid? ApplicationID, string ApplicanttId, string ApplicanttName, string Company, string CompanyName, string Phone, string Remark, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, int? AuditState, int? DeleteSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, PageInfo pageInfo) where T : ApplicationNewModel, new()
		{
			var strSql = new StringBuilder();
			var listPars=new List<SqlParameter>();
			// "where 1=1" lets every optional filter below start with AND, whichever of them come
			// first.
			strSql.Append("select * FROM tdTraMS_Computer_ApplicationNew where 1=1 ");
            if(ApplicationNewID!=null && ApplicationNewID.HasValue)
            {
				strSql.Append(" AND [ApplicationNewID] = @ApplicationNewID ");
				// Guid and number filters are added only when a value is present, and they compare
				// with equality.
				var pars = new SqlParameter("@ApplicationNewID", SqlDbType.UniqueIdentifier,16){SqlValue = ApplicationNewID.Value };
				listPars.Add(pars);
			}
            // String filters are added whenever the value is not null, so an empty string still
            // adds a condition. The value is used as a LIKE pattern as given, so the caller must
            // supply any % wildcards; without them the whole column value must match.
            if(ApplicationNewName!=null)
            {
				strSql.Append(" AND [ApplicationNewName] like @ApplicationNewName ");
				var pars = new SqlParameter("@ApplicationNewName", SqlDbType.NVarChar,128){SqlValue = ApplicationNewName};
				listPars.Add(pars);
			}
            if(ApplicationID!=null && ApplicationID.HasValue)
            {
				strSql.Append(" AND [ApplicationID] = @ApplicationID ");
				var pars = new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier,16){SqlValue = ApplicationID.Value };
				listPars.Add(pars);
			}
            if(ApplicanttId!=null)
            {
				strSql.Append(" AND [ApplicanttId] like @ApplicanttId ");
				var pars = new SqlParameter("@ApplicanttId", SqlDbType.VarChar,32){SqlValue = ApplicanttId};
				listPars.Add(pars);
			}
            if(ApplicanttName!=null)
            {
				strSql.Append(" AND [ApplicanttName] like @ApplicanttName ");
				var pars = new SqlParameter("@ApplicanttName", SqlDbType.VarChar,32){SqlValue = ApplicanttName};
				listPars.Add(pars);
			}
            if(Company!=null)
            {
				strSql.Append(" AND [Company] like @Company ");
				var pars = new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue = Company};
				listPars.Add(pars);
			}
            if(CompanyName!=null)
            {
				strSql.Append(" AND [CompanyName] like @CompanyName ");
				var pars = new SqlParameter("@CompanyName", SqlDbType.NVarChar,32){SqlValue = CompanyName};
				listPars.Add(pars);
			}
            if(Phone!=null)
            {
				strSql.Append(" AND [Phone] like @Phone ");
				var pars = new SqlParameter("@Phone", SqlDbType.NVarChar,32){SqlValue = Phone};
				listPars.Add(pars);
			}
            if(Remark!=null)
            {
				strSql.Append(" AND [Remark] like @Remark ");
				var pars = new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue = Remark};
				listPars.Add(pars);
			}
            if(Creator!=null)
            {
				strSql.Append(" AND [Creator] like @Creator ");
				var pars = new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = Creator};
				listPars.Add(pars);
			}
            // Date filters compare with equality, so a row matches only when its stored time
            // equals the given value exactly, to the precision of SQL DateTime.
            if(CreateTime!=null && CreateTime.HasValue)
            {
				strSql.Append(" AND [CreateTime] = @CreateTime ");
				var pars = new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue = CreateTime.Value };
				listPars.Add(pars);
			}
            if(UpdateUser!=null)
            {
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				var pars = new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue = UpdateUser};
				listPars.Add(pars);
			}
            if(UpdateTime!=null && UpdateTime.HasValue)
            {
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				var pars = new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = UpdateTime.Value };
				listPars.Add(pars);
			}
            if(AuditState!=null && AuditState.HasValue)
            {
				strSql.Append(" AND [AuditState] = @AuditState ");
				var pars = new SqlParameter("@AuditState", SqlDbType.Int,4){SqlValue = AuditState.Value };
				listPars.Add(pars);
			}
            if(DeleteSign!=null && DeleteSign.HasValue)
            {
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				var pars = new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue = DeleteSign.Value };
				listPars.Add(pars);
			}
            if(ViewFormId!=null && ViewFormId.HasValue)
            {
				strSql.Append(" AND [ViewFormId] = @ViewFormId ");
				var pars = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue = ViewFormId.Value };
				listPars.Add(pars);
			}
            if(EditFormId!=null && EditFormId.HasValue)
            {
				strSql.Append(" AND [EditFormId] = @EditFormId ");
				var pars = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue = EditFormId.Value };
				listPars.Add(pars);
			}
            // Unlike the other string filters, this one is skipped for empty or whitespace text.
            // SQL Server cannot compare an xml value with =, so both sides are cast to
            // NVARCHAR(MAX) and compared as text.
            if(!string.IsNullOrWhiteSpace(ExtendData))
            {
				strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
				var pars = new SqlParameter("@ExtendData", SqlDbType.Xml,-1){SqlValue = ExtendData};
				listPars.Add(pars);
			}
			// The array is built once and handed both to DoPageInfo and to the execution call.
			// Every filter parameter must therefore be in listPars before this point.
			var pa = listPars.ToArray();
			var cmdText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pa, pageInfo);
			var ds = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(cmdText, pa, CommandType.Text);
			// Rows of the query text returned by DoPageInfo are converted to T by
			// ApplicationNewModel.DataTableToList.
			return ApplicationNewModel.DataTableToList<T>(ds);
		}
        /// <summary>
        /// 申请单（计算试机房）
        /// </summary>
        public DataTable ApplicationNewData(string customerToken, string searchText, DateTime? startTime, DateTime? stopTime,
            Guid? roomTypeId, int? deleteSign,string creator,int? auditState, PageInfo pageInfo )
        {
            // The inner query yields one row for each pairing of an ApplicationNew record with one
            // of its application rows whose DeleteSign is 0. The outer query groups those back to
            // one row per record and counts them as RoomRecordCount.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> listPars = new List<SqlParameter>();
            strSql.Append(" select newAt.*,COUNT(*) as RoomRecordCount from( ");
            // Because this is a left join, a record with no live application rows still yields one
            // row with null application columns, so its RoomRecordCount is 1, not 0. A record with
            // three live applications reports 3.
            strSql.Append(" select applicationNew.ApplicationNewID,applicationNew.ApplicationID,applicationNew.ApplicanttId,applicationNew.ApplicanttName,applicationNew.Company,applicationNew.CompanyName,applicationNew.Phone,applicationNew.Creator,applicationNew.CreateTime,applicationNew.AuditState from tdTraMS_Computer_ApplicationNew as applicationNew  left join tdTraMS_Computer_Application as applications on  applicationNew.ApplicationNewID = applications.ApplicationNewID and applications.DeleteSign = 0  where 1=1  ");

            if (!string.IsNullOrEmpty(searchText))
            {
                // The text is wrapped in % on both sides, giving a substring match on either
                // applicant column, and the parentheses keep the OR inside the AND chain.
                // Searching "A10" matches an ApplicanttId of "XA102".
                strSql.Append(" AND (applicationNew.ApplicanttId like '%'+@searchText+'%' or applicationNew.ApplicanttName like '%'+@searchText+'%')  ");
                var pars = new SqlParameter("@searchText", SqlDbType.NVarChar, 128) { SqlValue = searchText };
                listPars.Add(pars);
            }
            // The filters on the joined application's columns sit in the WHERE clause, not in the
            // join. Once a time or room type is given, records without a matching live application
            // drop out, because a null TimeBegin or RoomTypeID fails the comparison.
            if (startTime.HasValue)
            {
                strSql.Append(" AND applications.TimeBegin>=@startTime "); 
                var pars = new SqlParameter("@startTime", SqlDbType.DateTime) { SqlValue = startTime.Value };
                listPars.Add(pars);
            }
            if (stopTime.HasValue)
            {
                // Both bounds are inclusive. With only one of them given, the range is open on the
                // other side.
                strSql.Append(" AND applications.TimeBegin<=@stopTime ");
                var pars = new SqlParameter("@stopTime", SqlDbType.DateTime) { SqlValue = stopTime.Value };
                listPars.Add(pars);
            }
            // Guid.Empty is treated the same as no value, so no room-type filter is added.
            if (roomTypeId.HasValue && roomTypeId != Guid.Empty)
            {
                strSql.Append(" AND applications.RoomTypeID=@roomTypeId ");
                var pars = new SqlParameter("@roomTypeId", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeId.Value };
                listPars.Add(pars);
            }
            if (deleteSign != null && deleteSign.HasValue)
            {
                strSql.Append(" AND applicationNew.DeleteSign = @deleteSign ");
                var pars = new SqlParameter("@deleteSign", SqlDbType.Int, 4) { SqlValue = deleteSign.Value };
                listPars.Add(pars);
            }
            // As in Search, creator is a LIKE pattern used as given, and an empty string still
            // adds the condition.
            if (creator != null)
            {
                strSql.Append(" AND applicationNew.[Creator] like @Creator ");
                var pars = new SqlParameter("@creator", SqlDbType.VarChar, 32) { SqlValue = creator };
                listPars.Add(pars);
            }

            // An auditState of -10 is treated like null and adds no audit filter, so passing it
            // returns records in every audit state.
            if (auditState != null && auditState.HasValue && auditState != -10)
            {
                strSql.Append(" AND applicationNew.[AuditState] = @auditState ");
                var pars = new SqlParameter("@auditState", SqlDbType.Int, 4) { SqlValue = auditState.Value };
                listPars.Add(pars);
            }

            // Closing the derived table here means all filters apply before grouping, so the outer
            // query sees only rows that passed them.
            strSql.Append(" ) as newAt ");

            // The grouping lists every column the inner query selects, including ApplicationNewID,
            // so each ApplicationNew record appears once with its count.
            strSql.Append("  group by newAt.ApplicationNewID,newAt.ApplicationID,newAt.ApplicanttId,newAt.ApplicanttName,newAt.Company,newAt.CompanyName,newAt.Phone,newAt.Creator,newAt.CreateTime,newAt.AuditState  having COUNT(*)>0 ");
            var pa = listPars.ToArray();
            // DoPageInfo receives the whole grouped query, so any paging it adds works on grouped
            // rows, one per record, not on joined application rows.
            var cmdText = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, pa, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(cmdText, pa, CommandType.Text);
        }
        /// <summary>
        /// 修改语句
        /// </summary>
        public static readonly string updatesql = @"update [tdTraMS_Computer_ApplicationNew] set [ApplicationNewName]=@ApplicationNewName,[ApplicationID]=@ApplicationID,[ApplicanttId]=@ApplicanttId,[ApplicanttName]=@ApplicanttName,[Company]=@Company,[CompanyName]=@CompanyName,[Phone]=@Phone,[Remark]=@Remark,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[AuditState]=@AuditState,[DeleteSign]=@DeleteSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [ApplicationNewID]=@ApplicationNewID";

		/// <summary>
		/// Supplies every parameter named in insertsql and updatesql by name, so one array serves
		/// both statements, and a column added to either text needs a matching entry here. Types
		/// and sizes follow the columns, for example NVarChar 128 for ApplicationNewName and Xml
		/// with size -1 for ExtendData.
		/// </summary>
		public static SqlParameter[] GetModelPara(ApplicationNewModel model)
		{
			// Only ApplicationNewName, Phone, Remark, UpdateUser, UpdateTime, AuditState and ExtendData map
			// null to DBNull. The other values are passed as they stand from the model.
			return new SqlParameter[]{
					new SqlParameter("@ApplicationNewID", SqlDbType.UniqueIdentifier,16){SqlValue = model.ApplicationNewID},
					new SqlParameter("@ApplicationNewName", SqlDbType.NVarChar,128){SqlValue = model.ApplicationNewName??(object)DBNull.Value},
					new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier,16){SqlValue = model.ApplicationID},
					new SqlParameter("@ApplicanttId", SqlDbType.VarChar,32){SqlValue = model.ApplicanttId},
					new SqlParameter("@ApplicanttName", SqlDbType.VarChar,32){SqlValue = model.ApplicanttName},
					new SqlParameter("@Company", SqlDbType.VarChar,32){SqlValue = model.Company},
					new SqlParameter("@CompanyName", SqlDbType.NVarChar,32){SqlValue = model.CompanyName},
					new SqlParameter("@Phone", SqlDbType.NVarChar,32){SqlValue = model.Phone??(object)DBNull.Value},
					new SqlParameter("@Remark", SqlDbType.NVarChar,256){SqlValue = model.Remark??(object)DBNull.Value},
					new SqlParameter("@Creator", SqlDbType.VarChar,32){SqlValue = model.Creator},
					new SqlParameter("@CreateTime", SqlDbType.DateTime){SqlValue = model.CreateTime},
					new SqlParameter("@UpdateUser", SqlDbType.VarChar,32){SqlValue = model.UpdateUser??(object)DBNull.Value},
					new SqlParameter("@UpdateTime", SqlDbType.DateTime){SqlValue = model.UpdateTime??(object)DBNull.Value},
					new SqlParameter("@AuditState", SqlDbType.Int){SqlValue = model.AuditState??(object)DBNull.Value},
					new SqlParameter("@DeleteSign", SqlDbType.Int,4){SqlValue = model.DeleteSign},
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){SqlValue = model.ViewFormId},
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){SqlValue = model.EditFormId},
					new SqlParameter("@ExtendData", SqlDbType.Xml,-1){SqlValue = model.ExtendData??(object)DBNull.Value}};
		}
		/// <summary>
		/// 插入语句;
		/// </summary>
		public static readonly string insertsql = @"insert into [tdTraMS_Computer_ApplicationNew]([ApplicationNewID],[ApplicationNewName],[ApplicationID],[ApplicanttId],[ApplicanttName],[Company],[CompanyName],[Phone],[Remark],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[AuditState],[DeleteSign],[ViewFormId],[EditFormId],[ExtendData]) values (@ApplicationNewID,@ApplicationNewName,@ApplicationID,@ApplicanttId,@ApplicanttName,@Company,@CompanyName,@Phone,@Remark,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@AuditState,@DeleteSign,@ViewFormId,@EditFormId,@ExtendData)";

	

		#endregion  BasicMethod

		#region  ExtensionMethod

		#endregion  ExtensionMethod
	}
}
