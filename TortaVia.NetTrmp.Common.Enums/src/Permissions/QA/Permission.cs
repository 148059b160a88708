/*
 * Two permission codes, 70101 and 70102, which are consecutive within one numeric block.
 */
namespace TortaVia.NetTrmp.Common.Enums.Permissions.QA
{
    public enum Permission
    {
        QAQuestion = 70101,
        QAMaster = 70102
    }
}
