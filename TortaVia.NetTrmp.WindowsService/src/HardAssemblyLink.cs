/*
 * Holds a static field typed AuditSetProjState, which makes this assembly reference the
 * TrainPlan.BLL library.
 */
using TortaVia.NetTrmp.TrainPlan.BLL;

namespace TortaVia.NetTrmp.WindowsService
{
    static class HardAssemblyLink
    {
        static AuditSetProjState AuditSetProjState;
    }
}
