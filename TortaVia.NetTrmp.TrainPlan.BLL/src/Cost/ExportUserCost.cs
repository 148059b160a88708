/*
 * Turns a caller-supplied ListCost of QueryInfo items into the inherited TableValue, one row per
 * item, for exporting training fees across users. It lists username, name, each fee category and a
 * final total column.
 */
using System.Collections.Generic;
using System.Data;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    /// <summary>
    /// Follows the same pattern as ExportPersonal. It adds user columns and a total, and drops the
    /// project name and received status.
    /// </summary>
    public class ExportUserCost:Export
    {
        /// <summary>
        /// 查询个人培训费集合
        /// </summary>
        public List<QueryInfo>  ListCost { get; set; }

        /// <summary>
        /// ListCost must be non-null. An empty list produces only the header row.
        /// </summary>
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("用户名");
            TableValue.Columns.Add("姓名");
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


            // The total column is copied from item.TotalCost. It is not summed from the category
            // columns in this method.
            TableValue.Columns.Add("费用总计(元)");

            int i = 0;
            foreach (var item in ListCost)
            {
                DataRow row = TableValue.NewRow();
                // Serial numbers count from 1 in list order.
                row.SetField("序号", ++i);
                row.SetField("用户名", item.UserName);
                row.SetField("姓名", item.Name);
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
                row.SetField("费用总计(元)", item.TotalCost);

                TableValue.Rows.Add(row);
            }

         
            return true;

        }
    }
}
