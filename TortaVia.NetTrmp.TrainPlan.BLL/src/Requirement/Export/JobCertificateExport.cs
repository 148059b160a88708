/*
 * Fills a sheet template with per-department certificate counts by device. PrepareData searches
 * the records of one customer, year and company whose DeviceName contains SearchText, filters them
 * by AuditState in memory and turns them into numbered rows. WriteData puts the year into the
 * title cell of the first sheet and writes the rows starting at A5. WriteData depends on
 * TableValue, which only PrepareData sets.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Office.Excel;
using TortaVia.NetTrmp.Common.BLL;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;



namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    public class JobCertificateExport : Office.Excel.Export
    {
        public JobCertificateExport(string customerToken, int yearInfo, string searchText, int auditState, string companyId)
        {
            CustomerToken = customerToken;
            YearInfo = yearInfo;
            SearchText = searchText;
            AuditState = auditState;
            CompanyId = companyId;
        }

        private string CustomerToken { get; set; }

        private int YearInfo { get; set; }

        private string SearchText { get; set; }

        private int AuditState { get; set; }

        private string CompanyId { get; set; }

        public override ExcelType ExcelType
        {
            // USER opens the template (a 2007 .xlsx file) that is filled.
            get { return ExcelType.USER; }
        }

        protected override bool WriteData()
        {
            Helper.ChangeSheet(0);
            WriteData(Helper, TableValue);
            return true;
        }

        protected void WriteData(IHelper helper, DataTable tableValue)
        {
            // The title in A1 is treated as a format string, with {0} replaced by YearInfo.
            var titleCellValue = Helper.GetData("A1");
            Helper.WriteData("A1", string.Format(titleCellValue, YearInfo));
            // Rows start at A5, one row lower than in the delegated-training export, which leaves
            // rows 1 to 4 for the template's title and headers.
            Helper.WriteData(tableValue, "A5", true, false);
        }

        private DataTable GetData()
        {
            string[] columnCaptions = { "序号", "部门", "装置名称", "取证", "复证"};
            var table = new DataTable();
            foreach (var caption in columnCaptions)
            {
                table.Columns.Add(caption);
            }

            // SearchText is wrapped in % wildcards, so any device name that contains it matches.
            List<Model.Requirement.JobCertificate> lst = JobCertificate.Search<Model.Requirement.JobCertificate>(
              customerToken: CustomerToken,
              YearInfo: YearInfo,
              DeviceName: "%" + SearchText + "%",
              CompanyId: CompanyId,
              DelSIgn: 0
              ).ToList();

            var index = 0;
            // With AuditState 2 only NotSubmitted and NoPass records stay, and with 1 only Pass
            // records stay. Any other value, such as 0, exports every record.
            if (AuditState == 2)
            {
                lst = lst.Where(t => t.AuditState == (int)NetTrmp.Common.Model.Enums.Requirement.Tar_Enum.NotSubmitted || t.AuditState == (int)NetTrmp.Common.Model.Enums.Requirement.Tar_Enum.NoPass).ToList();
            }
            else if (AuditState == 1)
            {
                lst = lst.Where(t =>t.AuditState == (int)NetTrmp.Common.Model.Enums.Requirement.Tar_Enum.Pass).ToList();

            }
            
            // index is declared before filtering but only advances here, so the numbering counts
            // only the filtered rows; for example, two kept records become 1 and 2.
            foreach (var item in lst)
            {
                var row = table.NewRow();
                index++;
                row.SetField("序号", index);
                row.SetField("部门", NetTrmp.Common.BLL.Company.GetCompanyNameByID(item.Company));
                row.SetField("装置名称", item.DeviceName);
                row.SetField("取证", item.GetCardNum);
                row.SetField("复证", item.ReCardNum);
                table.Rows.Add(row);
            }
            return table;

        }

        protected override bool PrepareData()
        {
            TableValue = GetData();
            return true;
        }
    }
}
