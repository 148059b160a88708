/*
 * Builds the blank sheet for the special-application result import: an empty DataTable with the
 * nine headers, in the same order, that SpecialApplyImport reads.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// 特种申请
    /// </summary>
    public class SpecialApplyTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] Colums = new string[] { "工号", "姓名", "合格/不合格/未上课", "取复证日期", "有效日期", "证书编号", "发证单位", "学分性质", "年份" };
            this.TableValue = new DataTable();//创建列
            foreach (string colum in Colums)
            {
                this.TableValue.Columns.Add(colum);
            }
            return true;
        }
    }
}
