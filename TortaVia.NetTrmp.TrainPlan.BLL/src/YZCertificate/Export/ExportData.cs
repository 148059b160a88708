/*
 * Builds the table behind an Excel export of certificate applications. The constructor stores the
 * filter values, and the PrepareData override passes them to YZCertificateApply.Search, typed as
 * ApplyCertificate. It then adds fourteen text columns and one row per result. Each row gets a
 * running number, a person name and company name looked up per result, and issue and recheck dates
 * read from the result's XML nodes.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp;
using TortaVia.Utility;
using TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using TortaVia.Office.Excel;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate.Export
{
    public class ExportData : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public string SearchText { get; set; }
        public string CardType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string CompanyID { get; set; }
        public int IsOverdue { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null unless a caller assigns it before
        /// PrepareData runs; it is sent as the Year filter.
        /// </summary>
        public Nullable<int> YearInfo { get; set; } 
        public Nullable<int> ExamResult { get; set; }
        public string Category { get; set; }
        public string ApplyType { get; set; }

        /// <summary>
        /// examResult is an int, so after construction ExamResult always holds a value and always
        /// filters the search.
        /// </summary>
        public ExportData(string customerToken,string searchText, string cardType, DateTime startDate, DateTime endDate, string companyID, int isOverdue, int examResult, string category)
        {
            this.CustomerToken = customerToken;
            this.SearchText=searchText;            
            this.CardType=cardType;            
            this.StartDate=startDate;            
            this.EndDate=endDate;            
            this.CompanyID=companyID;            
            this.IsOverdue=isOverdue;            
            this.ExamResult = examResult;     
            this.Category=category;
        }
        protected override bool PrepareData()
        {
            // CardType goes in as the ApplyType filter, and DeleteSign 0 limits results to rows
            // carrying that flag value.
            var data = YZCertificateApply.Search<ApplyCertificate>(CustomerToken, Year: this.YearInfo, CompanyId: CompanyID, ApplyType: CardType, DeleteSign:0, ExamResult: ExamResult, InitialDate: StartDate, DueDate: EndDate, isOverdue: IsOverdue, Category: Category);
            // The column names double as the SetField keys below, so renaming a column means
            // renaming it in its SetField call too.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("所属年份");
            base.TableValue.Columns.Add("员工编号");
            base.TableValue.Columns.Add("姓名");
            base.TableValue.Columns.Add("所属单位");
            base.TableValue.Columns.Add("取证类别");
            base.TableValue.Columns.Add("认定分类");
            base.TableValue.Columns.Add("证书类型");
            base.TableValue.Columns.Add("证书名称");
            base.TableValue.Columns.Add("证书编号");
            base.TableValue.Columns.Add("取证时间");
            base.TableValue.Columns.Add("到期时间");
            base.TableValue.Columns.Add("发证时间");
            base.TableValue.Columns.Add("复审时间");
            int i = 0;
            foreach (var item in data)
            {
                // i is raised before use, so numbering starts at 1: the third result gets 3.
                i++;
                DataRow row = base.TableValue.NewRow();
                row.SetField("序号", i);
                row.SetField("所属年份", item.Year);
                row.SetField("员工编号", item.Username);
                // Name and company are looked up once per result, so 500 results make 1000
                // lookups.
                row.SetField("姓名", TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(item.Username));
                row.SetField("所属单位", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(item.CompanyId));
                row.SetField("取证类别", item.Category);
                // Only results whose ApplyType is exactly 技能等级证书 show CognizanceType; all others
                // show --.
                row.SetField("认定分类", item.ApplyType == "技能等级证书"?item.CognizanceType:"--");

                row.SetField("证书类型",item.ApplyType);
                row.SetField("证书名称", item.ClassName);
                row.SetField("证书编号", item.CertificateID);
                row.SetField("取证时间", item.InitialDate);
                row.SetField("到期时间", item.DueDate);
                // A null node value converts to DateTime.MinValue; text that is not a date throws,
                // and PrepareData ends with that exception.
                row.SetField("发证时间", Convert.ToDateTime(item.GetValueByXmlNodeName("SendDate")));
                row.SetField("复审时间", Convert.ToDateTime(item.GetValueByXmlNodeName("RecheckDate")));
                base.TableValue.Rows.Add(row);
            }
            // Returns true even when the search finds nothing, leaving a table with headers only.
            return true;
        }

    }

    /// <summary>
    /// Element type of the export search; PrepareData fills names from lookups, not from Name,
    /// CompanyName or CertificeteName.
    /// </summary>
    public class ApplyCertificate : TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply
    {
        //姓名
        public string Name { get; set; }

        //单位名称
        public string CompanyName { get; set; }

        //证书
        public string CertificeteName { get; set; }
    }
}
