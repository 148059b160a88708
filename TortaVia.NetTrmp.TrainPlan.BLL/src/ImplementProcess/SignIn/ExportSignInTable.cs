/*
 * Builds a sign-in sheet for one training program: fixed columns for sequence, name, work number
 * and company, then one empty column per sign-in period, and one row per enrolled student who has
 * a People record.
 */
using System.Data;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.SignIn
{
    public class ExportSignInTable : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public List<SignModel> SignList { get; set; }
        public Guid TrainingProgramId { get; set; }
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("单位");
            // SignList must be set; headers are "Begin至End" from DateTime.ToString, so two periods
            // with identical times give a duplicate column name, which DataTable rejects.
            foreach (var item in SignList)
            {
                TableValue.Columns.Add(item.Begin.ToString() + "至" + item.End.ToString());
            }
            var list = TrainingStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent>(CustomerToken, default, TrainingProgramId, default, default, default, default, default, default, default, default, default, default, default, default, default, default, default, default);
            if (list != null)
            {
                // index counts only written rows, so numbering stays continuous: if the second of
                // three students has no People record, the rows are numbered 1 and 2.
                int index = 0;
                foreach (var item in list)
                {
                    var people = People.GetModel(item.StudentId);
                    if (people != null)
                    {
                        var row = TableValue.NewRow();
                        row.SetField("序号", index + 1);
                        row.SetField("姓名", people.Name);
                        row.SetField("工号", people.WorkNo);
                        row.SetField("单位", item.CompanyName);
                        index++;
                        TableValue.Rows.Add(row);
                    }
                }
            }
            return true;
        }
    }
}
