/*
 * Reads and writes rows of the CustomerForm_UseInfo table through the static SqlHelper, always
 * with parameterized SQL. Add and Update run the fixed insertsql and updatesql texts, and
 * GetModelPara fills both from a single model. Delete marks a row by setting DelSign to 1. Exists
 * and both Search overloads see only rows whose DelSign is 0. The first Search builds its filter
 * from optional fields and can page. The second looks rows up by target name and a share check
 * done on the database side.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.IDAL;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.SQLServerDAL;
using TortaVia.NetTrmp.Common.DBUtility;

namespace TortaVia.NetTrmp.CustomerForm.SQLServerDAL
{
    using Model = TortaVia.NetTrmp.CustomerForm.Model.UseInfo;

    /// <summary>
    /// 数据访问类:UseInfo
    /// </summary>
    public partial class UseInfo : IUseInfo
    {

        #region  BasicMethod

        /// <summary>
        /// insertsql does not write DelSign, so whether Exists and Search see a newly added row
        /// depends on the value the table stores in that column.
        /// </summary>
        public static readonly string insertsql = @"insert into [CustomerForm_UseInfo]([UseId],[DirectShareId],[Priority],[TargetName],[EditFormId],[ViewFormId],[Remark],[CreatId],[CreatTime]) values (@UseId,@DirectShareId,@Priority,@TargetName,@EditFormId,@ViewFormId,@Remark,@CreatId,@CreatTime)";
        /// <summary>
        /// UseId appears only in the WHERE clause, so an update keeps the key. Every other listed
        /// column, including CreatId and CreatTime, is rewritten from the model.
        /// </summary>
        public static readonly string updatesql = @"update [CustomerForm_UseInfo] set [DirectShareId]=@DirectShareId,[Priority]=@Priority,[TargetName]=@TargetName,[EditFormId]=@EditFormId,[ViewFormId]=@ViewFormId,[Remark]=@Remark,[CreatId]=@CreatId,[CreatTime]=@CreatTime WHERE [UseId]=@UseId";
        public static SqlParameter[] GetModelPara(Model model)
        {
            // The nine parameters cover every placeholder of both statements. A fresh array is
            // built per call because a SqlParameter can sit in only one command's collection.
            SqlParameter[] parameters = {
					new SqlParameter("@UseId", SqlDbType.UniqueIdentifier,16){ SqlValue = model.UseId },
					new SqlParameter("@DirectShareId", SqlDbType.UniqueIdentifier,16){ SqlValue = model.DirectShareId },
					new SqlParameter("@Priority", SqlDbType.Int,4){ SqlValue = model.Priority},
					new SqlParameter("@TargetName", SqlDbType.NVarChar,128){ SqlValue = model.TargetName},
					new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier,16){ SqlValue = model.EditFormId},
					new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier,16){ SqlValue = model.ViewFormId},
					new SqlParameter("@Remark", SqlDbType.NVarChar,255){ SqlValue = model.Remark},
					new SqlParameter("@CreatId", SqlDbType.NVarChar,64){ SqlValue = model.CreatId},
					new SqlParameter("@CreatTime", SqlDbType.DateTime){ SqlValue = model.CreatTime }};
            return parameters;
        }
        /// <summary>
        /// 是否存在该记录
        /// </summary>
        public bool Exists(Guid UseId, Guid? DirectShareId, string TargetName, DateTime? CreatTime)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(@"SELECT count(1) FROM [CustomerForm_UseInfo]");
            // UseId is always required, and the other arguments narrow the count only when given.
            // For example, UseId plus TargetName "A" counts live rows with that id and exactly
            // that target name.
            strSql.Append(" WHERE  [UseId]=@UseId and [DelSign]=0 ");
            List<SqlParameter> lisp = new List<SqlParameter>();
            lisp.Add(new SqlParameter("@UseId", SqlDbType.UniqueIdentifier, 16) { Value = UseId });
            if (DirectShareId.HasValue)
            {
                strSql.Append(" AND [DirectShareId] = @DirectShareId ");
                lisp.Add(new SqlParameter("@DirectShareId", SqlDbType.UniqueIdentifier, 16) { Value = DirectShareId.Value });
            }
            // A null, empty or whitespace TargetName is ignored rather than matched against empty
            // names.
            if (!string.IsNullOrWhiteSpace(TargetName))
            {
                strSql.Append(" AND [TargetName] = @TargetName ");
                lisp.Add(new SqlParameter("@TargetName", SqlDbType.NVarChar, 128) { Value = TargetName });
            }
            if (CreatTime.HasValue)
            {
                strSql.Append(" AND [CreatTime] = @CreatTime ");
                lisp.Add(new SqlParameter("@CreatTime", SqlDbType.DateTime) { Value = CreatTime.Value });
            }
            return SqlHelper.Exists(strSql.ToString(), lisp.ToArray());
        }
        /// <summary>
        /// 增加一条数据
        /// </summary>
        public bool Add(Model model)
        {
            int rows = SqlHelper.ExecuteNonQuery(insertsql, GetModelPara(model));
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public bool Update(Model model)
        {

            // The update has no DelSign condition, so it also rewrites a soft-deleted row and
            // returns true for it. It returns false only when no row has that UseId.
            int rows = SqlHelper.ExecuteNonQuery(updatesql, GetModelPara(model));

            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 删除一条数据
        /// </summary>
        public bool Delete(Guid UseId)
        {

            // Rows are kept with DelSign 1 rather than removed. There is no DelSign condition
            // here, so deleting an already deleted id still returns true.
            string strSql = @"UPDATE [CustomerForm_UseInfo] SET [DelSign]=1 WHERE  [UseId]=@UseId ";
            SqlParameter[] paras = {new SqlParameter("@UseId", SqlDbType.UniqueIdentifier, 16) {Value = UseId }  };
            int rows = SqlHelper.ExecuteNonQuery(strSql, paras);
            if (rows > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public List<T> Search<T>(
            Guid? UseId,
             Guid? DirectShareId,
             int? Priority,
             string TargetName,
             Guid? EditFormId,
             Guid? ViewFormId,
             string Remark,
             string CreatId,
             DateTime? CreatTime,
            PageInfo pageInfo = null) where T : Model, new()
        {
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> sqlParameters = new List<SqlParameter>();
            // Filters are appended in a fixed order, each with its own parameter. With only UseId
            // and Priority given, the text ends in AND [UseId] = @UseId AND [Priority] =
            // @Priority, and the array holds those two parameters in that order.
            strSql.Append("SELECT * FROM [CustomerForm_UseInfo] WHERE [DelSign]=0 ");

            if (UseId.HasValue)
            {
                strSql.Append(" AND [UseId] = @UseId ");
                SqlParameter pUseId = new SqlParameter("@UseId", SqlDbType.UniqueIdentifier, 16) { SqlValue = UseId.Value };
                sqlParameters.Add(pUseId);
            }
            if (DirectShareId.HasValue)
            {
                strSql.Append(" AND [DirectShareId] = @DirectShareId ");
                SqlParameter pDirectShareId = new SqlParameter("@DirectShareId", SqlDbType.UniqueIdentifier, 16) { SqlValue = DirectShareId.Value };
                sqlParameters.Add(pDirectShareId);
            }
            if (Priority.HasValue)
            {
                strSql.Append(" AND [Priority] = @Priority ");
                SqlParameter pPriority = new SqlParameter("@Priority", SqlDbType.Int, 4) { SqlValue = Priority.Value };
                sqlParameters.Add(pPriority);
            }
            // TargetName, Remark and CreatId go to LIKE as given, with no wildcards added, so
            // partial matches need % in the value. TargetName is dropped when blank, while Remark
            // and CreatId are dropped only when null.
            if (!string.IsNullOrWhiteSpace(TargetName))
            {
                strSql.Append(" AND [TargetName] like @TargetName ");
                SqlParameter pTargetName = new SqlParameter("@TargetName", SqlDbType.NVarChar, 128) { SqlValue = TargetName };
                sqlParameters.Add(pTargetName);
            }
            if (EditFormId.HasValue)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter pEditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = EditFormId.Value };
                sqlParameters.Add(pEditFormId);
            }
            if (ViewFormId.HasValue)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter pViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16) { SqlValue = ViewFormId.Value };
                sqlParameters.Add(pViewFormId);
            }
            if (Remark != null)
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter pRemark = new SqlParameter("@Remark", SqlDbType.NVarChar, 255) { SqlValue = Remark };
                sqlParameters.Add(pRemark);
            }
            if (CreatId != null)
            {
                strSql.Append(" AND [CreatId] like @CreatId ");
                SqlParameter pCreatId = new SqlParameter("@CreatId", SqlDbType.NVarChar, 64) { SqlValue = CreatId };
                sqlParameters.Add(pCreatId);
            }
            // CreatTime is compared with =, so it matches only rows stored with that exact date
            // and time.
            if (CreatTime.HasValue)
            {
                strSql.Append(" AND [CreatTime] = @CreatTime ");
                SqlParameter pCreatTime = new SqlParameter("@CreatTime", SqlDbType.DateTime) { SqlValue = CreatTime.Value };
                sqlParameters.Add(pCreatTime);
            }
            SqlParameter[] p = sqlParameters.ToArray();
            // pageInfo may be null. DoPageInfo turns the builder into the SQL that runs, and the
            // same parameter array is passed along with it.
            string sql = SqlHelper.DoPageInfo(strSql, p, pageInfo);
            DataTable dt = SqlHelper.ExecuteDataTable(sql, p, CommandType.Text);
            return Model.DataTableToList<T>(dt);
        }
        /// <summary>
        /// Unlike the other Search, this one needs TargetName to equal target exactly and does no
        /// paging. It keeps a row only when the database function IsInShareExIP returns 1 for the
        /// row's DirectShareId, the given username and companyId, and a fixed 0.
        /// </summary>
        public List<T> Search<T>(string target, string username,string companyId) where T : Model, new()
        {
            string strSql = @"SELECT * FROM [CustomerForm_UseInfo] WHERE [DelSign]=0 and  [TargetName] = @TargetName and [dbo].IsInShareExIP([DirectShareId],@Username,@CompanyID,0)=1"; 
            // The parameter order differs from the placeholder order in the text. This works
            // because SqlClient binds named parameters by name.
            SqlParameter[] paras =  {  new SqlParameter("@Username", SqlDbType.NVarChar) { SqlValue = username  }, 
                                       new SqlParameter("@CompanyID", SqlDbType.VarChar, 128) { SqlValue = companyId }, 
                                       new SqlParameter("@TargetName", SqlDbType.NVarChar, 128) { SqlValue = target  } };
            DataTable dt = SqlHelper.ExecuteDataTable(strSql, paras);
            return Model.DataTableToList<T>(dt);
        }
        #endregion  BasicMethod
    }
}
