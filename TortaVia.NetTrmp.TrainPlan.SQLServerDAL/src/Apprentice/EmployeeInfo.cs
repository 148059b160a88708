/*
 * Stores and queries tdTraMS_ApprenticeNewEmployee rows, one per EmployeeId, in the database that
 * the customer token selects. It follows the same pattern as the Apprentice data class:
 * GetModelPara feeds both insertsql and updatesql, Delete removes by key, and Search builds a
 * filtered query, pages it through the helper and maps the rows. Each row carries an ApprenticeId
 * link and the IsApprenticed and IsExam flags, with YearInfo and MonthInfo stored as plain
 * integers.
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
    /// Data access for the new employees whose exam scores are imported (用于导入成绩的人员信息), keyed by EmployeeId.
    /// </summary>
    public class EmployeeInfo : IEmployeeInfo
    {
        /// <summary>
        /// Fourteen columns, each bound by name to a parameter from GetModelPara. A new column
        /// needs an entry in both lists here and in GetModelPara, or the command fails.
        /// </summary>
        public static readonly string insertsql = "insert into [tdTraMS_ApprenticeNewEmployee]([EmployeeId],[Username],[IsApprenticed],[ApprenticeId],[RealName],[CompanyId],[YearInfo],[MonthInfo],[IsExam],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign]) values (@EmployeeId,@Username,@IsApprenticed,@ApprenticeId,@RealName,@CompanyId,@YearInfo,@MonthInfo,@IsExam,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign)";

        /// <summary>
        /// Overwrites all thirteen non-key columns, including IsApprenticed, ApprenticeId and
        /// AddTime. A model filled only partly therefore clears or resets whatever it leaves unset.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_ApprenticeNewEmployee] set [Username]=@Username,[IsApprenticed]=@IsApprenticed,[ApprenticeId]=@ApprenticeId,[RealName]=@RealName,[CompanyId]=@CompanyId,[YearInfo]=@YearInfo,[MonthInfo]=@MonthInfo,[IsExam]=@IsExam,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign WHERE [EmployeeId]=@EmployeeId";

        /// <summary>
        /// Shared by insert and update: every name here appears in both statements.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo model)
        {
            // The integer flags, YearInfo and MonthInfo go through unchanged. ApprenticeId and the
            // text fields become DBNull when null, so an employee with no apprentice link is
            // stored with a NULL ApprenticeId.
            SqlParameter[] list = new SqlParameter[]{
                new SqlParameter("@EmployeeId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = model.EmployeeId},
                new SqlParameter("@Username", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Username ?? DBNull.Value},
                new SqlParameter("@IsApprenticed", System.Data.SqlDbType.Int){SqlValue = model.IsApprenticed},
                new SqlParameter("@ApprenticeId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = (object)model.ApprenticeId ?? DBNull.Value},
                new SqlParameter("@RealName", System.Data.SqlDbType.NVarChar){SqlValue = (object)model.RealName ?? DBNull.Value},
                new SqlParameter("@CompanyId", System.Data.SqlDbType.VarChar){SqlValue = (object)model.CompanyId ?? DBNull.Value},
                new SqlParameter("@YearInfo", System.Data.SqlDbType.Int){SqlValue = model.YearInfo},
                new SqlParameter("@MonthInfo", System.Data.SqlDbType.Int){SqlValue = model.MonthInfo},
                new SqlParameter("@IsExam", System.Data.SqlDbType.Int){SqlValue = model.IsExam},
                new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = (object)model.Creator ?? DBNull.Value},
                new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = model.AddTime},
                new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = (object)model.UpdateTime ?? DBNull.Value},
                new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = (object)model.UpdatePerson ?? DBNull.Value},
                new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = model.DelSign}
            };
            return list;
        }

        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo model)
        {
            // Nothing checks whether the EmployeeId already exists. The result is true only when
            // the helper reports at least one affected row.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo model)
        {
            // Matches on EmployeeId alone. An unknown id changes nothing and returns false.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        public bool Delete(string customerToken, Guid EmployeeId)
        {
            // Deletes the row outright instead of setting DelSign, so soft-deleted and removed
            // employees differ: only the former stay visible to Search.
            string sql = "DELETE FROM [tdTraMS_ApprenticeNewEmployee] WHERE [EmployeeId]=@EmployeeId ";
            SqlParameter[] parameter = new SqlParameter[]
            {
                new SqlParameter("@EmployeeId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = EmployeeId}
            };
            // True only when a row with that EmployeeId was removed.
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, parameter, CommandType.Text) > 0;
        }

        /// <summary>
        /// 按条件搜索（字符串条件用 like，通配符由调用方给出；null 表示不过滤）
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? EmployeeId, string Username, int? IsApprenticed, Guid? ApprenticeId, string RealName, string CompanyId, int? YearInfo, int? MonthInfo, int? IsExam, string Creator, DateTime? AddTime, DateTime? UpdateTime, string UpdatePerson, int? DelSign, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo, new()
        {
            StringBuilder sql = new StringBuilder();
            List<SqlParameter> pars = new List<SqlParameter>();
            // 1=1 lets every optional filter start with AND. If every argument is null, all rows
            // come back, subject to paging.
            sql.Append("SELECT * FROM [tdTraMS_ApprenticeNewEmployee] WHERE 1=1 ");
            if (EmployeeId.HasValue) { sql.Append(" AND [EmployeeId] = @EmployeeId "); pars.Add(new SqlParameter("@EmployeeId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = EmployeeId.Value}); }
            if (Username != null) { sql.Append(" AND [Username] like @Username "); pars.Add(new SqlParameter("@Username", System.Data.SqlDbType.VarChar){SqlValue = Username}); }
            // Flag and period filters are exact integer matches. YearInfo = y with MonthInfo = m
            // adds two AND clauses and two Int parameters, in that order, selecting the rows for
            // that single month.
            if (IsApprenticed.HasValue) { sql.Append(" AND [IsApprenticed] = @IsApprenticed "); pars.Add(new SqlParameter("@IsApprenticed", System.Data.SqlDbType.Int){SqlValue = IsApprenticed.Value}); }
            if (ApprenticeId.HasValue) { sql.Append(" AND [ApprenticeId] = @ApprenticeId "); pars.Add(new SqlParameter("@ApprenticeId", System.Data.SqlDbType.UniqueIdentifier){SqlValue = ApprenticeId.Value}); }
            if (RealName != null) { sql.Append(" AND [RealName] like @RealName "); pars.Add(new SqlParameter("@RealName", System.Data.SqlDbType.NVarChar){SqlValue = RealName}); }
            if (CompanyId != null) { sql.Append(" AND [CompanyId] like @CompanyId "); pars.Add(new SqlParameter("@CompanyId", System.Data.SqlDbType.VarChar){SqlValue = CompanyId}); }
            if (YearInfo.HasValue) { sql.Append(" AND [YearInfo] = @YearInfo "); pars.Add(new SqlParameter("@YearInfo", System.Data.SqlDbType.Int){SqlValue = YearInfo.Value}); }
            if (MonthInfo.HasValue) { sql.Append(" AND [MonthInfo] = @MonthInfo "); pars.Add(new SqlParameter("@MonthInfo", System.Data.SqlDbType.Int){SqlValue = MonthInfo.Value}); }
            if (IsExam.HasValue) { sql.Append(" AND [IsExam] = @IsExam "); pars.Add(new SqlParameter("@IsExam", System.Data.SqlDbType.Int){SqlValue = IsExam.Value}); }
            if (Creator != null) { sql.Append(" AND [Creator] like @Creator "); pars.Add(new SqlParameter("@Creator", System.Data.SqlDbType.VarChar){SqlValue = Creator}); }
            // DateTime equality includes the time part, so the caller must pass the exact stored
            // instant for AddTime or UpdateTime to match.
            if (AddTime.HasValue) { sql.Append(" AND [AddTime] = @AddTime "); pars.Add(new SqlParameter("@AddTime", System.Data.SqlDbType.DateTime){SqlValue = AddTime.Value}); }
            if (UpdateTime.HasValue) { sql.Append(" AND [UpdateTime] = @UpdateTime "); pars.Add(new SqlParameter("@UpdateTime", System.Data.SqlDbType.DateTime){SqlValue = UpdateTime.Value}); }
            if (UpdatePerson != null) { sql.Append(" AND [UpdatePerson] like @UpdatePerson "); pars.Add(new SqlParameter("@UpdatePerson", System.Data.SqlDbType.VarChar){SqlValue = UpdatePerson}); }
            if (DelSign.HasValue) { sql.Append(" AND [DelSign] = @DelSign "); pars.Add(new SqlParameter("@DelSign", System.Data.SqlDbType.Int){SqlValue = DelSign.Value}); }

            // The same array is handed to DoPageInfo and then to ExecuteDataTable, so the paging
            // rewrite must keep these parameter names intact.
            SqlParameter[] parameters = pars.ToArray();
            string newsql = DBConnection.GetSqlHelper(customerToken).DoPageInfo(sql, parameters, pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(newsql, parameters, CommandType.Text);
            // Rows map to T through the base model's DataTableToList, which lets a caller request
            // a derived model type.
            return TortaVia.NetTrmp.TrainPlan.Model.Apprentice.EmployeeInfo.DataTableToList<T>(dt);
        }
    }
}
