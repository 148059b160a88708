/*
 * Imports employees from an uploaded spreadsheet into certificate-application records, validating
 * each row and then caching a summary of the accepted rows. The base import class reads the file
 * into DataInExcel, with the column headers from GetColomns, and then calls CheckData. CheckData
 * checks every row and collects new CertificateUser models in certificateUsers, which SavaData
 * then projects into the per-user cache. SavaData relies on CheckData having filled
 * certificateUsers first.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using TortaVia.Cache;
using Aspose.Words;
using Aspose.Words.MailMerging;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp.Audit.BLL;
using System.Security;
using OfficeOpenXml;
using TortaVia.NetTrmp.Common.BLL;
using System.Text.RegularExpressions;
using TortaVia.NetTrmp.Common.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.Model.Certificate;
using System;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply
{
    /// <summary>
    /// 上传文件格式说明书
    /// </summary>
    public class ApplyUserEmpInfoImport : TraMSImportBase
    {
        /// <summary>
        /// Records already stored under ApplyID, loaded once in CheckData so that employees already
        /// added are skipped.
        /// </summary>
        private List<Model.CertificateUser> old_pydetail_list;

        //取证申请ID
        public System.Guid ApplyID { get; set; }
        //复训申请ID
        public System.Guid PeriodID { get; set; }
        public string CurUsername { get; set; }
        public string CustomerToken { get; set; }
        /// <summary>
        /// Accumulates the new records built in CheckData; SavaData reads it, so it must be filled
        /// before saving.
        /// </summary>
        public List<Model.CertificateUser> certificateUsers = new List<Model.CertificateUser>();

        /// <summary>
        /// Company the importing user manages; a row's person must belong to it or pass
        /// Company.ManagementAuthority.
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// Accepts an ID of 15 characters (a two-digit prefix from the fixed list plus 13 digits)
        /// or 18 characters (the prefix, 15 digits, then a digit, x or X).
        /// </summary>
        private Regex idCardReg = new Regex(@"^(11|12|13|14|15|21|22|23|31|32|33|34|35|36|37|41|42|43|44|45|46|50|51|52|53|54|61|62|63|64|65|71|81|82|91)(\d{13}|\d{15}[\dxX])$");
        protected override string[] GetColomns()
        {
            // Header names that CheckData reads with dataRow[...], so renaming one here requires
            // the same change there.
            return new[] { "员工号", "姓名", "性别", "岗位", "工种","身份证号", "类别", "证书编号" };
        }

        /// <summary>
        /// Every check records an error and moves on rather than stopping, so one pass reports all
        /// bad rows; the result is true only when no errors were recorded.
        /// </summary>
        protected override bool CheckData()
        {
            // The existing-record lookup and each new record use ApplyID, so it takes PeriodID
            // before anything else runs.
            ApplyID = PeriodID;
            if (base.CheckData())
            {
                if (DataInExcel.Rows.Count <= 0)
                {
                    ShowError(-2, $"未找到要导入的数据！");
                    return false;
                }

                old_pydetail_list = CertificateUser.Search<Model.CertificateUser>(CustomerToken, null, null, null, null, null, null, ApplyID);

                // The counter is incremented before each row, so the first data row is numbered 2
                // in messages and passed to ShowError as 0 (row - 2).
                int row = 1;

                foreach (DataRow dataRow in DataInExcel.Rows)
                {
                    row++;
                    //员工号
                    var empUserName = dataRow["员工号"].ToString().Trim();
                    //姓名
                    var name = dataRow["姓名"].ToString().Trim();
                    //性别
                    var gender = dataRow["性别"].ToString().Trim();
                    //岗位
                    var job = dataRow["岗位"].ToString().Trim();
                    //工种
                    var workType = dataRow["工种"].ToString().Trim();
                    //身份证号
                    var idCard = dataRow["身份证号"].ToString().Trim();
                    //类别
                    var applyType = dataRow["类别"].ToString().Trim();
                    //证书编号
                    var certificateNo = dataRow["证书编号"].ToString().Trim();
                    //证书名
                    var typeName =string.Empty;

                    //1.必填项是否为空
                    if (string.IsNullOrWhiteSpace(empUserName) || string.IsNullOrWhiteSpace(name))
                    {
                        ShowError(row - 2, "【员工号】列和【姓名】列不能为空！");
                    }
                    else
                    {
                        // Name and company checks run only for a known employee; a missing one
                        // only gets an error.
                        var p = People.GetModelByCache(empUserName);
                        if (p == null)
                        {
                            ShowError(row - 2, "第" + row + "行【" + empUserName + "】的人员信息不存在！");
                        }
                        else
                        {
                            //2.是否与人员姓名一致
                            if (!string.Equals(name, p.Name, StringComparison.OrdinalIgnoreCase))
                            {
                                ShowError(row - 2, "第" + row + $"行【员工号】和【姓名】不对应，系统中为{empUserName}的编码号对应的姓名为{p.Name}！");
                            }
                            //管辖范围限制
                            else if (string.Equals(this.PeopleRange, p.Company) == false)
                            {
                                var isValid = Company.ManagementAuthority(this.PeopleRange, p.Company);
                                if (isValid == false)
                                {
                                    ShowError(row - 2, "第" + row + $"行【{p.Name}】未在当前人员的管辖范围，不可导入！");
                                }
                            }
                        }
                    }

                    // ID number is optional; only a non-empty value is checked against idCardReg.
                    if (string.IsNullOrEmpty(idCard) == false)
                    {
                        //是否合法
                        if (idCardReg.IsMatch(idCard) == false)
                        {
                            ShowError(row - 2, $"第" + row + "行【身份证号】格式不正确！");
                        }
                    }

                    //类别
                    if (string.IsNullOrEmpty(applyType))
                    {
                        ShowError(row - 2, $"第" + row + "行【类别】类别不能为空！");
                    }
                    else if (applyType != "取证" && applyType != "验证")
                    {
                        ShowError(row - 2, $"第" + row + "行【类别】只能填写取证或验证！");
                    }

                    //验证类报考
                    if (applyType == "验证")
                    {
                        // The certificate search still runs when the number is empty, so a blank
                        // number can also produce the not-found error.
                        if (string.IsNullOrEmpty(certificateNo))
                        {
                            ShowError(row - 2, "【证书编号】列不能为空！");
                        }
                        //通过证书编号找到证书名,再通过证书名和用户工种判断是否配置复训计划
                        var certificateList = Certificate.Info.Search<Model.Certificate.Info>(CustomerToken, CertificateNo: certificateNo, UserName: empUserName);
                        if (certificateList.Count() == 0)
                        {
                            ShowError(row - 2, "未找到此证书,请管理员添加!");
                        }

                        // The first match supplies the certificate name; with no match typeName
                        // stays null.
                        typeName = certificateList.FirstOrDefault()?.CertificeteName;
                    }
                    else
                    {
                        //取证 但是又填写了证书编号
                        if(!string.IsNullOrEmpty(certificateNo))
                        {
                            ShowError(row - 2, "取证【证书编号】列不能填！");
                        }
                    }

                    //2. 不可重复记录
                    var oldPydetail =
                        old_pydetail_list.FirstOrDefault(p =>
                            string.Equals(p.Username, empUserName, StringComparison.OrdinalIgnoreCase))
                        ?? certificateUsers.FirstOrDefault(p =>
                            string.Equals(p.Username, empUserName, StringComparison.OrdinalIgnoreCase));

                    // Looked up for every row, although it is used only when a new record is
                    // built.
                    var companyID = People.GetCompanyIDByUsername(empUserName);
                    // A username found in the stored records or earlier in this file is skipped
                    // without an error. For example, a name appearing twice in the sheet yields
                    // one record, taken from its first row.
                    if (oldPydetail == null)
                    {
                        // A record is built even for a row that already logged errors; such rows
                        // still make CheckData return false.
                        oldPydetail = new Model.CertificateUser()
                        {
                            Username = empUserName,
                            Name = name,
                            Gender = gender,
                            Job = job,
                            ApplyID = ApplyID,
                            WorkType = workType,
                            IDCard = idCard,
                            ApplyType = applyType == "取证" ? (int)CertificateUser.ApplyTypeEnum.new_apply : (int)CertificateUser.ApplyTypeEnum.again_apply,

                            ID = System.Guid.NewGuid(),
                            CreateTime = System.DateTime.Now,
                            Creator = CurUsername,
                            DeleteSign = 0,
                            CompanyId = companyID,
                            CertificateNo = certificateNo,
                            TypeName = typeName,
                        };
                        certificateUsers.Add(oldPydetail);
                    }
                }

                // An empty list here means every valid username already existed, so nothing new
                // would be imported.
                if (certificateUsers.Count == 0)
                {
                    ShowError(-2, $"Excel文件中的员工都已经添加过了，所以不用导入！");
                }

                return Errors.Count == 0;
            }
            return false;
        }

        protected override bool SavaData()
        {
            // Because ApplyID is cleared here, the check below always passes and the list is
            // cached.
            ApplyID = Guid.Empty;
            // Select is deferred, so the company and name lookups run each time the cached
            // sequence is enumerated, not here.
            var datas = certificateUsers.Select(c => new
            {
                ID = c.ID,
                companyId = c.CompanyId,
                companyName = Company.GetCompanyNameByID(c.CompanyId),
                username = c.Username,
                name = People.GetPeopleNameByUsername(c.Username),
                job = c.Job,
                state = c.ApplyType,
            });

            // One entry per importing user: removing the old entry first means a new import
            // replaces the previous one.
            var cacheKey = "train_empinfo-" + CurUsername;
            NetTrmpEnvironment.InProcessCache.Remove(cacheKey);
            if (ApplyID == Guid.Empty)
            {
                NetTrmpEnvironment.InProcessCache.Insert(cacheKey, datas);
            }
          
            return true;
        }
    }
}
