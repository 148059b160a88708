/*
 * Builds the sheet for a template that is filled in per company. It adds an id column and a name
 * column, then one empty column per BlankColumns entry, then one row for each company the search
 * returns, leaving the extra columns blank.
 */
using System.Data;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.CustomerForm.BLL
{
    /// <summary>
    /// 按机构填写的导入模板：每个有效机构一行（生产单位Id、生产单位），其后是留空待填的列。
    /// 子类（如岗位导入模板）直接沿用。
    /// </summary>
    public class ExcelCompanyExport : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 机构范围：此机构及其全部下级；为空时列出全部有效机构
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 机构两列之后留空待填的列
        /// </summary>
        public string[] BlankColumns { get; set; } = { "装置名称", "岗位名称" };

        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("生产单位Id");
            TableValue.Columns.Add("生产单位");
            // A null BlankColumns makes this loop throw, and an entry that repeats an existing
            // column name makes Columns.Add throw.
            foreach (string column in BlankColumns) TableValue.Columns.Add(column);
            // A null, empty or whitespace-only CompanyId passes null as subCompanyOf. The search
            // always asks for state 1, ordered by ID, and rows keep that order.
            foreach (var company in Company.Search<TortaVia.NetTrmp.Common.Model.Company>(subCompanyOf: string.IsNullOrWhiteSpace(CompanyId) ? null : CompanyId, state: 1, order: "ID"))
            {
                var row = TableValue.NewRow();
                row["生产单位Id"] = company.ID;
                row["生产单位"] = company.Name;
                TableValue.Rows.Add(row);
            }
            return true;
        }
    }
}
