/*
 * Builds an empty table with only the 人员工号, 姓名, 培训日期 and 成绩 headers that PeopelImplementImport
 * reads, as the upload template for training participants and their scores.
 */
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Import
{
    /// <summary>
    /// 导入月月练兵 - 练兵实施人员数据 - 导出导入模板
    /// </summary>
    public class PeopelImplementImportTemplate : TraMSExportBase
    {
        /// <summary>
        /// 数据准备
        /// </summary>
        /// <returns></returns>
        protected override bool PrepareData()
        {
            //列信息
            string[] columns = new string[]
            {
                "人员工号", "姓名", "培训日期", "成绩"
            };
            //准备需要导出的数据
            this.TableValue = new System.Data.DataTable();

            foreach (string col in columns)
            {
                this.TableValue.Columns.Add(col);
            }
            return true;
        }
    }
}
