/*
 * Builds the export table of GQCertificateThreeMajorUser records for ProjID. The records are
 * searched directly by ProjID, with PageInfo passed to that search, and no StuApply record is
 * looked up first. Each record is filled in from People and Company, its three position ids become
 * position>device text from one GQPosition list, and one row is written per record. CustomerToken
 * must be set, since every search uses it.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Linq;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    public class ExportThreeReApplyPeople : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }

        /// <summary>
        /// Passed straight to the user search as its ProjID filter.
        /// </summary>
        public Guid ProjID { get; set; }

        /// <summary>
        /// Handed to the search unchanged; which records come back is decided there.
        /// </summary>
        public PageInfo PageInfo { get; set; }

        protected override bool PrepareData()
        {
            // Recreated on each call; the column names must match the SetField names below
            // exactly, or SetField throws.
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


            var list = GQCertificateThreeMajorUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser>(CustomerToken, ProjID: ProjID, pageInfo: PageInfo);
            // Only null is checked; an empty list just skips the loop and leaves a header-only
            // table.
            if (list != null)
            {
                // One fetch per export, reused for every record's three lookups.
                var gqlist = GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(CustomerToken);
                foreach (var info in list)
                {
                    // If no People record is found, the values from the search stay as they were.
                    var people = TortaVia.NetTrmp.Common.BLL.People.GetModel(info.Username);

                    if (people != null)
                    {
                        info.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(people.Company);
                        info.Realname = people.Name;
                        info.IDCard = people.RealIDCard;
                        info.Gender = people.sex;
                        // JobRank comes from PositionRank here and ends up in the 用工形式 column.
                        info.JobRank = people.PositionRank;
                        info.Job = people.Job;
                    }

                    // The first position with a matching PositionId is used; no match leaves the
                    // cell empty. Example: PositionName "A" with DeviceName "B" becomes "A>B".
                    var equip = gqlist.Where(p => p.PositionId == info.EquipId).FirstOrDefault();
                    string equipstr = string.Empty;
                    if (equip != null)
                    {
                        equipstr = equip.PositionName + ">" + equip.DeviceName;
                    }
                    var applyequip = gqlist.Where(p => p.PositionId == info.ApplyEquipId).FirstOrDefault();
                    string applyequipstr = string.Empty;
                    if (applyequip != null)
                    {
                        applyequipstr = applyequip.PositionName + ">" + applyequip.DeviceName;
                    }

                    var reequip = gqlist.Where(p => p.PositionId == info.ReEquipId).FirstOrDefault();
                    string reequipstr = string.Empty;
                    if (reequip != null)
                    {
                        reequipstr = reequip.PositionName + ">" + reequip.DeviceName;
                    }
                    // "0" is shown as 取证 and "1" as 复证; other values, null among them, pass
                    // through as they are.
                    info.TakeType = info.TakeType == "0" ? "取证" : (info.TakeType == "1" ? "复证" : info.TakeType);

                    // The row only joins the table at Rows.Add below.
                    var row = TableValue.NewRow();
                    row.SetField("部门", info.CompanyName);
                    row.SetField("工号", info.Username);
                    row.SetField("身份证号码", info.IDCard);
                    row.SetField("姓名", info.Realname);
                    row.SetField("性别", info.Gender);
                    row.SetField("装置", equipstr);
                    row.SetField("取证类别", info.TakeType);
                    row.SetField("三大员取证申报岗位", applyequipstr);
                    row.SetField("三大员取证考试日期", info.TakeExamDate);
                    row.SetField("三大员复证申报岗位", reequipstr);
                    row.SetField("三大员复证考试日期", info.ReExamDate);
                    row.SetField("人员类别", info.Job);
                    row.SetField("用工形式", info.JobRank);

                    TableValue.Rows.Add(row);

                }
            }


            // Returns true whether or not any record was exported.
            return true;
        }
    }
}
