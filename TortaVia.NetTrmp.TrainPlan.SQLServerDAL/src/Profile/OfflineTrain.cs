/*
 * Reads and writes rows of tdTraMS_OfflineTrain in the database that DBConnection picks for each
 * customerToken. Add and Update run fixed statements with the sixteen parameters that GetModelPara
 * builds from one model, so both statements and that builder must stay in step name for name.
 * Delete removes a row by ID. Search and GetList build the same filtered SELECT, where each
 * IsSearch flag switches a column filter on and its value chooses between a match and an "is null"
 * test. Both pass the query through SqlHelper_Extend.DoPageInfo before running it; Search maps the
 * rows to model objects, while GetList returns the DataTable itself.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using TortaVia.Utility.DataBase;
using System.Data.SqlClient;
using System.Data;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.SQLServerDAL;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Profile
{
    /// <summary>
    /// 离线考试学习任务表
    /// </summary>
    public class OfflineTrain : TortaVia.NetTrmp.TrainPlan.IDAL.Profile.IOfflineTrain
    {
        /// <summary>
        /// Holds no state. Each call gets its helper from DBConnection by customerToken, so one
        /// instance can serve any number of customers.
        /// </summary>
        public OfflineTrain()
        { }

        public static readonly string insertsql = "insert into [tdTraMS_OfflineTrain](" +
   "[ID],[Username],[OfflineTrainName],[CountTerm],[ClassHour],[StartTime],[StopTime],[UpdateTime],[DelSign],[AddTime],[Updater],[EditFormId],[ViewFormId],[ExtendData],[Creator],[FinishGrade])" +
"values ( " +
   "@ID, " + //主键ID,ID
   "@Username, " + //用户名,Username
   "@OfflineTrainName, " + //离线学习/考试名称,OfflineTrainName
   "@CountTerm, " + //考试次数,CountTerm
   "@ClassHour, " + //学时,ClassHour
   "@StartTime, " + //开始时间,StartTime
   "@StopTime, " + //结束时间,StopTime
   "@UpdateTime, " + //更新时间,UpdateTime
   "@DelSign, " + //删除标记,DelSign
   "@AddTime, " + //添加时间,AddTime
   "@Updater, " + //更新人,Updater
   "@EditFormId, " + //编辑界面,EditFormId
   "@ViewFormId, " + //查看界面,ViewFormId
   "@ExtendData, " + //扩展数据,ExtendData
   "@Creator, " + //创建者,Creator
   "@FinishGrade)";//完成分数,FinishGrade  
        /// <summary>
        /// Every column except ID is overwritten. A model loaded only in part, or built from
        /// scratch, will set its unset fields to NULL, including AddTime and Creator.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_OfflineTrain] set " +
   "[Username]=@Username, " + //用户名
   "[OfflineTrainName]=@OfflineTrainName, " + //离线学习/考试名称
   "[CountTerm]=@CountTerm, " + //考试次数
   "[ClassHour]=@ClassHour, " + //学时
   "[StartTime]=@StartTime, " + //开始时间
   "[StopTime]=@StopTime, " + //结束时间
   "[UpdateTime]=@UpdateTime, " + //更新时间
   "[DelSign]=@DelSign, " + //删除标记
   "[AddTime]=@AddTime, " + //添加时间
   "[Updater]=@Updater, " + //更新人
   "[EditFormId]=@EditFormId, " + //编辑界面
   "[ViewFormId]=@ViewFormId, " + //查看界面
   "[ExtendData]=@ExtendData, " + //扩展数据
   "[Creator]=@Creator, " + //创建者
   "[FinishGrade]=@FinishGrade "+ //完成分数
  "where [ID]=@ID ";

        /// <summary>
        /// Builds the sixteen parameters shared by insertsql and updatesql. The array index of each
        /// parameter is fixed: the assignments below write by position, so adding, removing or
        /// reordering an entry shifts every later index.
        /// </summary>
        public static SqlParameter[] GetModelPara(Model.Profile.OfflineTrain model)
        {
            // Size limits the data sent for variable-length types. A Username longer than 32
            // characters, or an OfflineTrainName longer than 128, is cut to that length by
            // SqlClient. Size -1 on the Xml parameter sets no limit.
            SqlParameter[] parameters = {
					new SqlParameter("@ID", SqlDbType.UniqueIdentifier,16),//主键ID
					new SqlParameter("@Username", SqlDbType.VarChar,32),//用户名
					new SqlParameter("@OfflineTrainName", SqlDbType.VarChar,128),//离线学习/考试名称
					new SqlParameter("@CountTerm", SqlDbType.Int,4),//考试次数
					new SqlParameter("@ClassHour", SqlDbType.Decimal),//学时
					new SqlParameter("@StartTime", SqlDbType.DateTime),//开始时间
					new SqlParameter("@StopTime", SqlDbType.DateTime),//结束时间
					new SqlParameter("@UpdateTime", SqlDbType.DateTime),//更新时间
					new SqlParameter("@DelSign", SqlDbType.Int,4),//删除标记
					new SqlParameter("@AddTime", SqlDbType.DateTime),//添加时间
					new SqlParameter("@Updater", SqlDbType.VarChar,32),//更新人
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16),//编辑界面
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16),//查看界面
					new SqlParameter("@ExtendData", SqlDbType.Xml,-1),//扩展数据
					new SqlParameter("@Creator", SqlDbType.VarChar,32),//创建者
					new SqlParameter("@FinishGrade", SqlDbType.Float)};//完成分数

            // ID is always sent. Add writes the caller's value, because the insert supplies [ID]
            // and nothing here generates one.
            parameters[0].Value = model.ID;
            // Text fields that are null, empty or whitespace-only are stored as NULL, never as an
            // empty string. The Search "is null" branches depend on this, because a blank search
            // value is treated as NULL.
            if (string.IsNullOrWhiteSpace(model.Username))
            {
                parameters[1].Value = DBNull.Value;
            }
            else
            {
                // A non-blank value is stored untrimmed, so " abc " keeps its spaces, and a later
                // LIKE search without wildcards must include them.
                parameters[1].Value = model.Username;
            }
            if (string.IsNullOrWhiteSpace(model.OfflineTrainName))
            {
                parameters[2].Value = DBNull.Value;
            }
            else
            {
                // OfflineTrainName follows the same blank-to-NULL rule as Username, and accepts up
                // to 128 characters.
                parameters[2].Value = model.OfflineTrainName;
            }
            // Nullable value fields map to NULL when they have no value. A DateTime earlier than
            // the SQL datetime range, such as DateTime.MinValue, is rejected when the command
            // runs.
            if (model.CountTerm == null)
            {
                // A CountTerm of 0 is a value, not null, so it is stored as 0; only a missing
                // value becomes NULL.
                parameters[3].Value = DBNull.Value;
            }
            else
            {
                parameters[3].Value = model.CountTerm;
            }
            if (model.ClassHour == null)
            {
                parameters[4].Value = DBNull.Value;
            }
            else
            {
                parameters[4].Value = model.ClassHour;
            }
            if (model.StartTime == null)
            {
                parameters[5].Value = DBNull.Value;
            }
            else
            {
                // StartTime and StopTime are written independently; nothing here checks that
                // StopTime falls after StartTime.
                parameters[5].Value = model.StartTime;
            }
            if (model.StopTime == null)
            {
                parameters[6].Value = DBNull.Value;
            }
            else
            {
                parameters[6].Value = model.StopTime;
            }
            if (model.UpdateTime == null)
            {
                // No timestamp is generated here, so the stored UpdateTime is whatever the model
                // carries, or NULL.
                parameters[7].Value = DBNull.Value;
            }
            else
            {
                parameters[7].Value = model.UpdateTime;
            }
            if (model.DelSign == null)
            {
                parameters[8].Value = DBNull.Value;
            }
            else
            {
                // DelSign is written like any other column. Delete below removes rows outright and
                // never sets it.
                parameters[8].Value = model.DelSign;
            }
            if (model.AddTime == null)
            {
                parameters[9].Value = DBNull.Value;
            }
            else
            {
                parameters[9].Value = model.AddTime;
            }
            if (string.IsNullOrWhiteSpace(model.Updater))
            {
                parameters[10].Value = DBNull.Value;
            }
            else
            {
                // Updater follows the same blank-to-NULL rule as the other text columns, limited
                // to 32 characters.
                parameters[10].Value = model.Updater;
            }
            // EditFormId and ViewFormId are assigned as they are; a null ExtendData is stored as
            // NULL.
            parameters[11].Value = model.EditFormId;
            parameters[12].Value = model.ViewFormId;
            // The (object) cast gives both operands of ?? the common type object, so DBNull.Value
            // can be the fallback.
            parameters[13].Value = (object)model.ExtendData ?? DBNull.Value;
            if (string.IsNullOrWhiteSpace(model.Creator))
            {
                parameters[14].Value = DBNull.Value;
            }
            else
            {
                // Creator uses the blank-to-NULL rule too; on Update this column is overwritten
                // like all the others.
                parameters[14].Value = model.Creator;
            }
            if (model.FinishGrade == null)
            {
                parameters[15].Value = DBNull.Value;
            }
            else
            {
                // FinishGrade goes out as SqlDbType.Float, the 8-byte SQL float.
                parameters[15].Value = model.FinishGrade;
            }

            // A new array is built on every call, so each command gets its own parameter objects.
            return parameters;
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, Model.Profile.OfflineTrain model)
        {
            // The parameters come from the same builder that Update uses, so an insert follows the
            // same NULL rules.
            SqlParameter[] parameters = OfflineTrain.GetModelPara(model);
            // Returns true when at least one row is reported inserted. No exception is caught
            // here, so a failing insert reaches the caller as an exception rather than as false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, Model.Profile.OfflineTrain model)
        {
            // The same parameter set serves both insert and update, so updatesql must use every
            // name GetModelPara defines.
            SqlParameter[] parameters = OfflineTrain.GetModelPara(model);

            // Returns false when no row has the model's ID, and no row is created in that case.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, parameters, CommandType.Text) > 0;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(string customerToken, Guid ID)
        {
            StringBuilder strSql = new StringBuilder();
            // Removes the row itself; DelSign is not used as a soft-delete marker here.
            strSql.Append("delete from [tdTraMS_OfflineTrain] ");
            strSql.Append(" where  [ID]=@ID ");
            List<SqlParameter> parameters = new List<SqlParameter>();
            // The parameter is added first, and its value is then set through the last index,
            // which is the entry just added.
            parameters.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            parameters[parameters.Count - 1].Value = ID;

            // Returns false when no row has this ID.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), parameters.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// 查询数据
        /// </summary>
        public T[] Search<T>(string customerToken, Guid? ID, bool IsSearchUsername, string Username, bool IsSearchOfflineTrainName, string OfflineTrainName, bool IsSearchCountTerm, int? CountTerm, bool IsSearchClassHour, decimal? ClassHour, bool IsSearchStartTime, DateTime? StartTime, bool IsSearchStopTime, DateTime? StopTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchDelSign, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, bool IsSearchCreator, string Creator, bool IsSearchFinishGrade, float? FinishGrade, PageInfo pageInfo)
            where T : Model.Profile.OfflineTrain, new()
        {
            // The SQL text and the parameter list grow together: every @name appended to strSql
            // has exactly one matching entry in parameters.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            strSql.Append("select ");
            // The SELECT names the same sixteen columns, in the same order, as insertsql.
            strSql.Append("[ID],[Username],[OfflineTrainName],[CountTerm],[ClassHour],[StartTime],[StopTime],[UpdateTime],[DelSign],[AddTime],[Updater],[EditFormId],[ViewFormId],[ExtendData],[Creator],[FinishGrade] ");
            // The "where 1=1" lets each filter below begin with " AND " whatever filters come
            // before it.
            strSql.Append("FROM tdTraMS_OfflineTrain where 1=1 ");
            // ID needs no IsSearch flag: a null ID means no ID filter, and there is no way to
            // search for a null ID.
            if (ID != null)
            {
                // ID is always an exact match, and it combines with every other filter by AND.
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter parameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = ID;
                parameters.Add(parameter);
            }
            // With a flag off, its column is left out of the query whatever value is passed, so
            // Username is ignored unless IsSearchUsername is true.
            if (IsSearchUsername)
            {
                // A null, empty or whitespace-only Username searches for rows where the column is
                // NULL. Rows holding an empty string are never matched this way, which fits how
                // GetModelPara stores blank text as NULL.
                if (string.IsNullOrWhiteSpace(Username))
                {
                    strSql.Append(" AND [Username] is null ");
                }
                else
                {
                    // LIKE gets no wildcards added here, so "abc" matches only "abc". The caller
                    // must pass "%abc%" to get a partial match. A "%" or "_" in the value also
                    // acts as a wildcard.
                    strSql.Append(" AND [Username] like @Username ");
                    // Size 32 also caps the search pattern, so a pattern longer than 32 characters
                    // is cut before the comparison.
                    SqlParameter parameter = new SqlParameter("@Username", SqlDbType.VarChar, 32);
                    parameter.Value = Username;
                    parameters.Add(parameter);
                }
            }
            // Follows the Username rules: a blank value searches for NULL, otherwise LIKE uses the
            // caller's pattern, capped at 128 characters.
            if (IsSearchOfflineTrainName)
            {
                if (string.IsNullOrWhiteSpace(OfflineTrainName))
                {
                    strSql.Append(" AND [OfflineTrainName] is null ");
                }
                else
                {
                    strSql.Append(" AND [OfflineTrainName] like @OfflineTrainName ");
                    SqlParameter parameter = new SqlParameter("@OfflineTrainName", SqlDbType.VarChar, 128);
                    parameter.Value = OfflineTrainName;
                    parameters.Add(parameter);
                }
            }
            if (IsSearchCountTerm)
            {
                // For the non-text filters, the flag turns the filter on, and the value then picks
                // between an equality test and "is null". Turning the flag on with a null value
                // therefore narrows the result to NULL rows. It does not leave the column
                // unfiltered.
                if (CountTerm != null)
                {
                    strSql.Append(" AND [CountTerm] = @CountTerm ");
                    SqlParameter parameter = new SqlParameter("@CountTerm", SqlDbType.Int, 4);
                    parameter.Value = CountTerm;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [CountTerm] is null ");
                }
            }
            // Decimal equality is numeric, so 1.5 matches a stored 1.50.
            if (IsSearchClassHour)
            {
                if (ClassHour != null)
                {
                    strSql.Append(" AND [ClassHour] = @ClassHour ");
                    SqlParameter parameter = new SqlParameter("@ClassHour", SqlDbType.Decimal);
                    parameter.Value = ClassHour;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [ClassHour] is null ");
                }
            }
            if (IsSearchStartTime)
            {
                if (StartTime != null)
                {
                    // DateTime filters compare the exact stored instant, to SQL datetime
                    // precision. A date with no time part matches only values stored at midnight.
                    strSql.Append(" AND [StartTime] = @StartTime ");
                    SqlParameter parameter = new SqlParameter("@StartTime", SqlDbType.DateTime);
                    parameter.Value = StartTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [StartTime] is null ");
                }
            }
            // StopTime uses the same exact-instant rule as StartTime, so this filter cannot select
            // rows that fall inside a range.
            if (IsSearchStopTime)
            {
                if (StopTime != null)
                {
                    strSql.Append(" AND [StopTime] = @StopTime ");
                    SqlParameter parameter = new SqlParameter("@StopTime", SqlDbType.DateTime);
                    parameter.Value = StopTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [StopTime] is null ");
                }
            }
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null)
                {
                    // UpdateTime is matched exactly as well, so finding rows changed on a given
                    // day needs a different query.
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    parameter.Value = UpdateTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            // For example, IsSearchDelSign true with DelSign 0 adds "[DelSign] = @DelSign" with 0.
            // With the flag false, rows of every DelSign value are returned.
            if (IsSearchDelSign)
            {
                if (DelSign != null)
                {
                    strSql.Append(" AND [DelSign] = @DelSign ");
                    SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                    parameter.Value = DelSign;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [DelSign] is null ");
                }
            }
            if (IsSearchAddTime)
            {
                if (AddTime != null)
                {
                    // With the flag on and a null AddTime, this finds rows saved without an
                    // AddTime, since GetModelPara writes NULL for a missing one.
                    strSql.Append(" AND [AddTime] = @AddTime ");
                    SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime);
                    parameter.Value = AddTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [AddTime] is null ");
                }
            }
            // Updater, like Username, treats a blank value as a search for NULL.
            if (IsSearchUpdater)
            {
                if (string.IsNullOrWhiteSpace(Updater))
                {
                    strSql.Append(" AND [Updater] is null ");
                }
                else
                {
                    strSql.Append(" AND [Updater] like @Updater ");
                    SqlParameter parameter = new SqlParameter("@Updater", SqlDbType.VarChar, 32);
                    parameter.Value = Updater;
                    parameters.Add(parameter);
                }
            }
            // With the flag on, a null EditFormId returns only rows whose EditFormId is NULL.
            if (IsSearchEditFormId)
            {
                if (EditFormId != null)
                {
                    strSql.Append(" AND [EditFormId] = @EditFormId ");
                    SqlParameter parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                    parameter.Value = EditFormId;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [EditFormId] is null ");
                }
            }
            if (IsSearchViewFormId)
            {
                if (ViewFormId != null)
                {
                    // ViewFormId follows the same rule as EditFormId: a value matches exactly, and
                    // a null matches NULL.
                    strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                    SqlParameter parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                    parameter.Value = ViewFormId;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [ViewFormId] is null ");
                }
            }
            // Unlike the other filters, ExtendData has no "is null" branch: the value is always
            // sent as it is.
            if (IsSearchExtendData)
            {
                // SQL Server cannot compare xml values with =, so both sides are cast to
                // NVARCHAR(MAX) and matched as text. Two documents match only when those text
                // forms are identical.
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter parameter = new SqlParameter("@ExtendData", SqlDbType.Xml, -1);
                parameter.Value = ExtendData;
                parameters.Add(parameter);
            }
            if (IsSearchCreator)
            {
                if (string.IsNullOrWhiteSpace(Creator))
                {
                    strSql.Append(" AND [Creator] is null ");
                }
                else
                {
                    // Creator is matched with LIKE, so a Creator of "a%" finds every creator
                    // starting with "a".
                    strSql.Append(" AND [Creator] like @Creator ");
                    SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                    parameter.Value = Creator;
                    parameters.Add(parameter);
                }
            }
            // The equality is exact on the floating value, so only a FinishGrade equal to the
            // stored number matches.
            if (IsSearchFinishGrade)
            {
                if (FinishGrade != null)
                {
                    strSql.Append(" AND [FinishGrade] = @FinishGrade ");
                    SqlParameter parameter = new SqlParameter("@FinishGrade", SqlDbType.Float);
                    parameter.Value = FinishGrade;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [FinishGrade] is null ");
                }
            }

            // The same parameter array is sent with the paged SQL, so the text DoPageInfo returns
            // must keep every @name added above.
            SqlParameter[] parametersSearchSArr = parameters.ToArray();
            // DoPageInfo receives the builder and the helper for this customerToken. Every filter
            // must be appended before this call.
            string strSqlPageInfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parametersSearchSArr, pageInfo);
            // A helper is fetched again for the same customerToken, and it runs the paged text
            // with the same parameter array.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlPageInfo, parametersSearchSArr, CommandType.Text);
            // An empty result gives an empty DataTable, which goes to DataTableToArray like any
            // other result.
            return Model.Profile.OfflineTrain.DataTableToArray<T>(dt);
        }
        /// <summary>
        /// 查询标准方法
        /// </summary>
        public DataTable GetList(string customerToken, Guid? ID, bool IsSearchUsername, string Username, bool IsSearchOfflineTrainName, string OfflineTrainName, bool IsSearchCountTerm, int? CountTerm, bool IsSearchClassHour, decimal? ClassHour, bool IsSearchStartTime, DateTime? StartTime, bool IsSearchStopTime, DateTime? StopTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchDelSign, int? DelSign, bool IsSearchAddTime, DateTime? AddTime, bool IsSearchUpdater, string Updater, bool IsSearchEditFormId, Guid? EditFormId, bool IsSearchViewFormId, Guid? ViewFormId, bool IsSearchExtendData, string ExtendData, bool IsSearchCreator, string Creator, bool IsSearchFinishGrade, float? FinishGrade, PageInfo pageInfo)
        {
            // Builds the same SELECT, filters and parameters as Search, line for line. A change to
            // a filter in one method must be repeated in the other, or the two return different
            // rows for the same arguments.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> parameters = new List<SqlParameter>();
            strSql.Append("select ");
            strSql.Append("[ID],[Username],[OfflineTrainName],[CountTerm],[ClassHour],[StartTime],[StopTime],[UpdateTime],[DelSign],[AddTime],[Updater],[EditFormId],[ViewFormId],[ExtendData],[Creator],[FinishGrade] ");
            // "where 1=1" lets every filter below start with AND. With no ID and no flags set,
            // every row passes the filters.
            strSql.Append("FROM tdTraMS_OfflineTrain where 1=1 ");
            if (ID != null)
            {
                strSql.Append(" AND [ID] = @ID ");
                SqlParameter parameter = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                parameter.Value = ID;
                parameters.Add(parameter);
            }
            // As in Search, the flag decides whether Username is filtered at all; a blank value
            // then matches NULL, and any other value is used as a LIKE pattern.
            if (IsSearchUsername)
            {
                if (string.IsNullOrWhiteSpace(Username))
                {
                    strSql.Append(" AND [Username] is null ");
                }
                else
                {
                    strSql.Append(" AND [Username] like @Username ");
                    SqlParameter parameter = new SqlParameter("@Username", SqlDbType.VarChar, 32);
                    parameter.Value = Username;
                    parameters.Add(parameter);
                }
            }
            if (IsSearchOfflineTrainName)
            {
                if (string.IsNullOrWhiteSpace(OfflineTrainName))
                {
                    strSql.Append(" AND [OfflineTrainName] is null ");
                }
                else
                {
                    strSql.Append(" AND [OfflineTrainName] like @OfflineTrainName ");
                    SqlParameter parameter = new SqlParameter("@OfflineTrainName", SqlDbType.VarChar, 128);
                    parameter.Value = OfflineTrainName;
                    parameters.Add(parameter);
                }
            }
            // A true flag with a null CountTerm narrows the result to NULL rows. To leave
            // CountTerm unfiltered, the flag must be false.
            if (IsSearchCountTerm)
            {
                if (CountTerm != null)
                {
                    strSql.Append(" AND [CountTerm] = @CountTerm ");
                    SqlParameter parameter = new SqlParameter("@CountTerm", SqlDbType.Int, 4);
                    parameter.Value = CountTerm;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [CountTerm] is null ");
                }
            }
            if (IsSearchClassHour)
            {
                if (ClassHour != null)
                {
                    strSql.Append(" AND [ClassHour] = @ClassHour ");
                    SqlParameter parameter = new SqlParameter("@ClassHour", SqlDbType.Decimal);
                    parameter.Value = ClassHour;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [ClassHour] is null ");
                }
            }
            // A StartTime that carries a time of day matches only rows stored with that same time.
            if (IsSearchStartTime)
            {
                if (StartTime != null)
                {
                    strSql.Append(" AND [StartTime] = @StartTime ");
                    SqlParameter parameter = new SqlParameter("@StartTime", SqlDbType.DateTime);
                    parameter.Value = StartTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [StartTime] is null ");
                }
            }
            // StopTime is matched on the exact instant, the same as StartTime.
            if (IsSearchStopTime)
            {
                if (StopTime != null)
                {
                    strSql.Append(" AND [StopTime] = @StopTime ");
                    SqlParameter parameter = new SqlParameter("@StopTime", SqlDbType.DateTime);
                    parameter.Value = StopTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [StopTime] is null ");
                }
            }
            if (IsSearchUpdateTime)
            {
                if (UpdateTime != null)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter parameter = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    parameter.Value = UpdateTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }
            // DelSign is filtered only when its flag is set; otherwise rows of every DelSign value
            // come back.
            if (IsSearchDelSign)
            {
                if (DelSign != null)
                {
                    strSql.Append(" AND [DelSign] = @DelSign ");
                    SqlParameter parameter = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                    parameter.Value = DelSign;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [DelSign] is null ");
                }
            }
            if (IsSearchAddTime)
            {
                if (AddTime != null)
                {
                    strSql.Append(" AND [AddTime] = @AddTime ");
                    SqlParameter parameter = new SqlParameter("@AddTime", SqlDbType.DateTime);
                    parameter.Value = AddTime;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [AddTime] is null ");
                }
            }
            // Updater treats a blank value as a search for NULL, like the other text columns.
            if (IsSearchUpdater)
            {
                if (string.IsNullOrWhiteSpace(Updater))
                {
                    strSql.Append(" AND [Updater] is null ");
                }
                else
                {
                    strSql.Append(" AND [Updater] like @Updater ");
                    SqlParameter parameter = new SqlParameter("@Updater", SqlDbType.VarChar, 32);
                    parameter.Value = Updater;
                    parameters.Add(parameter);
                }
            }
            if (IsSearchEditFormId)
            {
                if (EditFormId != null)
                {
                    strSql.Append(" AND [EditFormId] = @EditFormId ");
                    SqlParameter parameter = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                    parameter.Value = EditFormId;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [EditFormId] is null ");
                }
            }
            if (IsSearchViewFormId)
            {
                if (ViewFormId != null)
                {
                    strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                    SqlParameter parameter = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                    parameter.Value = ViewFormId;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [ViewFormId] is null ");
                }
            }
            // There is no blank check here: with the flag on, a null ExtendData is sent as it is,
            // while the text filters above switch to "is null".
            if (IsSearchExtendData)
            {
                strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                SqlParameter parameter = new SqlParameter("@ExtendData", SqlDbType.Xml, -1);
                parameter.Value = ExtendData;
                parameters.Add(parameter);
            }
            // Creator is matched with LIKE and the caller's own wildcards, capped at 32
            // characters.
            if (IsSearchCreator)
            {
                if (string.IsNullOrWhiteSpace(Creator))
                {
                    strSql.Append(" AND [Creator] is null ");
                }
                else
                {
                    strSql.Append(" AND [Creator] like @Creator ");
                    SqlParameter parameter = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                    parameter.Value = Creator;
                    parameters.Add(parameter);
                }
            }
            // FinishGrade matches only an exactly equal stored number when a value is given, and
            // NULL rows when it is null.
            if (IsSearchFinishGrade)
            {
                if (FinishGrade != null)
                {
                    strSql.Append(" AND [FinishGrade] = @FinishGrade ");
                    SqlParameter parameter = new SqlParameter("@FinishGrade", SqlDbType.Float);
                    parameter.Value = FinishGrade;
                    parameters.Add(parameter);
                }
                else
                {
                    strSql.Append(" AND [FinishGrade] is null ");
                }
            }
            // The array is built once, so DoPageInfo and ExecuteDataTable both see the same
            // parameter objects.
            SqlParameter[] parametersSearchSArr = parameters.ToArray();
            // strSql is complete at this point; DoPageInfo receives it with pageInfo and returns
            // the text that is run.
            string strSqlPageInfo = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, parametersSearchSArr, pageInfo);
            // The DataTable is returned as it is, without mapping rows to the model as Search
            // does.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSqlPageInfo, parametersSearchSArr, CommandType.Text);
        }
    }
}
