/*
 * An Export subclass whose PrepareData fills TableValue with one row per TrainOutNew record that
 * is not deleted and matches the company, user type and date filters set on the instance.
 * searchOut decides whether rows are limited to audit state 1 or include every audit state. For
 * each row, the company name, the creator and participant names, the audit status text with its
 * anchor tags stripped, and a completion label are looked up per record.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew
{
    /// <summary>
    /// The public properties are the search filters and must be set before the export runs
    /// PrepareData.
    /// </summary>
    public class ExportTrainOut : Export
    {
        /// <summary>
        /// 用户token信息
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 公司id
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 用户类型
        /// </summary>
        public string UserType { get; set; }


        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime? BeginTime { get; set; }

        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime? EndTime { get; set; }
        /// <summary>
        /// 是否为主列表搜索
        /// </summary>
        public bool searchOut { get; set; }
        /// <summary>
        /// A fresh table is built on every call, and the method returns true whether or not any
        /// rows matched.
        /// </summary>
        protected override bool PrepareData()
        {

            TableValue = new DataTable();

            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("项目名称");

            TableValue.Columns.Add("申请单位");
            TableValue.Columns.Add("培训开始时间");
            TableValue.Columns.Add("培训结束时间");
            TableValue.Columns.Add("预算费用(元)");
            TableValue.Columns.Add("所属分类");
            TableValue.Columns.Add("申请人");
            TableValue.Columns.Add("参培人");
            TableValue.Columns.Add("外培审核状态");

            TableValue.Columns.Add("结业状态");


            // searchOut true maps to -1, which is passed as a null AuditState, meaning no audit
            // filter. false maps to 1, which keeps only records in audit state 1.
            int auditType = searchOut ? -1 : 1;

            var list = TrainOutNew.Search<Model.TrainOutNew.TrainOutNew>(CustomerToken, CompanyId: CompanyId, UserType: UserType, BeginTime: BeginTime, EndTime: EndTime, DelSign: 0, AuditState: auditType == -1 ? (int?)null : auditType);




            // The sequence number starts at 1 for the first row.
            int x = 0;
            foreach (var item in list)
            {
                x++;
                var str = "";
                // The status helper returns HTML. The lazy pattern removes each opening <a ...>
                // tag up to its first '>', and the next replace removes the closing tags. For
                // example, "<a href='...'>Passed</a>" becomes "Passed".
                str = AuditProj.SetAuditStatusStringWithoutHref(CustomerToken, item.AuditState, item.TrainOutId);
                var pattern = @"<a (.*?)>";
                str = Regex.Replace(str, pattern, "", RegexOptions.Compiled);
                str = Regex.Replace(str, "</a>", "");

                DataRow dr = TableValue.NewRow();

                dr.SetField("序号", x);
                dr.SetField("项目名称", item.ProjName);
                // Each row triggers a separate company-name lookup.
                dr.SetField("申请单位", NetTrmp.Common.BLL.Company.GetCompanyNameByID(item.CompanyId));
                
                dr.SetField("培训开始时间", item.BeginTime);
                dr.SetField("培训结束时间", item.EndTime);   
                dr.SetField("预算费用(元)", item.CostBudgeting);
                dr.SetField("所属分类", item.UserType);            
                dr.SetField("申请人", People.GetPeopleNames(item.Creator, '|'));
                dr.SetField("参培人", People.GetPeopleNames(item.Username,'|'));
                dr.SetField("外培审核状态", str);
                // Each row triggers one result lookup. A null result gives the first label, and
                // any existing result record gives the second.
                dr.SetField("结业状态", TrainOutResultNew.GetModel(CustomerToken, TrainOutId: item.TrainOutId) == null?"未结业":"已结业");

                TableValue.Rows.Add(dr);     
            }
            return true;
        }
    }
}
