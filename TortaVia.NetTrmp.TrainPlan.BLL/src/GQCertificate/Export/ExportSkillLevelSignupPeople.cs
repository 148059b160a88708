/*
 * Builds the DataTable of skill-level applicants for one signup project, which the Excel export
 * then writes out. PrepareData looks up a single StuApply record by PojectId and loads the
 * skill-level users attached to that record's ID. For each user it refreshes identity and company
 * fields from the people directory and adds one row. CustomerToken scopes both searches, so it and
 * PojectId must be set before PrepareData runs.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    /// <summary>
    /// 岗位取证体检人员 导出
    /// </summary>
    public class ExportSkillLevelSignupPeople : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Customer token handed to every search in PrepareData.
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// Signup project ID. PrepareData uses it to find the StuApply record and does not filter
        /// users by it directly.
        /// </summary>
        public Guid PojectId { get; set; }

        /// <summary>
        /// Always returns true. When no apply record or no users are found, the table keeps its 17
        /// headers and has no rows.
        /// </summary>
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("部门");
            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("文化程度");
            TableValue.Columns.Add("从事岗位");
            TableValue.Columns.Add("岗位年限");
            TableValue.Columns.Add("原技术等级");
            TableValue.Columns.Add("原技术等级工种名称");
            TableValue.Columns.Add("原技术等级取证日期");
            TableValue.Columns.Add("原证书编号");
            TableValue.Columns.Add("申请认定等级");
            TableValue.Columns.Add("申请工种名称");
            TableValue.Columns.Add("班次");
            TableValue.Columns.Add("单位电话");
            TableValue.Columns.Add("手机号码");
            string customerToken = this.CustomerToken;
            // Only the first matching StuApply is used; any further matches for the same project
            // are ignored.
            StuApply apply = ImplementProcess.StuApply.Search<StuApply>(customerToken, null, PojectId, null, false, null, false, null, false, null, null, null, false, null, null, null, false, null, null, null, null, false, null, false, null, 0).FirstOrDefault();
            if (apply != null)
            {
                string token = this.CustomerToken;
                Guid id = apply.ID;
                // Users are fetched by the apply record's ID, so the project reaches its users
                // only through this record.
                List<Model.GQCertificate.GQCertificateSkillLevelUser> list = GQCertificateSkillLevelUser.Search<Model.GQCertificate.GQCertificateSkillLevelUser>(token, null, id, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null);
                if (list != null && list.Count() > 0)
                {
                    //岗位取证
                    foreach (var info in list)
                    {
                        var user = TortaVia.NetTrmp.Common.BLL.People.GetModel(info.Username);
                        // When the person is not found, the row falls back to the name, ID card,
                        // gender and company the user record already holds.
                        if (user != null)
                        {
                            info.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(user.Company);
                            info.Realname = user.Name;
                            info.IDCard = user.RealIDCard;
                            info.Gender = user.sex;
                            info.JobRank = user.JobRank;
                            info.Job = user.Job;
                        }

                        // Cells are filled by column name, so each SetField name must match a
                        // header added above or SetField throws.
                        DataRow row = TableValue.NewRow();
                        row.SetField("部门", info.CompanyName);
                        row.SetField("工号", info.Username);
                        row.SetField("身份证号码", info.IDCard);
                        row.SetField("姓名", info.Realname);
                        row.SetField("性别", info.Gender);
                        row.SetField("文化程度", info.Degree);
                        row.SetField("从事岗位", info.Job);
                        // Degree, years, and the original and applied level fields come from the
                        // user record itself and are not refreshed from the directory.
                        row.SetField("岗位年限", info.Years);
                        row.SetField("原技术等级", info.OriginalLlevel);
                        row.SetField("原技术等级工种名称", info.OrginaleLevelName);
                        row.SetField("原技术等级取证日期", info.OriginalLevelDate);
                        row.SetField("原证书编号", info.OriginalLevelNumber);
                        row.SetField("申请认定等级", info.ApplyLevel);
                        row.SetField("申请工种名称", info.ApplyLevelName);
                        row.SetField("班次", info.Shift);
                        row.SetField("单位电话", info.CompanyTel);
                        row.SetField("手机号码", info.TelPhone);
                        TableValue.Rows.Add(row);
                    }
                }
            }

            return true;
        }
    }
}
