/*
 * Builds the export table of the GQCertificateThreeMajorUser people signed up under a project.
 * PojectId is first resolved to the first StuApply record with DelSign 0. That record's ID, not
 * PojectId, is then used to load its users with DeleteSign 0. Each user is completed from People
 * and Company, its three position ids are rendered from one GQPosition list, and each becomes one
 * row. CustomerToken is passed to every search and must be set beforehand.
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
    public class ExportThreeReApplySignupPeople : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }

        /// <summary>
        /// Only used to find the StuApply record whose ID drives the user search.
        /// </summary>
        public Guid PojectId { get; set; }

        protected override bool PrepareData()
        {
            // Replaced on every call; the column names here are the keys SetField uses below, and
            // a mismatch makes SetField throw.
            TableValue = new System.Data.DataTable();
            TableValue.Columns.Add("部门");

            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("装置");
            TableValue.Columns.Add("取证类别");
            TableValue.Columns.Add("三大员取证申报岗位");
            TableValue.Columns.Add("三大员取证考试日期");
            TableValue.Columns.Add("三大员复证申报岗位");
            TableValue.Columns.Add("三大员复证考试日期");
            TableValue.Columns.Add("人员类别");
            TableValue.Columns.Add("用工形式");

            // Takes the first match only; with none, the table keeps its headers and no rows, and
            // true is still returned.
            var project = TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.StuApply.Search<StuApply>(CustomerToken, ProjID: PojectId, DelSign: 0).FirstOrDefault();
            if (project != null)
            {
                // Filtered by the StuApply record's ID and DeleteSign 0.
                var list = GQCertificateThreeMajorUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser>(CustomerToken, ProjectID: project.ID, DeleteSign: 0);
                // Null or empty lists skip the position fetch as well as the loop.
                if (list != null && list.Count() > 0)
                {
                    // Loaded once and searched in memory for each user's equipment, apply and
                    // re-apply ids.
                    var gqlist = GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(CustomerToken);
                    foreach (var stu in list)
                    {
                        // A missing People record leaves the searched values untouched.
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

                        // The first matching GQPosition is used; with no match the cell stays
                        // empty. Example: PositionName "A" and DeviceName "B" give "A>B".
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

                        // Maps "0" to 取证 and "1" to 复证; anything else, null included, is kept as
                        // is.
                        stu.TakeType = stu.TakeType == "0" ? "取证" : (stu.TakeType == "1" ? "复证" : stu.TakeType);

                        // The new row is only added to the table by Rows.Add after the fields are
                        // set.
                        var row = TableValue.NewRow();
                        row.SetField("部门", stu.CompanyName);
                        row.SetField("工号", stu.Username);
                        row.SetField("身份证号码", stu.IDCard);
                        row.SetField("姓名", stu.Realname);
                        row.SetField("性别", stu.Gender);
                        row.SetField("装置", equipstr);
                        row.SetField("取证类别", stu.TakeType);
                        row.SetField("三大员取证申报岗位", applyequipstr);
                        row.SetField("三大员取证考试日期", stu.TakeExamDate);
                        row.SetField("三大员复证申报岗位", reequipstr);
                        row.SetField("三大员复证考试日期", stu.ReExamDate);
                        row.SetField("人员类别", stu.Job);
                        row.SetField("用工形式", stu.JobRank);

                        TableValue.Rows.Add(row);
                    }
                }

            }
            // Always true, even when no user was found.
            return true;
        }
    }
}
