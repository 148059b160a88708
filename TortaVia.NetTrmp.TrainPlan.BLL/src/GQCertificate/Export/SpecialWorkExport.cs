/*
 * Declares an Excel export with a customer token and search text and no data preparation of its
 * own.
 */
using TortaVia.Office.Excel;
using TortaVia.Utility;
using System.Net.Http;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    public class SpecialWorkExport : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public string SearchText { get; set; }
    }
}
