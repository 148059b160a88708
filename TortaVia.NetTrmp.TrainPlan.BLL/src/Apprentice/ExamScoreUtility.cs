/*
 * Builds the column headers of an exam score template: four fixed columns for username, name,
 * organization and organization code, then one column per exam type of the apprentice module,
 * ordered by OrderNum.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    public class ExamScoreUtility
    {
        public static List<string> GetExamScoreTempleteColumns(string customerToken)
        {
            var cols = new List<string>();

            //获取考核类型
            var examTypes = TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType
                .Search<TortaVia.NetTrmp.TrainPlan.Model.Common.CostType>(customerToken, null, (int)TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId.TrainApperntice, null, null, null, null, null, false, null, false, null, 0, null)
                .OrderBy(p => p.OrderNum);

            cols.Add("用户名");
            cols.Add("姓名");
            cols.Add("所属机构");
            cols.Add("机构编码");

            // Uses the same CostType query and ordering as EmployeeInfo.GetEmployeeList, so these
            // columns line up with each employee's Scores.
            foreach (var item in examTypes)
            {
                cols.Add(item.Name + "教育成绩(分)");
            }

            return cols;
        }
    }
}
