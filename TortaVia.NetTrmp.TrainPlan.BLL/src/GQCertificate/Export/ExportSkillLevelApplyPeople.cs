/*
 * Builds the table of skill-level applicants for one project that the base Excel export works
 * from. PrepareData first creates seventeen header columns, then runs one paged search by ProjID
 * and CustomerToken. For each applicant found, it overlays personal details from that person's
 * People record and then adds one row. The properties are read only inside PrepareData, so they
 * must be set before it runs. A null search result leaves a sheet with headers only.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    public class ExportSkillLevelApplyPeople : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户token
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 工种id
        /// </summary>
        public Guid ProjID { get; set; }
        /// <summary>
        /// Passed straight to the search, so the sheet holds only the page of applicants the search
        /// returns, not every applicant of the project.
        /// </summary>
        public PageInfo PageInfo { get; set; }

        /// <summary>
        /// Always returns true, whether or not any applicant is found; an empty or null result is
        /// not reported as a failure.
        /// </summary>
        protected override bool PrepareData()
        {
            #region 生成列名

            // A fresh table is made on each call, so running PrepareData again replaces the
            // earlier rows instead of adding to them.
            TableValue = new DataTable();

            // Columns are added with no type, which DataTable treats as string, so values such as
            // years and dates are stored as text.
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
            #endregion

            // Applicants are found by ProjID alone and limited by PageInfo.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser> dataList = TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.GQCertificateSkillLevelUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser>(
                CustomerToken,
                ProjID: ProjID,
                pageInfo: PageInfo);
            if (dataList != null)
            {
                foreach (var v in dataList)
                {
                    // Personal fields are refreshed from the People record and written back onto
                    // the item, replacing the stored values. A username with no People record
                    // keeps its stored values.
                    TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModel(v.Username);
                    if (people != null)
                    {
                        // The department shows the company name joined with its parent, not just the
                        // person's own unit.
                        v.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(people.Company);
                        v.Realname = people.Name;
                        v.IDCard = people.RealIDCard;
                        v.Gender = people.sex;
                        v.JobRank = people.JobRank;
                        v.Job = people.Job;
                    }
                    // Each SetField name must match a header added above exactly; a misspelled
                    // name throws ArgumentException instead of adding a new column.
                    DataRow dr = TableValue.NewRow();
                    // Unlike the other exports there is no "序号" column; rows keep the order the
                    // search returns.
                    dr.SetField("部门", v.CompanyName);
                    dr.SetField("工号", v.Username);
                    dr.SetField("身份证号码", v.IDCard);
                    dr.SetField("姓名", v.Realname);
                    dr.SetField("性别", v.Gender);
                    dr.SetField("文化程度", v.Degree);
                    dr.SetField("从事岗位", v.Job);
                    dr.SetField("岗位年限", v.Years);
                    dr.SetField("原技术等级", v.OriginalLlevel);
                    dr.SetField("原技术等级工种名称", v.OrginaleLevelName);
                    dr.SetField("原技术等级取证日期", v.OriginalLevelDate);
                    dr.SetField("原证书编号", v.OriginalLevelNumber);
                    dr.SetField("申请认定等级", v.ApplyLevel);
                    dr.SetField("申请工种名称", v.ApplyLevelName);
                    dr.SetField("班次", v.Shift);
                    dr.SetField("单位电话", v.CompanyTel);
                    dr.SetField("手机号码", v.TelPhone);

                    // The row joins the table only after all seventeen fields are set, so no
                    // half-filled row appears in the sheet.
                    TableValue.Rows.Add(dr);
                }
            }

            return true;
        }
    }
}
