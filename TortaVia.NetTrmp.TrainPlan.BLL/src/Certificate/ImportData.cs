/*
 * Imports certificate records from a spreadsheet. GetData reads the sheet. CheckData compares each
 * row against existing undeleted certificates using user name, certificate number and certificate
 * name. Rows with no match are stamped as new records, and rows with a match take over the stored
 * ID and creation details. SavaData sends both lists to Info.ImportMuliDataTran in one call, so
 * CheckData must run before SavaData or nothing is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using People = TortaVia.NetTrmp.Common.BLL.People;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Certificate
{
    public class ImportData : FormImportBase
    {
        public string CurUsername { get; set; }
        public string CompanyID { get; set; }
        public string CustomerToken { get; set; }

        /// <summary>
        /// Replaced in CheckData with all certificates whose DeleteSign is 0.
        /// </summary>
        List<TrainPlan.Model.Certificate.Info> oldCardList = new List<TrainPlan.Model.Certificate.Info>();
        /// <summary>
        /// Both lists start empty for each instance and are only appended to, so running CheckData
        /// twice on one instance would queue rows twice.
        /// </summary>
        List<TrainPlan.Model.Certificate.Info> addCardList = new List<TrainPlan.Model.Certificate.Info>();
        List<TrainPlan.Model.Certificate.Info> updateCardList = new List<TrainPlan.Model.Certificate.Info>();

        /// <summary>
        /// 数据导入
        /// </summary>
        /// <param name="target">指定formLogic的key</param>
        /// <param name="username">当前登录用户</param>
        /// <param name="peopleRange">权限范围(当前登录用户所能管理的人员范围UserName)</param>
        /// <param name="customerToken">客户公司的CustomerToken</param>
        public ImportData(string target,string username,string companyId, string peopleRange,string customerToken)
            : base(target, username, companyId,peopleRange)
        {
            CurUsername = username;
            CompanyID = companyId;
            CustomerToken = customerToken;
            OpenFilePath = "";
        }

        protected override bool GetData()
        {
            //基本信息
            this.DataInExcel = this.Helper.GetSheetData(true);

            // A null sheet result is reported as failure.
            return this.DataInExcel != null;
        }

        protected override bool CheckData()
        {

            oldCardList = TrainPlan.BLL.Certificate.Info.Search<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info>(this.CustomerToken, DeleteSign: 0);

            var objList = base.GetData<TortaVia.NetTrmp.TrainPlan.Model.Certificate.Info>();

            foreach (var cardInfo in objList)
            {
                // Matching uses exact string equality on all three fields.
                var model = oldCardList.FirstOrDefault(t => t.UserName == cardInfo.UserName &&
                t.CertificateNo == cardInfo.CertificateNo && t.CertificeteName == cardInfo.CertificeteName);
                if (model == null)
                {
                    // Among new rows in the same sheet, only the first with a given key is kept.
                    // Repeated matches of an existing record all go to the update list.
                    if (!addCardList.Exists(t => t.UserName == cardInfo.UserName &&
                    t.CertificateNo == cardInfo.CertificateNo && t.CertificeteName == cardInfo.CertificeteName))
                    {
                        // Company and person details are looked up from the user name and override
                        // any values in the sheet.
                        cardInfo.ID = Guid.NewGuid();
                        cardInfo.CreateTime = DateTime.Now;
                        cardInfo.Creator = CurUsername;
                        cardInfo.DeleteSign = 0;
                        cardInfo.Sources = 1;
                        cardInfo.CompanyID = People.GetCompanyIDByUsername(cardInfo.UserName);
                        cardInfo.CompanyName = People.GetCompanyNameByUsername(cardInfo.UserName, false);
                        cardInfo.RealName = People.GetPeopleNameByUsername(cardInfo.UserName);
                        //证书种类，为空时，给个默认值
                        cardInfo.Category = cardInfo.Category ?? "123";
                        cardInfo.ExtendData = cardInfo.ExtendData;
                        addCardList.Add(cardInfo);

                    }
                }
                else
                {
                    // Keeping the stored ID, creator and creation time makes the update target the
                    // existing row and leaves its creation details intact.
                    cardInfo.ID = model.ID;
                    cardInfo.Creator = model.Creator;
                    cardInfo.CreateTime = model.CreateTime;
                    cardInfo.Category = cardInfo.Category ?? "123";
                    cardInfo.UpdateTime = DateTime.Now;
                    cardInfo.UpdateUser = CurUsername;
                    cardInfo.CompanyID = People.GetCompanyIDByUsername(cardInfo.UserName);
                    cardInfo.CompanyName = People.GetCompanyNameByUsername(cardInfo.UserName, false);
                    cardInfo.RealName = People.GetPeopleNameByUsername(cardInfo.UserName);
                    cardInfo.ExtendData = cardInfo.ExtendData;
                    updateCardList.Add(cardInfo);
                }
            }

            // No row is rejected here, and CheckData returns true in every case.
            return true;
        }

        protected override bool SavaData()
        {
            // Adds and updates are saved in a single call. When it returns false, error code -2 is
            // shown.
            if (Info.ImportMuliDataTran(this.CustomerToken, this.addCardList, updateCardList))
            {
                return true;
            }
            else
            {
                this.ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
