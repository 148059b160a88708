/*
 * Builds an export table of per-person training fees, with one row per person who has a positive
 * amount. It searches people under CompanyId whose company, department or user matches SrchText,
 * and resolves each person's department name including its parent. Each person gets two sums over
 * the BeginTrainingTime–EndTrainingTime window: "extra" fees from cost-receive records whose cost
 * entry has passed audit, and course fees from implemented courses paid from training fees whose
 * implementation has passed audit. The totals are first gathered into CostModel objects, then
 * copied into the inherited TableValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Office.Excel;
using TortaVia.Utility.Process;
using People = TortaVia.NetTrmp.Common.BLL.People;
using Company = TortaVia.NetTrmp.Common.BLL.Company;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    /// <summary>
    /// 导出个人培训费
    /// </summary>
    public class ExportIndevidualList : Export
    {
        /// <summary>
        /// 客户令牌
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        ///     要处理的公司Id
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        ///     培训时间开始
        /// </summary>
        public DateTime BeginTrainingTime { get; set; }

        /// <summary>
        ///     培训时间结束
        /// </summary>
        public DateTime EndTrainingTime { get; set; }

        /// <summary>
        ///     公公司/部门/用户查询条件
        /// </summary>
        public string SrchText { get; set; }

        /// <summary>
        ///     排序列
        /// </summary>
        public string SortField1s { get; set; }

        /// <summary>
        ///     排序类型
        /// </summary>
        public string SortType { get; set; }

        /// <summary>
        ///     当前查询人的用户名 在查询人员时过滤掉当前用户
        /// </summary>
        public string UsernameText { get; set; }


        /// <summary>
        ///     整理待导出表格的数据
        /// </summary>
        protected override bool PrepareData()
        {
            // A fresh table is built on every call. Columns are added without a type, so they get
            // the DataTable default of string, and the numbers written by SetField are converted
            // to text.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("用户名");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("部门");

            TableValue.Columns.Add("额外培训费(元)");
            TableValue.Columns.Add("课酬培训费(元)");
            TableValue.Columns.Add("总计(元)");



            // 根据当前登录用户的管辖范围查询人员，并将结果赋给data
            var data = People.Search(null, "%" + this.SrchText + "%", null, false, null, null, CompanyId).AsEnumerable();

            // Holds one accumulator per person found, including people whose sums are zero; those
            // are filtered out only when rows are written.
            List<CostModel> list = new List<CostModel>();
            foreach (var t in data)
            {
                var model = new CostModel();
                model.Username = t.Field<string>("Username");
                model.Name = t.Field<string>("Name");
                model.CompanyName = Company.GetCompanyNameWithParent(t.Field<string>("Company"));

                // Fetches this person's cost-receive records by username. Each record points
                // through CostID to a CostInfo entry that holds the audit state and registration
                // time.
                var cost=
                    CostReceive.Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive>(CustomerToken, null, 0, null, null, false, null, false, null, false,
                        null, false, null, true, t.Field<string>("Username"), false, null, null);
                if (cost.Length>0)
                {
                    // Only receipts that pass both checks below add to the sum. Example: receipts
                    // of 100 and 50 where the second one's CostInfo is not yet audited give Extra
                    // = 100.
                    decimal extra=0;
                    foreach (var costReceive in cost)
                    {
                        var costinfo=CostInfo.GetModel(CustomerToken, costReceive.CostID.Value);

                        // A receipt whose CostInfo cannot be loaded is skipped rather than
                        // counted.
                        if (costinfo!=null)
                        {
                            // Both ends of the window are inclusive, so an entry registered
                            // exactly at BeginTrainingTime or EndTrainingTime is counted.
                            if (costinfo.AuditState==(int)Model.Enums.AuditState.AuditStateAlready&&costinfo.RegistTime<=this.EndTrainingTime&&costinfo.RegistTime>=this.BeginTrainingTime)
                            {
                                extra = extra + costReceive.Cost.Value;
                            }
                        }
                    }
                    model.Extra = extra;
                }
                else
                {
                    model.Extra = 0;
                }
                // Loads this person's implemented-course records by username and keeps those
                // funded from training fees that start or end inside the window.
                var impCourses=TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImpCourse.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse>(CustomerToken, null, null, null, null, null,
                        model.Username,
                        null, null, null, null, null, null, null, null, null, null, 0, null)
                        .Where(a =>
                        {
                            // At least one endpoint must fall inside the range. With a window of
                            // 1–31 March, a course running from 28 February to 2 March is kept,
                            // while one running from 15 February to 5 April is dropped because
                            // neither of its endpoints falls in March.
                            return a.SourceRemuneration == "培训费" && ((a.BeginTime >= this.BeginTrainingTime && a.BeginTime <= this.EndTrainingTime) || (a.EndTime >= this.BeginTrainingTime && a.EndTime <= this.EndTrainingTime));
                        });
                decimal courseFee = 0;
                foreach (var impCourse in impCourses)
                {
                    // A course adds its Cost only when its parent implementation exists and has
                    // passed audit.
                    var trainImpModel=TrainImplement.TrainImplement.GetModel(CustomerToken, impCourse.TrainImpId, null);
                    if (trainImpModel!=null)
                    {
                        if (trainImpModel.AuditState==(int)Model.Enums.AuditState.AuditStateAlready)
                        {
                            courseFee = courseFee + impCourse.Cost;
                        }
                    }
                }
                model.CourseFee = courseFee;

                list.Add(model);
            }
            if (list != null)
            {
                int index = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    // People with neither kind of fee produce no row. Because index advances only
                    // here, the serial numbers stay contiguous: of three people where the second
                    // has two zero sums, the others are numbered 1 and 2.
                    if (list[i].Extra>0||list[i].CourseFee>0)
                    {
                        var row = TableValue.NewRow();
                        row.SetField("序号", ++index);
                        row.SetField("用户名", list[i].Username);
                        row.SetField("姓名", list[i].Name);
                        row.SetField("部门", list[i].CompanyName);
                        row.SetField("额外培训费(元)", list[i].Extra);
                        row.SetField("课酬培训费(元)", list[i].CourseFee);
                        // The total is computed here as Extra + CourseFee. For example, 100 + 250
                        // writes 350.
                        row.SetField("总计(元)", (list[i].Extra + list[i].CourseFee));

                        TableValue.Rows.Add(row);
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Per-person accumulator, filled in the loop above and then read when the rows are
        /// written.
        /// </summary>
        public class CostModel
        {
            public string Username { get; set; }
            public string Name { get; set; }
            public decimal Extra { get; set; }
            public decimal CourseFee { get; set; }
            public decimal Total { get; set; }

            public string CompanyName { get; set; }
        }

        private class CompanyModel
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }
    }
}
