/*
 * Turns a list of qualification-compliance results into a six-column DataTable for the inherited
 * Excel export, with one numbered row per result. The constructor stores the list, and PrepareData
 * reads it when it fills TableValue.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using TortaVia.Office.Excel;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    public class AptitudeExport : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 查询的资质达标数据
        /// </summary>
        public List<AptitudeResponse> AptitudeResponses { get; set; }

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="aptitudeResponses"></param>
        public AptitudeExport
        (List<AptitudeResponse> aptitudeResponses)
        {
            this.AptitudeResponses = aptitudeResponses;
        }

        /// <summary>
        /// 准备导出数据
        /// </summary>
        /// <returns>true:准备成功；false:准备失败</returns>
        protected override bool PrepareData()
        {
            //定义列头
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("员工编号");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("所属单位");
            TableValue.Columns.Add("特种作业(已获得/要求)(三个月内过期)");
            TableValue.Columns.Add("是否合格");
            // Row numbers start at 1, because number is incremented before each row is written.
            int number = 0;
            foreach (var Aptitudes in AptitudeResponses)
            {
                number++;
                DataRow row = TableValue.NewRow();
                row.SetField("序号", number);
                row.SetField("员工编号", Aptitudes.Username);
                row.SetField("姓名", Aptitudes.Name);
                row.SetField("所属单位", Aptitudes.Company);
                // Puts three counts into one cell as acquired/required(overdue); for example, 3
                // acquired, 5 required and 1 overdue gives "3/5(1)".
                row.SetField("特种作业(已获得/要求)(三个月内过期)", Aptitudes.AcquiredCount + "/" + Aptitudes.RequestCount + "(" + Aptitudes.OverdueCount + ")");
                // A null AttainState counts as false, so it shows as 不达标.
                row.SetField("是否合格", Aptitudes.AttainState.GetValueOrDefault() ? "达标" : "不达标");
                TableValue.Rows.Add(row);
            }

            return true;
        }
    }
}
