/*
 * Imports certificate applications from an Excel sheet through three overrides of FormImportBase.
 * GetData reads the sheet. CheckData turns its rows into YZCertificateApply items in
 * getDetailList, fills system fields, replaces each type name with a numeric code and checks each
 * certificate name against type configs with DeleteSign 0. SavaData writes the whole list in one
 * call through YZCertificateType.ImportMuliDataApply. SavaData reads only what CheckData stored,
 * so CheckData must run first.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.BLL.YearResolve;
using TortaVia.NetTrmp.TrainPlan.Model.YearResolve;
using TortaVia.NetTrmp.TrainPlan.Model.YZCertificate;
using TortaVia.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.YZCertificate.Export
{
    public class ImportData : FormImportBase
    {
        /// <summary>
        /// 当前操作者
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 公司ID
        /// </summary>
        public string CompanyID { get; set; }

        /// <summary>
        /// Shared between CheckData, which fills it, and SavaData, which saves it; it is empty
        /// until CheckData runs.
        /// </summary>
        private List<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply> getDetailList = new List<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply>();
        /// <summary>
        /// 计划导入
        /// </summary>
        /// <param name="target">要导入的文件</param>
        /// <param name="username">当前操作者</param>
        /// <param name="companyId">公司ID</param>
        /// <param name="peopleRange">计划范围</param>
        /// <param name="customerToken">用户令牌</param>
        /// <param name="modelCodes">类型数组</param>
        /// <param name="levelTypeIds">特殊计划的类型(岗位级别ID)</param>
        /// <param name="year">年度</param>
        /// <param name="planType">计划类型</param>
        /// <param name="templeteName">模板类型</param>
        public ImportData(string target, string username, string companyId, string peopleRange, string customerToken, string modelCodes, Guid levelTypeIds, int year, int planType, string templeteName) : base(target, username, companyId, peopleRange, modelCodes, levelTypeIds, year, planType,templeteName)
        {
            // customerToken is not passed to the base constructor, so it is kept here for the
            // config searches and the save.
            this.CurUsername = username;
            this.CompanyID = companyId;
            this.CustomerToken = customerToken;
        }
      
        protected override bool GetData()
        {
            this.DataInExcel = this.Helper.GetSheetData(true);
            // Fails only when GetSheetData returns null.
            return this.DataInExcel != null;
        }
        protected override bool CheckData()
        {
            getDetailList = GetData<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply>();
            string[] type = { "岗位资格证", "安全资格证", "特种作业操作证", "特种设备作业人员证" };
            int index = 0;
            foreach (TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateApply item in getDetailList)
            {
                // index grows by 2 before use, so the first item is reported as row 2 and the
                // second as row 4.
                index += 2;
                // Year, ID, creation data and CompanyId come from the clock and the operator,
                // overwriting any values read from the sheet; CompanyId is the operator's company,
                // not the CompanyID property.
                item.Year = DateTime.Now.Year;
                item.ApplyID = Guid.NewGuid();
                item.CreateTime = DateTime.Now;
                item.Creator = this.CurUsername;
                item.CompanyId = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(CurUsername);
                item.DeleteSign = 0;

                // An unknown type name records an error but the loop goes on, so every bad row is
                // reported in one pass.
                if (!type.Any(a => a == item.ApplyType))
                {
                    this.Errors.Add(new TortaVia.Utility.Process.ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "第" + index + "行证书类型名称不正确！" });
                }
                int ApplyType = 0;
                // Maps the name to a code, for example 安全资格证 to 1; any other name gives -1, which
                // always fails the name check below.
                switch (item.ApplyType)
                {
                    case "岗位资格证":
                        ApplyType = 0;
                        break;
                    case "安全资格证":
                        ApplyType = 1;
                        break;
                    case "特种作业操作证":
                        ApplyType = 2;
                        break;
                    case "特种设备作业人员证":
                        ApplyType = 3;
                        break;
                    default:
                        ApplyType = -1;
                        break;
                }

                // From here on, ApplyType holds the code as text, for example "2", and that is
                // what SavaData saves.
                item.ApplyType = ApplyType.ToString();
                // One config query runs per item, filtered by the code and DeleteSign 0, even when
                // the code is -1.
                var certTypeConfig = YZCertificateTypeConfig.Search<TortaVia.NetTrmp.TrainPlan.Model.YZCertificate.YZCertificateTypeConfig>(CustomerToken, TypeState: ApplyType, DeleteSign: 0);

                // An unknown type therefore yields two errors for the same row; a known type
                // passes only if ClassName exactly equals the TypeName of one of its configs.
                if(!(ApplyType != -1 && certTypeConfig.Any(a=>a.TypeName == item.ClassName)))
                {
                    this.Errors.Add(new TortaVia.Utility.Process.ErrorInfo() { ErrorCode = -1, IntValue = -2, ShowMessage = "第" + index + "行证书名称不正确！" });
                }
            }
            // An error in any row fails the whole check.
            return this.Errors.Count == 0;
        }
        protected override bool SavaData()
        {
            // All items are saved in one call; on failure, code -2 and the message go to ShowError
            // and false is returned.
            if (YZCertificateType.ImportMuliDataApply(CustomerToken, getDetailList))
            {
                return true;
            }
            else
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
