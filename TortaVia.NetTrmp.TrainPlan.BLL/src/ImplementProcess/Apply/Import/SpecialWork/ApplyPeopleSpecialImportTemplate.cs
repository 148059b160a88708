/*
 * Builds the blank template for the special-operation worker import: an empty DataTable with the
 * six headers ApplyPeopleSpecialImport reads, assigned to TableValue.
 */
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import.SpecialWork
{
    /// <summary>
    /// 特种作业批量导入取证申报模板
    /// </summary>
    public class ApplyPeopleSpecialImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            var Titles = new string[] {"工号","姓名","身份证号码", "文化程度","人员类别","用工形式" };
            TableValue = new DataTable();
            foreach (var title in Titles)
            {
                TableValue.Columns.Add(title);
            }
            return true;
        }
    }
}
