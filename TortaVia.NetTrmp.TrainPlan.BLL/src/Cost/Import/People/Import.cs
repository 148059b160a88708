/*
 * Validates an uploaded spreadsheet of payees with staff-number, name and amount columns, and
 * builds CostReceive objects from it. CheckData looks up each staff number, requires the person to
 * fall within PeopleRange's management scope, checks that the name and amount are present, and
 * parses the amount. Every problem is recorded in Errors with a spreadsheet row number, and valid
 * rows are appended to StuList. SavaData writes nothing, so the parsed rows are available only
 * through StuList after CheckData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Office.Excel;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.Utility.Process;
using TortaVia.NetTrmp.TrainPlan.BLL.Common;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost.Import.People
{
    /// <summary>
    /// 导入培训人员
    /// </summary>
    public class Import : TortaVia.Office.Excel.Import
    {


        /// <summary>
        /// Filled by CheckData with one entry per row that passed the person and scope checks. It
        /// is not cleared between runs, so reusing an instance appends to it.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive> StuList = new List<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive>();

        /// <summary>
        /// 表单ID
        /// </summary>
        public Guid FormId { get; set; }

        /// <summary>
        /// 客户令牌
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 当前用户
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// 人员管辖范围
        /// </summary>
        public string PeopleRange { get; set; }
        /// <summary>
        /// 获取列名
        /// </summary>
        protected override string[] GetColomns()
        {
            // The expected header names. They are the same three names that Template writes, and
            // CheckData reads each cell by these names.
            return new[] { "人员工号", "人员名称", "领款金额" };
        }


        /// <summary>
        /// 数据检测
        /// </summary>
        protected override bool CheckData()
        {
            // Base-level checks run first. If they fail, no row is examined.
            if (!base.CheckData())
            {
                return false;
            }
            if (DataInExcel.Rows.Count <= 0)
            {
                this.Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "未找到要导入的数据" });
                return false;
            }
            else
            {

                // Keeps checking after a failure so that one pass reports every bad row. Person
                // and scope failures skip the rest of that row.
                for (int i = 0; i < DataInExcel.Rows.Count; i++)
                {
                    string Username = DataInExcel.Rows[i]["人员工号"].ToString().Trim();
                    var Realname = DataInExcel.Rows[i]["人员名称"].ToString().Trim();
                    var costStr = DataInExcel.Rows[i]["领款金额"].ToString().Trim();
                    TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(Username);
                    if (people == null)
                    {
                        this.Errors.Add(new ErrorInfo()
                        {
                            ErrorCode = -1,
                            IntValue = -2,
                            ShowMessage = "第" + (i + 2) + "行【" + Username + "】的人员信息不存在！"
                        });
                        continue;
                    }
                    var companyId = people.Company;
                    //新增导入人员须属于管辖范围内
                    var canManager = true;
                    // A person in exactly the PeopleRange company is accepted without asking the
                    // company authority check. For other companies, ManagementAuthority decides.
                    if (PeopleRange != companyId)
                    {
                        canManager = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, companyId);
                    }
                    if (!canManager)
                    {
                        this.Errors.Add(new ErrorInfo()
                        {
                            ErrorCode = -1,
                            IntValue = -2,
                            ShowMessage = "第" + (i + 2) + "行【" + Username + "】人员不在当前的管辖范围！"
                        });
                        continue;
                    }
                    IsNullResult(Username, i, "人员工号");
                    IsNullResult(Realname, i, "人员名称");

                    // An empty amount leaves cost at 0 with an error already recorded. An amount
                    // that cannot be parsed also yields 0 through IsNumResult.
                    decimal? cost = 0;
                    if (!IsNullResult(costStr, i, "领款金额"))
                    {
                        cost = IsNumResult(costStr, i, "领款金额");
                    }


                    var stu = new TortaVia.NetTrmp.TrainPlan.Model.Cost.CostReceive();
                    stu.Cost = cost;
                    stu.Username = Username;
                    stu.RealName = Realname;
                    StuList.Add(stu);
                }

                // Succeeds only when no error was recorded. A row that added an error may still be
                // in StuList, so callers should use StuList only after a true result.
                return Errors.Count == 0;
            }
        }

        /// <summary>
        /// Records a "cannot be empty" error for blank or whitespace-only input and returns whether
        /// the value was blank.
        /// </summary>
        private bool IsNullResult(string val, int line, string lineName)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                this.Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列不能为空！" });
            }
            return string.IsNullOrWhiteSpace(val);
        }

        /// <summary>
        /// Parses with decimal.TryParse under the current culture. On failure it records a "numbers
        /// only" error and returns 0.
        /// </summary>
        private decimal IsNumResult(string val, int line, string lineName)
        {
            decimal result = 0;
            decimal parsedValue = 0;
            if (decimal.TryParse(val, out parsedValue))
            {
                result = parsedValue;
            }
            else
            {
                this.Errors.Add(new ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "第" + (line + 2) + "行【" + lineName + "】列只可为数字！" });
            }
            return result;
        }
        /// <summary>
        /// 保存数据
        /// </summary>
        protected override bool SavaData()
        {
            // Reports success without persisting anything.
            return true;
        }

    }
}
