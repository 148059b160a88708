/*
 * Looks up permissions and the users holding them through the role tables, with raw SQL run by
 * SqlHelper. A user reaches a permission through tdcom_UserPermission → tdcom_RolePermission. The
 * role counts when its RoleID is 0 or less, or when its tdcom_RoleGroup row has IsActive = 1.
 * Results come back either mapped to PermissionInfo or as a DataTable of usernames.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using TortaVia.NetTrmp.Common.DBUtility;
using TortaVia.NetTrmp.Common.Model.Permission;

namespace TortaVia.NetTrmp.Common.BLL.Permission
{
    /// <summary>
    /// 权限（主数据库表 tdcom_Permission）。用户经角色得到权限：tdcom_UserPermission（用户-角色）、
    /// tdcom_RolePermission（角色-权限）；RoleID &gt; 0 的角色须在 tdcom_RoleGroup 中有效。
    /// </summary>
    public static class Permissions
    {
        /// <summary>
        /// 用户在系统 systemId 中的权限；管理员有该系统的全部权限。按 ClassOrder、PermissionID 排序
        /// </summary>
        public static List<PermissionInfo> GetPermissionsByUser(bool isAdmin, string username, int systemId)
        {
            // The left join keeps roles that have no tdcom_RoleGroup row. Those pass only through
            // "up.RoleID <= 0", since rg.IsActive is NULL for them.
            string sql = isAdmin
                ? "select * from tdcom_Permission where SystemId=@SystemId order by ClassOrder,PermissionID"
                : @"select * from tdcom_Permission where SystemId=@SystemId and PermissionID in (
select rp.PermissionID from tdcom_UserPermission up inner join tdcom_RolePermission rp on rp.RoleID = up.RoleID
left join tdcom_RoleGroup rg on up.RoleID = rg.RoleID where up.Username=@Username and (up.RoleID <= 0 or rg.IsActive = 1)) order by ClassOrder,PermissionID";
            // @Username is sent even for the admin query, which does not reference it. A null
            // username becomes DBNull, and the non-admin query then matches no one.
            var table = SqlHelper.ExecuteDataTable(sql, new[]
            {
                new SqlParameter("@SystemId", SqlDbType.Int) { Value = systemId },
                new SqlParameter("@Username", SqlDbType.VarChar, 20) { Value = (object)username ?? System.DBNull.Value },
            });
            return ModelMapper.ToList<PermissionInfo>(table);
        }

        /// <summary>
        /// 有权限 permissionId 的用户（列 Username），只含所在机构ID以 companyPrefix 开头的
        /// （companyPrefix 为 "机构ID:" 时即该机构及其下级）
        /// </summary>
        public static DataTable GetUserNameByPermissionId(int permissionId, string companyPrefix)
        {
            // Appending ':' to the company ID lets one prefix match a company and its
            // sub-companies. Example: prefix "01:03:" matches a user in 01:03 ("01:03:") and one
            // in 01:03:02 ("01:03:02:"), but not one in 01:04. A null prefix becomes "", so the
            // pattern is "%" and every company matches. distinct collapses users who hold the
            // permission through several roles.
            return SqlHelper.ExecuteDataTable(@"select distinct up.Username from tdcom_UserPermission up
inner join tdcom_RolePermission rp on rp.RoleID = up.RoleID
left join tdcom_RoleGroup rg on up.RoleID = rg.RoleID
inner join People p on p.Username = up.Username
where rp.PermissionID=@PermissionID and (up.RoleID <= 0 or rg.IsActive = 1) and (p.Company + ':') like @Prefix + '%'", new[]
            {
                new SqlParameter("@PermissionID", SqlDbType.Int) { Value = permissionId },
                new SqlParameter("@Prefix", SqlDbType.VarChar, 100) { Value = companyPrefix ?? "" },
            });
        }
    }
}
