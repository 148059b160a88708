/*
 * Fills the table that the Excel export writes out, one row per certificate fill-in record of a
 * single apply. PrepareData defines twenty columns with Chinese headers, searches
 * CertificateFillin_Info records by CustomerToken and ApplyID, and reads most values from each
 * record's XML nodes through GetValueByXmlNodeName. Each record then becomes one numbered row.
 * CustomerToken and ApplyID must be set before PrepareData runs, because the search uses both.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Apply;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply.Export
{
    public class ExportDuplicateCertificateZh : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Passed as the first argument to CertificateFillin_Info.Search to scope the lookup.
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// Passed to the search as the ApplyID filter, so only that apply's records are exported.
        /// </summary>
        public Guid ApplyID { get; set; }
        /// <summary>
        /// Returns true whether or not any records were found; with none, the table holds only the
        /// header columns.
        /// </summary>
        protected override bool PrepareData()
        {
            // A new table is built on each call, so rows from an earlier call never carry over.
            TableValue = new DataTable();
            // These header strings are also the keys used by SetField below, so a renamed column
            // must be renamed in both places.
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("身份证号");
            TableValue.Columns.Add("岗位");
            TableValue.Columns.Add("工种");
            TableValue.Columns.Add("操作项目");
            TableValue.Columns.Add("备注");
            TableValue.Columns.Add("代码");
            TableValue.Columns.Add("类别");
            TableValue.Columns.Add("考核日期");
            TableValue.Columns.Add("理论成绩");
            TableValue.Columns.Add("实操成绩");
            TableValue.Columns.Add("更新日期");
            TableValue.Columns.Add("发证日期");
            TableValue.Columns.Add("复审日期");
            TableValue.Columns.Add("证号");
            TableValue.Columns.Add("证书名称");
            TableValue.Columns.Add("理论考试视频");
            TableValue.Columns.Add("实操考试视频");

            var customerToken = CustomerToken;
            // Name, CertificateNo and CertificeteName come from record properties. Every other
            // value is read by casting the record to CustomerFormBase and looking up an XML node
            // by name, so a node name has to match the stored form exactly.
            var cfiList = CertificateFillin_Info.Search<TortaVia.NetTrmp.TrainPlan.Model.Apply.CertificateFillin_Info>(customerToken, ApplyID: ApplyID).AsEnumerable()
                .Select(t => new
                {
                    t.Name,
                    Gender = ((CustomerFormBase)t).GetValueByXmlNodeName("Gender"),
                    IDCard = ((CustomerFormBase)t).GetValueByXmlNodeName("IDCard"),
                    Job = ((CustomerFormBase)t).GetValueByXmlNodeName("Job"),
                    WorkType = ((CustomerFormBase)t).GetValueByXmlNodeName("WorkType"),
                    ActionItem = ((CustomerFormBase)t).GetValueByXmlNodeName("ActionItem"),
                    Remark = ((CustomerFormBase)t).GetValueByXmlNodeName("Remark"),
                    Code = ((CustomerFormBase)t).GetValueByXmlNodeName("Code"),
                    Type = ((CustomerFormBase)t).GetValueByXmlNodeName("Type"),
                    AppraisalDate = ((CustomerFormBase)t).GetValueByXmlNodeName("AppraisalDate"),
                    Lscore = ((CustomerFormBase)t).GetValueByXmlNodeName("Lscore"),
                    SCscore = ((CustomerFormBase)t).GetValueByXmlNodeName("SCscore"),
                    UpdateDate = ((CustomerFormBase)t).GetValueByXmlNodeName("UpdateDate"),
                    InitialDate = ((CustomerFormBase)t).GetValueByXmlNodeName("InitialDate"),
                    DueDate = ((CustomerFormBase)t).GetValueByXmlNodeName("DueDate"),
                    t.CertificateNo,
                    t.CertificeteName,
                    LExam = ((CustomerFormBase)t).GetValueByXmlNodeName("LExam"),
                    SCExam = ((CustomerFormBase)t).GetValueByXmlNodeName("SCExam")
                }).ToList();
            if (cfiList != null)
            {
                // The counter is incremented before it is written, so numbering starts at 1: the
                // third record gets 3.
                var i = 0;
                foreach (var cfi in cfiList)
                {
                    i++;

                    // Rows follow the order the search returns.
                    var w = TableValue.NewRow();
                    w.SetField("序号", i);
                    w.SetField("姓名", cfi.Name);
                    w.SetField("性别", cfi.Gender);
                    w.SetField("身份证号", cfi.IDCard);
                    w.SetField("岗位", cfi.Job);
                    w.SetField("工种", cfi.WorkType);
                    w.SetField("操作项目", cfi.ActionItem);
                    w.SetField("备注", cfi.Remark);
                    w.SetField("代码", cfi.Code);
                    w.SetField("类别", cfi.Type);
                    w.SetField("考核日期", cfi.AppraisalDate);
                    w.SetField("理论成绩", cfi.Lscore);
                    w.SetField("实操成绩", cfi.SCscore);
                    w.SetField("更新日期", cfi.UpdateDate);
                    w.SetField("发证日期", cfi.InitialDate);
                    w.SetField("复审日期", cfi.DueDate);
                    w.SetField("证号", cfi.CertificateNo);
                    w.SetField("证书名称", cfi.CertificeteName);
                    w.SetField("理论考试视频", cfi.LExam);
                    w.SetField("实操考试视频", cfi.SCExam);

                    // Each row is added only after all twenty fields have been set.
                    TableValue.Rows.Add(w);
                }
            }

            return true;
        }
    }
}
