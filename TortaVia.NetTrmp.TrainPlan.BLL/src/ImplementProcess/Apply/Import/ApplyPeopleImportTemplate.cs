/*
 * Builds the blank download template for the certificate application import. PrepareData puts
 * fourteen header columns and no rows into a new DataTable, assigns it to TableValue and returns
 * true.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.Office.Excel;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Apply.Import
{
    /// <summary>
    /// 特种作业取证申报批量导入模板
    /// </summary>
    public class ApplyPeopleImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            // The array order sets the left-to-right order of the template's headers.
            var Titles = new string[] {"工号","姓名","身份证号码","装置_装置名称","装置_岗位名称", "取证类别","上岗取证申报岗位_装置名称","上岗取证申报岗位_岗位名称","上岗取证考试日期",
                "上岗复证申报岗位_装置名称","上岗复证申报岗位_岗位名称","上岗复证考试日期","人员类别","用工形式"};
            TableValue = new DataTable();
            foreach (var title in Titles)
            {
                TableValue.Columns.Add(title);
            }
            return true;
        }
    }
}
