/*
 * Data access for the computer-room application table. It builds parameterized SQL for insert,
 * update, physical delete, a filtered paged search, a date-window lookup and a joined listing with
 * room-record and room columns. Every method gets its helper from DBConnection.GetSqlHelper with
 * the caller's customerToken. Insert and update share GetModelPara, and AddTran and UpdateTran
 * pair those statements with RoomRecord's own SQL and parameter builder inside one transaction.
 * The query methods start from a base WHERE clause and append one AND clause plus a matching
 * parameter for each filter the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.Utility.DataBase;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ComputerRoom
{
    /// <summary>
    /// Holds no instance state; every member works only from its arguments and the two static SQL
    /// strings.
    /// </summary>
    public class Application : IApplication
    {
        public static readonly string insertsql = "insert into [tdTraMS_Computer_Application]([ApplicationID],[ApplicationName],[ApplicationNewID],[RoomTypeID],[RelatedID],[CompanyID],[CompanyName],[PurposeType],[TimeBegin],[TimeEnd],[Duration],[Status],[AuditState],[CountTerm],[Remark],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[SeatNum]) values (@ApplicationID,@ApplicationName,@ApplicationNewID,@RoomTypeID,@RelatedID,@CompanyID,@CompanyName,@PurposeType,@TimeBegin,@TimeEnd,@Duration,@Status,@AuditState,@CountTerm,@Remark,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@SeatNum)";
        /// <summary>
        /// Overwrites every column except ApplicationID, which is only the WHERE key, including
        /// Creator and CreateTime. The model must therefore carry the stored values for fields the
        /// caller does not mean to change. For example, a model whose Remark is null sets Remark to
        /// NULL in the row.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Computer_Application] set [ApplicationName]=@ApplicationName,[ApplicationNewID]=@ApplicationNewID,[RoomTypeID]=@RoomTypeID,[RelatedID]=@RelatedID,[CompanyID]=@CompanyID,[CompanyName]=@CompanyName,[PurposeType]=@PurposeType,[TimeBegin]=@TimeBegin,[TimeEnd]=@TimeEnd,[AuditState]=@AuditState,[Status]=@Status,[CountTerm]=@CountTerm,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[Duration]=@Duration,[SeatNum]=@SeatNum WHERE [ApplicationID]=@ApplicationID";

        /// <summary>
        /// Produces one parameter per column, usable by both insertsql and updatesql. Members
        /// written as (object)x ?? DBNull.Value send SQL NULL when empty, because SqlClient treats
        /// a parameter whose value is null as supplied without a value. Members without that
        /// fallback, such as ApplicationName, CompanyID and Creator, must be non-null.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.ComputerRoom.Application model)
        {
            // A new array is built on every call because a SqlParameter cannot belong to two
            // commands' parameter collections at once. For the same reason, AddTran and UpdateTran
            // call this once per statement.
            SqlParameter[] para = new SqlParameter[]{		
				new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier) {SqlValue= model.ApplicationID},
				new SqlParameter("@ApplicationName", SqlDbType.NVarChar) {SqlValue= model.ApplicationName},
				new SqlParameter("@ApplicationNewID", SqlDbType.UniqueIdentifier) {SqlValue= (object)model.ApplicationNewID??DBNull.Value},
				new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier) {SqlValue= (object)model.RoomTypeID??DBNull.Value},
				new SqlParameter("@RelatedID", SqlDbType.UniqueIdentifier) {SqlValue= (object)model.RelatedID??DBNull.Value},
				new SqlParameter("@CompanyID", SqlDbType.VarChar) {SqlValue= model.CompanyID},
				new SqlParameter("@CompanyName", SqlDbType.NVarChar) {SqlValue= (object)model.CompanyName??DBNull.Value},
				new SqlParameter("@PurposeType", SqlDbType.Int) {SqlValue= (object)model.PurposeType??DBNull.Value},
				new SqlParameter("@TimeBegin", SqlDbType.DateTime) {SqlValue= model.TimeBegin},
				new SqlParameter("@TimeEnd", SqlDbType.DateTime) {SqlValue= model.TimeEnd},
                new SqlParameter("@Duration", SqlDbType.Int) {SqlValue= model.Duration},
                new SqlParameter("@Status", SqlDbType.Int) {SqlValue= (object)model.Status??DBNull.Value},
				new SqlParameter("@AuditState", SqlDbType.Int) {SqlValue= (object)model.AuditState??DBNull.Value},
				new SqlParameter("@CountTerm", SqlDbType.Int) {SqlValue= (object)model.CountTerm??DBNull.Value},
				new SqlParameter("@Remark", SqlDbType.NVarChar) {SqlValue= (object)model.Remark??DBNull.Value},
				new SqlParameter("@DeleteSign", SqlDbType.Int) {SqlValue= model.DeleteSign},
				new SqlParameter("@Creator", SqlDbType.VarChar) {SqlValue= model.Creator},
				new SqlParameter("@CreateTime", SqlDbType.DateTime) {SqlValue= model.CreateTime},
				new SqlParameter("@UpdateUser", SqlDbType.VarChar) {SqlValue= (object)model.UpdateUser??DBNull.Value},
				new SqlParameter("@UpdateTime", SqlDbType.DateTime) {SqlValue= (object)model.UpdateTime??DBNull.Value},
                new SqlParameter("@SeatNum",SqlDbType.Int,4){SqlValue= (object)model.SeatNum??DBNull.Value},
            };


            return para;
        }


        /// <summary>
        /// 新增
        /// </summary>
        public bool Add(string customerToken, Model.ComputerRoom.Application model)
        {
            // Returns true when the insert reports at least one affected row, and false on zero.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 修改
        /// </summary>
        public bool Update(string customerToken, Model.ComputerRoom.Application model)
        {
            // A model whose ApplicationID matches no row affects 0 rows, so this returns false
            // rather than throwing.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        ///物理删除
        /// </summary>
        public bool Delete(string customerToken, Guid ApplicationID)
        {
            // Physically removes the row whatever its DeleteSign is. It returns false when no row
            // has that ApplicationID.
            StringBuilder sebSql = new StringBuilder("DELETE FROM [tdTraMS_Computer_Application] WHERE  [ApplicationID]=@ApplicationID ");
            SqlParameter[] param = new SqlParameter[] { 
				new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier) {SqlValue=ApplicationID},
			};
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sebSql.ToString(), param, CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询 where 可变长
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ApplicationID, string ApplicationName, Guid? ApplicationNewID, Guid? RoomTypeID, Guid? RelatedID, string CompanyID, string CompanyName, int? PurposeType, DateTime? TimeBegin, DateTime? TimeEnd, int? AuditState, int? CountTerm, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : Model.ComputerRoom.Application, new()
        {
            StringBuilder sbSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // WHERE 1=1 lets every optional filter below begin with AND, whichever ones are
            // present. With no filters at all, the query selects the whole table before paging.
            sbSql.Append("SELECT * FROM [tdTraMS_Computer_Application] Application WHERE 1=1 ");
            if (ApplicationID != null)
            {
                sbSql.Append(" AND [ApplicationID] = @ApplicationID ");
                SqlParameter param = new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ApplicationID.Value };
                paramList.Add(param);
            }
            // Only this text filter skips empty strings, and it wraps the value in '%' on both
            // sides. For example, "Lab" matches "Java Lab 2".
            if (!string.IsNullOrEmpty(ApplicationName))
            {
                sbSql.Append(" AND [ApplicationName] like '%'+@ApplicationName+'%' ");
                SqlParameter param = new SqlParameter("@ApplicationName", SqlDbType.NVarChar, 128) { SqlValue = ApplicationName };
                paramList.Add(param);
            }
            if (ApplicationNewID != null)
            {
                sbSql.Append(" AND [ApplicationNewID] = @ApplicationNewID ");
                SqlParameter param = new SqlParameter("@ApplicationNewID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ApplicationNewID.Value };
                paramList.Add(param);
            }
            if (RoomTypeID != null)
            {
                sbSql.Append(" AND [RoomTypeID] = @RoomTypeID ");
                SqlParameter param = new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomTypeID.Value };
                paramList.Add(param);
            }
            if (RelatedID != null)
            {
                sbSql.Append(" AND [RelatedID] = @RelatedID ");
                SqlParameter param = new SqlParameter("@RelatedID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RelatedID.Value };
                paramList.Add(param);
            }
            // CompanyID, CompanyName, Remark, Creator and UpdateUser use LIKE but add no
            // wildcards, so a plain value acts as equality unless the caller includes % or _.
            // These filters are skipped only on null, so "" filters to rows whose column is empty.
            if (CompanyID != null)
            {
                sbSql.Append(" AND [CompanyID] like @CompanyID ");
                SqlParameter param = new SqlParameter("@CompanyID", SqlDbType.VarChar, 64) { SqlValue = CompanyID };
                paramList.Add(param);
            }
            if (CompanyName != null)
            {
                sbSql.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter param = new SqlParameter("@CompanyName", SqlDbType.NVarChar, 64) { SqlValue = CompanyName };
                paramList.Add(param);
            }
            if (PurposeType != null)
            {
                sbSql.Append(" AND [PurposeType] = @PurposeType ");
                SqlParameter param = new SqlParameter("@PurposeType", SqlDbType.Int, 4) { SqlValue = PurposeType.Value };
                paramList.Add(param);
            }
            // TimeBegin and TimeEnd are matched exactly here, not as a range; SearchByDate is the
            // range query.
            if (TimeBegin != null)
            {
                sbSql.Append(" AND [TimeBegin] = @TimeBegin ");
                SqlParameter param = new SqlParameter("@TimeBegin", SqlDbType.DateTime) { SqlValue = TimeBegin.Value };
                paramList.Add(param);
            }
            if (TimeEnd != null)
            {
                sbSql.Append(" AND [TimeEnd] = @TimeEnd ");
                SqlParameter param = new SqlParameter("@TimeEnd", SqlDbType.DateTime) { SqlValue = TimeEnd.Value };
                paramList.Add(param);
            }
            if (AuditState != null)
            {
                sbSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter param = new SqlParameter("@AuditState", SqlDbType.Int, 4) { SqlValue = AuditState.Value };
                paramList.Add(param);
            }
            if (CountTerm != null)
            {
                sbSql.Append(" AND [CountTerm] = @CountTerm ");
                SqlParameter param = new SqlParameter("@CountTerm", SqlDbType.Int, 4) { SqlValue = CountTerm.Value };
                paramList.Add(param);
            }
            if (Remark != null)
            {
                sbSql.Append(" AND [Remark] like @Remark ");
                SqlParameter param = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
                paramList.Add(param);
            }
            if (DeleteSign != null)
            {
                sbSql.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter param = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                paramList.Add(param);
            }
            if (Creator != null)
            {
                sbSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                paramList.Add(param);
            }
            if (CreateTime != null)
            {
                sbSql.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter param = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                paramList.Add(param);
            }
            if (UpdateUser != null)
            {
                sbSql.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter param = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                paramList.Add(param);
            }
            if (UpdateTime != null)
            {
                sbSql.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter param = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                paramList.Add(param);
            }

            // DoPageInfo receives the builder, the parameters and pageInfo and returns the paged
            // SQL text that is executed next. Each ToArray call makes a new array but holds the
            // same parameter objects.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sbSql, paramList.ToArray(), pageInfo);
            DataTable dtResult = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paramList.ToArray(), CommandType.Text);
            // Rows are mapped to T, which must be Application or a subclass with a parameterless
            // constructor.
            return Model.ComputerRoom.Application.DataTableToList<T>(dtResult);
        }

        /// <summary>
        /// 申请添加
        /// 事务性添加(申请,分配机房)
        /// </summary>
        /// <returns></returns>
        public bool AddTran(string customerToken, Model.ComputerRoom.Application applicationModel, Model.ComputerRoom.RoomRecord roomRecordModel)
        {
            // The application insert and the room-record insert run in one transaction through
            // ExeMulitSqlWithTrans. Statement i is paired with parameter array i, so both lists
            // must stay in the same order and length.
            List<string> sqlStrs = new List<string>();
            List<SqlParameter[]> paras = new List<SqlParameter[]>();
            // Nothing here sets roomRecordModel's ApplicationID from applicationModel; the caller
            // must link them before calling.
            sqlStrs.Add(insertsql);
            paras.Add(GetModelPara(applicationModel));
            sqlStrs.Add(RoomRecord.insertsql);
            paras.Add(RoomRecord.GetModelPara(roomRecordModel));
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlStrs, paras);
        }

        /// <summary>
        /// Mirrors AddTran with both update statements, so the full-row overwrite rule of updatesql
        /// applies to each model.
        /// </summary>
        public bool UpdateTran(string customerToken, Model.ComputerRoom.Application applicationModel, Model.ComputerRoom.RoomRecord roomRecordModel)
        {
            List<string> sqlStrs = new List<string>();
            List<SqlParameter[]> paras = new List<SqlParameter[]>();
            sqlStrs.Add(updatesql);
            paras.Add(GetModelPara(applicationModel));
            sqlStrs.Add(RoomRecord.updatesql);
            paras.Add(RoomRecord.GetModelPara(roomRecordModel));
            return SqlHelper_Extend.ExeMulitSqlWithTrans(DBConnection.GetSqlHelper(customerToken), sqlStrs, paras);
        }

        /// <summary>
        /// 按日期查询申请单 (申请日期)
        /// </summary>
        public DataTable SearchByDate(string customerToken, DateTime? timeBegin, DateTime? timeEnd)
        {
            StringBuilder sbSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // Only rows with DeleteSign = 0 are returned, and both bounds are inclusive. timeBegin
            // bounds the start column and timeEnd bounds the end column, so a row must lie wholly
            // inside the window. For example, with a 08:00–12:00 window, a booking from 11:00 to
            // 13:00 is excluded because its TimeEnd is past 12:00.
            sbSql.Append("SELECT * FROM [tdTraMS_Computer_Application] WHERE DeleteSign = 0 ");
            // A null bound drops that side of the window, so two nulls return every non-deleted
            // application.
            if (timeBegin != null)
            {
                sbSql.Append(" AND [TimeBegin] >= @TimeBegin ");
                SqlParameter param = new SqlParameter("@TimeBegin", SqlDbType.DateTime) { SqlValue = timeBegin.Value };
                paramList.Add(param);
            }
            if (timeEnd != null)
            {
                sbSql.Append(" AND [TimeEnd] <= @TimeEnd ");
                SqlParameter param = new SqlParameter("@TimeEnd", SqlDbType.DateTime) { SqlValue = timeEnd.Value };
                paramList.Add(param);
            }

            SqlParameter[] parameterArray = paramList.ToArray();
            DataTable dtResult = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sbSql.ToString(), parameterArray, CommandType.Text);
            // The result is returned as a raw DataTable, not mapped to models.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sbSql.ToString(), parameterArray, CommandType.Text);
        }

        /// <summary>
        /// 申请分配的数据源
        /// </summary>
        public DataTable ApplicationTypeData(string customerToken, string ApplicationName, int? DeleteSign, string Creator,  Guid? RoomTypeID, PageInfo pageInfo)
        {
            StringBuilder sbSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // The left joins keep applications that have no room record. The DeleteSign = 0 tests
            // sit in the ON clauses, so a deleted record or room yields null StartTime, StopTime
            // and room columns instead of dropping the application. An application with several
            // active room records appears once per record.
            sbSql.Append(" select applications.*,roomRecords.StartTime,roomRecords.StopTime,rooms.RoomTypeName,rooms.RoomName from tdTraMS_Computer_Application as applications " +
                "  left join tdTraMS_Computer_RoomRecord as roomRecords on applications.ApplicationID = roomRecords.ApplicationID and roomRecords.DeleteSign = 0  " +
                "left join tdTraMS_Computer_Room as rooms on roomRecords.RoomID = rooms.RoomID and rooms.DeleteSign = 0 where 1 = 1 "); //分配
            if (!string.IsNullOrEmpty(ApplicationName))
            {
                sbSql.Append(" AND applications.[ApplicationName] like '%'+@ApplicationName+'%' ");
                SqlParameter param = new SqlParameter("@ApplicationName", SqlDbType.NVarChar, 128) { SqlValue = ApplicationName };
                paramList.Add(param);
            }
            // The DeleteSign filter applies only to the applications table; room records and rooms
            // are already limited to DeleteSign = 0 by the joins.
            if (DeleteSign != null)
            {
                sbSql.Append(" AND applications.[DeleteSign] = @DeleteSign ");
                SqlParameter param = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                paramList.Add(param);
            }
            if (Creator != null)
            {
                sbSql.Append(" AND applications.[Creator] like @Creator ");
                SqlParameter param = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                paramList.Add(param);
            }
            // Guid.Empty is treated like null and skipped. Because this filter tests the
            // left-joined rooms in WHERE, applications with no assigned room are excluded once a
            // room type is given.
            if (RoomTypeID != null && RoomTypeID != Guid.Empty)
            {
                sbSql.Append(" AND rooms.RoomTypeID=@RoomTypeID ");
                SqlParameter param = new SqlParameter("@RoomTypeID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomTypeID.Value };
                paramList.Add(param);
            }

            // Paging is applied the same way as in Search, but the rows come back as a DataTable
            // that includes the joined columns.
            var sql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sbSql, paramList.ToArray(), pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, paramList.ToArray(), CommandType.Text);
        }
    }

}
