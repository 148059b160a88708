/*
 * Exports delegated-training declarations into a sheet template. PrepareData builds TableValue by
 * searching the records for one customer, year and company, filtering them by audit state and
 * numbering them. WriteData then puts the year into the title cell and writes the table under the
 * template's header rows. WriteData reads TableValue, so PrepareData has to fill it first. The
 * filter values are set only in the constructor.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Office.Excel;
using TortaVia.NetTrmp.Common.BLL;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    /// <summary>
    /// 委派培训
    /// </summary>
    public class DeliveryTrainExport : Office.Excel.Export
    {
        public DeliveryTrainExport(string customerToken, int yearInfo, string searchText,int auditState, string companyId)
        {
            CustomerToken = customerToken;
            YearInfo = yearInfo;
            SearchText = searchText;
            AuditState= auditState;
            CompanyId = companyId;
        }

        private string CustomerToken { get; set; }

        private int YearInfo { get; set; }

        private string SearchText { get; set; }

        private int AuditState { get; set; }

        private string CompanyId { get; set; }

        public override ExcelType ExcelType
        {
            // USER opens the template being filled (a 2007 .xlsx file), whose title and header rows
            // the data goes under.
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
            // Cell A1 of the template is used as a format string: any {0} in it is replaced by
            // YearInfo, so the title carries the exported year.
            var titleCellValue = Helper.GetData("A1");
            Helper.WriteData("A1", string.Format(titleCellValue, YearInfo));
            // The data starts at A4, which leaves rows 1 to 3 of the template for the title and
            // headers.
            Helper.WriteData(tableValue, "A4", true, false);
        }

        private DataTable GetData()
        {
            string[] columnCaptions = { "序号", "部门", "培训项目名称", "预计培训人数", "参加对象", "培训班类别A(总部）/B（其它机构）", "费用估算", "备注（请注明是否是资质类培训）" };
            var table = new DataTable();
            foreach (var caption in columnCaptions)
            {
                table.Columns.Add(caption);
            }

            // SearchText is wrapped in % on both sides, so a project name only needs to contain
            // it. A null SearchText concatenates as empty, which gives %%.
            var lst = DeliveryTrain.Search<Model.Requirement.DeliveryTrain>(
            customerToken: CustomerToken,
            YearInfo: YearInfo,
            ProjectName: "%" + SearchText + "%",
            CompanyId: CompanyId,
            DelSign: 0
            ).ToList();
            
            // Audit filtering happens in memory after the query: 2 keeps NotSubmitted and NoPass
            // records, 1 keeps Pass records, and any other value keeps all of them.
            if (AuditState == 2)
            {
                lst = lst.Where(t => t.AuditState == (int)NetTrmp.Common.Model.Enums.Requirement.Tar_Enum.NotSubmitted || t.AuditState == (int)NetTrmp.Common.Model.Enums.Requirement.Tar_Enum.NoPass).ToList();
            }
            else if (AuditState == 1)
            {
                lst = lst.Where(t => t.AuditState == (int)NetTrmp.Common.Model.Enums.Requirement.Tar_Enum.Pass).ToList();
            }

            // Numbering runs after filtering, so the exported rows are always numbered 1 to n with
            // no gaps.
            var index = 0;
            foreach (var item in lst)
            {
                var row = table.NewRow();
                index++;
                row.SetField("序号", index);
                row.SetField("部门", NetTrmp.Common.BLL.Company.GetCompanyNameByID(item.Company));
                row.SetField("培训项目名称", item.ProjectName);
                row.SetField("预计培训人数", item.TrainNum);
                row.SetField("参加对象", item.Join);
                row.SetField("培训班类别A(总部）/B（其它机构）", item.TrainType);
                row.SetField("费用估算", item.Cost);
                row.SetField("备注（请注明是否是资质类培训）", item.Remark);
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
