/*
 * Produces an empty template with fifteen Chinese column headers, a layout different from the ten
 * columns DuplicateCertificateImport reads.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply.Import
{
    /// <summary>
    /// 员工培训-变更管理-员工取、验证数据（模板下载）
    /// </summary>
    public class DuplicateCertificateTemplateZh: TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] columns = { "员工号", "姓名", "代码", "类别", "考核日期", "理论成绩", "实操成绩", "更新日期", "发证日期", "复审日期", "证号", "证书名称", "理论考试视频", "实操考试视频", "备注" };
            base.TableValue = new DataTable();
            foreach (string Column in columns)
            { base.TableValue.Columns.Add(Column); }

            return true;
        }
    }
}
