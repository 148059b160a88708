/*
 * Builds the blank course-import template: an empty DataTable with the same nine headers, in the
 * same order, as the default column set the course import reads, never the evaluation-score
 * variant.
 */
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Import
{
    /// <summary>
    /// 课程导入模板
    /// </summary>
    public class CourseImportTemplete : TraMSExportBase
    {
        #region 准备数据
        protected override bool PrepareData()
        {
            string[] colomns = new string[] { "课程名称", "授课教师（工号/身份证号）", "课酬（每课时）", "授课课时", "课酬来源", "开始时间", "结束时间", "授课类型", "备注" };
            //---定义模板
            //1.定义表
            base.TableValue = new DataTable();
            //2.定义列名
            foreach (var item in colomns)
            {
                base.TableValue.Columns.Add(item);
            }
            return true;
        }
        #endregion

    }
}
