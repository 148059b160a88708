/*
 * Builds the blank certificate bulk-import template: the base export gets a table holding only the
 * fourteen header columns users fill in.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    //创建强改证书批量导入模板
    public class CertificateImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] colomns = new string[]
            {
                "员工账号", "姓名", "所属机构", "证书编号", "证号", "证书名称", "证书类型", "证书类别",
                "证书等级", "考核学分", "发证机关", "获证时间", "到期时间", "所属年份"
            };
            TableValue = new DataTable();
            foreach (string dc in colomns)
            {
                TableValue.Columns.Add(dc);
            }
            // The table has no rows, so only the headers are exported.
            return true;
        }
    }
}
