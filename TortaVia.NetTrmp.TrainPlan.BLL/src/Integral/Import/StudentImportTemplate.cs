/*
 * Produces an empty import template: a table with the column headers the points import reads and
 * no rows.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using System.Data;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral.Import
{
    public class StudentImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            // 年份 is included because the importer reads it.
            string[] column = new string[] { "用户编码", "姓名", "年份", "月份", "积分类型", "得分", "备注" };

            TableValue = new DataTable();
            foreach (string item in column)
            {
                TableValue.Columns.Add(item);
            }

            return true;
        }
    }
}
