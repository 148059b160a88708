/*
 * Base class for the assessment-management Excel imports. Derived importers record row errors
 * through ShowError and can read ErrorCount to see whether any were recorded.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.Profile;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.Office.Excel;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.Utility.Process;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 考核管理 导入Excel 基类
    /// </summary>
    public abstract class TraMSImportBase : Import
    {
        /// <summary>
        /// 添加错误信息
        /// </summary>
        /// <param name="line">行数</param>
        /// <param name="msg">错误信息</param>
        protected void ShowError(int line, string msg)
        {
            Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = line + 1, ShowMessage = msg });
        }

        /// <summary>
        /// 错误信息条数
        /// </summary>
        protected int ErrorCount
        {
            // Reads the inherited Errors list directly, so it counts every entry in that list,
            // including any not added through ShowError.
            get { return Errors.Count; }
        }
    }
}
