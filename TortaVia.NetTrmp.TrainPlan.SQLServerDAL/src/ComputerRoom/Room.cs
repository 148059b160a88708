/*
 * Reads and writes rows of the tdTraMS_Computer_Room table and builds usage statistics from room
 * booking records, all as parameterized SQL text run through a helper that
 * DBConnection.GetSqlHelper returns for the customer token. Add and Update both take their
 * parameters from GetModelPara, so its parameter names must match the placeholders in insertsql
 * and updatesql. Search and the five statistics queries start from a fixed SELECT. For each filter
 * the caller supplies, they append one AND clause and one matching SqlParameter. They then pass
 * the text and the parameter array to SqlHelper_Extend.DoPageInfo and run the returned SQL with
 * that same array. The statistics queries join booking records to applications, rooms and
 * applicant units, and they share one set of date, period, room type, room and unit filters.
 */
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ComputerRoom
{
	//Room
	public class Room : IRoom
	{
		/// <summary>
		/// Holds no fields, so an instance carries no state between calls; each method gets its
		/// helper from the customer token every time it runs.
		/// </summary>
		public Room()
		{ }

		#region Method



		#region private Method
		/// <summary>
		/// Builds one parameter per column. Insertsql and updatesql both rely on these names. Only
		/// Remark, UpdateUser, UpdateTime, StartTime, EndTime, RoomTypeID and RoomTypeName are
		/// mapped from null to DBNull.
		/// </summary>
		public static SqlParameter[] GetModelPara(Model.ComputerRoom.Room model)
		{
			// A new array is built on each call, so Add and Update never share SqlParameter
			// instances between commands. Values are taken from the model as they are. For
			// example, a model whose UpdateTime is null sends DBNull.Value in @UpdateTime, and the
			// column is written as SQL NULL.
			return new SqlParameter[]
			{
				new SqlParameter("@RoomID",SqlDbType.UniqueIdentifier){SqlValue=model.RoomID},
				new SqlParameter("@RoomName",SqlDbType.NVarChar){SqlValue=model.RoomName},
				new SqlParameter("@CompanyID",SqlDbType.VarChar){SqlValue=model.CompanyID},
				new SqlParameter("@CompanyName",SqlDbType.NVarChar){SqlValue=model.CompanyName},
				new SqlParameter("@RowNum",SqlDbType.Int){SqlValue=model.RowNum},
				new SqlParameter("@ColumnNum",SqlDbType.Int){SqlValue=model.ColumnNum},
				new SqlParameter("@ManagerID",SqlDbType.VarChar){SqlValue=model.ManagerID},
				new SqlParameter("@ManagerName",SqlDbType.NVarChar){SqlValue=model.ManagerName},
				new SqlParameter("@Address",SqlDbType.NVarChar){SqlValue=model.Address},
				new SqlParameter("@AvailableCount",SqlDbType.Int){SqlValue=model.AvailableCount},
				new SqlParameter("@OrderNum",SqlDbType.Int){SqlValue=model.OrderNum},
				new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier){SqlValue=model.ViewFormId},
				new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier){SqlValue=model.EditFormId},
				new SqlParameter("@ExtendData",SqlDbType.Text){SqlValue=model.ExtendData},
				new SqlParameter("@Remark",SqlDbType.NVarChar){SqlValue=(object)model.Remark??DBNull.Value},
				new SqlParameter("@DeleteSign",SqlDbType.Int){SqlValue=model.DeleteSign},
				new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue=model.Creator},
				new SqlParameter("@CreateTime",SqlDbType.DateTime){SqlValue=model.CreateTime},
				new SqlParameter("@UpdateUser",SqlDbType.VarChar){SqlValue=(object)model.UpdateUser??DBNull.Value},
				new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime??(object)DBNull.Value},
				new SqlParameter("@StartTime",SqlDbType.VarChar){SqlValue=(object)model.StartTime??DBNull.Value},
				new SqlParameter("@EndTime",SqlDbType.VarChar){SqlValue=(object)model.EndTime??DBNull.Value},
				new SqlParameter("@RoomTypeID",SqlDbType.UniqueIdentifier){SqlValue=model.RoomTypeID??(object)DBNull.Value},
				new SqlParameter("@RoomTypeName",SqlDbType.NVarChar){SqlValue=(object)model.RoomTypeName??DBNull.Value}
			};
		}
		#endregion

		#region Public Method

		/// <summary>
		/// The column list and the values list are in the same order, with one placeholder for each
		/// of the 24 columns, and GetModelPara builds the 24 parameters. Adding a column means
		/// changing both lists here, updatesql and GetModelPara together.
		/// </summary>
		public static readonly string insertsql = "insert into [tdTraMS_Computer_Room]([RoomID],[RoomName],[CompanyID],[CompanyName],[RowNum],[ColumnNum],[ManagerID],[ManagerName],[Address],[AvailableCount],[OrderNum],[ViewFormId],[EditFormId],[ExtendData],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[StartTime],[EndTime],[RoomTypeID],[RoomTypeName]) values (@RoomID,@RoomName,@CompanyID,@CompanyName,@RowNum,@ColumnNum,@ManagerID,@ManagerName,@Address,@AvailableCount,@OrderNum,@ViewFormId,@EditFormId,@ExtendData,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@StartTime,@EndTime,@RoomTypeID,@RoomTypeName)";
		/// <summary>
		/// 增加一条记录
		/// </summary>
		public bool Add(string customerToken, Model.ComputerRoom.Room model)
		{
			// Returns true when at least one row was inserted.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
		}

		/// <summary>
		/// Every column except RoomID is overwritten, including Creator and CreateTime, so the
		/// model must carry the full current record.
		/// </summary>
		public static readonly string updatesql = @"update [tdTraMS_Computer_Room] set [RoomName]=@RoomName,[CompanyID]=@CompanyID,[CompanyName]=@CompanyName,[RowNum]=@RowNum,[ColumnNum]=@ColumnNum,[ManagerID]=@ManagerID,[ManagerName]=@ManagerName,[Address]=@Address,[AvailableCount]=@AvailableCount,[OrderNum]=@OrderNum,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[StartTime]=@StartTime,[EndTime]=@EndTime,[RoomTypeID]=@RoomTypeID,[RoomTypeName]=@RoomTypeName WHERE [RoomID]=@RoomID";
		/// <summary>
		/// 更新一条记录
		/// </summary>
		public bool Update(string customerToken, Model.ComputerRoom.Room model)
		{
			// Returns false when no row has the model's RoomID.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
		}
		/// <summary>
		/// 删除一条数据
		/// </summary>
		public bool Delete(string customerToken, Guid RoomID)
		{
			// This removes the row itself rather than setting DeleteSign.
			string strSql = @"DELETE FROM [tdTraMS_Computer_Room] WHERE  [RoomID]=@RoomID ";

			// The parameter is typed UniqueIdentifier to match the RoomID column. Guid.Empty is
			// not screened out here and is sent as it is.
			SqlParameter[] parameters = {
					new SqlParameter("@RoomID", SqlDbType.UniqueIdentifier){ SqlValue = RoomID}};
			// Returns true when the DELETE removed at least one row, and false when no row had
			// that RoomID.
			return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql, parameters, CommandType.Text) > 0;
		}

		/// <summary>
		/// 查询
		/// </summary>
		/// <param name="pageInfo">分页</param>
		public List<T> Search<T>(string customerToken, Guid? RoomID, string RoomName, string CompanyID, string CompanyName, int? RowNum, int? ColumnNum, string ManagerID, string ManagerName, string Address, int? AvailableCount, int? OrderNum, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, Guid? RoomTypeID, string RoomTypeName, PageInfo pageInfo) where T : Model.ComputerRoom.Room, new()
		{
			// The query text and the parameter list grow side by side: each clause appended below
			// names exactly one parameter, which is added right after it.
			StringBuilder strSql = new StringBuilder();
			List<SqlParameter> parameters = new List<SqlParameter>();

			// "WHERE 1=1" lets every optional filter be appended as " AND ...".
			strSql.Append("SELECT * FROM [tdTraMS_Computer_Room] WHERE 1=1 ");

			// An empty Guid is treated the same as no value, so it adds no filter.
			if (RoomID.HasValue && RoomID != Guid.Empty)
			{
				strSql.Append(" AND [RoomID] = @RoomID ");
				// Size 16 is the byte length of a uniqueidentifier, and the value is the unwrapped
				// Guid, not the nullable.
				SqlParameter parameter = new SqlParameter("@RoomID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomID.Value };
				parameters.Add(parameter);
			}
			// Blank or whitespace-only names add no filter. Most of the other string filters below
			// check only for null, so an empty string there still adds a clause.
			if (!string.IsNullOrWhiteSpace(RoomName))
			{
				// The room name matches anywhere in the column because % is added on both sides.
				strSql.Append(" AND [RoomName] like '%'+ @RoomName + '%' ");
				// Sent as nvarchar(128), the same size used for RoomTypeName below.
				SqlParameter parameter = new SqlParameter("@RoomName", SqlDbType.NVarChar, 128) { SqlValue = RoomName };
				parameters.Add(parameter);
			}
			// A non-null filter is always applied, even an empty string. With CompanyID, ""
			// therefore matches every company, and any other value matches that unit and its
			// colon-separated children.
			if (CompanyID != null)
			{
				// The parameter appears three times in the clause but is added once, because SQL
				// Server binds every occurrence of @CompanyID to the same value. Worked case: "A1"
				// keeps "A1" and "A1:B2" but not "A12".
				strSql.Append(" AND (@CompanyID = '' or [CompanyID] = @CompanyID or [CompanyID] like @CompanyID + ':%') ");
				SqlParameter parameter = new SqlParameter("@CompanyID", SqlDbType.VarChar, 64) { SqlValue = CompanyID };
				parameters.Add(parameter);
			}
			if (CompanyName != null)
			{
				// An empty CompanyName still adds this clause. The pattern then becomes '%%',
				// which matches every non-null CompanyName, so rows whose CompanyName is NULL drop
				// out.
				strSql.Append(" AND [CompanyName] like '%'+ @CompanyName + '%' ");
				SqlParameter parameter = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 32) { SqlValue = CompanyName };
				parameters.Add(parameter);
			}
			// Numeric filters are exact matches and apply whenever a value is given, including 0.
			if (RowNum.HasValue)
			{
				strSql.Append(" AND [RowNum] = @RowNum ");
				SqlParameter parameter = new SqlParameter("@RowNum", SqlDbType.Int, 4) { SqlValue = RowNum.Value };
				parameters.Add(parameter);
			}
			if (ColumnNum.HasValue)
			{
				strSql.Append(" AND [ColumnNum] = @ColumnNum ");
				SqlParameter parameter = new SqlParameter("@ColumnNum", SqlDbType.Int, 4) { SqlValue = ColumnNum.Value };
				parameters.Add(parameter);
			}
			if (ManagerID != null)
			{
				// These LIKE filters use the caller's value as the whole pattern. Without
				// wildcards they act as exact matches.
				strSql.Append(" AND [ManagerID] like @ManagerID ");
				// An empty ManagerID is still a filter, not a skip, because only null leaves the
				// clause out.
				SqlParameter parameter = new SqlParameter("@ManagerID", SqlDbType.VarChar, 32) { SqlValue = ManagerID };
				parameters.Add(parameter);
			}
			if (ManagerName != null)
			{
				strSql.Append(" AND [ManagerName] like @ManagerName ");
				SqlParameter parameter = new SqlParameter("@ManagerName", SqlDbType.NVarChar, 32) { SqlValue = ManagerName };
				parameters.Add(parameter);
			}
			if (Address != null)
			{
				strSql.Append(" AND [Address] like @Address ");
				SqlParameter parameter = new SqlParameter("@Address", SqlDbType.NVarChar, 256) { SqlValue = Address };
				parameters.Add(parameter);
			}
			// Like RowNum and ColumnNum, AvailableCount and OrderNum compare with = and take no
			// range.
			if (AvailableCount.HasValue)
			{
				strSql.Append(" AND [AvailableCount] = @AvailableCount ");
				SqlParameter parameter = new SqlParameter("@AvailableCount", SqlDbType.Int, 4) { SqlValue = AvailableCount.Value };
				parameters.Add(parameter);
			}
			if (OrderNum.HasValue)
			{
				strSql.Append(" AND [OrderNum] = @OrderNum ");
				SqlParameter parameter = new SqlParameter("@OrderNum", SqlDbType.Int, 4) { SqlValue = OrderNum.Value };
				parameters.Add(parameter);
			}
			// LIKE never matches a NULL column, so rows whose Remark is NULL come back only when
			// Remark is left null here.
			if (Remark != null)
			{
				strSql.Append(" AND [Remark] like @Remark ");
				SqlParameter parameter = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
				parameters.Add(parameter);
			}
			// Rows are returned whatever their DeleteSign unless a value is passed here. The
			// statistics queries below instead fix DeleteSign = 0 in their base text.
			if (DeleteSign.HasValue)
			{
				strSql.Append(" AND [DeleteSign] = @DeleteSign ");
				SqlParameter parameter = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
				parameters.Add(parameter);
			}
			if (Creator != null)
			{
				strSql.Append(" AND [Creator] like @Creator ");
				SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
				parameters.Add(parameter);
			}
			// Times are matched exactly, to the DateTime precision, so they only match values
			// stored with that precision.
			if (CreateTime.HasValue)
			{
				strSql.Append(" AND [CreateTime] = @CreateTime ");
				SqlParameter parameter = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
				parameters.Add(parameter);
			}
			if (UpdateUser != null)
			{
				strSql.Append(" AND [UpdateUser] like @UpdateUser ");
				SqlParameter parameter = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
				parameters.Add(parameter);
			}
			if (UpdateTime.HasValue)
			{
				strSql.Append(" AND [UpdateTime] = @UpdateTime ");
				SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
				parameters.Add(parameter);
			}
			// As with RoomID, an empty RoomTypeID adds no filter.
			if (RoomTypeID.HasValue && RoomTypeID != Guid.Empty)
			{
				strSql.Append(" AND [RoomTypeID] = @RoomTypeID ");
				SqlParameter parameter = new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomTypeID.Value };
				parameters.Add(parameter);
			}
			// RoomTypeName uses LIKE without added % signs, unlike RoomName, so the caller
			// supplies any wildcards.
			if (RoomTypeName != null)
			{
				strSql.Append(" AND [RoomTypeName] like @RoomTypeName ");
				SqlParameter parameter = new SqlParameter("@RoomTypeName", SqlDbType.NVarChar, 128) { SqlValue = RoomTypeName };
				parameters.Add(parameter);
			}
			// The same parameter array is used both to build the paged SQL and to run it, so names
			// appended above must stay unique.
			SqlParameter[] parameterArray = parameters.ToArray();
			// The whole StringBuilder is handed over here, so every clause must be appended before
			// this call. DoPageInfo gets the helper, the query, the parameters and pageInfo, and
			// returns the SQL text that is executed next.
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			DataTable dataTable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);

			// Each row becomes an instance of T through the model's DataTableToList. The
			// constraint requires T to be Room or a subclass with a parameterless constructor.
			return Model.ComputerRoom.Room.DataTableToList<T>(dataTable);
		}

		/// <summary>
		/// 查询会议室使用情况--场地提供单位
		/// </summary>
		public DataTable GetRoomCompany(string customerToken, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo)
		{
			// The SELECT and joins are fixed. Filters are then appended as AND clauses, and GROUP
			// BY comes last because SQL needs every WHERE condition before it.
			var strSql = new StringBuilder();

			var parameters = new List<SqlParameter>();

			// Only records with DeleteSign 0 and Status 1 are counted. Application, room and unit
			// rows are left-joined with their own DeleteSign 0 condition, so a record whose
			// related row is soft-deleted is still counted, with nulls in those columns.
			strSql.Append($@"  SELECT applicationNews.Company, count(case when roomRecords.Period ='0' then 1 else 0 end) PeriodCount, roomRecords.Period FROM tdTraMS_Computer_RoomRecord as roomRecords    left join tdTraMS_Computer_Application as Applications on roomRecords.ApplicationID = Applications.ApplicationID and Applications.DeleteSign = 0  left join tdTraMS_Computer_Room as rooms on rooms.RoomID = roomRecords.RoomID and rooms.DeleteSign = 0  left join tdTraMS_Computer_ApplicationNew as applicationNews on applicationNews.ApplicationNewID=Applications.ApplicationNewID and applicationNews.DeleteSign=0 where 1 = 1  AND roomRecords.DeleteSign = 0  AND roomRecords.Status = 1 ");

			if (beginTime.HasValue)
			{
				// The date range applies to the record's StartTime only, and both ends are
				// inclusive.
				strSql.Append(" AND roomRecords.StartTime >= @beginTime ");
				// Both date bounds are typed DateTime, matching how Search sends CreateTime and
				// UpdateTime.
				SqlParameter parameter = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
				parameters.Add(parameter);
			}
			if (endTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime <= @endTime ");
				SqlParameter parameter = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
				parameters.Add(parameter);
			}
			// A period of "10" adds no period filter, the same as an empty value, so all periods
			// are included.
			if (!string.IsNullOrWhiteSpace(classroomTimeType) && classroomTimeType != "10")
			{
				strSql.Append(" AND roomRecords.Period = @classroomTimeType ");
				SqlParameter parameter = new SqlParameter("@classroomTimeType", SqlDbType.VarChar, 32) { SqlValue = classroomTimeType };
				parameters.Add(parameter);
			}
			// roomTypeIds and roomIds test columns of the left-joined rooms table. When either
			// filter is set, a record whose room row is missing or soft-deleted has NULL there and
			// is dropped.
			if (roomTypeIds.HasValue && roomTypeIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomTypeID = @roomTypeIds ");
				SqlParameter parameter = new SqlParameter("@roomTypeIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeIds.Value };
				parameters.Add(parameter);
			}
			if (roomIds.HasValue && roomIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomID = @roomIds ");
				SqlParameter parameter = new SqlParameter("@roomIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomIds.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(companyId))
			{
				// Matches a unit and its colon-separated children but not a longer ID that merely
				// shares the prefix. For example "A1" matches "A1" and "A1:B2" but not "A12".
				strSql.Append(" AND (applicationNews.Company=@companyId or applicationNews.Company like @companyId+':%') ");
				// The unit ID is sent here as varchar(32), while Search sends CompanyID as
				// varchar(64).
				SqlParameter parameter = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
				parameters.Add(parameter);
			}
			// Each output row is one unit and one period, so a unit using several periods appears
			// in several rows.
			strSql.Append(@"  group by applicationNews.Company,roomRecords.Period ");
			// Every parameter name in this method is distinct, so one array can serve both
			// DoPageInfo and the execution.
			SqlParameter[] parameterArray = parameters.ToArray();
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			// The returned table has the columns Company, PeriodCount and Period, with one row for
			// each unit and period pair.
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
		}
		/// <summary>
		/// 查询会议室使用情况--教室名称名称
		/// </summary>
		public DataTable GetClassroom(string customerToken, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo)
		{
			// Same filters as GetRoomCompany, but counted per room instead of per providing unit.
			var strSql = new StringBuilder();

			var parameters = new List<SqlParameter>();

			// Only the first selected column and the GROUP BY differ from GetRoomCompany. The
			// joins and base conditions are the same text, so the two reports count the same
			// records.
			strSql.Append($@"  SELECT roomRecords.RoomID, count(case when roomRecords.Period ='0' then 1 else 0 end) PeriodCount, roomRecords.Period FROM tdTraMS_Computer_RoomRecord as roomRecords    left join tdTraMS_Computer_Application as Applications on roomRecords.ApplicationID = Applications.ApplicationID and Applications.DeleteSign = 0  left join tdTraMS_Computer_Room as rooms on rooms.RoomID = roomRecords.RoomID and rooms.DeleteSign = 0  left join tdTraMS_Computer_ApplicationNew as applicationNews on applicationNews.ApplicationNewID=Applications.ApplicationNewID and applicationNews.DeleteSign=0 where 1 = 1  AND roomRecords.DeleteSign = 0  AND roomRecords.Status = 1 ");

			if (beginTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime >= @beginTime ");
				SqlParameter parameter = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
				parameters.Add(parameter);
			}
			if (endTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime <= @endTime ");
				SqlParameter parameter = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(classroomTimeType) && classroomTimeType != "10")
			{
				strSql.Append(" AND roomRecords.Period = @classroomTimeType ");
				SqlParameter parameter = new SqlParameter("@classroomTimeType", SqlDbType.VarChar, 32) { SqlValue = classroomTimeType };
				parameters.Add(parameter);
			}
			if (roomTypeIds.HasValue && roomTypeIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomTypeID = @roomTypeIds ");
				SqlParameter parameter = new SqlParameter("@roomTypeIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeIds.Value };
				parameters.Add(parameter);
			}
			if (roomIds.HasValue && roomIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomID = @roomIds ");
				SqlParameter parameter = new SqlParameter("@roomIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomIds.Value };
				parameters.Add(parameter);
			}
			// companyId still filters through the applicant unit on the joined application row,
			// even though the rows are grouped by room.
			if (!string.IsNullOrWhiteSpace(companyId))
			{
				strSql.Append(" AND (applicationNews.Company=@companyId or applicationNews.Company like @companyId+':%') ");
				SqlParameter parameter = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
				parameters.Add(parameter);
			}
			// Each output row is one room and one period. Rows hold only the RoomID, so room names
			// must be looked up separately.
			strSql.Append(@"  group by roomRecords.RoomID,roomRecords.Period ");
			// As in GetRoomCompany, the same array is used to build the paged SQL and to execute
			// it.
			SqlParameter[] parameterArray = parameters.ToArray();
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			// The returned table has the columns RoomID, PeriodCount and Period.
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
		}


		/// <summary>
		/// 查询会议室使用情况--按天按月按年
		/// </summary>
		public DataTable GetClassroomViewData(string customerToken, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo)
		{
			// The query is assembled in three pieces: the key column chosen by statisticsType, the
			// shared FROM and WHERE text with its filters, and a GROUP BY chosen by the same
			// switch.
			var strSql = new StringBuilder();

			var parameters = new List<SqlParameter>();

			// Style 120 formats a date as yyyy-mm-dd hh:mi:ss. Truncating it to 10, 7 or 4
			// characters gives the day, month or year key, such as "2024-03-15", "2024-03" or
			// "2024". The character between the expression and the MonthTimes alias is U+00A0, not
			// a plain space.
			switch (statisticsType)
			{
				case "按天":
					// Only the date key is selected, so each result row stands for one distinct
					// day, month or year in which matching records start.
					strSql.Append("select convert(varchar(10),roomRecords.StartTime,120)\u00A0MonthTimes ");
					break;
				case "按月":
					strSql.Append("select convert(varchar(7),roomRecords.StartTime,120)\u00A0MonthTimes ");
					// Month and year groupings pass no page info to DoPageInfo, while day grouping
					// keeps the caller's paging.
					pageInfo = null;
					break;
				case "按年":
					strSql.Append("select convert(varchar(4),roomRecords.StartTime,120)\u00A0MonthTimes ");
					pageInfo = null;
					break;
				default:

					break;
			}
			// This text follows the key column directly, so the key chosen in the switch is the
			// only selected column.
			strSql.Append($@"  FROM tdTraMS_Computer_RoomRecord as roomRecords    left join tdTraMS_Computer_Application as Applications on roomRecords.ApplicationID = Applications.ApplicationID and Applications.DeleteSign = 0  left join tdTraMS_Computer_Room as rooms on rooms.RoomID = roomRecords.RoomID and rooms.DeleteSign = 0  left join tdTraMS_Computer_ApplicationNew as applicationNews on applicationNews.ApplicationNewID=Applications.ApplicationNewID and applicationNews.DeleteSign=0 where 1 = 1  AND roomRecords.DeleteSign = 0  AND roomRecords.Status = 1 ");

			if (beginTime.HasValue)
			{
				// Filters sit between the base WHERE and the GROUP BY appended by the second
				// switch, which is why that switch runs after them.
				strSql.Append(" AND roomRecords.StartTime >= @beginTime ");
				SqlParameter parameter = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
				parameters.Add(parameter);
			}
			if (endTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime <= @endTime ");
				SqlParameter parameter = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(classroomTimeType) && classroomTimeType != "10")
			{
				strSql.Append(" AND roomRecords.Period = @classroomTimeType ");
				SqlParameter parameter = new SqlParameter("@classroomTimeType", SqlDbType.VarChar, 32) { SqlValue = classroomTimeType };
				parameters.Add(parameter);
			}
			if (roomTypeIds.HasValue && roomTypeIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomTypeID = @roomTypeIds ");
				SqlParameter parameter = new SqlParameter("@roomTypeIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeIds.Value };
				parameters.Add(parameter);
			}
			if (roomIds.HasValue && roomIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomID = @roomIds ");
				SqlParameter parameter = new SqlParameter("@roomIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomIds.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(companyId))
			{
				strSql.Append(" AND (applicationNews.Company=@companyId or applicationNews.Company like @companyId+':%') ");
				SqlParameter parameter = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
				parameters.Add(parameter);
			}
			// Each group by expression must use the same length as the select expression above, or
			// the query will not group by the selected MonthTimes.
			switch (statisticsType)
			{
				case "按天":
					// The GROUP BY for the day key truncates to 10 characters, matching the SELECT
					// in the first switch.
					strSql.Append(@" group by  CONVERT(VARCHAR(10), roomRecords.StartTime, 120) ");
					break;
				case "按月":
					strSql.Append(@" group by  CONVERT(VARCHAR(7), roomRecords.StartTime, 120) ");
					break;
				case "按年":
					strSql.Append(@" group by  CONVERT(VARCHAR(4), roomRecords.StartTime, 120) ");
					break;
				default:

					break;
			}

			SqlParameter[] parameterArray = parameters.ToArray();
			// Assigning null to pageInfo changes only this method's local parameter; the caller's
			// PageInfo object is not touched.
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
		}


		/// <summary>
		/// 查询会议室使用情况--详情列表
		/// </summary>
		public DataTable GetClassroomViewList(string customerToken, string monthTimes, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo)
		{
			// Combines the day, month or year key with the period, optionally narrowed to one key.
			var strSql = new StringBuilder();

			var parameters = new List<SqlParameter>();

			// Unlike GetClassroomViewData, no branch here clears pageInfo, so all three groupings
			// are paged with the caller's PageInfo.
			switch (statisticsType)
			{
				case "按天":
					strSql.Append("select convert(varchar(10),roomRecords.StartTime,120)\u00A0MonthTimes ");
					break;
				case "按月":
					strSql.Append("select convert(varchar(7),roomRecords.StartTime,120)\u00A0MonthTimes ");
					break;
				case "按年":
					strSql.Append("select convert(varchar(4),roomRecords.StartTime,120)\u00A0MonthTimes ");
					break;
				default:

					break;
			}
			// The leading comma joins PeriodCount and Period onto the key column chosen in the
			// switch above.
			strSql.Append($@" ,count(case when roomRecords.Period ='0' then 1 else 0 end) PeriodCount, roomRecords.Period FROM tdTraMS_Computer_RoomRecord as roomRecords    left join tdTraMS_Computer_Application as Applications on roomRecords.ApplicationID = Applications.ApplicationID and Applications.DeleteSign = 0  left join tdTraMS_Computer_Room as rooms on rooms.RoomID = roomRecords.RoomID and rooms.DeleteSign = 0  left join tdTraMS_Computer_ApplicationNew as applicationNews on applicationNews.ApplicationNewID=Applications.ApplicationNewID and applicationNews.DeleteSign=0 where 1 = 1  AND roomRecords.DeleteSign = 0  AND roomRecords.Status = 1 ");

			// monthTimes must use the same truncated style-120 text as the selected key, such as
			// "2024-03" for monthly. It is compared as text, so any other date format matches
			// nothing.
			if (!string.IsNullOrWhiteSpace(monthTimes))
			{
				// Each branch compares with the same truncation length as its SELECT, so a monthly
				// key of 7 characters is compared with a 7-character @monthTimes.
				switch (statisticsType)
				{
					case "按天":
						strSql.Append(" AND convert(varchar(10),roomRecords.StartTime,120)\u00A0= @monthTimes ");
						break;
					case "按月":
						strSql.Append(" AND convert(varchar(7),roomRecords.StartTime,120)\u00A0= @monthTimes ");
						break;
					case "按年":
						strSql.Append(" AND convert(varchar(4),roomRecords.StartTime,120)\u00A0= @monthTimes ");
						break;
					default:

						break;
				}

				// The key is bound as nvarchar(32). The longest key the three groupings produce is
				// 10 characters, so longer input cannot equal any key.
				SqlParameter parameter = new SqlParameter("@monthTimes", SqlDbType.NVarChar, 32) { SqlValue = monthTimes };
				parameters.Add(parameter);
			}

			// These filters apply in addition to the @monthTimes key, so a key outside beginTime
			// and endTime yields no rows.
			if (beginTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime >= @beginTime ");
				SqlParameter parameter = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
				parameters.Add(parameter);
			}
			if (endTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime <= @endTime ");
				SqlParameter parameter = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(classroomTimeType) && classroomTimeType != "10")
			{
				strSql.Append(" AND roomRecords.Period = @classroomTimeType ");
				SqlParameter parameter = new SqlParameter("@classroomTimeType", SqlDbType.VarChar, 32) { SqlValue = classroomTimeType };
				parameters.Add(parameter);
			}
			if (roomTypeIds.HasValue && roomTypeIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomTypeID = @roomTypeIds ");
				SqlParameter parameter = new SqlParameter("@roomTypeIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeIds.Value };
				parameters.Add(parameter);
			}
			if (roomIds.HasValue && roomIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomID = @roomIds ");
				SqlParameter parameter = new SqlParameter("@roomIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomIds.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(companyId))
			{
				strSql.Append(" AND (applicationNews.Company=@companyId or applicationNews.Company like @companyId+':%') ");
				SqlParameter parameter = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
				parameters.Add(parameter);
			}
			// Grouping by the date key and the period gives one row per period within each day,
			// month or year.
			switch (statisticsType)
			{
				case "按天":
					// Both the date key and Period appear in GROUP BY because both are selected
					// without an aggregate.
					strSql.Append(@" group by  CONVERT(VARCHAR(10), roomRecords.StartTime, 120),roomRecords.Period ");
					break;
				case "按月":
					strSql.Append(@" group by  CONVERT(VARCHAR(7), roomRecords.StartTime, 120),roomRecords.Period ");
					break;
				case "按年":
					strSql.Append(@" group by  CONVERT(VARCHAR(4), roomRecords.StartTime, 120),roomRecords.Period ");
					break;
				default:

					break;
			}

			SqlParameter[] parameterArray = parameters.ToArray();
			// The same parameter array serves both calls, and @monthTimes is added at most once.
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
		}


		/// <summary>
		/// 查询会议室使用情况--详情
		/// </summary>
		public DataTable GetAppointmentDetails(string customerToken, string srchText, string jumpParameters, string jumpParametersType, DateTime? beginTime, DateTime? endTime, string statisticsType, string classroomTimeType, Guid? roomTypeIds, Guid? roomIds, string companyId, PageInfo pageInfo)
		{
			// Returns one row per booking record rather than grouped counts: the applicant's
			// details, the room name and type, and every column of the record itself.
			var strSql = new StringBuilder();

			var parameters = new List<SqlParameter>();

			// Only jump type "0" puts a MonthTimes column first. The trailing comma there joins it
			// to the column list below, while other types start with a bare SELECT.
			if (jumpParametersType == "0")
			{
				// With jump type "0" the key length follows statisticsType, as in
				// GetClassroomViewList.
				switch (statisticsType)
				{
					case "按天":
						strSql.Append("select convert(varchar(10),roomRecords.StartTime,120)\u00A0MonthTimes, ");
						break;
					case "按月":
						strSql.Append("select convert(varchar(7),roomRecords.StartTime,120)\u00A0MonthTimes, ");
						break;
					case "按年":
						strSql.Append("select convert(varchar(4),roomRecords.StartTime,120)\u00A0MonthTimes, ");
						break;
					default:

						break;
				}
			}
			else
			{
				strSql.Append(@"  SELECT ");
			}
			// The column list starts with no comma, so it can follow either the trailing comma of
			// a MonthTimes select or the bare SELECT.
			strSql.Append($@"  applicationNews.ApplicationNewID,applicationNews.ApplicanttId,applicationNews.ApplicanttName,applicationNews.Company,applicationNews.CompanyName,applicationNews.Phone,rooms.RoomTypeName,rooms.RoomName, roomRecords.* FROM tdTraMS_Computer_RoomRecord as roomRecords    left join tdTraMS_Computer_Application as Applications on roomRecords.ApplicationID = Applications.ApplicationID and Applications.DeleteSign = 0  left join tdTraMS_Computer_Room as rooms on rooms.RoomID = roomRecords.RoomID and rooms.DeleteSign = 0  left join tdTraMS_Computer_ApplicationNew as applicationNews on applicationNews.ApplicationNewID=Applications.ApplicationNewID and applicationNews.DeleteSign=0 where 1 = 1  AND roomRecords.DeleteSign = 0  AND roomRecords.Status = 1 ");

			if (!string.IsNullOrWhiteSpace(jumpParameters))
			{
				// jumpParameters filters rows only when the jump type is "0". For any other type
				// its value is ignored.
				if (jumpParametersType == "0")
				{
					switch (statisticsType)
					{
						case "按天":
							strSql.Append(" AND convert(varchar(10),roomRecords.StartTime,120)\u00A0= @monthTimes ");
							break;
						case "按月":
							strSql.Append(" AND convert(varchar(7),roomRecords.StartTime,120)\u00A0= @monthTimes ");
							break;
						case "按年":
							strSql.Append(" AND convert(varchar(4),roomRecords.StartTime,120)\u00A0= @monthTimes ");
							break;
						default:

							break;
					}

					// The value of jumpParameters is bound as @monthTimes. It must therefore be
					// the truncated style-120 key of the chosen grouping, the same text
					// GetClassroomViewList expects in monthTimes.
					SqlParameter parameter = new SqlParameter("@monthTimes", SqlDbType.NVarChar, 32) { SqlValue = jumpParameters };
					parameters.Add(parameter);
				}
			}

			if (!string.IsNullOrWhiteSpace(srchText))
			{
				// srchText is passed to LIKE unchanged, so the caller must supply any % wildcards.
				strSql.Append(" AND rooms.RoomName like @srchText ");
				// The room name is tested on the left-joined rooms table, so a record with no
				// matching room row is dropped when srchText is set.
				SqlParameter parameter = new SqlParameter("@srchText", SqlDbType.NVarChar, 128) { SqlValue = srchText };
				parameters.Add(parameter);
			}

			// The remaining filters are the same date, period, room type, room and unit filters
			// used by the other statistics queries.
			if (beginTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime >= @beginTime ");
				SqlParameter parameter = new SqlParameter("@beginTime", SqlDbType.DateTime) { SqlValue = beginTime.Value };
				parameters.Add(parameter);
			}
			if (endTime.HasValue)
			{
				strSql.Append(" AND roomRecords.StartTime <= @endTime ");
				SqlParameter parameter = new SqlParameter("@endTime", SqlDbType.DateTime) { SqlValue = endTime.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(classroomTimeType) && classroomTimeType != "10")
			{
				strSql.Append(" AND roomRecords.Period = @classroomTimeType ");
				SqlParameter parameter = new SqlParameter("@classroomTimeType", SqlDbType.VarChar, 32) { SqlValue = classroomTimeType };
				parameters.Add(parameter);
			}
			if (roomTypeIds.HasValue && roomTypeIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomTypeID = @roomTypeIds ");
				SqlParameter parameter = new SqlParameter("@roomTypeIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeIds.Value };
				parameters.Add(parameter);
			}
			if (roomIds.HasValue && roomIds != Guid.Empty)
			{
				strSql.Append(" AND rooms.RoomID = @roomIds ");
				SqlParameter parameter = new SqlParameter("@roomIds", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomIds.Value };
				parameters.Add(parameter);
			}
			if (!string.IsNullOrWhiteSpace(companyId))
			{
				strSql.Append(" AND (applicationNews.Company=@companyId or applicationNews.Company like @companyId+':%') ");
				SqlParameter parameter = new SqlParameter("@companyId", SqlDbType.VarChar, 32) { SqlValue = companyId };
				parameters.Add(parameter);
			}
			// No GROUP BY is appended, so paging applies to individual booking rows.
			SqlParameter[] parameterArray = parameters.ToArray();
			string sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parameterArray, pageInfo);
			// The returned table holds the applicant and room columns, then every record column,
			// with MonthTimes first only for jump type "0".
			return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameterArray, CommandType.Text);
		}

		#endregion
		#endregion
	}
}
