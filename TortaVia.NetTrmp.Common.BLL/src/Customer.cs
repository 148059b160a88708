/*
 * Queries the main database's Customer table and works out which customer, and so which
 * business-database token, a company belongs to. It uses Company.ManagementAuthority to compare
 * the hierarchical company IDs.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.Common.BLL
{
    /// <summary>
    /// 客户（主数据库表 Customer）。每个客户有自己的业务数据库（CustomerToken），
    /// 其所属机构及全部下级机构的业务都在这个客户下。
    /// </summary>
    public static class Customer
    {
        /// <summary>
        /// 客户查询，未给的条件不参与
        /// </summary>
        public static List<T> Search<T>(string customerToken = null, string customerCompanyId = null, PageInfo pageInfo = null) where T : Model.Customer, new()
        {
            var sql = new StringBuilder("select * from Customer where 1=1");
            var ps = new List<SqlParameter>();
            if (customerToken != null) { sql.Append(" and CustomerToken=@CustomerToken"); ps.Add(new SqlParameter("@CustomerToken", SqlDbType.VarChar, 100) { Value = customerToken }); }
            if (customerCompanyId != null) { sql.Append(" and CustomerCompanyId=@CustomerCompanyId"); ps.Add(new SqlParameter("@CustomerCompanyId", SqlDbType.VarChar, 100) { Value = customerCompanyId }); }
            // Unpaged results are sorted by CustomerCompanyId, and paged queries are left to
            // SqlHelper.DoPageInfo.
            string text = pageInfo == null ? sql.Append(" order by CustomerCompanyId").ToString() : SqlHelper.DoPageInfo(sql.ToString(), ps.ToArray(), pageInfo);
            return ModelMapper.ToList<T>(SqlHelper.ExecuteDataTable(text, ps));
        }

        /// <summary>
        /// 机构所属的客户：所属机构是该机构本身或其最近上级的客户；没有时为 null
        /// </summary>
        public static Model.Customer GetRelatedCustomer(string companyId)
        {
            if (string.IsNullOrEmpty(companyId)) return null;
            // Loads every customer and keeps those whose company is the given one or one of its
            // ancestors; the longest CustomerCompanyId is the nearest. Example: customers on "01"
            // and "01:03" both cover "01:03:02", and "01:03" wins.
            return Search<Model.Customer>()
                .Where(c => !string.IsNullOrEmpty(c.CustomerCompanyId) && Company.ManagementAuthority(c.CustomerCompanyId, companyId))
                .OrderByDescending(c => c.CustomerCompanyId.Length)
                .FirstOrDefault();
        }

        /// <summary>
        /// 机构所属客户的口令；没有时为 null
        /// </summary>
        public static string GetUserCustomerTokenByCompany(string companyId)
        {
            // Returns null when companyId is empty or no customer covers it.
            return GetRelatedCustomer(companyId)?.CustomerToken;
        }
    }
}
