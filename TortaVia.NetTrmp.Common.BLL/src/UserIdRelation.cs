/*
 * Reads and writes UserIdRelation rows, which pair a username with a numeric UserId and a DelSign.
 * Search builds a filtered select and maps the rows with ModelMapper into any subclass of the
 * model; GetModel takes the first match for a username. Add and Update share one parameter
 * builder, and Update locates the row by username.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.DBUtility;

namespace TortaVia.NetTrmp.Common.BLL
{
    /// <summary>
    /// 用户名与 4.0 平台用户ID的对应（主数据库表 UserIdRelation）
    /// </summary>
    public static class UserIdRelation
    {
        /// <summary>
        /// 查询，未给的条件不参与
        /// </summary>
        public static List<T> Search<T>(string username = null, int? userID = null, int? delSign = null) where T : Model.UserIdRelation, new()
        {
            // "where 1=1" lets each optional filter be appended with " and ". With no filters
            // given, every row is returned.
            var sql = new StringBuilder("select * from UserIdRelation where 1=1");
            var ps = new List<SqlParameter>();
            if (username != null) { sql.Append(" and Username=@Username"); ps.Add(new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = username }); }
            if (userID != null) { sql.Append(" and UserId=@UserId"); ps.Add(new SqlParameter("@UserId", SqlDbType.Int) { Value = userID }); }
            if (delSign != null) { sql.Append(" and DelSign=@DelSign"); ps.Add(new SqlParameter("@DelSign", SqlDbType.Int) { Value = delSign }); }
            // T may be a subclass of Model.UserIdRelation: extra writable properties are filled
            // from columns of the same name.
            return ModelMapper.ToList<T>(SqlHelper.ExecuteDataTable(sql.ToString(), ps));
        }

        /// <summary>
        /// 按用户名取对应，不存在时为 null
        /// </summary>
        public static Model.UserIdRelation GetModel(string username)
        {
            // The query has no order by, so if several rows share the username, which one comes
            // first is not fixed.
            return Search<Model.UserIdRelation>(username).FirstOrDefault();
        }

        public static bool Add(Model.UserIdRelation model)
        {
            return SqlHelper.ExecuteNonQuery("insert into UserIdRelation(Username,UserId,DelSign) values (@Username,@UserId,@DelSign)", Parameters(model)) > 0;
        }

        /// <summary>
        /// 按用户名更新
        /// </summary>
        public static bool Update(Model.UserIdRelation model)
        {
            // Username is the key here, so this cannot change a username; false means no row had
            // it.
            return SqlHelper.ExecuteNonQuery("update UserIdRelation set UserId=@UserId,DelSign=@DelSign where Username=@Username", Parameters(model)) > 0;
        }

        /// <summary>
        /// Shared by Add and Update; the values are placed into the parameters as they stand.
        /// </summary>
        private static SqlParameter[] Parameters(Model.UserIdRelation model)
        {
            return new[]
            {
                new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = model.Username },
                new SqlParameter("@UserId", SqlDbType.Int) { Value = model.UserId },
                new SqlParameter("@DelSign", SqlDbType.Int) { Value = model.DelSign },
            };
        }
    }
}
