/*
 * Builds a per-organisation summary of master–apprentice counts into TableValue for the Excel
 * export base class. Counts keyed by company ID come from ApplicationInfo.GetCompanyList. The code
 * lists the starting company followed by its active sub-companies, optionally filters that list by
 * name, then sums, for each entry, every count row whose company ID equals that ID or starts with
 * it plus a colon. The summaries are sorted by SortField1s and copied into TableValue, with
 * appraisal columns only for tokens other than gqsh.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.Apprentice;
using TortaVia.NetTrmp.TrainPlan.IDAL.Apprentice;
using TortaVia.Office;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    public class ExportCompany : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 项目标识
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 当前登录用户
        /// </summary>
        public string Usernames { get; set; }

        /// <summary>
        /// 公司编号
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 搜索文本
        /// </summary>
        public string SrchText { get; set; }

        /// <summary>
        /// 年份
        /// </summary>
        public int Yearinfo { get; set; }

        /// <summary>
        /// 类型
        /// </summary>
        public int ContractType { get; set; }

        /// <summary>
        /// 月份
        /// </summary>
        public string MonthValue { get; set; }

        /// <summary>
        /// 表格显示类型
        /// </summary>
        public string RadioGroupCount { get; set; }

        /// <summary>
        /// 排序字段
        /// </summary>
        public string SortField1s { get; set; }

        /// <summary>
        /// 排序格式
        /// </summary>
        public string SortType { get; set; }



        /// <summary>
        /// 查询公司师带徒信息方法
        /// </summary>
        /// <returns></returns>
        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();

            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("机构编码");
            this.TableValue.Columns.Add("机构名称");
            this.TableValue.Columns.Add("师带徒申请数");
            this.TableValue.Columns.Add("师带徒批准数");
            this.TableValue.Columns.Add("师带徒已实施数");
            this.TableValue.Columns.Add("师带徒实施中数");
            // Appraisal columns exist only for tokens other than gqsh. The same token test guards
            // the SetField calls below, which would fail on a missing column.
            if (CustomerToken != "nettrmp.app.customer.gqsh")
            {
                this.TableValue.Columns.Add("总评合格数");
                this.TableValue.Columns.Add("总评未合格数");
            }





            List<int> yueList = new List<int>();
            // "0" or an empty string leaves the list empty, which means no month filter.
            // Non-integers and -1 are skipped, so "1,2,-1" yields [1, 2].
            if (this.MonthValue != "0" && this.MonthValue != "")
            {
                string[] monthAttr = MonthValue.Trim().Split(',');

                foreach (string monthinfo in monthAttr)
                {
                    int monthValue;
                    if (int.TryParse(monthinfo, out monthValue))
                    {
                        if (monthValue != -1)
                        {
                            yueList.Add(monthValue);
                        }
                    }
                }
            }

            DataTable dt = ApplicationInfo.GetCompanyList(CustomerToken, null, Yearinfo, yueList, ContractType, "", RadioGroupCount);

            // The count columns must be non-null ints, because Field<int> throws on DBNull. The
            // rows are projected once so the per-company sums below work on plain objects.
            var list = dt.AsEnumerable().Select(x => new
            {
                AppernticeApply = x.Field<int>("AppernticeApply"),
                AppernticeApproval = x.Field<int>("AppernticeApproval"),
                AppernticeImplementation = x.Field<int>("AppernticeImplementation"),
                Evaluate = x.Field<int>("Evaluate"),
                Unqualifieds = x.Field<int>("Unqualifieds"),
                CompanyID = x.Field<string>("CompanyID")
            }).ToList();
            string company = CompanyId;

            var companyinfo = Company.GetActiveSubCompanys(company).Select(t => new
            {
                Id = t.ID,
                Name = t.Name
            }).ToList();

            var companyList = new List<CompanyModel>();

            //第一步是对下级单位变成一级单位使用
            if (companyinfo.Count == 0)
            {
                var Leaf = new CompanyModel();
                Leaf.Id = CompanyId;
                Leaf.Name = Company.GetModelByCache(CompanyId).Name;
                companyList.Add(Leaf);
            }
            else
            {
                for (int i = 0; i < companyinfo.Count; i++)
                {
                    var current = new CompanyModel();
                    if (i == 0)
                    {
                        current.Id = CompanyId;
                        current.Name = Company.GetModelByCache(CompanyId).Name;
                        companyList.Add(current);
                    }
                    current = new CompanyModel();
                    current.Id = companyinfo[i].Id;
                    current.Name = companyinfo[i].Name;
                    companyList.Add(current);
                }
            }
            // The name filter uses case-sensitive string.Contains, so it can drop the starting
            // company while keeping matching sub-companies.
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                companyList = companyList.Where(p => p.Name.Contains(SrchText)).ToList();
            }
            var applicationList = new List<applicationInfoList>();

            //第二步是计算数据
            foreach (var item in companyList)
            {
                // An ID matches itself and any ID that begins with it followed by a colon, so "01"
                // takes "01" and "01:07" but not "012". A company's totals therefore take in every
                // row whose ID extends its own with a colon.
                var appyTestifyList = list.Where(p => p.CompanyID == item.Id || p.CompanyID.StartsWith(item.Id + ":")).ToList();

                applicationInfoList row = new applicationInfoList();
                row.CompanyId = item.Id;
                row.CompanyName = item.Name;

                // A company with no matching rows gets zeros, because Sum over an empty list is 0.
                row.AppernticeApply = appyTestifyList.Sum(p => p.AppernticeApply);
                row.AppernticeApproval = appyTestifyList.Sum(p => p.AppernticeApproval);
                row.AppernticeImplementation = appyTestifyList.Sum(p => p.AppernticeImplementation);
                row.Evaluate = appyTestifyList.Sum(p => p.Evaluate);
                row.Unqualifieds = appyTestifyList.Sum(p => p.Unqualifieds);
                applicationList.Add(row);
            }
            //第三步对计算的现在参数进行排序
            if (SortType == "descend")
            {
                applicationList = applicationList.OrderByDescending(r => ClassExtend.GetPropertyValue(r, SortField1s)).ToList();
            }
            else
            {
                applicationList = applicationList.OrderBy(r => ClassExtend.GetPropertyValue(r, SortField1s)).ToList();
            }


            if (applicationList != null)
            {
                int i = 0;
                foreach (var row in applicationList)
                {
                    i++;
                    DataRow r = this.TableValue.NewRow();
                    // Rows are numbered from 1 in sorted order.
                    r.SetField("序号", i);
                    r.SetField("机构编码", row.CompanyId);
                    r.SetField("机构名称", row.CompanyName);
                    r.SetField("师带徒申请数", row.AppernticeApply);
                    r.SetField("师带徒批准数", row.AppernticeApproval);
                    r.SetField("师带徒已实施数", row.AppernticeImplementation);
                    // The in-progress count is derived, not fetched: approved minus implemented,
                    // so 10 approved and 7 implemented shows 3.
                    r.SetField("师带徒实施中数", row.AppernticeApproval - row.AppernticeImplementation);
                    if (CustomerToken != "nettrmp.app.customer.gqsh")
                    {
                        r.SetField("总评合格数", row.Evaluate);
                        r.SetField("总评未合格数", row.Unqualifieds);
                    }

                    this.TableValue.Rows.Add(r);

                }
            }

            return true;
        }



        /// <summary>
        /// 单位统计数据集
        /// </summary>
        private class applicationInfoList
        {
            /// <summary>
            /// 单位编号
            /// </summary>
            public string CompanyId { get; set; }
            /// <summary>
            /// 单位名称
            /// </summary>
            public string CompanyName { get; set; }

            /// <summary>
            /// 提交申请
            /// </summary>
            public int AppernticeApply { get; set; }
            /// <summary>
            /// 批准
            /// </summary>
            public int AppernticeApproval { get; set; }
            /// <summary>
            /// 已实施
            /// </summary>
            public int AppernticeImplementation { get; set; }
            /// <summary>
            /// 总评合格
            /// </summary>
            public int Evaluate { get; set; }
            /// <summary>
            /// 不合格
            /// </summary>
            public int Unqualifieds { get; set; }
        }

        /// <summary>
        /// 单位实体类
        /// </summary>
        private class CompanyModel
        {
            public string Id { get; set; }
            public string Name { get; set; }
        }
    }
}
