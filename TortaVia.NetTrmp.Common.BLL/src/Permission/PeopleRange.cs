/*
 * Reads and writes rows of PeopleRange with SQL built in place and run through SqlHelper, mapping
 * single rows with ModelMapper. Add and Update share the Parameters helper, so the column set and
 * types are declared once. GetRange answers which company a user manages: the first active range
 * row, or, when there is none, the user's own company from People.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.BLL.Permission
{
    /// <summary>
    /// 人员的管理范围（主数据库表 PeopleRange）
    /// </summary>
    public static class PeopleRange
    {
        /// <summary>
        /// 查询，未给的条件不参与；按 ID 排序
        /// </summary>
        public static DataTable Search(string username = null, string companyID = null, PageInfo pageInfo = null)
        {
            // "where 1=1" lets each optional filter be appended as " and …" without tracking
            // whether it is the first.
            var sql = new StringBuilder("select * from PeopleRange where 1=1");
            var ps = new List<SqlParameter>();
            if (username != null) { sql.Append(" and Username=@Username"); ps.Add(new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = username }); }
            if (companyID != null) { sql.Append(" and CompanyID=@CompanyID"); ps.Add(new SqlParameter("@CompanyID", SqlDbType.VarChar, 100) { Value = companyID }); }
            // Unpaged queries get " order by ID" here. Paged ones are handed whole to DoPageInfo,
            // which receives the same parameters and returns the text to run.
            string text = pageInfo == null ? sql.Append(" order by ID").ToString() : SqlHelper.DoPageInfo(sql.ToString(), ps.ToArray(), pageInfo);
            // The same parameter list goes with the paged and the unpaged text, so every parameter
            // DoPageInfo's text refers to must already be in ps.
            return SqlHelper.ExecuteDataTable(text, ps);
        }

        /// <summary>
        /// 按ID取，不存在时为 null
        /// </summary>
        public static Model.Permission.PeopleRange GetModel(int id)
        {
            var table = SqlHelper.ExecuteDataTable("select * from PeopleRange where ID=@ID", new[] { new SqlParameter("@ID", SqlDbType.Int) { Value = id } });
            return table.Rows.Count == 0 ? null : ModelMapper.ToModel<Model.Permission.PeopleRange>(table.Rows[0]);
        }

        /// <summary>
        /// 增加，返回影响的行数
        /// </summary>
        public static int Add(Model.Permission.PeopleRange model)
        {
            // The caller supplies ID explicitly, so the insert does not assign it.
            return SqlHelper.ExecuteNonQuery("insert into PeopleRange(ID,Username,CompanyID,ApplyRange,Flag) values (@ID,@Username,@CompanyID,@ApplyRange,@Flag)", Parameters(model));
        }

        public static bool Update(Model.Permission.PeopleRange model)
        {
            // Matches on ID; true when at least one row changed, false when no row has that ID.
            return SqlHelper.ExecuteNonQuery("update PeopleRange set Username=@Username,CompanyID=@CompanyID,ApplyRange=@ApplyRange,Flag=@Flag where ID=@ID", Parameters(model)) > 0;
        }

        /// <summary>
        /// 用户的管理范围（机构ID）：有效（Flag=1）的范围，没有时为其所在机构
        /// </summary>
        public static string GetRange(string username)
        {
            // ExecuteScalar takes the first column of the first row. With "order by ID", the
            // active row with the lowest ID wins when a user has several.
            var value = SqlHelper.ExecuteScalar("select CompanyID from PeopleRange where Username=@Username and Flag=1 order by ID",
                new[] { new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = username } });
            // No active row (null) or a null CompanyID (DBNull) falls back to the user's own
            // company, which itself is null for an unknown user.
            return value == null || value == System.DBNull.Value ? People.GetCompanyIDByUsername(username) : value.ToString();
        }

        /// <summary>
        /// Null strings become DBNull.Value so the columns are written as SQL NULL; ID and Flag are
        /// always sent as given.
        /// </summary>
        private static SqlParameter[] Parameters(Model.Permission.PeopleRange model)
        {
            return new[]
            {
                new SqlParameter("@ID", SqlDbType.Int) { Value = model.ID },
                new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = (object)model.Username ?? System.DBNull.Value },
                new SqlParameter("@CompanyID", SqlDbType.VarChar, 100) { Value = (object)model.CompanyID ?? System.DBNull.Value },
                new SqlParameter("@ApplyRange", SqlDbType.VarChar, 100) { Value = (object)model.ApplyRange ?? System.DBNull.Value },
                new SqlParameter("@Flag", SqlDbType.Int) { Value = model.Flag },
            };
        }
    }
}
