/*
 * Declares a SQLServerDAL type, so this project must reference that assembly.
 */
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL;

namespace TortaVia.NetTrmp.TrainPlan.DALFactory
{
    internal static class DoNotUse
    {
        static Salary salary;
    }
}
