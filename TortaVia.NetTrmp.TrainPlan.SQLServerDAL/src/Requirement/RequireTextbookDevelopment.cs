/*
 * Reads and writes rows of tdTraMS_RequireTextbookDevelopment, using the SqlHelper that
 * DBConnection.GetSqlHelper returns for each call's customer token. Add and Update bind the
 * parameter array from GetModelPara to fixed statements. Exists and Delete match on ID and, when a
 * Company is given, also on Company through CompanyWhere, which adds both the clause and its
 * parameter. Search filters on every argument that is not null, with no way to ask for NULL, and
 * adds a contains-style match on TextbookName for SrchText. It then pages through the helper and
 * returns a List.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Requirement;
using TortaVia.Utility.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Requirement
{
    /// <summary>
    /// 教材开发需求数据访问（每个调用按客户令牌取该客户库的 SqlHelper）
    /// </summary>
    public class RequireTextbookDevelopment : IRequireTextbookDevelopment
    {
        /// <summary>
        /// Shared by insertsql and the select in Search. Its order must match insertsql's values
        /// list position by position.
        /// </summary>
        private const string Columns = "[ID],[Company],[CompanyName],[TextbookName],[Content],[Suitable],[TextbookFormat],[DevelopmentTime],[DevelopmentForm],[YearInfo],[Popularize],[LeadDepartment],[EditorInChief],[ParticipatingUnit],[AuditState],[Creator],[AddTime],[UpdatePerson],[UpdateTime],[DelSign],[ViewFormId],[EditFormId],[ExtendData]";

        public static readonly string insertsql = "insert into [tdTraMS_RequireTextbookDevelopment](" + Columns + ") values (@ID,@Company,@CompanyName,@TextbookName,@Content,@Suitable,@TextbookFormat,@DevelopmentTime,@DevelopmentForm,@YearInfo,@Popularize,@LeadDepartment,@EditorInChief,@ParticipatingUnit,@AuditState,@Creator,@AddTime,@UpdatePerson,@UpdateTime,@DelSign,@ViewFormId,@EditFormId,@ExtendData)";
        /// <summary>
        /// Sets every non-key column, Creator and AddTime included, so a partly filled model
        /// overwrites stored values, and null ones become NULL.
        /// </summary>
        public static readonly string updatesql = "update [tdTraMS_RequireTextbookDevelopment] set [Company]=@Company,[CompanyName]=@CompanyName,[TextbookName]=@TextbookName,[Content]=@Content,[Suitable]=@Suitable,[TextbookFormat]=@TextbookFormat,[DevelopmentTime]=@DevelopmentTime,[DevelopmentForm]=@DevelopmentForm,[YearInfo]=@YearInfo,[Popularize]=@Popularize,[LeadDepartment]=@LeadDepartment,[EditorInChief]=@EditorInChief,[ParticipatingUnit]=@ParticipatingUnit,[AuditState]=@AuditState,[Creator]=@Creator,[AddTime]=@AddTime,[UpdatePerson]=@UpdatePerson,[UpdateTime]=@UpdateTime,[DelSign]=@DelSign,[ViewFormId]=@ViewFormId,[EditFormId]=@EditFormId,[ExtendData]=@ExtendData where [ID]=@ID";

        /// <summary>
        /// Gives one parameter per column, named as in both statements. Among non-text fields only
        /// UpdateTime maps null to DBNull.Value; the others are assigned directly.
        /// </summary>
        public static SqlParameter[] GetModelPara(TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment model)
        {
            // Only null becomes DBNull.Value. An empty string is stored as an empty string, and
            // every text parameter is NVarChar with no size set.
            SqlParameter Text(string name, string value) => new SqlParameter(name, SqlDbType.NVarChar) { Value = (object)value ?? DBNull.Value };
            return new SqlParameter[] {
                new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = model.ID },
                Text("@Company", model.Company), Text("@CompanyName", model.CompanyName), Text("@TextbookName", model.TextbookName),
                Text("@Content", model.Content), Text("@Suitable", model.Suitable), Text("@TextbookFormat", model.TextbookFormat),
                Text("@DevelopmentTime", model.DevelopmentTime), Text("@DevelopmentForm", model.DevelopmentForm),
                new SqlParameter("@YearInfo", SqlDbType.Int) { Value = model.YearInfo },
                new SqlParameter("@Popularize", SqlDbType.Int) { Value = model.Popularize },
                Text("@LeadDepartment", model.LeadDepartment), Text("@EditorInChief", model.EditorInChief), Text("@ParticipatingUnit", model.ParticipatingUnit),
                new SqlParameter("@AuditState", SqlDbType.Int) { Value = model.AuditState },
                Text("@Creator", model.Creator),
                new SqlParameter("@AddTime", SqlDbType.DateTime) { Value = model.AddTime },
                Text("@UpdatePerson", model.UpdatePerson),
                new SqlParameter("@UpdateTime", SqlDbType.DateTime) { Value = (object)model.UpdateTime ?? DBNull.Value },
                new SqlParameter("@DelSign", SqlDbType.Int) { Value = model.DelSign },
                new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier) { Value = model.ViewFormId },
                new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier) { Value = model.EditFormId },
                Text("@ExtendData", model.ExtendData) };
        }

        /// <summary>
        /// 按 ID（给出 Company 时再按单位）判断是否存在
        /// </summary>
        public bool Exists(string customerToken, Guid ID, string Company)
        {
            // A list is used so CompanyWhere can append @Company before the array is made.
            List<SqlParameter> paras = new List<SqlParameter> { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = ID } };
            // For example, Company "A" yields "...where [ID]=@ID and [Company]=@Company" with two
            // parameters, while null yields the ID test alone.
            string sql = "select count(1) from [tdTraMS_RequireTextbookDevelopment] where [ID]=@ID" + CompanyWhere(Company, paras);
            return DBConnection.GetSqlHelper(customerToken).Exists(sql, paras.ToArray());
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(insertsql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(string customerToken, TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment model)
        {
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(updatesql, GetModelPara(model), CommandType.Text) > 0;
        }

        /// <summary>
        /// 按 ID（给出 Company 时再按单位）物理删除
        /// </summary>
        public bool Delete(string customerToken, Guid ID, string Company)
        {
            List<SqlParameter> paras = new List<SqlParameter> { new SqlParameter("@ID", SqlDbType.UniqueIdentifier) { Value = ID } };
            // With a Company given, a row whose ID matches but whose Company differs is kept, and
            // the method returns false.
            string sql = "delete from [tdTraMS_RequireTextbookDevelopment] where [ID]=@ID" + CompanyWhere(Company, paras);
            return DBConnection.GetSqlHelper(customerToken).ExecuteNonQuery(sql, paras.ToArray(), CommandType.Text) > 0;
        }

        /// <summary>
        /// Returns the clause and, as a side effect, adds its parameter to paras, so it must run
        /// before paras.ToArray(). Only null skips the filter; an empty string filters on Company =
        /// ''.
        /// </summary>
        private static string CompanyWhere(string Company, List<SqlParameter> paras)
        {
            if (Company == null) return string.Empty;
            paras.Add(new SqlParameter("@Company", SqlDbType.NVarChar) { Value = Company });
            return " and [Company]=@Company";
        }

        /// <summary>
        /// 搜索：值非空的条件参与过滤（文本用 like，调用方自带通配符）；IsTextbooks 为真时才按 CompanyName 过滤；
        /// SrchText 按教材名称模糊匹配
        /// </summary>
        public List<T> Search<T>(string customerToken, Guid? ID, string Company, string CompanyName, string TextbookName, string Content, string Suitable, string TextbookFormat, string DevelopmentTime, string DevelopmentForm, int? YearInfo, int? Popularize, string LeadDepartment, string EditorInChief, string ParticipatingUnit, int? AuditState, string Creator, DateTime? AddTime, string UpdatePerson, DateTime? UpdateTime, int? DelSign, Guid? ViewFormId, Guid? EditFormId, string ExtendData, bool IsTextbooks, string SrchText, PageInfo pageInfo) where T : TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment, new()
        {
            StringBuilder strSql = new StringBuilder("select " + Columns + " from [tdTraMS_RequireTextbookDevelopment] where 1=1 ");
            List<SqlParameter> paras = new List<SqlParameter>();
            // Skips only null values; there is no "is null" branch. An empty string still filters,
            // so Content "" adds "like @Content" and matches only empty text.
            void Where(string column, string op, SqlDbType type, object value)
            {
                if (value == null) return;
                strSql.Append(" and [" + column + "] " + op + " @" + column + " ");
                paras.Add(new SqlParameter("@" + column, type) { Value = value });
            }
            Where("ID", "=", SqlDbType.UniqueIdentifier, ID);
            // Company is the one text column compared with =; the others use like, with any
            // wildcards supplied by the caller.
            Where("Company", "=", SqlDbType.NVarChar, Company);
            // CompanyName is ignored unless IsTextbooks is true, even when a value is given.
            if (IsTextbooks) Where("CompanyName", "like", SqlDbType.NVarChar, CompanyName);
            Where("TextbookName", "like", SqlDbType.NVarChar, TextbookName);
            Where("Content", "like", SqlDbType.NVarChar, Content);
            Where("Suitable", "like", SqlDbType.NVarChar, Suitable);
            Where("TextbookFormat", "like", SqlDbType.NVarChar, TextbookFormat);
            Where("DevelopmentTime", "like", SqlDbType.NVarChar, DevelopmentTime);
            Where("DevelopmentForm", "like", SqlDbType.NVarChar, DevelopmentForm);
            // Numbers, dates and IDs use =, so AddTime and UpdateTime must match to the exact
            // stored time.
            Where("YearInfo", "=", SqlDbType.Int, YearInfo);
            Where("Popularize", "=", SqlDbType.Int, Popularize);
            Where("LeadDepartment", "like", SqlDbType.NVarChar, LeadDepartment);
            Where("EditorInChief", "like", SqlDbType.NVarChar, EditorInChief);
            Where("ParticipatingUnit", "like", SqlDbType.NVarChar, ParticipatingUnit);
            Where("AuditState", "=", SqlDbType.Int, AuditState);
            Where("Creator", "like", SqlDbType.NVarChar, Creator);
            Where("AddTime", "=", SqlDbType.DateTime, AddTime);
            Where("UpdatePerson", "like", SqlDbType.NVarChar, UpdatePerson);
            Where("UpdateTime", "=", SqlDbType.DateTime, UpdateTime);
            Where("DelSign", "=", SqlDbType.Int, DelSign);
            Where("ViewFormId", "=", SqlDbType.UniqueIdentifier, ViewFormId);
            Where("EditFormId", "=", SqlDbType.UniqueIdentifier, EditFormId);
            Where("ExtendData", "like", SqlDbType.NVarChar, ExtendData);
            // Blank or whitespace-only SrchText adds nothing. Otherwise the % signs are added in
            // SQL, so "math" matches any TextbookName containing it. Because it uses its own
            // @SrchText parameter, it can be combined with a TextbookName filter, and both must
            // hold.
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                strSql.Append(" and [TextbookName] like '%'+@SrchText+'%' ");
                paras.Add(new SqlParameter("@SrchText", SqlDbType.NVarChar) { Value = SrchText });
            }

            // DoPageInfo and ExecuteDataTable share this array, so the paged SQL may bind only
            // these parameters.
            SqlParameter[] paraarr = paras.ToArray();
            string doresult = DBConnection.GetSqlHelper(customerToken).DoPageInfo(strSql, paraarr, pageInfo);
            DataTable datatable = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(doresult, paraarr, CommandType.Text);
            // Rows are mapped into a List of T, where Search in the other classes returns an
            // array.
            return TortaVia.NetTrmp.TrainPlan.Model.Requirement.RequireTextbookDevelopment.DataTableToList<T>(datatable);
        }
    }
}
