/*
 * Holds a single permission code, IntegralManage, with the value 130001.
 */
namespace TortaVia.NetTrmp.Common.Enums.Permissions.Integral
{
    public enum Permission
    {
        IntegralManage = 130001
    }
}
