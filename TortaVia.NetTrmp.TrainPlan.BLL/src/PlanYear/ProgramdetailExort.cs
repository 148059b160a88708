/*
 * Turns a list of TrainImplementModel items into a numbered table for export, one row per item in
 * list order. PrepareData, which overrides Export, rebuilds TableValue on each call.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Office.Excel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    /// <summary>
    /// 导出培训明细
    /// </summary>
    public class ProgramdetailExort : Export
    {
        /// <summary>
        /// This must be assigned before PrepareData runs; a null list throws when it is enumerated.
        /// </summary>
        public List<TrainImplementModel> list { get; set; }

        protected override bool PrepareData()
        {
            

            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("培训名称");
            TableValue.Columns.Add("所属计划名称");
            TableValue.Columns.Add("状态");
            TableValue.Columns.Add("班主任");
            TableValue.Columns.Add("培训开始时间");
            TableValue.Columns.Add("培训结束时间");
            TableValue.Columns.Add("培训地点");

            int index = 0;

            foreach (var item in list)
            {
                index++;
                DataRow tableRow = TableValue.NewRow();
                tableRow.SetField("序号", index);
                tableRow.SetField("培训名称", item.TrainingProgramName);
                tableRow.SetField("所属计划名称", item.ClassName);
                // Only AuditState 1 reads 已完成; 0, 2 or any other value is shown as 待培训.
                tableRow.SetField("状态", item.AuditState == 1 ? "已完成" : "待培训");
                tableRow.SetField("班主任", item.ClassManagerName);
                // These DateTime values go into string columns and are stored in converted text
                // form.
                tableRow.SetField("培训开始时间", item.BeginTime);
                tableRow.SetField("培训结束时间", item.EndTime);
                tableRow.SetField("培训地点", item.TrainingLocation);
                TableValue.Rows.Add(tableRow);
            }


            return true;
        }
    }
}
