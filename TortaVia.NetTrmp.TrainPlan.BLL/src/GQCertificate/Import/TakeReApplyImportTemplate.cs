/*
 * Builds the blank import template as an empty DataTable in TableValue, whose columns are the same
 * thirteen headings TakeReApplyImport reads, so a filled copy can be imported directly.
 */
using System.Data;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    public class TakeReApplyImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            //定义列集合
            string[] columnVal = new string[] { "工号", "姓名", "合格/不合格/未上课", "成绩应知", "成绩应会", "成绩安全", "取复证日期", "有效日期", "类别", "证书编号", "发证单位", "学分性质", "年份" };
            TableValue = new DataTable();
            //保存列集合
            foreach (string col in columnVal)
            {
                TableValue.Columns.Add(col);
            }
            return true;
        }

    }
}
