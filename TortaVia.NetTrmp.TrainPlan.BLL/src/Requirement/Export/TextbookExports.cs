/*
 * Exports one year's textbook-development requests to the first sheet of an Excel template.
 * PrepareData builds a twelve-column table from the search results after filtering them by audit
 * state. WriteData then fills the year into the title in A1 and writes the table starting at A4.
 * CustomerToken, companyID, srchText, planType and year have to be set before the export runs.
 */
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Office.Excel;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    public class TextbookExports : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户码
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 公司ID
        /// </summary>
        public string companyID { get; set; }
        /// <summary>
        /// 搜索内容
        /// </summary>
        public string srchText { get; set; }
        /// <summary>
        /// 计划类型
        /// </summary>
        public int planType { get; set; } = 0;
        /// <summary>
        /// 年份
        /// </summary>
        public int year { get; set; }

        // USER opens the template whose A1 holds the title (XLSX would start a blank workbook).
        public override ExcelType ExcelType => ExcelType.USER;

        protected override bool PrepareData()
        {
            TableValue = GetData();
            return true;
        }

        protected override bool WriteData()
        {
            // Only sheet 0 of the template is written.
            Helper.ChangeSheet(0);
            WriteData(Helper, TableValue);
            return true;
        }
        private void WriteData(IHelper helper, DataTable tableValue)
        {
            // A1's text is used as a format string with year as argument {0}. Text without
            // placeholders is written back unchanged, while stray braces would make string.Format
            // throw a FormatException.
            string data = Helper.GetData("A1");
            Helper.WriteData("A1", string.Format(data, year));
            // The table goes in from A4, below the title in A1 and rows 2 and 3 of the template.
            Helper.WriteData(tableValue, "A4", false, true);
        }
        /// <summary>
        /// 获取审批数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetData()
        {

            var head = new string[] {
                "序号",
                "部门",
                "拟开发的大纲（装置）、教材(岗位、专业、工种）名称",
                "内容简要描述",
                "适用对象",
                "教材形式",
                "开发时间",
                "开发形式",
                "是否适合在总部推广",
                "总部牵头部门",
                "建议主编单位",
                "建议参编单位",
            };
            DataTable data = new DataTable();
            foreach (var item in head)
            {
                data.Columns.Add(item);
            }
            // The search text is passed through as the SrchText filter; state filtering on
            // AuditState is done in memory afterwards.
            var dt = RequireTextbookDevelopment.Search<Model.Requirement.RequireTextbookDevelopment>(CustomerToken, Company: companyID, DelSign: 0, YearInfo: year, SrchText: srchText);
            // planType chooses which audit states are kept: 1 keeps state 1, and 2 keeps states 4
            // and 5. The value 0, and every value other than 1 and 2, keeps states 1, 4 and 5.
            switch (planType)
            {
                case 0://当年年度（审批通过，未启动，终审驳回）
                    dt = dt.Where(p => p.AuditState == 1 || p.AuditState == 4 || p.AuditState == 5).ToList();
                    break;
                case 1://待审批
                    dt = dt.Where(p => p.AuditState == 1).ToList();
                    break;
                case 2://已审批
                    dt = dt.Where(p => (p.AuditState == 4 || p.AuditState == 5)).ToList();
                    break;
                default://历史年度
                    dt = dt.Where(p => p.AuditState == 1 || p.AuditState == 4 || p.AuditState == 5).ToList();
                    break;
            }
            // 序号 is numbered from 1 over the rows left after filtering, in the order the search
            // returned them.
            int index = 0;
            foreach (var item in dt)
            {
                index++;
                var dr = data.NewRow();
                dr["序号"] = index;
                dr["部门"] = item.CompanyName;
                dr["拟开发的大纲（装置）、教材(岗位、专业、工种）名称"] = item.TextbookName;
                dr["内容简要描述"] = item.Content;
                dr["适用对象"] = item.Suitable;
                dr["教材形式"] = item.TextbookFormat;
                dr["开发时间"] = item.DevelopmentTime;
                dr["开发形式"] = item.DevelopmentForm;
                var isPromote = "";
                // Popularize 0 shows as 是, and any other value shows as 否.
                if (item.Popularize == 0)
                {
                    isPromote = "是";
                }
                else
                {
                    isPromote = "否";
                }
                dr["是否适合在总部推广"] = isPromote;
                dr["总部牵头部门"] = item.LeadDepartment;
                dr["建议主编单位"] = item.EditorInChief;
                dr["建议参编单位"] = item.ParticipatingUnit;
                data.Rows.Add(dr);
            }
            return data;
        }

    }
}
