/*
 * Turns a caller-supplied ListCost of QueryInfo items into the inherited TableValue, one row per
 * item in list order, for exporting one person's training fees by project. Each row copies the
 * project name and each fee category, and ends with a received or not-received status.
 */
using System.Collections.Generic;
using System.Web;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    /// <summary>
    /// 导出查询个人培训费数据
    /// </summary>
    public class ExportPersonal : Export
    {
        /// <summary>
        ///查询培训费集合
        /// </summary>
        public List<QueryInfo> ListCost { get; set; }

        
        /// <summary>
        /// 整理待导出表格的数据
        /// </summary>
        protected override bool PrepareData()
        {           
            // The column names here must match the names used in SetField below exactly, because
            // SetField looks up columns by name.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("项目名称");
            TableValue.Columns.Add("费用决算(元)");
            TableValue.Columns.Add("课时费(元)");
            TableValue.Columns.Add("外出培训费用(元)");
            TableValue.Columns.Add("外出交通费用(元)");
            TableValue.Columns.Add("外出住宿费用(元)");
            TableValue.Columns.Add("外出评价费用[转换一页纸](元)");
            TableValue.Columns.Add("考务费(元)");
            TableValue.Columns.Add("耗材配置(元)");
            TableValue.Columns.Add("业务竞赛(元)");
            TableValue.Columns.Add("师带徒(元)");
            TableValue.Columns.Add("文件费用(元)");
            TableValue.Columns.Add("领取状态");
           
            int i = 0;
            // ListCost must be assigned before export, because a foreach over null throws. An
            // empty list yields a table with headers only.
            foreach (var item in ListCost)
            {
                DataRow row = TableValue.NewRow();
                // The serial number starts at 1 and follows list order.
                row.SetField("序号", ++i);
                row.SetField("项目名称", item.TrainingProgramName);
                row.SetField("费用决算(元)", item.ImpCost);
                row.SetField("课时费(元)", item.TeachingFee);
                row.SetField("外出培训费用(元)", item.OutTrainingFee);
                row.SetField("外出交通费用(元)", item.OutTrafficFee);
                row.SetField("外出住宿费用(元)", item.OutAccommodationFee);
                row.SetField("外出评价费用[转换一页纸](元)", item.OutEvaluate);
                row.SetField("考务费(元)", item.ExamFee);
                row.SetField("耗材配置(元)", item.MaterialScienceFee);
                row.SetField("业务竞赛(元)", item.Contest);
                row.SetField("师带徒(元)", item.TeachersDisciples);
                row.SetField("文件费用(元)", item.FileFee);
                // A null RecordId is shown as "未领取" (not received), and any value as "已领取"
                // (received).
                row.SetField("领取状态", item.RecordId == null ? "未领取" : "已领取");

                TableValue.Rows.Add(row);
            }
            return true;
           
        }
    }
}
