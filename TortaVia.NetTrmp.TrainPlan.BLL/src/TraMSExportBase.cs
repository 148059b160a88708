/*
 * Base class for the assessment-management Excel exports. It adds one helper that records an error
 * entry in the inherited Errors list.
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
    /// 考核管理 导出Excel 基类
    /// </summary>
    public abstract class TraMSExportBase : Export
    {
        /// <summary>
        /// 添加错误信息
        /// </summary>
        /// <param name="line">行数</param>
        /// <param name="msg">错误信息</param>
        protected void ShowError(int line, string msg)
        {
            // Error code -1 marks the entry. The line number is stored exactly as passed in,
            // whereas the import base stores one more than it is given.
            Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = line, ShowMessage = msg });
        }
    }
}
