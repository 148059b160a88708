/*
 * Builds the export table of the GQCertificateTakeReUser people signed up under a project.
 * PrepareData first sets up thirteen text columns. It then resolves PojectId to the first StuApply
 * record with DelSign 0 and loads that record's users with DeleteSign 0. Each user is filled in
 * from People and Company, its three position ids are turned into text from one GQPosition list,
 * and one row is added per user. CustomerToken goes to every search, so it and PojectId must be
 * set before the export runs.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using System;
using System.Linq;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    public class ExportTakeReApplySignupPeople : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }

        /// <summary>
        /// Used only to find the StuApply record; the user search keys on that record's ID, not on
        /// this value.
        /// </summary>
        public Guid PojectId { get; set; }

        protected override bool PrepareData()
        {
            // A new DataTable on each call, so running PrepareData twice drops earlier rows. The
            // names added here must match the SetField names below exactly, or SetField throws.
            TableValue = new System.Data.DataTable();
            TableValue.Columns.Add("部门");

            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("装置");
            TableValue.Columns.Add("取证类别");
            TableValue.Columns.Add("上岗取证申报岗位");
            TableValue.Columns.Add("上岗取证考试日期");
            TableValue.Columns.Add("上岗复证申报岗位");
            TableValue.Columns.Add("上岗复证考试日期");
            TableValue.Columns.Add("人员类别");
            TableValue.Columns.Add("用工形式");

            // Only the first match is used; with none, the method returns true with a table that
            // has headers but no rows.
            var project = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.StuApply.Search<StuApply>(CustomerToken, ProjID: PojectId, DelSign: 0).FirstOrDefault();
            if (project != null)
            {
                // Keyed on project.ID, the StuApply record's own id, with the DeleteSign 0 filter.
                var list = GQCertificateTakeReUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser>(CustomerToken, ProjectID: project.ID, DeleteSign: 0);
                // A null or empty result skips the position search as well.
                if (list != null && list.Count() > 0)
                {
                    // Fetched once per export and then searched in memory for all three position
                    // ids of every user.
                    var gqlist = GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(CustomerToken);
                    foreach (var stu in list)
                    {
                        // When no People record matches, the fields below keep whatever the search
                        // returned.
                        var m = TortaVia.NetTrmp.Common.BLL.People.GetModel(stu.Username);
                        if (m != null)
                        {
                            stu.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(m.Company);
                            stu.Realname = m.Name;
                            stu.IDCard = m.RealIDCard;
                            stu.Gender = m.sex;
                            stu.JobRank = m.JobRank;
                            stu.Job = m.Job;
                        }

                        // The first GQPosition whose PositionId matches wins; with no match the
                        // cell is empty. Example: PositionName "A" and DeviceName "B" give "A>B".
                        var equip = gqlist.Where(p => p.PositionId == stu.EquipId).FirstOrDefault();
                        string equipstr = string.Empty;
                        if (equip != null)
                        {
                            equipstr = equip.PositionName + ">" + equip.DeviceName;
                        }
                        var applyequip = gqlist.Where(p => p.PositionId == stu.ApplyEquipId).FirstOrDefault();
                        string applyequipstr = string.Empty;
                        if (applyequip != null)
                        {
                            applyequipstr = applyequip.PositionName + ">" + applyequip.DeviceName;
                        }

                        var reequip = gqlist.Where(p => p.PositionId == stu.ReEquipId).FirstOrDefault();
                        string reequipstr = string.Empty;
                        if (reequip != null)
                        {
                            reequipstr = reequip.PositionName + ">" + reequip.DeviceName;
                        }
                        // Code "0" becomes 取证 and "1" becomes 复证; any other value, null included,
                        // is written unchanged.
                        stu.TakeType = stu.TakeType == "0" ? "取证" : (stu.TakeType == "1" ? "复证" : stu.TakeType);

                        // NewRow only gives the row the table's schema; it is not part of the
                        // table until Rows.Add below.
                        var row = TableValue.NewRow();
                        row.SetField("部门", stu.CompanyName);
                        row.SetField("工号", stu.Username);
                        row.SetField("身份证号码", stu.IDCard);
                        row.SetField("姓名", stu.Realname);
                        row.SetField("性别", stu.Gender);
                        row.SetField("装置", equipstr);
                        row.SetField("取证类别", stu.TakeType);
                        row.SetField("上岗取证申报岗位", applyequipstr);
                        row.SetField("上岗取证考试日期", stu.TakeExamDate);
                        row.SetField("上岗复证申报岗位", reequipstr);
                        row.SetField("上岗复证考试日期", stu.ReExamDate);
                        row.SetField("人员类别", stu.Job);
                        row.SetField("用工形式", stu.JobRank);

                        TableValue.Rows.Add(row);

                    }
                }

            }


            // True in every case, whether or not any rows were written.
            return true;
        }
    }
}
