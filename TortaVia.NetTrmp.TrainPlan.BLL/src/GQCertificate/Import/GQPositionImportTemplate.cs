/*
 * Position import template. All of its behaviour comes from ExcelCompanyExport.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    public class GQPositionImportTemplate : ExcelCompanyExport
    {
    }
}
