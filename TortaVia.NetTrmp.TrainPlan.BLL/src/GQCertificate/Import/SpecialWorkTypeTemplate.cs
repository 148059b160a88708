/*
 * Builds the blank sheet for the special-operation item import: an empty DataTable with the four
 * headers, in the same order, that SpecialWorkTypeImport reads.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// 特种作业条目
    /// </summary>
    public class SpecialWorkTypeTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] Colums = new string[] { "特种作业名称", "项目名称", "类型", "备注" };
            this.TableValue = new DataTable();//创建列
            foreach (string colum in Colums)
            {
                this.TableValue.Columns.Add(colum);
            }
            return true;
        }


    }
}
