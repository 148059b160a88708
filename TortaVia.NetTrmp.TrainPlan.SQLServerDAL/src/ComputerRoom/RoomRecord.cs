/*
 * Reads and writes rows of the tdTraMS_Computer_RoomRecord table through a SQL helper chosen on
 * each call by customerToken. Add and Update run the static insertsql and updatesql texts with the
 * full parameter set from GetModelPara, while Delete removes one row by its key. Search,
 * RoomRecordListAt and ApplicationListAt share one pattern: they start from a WHERE 1 = 1
 * statement and append an AND clause plus a matching parameter for each supplied filter.
 * DoPageInfo then produces the paged SQL, which is executed with the same parameter array, and the
 * resulting DataTable is mapped to models by DataTableToList. No instance state is kept, so each
 * method builds and runs its own command.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ComputerRoom;
using TortaVia.NetTrmp.TrainPlan.Model.ComputerRoom;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.ComputerRoom
{
    /// <summary>
    /// 数据连接对象
    /// </summary>
    public class RoomRecord: IRoomRecord
    {
        /// <summary>
        /// 实体类到参数的转换
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(Model.ComputerRoom.RoomRecord model)
        {
            // Builds 19 parameters named exactly as in insertsql and updatesql, so both statements
            // share this array; insert uses every one, and update uses @RoomRecordID only in its
            // WHERE clause. Nullable model values become DBNull.Value when they have no value; the
            // (object) cast is needed because a nullable value type and DBNull have no common type
            // for the ?? operator. RoomRecordID, StartTime, StopTime, DateFormat, MaxCount,
            // DeleteSign, Creator and CreateTime are passed as they are.
            SqlParameter[] para = {
                                new SqlParameter("@RoomRecordID",SqlDbType.UniqueIdentifier){SqlValue=model.RoomRecordID},
new SqlParameter("@ApplicationID",SqlDbType.UniqueIdentifier){SqlValue=model.ApplicationID??(object)DBNull.Value},
new SqlParameter("@RoomID",SqlDbType.UniqueIdentifier){SqlValue=model.RoomID??(object)DBNull.Value},
new SqlParameter("@StartTime",SqlDbType.DateTime){SqlValue=model.StartTime},
new SqlParameter("@StopTime",SqlDbType.DateTime){SqlValue=model.StopTime},
new SqlParameter("@DateFormat",SqlDbType.VarChar){SqlValue=model.DateFormat},
new SqlParameter("@MaxCount",SqlDbType.Int){SqlValue=model.MaxCount},
new SqlParameter("@NowCount",SqlDbType.Int){SqlValue=model.NowCount??(object)DBNull.Value},
new SqlParameter("@CurTerm",SqlDbType.Int){SqlValue=model.CurTerm??(object)DBNull.Value},
new SqlParameter("@UseClass",SqlDbType.NVarChar){SqlValue=model.UseClass??(object)DBNull.Value},
new SqlParameter("@PurposeType",SqlDbType.Int){SqlValue=model.PurposeType??(object)DBNull.Value},
new SqlParameter("@Remark",SqlDbType.NVarChar){SqlValue=model.Remark??(object)DBNull.Value},
new SqlParameter("@Status",SqlDbType.Int){SqlValue=model.Status??(object)DBNull.Value},
new SqlParameter("@Period",SqlDbType.NVarChar){SqlValue=model.Period??(object)DBNull.Value},
new SqlParameter("@DeleteSign",SqlDbType.Int){SqlValue=model.DeleteSign},
new SqlParameter("@Creator",SqlDbType.VarChar){SqlValue=model.Creator},
new SqlParameter("@CreateTime",SqlDbType.DateTime){SqlValue=model.CreateTime},
new SqlParameter("@UpdateUser",SqlDbType.VarChar){SqlValue=model.UpdateUser??(object)DBNull.Value},
new SqlParameter("@UpdateTime",SqlDbType.DateTime){SqlValue=model.UpdateTime??(object)DBNull.Value},
                };
            // A new array with new SqlParameter instances is returned on every call, so no
            // parameter object is ever attached to two commands.
            return para;
        }

        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="model">实体</param>
        /// <returns></returns>
        public bool Add(string customerToken, Model.ComputerRoom.RoomRecord model)
        {
            // The row key comes from model.RoomRecordID, so the caller must set it before
            // inserting; the result is true when the insert reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="model">实体</param>
        public bool Update(string customerToken, Model.ComputerRoom.RoomRecord model)
        {
            // Every column except the key is overwritten, including Creator and CreateTime, so the
            // model must carry the stored values of fields that should stay unchanged. A
            // RoomRecordID with no matching row affects zero rows and yields false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="RoomRecordID">漫游机房使用记录ID</param>
        public bool Delete(string customerToken, Guid RoomRecordID)
        {
            // Removes the row physically instead of setting DeleteSign; the queries below filter
            // on DeleteSign only when a caller supplies it.
            string sql = @"DELETE FROM [tdTraMS_Computer_RoomRecord] WHERE  [RoomRecordID]=@RoomRecordID ";
            SqlParameter[] para = {
                        new SqlParameter("@RoomRecordID",SqlDbType.UniqueIdentifier){SqlValue=RoomRecordID}
            };
            // True when a row with that ID existed and was removed; an unknown ID gives false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, para, CommandType.Text) > 0;
        }

        /// <summary>
        /// Every argument except customerToken and pageInfo is an optional filter: a null nullable
        /// value or a null string adds nothing, so passing only nulls returns every row, one page
        /// at a time. Each filter that is supplied narrows the result with AND, so they never widen
        /// it.
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? RoomRecordID, Guid? ApplicationID, Guid? RoomID, DateTime? StartTime, DateTime? StopTime, string DateFormat, int? MaxCount, int? NowCount, int? CurTerm, string UseClass, int? PurposeType, string Remark, int? status, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, string Period, PageInfo pageInfo) where T : Model.ComputerRoom.RoomRecord, new()
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqllist = new List<SqlParameter>();
            // WHERE 1=1 lets each filter below start with AND whatever earlier filters were
            // skipped; for example, with only RoomID and status given the text ends in WHERE 1=1
            // AND [RoomID] = @RoomID AND [status] = @status, with two parameters in sqllist.
            sb.Append("SELECT * FROM [tdTraMS_Computer_RoomRecord] WHERE 1=1 ");
            if (RoomRecordID.HasValue)
            {
                sb.Append(" AND [RoomRecordID] = @RoomRecordID ");
                SqlParameter sqlpara = new SqlParameter("@RoomRecordID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomRecordID.Value };
                sqllist.Add(sqlpara);
            }
            if (ApplicationID.HasValue)
            {
                sb.Append(" AND [ApplicationID] = @ApplicationID ");
                SqlParameter sqlpara = new SqlParameter("@ApplicationID", SqlDbType.UniqueIdentifier, 16) { SqlValue = ApplicationID.Value };
                sqllist.Add(sqlpara);
            }
            if (RoomID.HasValue)
            {
                sb.Append(" AND [RoomID] = @RoomID ");
                SqlParameter sqlpara = new SqlParameter("@RoomID", SqlDbType.UniqueIdentifier, 16) { SqlValue = RoomID.Value };
                sqllist.Add(sqlpara);
            }
            // The date filters compare for exact equality, not ranges, so only rows whose stored
            // value equals the given instant match.
            if (StartTime.HasValue)
            {
                sb.Append(" AND [StartTime] = @StartTime ");
                SqlParameter sqlpara = new SqlParameter("@StartTime", SqlDbType.DateTime) { SqlValue = StartTime.Value };
                sqllist.Add(sqlpara);
            }
            if (StopTime.HasValue)
            {
                sb.Append(" AND [StopTime] = @StopTime ");
                SqlParameter sqlpara = new SqlParameter("@StopTime", SqlDbType.DateTime) { SqlValue = StopTime.Value };
                sqllist.Add(sqlpara);
            }
            // DateFormat is skipped for both null and empty strings, whereas the LIKE filters
            // below are skipped only for null.
            if (!string.IsNullOrEmpty(DateFormat))
            {
                sb.Append(" AND [DateFormat] = @DateFormat ");
                SqlParameter sqlpara = new SqlParameter("@DateFormat", SqlDbType.VarChar, 16) { SqlValue = DateFormat };
                sqllist.Add(sqlpara);
            }
            if (MaxCount.HasValue)
            {
                sb.Append(" AND [MaxCount] = @MaxCount ");
                SqlParameter sqlpara = new SqlParameter("@MaxCount", SqlDbType.Int, 4) { SqlValue = MaxCount.Value };
                sqllist.Add(sqlpara);
            }
            if (NowCount.HasValue)
            {
                sb.Append(" AND [NowCount] = @NowCount ");
                SqlParameter sqlpara = new SqlParameter("@NowCount", SqlDbType.Int, 4) { SqlValue = NowCount.Value };
                sqllist.Add(sqlpara);
            }
            if (CurTerm.HasValue)
            {
                sb.Append(" AND [CurTerm] = @CurTerm ");
                SqlParameter sqlpara = new SqlParameter("@CurTerm", SqlDbType.Int, 4) { SqlValue = CurTerm.Value };
                sqllist.Add(sqlpara);
            }
            // LIKE receives the value unchanged, so the caller must supply % or _ for partial
            // matching, otherwise it behaves like equality; for example, UseClass "%A1%" matches
            // any class containing A1, and an empty string matches only empty values. The same
            // holds for Remark, Creator, UpdateUser and Period.
            if (UseClass != null)
            {
                sb.Append(" AND [UseClass] like @UseClass ");
                SqlParameter sqlpara = new SqlParameter("@UseClass", SqlDbType.NVarChar, 128) { SqlValue = UseClass };
                sqllist.Add(sqlpara);
            }
            if (PurposeType.HasValue)
            {
                sb.Append(" AND [PurposeType] = @PurposeType ");
                SqlParameter sqlpara = new SqlParameter("@PurposeType", SqlDbType.Int, 4) { SqlValue = PurposeType.Value };
                sqllist.Add(sqlpara);
            }
            if (Remark != null)
            {
                sb.Append(" AND [Remark] like @Remark ");
                SqlParameter sqlpara = new SqlParameter("@Remark", SqlDbType.NVarChar, 256) { SqlValue = Remark };
                sqllist.Add(sqlpara);
            }
            if (status.HasValue)
            {
                sb.Append(" AND [status] = @status ");
                SqlParameter sqlpara = new SqlParameter("@status", SqlDbType.Int, 4) { SqlValue = status.Value };
                sqllist.Add(sqlpara);
            }
            if (DeleteSign.HasValue)
            {
                sb.Append(" AND [DeleteSign] = @DeleteSign ");
                SqlParameter sqlpara = new SqlParameter("@DeleteSign", SqlDbType.Int, 4) { SqlValue = DeleteSign.Value };
                sqllist.Add(sqlpara);
            }
            if (Creator != null)
            {
                sb.Append(" AND [Creator] like @Creator ");
                SqlParameter sqlpara = new SqlParameter("@Creator", SqlDbType.VarChar, 32) { SqlValue = Creator };
                sqllist.Add(sqlpara);
            }
            if (CreateTime.HasValue)
            {
                sb.Append(" AND [CreateTime] = @CreateTime ");
                SqlParameter sqlpara = new SqlParameter("@CreateTime", SqlDbType.DateTime) { SqlValue = CreateTime.Value };
                sqllist.Add(sqlpara);
            }
            if (UpdateUser != null)
            {
                sb.Append(" AND [UpdateUser] like @UpdateUser ");
                SqlParameter sqlpara = new SqlParameter("@UpdateUser", SqlDbType.VarChar, 32) { SqlValue = UpdateUser };
                sqllist.Add(sqlpara);
            }
            if (UpdateTime.HasValue)
            {
                sb.Append(" AND [UpdateTime] = @UpdateTime ");
                SqlParameter sqlpara = new SqlParameter("@UpdateTime", SqlDbType.DateTime) { SqlValue = UpdateTime.Value };
                sqllist.Add(sqlpara);
            }
            if (Period != null)
            {
                sb.Append(" AND [Period] like @Period ");
                SqlParameter sqlpara = new SqlParameter("@Period", SqlDbType.NVarChar, 32) { SqlValue = Period };
                sqllist.Add(sqlpara);
            }
            // One array serves both DoPageInfo and ExecuteDataTable, so every parameter added here
            // must correspond to a name appended to sb above.
            SqlParameter[] sqlparams = sqllist.ToArray();
            string pagedSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sb, sqlparams, pageInfo);
            DataTable data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedSql, sqlparams, CommandType.Text);
            return Model.ComputerRoom.RoomRecord.DataTableToList<T>(data);
        }

        /// <summary>
        /// Returns room records filtered by the time window of their application and the type of
        /// their room, plus the record's own room, status and delete flag. The joins only supply
        /// filter columns; only roomRecords.* is selected.
        /// </summary>
        public List<Model.ComputerRoom.RoomRecord> RoomRecordListAt(string customerToken, DateTime? timeBegin, DateTime? timeEnd, Guid? roomTypeID, Guid? roomId, int? status, int? deleteSign, PageInfo pageInfo)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqllist = new List<SqlParameter>();
            // Both joins put DeleteSign = 0 in the ON clause, so a deleted application or room
            // leaves the joined columns NULL rather than removing the record. A filter on
            // Applications or rooms columns then excludes such records, because comparisons with
            // NULL are never true; without those filters the joins do not narrow the result.
            sb.Append(
                @" SELECT roomRecords.* FROM tdTraMS_Computer_RoomRecord as roomRecords"+
               @" left join tdTraMS_Computer_Application as Applications"+
               @" on roomRecords.ApplicationID = Applications.ApplicationID and Applications.DeleteSign = 0"+
               @" left join tdTraMS_Computer_Room as rooms on rooms.RoomID=roomRecords.RoomID and rooms.DeleteSign=0"+
               @" where 1 = 1 ");
           // timeBegin and timeEnd together keep only records whose application window lies
           // entirely inside the range: an application running 09:00 to 11:00 passes for 08:00 to
           // 12:00, but fails for 10:00 to 12:00 because its TimeBegin is earlier than 10:00.
           if (timeBegin.HasValue)
            {
                sb.Append(" AND Applications.TimeBegin>=@timeBegin ");
                SqlParameter sqlpara = new SqlParameter("@timeBegin", SqlDbType.DateTime) { SqlValue = timeBegin.Value };
                sqllist.Add(sqlpara);
            }
            if (timeEnd.HasValue)
            {
                sb.Append(" AND Applications.TimeEnd<=@timeEnd ");
                SqlParameter sqlpara = new SqlParameter("@timeEnd", SqlDbType.DateTime) { SqlValue = timeEnd.Value };
                sqllist.Add(sqlpara);
            }
            // Guid.Empty is treated like null, so an empty Guid applies no room-type filter.
            if (roomTypeID.HasValue && roomTypeID != Guid.Empty)
            {
                sb.Append(" AND rooms.RoomTypeID = @roomTypeID ");
                SqlParameter sqlpara = new SqlParameter("@roomTypeID", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomTypeID.Value };
                sqllist.Add(sqlpara);
            }
            if (roomId.HasValue && roomId != Guid.Empty)
            {
                sb.Append(" AND roomRecords.RoomID = @roomId ");
                SqlParameter sqlpara = new SqlParameter("@roomId", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomId.Value };
                sqllist.Add(sqlpara);
            }
            if (status.HasValue)
            {
                sb.Append(" AND roomRecords.Status = @status ");
                SqlParameter sqlpara = new SqlParameter("@status", SqlDbType.Int, 4) { SqlValue = status.Value };
                sqllist.Add(sqlpara);
            }
            // This flag applies to the record row itself; the DeleteSign of the joined tables is
            // fixed at 0 in the joins.
            if (deleteSign.HasValue)
            {
                sb.Append(" AND roomRecords.DeleteSign = @deleteSign ");
                SqlParameter sqlpara = new SqlParameter("@deleteSign", SqlDbType.Int, 4) { SqlValue = deleteSign.Value };
                sqllist.Add(sqlpara);
            }
            // As in Search, this array is passed unchanged to paging and execution.
            SqlParameter[] sqlparams = sqllist.ToArray();
            string pagedSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sb, sqlparams, pageInfo);
            DataTable data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedSql, sqlparams, CommandType.Text);
            return Model.ComputerRoom.RoomRecord.DataTableToList<Model.ComputerRoom.RoomRecord>(data);
        }

        /// <summary>
        /// Lists room records for applications, starting from the application table and
        /// left-joining their records, optionally narrowed to one ApplicationNewID.
        /// </summary>
        public List<Model.ComputerRoom.RoomRecord> ApplicationListAt(string customerToken, Guid? applicationNewID, Guid? roomID, string dateFormat, int? deleteSign, int? status, string period, PageInfo pageInfo)
        {
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> sqllist = new List<SqlParameter>();
            // With no record-side filter, an application that has no matching record still yields
            // one row whose RoomRecords columns are all NULL, and that row is passed on to
            // DataTableToList. Any of the roomRecords filters below removes such rows, since NULL
            // never equals a parameter.
            sb.Append(@" select RoomRecords.* from [tdTraMS_Computer_Application] as Applications " +
                @" left join[tdTraMS_Computer_RoomRecord] as RoomRecords on Applications.ApplicationID = RoomRecords.ApplicationID and Applications.DeleteSign=0 where 1 = 1 ");
            // Guid.Empty counts as no filter for both ID arguments, as in RoomRecordListAt.
            if (applicationNewID.HasValue && applicationNewID != Guid.Empty)
            {
                sb.Append(" AND Applications.ApplicationNewID = @applicationNewID ");
                SqlParameter sqlpara = new SqlParameter("@applicationNewID", SqlDbType.UniqueIdentifier, 16) { SqlValue = applicationNewID.Value };
                sqllist.Add(sqlpara);
            }
            if (roomID.HasValue && roomID != Guid.Empty)
            {
                sb.Append(" AND roomRecords.RoomID = @roomID ");
                SqlParameter sqlpara = new SqlParameter("@roomID", SqlDbType.UniqueIdentifier, 16) { SqlValue = roomID.Value };
                sqllist.Add(sqlpara);
            }
            if (!string.IsNullOrEmpty(dateFormat))
            {
                sb.Append(" AND roomRecords.DateFormat = @dateFormat ");
                SqlParameter sqlpara = new SqlParameter("@dateFormat", SqlDbType.VarChar, 16) { SqlValue = dateFormat };
                sqllist.Add(sqlpara);
            }
            if (deleteSign.HasValue)
            {
                sb.Append(" AND roomRecords.DeleteSign = @deleteSign ");
                SqlParameter sqlpara = new SqlParameter("@deleteSign", SqlDbType.Int, 4) { SqlValue = deleteSign.Value };
                sqllist.Add(sqlpara);
            }
            if (status.HasValue)
            {
                sb.Append(" AND roomRecords.Status = @status ");
                SqlParameter sqlpara = new SqlParameter("@status", SqlDbType.Int, 4) { SqlValue = status.Value };
                sqllist.Add(sqlpara);
            }
            // Unlike Search, period is compared with equality and skipped when empty, so % or _ in
            // it match only those characters.
            if (!string.IsNullOrEmpty(period))
            {
                sb.Append(" AND roomRecords.Period = @period ");
                SqlParameter sqlpara = new SqlParameter("@period", SqlDbType.NVarChar, 32) { SqlValue = period };
                sqllist.Add(sqlpara);
            }
            // The collected parameters go unchanged to both paging and execution, matching the
            // clauses appended above.
            SqlParameter[] sqlparams = sqllist.ToArray();
            string pagedSql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sb, sqlparams, pageInfo);
            DataTable data = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(pagedSql, sqlparams, CommandType.Text);
            return Model.ComputerRoom.RoomRecord.DataTableToList<Model.ComputerRoom.RoomRecord>(data);
        }

        /// <summary>
        /// 插入语句
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_Computer_RoomRecord]([RoomRecordID],[ApplicationID],[RoomID],[StartTime],[StopTime],[DateFormat],[MaxCount],[NowCount],[CurTerm],[UseClass],[PurposeType],[Remark],[Status],[DeleteSign],[Creator],[CreateTime],[UpdateUser],[UpdateTime],[Period]) values (@RoomRecordID,@ApplicationID,@RoomID,@StartTime,@StopTime,@DateFormat,@MaxCount,@NowCount,@CurTerm,@UseClass,@PurposeType,@Remark,@Status,@DeleteSign,@Creator,@CreateTime,@UpdateUser,@UpdateTime,@Period)";

        /// <summary>
        /// 修改语句
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Computer_RoomRecord] set [ApplicationID]=@ApplicationID,[RoomID]=@RoomID,[StartTime]=@StartTime,[StopTime]=@StopTime,[DateFormat]=@DateFormat,[MaxCount]=@MaxCount,[NowCount]=@NowCount,[CurTerm]=@CurTerm,[UseClass]=@UseClass,[PurposeType]=@PurposeType,[Remark]=@Remark,[DeleteSign]=@DeleteSign,[Creator]=@Creator,[CreateTime]=@CreateTime,[UpdateUser]=@UpdateUser,[UpdateTime]=@UpdateTime,[Status]=@Status,[Period]=@Period  WHERE [RoomRecordID]=@RoomRecordID";
    }
}
