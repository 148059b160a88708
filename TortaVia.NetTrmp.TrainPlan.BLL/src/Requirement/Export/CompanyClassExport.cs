/*
 * Builds the export table for company-level training declarations. PrepareData searches the
 * records for the set customer, year and company, passing DelSign 0 and AuditState 1, and turns
 * each record into a numbered row of six text columns in TableValue. CustomerToken, year and
 * Company must be set before PrepareData runs, because they go straight into the search.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.Requirement;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Office.Excel;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    /// <summary>
    /// 公司级培训申报单数据的导出
    /// </summary>
    public class CompanyClassExport : Office.Excel.Export
    {
        // 属性
        public string CustomerToken { get; set; }

        public int year { get; set; }

        public string Company { get; set; }

        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper { get; set; }

        // 方法
        protected override bool PrepareData()
        {
            // 数据源：申报需求-公司级培训-公司级培训项目申报

            Model.Requirement.RequireCompanyClass[] requireCompanyClasses = RequireCompanyClass.Search<Model.Requirement.RequireCompanyClass>(
                 customerToken: CustomerToken,
                 YearInfo: year,
                 DelSign: 0,
                 AuditState: 1,
                 Company: Company
                 );

            // 表结构
            TableValue = new System.Data.DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("申报部门");
            TableValue.Columns.Add("培训内容");
            TableValue.Columns.Add("主管专业部门");
            TableValue.Columns.Add("培训对象");
            TableValue.Columns.Add("培训人数");

            // 数据
            var index = 0;

            // Rows follow the order the search returns them in. The index starts at 1 for the
            // first record, so three records are numbered 1, 2 and 3.
            foreach (var item in requireCompanyClasses)
            {
                index = index + 1;

                var row = TableValue.NewRow();
                row.SetField("序号", index);                                            //序号
                // The declaring department and the supervising department are both stored as IDs,
                // and each is turned into a display name here.
                row.SetField("申报部门", NetTrmp.Common.BLL.Company.GetCompanyNameByID(item.Company));              //部门
                row.SetField("培训内容", item.ProjectName);                             //培训内容
                row.SetField("主管专业部门", NetTrmp.Common.BLL.Company.GetCompanyNameByID(item.TargetCompany));    //主管专业部门
                row.SetField("培训对象", item.TrainObject);                          //培训对象              
                row.SetField("培训人数", item.TrainNum);                              //培训人数


                TableValue.Rows.Add(row);
            }

            // Returns true even when the search finds nothing, which leaves a table with only its
            // header columns.
            return true;
        }

    }
}
