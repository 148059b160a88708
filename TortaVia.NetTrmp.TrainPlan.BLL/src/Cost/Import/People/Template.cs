/*
 * Produces an empty table whose header row holds the three columns that the payee import expects,
 * for use as a download template.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost.Import.People
{
    /// <summary>
    /// 领款人员导入模板
    /// </summary>
    public class Template : TraMSExportBase
    {
        /// <summary>
        /// 数据准备
        /// </summary>
        protected override bool PrepareData()
        {
            #region 表头

            // These names and their order must match GetColomns in the import.
            string[] tableHead = new string[] { "人员工号", "人员名称", "领款金额" };

            TableValue = new DataTable();
            foreach (string th in tableHead)
            {
                TableValue.Columns.Add(th);
            }
            #endregion
            return true;
        }
    }
}
