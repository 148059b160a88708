/*
 * Imports offline training rows from a spreadsheet along the same path as the competition import.
 * GetData reads the sheet, CheckData maps, stamps and validates each OfflineTrain and collects it
 * in addList, and SavaData adds the collected records with CustomerToken. Validation checks row
 * ownership and the time range instead of looking up people. On save, a failing row is reported
 * and the remaining rows are still attempted.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Profile
{
    /// <summary>
    /// 线下培训导入类
    /// </summary>
    public class OfflineImport : FormImportBase
    {
        /// <summary>
        /// 当前登录用户
        /// </summary>
        public string User { get; set; }
        /// <summary>
        /// Written as the Creator of every imported record.
        /// </summary>
        public string admin { get; set; }
        /// <summary>
        /// When this is "detail", rows for any username other than User are rejected.
        /// </summary>
        public string From { get; set; }
        /// <summary>
        /// CustomerToken
        /// </summary>
        public string CustomerToken { get; set; }
        //原有数据
        private Model.Profile.OfflineTrain[] oldList;
        private List<Model.Profile.OfflineTrain> addList;

        /// <summary>
        /// 初始化导入类
        /// </summary>
        /// <param name="target">目标文件</param>
        public OfflineImport(string target, string username, string companyId, string peopleRange) : base(target, username, companyId, peopleRange)
        {
            // With this constructor only the list is created; User, admin, From and CustomerToken
            // stay unset.
            addList = new List<Model.Profile.OfflineTrain>();
        }

        /// <summary>
        /// 初始化导入类
        /// </summary>
        /// <param name="target">目标文件</param>
        public OfflineImport(string target, string username, string companyId, string peopleRange, string customerToken, string adminUser, string from) : base(target, username, companyId, peopleRange)
        {
            this.User = username;
            this.admin = adminUser;
            this.CustomerToken = customerToken;
            OpenFilePath = "";
            // The list must exist before CheckData adds to it; both constructors
            // create it.
            addList = new List<Model.Profile.OfflineTrain>();
            this.From = from;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        protected override bool GetData()
        {
            this.DataInExcel = Helper.GetSheetData(true);
            return this.DataInExcel != null;
        }

        /// <summary>
        /// 检验数据
        /// </summary>
        protected override bool CheckData()
        {
            List<Model.Profile.OfflineTrain> list = GetData<Model.Profile.OfflineTrain>();
            // Errors from mapping the rows end the check before any row is stamped.
            if (this.Errors.Count > 0)
            {
                return false;
            }
            foreach (Model.Profile.OfflineTrain l in list)
            {
                l.DelSign = 0;
                l.ID = Guid.NewGuid();
                // Each row reads DateTime.Now when it is reached, so rows need not share one add
                // time.
                l.AddTime = DateTime.Now;
                l.Creator = admin;
                if (User != l.Username && From == "detail")
                {
                    ShowError(-2, $"只能给员工号为{User}人员添加线下培训");
                    return false;
                }
                // Example: a start on day 5 with a stop on day 3 is rejected, while equal start
                // and stop times pass.
                if (l.StartTime > l.StopTime)
                {
                    ShowError(-2, $"起始时间不得早于结束时间");
                    return false;
                }
               
                addList.Add(l);
            }
            return true;
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        protected override bool SavaData()
        {
            // rowNumber is the 1-based number of the row that failed to save.
            int rowNumber=0;
            foreach (Model.Profile.OfflineTrain item in addList)
            {
                rowNumber++;
                // A failed add records an error with the row number, and the loop carries on to
                // the next row.
                if (OfflineTrain.Add(CustomerToken, item) == false)
                {
                    ShowError(-2, $"保存数据失败{rowNumber}");
                }
            }
            return true;
        }
    }
}
