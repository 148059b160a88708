/*
 * Validates an uploaded sheet of course participants and stages the new ones for later saving.
 * CheckData first copies PeriodID into TrainOutId and loads the course's existing participant
 * rows. It then checks each sheet row's employee number, name, title and phone, recording errors
 * without stopping, and queues rows whose employee number is not yet on the course in
 * addPydetailList. SavaData reads that list, so it expects CheckData to have filled it; it
 * projects the list with company and person names and parks it in the in-process cache under a key
 * built from the operator's user name instead of writing it to the database.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOut;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainOut
{
    /// <summary>
    /// 参培人员批量导入对象
    /// </summary>
    public class TrainOutEmpInfoImport : TraMSImportBase
    {
        public Guid TrainOutId { get; set; }
        public Guid PeriodID { get; set; }
        public string CurUsername { get; set; }
        public string CustomerToken { get; set; }
        /// <summary>
        /// 系统中已经存在培训人员
        /// </summary>
        private List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo> existingEmpInfoList;
        /// <summary>
        /// 待添加的对象集合
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo> addPydetailList = new List<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>();
        /// <summary>
        /// Eleven digits starting with 13, 15 or 18, e.g. 13912345678.
        /// </summary>
        private Regex mobileregex = new Regex(@"^(13|15|18)[0-9]{9}$");
        /// <summary>
        /// Optional 3-4 digit area code with an optional hyphen, then 7 or 8 digits, e.g.
        /// 010-12345678 or 12345678.
        /// </summary>
        private Regex phoneregex = new Regex(@"^(\d{3,4}-?)?\d{7,8}$");
        private Regex regDouble = new Regex(@"^[0-9]+(\.[0-9]+)?$");//正浮点数
        private Regex regInt = new Regex(@"^[1-9]\d*$");//正整数

        public string PeopleRange { get; set; }
        protected override string[] GetColomns()
        {
            // These names must match the sheet's header cells, because each row is read by them
            // below.
            return new string[] { "员工号", "姓名", "职务", "联系电话" };
        }
        protected override bool CheckData()
        {
            // Must run before the search below, which filters existing participants by TrainOutId.
            this.TrainOutId = this.PeriodID;
            if (!base.CheckData()) return false;
            if (this.DataInExcel.Rows.Count <= 0)
            {
                this.ShowError(-2, "未找到要导入的数据！");
                return false;
            }

 
            // DelSign is passed as null, so this lookup is not narrowed by it.
            existingEmpInfoList = TrainOutEmpInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo>(CustomerToken, null, TrainOutId, null, null, null, null, null, null, null, null, null, null, null, null);
            //问题行数
            int errRow = 1;
            //Excel模板中约定的顺序
            foreach (DataRow row in this.DataInExcel.Rows)
            {
                // errRow starts at 1 for the header, so the first data row is 2, matching the
                // sheet's row number; errRow - 2 gives the zero-based data index, e.g. the third
                // data row is sheet row 4, index 2.
                errRow++;
                TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo model = new TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo();
                string empUserName = row["员工号"].ToString().Trim();
                string empName = row["姓名"].ToString().Trim();
                string job = row["职务"].ToString().Trim();
                string phone = row["联系电话"].ToString().Trim();

                if (string.IsNullOrWhiteSpace(empUserName) || string.IsNullOrWhiteSpace(empName))
                {
                    this.ShowError(errRow - 2, $"【员工号】列和【姓名】列不能为空！");
                }
                else
                {
                    // A null person means the employee number is unknown, and the name check is
                    // then skipped.
                    var emp = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(empUserName);
                    if (emp is null)
                    {
                        this.ShowError(errRow - 2, $"第{errRow}行【{empUserName}】的人员信息不存在！");
                    }
                    else
                    {
                        // Names are compared ordinally and ignoring case.
                        if (!string.Equals(empName, emp.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            this.ShowError(errRow - 2, $"第{errRow}行【员工号】和【姓名】不对应，系统中为{empUserName}的编码号对应的姓名为{emp.Name}！");
                        }

                    }
                }
                if (job.Length > 30)
                {
                    this.ShowError(errRow - 2, $"【职务】列不能为空,并且最多可输入30个字符,当前已输入{job.Length}个字符。");
                }

                // A blank phone is accepted; a non-blank one must match either the mobile or the
                // landline pattern.
                if (!string.IsNullOrWhiteSpace(phone))
                {
                    if (!mobileregex.IsMatch(phone) && !phoneregex.IsMatch(phone))
                    {
                        this.ShowError(errRow - 2, $"第{errRow}行【联系电话】格式不正确！");
                    }
                }

                // Matching is by employee number ignoring case, and only rows not already on the
                // course are queued. A row is queued even if it produced errors above, since the
                // final error count decides the outcome.
                var dbmodel = this.existingEmpInfoList.FirstOrDefault(p => string.Equals(p.Username, empUserName, StringComparison.OrdinalIgnoreCase) && p.TrainOutId == TrainOutId);
                var empComapanyId = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(empUserName);
                if (dbmodel == null)
                {
                    dbmodel = new TortaVia.NetTrmp.TrainPlan.Model.TrainOut.TrainOutEmpInfo();
                    dbmodel.Username = empUserName;
                    dbmodel.Phone = phone;
                    dbmodel.JobTitle = job;
                    dbmodel.TrainOutId = TrainOutId;
                    dbmodel.TrainOutEmpInfoId = Guid.NewGuid();
                    dbmodel.AddTime = System.DateTime.Now;
                    dbmodel.Creator = CurUsername;
                    dbmodel.DelSign = 0;
                    dbmodel.CompanyId = empComapanyId;
                    this.addPydetailList.Add(dbmodel);
                }
            }
            // When every sheet row already exists on the course, nothing is queued and this error
            // makes the check fail.
            if (this.addPydetailList.Count == 0)
            {
                this.ShowError(-2, "Excel文件中的员工都已经添加过了，所以不用导入！");
            }

            // An error from any single row fails the whole check.
            return this.Errors.Count == 0; ;
        }

        protected override bool SavaData()
        {
            this.TrainOutId = Guid.Empty;
            // The projection is a deferred LINQ query, so company and person names are looked up
            // each time the cached sequence is enumerated, not here.
            var pendingList = this.addPydetailList
                .Select(c => new
                {
                    TrainOutEmpInfoId = c.TrainOutEmpInfoId,
                    CompanyId = c.CompanyId,
                    CompanyName = NetTrmp.Common.BLL.Company.GetCompanyNameByID(c.CompanyId),
                    Username = c.Username,
                    empName = NetTrmp.Common.BLL.People.GetPeopleNameByUsername(c.Username),
                    JobTitle = c.JobTitle,
                    Phone = c.Phone,
                });
            string cacheKey = "train_empinfo-" + CurUsername;
            // Any earlier staged list for the same operator is removed first, so one operator
            // holds at most one pending set.
            NetTrmp.NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
            if (this.TrainOutId == Guid.Empty)
            {
                NetTrmp.NetTrmpEnvironment.InProcessCache.Insert(cacheKey, pendingList);

            }
            return true;
        }
    }
}
