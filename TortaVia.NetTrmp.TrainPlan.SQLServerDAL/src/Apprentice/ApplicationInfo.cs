/*
 * Reads and writes apprenticeship application rows through a per-customer SQL helper chosen by
 * customerToken. It also builds joined, filtered lists and per-company counts from them. Insert
 * and update share one parameter builder whose names fit both statements. That SQL text and
 * builder are reused with Master, Apprentice and PlanInfo to write a whole relationship in one
 * multi-statement call. The list queries start from WHERE 1=1 and append an AND condition with its
 * parameter for each filter, then pass the text and the same parameter array to DoPageInfo and
 * then ExecuteDataTable. GetCompanyList runs the joined list over undeleted applications and
 * tallies its rows by the master's company.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice
{
    /// <summary>
    /// Data access for apprenticeship applications (导师带徒申请), keyed by ApplicationID, with the joined lists the BLL exports read.
    /// </summary>
    public class ApplicationInfo : IApplicationInfo
    {
        /// <summary>
        /// The column list and the values list must line up one to one. The values come from
        /// GetModelPara, so a new column needs an entry here, there and in updatesql.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_TrainApperntice_ApplicationInfo]([ApplicationID],[RelationType],[TimeStart],[TimeEnd],[Purpose],[Periods],[AuditState],[Remark],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@ApplicationID,@RelationType,@TimeStart,@TimeEnd,@Purpose,@Periods,@AuditState,@Remark,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// Every column except the key is written, Creator and AddTime included, so the model
        /// passed to Update must carry the stored values of any field the caller does not mean to
        /// change.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_TrainApperntice_ApplicationInfo] set [RelationType]=@RelationType,[TimeStart]=@TimeStart,[TimeEnd]=@TimeEnd,[Purpose]=@Purpose,[Periods]=@Periods,[AuditState]=@AuditState,[Remark]=@Remark,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [ApplicationID]=@ApplicationID";

        /// <summary>
        /// Shared by insert and update: every name here appears in both statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo model)
        {
            // Fields that may be empty are boxed and fall back to DBNull.Value, because a boxed
            // empty nullable is null and SqlValue needs DBNull to send SQL NULL. ApplicationID,
            // RelationType, the two times, AddTime and DelSign have no fallback and go in as the
            // model holds them.
            SqlParameter[] list = new SqlParameter[]{
                new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.ApplicationID},
                new SqlParameter("@RelationType", System.Data.SqlDbType.Int){SqlValue = model.RelationType},
                new SqlParameter("@TimeStart", System.Data.SqlDbType.DateTime){SqlValue = model.TimeStart},
                new SqlParameter("@TimeEnd", System.Data.SqlDbType.DateTime){SqlValue = model.TimeEnd},
                new SqlParameter("@Purpose", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Purpose ?? DBNull.Value},
                new SqlParameter("@Periods", System.Data.SqlDbType.Int){SqlValue = (object)model.Periods ?? DBNull.Value},
                new SqlParameter("@AuditState", System.Data.SqlDbType.Int){SqlValue = (object)model.AuditState ?? DBNull.Value},
                new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.Remark ?? DBNull.Value},
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
                new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign}
            };
            return list;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo model)
        {
            // Returns true when at least one row was inserted. Anything the helper throws is not
            // caught here and passes to the caller.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo model)
        {
            // Matches on ApplicationID only, so an unknown id affects no rows and returns false;
            // it never inserts.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid ApplicationID)
        {
            // Removes the row outright instead of setting DelSign, and returns false when no row
            // has that id.
            string sql = "DELETE FROM [tdTraMS_TrainApperntice_ApplicationInfo] WHERE [ApplicationID]=@ApplicationID ";
            SqlParameter[] parameter = new SqlParameter[]
            {
                new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ApplicationID}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索（字符串条件用 like，通配符由调用方给出；null 表示不过滤）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ApplicationID, int? RelationType, int? YearInfo, string CompanyID, DateTime? TimeStart, DateTime? TimeEnd, string Purpose, int? Periods, int? AuditState, string Remark, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo, new()
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // WHERE 1=1 lets every optional filter below begin with AND, whether or not an earlier
            // one was added.
            sql.Append("SELECT * FROM [tdTraMS_TrainApperntice_ApplicationInfo] WHERE 1=1 ");
            if (ApplicationID.HasValue) { sql.Append(" AND [ApplicationID] = @ApplicationID "); pars.Add(new SqlParameter("@ApplicationID", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ApplicationID.Value}); }
            if (RelationType.HasValue) { sql.Append(" AND [RelationType] = @RelationType "); pars.Add(new SqlParameter("@RelationType", System.Data.SqlDbType.Int){SqlValue = RelationType.Value}); }
            if (YearInfo.HasValue) { sql.Append(" AND [YearInfo] = @YearInfo "); pars.Add(new SqlParameter("@YearInfo", System.Data.SqlDbType.Int){SqlValue = YearInfo.Value}); }
            // String filters use like with the value unchanged, so the caller adds any %. Null
            // skips the filter, while an empty string still adds a clause and then matches only
            // empty values.
            if (CompanyID != null) { sql.Append(" AND [CompanyID] like @CompanyID "); pars.Add(new SqlParameter("@CompanyID", System.Data.SqlDbType.VarChar){SqlValue = CompanyID}); }
            if (TimeStart.HasValue) { sql.Append(" AND [TimeStart] = @TimeStart "); pars.Add(new SqlParameter("@TimeStart", System.Data.SqlDbType.DateTime){SqlValue = TimeStart.Value}); }
            if (TimeEnd.HasValue) { sql.Append(" AND [TimeEnd] = @TimeEnd "); pars.Add(new SqlParameter("@TimeEnd", System.Data.SqlDbType.DateTime){SqlValue = TimeEnd.Value}); }
            if (Purpose != null) { sql.Append(" AND [Purpose] like @Purpose "); pars.Add(new SqlParameter("@Purpose", System.Data.SqlDbType.NVarChar){SqlValue = Purpose}); }
            if (Periods.HasValue) { sql.Append(" AND [Periods] = @Periods "); pars.Add(new SqlParameter("@Periods", System.Data.SqlDbType.Int){SqlValue = Periods.Value}); }
            if (AuditState.HasValue) { sql.Append(" AND [AuditState] = @AuditState "); pars.Add(new SqlParameter("@AuditState", System.Data.SqlDbType.Int){SqlValue = AuditState.Value}); }
            if (Remark != null) { sql.Append(" AND [Remark] like @Remark "); pars.Add(new SqlParameter("@Remark", System.Data.SqlDbType.NVarChar){SqlValue = Remark}); }
            if (Creator != null) { sql.Append(" AND [Creator] like @Creator "); pars.Add(new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = Creator}); }
            if (AddTime.HasValue) { sql.Append(" AND [AddTime] = @AddTime "); pars.Add(new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value}); }
            if (UpdateTime.HasValue) { sql.Append(" AND [UpdateTime] = @UpdateTime "); pars.Add(new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = UpdateTime.Value}); }
            if (UpdatePerson != null) { sql.Append(" AND [UpdatePerson] like @UpdatePerson "); pars.Add(new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = UpdatePerson}); }
            if (DelSign.HasValue) { sql.Append(" AND [DelSign] = @DelSign "); pars.Add(new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = DelSign.Value}); }

            SqlParameter[] parameters = pars.ToArray();
            // The same parameter array goes to DoPageInfo and then to ExecuteDataTable, so the SQL
            // that DoPageInfo returns runs with only the names added here.
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo.DataTableToList<T>(dt);
        }

        /// <summary>
        /// 有效申请：开始时间小于 End 且结束时间大于 Begin（未删除）
        /// </summary>
        public DataTable GetValidPlanByDate(string customerToken, DateTime Begin, DateTime End)
        {
            // Keeps undeleted applications whose span overlaps Begin..End. Both tests are strict,
            // so an application ending exactly at Begin or starting exactly at End is left out.
            // With Begin on the 10th and End on the 20th, a 5th–10th application is excluded and a
            // 19th–25th one is kept.
            string sql = "SELECT * FROM [tdTraMS_TrainApperntice_ApplicationInfo] WHERE [DelSign]=0 AND [TimeStart] < @End AND [TimeEnd] > @Begin ORDER BY [TimeStart]";
            SqlParameter[] parameters = new SqlParameter[]
            {
                new SqlParameter("@Begin", System.Data.SqlDbType.DateTime){SqlValue = Begin},
                new SqlParameter("@End", System.Data.SqlDbType.DateTime){SqlValue = End}
            };
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql, parameters, CommandType.Text);
        }

        /// <summary>
        /// The joined rows of one application each: application, master (师傅: UserName, Name, CompanyID),
        /// apprentice (徒弟: AppUserName, AppName, AppCompanyID) and its appraisal (AppraiseID, IFQualified, scores).
        /// AuditState is the application's when IsAddList (the application list), else the appraisal's.
        /// year and monthList filter on the month TimeStart falls in; companyID, key and the names use like.
        /// </summary>
        private static string JoinSql(bool IsAddList)
        {
            // When IsAddList is true, the application's AuditState is returned twice: as
            // AuditState and as ApplyAuditState, which GetCompanyList reads together with
            // AppraiseAuditState. Master and apprentice are inner joins, so an application without
            // an undeleted row of each drops out. The appraisal is a left join, so without one its
            // columns are NULL. An application yields one row for each combination of its matching
            // master, apprentice and appraisal rows.
            return "SELECT a.[ApplicationID], a.[RelationType], a.[TimeStart], a.[TimeEnd], a.[Purpose], a.[Periods], a.[Remark], a.[Creator], a.[AddTime], a.[DelSign]"
                + ", m.[UserName], m.[Name], m.[CompanyID], m.[MasterType], p.[UserName] AS AppUserName, p.[Name] AS AppName, p.[CompanyID] AS AppCompanyID"
                + (IsAddList ? ", a.[AuditState]" : ", ap.[AuditState]") + ", a.[AuditState] AS ApplyAuditState, ap.[AuditState] AS AppraiseAuditState"
                + ", ap.[AppraiseID], ap.[IFQualified], ap.[MasterAppraiseScore], ap.[CompanyrAppraiseScore]"
                + " FROM [tdTraMS_TrainApperntice_ApplicationInfo] a"
                + " INNER JOIN [tdTraMS_TrainApperntice_Master] m ON m.[ApplicationID] = a.[ApplicationID] AND m.[DelSign] = 0"
                + " INNER JOIN [tdTraMS_TrainApperntice_Apprentice] p ON p.[ApplicationID] = a.[ApplicationID] AND p.[DelSign] = 0"
                + " LEFT JOIN [tdTraMS_TrainApperntice_Appraise] ap ON ap.[ApplicationID] = a.[ApplicationID] AND ap.[DelSign] = 0"
                + " WHERE 1=1 ";
        }

        /// <summary>
        /// Skips both the clause and its parameter when value is null, so text and parameters stay
        /// paired. A nullable argument with no value boxes to null and adds nothing, while an empty
        /// string is not null and still filters.
        /// </summary>
        private static void AddFilter(StringBuilder sql, List<SqlParameter> pars, string condition, string name, SqlDbType type, object value)
        {
            if (value == null) return;
            sql.Append(" AND ").Append(condition).Append(' ');
            pars.Add(new SqlParameter(name, type) { SqlValue = value });
        }

        public DataTable GetTrainAppernticeList(string customerToken, bool IsAddList, string key, Guid? ApplicationID, string MasterUserName, string MasterUserNameInfo, string userNameInfo, string radioGroupCount, string AppUserName, string companyID, int? RelationType, DateTime? TimeStart, DateTime? TimeEnd, string Purpose, int? Periods, int? AuditState, string Remark, string creator, DateTime? add_time, string year, DateTime? update_time, string update_person, int? del_sign, string userType, string masterType, List<int> monthList, PageInfo pageInfo)
        {
            StringBuilder sql = new StringBuilder(JoinSql(IsAddList));
            List<SqlParameter> pars = new List<SqlParameter>();
            // key is wrapped in % on both sides here. companyID below is passed as given, so the
            // caller supplies any wildcards for it.
            if (!string.IsNullOrEmpty(key))
                AddFilter(sql, pars, "(m.[Name] like @key OR m.[UserName] like @key OR p.[Name] like @key OR p.[UserName] like @key)", "@key", SqlDbType.NVarChar, "%" + key + "%");
            AddFilter(sql, pars, "a.[ApplicationID] = @ApplicationID", "@ApplicationID", SqlDbType.UniqueIdentifier, ApplicationID);
            if (!string.IsNullOrEmpty(MasterUserName)) AddFilter(sql, pars, "m.[UserName] = @MasterUserName", "@MasterUserName", SqlDbType.VarChar, MasterUserName);
            if (!string.IsNullOrEmpty(MasterUserNameInfo)) AddFilter(sql, pars, "(m.[UserName] like @MasterUserNameInfo OR m.[Name] like @MasterUserNameInfo)", "@MasterUserNameInfo", SqlDbType.NVarChar, "%" + MasterUserNameInfo + "%");
            if (!string.IsNullOrEmpty(userNameInfo)) AddFilter(sql, pars, "(p.[UserName] like @userNameInfo OR p.[Name] like @userNameInfo)", "@userNameInfo", SqlDbType.NVarChar, "%" + userNameInfo + "%");
            if (!string.IsNullOrEmpty(AppUserName)) AddFilter(sql, pars, "p.[UserName] = @AppUserName", "@AppUserName", SqlDbType.VarChar, AppUserName);
            if (!string.IsNullOrEmpty(companyID)) AddFilter(sql, pars, "(m.[CompanyID] like @companyID OR p.[CompanyID] like @companyID)", "@companyID", SqlDbType.VarChar, companyID);
            // RelationType 0 is the exports' "all agreement types".
            if (RelationType > 0) AddFilter(sql, pars, "a.[RelationType] = @RelationType", "@RelationType", SqlDbType.Int, RelationType);
            // TimeStart and TimeEnd bound the span from inside: it must start on or after
            // TimeStart and end on or before TimeEnd. This differs from the overlap test in
            // GetValidPlanByDate.
            AddFilter(sql, pars, "a.[TimeStart] >= @TimeStart", "@TimeStart", SqlDbType.DateTime, TimeStart);
            AddFilter(sql, pars, "a.[TimeEnd] <= @TimeEnd", "@TimeEnd", SqlDbType.DateTime, TimeEnd);
            AddFilter(sql, pars, "a.[Purpose] like @Purpose", "@Purpose", SqlDbType.NVarChar, Purpose);
            AddFilter(sql, pars, "a.[Periods] = @Periods", "@Periods", SqlDbType.Int, Periods);
            AddFilter(sql, pars, "a.[AuditState] = @AuditState", "@AuditState", SqlDbType.Int, AuditState);
            AddFilter(sql, pars, "a.[Remark] like @Remark", "@Remark", SqlDbType.NVarChar, Remark);
            // From creator on, the string filters compare with = rather than like, so any % in
            // them is matched literally.
            AddFilter(sql, pars, "a.[Creator] = @creator", "@creator", SqlDbType.VarChar, creator);
            AddFilter(sql, pars, "a.[AddTime] = @add_time", "@add_time", SqlDbType.DateTime, add_time);
            AddFilter(sql, pars, "a.[UpdateTime] = @update_time", "@update_time", SqlDbType.DateTime, update_time);
            AddFilter(sql, pars, "a.[UpdatePerson] = @update_person", "@update_person", SqlDbType.VarChar, update_person);
            AddFilter(sql, pars, "a.[DelSign] = @del_sign", "@del_sign", SqlDbType.Int, del_sign);
            if (!string.IsNullOrEmpty(masterType)) AddFilter(sql, pars, "m.[MasterType] = @masterType", "@masterType", SqlDbType.VarChar, masterType);
            // A year that does not parse as a positive integer, null included, skips the period
            // filter entirely, and monthList is then ignored.
            int yearValue;
            if (int.TryParse(year, out yearValue) && yearValue > 0)
            {
                // Months outside 1..12 are dropped and duplicates removed, so each month gets its
                // own @ybN/@yeN names. A null or empty list becomes the single marker month 0,
                // meaning the whole year.
                List<int> months = (monthList != null && monthList.Count > 0) ? monthList.Where(x => x >= 1 && x <= 12).Distinct().ToList() : null;
                List<string> ranges = new List<string>();
                if (months == null) months = new List<int> { 0 };
                foreach (int month in months)
                {
                    // Month 3 gives @yb3 as the first of March and @ye3 as the first of April of
                    // that year. Month 12 ends on the first of January of the next year, and month
                    // 0 spans the whole year. Each range is half-open: start at or after begin,
                    // before end.
                    DateTime begin = month == 0 ? new DateTime(yearValue, 1, 1) : new DateTime(yearValue, month, 1);
                    DateTime end = month == 0 ? begin.AddYears(1) : begin.AddMonths(1);
                    ranges.Add(string.Format("(a.[TimeStart] >= @yb{0} AND a.[TimeStart] < @ye{0})", month));
                    pars.Add(new SqlParameter("@yb" + month, SqlDbType.DateTime) { SqlValue = begin });
                    pars.Add(new SqlParameter("@ye" + month, SqlDbType.DateTime) { SqlValue = end });
                }
                // The month ranges are ORed inside one parenthesised group so they combine with
                // the earlier AND filters. For example, months 3 and 5 give (March range OR May
                // range).
                sql.Append(" AND (").Append(string.Join(" OR ", ranges)).Append(") ");
            }
            SqlParameter[] parameters = pars.ToArray();
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
        }

        /// <summary>
        /// 新增师徒关系：申请、师傅、徒弟与各阶段计划在一个事务中写入
        /// </summary>
        public bool AddTrinAppernticeInfo(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Master master, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.Apprentice apprentice, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.ApplicationInfo applicetionInfo, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo[] planInfoList)
        {
            // sqls[i] runs with paras[i], so both lists must grow in step. The application goes
            // first, then its master and apprentice, then one PlanInfo insert per plan in array
            // order.
            List<string> sqls = new List<string> { insertsql, Master.insertsql, Apprentice.insertsql };
            List<IEnumerable<SqlParameter>> paras = new List<IEnumerable<SqlParameter>> { GetModelPara(applicetionInfo), Master.GetModelPara(master), Apprentice.GetModelPara(apprentice) };
            // A null plan array is treated as empty, so only the three fixed inserts run.
            foreach (var plan in planInfoList ?? new TortaVia.NetTrmp.TrainPlan.Model.Apprentice.PlanInfo[0])
            {
                sqls.Add(PlanInfo.insertsql);
                paras.Add(PlanInfo.GetModelPara(plan));
            }
            // All statements and their parameters go to one helper call, and its result is
            // returned as is.
            return DBConnection.GetSqlHelper(customerToken).ExeMulitSqlWithTrans(sqls, paras);
        }

        /// <summary>
        /// 带徒管理：按师傅单位统计（申请数：已提交的申请；批准数：申请通过；已实施数：总评审核通过；
        /// 总评合格数：通过且 IFQualified 1-4；不合格数：通过且 IFQualified 5）。每个单位一行，列为 int。
        /// </summary>
        public DataTable GetCompanyList(string customerToken, string companyId, int? yearinfo, List<int> monthList, int? contractType, string userName, string radioGroupCount, PageInfo pageInfo)
        {
            // Reuses the joined list with IsAddList true, so AuditState is the application's. It
            // filters to DelSign 0, the optional master user name, the company (like, unwrapped),
            // agreement type (0 or null means all), year and months. It passes a null pageInfo.
            DataTable rows = GetTrainAppernticeList(customerToken, true, null, null, string.IsNullOrEmpty(userName) ? null : userName, null, null, radioGroupCount, null, companyId, contractType, null, null, null, null, null, null, null, null, yearinfo?.ToString(), null, null, 0, null, null, monthList, null);
            DataTable dt = new DataTable();
            dt.Columns.Add("CompanyID", typeof(string));
            foreach (string column in new[] { "AppernticeApply", "AppernticeApproval", "AppernticeImplementation", "Evaluate", "Unqualifieds" }) dt.Columns.Add(column, typeof(int));
            // Groups by the master's CompanyID, since the join returns the master's company under
            // that name and the apprentice's as AppCompanyID. Groups appear in the order their
            // first row arrives.
            foreach (var group in rows.AsEnumerable().GroupBy(r => r.Field<string>("CompanyID")))
            {
                int apply = 0, approval = 0, implementation = 0, evaluate = 0, unqualified = 0;
                foreach (DataRow r in group)
                {
                    // Missing states and IFQualified read as 0, so a row without an appraisal can
                    // count toward apply and approval but nothing further.
                    int applyState = r["ApplyAuditState"] == DBNull.Value ? 0 : Convert.ToInt32(r["ApplyAuditState"]);
                    int appraiseState = r["AppraiseAuditState"] == DBNull.Value ? 0 : Convert.ToInt32(r["AppraiseAuditState"]);
                    int qualified = r["IFQualified"] == DBNull.Value ? 0 : Convert.ToInt32(r["IFQualified"]);
                    // Example for one company with rows (apply 1, appraise 1, IFQualified 2),
                    // (apply 1, no appraisal) and (apply -2): apply 2, approval 2, implementation
                    // 1, evaluate 1, unqualified 0.
                    if (applyState != 0 && applyState != -2) apply++;
                    if (applyState == 1) approval++;
                    // Evaluate and unqualified are counted only among implemented rows.
                    // IFQualified values outside 1..5, such as 0, count in neither.
                    if (applyState == 1 && appraiseState == 1)
                    {
                        implementation++;
                        if (qualified >= 1 && qualified <= 4) evaluate++;
                        if (qualified == 5) unqualified++;
                    }
                }
                dt.Rows.Add(group.Key, apply, approval, implementation, evaluate, unqualified);
            }
            return dt;
        }
    }
}
