/*
 * Two permission codes, 80101 and 80102, that share the 801 prefix.
 */
namespace TortaVia.NetTrmp.Common.Enums.Permissions.Artical
{
    public enum Permission
    {
        Artical = 80101,
        People = 80102
    }
}
