/*
 * Manages organisation records in the main database's Company table, whose IDs encode the
 * hierarchy as colon-separated segments. Writes use typed parameters from Parameters and evict the
 * cached model. Reads mostly go through GetModelByCache, and the name and path helpers are built
 * on it. Path rebuilds the ancestor chain from the prefixes of an ID, and ManagementAuthority and
 * Search's subCompanyOf filter rely on the same prefix rule.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.BLL
{
    /// <summary>
    /// 机构（主数据库表 Company）。机构ID为层级编码：下级机构的ID = 上级ID + ":" + 序号。
    /// </summary>
    public static class Company
    {
        /// <summary>
        /// GetModelByCache, Update and Delete all use this key, so a write evicts exactly the entry
        /// that a read stored.
        /// </summary>
        private static string CacheKey(string id) => "CommonCompanyModel-" + id;

        /// <summary>
        /// 增加一个机构
        /// </summary>
        public static bool Add(Model.Company model)
        {
            // Returns true when at least one row was inserted. No cache entry is touched, since a
            // missing ID is never cached.
            return SqlHelper.ExecuteNonQuery("insert into Company(ID,Name,Parent,State,LinkId) values (@ID,@Name,@Parent,@State,@LinkId)", Parameters(model)) > 0;
        }

        /// <summary>
        /// 更新一个机构（按 LinkId 找到的机构改了ID时，用原 ID 定位不到，故按 LinkId 或 ID 更新）
        /// </summary>
        public static bool Update(Model.Company model)
        {
            // With a LinkId, the row is located by LinkId and its ID can be rewritten. Without
            // one, the ID is the lookup key and cannot change.
            string sql = string.IsNullOrEmpty(model.LinkId)
                ? "update Company set Name=@Name,Parent=@Parent,State=@State where ID=@ID"
                : "update Company set ID=@ID,Name=@Name,Parent=@Parent,State=@State where LinkId=@LinkId";
            bool result = SqlHelper.ExecuteNonQuery(sql, Parameters(model)) > 0;
            // The cache entry for the model's ID is cleared after the write whether or not any row
            // changed; the null-conditional skips this when no cache is configured.
            NetTrmpEnvironment.InProcessCache?.Remove(CacheKey(model.ID));
            return result;
        }

        /// <summary>
        /// 删除一个机构
        /// </summary>
        public static bool Delete(string id)
        {
            bool result = SqlHelper.ExecuteNonQuery("delete from Company where ID=@ID", new[] { new SqlParameter("@ID", SqlDbType.VarChar, 100) { Value = id } }) > 0;
            NetTrmpEnvironment.InProcessCache?.Remove(CacheKey(id));
            return result;
        }

        private static SqlParameter[] Parameters(Model.Company model)
        {
            // Null optional fields are sent as DBNull, so those columns are stored as NULL.
            return new[]
            {
                new SqlParameter("@ID", SqlDbType.VarChar, 100) { Value = model.ID },
                new SqlParameter("@Name", SqlDbType.NVarChar, 100) { Value = (object)model.Name ?? System.DBNull.Value },
                new SqlParameter("@Parent", SqlDbType.VarChar, 100) { Value = (object)model.Parent ?? System.DBNull.Value },
                new SqlParameter("@State", SqlDbType.Int) { Value = (object)model.State ?? System.DBNull.Value },
                new SqlParameter("@LinkId", SqlDbType.VarChar, 50) { Value = (object)model.LinkId ?? System.DBNull.Value },
            };
        }

        /// <summary>
        /// 按ID取机构，不存在时为 null
        /// </summary>
        public static Model.Company GetModel(string id)
        {
            if (string.IsNullOrWhiteSpace(id)) return null;
            var table = SqlHelper.ExecuteDataTable("select * from Company where ID=@ID", new[] { new SqlParameter("@ID", SqlDbType.VarChar, 100) { Value = id } });
            return table.Rows.Count == 0 ? null : ModelMapper.ToModel<Model.Company>(table.Rows[0]);
        }

        /// <summary>
        /// 按ID取机构（进程内缓存）；不存在的不缓存
        /// </summary>
        public static Model.Company GetModelByCache(string id)
        {
            if (string.IsNullOrWhiteSpace(id)) return null;
            // With no cache configured, this becomes a plain GetModel call every time.
            var cache = NetTrmpEnvironment.InProcessCache;
            var model = cache?.Get(CacheKey(id)) as Model.Company;
            if (model == null)
            {
                model = GetModel(id);
                // Missing companies are not cached, so a company added later is found on the next
                // call.
                if (model != null && cache != null) cache.Insert(CacheKey(id), model);
            }
            return model;
        }

        /// <summary>
        /// 机构是否存在
        /// </summary>
        public static bool IsCompanyID(string id)
        {
            return GetModelByCache(id) != null;
        }

        /// <summary>
        /// 机构名称；机构不存在时为空串
        /// </summary>
        public static string GetCompanyNameByID(string id)
        {
            return GetModelByCache(id)?.Name ?? "";
        }

        /// <summary>
        /// 上级机构ID
        /// </summary>
        public static string GetParentCompanyID(string id)
        {
            return GetModelByCache(id)?.Parent;
        }

        /// <summary>
        /// "上级名称:本级名称"；没有上级时只是本级名称，机构不存在时为空串
        /// </summary>
        public static string GetCompanyNameWithParent(string id)
        {
            var model = GetModelByCache(id);
            if (model == null) return "";
            // A null or unknown Parent makes GetModelByCache return null, which gives just the
            // company's own name, e.g. "Sales" rather than "HQ:Sales".
            var parent = GetModelByCache(model.Parent);
            return parent == null ? model.Name : parent.Name + ":" + model.Name;
        }

        /// <summary>
        /// 从最上级到本级的各级名称，以 ":" 连接（"A:B:C"）
        /// </summary>
        public static string GetFullName(string id)
        {
            return string.Join(":", Path(id).Select(c => c.Name));
        }

        /// <summary>
        /// 各级名称（最上级除外，只有一级时为其名称），以 "/" 连接，供报表的"单位"一栏
        /// </summary>
        public static string GetCompanyLevelDetails(string id)
        {
            var path = Path(id);
            // Example: for "01:03:02" whose levels are named A, B and C, the result is "B/C". A
            // single-level path "01" gives "A", and an empty path gives an empty string.
            return string.Join("/", (path.Count > 1 ? path.Skip(1) : path).Select(c => c.Name));
        }

        /// <summary>
        /// 从最上级到本级的机构；ID "01:03:02" 依次为 "01"、"01:03"、"01:03:02"（不存在的级略去）
        /// </summary>
        private static List<Model.Company> Path(string id)
        {
            var list = new List<Model.Company>();
            if (string.IsNullOrWhiteSpace(id)) return list;
            // Splitting "01:03:02" gives three segments, and the loop rebuilds each prefix by
            // joining the first i of them.
            var parts = id.Split(':');
            for (int i = 1; i <= parts.Length; i++)
            {
                // Each level costs one cache lookup or query. A missing level is skipped, so the
                // list can have gaps.
                var model = GetModelByCache(string.Join(":", parts.Take(i)));
                if (model != null) list.Add(model);
            }
            return list;
        }

        /// <summary>
        /// 管理范围 range（机构ID）是否管辖机构 companyId：同一机构或其下级机构
        /// </summary>
        public static bool ManagementAuthority(string range, string companyId)
        {
            if (string.IsNullOrEmpty(range) || string.IsNullOrEmpty(companyId)) return false;
            // The ":" suffix stops a sibling that shares a textual prefix from matching: range
            // "01:1" governs "01:1:05" but not "01:12".
            return companyId == range || companyId.StartsWith(range + ":");
        }

        /// <summary>
        /// 有效（State=1）的直属下级机构，按ID排序
        /// </summary>
        public static List<Model.Company> GetActiveSubCompanys(string id)
        {
            // State 1 counts as active here. Only rows whose Parent equals id exactly are
            // returned, not deeper levels.
            return Search<Model.Company>(parent: id, state: 1, order: "ID");
        }

        /// <summary>
        /// 机构查询，未给的条件不参与
        /// </summary>
        /// <param name="id">机构ID</param>
        /// <param name="name">名称（精确）</param>
        /// <param name="parent">上级机构ID</param>
        /// <param name="subCompanyOf">此机构及其全部下级</param>
        /// <param name="linkId">4.0 平台机构ID</param>
        /// <param name="searchText">名称包含</param>
        /// <param name="state">状态</param>
        /// <param name="order">排序列（ID、Name），默认 ID</param>
        /// <param name="pageInfo">分页</param>
        public static List<T> Search<T>(string id = null, string name = null, string parent = null, string subCompanyOf = null, string linkId = null, string searchText = null, int? state = null, string order = null, PageInfo pageInfo = null) where T : Model.Company, new()
        {
            // "where 1=1" lets every optional filter be appended in the same " and ..." form.
            var sql = new StringBuilder("select * from Company where 1=1");
            var ps = new List<SqlParameter>();
            if (id != null) { sql.Append(" and ID=@ID"); ps.Add(new SqlParameter("@ID", SqlDbType.VarChar, 100) { Value = id }); }
            if (name != null) { sql.Append(" and Name=@Name"); ps.Add(new SqlParameter("@Name", SqlDbType.NVarChar, 100) { Value = name }); }
            if (parent != null) { sql.Append(" and Parent=@Parent"); ps.Add(new SqlParameter("@Parent", SqlDbType.VarChar, 100) { Value = parent }); }
            // Matches the company itself or any ID starting with it plus ":", the SQL form of
            // ManagementAuthority.
            if (subCompanyOf != null) { sql.Append(" and (ID=@Sub or ID like @Sub + ':%')"); ps.Add(new SqlParameter("@Sub", SqlDbType.VarChar, 100) { Value = subCompanyOf }); }
            if (linkId != null) { sql.Append(" and LinkId=@LinkId"); ps.Add(new SqlParameter("@LinkId", SqlDbType.VarChar, 50) { Value = linkId }); }
            // An empty searchText is ignored. The other filters apply whenever they are non-null,
            // so an empty name still filters for Name=''.
            if (!string.IsNullOrEmpty(searchText)) { sql.Append(" and Name like '%' + @SearchText + '%'"); ps.Add(new SqlParameter("@SearchText", SqlDbType.NVarChar, 100) { Value = searchText }); }
            if (state != null) { sql.Append(" and State=@State"); ps.Add(new SqlParameter("@State", SqlDbType.Int) { Value = state }); }
            string text = sql.ToString();
            // With paging, SqlHelper.DoPageInfo produces the query text and the order argument is
            // not applied here. Without paging, any order other than "Name" sorts by ID.
            if (pageInfo != null)
                text = SqlHelper.DoPageInfo(text, ps.ToArray(), pageInfo);
            else
                text += order == "Name" ? " order by Name" : " order by ID";
            return ModelMapper.ToList<T>(SqlHelper.ExecuteDataTable(text, ps));
        }
    }
}
