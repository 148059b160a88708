/*
 * Imports competition profile rows from a spreadsheet. GetData reads the sheet, and CheckData
 * turns its rows into TrainCompetition records, stamps each with a new ID, add time and creator,
 * checks it, and collects it in addList. SavaData then adds the collected records one by one with
 * CustomerToken. SavaData stores only what CheckData collected, so CheckData must run first.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Profile;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Profile
{
    /// <summary>
    /// 竞赛档案导入类
    /// </summary>
    public class CompetitionImport : FormImportBase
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
        /// When this is "detail", every row must carry the same username as User.
        /// </summary>
        public string From { get; set; }
        /// <summary>
        /// CustomerToken
        /// </summary>
        public string CustomerToken { get; set; }
        //原有数据
        private Model.Profile.TrainCompetition[] oldList;
        private List<Model.Profile.TrainCompetition> addList;

        /// <summary>
        /// 初始化导入类
        /// </summary>
        /// <param name="target">目标文件</param>
        public CompetitionImport(string target, string username, string companyId, string peopleRange) : base(target, username, companyId, peopleRange)
        {
            // This constructor leaves User, admin, From and CustomerToken unset, so with From null
            // the per-user check never applies.
            addList = new List<Model.Profile.TrainCompetition>();
        }

        /// <summary>
        /// 初始化导入类
        /// </summary>
        /// <param name="target">目标文件</param>
        public CompetitionImport(string target, string username, string companyId, string peopleRange, string customerToken, string adminUser, string from) : base(target, username, companyId, peopleRange)
        {
            this.User = username;
            this.admin = adminUser;
            this.CustomerToken=  customerToken;
            OpenFilePath = "";
            addList = new List<Model.Profile.TrainCompetition>();
            this.From = from;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        protected override bool GetData()
        {
            this.DataInExcel = Helper.GetSheetData(true);
            // A null sheet result makes the import fail here.
            return this.DataInExcel != null;
        }

        /// <summary>
        /// 检验数据
        /// </summary>
        protected override bool CheckData()
        {
            List<Model.Profile.TrainCompetition> list = GetData<Model.Profile.TrainCompetition>();
            // Any error recorded while mapping the rows ends the check before a single row is
            // stamped.
            if (this.Errors.Count > 0)
            {
                return false;
            }
            foreach (Model.Profile.TrainCompetition l in list)
            {
                l.DelSign = 0;
                l.ID = Guid.NewGuid();
                l.AddTime = DateTime.Now;
                l.Creator = admin;
                // Example: with User "E01" and From "detail", a row for "E02" stops the import
                // with the error below.
                if (User != l.Username && From == "detail")
                {
                    ShowError(-2, $"只能给员工号为{User}人员添加竞赛档案");
                    return false;
                }
                // Each username must match an existing person; the first one not found stops the
                // check, though rows already checked stay in addList.
                TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModel(l.Username);
                if (people == null)
                {
                    this.ShowError(-2, "系统中不存在用户名" + l.Username + "的人员");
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
            // rowNumber is the 1-based row number reported on failure; rows before it are already
            // stored, because each row is added on its own.
            int rowNumber = 0;
            foreach (Model.Profile.TrainCompetition item in addList)
            {
                rowNumber++;
                if (TrainCompetition.Add(CustomerToken, item) == false)
                {
                    ShowError(-2, "保存数据失败" + rowNumber);
                    return false;
                }
            }
            return true;
        }
    }
}
