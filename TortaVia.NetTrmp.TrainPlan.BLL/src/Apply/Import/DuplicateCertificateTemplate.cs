/*
 * Produces an empty import template whose ten column headers match those
 * DuplicateCertificateImport reads by name.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply.Import
{
    /// <summary>
    /// 员工培训-变更管理-员工取、验证数据（模板下载）
    /// </summary>
    public class DuplicateCertificateTemplate: TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] columns = { "员工号", "姓名", "证书等级", "取证时间", "到期时间", "发证机关", "考核成绩", "类别", "证书编号", "证书名称" };
            base.TableValue = new DataTable();
            foreach (string Column in columns)
            { base.TableValue.Columns.Add(Column); }

            return true;
        }
    }
}
