/*
 * Reads and writes records of the tdTraMS_Salary table on SQL Server, with one database picked per
 * call by passing customerToken to DBConnection.GetSqlHelper. Add and Update both run a fixed
 * 21-column statement whose parameters come from GetModelPara. That method maps unset nullable
 * values and blank strings to SQL NULL. Exists and Delete work on a single ID. Search builds a
 * WHERE clause from whichever filters the caller asks for, passes it through
 * SqlHelper_Extend.DoPageInfo for paging, and converts the resulting DataTable into an array of
 * the requested Salary subtype.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL
{
    /// <summary>
    /// 各单位经费分配SQLServerDAL
    /// </summary>
    public class Salary: ISalary
    {
        #region SQL语句
        public static readonly string insertsql = "insert into [tdTraMS_Salary]([ID],[ProjType],[Company],[CompanyName],[RegistTime],[Cost],[PeopleType],[ApplyUsername],[ApplyName],[Content],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[ViewFormId],[EditFormId],[ExtendData],[ProjName],[Year]) values (@ID,@ProjType,@Company,@CompanyName,@RegistTime,@Cost,@PeopleType,@ApplyUsername,@ApplyName,@Content,@AuditState,@Creator,@AddTime,@UpdateTime,@UpdatePerson,@DelSign,@ViewFormId,@EditFormId,@ExtendData,@ProjName,@Year)";
        /// <summary>
        /// Overwrites every column except ID with the model's values, including Creator and
        /// AddTime. A caller must load the full record first, or unset optional fields will be
        /// written as NULL by GetModelPara.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_Salary] set [ProjType]=@ProjType,[Company]=@Company,[CompanyName]=@CompanyName,[RegistTime]=@RegistTime,[Cost]=@Cost,[PeopleType]=@PeopleType,[ApplyUsername]=@ApplyUsername,[ApplyName]=@ApplyName,[Content]=@Content,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdateTime]=@UpdateTime,[UpdatePerson]=@UpdatePerson,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData,[ProjName]=@ProjName, [Year]=@Year where [ID]=@ID";
        #endregion
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public Salary() { }
        #endregion
        #region 公共方法
        /// <summary>
        /// 生成参数
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model)
        {
            // The position of each parameter in this array fixes the index used in the assignments
            // below. Inserting a new parameter in the middle shifts every later index, so the
            // assignments must be renumbered to match.
            SqlParameter[] parameters = new SqlParameter[]{
        new SqlParameter("@ID",SqlDbType.UniqueIdentifier,16),
        new SqlParameter("@ProjType",SqlDbType.NVarChar,64),
        new SqlParameter("@Company",SqlDbType.VarChar,32),
        new SqlParameter("@CompanyName",SqlDbType.VarChar,32),
        new SqlParameter("@RegistTime",SqlDbType.DateTime),
        new SqlParameter("@Cost",SqlDbType.Decimal,5),
        new SqlParameter("@PeopleType",SqlDbType.NVarChar,64),
        new SqlParameter("@ApplyUsername",SqlDbType.VarChar,32),
        new SqlParameter("@ApplyName",SqlDbType.VarChar,32),
        new SqlParameter("@Content",SqlDbType.NVarChar,256),
        new SqlParameter("@AuditState",SqlDbType.Int,4),
        new SqlParameter("@Creator",SqlDbType.NVarChar,32),
        new SqlParameter("@AddTime",SqlDbType.DateTime),
        new SqlParameter("@UpdateTime",SqlDbType.DateTime),
        new SqlParameter("@UpdatePerson",SqlDbType.VarChar,32),
         new SqlParameter("@DelSign",SqlDbType.Int,4),
        new SqlParameter("@ViewFormId",SqlDbType.UniqueIdentifier,16) ,
        new SqlParameter("@EditFormId",SqlDbType.UniqueIdentifier,16) ,
        new SqlParameter("@ExtendData",SqlDbType.Text) ,
        new SqlParameter("@ProjName",SqlDbType.NVarChar,64) ,
        new SqlParameter("@Year",SqlDbType.Int,4) 
             };
            // ID, RegistTime, Creator, AddTime, DelSign, ViewFormId and EditFormId are
            // assigned directly with no DBNull mapping, unlike the optional fields below.
            parameters[0].Value = model.ID;
            // ProjType, Company and CompanyName are passed through as given, without the
            // blank-to-NULL mapping that PeopleType and later strings get.
            parameters[1].Value = model.ProjType;
            parameters[2].Value = model.Company;
            parameters[3].Value = model.CompanyName;
            parameters[4].Value = model.RegistTime;
            // An unset Cost becomes DBNull.Value, so the column stores SQL NULL rather than 0.
            // Search finds these rows with IsSearchCost true and Cost null.
            if (!model.Cost.HasValue)
                parameters[5].Value = DBNull.Value;
            else
                parameters[5].Value = model.Cost;
            // Whitespace-only text counts as absent, so "  " is stored as NULL, the same as null.
            // This matches Search, where a blank PeopleType with IsSearchPeopleType true filters
            // on "is null".
            if (string.IsNullOrWhiteSpace(model.PeopleType))
                parameters[6].Value = DBNull.Value;
            else
                parameters[6].Value = model.PeopleType;
            // Same blank-to-NULL rule as PeopleType, applied to ApplyUsername.
            if (string.IsNullOrWhiteSpace(model.ApplyUsername))
                parameters[7].Value = DBNull.Value;
            else
                parameters[7].Value = model.ApplyUsername;
            // Same blank-to-NULL rule, applied to ApplyName.
            if (string.IsNullOrWhiteSpace(model.ApplyName))
                parameters[8].Value = DBNull.Value;
            else
                parameters[8].Value = model.ApplyName;
            // Same blank-to-NULL rule, applied to Content.
            if (string.IsNullOrWhiteSpace(model.Content))
                parameters[9].Value = DBNull.Value;
            else
                parameters[9].Value = model.Content;
            // An unset AuditState is stored as NULL, which Search matches with IsSearchAuditState
            // true and AuditState null.
            if (!model.AuditState.HasValue)
                parameters[10].Value = DBNull.Value;
            else
                parameters[10].Value = model.AuditState;
            parameters[11].Value = model.Creator;
            parameters[12].Value = model.AddTime;
            // A model with no UpdateTime writes NULL. Through Update, this also clears any earlier
            // update time stored on the row.
            if (!model.UpdateTime.HasValue)
                parameters[13].Value = DBNull.Value;
            else
                parameters[13].Value = model.UpdateTime;
            // Same blank-to-NULL rule, applied to UpdatePerson.
            if (string.IsNullOrWhiteSpace(model.UpdatePerson))
                parameters[14].Value = DBNull.Value;
            else
                parameters[14].Value = model.UpdatePerson;
            parameters[15].Value = model.DelSign;
            parameters[16].Value = model.ViewFormId;
            parameters[17].Value = model.EditFormId;
            // Only null maps to DBNull here. An empty or whitespace ExtendData is stored as that
            // string, unlike the other text fields. Search with a blank ExtendData looks for NULL,
            // so it would not match such a row.
            parameters[18].Value = (object)model.ExtendData ?? DBNull.Value;
            // Same blank-to-NULL rule, applied to ProjName.
            if (string.IsNullOrWhiteSpace(model.ProjName))
                parameters[19].Value = DBNull.Value;
            else
                parameters[19].Value = model.ProjName;
            // An unset Year is stored as NULL. Search can filter Year only by a value, not by
            // NULL.
            if (!model.Year.HasValue)
                parameters[20].Value = DBNull.Value;
            else
                parameters[20].Value = model.Year;
            // The same array is used for both insertsql and updatesql, so every parameter must be
            // named in both statements.
            return parameters;
        }
        #region 判断记录是否存在
        /// <summary>
        /// 判断记录是否存在
        /// </summary>
        /// <returns></returns>
        public bool Exists(string customerToken, Guid ID)
        {
            // Counts the rows that carry the given ID. The helper in SqlHelper_Extend turns that
            // count into the bool it returns.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select count(1) from [tdTraMS_Salary]");
            strSql.Append(" where ");
            strSql.Append(" [ID]=@ID ");

            // Only @ID is supplied, so the statement needs no other parameters.
            List<SqlParameter> sp = new List<SqlParameter>();
            sp.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            sp[sp.Count - 1].Value = ID;
            return SqlHelper_Extend.Exists(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), sp.ToArray());
        }
        #endregion
        #region 添加
        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model)
        {
            // Success means the helper reported at least one affected row. The ID comes from the
            // model, so the caller assigns it before calling Add.
            int ret = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text);
            return ret > 0;
        }
        #endregion
        #region 更新
        /// <summary>
        /// 更新
        /// </summary>
        /// <returns></returns>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary model)
        {
            // Matches on model.ID. If no row has that ID, nothing is changed and the method
            // returns false instead of inserting a row.
            int ret = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text);
            return ret > 0;
        }
        #endregion
        #region 根据ID删除
        /// <summary>
        /// 根据ID删除
        /// </summary>
        /// <returns></returns>
        public bool Delete(string customerToken, Guid ID)
        {
            // Removes the row from the table outright. The DelSign column is not touched or
            // checked here.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from [tdTraMS_Salary] ");
            strSql.Append(" where ");
            strSql.Append(" [ID]=@ID ");

            List<SqlParameter> sp = new List<SqlParameter>();
            sp.Add(new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16));
            sp[sp.Count - 1].Value = ID;
            // Returns false when no row had the ID, so deleting an already-removed ID gives false
            // rather than an error.
            int ret = DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(strSql.ToString(), sp.ToArray(), CommandType.Text);
            return ret > 0;
        }
        #endregion


        #region 符合条件的记录
        /// <summary>
        /// 符合条件的记录
        /// </summary>
        /// <typeparam name="T">符合查询条件的记录，并转换为T类型</typeparam>
        /// <param name="customerToken">数据库连接Token</param>
        /// <param name="ID">根据ID搜索</param>
        /// <param name="ProjType">根据ProjType搜索</param>
        /// <param name="Company">根据Company搜索</param>
        /// <param name="CompanyName">根据CompanyName搜索</param>
        /// <param name="RegistTime">根据RegistTime搜索</param>
        /// <param name="IsSearchCost">是否搜索Cost</param>
        /// <param name="Cost">根据Cost搜索</param>
        /// <param name="IsSearchPeopleType">是否搜索PeopleType</param>
        /// <param name="PeopleType">根据PeopleType搜索</param>
        /// <param name="IsSearchApplyUsername">是否搜索ApplyUsername</param>
        /// <param name="ApplyUsername">根据ApplyUsername搜索</param>
        /// <param name="IsSearchApplyName">是否搜索ApplyName</param>
        /// <param name="ApplyName">根据ApplyName搜索</param>
        /// <param name="IsSearchContent">是否搜索Content</param>
        /// <param name="Content">根据Content搜索</param>
        /// <param name="IsSearchAuditState">是否搜索AuditState</param>
        /// <param name="AuditState">根据AuditState搜索</param>
        /// <param name="Creator">根据Creator搜索</param>
        /// <param name="AddTime">根据AddTime搜索</param>
        /// <param name="IsSearchUpdateTime">是否搜索UpdateTime</param>
        /// <param name="UpdateTime">根据UpdateTime搜索</param>
        /// <param name="IsSearchUpdatePerson">是否搜索UpdatePerson</param>
        /// <param name="UpdatePerson">根据UpdatePerson搜索</param>
        /// <param name="DelSign">根据DelSign搜索</param>
        /// <param name="pageInfo">分页类</param>
        /// <returns></returns>
        public T[] Search<T>(string customerToken, Guid? ID, string ProjType, string Company, string CompanyName, DateTime? RegistTime, bool IsSearchCost, decimal? Cost, bool IsSearchPeopleType, string PeopleType, bool IsSearchApplyUsername, string ApplyUsername, bool IsSearchApplyName, string ApplyName, bool IsSearchContent, string Content, bool IsSearchAuditState, int? AuditState, string Creator, DateTime? AddTime, bool IsSearchUpdateTime, DateTime? UpdateTime, bool IsSearchUpdatePerson, string UpdatePerson, int? DelSign, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData, string ExtendData, bool IsSearchProjName, string ProjName, int? Year, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary, new()
        {
            // Each filter adds its own " AND ..." fragment to sb and, where it needs one, its
            // parameter to para. With no filters, every row is selected, subject only to paging.
            StringBuilder sb = new StringBuilder();
            List<SqlParameter> para = new List<SqlParameter>();
            sb.Append("select ");
            sb.Append("[ID],[ProjType],[Company],[CompanyName],[RegistTime],[Cost],[PeopleType],[ApplyUsername],[ApplyName],[Content],[AuditState],[Creator],[AddTime],[UpdateTime],[UpdatePerson],[DelSign],[ViewFormId],[EditFormId],[ExtendData],[ProjName],[Year]");
            // "where 1=1" lets every later condition begin with AND, whichever conditions end up
            // present.
            sb.Append(" FROM tdTraMS_Salary where 1=1 ");
            // Filters without an IsSearch flag (ID, RegistTime, AddTime, DelSign, ViewFormId,
            // EditFormId, Year) apply only when a value is given. They cannot search for NULL.
            if (ID.HasValue)
            {
                sb.Append(" AND [ID] = @ID ");
                SqlParameter sp = new SqlParameter("@ID", SqlDbType.UniqueIdentifier, 16);
                sp.Value = ID;
                para.Add(sp);
            }
            // LIKE is used with the value exactly as passed, and no wildcards are added. "abc"
            // therefore behaves as an equality match, while "abc%" matches any ProjType starting
            // with abc. Blank text skips the filter.
            if (!string.IsNullOrWhiteSpace(ProjType))
            {
                sb.Append(" AND [ProjType] like @ProjType ");
                SqlParameter sp = new SqlParameter("@ProjType", SqlDbType.NVarChar, 64);
                sp.Value = ProjType;
                para.Add(sp);
            }
            // Same LIKE rule as ProjType; a blank Company adds no condition.
            if (!string.IsNullOrWhiteSpace(Company))
            {
                sb.Append(" AND [Company] like @Company ");
                SqlParameter sp = new SqlParameter("@Company", SqlDbType.VarChar, 32);
                sp.Value = Company;
                para.Add(sp);
            }
            // Same LIKE rule; a blank CompanyName adds no condition.
            if (!string.IsNullOrWhiteSpace(CompanyName))
            {
                sb.Append(" AND [CompanyName] like @CompanyName ");
                SqlParameter sp = new SqlParameter("@CompanyName", SqlDbType.VarChar, 32);
                sp.Value = CompanyName;
                para.Add(sp);
            }
            // DateTime equality, so only rows with exactly this RegistTime, including the time
            // part, match.
            if (RegistTime.HasValue)
            {
                sb.Append(" AND [RegistTime] = @RegistTime ");
                SqlParameter sp = new SqlParameter("@RegistTime", SqlDbType.DateTime);
                sp.Value = RegistTime;
                para.Add(sp);
            }
            // With a flag, the filter runs only when the flag is true. A null value then means "is
            // null", and a value means equality. When the flag is false, Cost is ignored even if
            // it is set.
            if (IsSearchCost)
            {
                if (Cost.HasValue)
                {
                    sb.Append(" AND [Cost] = @Cost ");
                    SqlParameter sp = new SqlParameter("@Cost", SqlDbType.Decimal, 5);
                    sp.Value = Cost;
                    para.Add(sp);
                }
                else
                {
                    sb.Append(" AND [Cost] is null ");
                }
            }
            // A blank PeopleType with the flag set looks for NULL. This lines up with
            // GetModelPara, which stores blank values as NULL.
            if (IsSearchPeopleType)
            {
                if (string.IsNullOrWhiteSpace(PeopleType))
                {
                    sb.Append(" AND [PeopleType] is null ");
                }
                else
                {
                    sb.Append(" AND [PeopleType] like @PeopleType ");
                    SqlParameter sp = new SqlParameter("@PeopleType", SqlDbType.NVarChar, 64);
                    sp.Value = PeopleType;
                    para.Add(sp);
                }
            }
            // Same flag rule: blank means "is null", otherwise LIKE on the value as given.
            if (IsSearchApplyUsername)
            {
                if (string.IsNullOrWhiteSpace(ApplyUsername))
                {
                    sb.Append(" AND [ApplyUsername] is null ");
                }
                else
                {
                    sb.Append(" AND [ApplyUsername] like @ApplyUsername ");
                    SqlParameter sp = new SqlParameter("@ApplyUsername", SqlDbType.VarChar, 32);
                    sp.Value = ApplyUsername;
                    para.Add(sp);
                }
            }
            // Same flag rule, applied to ApplyName.
            if (IsSearchApplyName)
            {
                if (string.IsNullOrWhiteSpace(ApplyName))
                {
                    sb.Append(" AND [ApplyName] is null ");
                }
                else
                {
                    sb.Append(" AND [ApplyName] like @ApplyName ");
                    SqlParameter sp = new SqlParameter("@ApplyName", SqlDbType.VarChar, 32);
                    sp.Value = ApplyName;
                    para.Add(sp);
                }
            }
            // Same flag rule, applied to Content, with an NVarChar 256 parameter.
            if (IsSearchContent)
            {
                if (string.IsNullOrWhiteSpace(Content))
                {
                    sb.Append(" AND [Content] is null ");
                }
                else
                {
                    sb.Append(" AND [Content] like @Content ");
                    SqlParameter sp = new SqlParameter("@Content", SqlDbType.NVarChar, 256);
                    sp.Value = Content;
                    para.Add(sp);
                }
            }
            // Same flag rule as Cost: a null AuditState with the flag set looks for NULL.
            if (IsSearchAuditState)
            {
                if (AuditState.HasValue)
                {
                    sb.Append(" AND [AuditState] = @AuditState ");
                    SqlParameter sp = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                    sp.Value = AuditState;
                    para.Add(sp);
                }
                else
                {
                    sb.Append(" AND [AuditState] is null ");
                }
            }
            // No flag, so a blank Creator adds no condition and there is no way to search for
            // NULL.
            if (!string.IsNullOrWhiteSpace(Creator))
            {
                sb.Append(" AND [Creator] like @Creator ");
                SqlParameter sp = new SqlParameter("@Creator", SqlDbType.NVarChar, 32);
                sp.Value = Creator;
                para.Add(sp);
            }
            // DateTime equality on AddTime, applied only when a value is given.
            if (AddTime.HasValue)
            {
                sb.Append(" AND [AddTime] = @AddTime ");
                SqlParameter sp = new SqlParameter("@AddTime", SqlDbType.DateTime);
                sp.Value = AddTime;
                para.Add(sp);
            }
            // A null UpdateTime with the flag set finds records that were never given an update
            // time.
            if (IsSearchUpdateTime)
            {
                if (UpdateTime.HasValue)
                {
                    sb.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter sp = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    sp.Value = UpdateTime;
                    para.Add(sp);
                }
                else
                {
                    sb.Append(" AND [UpdateTime] is null ");
                }
            }
            // Same flag rule, applied to UpdatePerson.
            if (IsSearchUpdatePerson)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    sb.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    sb.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter sp = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32);
                    sp.Value = UpdatePerson;
                    para.Add(sp);
                }
            }
            // DelSign is applied only when given, so by default both deleted-flagged and unflagged
            // rows are returned.
            if (DelSign.HasValue)
            {
                sb.Append(" AND [DelSign] = @DelSign ");
                SqlParameter sp = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                sp.Value = DelSign;
                para.Add(sp);
            }
            // ViewFormId is matched by exact GUID equality.
            if (ViewFormId.HasValue)
            {
                sb.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter sp = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                sp.Value = ViewFormId;
                para.Add(sp);
            }
            // EditFormId is matched by exact GUID equality.
            if (EditFormId.HasValue)
            {
                sb.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter sp = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                sp.Value = EditFormId;
                para.Add(sp);
            }
            if (IsSearchExtendData)
            {
                if (string.IsNullOrWhiteSpace(ExtendData))
                {
                    sb.Append(" AND [ExtendData] is null ");
                }
                else
                {
                    // The text column and parameter are cast to NVARCHAR(MAX) so they can be
                    // compared with "=". This is a whole-value equality, not a LIKE pattern match.
                    sb.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                    SqlParameter sp = new SqlParameter("@ExtendData", SqlDbType.Text);
                    sp.Value = ExtendData;
                    para.Add(sp);
                }
            }
            // Same flag rule as the other text fields, applied to ProjName.
            if (IsSearchProjName)
            {
                if (string.IsNullOrWhiteSpace(ProjName))
                {
                    sb.Append(" AND [ProjName] is null ");
                }
                else
                {
                    sb.Append(" AND [ProjName] like @ProjName ");
                    SqlParameter sp = new SqlParameter("@ProjName", SqlDbType.NVarChar, 64);
                    sp.Value = ProjName;
                    para.Add(sp);
                }
            }
            // Year is matched exactly when given; there is no NULL search for it.
            if (Year.HasValue)
            {
                sb.Append(" AND [Year] = @Year ");
                SqlParameter sp = new SqlParameter("@Year", SqlDbType.Int, 4);
                sp.Value = Year;
                para.Add(sp);
            }
            // The same parameter array goes to both the paging helper and the query, so the final
            // command text must use only these parameter names.
            SqlParameter[] spArray = para.ToArray();
            // DoPageInfo receives the builder and pageInfo and returns the command text that is
            // actually run.
            string commtxt = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), sb, spArray, pageInfo);
            // Uses a helper obtained again for the same customerToken, so the query runs against
            // the database that DoPageInfo was given.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(commtxt, spArray, CommandType.Text);

            // Row-to-object conversion is done by the model's static DataTableToArray. The select
            // list above supplies all 21 columns it may read.
            return TortaVia.NetTrmp.TrainPlan.Model.Cost.Salary.DataTableToArray<T>(dt);
        }
        #endregion
        #endregion
    }
}
