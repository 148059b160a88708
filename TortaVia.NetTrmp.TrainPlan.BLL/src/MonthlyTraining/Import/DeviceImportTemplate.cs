
/*
 * Builds the blank import template: an empty table whose three column headers match the column
 * names DeviceImport reads.
 */
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Import
{
    /// <summary>
    /// 装置信息模板导入
    /// </summary>
    public class DeviceImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            //准备头
            string[] header = new string[]{
                "装置名称",
                "所属部门Id",//DeviceImport 用此值匹配部门
                "所属部门"
            };

            // Column order and exact names must stay in step with DeviceImport.GetColomns.
            TableValue = new System.Data.DataTable();
            foreach (string colName in header)
            {
                TableValue.Columns.Add(colName);
            }
            return true;
        }
    }
}
