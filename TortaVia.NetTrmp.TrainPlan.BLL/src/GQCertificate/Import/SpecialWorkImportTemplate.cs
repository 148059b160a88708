/*
 * Builds the blank two-column sheet, 员工号 and 姓名, that SpecialWorkImport reads.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    public class SpecialWorkImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] Colums = new string[] { "员工号", "姓名" };
            this.TableValue = new DataTable();//创建列
            foreach (string colum in Colums)
            {
                this.TableValue.Columns.Add(colum);
            }
            return true;
        }


    }
}
