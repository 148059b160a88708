/*
 * Fills the DataTable that the Excel export base class writes out, one row per student of a
 * training program. The columns are a fixed basic set, then nine extra ones when the program's
 * plan detail has IsLevelTrain equal to "是", then a source column. For each student found by the
 * paged search it adds person, department and position data. In the extra-column case it also adds
 * work years from the join time, parent department and the highest-ranked certificate still valid.
 * The properties must be set before PrepareData runs, since every lookup uses them.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export
{
    public class ExportStudent : Office.Excel.Export
    {
        /// <summary>
        /// Passed as the token on each lookup below.
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// The one program whose students are exported; it also leads to the plan detail that
        /// decides the extra columns.
        /// </summary>
        public Guid TrainingProgramIds { get; set; }

        /// <summary>
        /// SearchText and PageInfo go straight to the student search, so they limit which rows
        /// appear.
        /// </summary>
        public string SearchText { get; set; }
        public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }

        /// <summary>
        /// Always returns true; with no students the table keeps its columns and has no rows.
        /// </summary>
        protected override bool PrepareData()
        {
            // Records whether the nine extra columns were added, so rows only set those fields
            // when the columns exist.
            bool isZYGLS = false;
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("用户名");
            TableValue.Columns.Add("员工号");
            TableValue.Columns.Add("学员名称");
            TableValue.Columns.Add("部门编码");
            TableValue.Columns.Add("部门名称");
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("职称/技能等级");
            TableValue.Columns.Add("岗位");

            var programRes = TrainingProgram.GetModel(CustomerToken, TrainingProgramIds);
            var programDetailId = programRes.PlanDetailId;
            var detailRes = BLL.Plan.PlanDetail.GetModel(CustomerToken, programDetailId, null, null, null, 0, null);
            if (detailRes != null)
            {
                var Detail = detailRes.ToMergedObject();
                var DetailObj = Detail.ToObject<Dictionary<string, object>>();
                // A missing or empty IsLevelTrain value leaves the basic column set.
                if (DetailObj.ContainsKey("IsLevelTrain") && !string.IsNullOrEmpty(DetailObj["IsLevelTrain"].ToString()))
                {
                    if (DetailObj["IsLevelTrain"].ToString() == "是")
                    {
                        isZYGLS = true;
                        TableValue.Columns.Add("专业工龄");
                        TableValue.Columns.Add("作业部");
                        TableValue.Columns.Add("生产装置");
                        TableValue.Columns.Add("证书名称");
                        TableValue.Columns.Add("工种");
                        TableValue.Columns.Add("所属年份");
                        TableValue.Columns.Add("班次");
                        TableValue.Columns.Add("单位电话");
                        TableValue.Columns.Add("家庭电话");
                    }
                }
            }

            // Added last so the source column always comes after any extra columns.
            TableValue.Columns.Add("来源");


            var res = TrainingStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent>(CustomerToken, null, TrainingProgramIds, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, SearchText, PageInfo);

            #region 行业职业生涯
            if (res != null)
            {


            // Row numbers start at 1 and follow the search result order.
            var i = 0;
            foreach (var item in res)
            {
                i++;
                // The person record gives the employee number and join time, so it must exist for
                // each student.
                var userdetail = People.GetModel(item.StudentId);
                DataRow dr = TableValue.NewRow();
                dr.SetField("序号", i);
                dr.SetField("用户名", item.StudentId);
                dr.SetField("员工号", userdetail.WorkNo);
                dr.SetField("学员名称", item.StudentName);
                dr.SetField("部门编码", item.Company);
                dr.SetField("部门名称", Company.GetCompanyNameWithParent(item.Company));
                dr.SetField("身份证号码", item.RealIDCard);
                dr.SetField("性别", item.Sex);
                dr.SetField("职称/技能等级", item.Job);
                dr.SetField("岗位", item.WorkType);
                if (isZYGLS)
                {
                    if (userdetail.JoinTime != null)
                    {
                        // Work years are whole days since JoinTime divided by 365 and rounded;
                        // 1300 days gives 3.56, which rounds to 4.
                        var now = DateTime.Now;
                        var diff = now - userdetail.JoinTime;
                        var diffdays = diff.Value.TotalDays;
                        var ddays = Math.Round(diffdays / 365);
                        dr.SetField("专业工龄", ddays);
                    }
                    else
                    {
                        dr.SetField("专业工龄", "");
                    }
                    // The department column shows the parent of the student's company, while the
                    // next column shows the student's own company name.
                    var parentCompany = Company.GetParentCompanyID(item.Company);
                    dr.SetField("作业部", Company.GetCompanyNameByID(parentCompany));
                    dr.SetField("生产装置", item.CompanyName);
                    // Certificates of this student found with the "3" filter are kept only when
                    // DueDate is later than now.
                    var msg = TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.GQCertificateInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>(CustomerToken, null, item.StudentId, null, null, null, null, null, null, null, null, "3", null, null, null, null, null, null, null, null, 0, null, null, null, null, null, null, null)
                        .Where(a => a.DueDate > DateTime.Now);
                    // Ranks the accepted level names from 0 upward; certificates whose level is
                    // not in this map are skipped.
                    var levelMap = new Dictionary<string, int>();
                    levelMap.Add("五级(初级工)", 0);
                    levelMap.Add("四级(中级工)", 1);
                    levelMap.Add("三级(高级工)", 2);
                    levelMap.Add("二级(技师)", 3);
                    levelMap.Add("一级(高级技师)", 4);
                    levelMap.Add("特级技师", 5);
                    levelMap.Add("主任技师", 6);
                    levelMap.Add("首席技师", 7);
                    levelMap.Add("技能技师", 8);
                    string worktype = "";
                    var maxyear = -1;
                    string CertificateName = "";
                    int yearinfo = 0;
                    // The highest rank wins and a later certificate of equal rank does not replace
                    // an earlier one; with ranks 1 and 3 the rank-3 certificate is used, and with
                    // none the name and type stay empty.
                    foreach (var m in msg)
                    {
                        if (levelMap.ContainsKey(m.Level))
                        {
                            var nowyear = levelMap[m.Level];
                            if (nowyear > maxyear)
                            {
                                maxyear = nowyear;
                                worktype = m.Level;
                                CertificateName = m.CertificeteName;
                                // A chosen certificate with no year recorded gives a year of 0.
                                yearinfo = m.YearInfo.GetValueOrDefault();
                            }
                        }

                    }
                    dr.SetField("证书名称", CertificateName);
                    dr.SetField("工种", worktype);
                    dr.SetField("所属年份", yearinfo);
                }
                string sourceDesc = "";
                // Only the Manually and StudentSelf source values get text; any other value leaves
                // the column empty.
                switch ((ESourceMode)item.Source)
                {

                    case TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.ESourceMode.Manually:
                        sourceDesc = "手工录入";
                        break;
                    case TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.ESourceMode.StudentSelf:
                        sourceDesc = "线上报名";
                        break;
                }
                dr.SetField("来源", sourceDesc);
                TableValue.Rows.Add(dr);
            }
            }
            #endregion
            return true;
        }
    }
}
