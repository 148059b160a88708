/*
 * Imports post certificates from an Excel sheet. GetColomns names the header columns. CheckData
 * checks each row of DataInExcel against the employee cache, the organisations, the configured
 * positions and the stored certificates, and builds a GQCertificateInfo for each row into
 * addCertificateList. SavaData then adds that list one record at a time, so it depends on
 * CheckData having filled the list first. Problems are reported through ShowError, and CheckData
 * returns true only when Errors is empty.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import.Type
{
    /// <summary>
    /// Imports post certificates (Category 4), checking each row's device and post against the
    /// configured position list.
    /// </summary>
    public class Three : TraMSImportBase
    {
        /// <summary>
        /// 所属年度
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 租户名称
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 当前登录人员工号
        /// </summary>
        public string CurUsername { get; set; }

        /// <summary>
        /// 当前登录用户归属企业ID
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// 新插入的数据
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> addCertificateList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>();

        /// <summary>
        /// 读取Excel数据列定义
        /// </summary>
        protected override string[] GetColomns()
        {
            // Header names must match the sheet exactly; they are read by name in CheckData.
            return new string[] {"所属年度", "员工账号", "姓名", "所属机构" , "装置", "岗位", "取复证日期(获证时间)", "有效日期",
                "证书编号", "发证单位", "类型", "应知成绩", "应会成绩"};
        }


        /// <summary>
        /// 对Excel中的数据进行数据校验
        /// </summary>
        protected override bool CheckData()
        {
            // Base checks fail first, so an empty-sheet error is not added when the base check
            // rejects the sheet.
            if (!base.CheckData()) return false;

            // An empty sheet is reported against index -2, the same sheet-level index SavaData
            // uses. It returns before any lookup is loaded.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // Starts at 1 so the first data row is reported as sheet row 2 below the header;
            // ShowError receives rowIndex - 2.
            int rowIndex = 1;
            // The lookups here are loaded once, before the loop, so each row is checked against
            // in-memory lists: stored certificates for the duplicate check and configured
            // positions for the device and post check.
            var companyList = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>();//获取所有机构
            //校验证书数据
            var gQCertificateInfos = GQCertificateInfo.GetListBySearch(CustomerToken, null, null, null, DateTime.MinValue, DateTime.MinValue);
            //获取岗位
            var gQPositions = GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(CustomerToken, null, null, null, null, null, null, null, null, 0, true, null, null, null, 1, null);
            // Rows with errors are still built and queued; saving is gated on Errors being empty.
            foreach (DataRow row in DataInExcel.Rows)
            {
                // rowIndex is incremented before any check, so every row is numbered even if it
                // fails. For the third data row, rowIndex becomes 4 in the message and ShowError
                // receives index 2.
                rowIndex++;

                // Each header name from GetColomns must be a column of DataInExcel, or the DataRow
                // indexer throws. A DBNull cell turns into an empty string through ToString.
                var YearInfoObj = row["所属年度"].ToString().Trim();
                var userName = row["员工账号"].ToString().Trim();
                var realName = row["姓名"].ToString().Trim();
                // The 装置 cell is stored as OperationType and the 岗位 cell as Project, and both feed
                // the position match below.
                var operationType = row["装置"].ToString().Trim();
                var project = row["岗位"].ToString().Trim();
                var InitialDate = row["取复证日期(获证时间)"].ToString().Trim();
                var DueDate = row["有效日期"].ToString().Trim();
                var certificateNo = row["证书编号"].ToString().Trim();
                var authority = row["发证单位"].ToString().Trim();
                var ObtainType = row["类型"].ToString().Trim();//无取证复证
                var RequiredAchievements = row["应知成绩"].ToString().Trim();
                var ExpectedResults = row["应会成绩"].ToString().Trim();
                var peopleCompany = row["所属机构"].ToString().Trim();

                // Both stay empty when the account or the name is blank, because the organisation
                // is only resolved in the branch where both are present.
                string companyID = "";
                string companyName = "";

                // These are nullable, so a blank or unparsable value stays null on the built
                // record. The errors already reported block the save.
                DateTime? InitialDateAt = null;
                DateTime? dueDateAt = null;
                int? year = null;
                // Always 0: this import has no score column, so Score is stored as 0.
                double newID = 0;
                // No column feeds HSEAchievementsA, so it is always stored as 0.
                decimal RequiredAchievementsA = 0;
                decimal ExpectedResultsA = 0;
                decimal HSEAchievementsA = 0;

                #region 数据校验
                // int.TryParse with default settings rejects values such as "2022.0" or "2022年",
                // which leaves year null.
                if (string.IsNullOrWhiteSpace(YearInfoObj)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【所属年度】列不能为空！"); }
                else
                {
                    if (int.TryParse(YearInfoObj, out int parsedYear))
                    {
                        year = parsedYear;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【所属年度】时间格式错误,请修改为例如：2022的时间类型！");
                    }
                }

                //格式校验
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(realName))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【员工账号】或【姓名】列不能为空！");
                }
                else
                {
                    // The account is looked up through the cache. A null result adds an error, but
                    // the organisation is still resolved below so the record has one.
                    TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(userName);
                    if (people == null)
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【员工账号】该系统中不存在");
                    }

                    #region 员工所在机构校验
                    if (people == null)
                    {
                        // When the account has no match, a named organisation that is found
                        // supplies both ID and name. A name that is not found falls back to
                        // PeopleRange as the ID with an empty name.
                        if (!string.IsNullOrEmpty(peopleCompany))
                        {
                            var company = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(peopleCompany);
                            if (company != null)
                            {
                                companyID = company.ID;
                                companyName = company.Name;
                            }
                            else
                            {
                                companyID = PeopleRange;
                            }

                        }
                        else
                        {
                            // A blank organisation cell tries PeopleRange itself as the company
                            // key.
                            var companys = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(PeopleRange);
                            if (companys != null)
                            {
                                companyID = companys.ID;
                                companyName = companys.Name;
                            }
                            else
                            {
                                companyID = PeopleRange;
                            }
                        }

                    }
                    else
                    {
                        // A filled-in organisation cell overrides the employee's own organisation,
                        // even when the employee exists.
                        if (!string.IsNullOrEmpty(peopleCompany))
                        {
                            var company = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(peopleCompany);
                            if (company != null)
                            {
                                companyID = company.ID;
                                companyName = company.Name;
                            }
                            else
                            {
                                companyID = PeopleRange;
                            }
                        }
                        else
                        {
                            // A blank cell takes the organisation recorded for the account, looked
                            // up by its Username.
                            companyID = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(people.Username);
                            companyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(people.Username, false);
                        }
                        // Case-insensitive name match; the scope check is skipped when names
                        // differ so one row reports one name problem.
                        if (!string.Equals(realName, people.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            ShowError(rowIndex - 2, string.Format("第" + rowIndex + "行【人员工号】和【姓名】不对应，系统中为{0}的工号对应的姓名为{1}！", userName, people.Name));
                        }
                        else
                        {
                            // Importers may only add staff from their own organisation or one they
                            // manage per Company.ManagementAuthority.
                            if (PeopleRange != people.Company)
                            {
                                // ManagementAuthority receives the importer's organisation first
                                // and the employee's second.
                                var isManagementAuthority = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, people.Company);
                                if (!isManagementAuthority)
                                {
                                    ShowError(rowIndex - 2, string.Format("第" + rowIndex + "行【{0}】未在当前人员的管辖范围，不可导入！", people.Name));
                                }
                            }
                        }
                    }
                    #endregion
                }

                //校验装置与岗位管理是否匹配
                if (string.IsNullOrWhiteSpace(operationType) || string.IsNullOrWhiteSpace(project))
                {
                    // A blank device or post skips the position match, so only this error is
                    // reported for them.
                    ShowError(rowIndex - 2, "第" + rowIndex + "行【装置】或【岗位】列不能为空！");
                }
                else
                {
                    // Both device and post must match one configured position exactly,
                    // case-sensitive after trimming; more than one match is accepted.
                    var gQPosition = gQPositions.Where(p => p.DeviceName == operationType && p.PositionName == project).ToList();
                    // With no match, the row is still built with the given device and post text.
                    if (gQPosition.Count == 0)
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行未找到装置为：" + operationType + ",岗位为：" + project + "的数据！请查看岗位管理的配置信息！");
                    }
                }

                // DateTime.TryParse uses the server's current culture, so the accepted formats
                // depend on its locale. Nothing checks that the initial date comes before the due
                // date.
                if (string.IsNullOrWhiteSpace(InitialDate)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【取复证日期(获证时间)】列不能为空！"); }
                else
                {
                    if (DateTime.TryParse(InitialDate, out DateTime parsedInitialDate))
                    {
                        InitialDateAt = parsedInitialDate;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【取复证日期(获证时间)】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }
                if (string.IsNullOrWhiteSpace(DueDate)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【有效日期】列不能为空！"); }
                else
                {
                    if (DateTime.TryParse(DueDate, out DateTime parsedDueDate))
                    {
                        dueDateAt = parsedDueDate;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【有效日期】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }
                // A blank number still takes part in the duplicate check as an empty string. Two
                // blank-number rows for the same account and date therefore also report a
                // duplicate on the second row.
                if (string.IsNullOrWhiteSpace(certificateNo)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【证书编号】列不能为空！"); }
                if (string.IsNullOrWhiteSpace(authority)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【发证单位】列不能为空！"); }
                if (string.IsNullOrWhiteSpace(ObtainType)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【类型】列不能为空！"); }
                else
                {
                    // Only 无, 取证 or 复证 are valid, compared exactly.
                    if (ObtainType != "无" && ObtainType != "取证" && ObtainType != "复证")
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【类型】列只能为(无/取证/复证)！");
                    }
                }
                // Both achievement scores are optional decimals; blank means 0.
                if (!string.IsNullOrWhiteSpace(RequiredAchievements))
                {
                    // decimal.TryParse also follows the current culture. For example, "85.5"
                    // becomes 85.5, while text such as "良好" is rejected and the value stays 0.
                    if (decimal.TryParse(RequiredAchievements, out decimal RequiredAchievements1))
                    {
                        RequiredAchievementsA = RequiredAchievements1;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【应知成绩】列只可为数字！");
                    }
                }
                if (!string.IsNullOrWhiteSpace(ExpectedResults))
                {
                    if (decimal.TryParse(ExpectedResults, out decimal ExpectedResults1))
                    {
                        ExpectedResultsA = ExpectedResults1;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【应会成绩】列只可为数字！");
                    }
                }
                // Duplicate key is account, initial date and certificate number against stored
                // records and earlier rows of the same sheet.
                if (gQCertificateInfos.Exists(s => s.UserName == userName && s.InitialDate == InitialDateAt && s.CertificateNo == certificateNo)
                    || addCertificateList.Exists(s => s.UserName == userName && s.InitialDate == InitialDateAt && s.CertificateNo == certificateNo))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行证书数据已存在，请检查！");
                }
                #endregion
                // Category 4 marks these post certificates, and the certificate number also fills
                // the name. Unlike Special, this file has no JSON round-trip through
                // CustomerFormBase.Parse, so ExtendData is not set here.
                TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo addCertificate = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo()
                {
                    ID = Guid.NewGuid(),
                    UserName = userName,
                    RealName = realName,
                    CompanyID = companyID,
                    CompanyName = companyName,
                    Sources = 0,
                    CertificateNo = certificateNo,
                    CertificeteName = certificateNo,
                    Authority = authority,
                    ObtainType = ObtainType,
                    Category = 4,
                    Score = newID,
                    RequiredAchievements = RequiredAchievementsA,
                    ExpectedResults = ExpectedResultsA,
                    HSEAchievements = HSEAchievementsA,
                    CertificateID = null,
                    InitialDate = InitialDateAt,
                    DueDate = dueDateAt,
                    CreateTime = DateTime.Now,
                    Creator = CurUsername,
                    ImpId = null,
                    ProjectId = null,
                    YearInfo = year,
                    DeleteSign = 0,
                    Level = "",
                    OperationType = operationType,
                    Project = project,
                    CreditNature = "",
                    WorkType = "",
                    PositionRank = "",
                    Job = ""
                };
                // Rows are queued even when they have errors, so later rows in the same sheet
                // compare against them in the duplicate check.
                addCertificateList.Add(addCertificate);
            }
            // A false result stops the import before SavaData, and the reported errors are left
            // for the caller.
            return Errors.Count == 0;
        }

        protected override bool SavaData()
        {
            // isOk stays true for an empty list, so SavaData reports success when there is nothing
            // to add.
            bool isOk = true;
            // Records are added one by one and the loop stops at the first failure, so those saved
            // before it stay saved and the rest are skipped.
            foreach (var certificate in addCertificateList)
            {
                // Each record is a separate Add call with no shared transaction in this code. A
                // false result marks failure and ends the loop.
                if (!GQCertificateInfo.Add(CustomerToken, certificate))
                {
                    isOk = false;
                    break;
                }
            }

            if (isOk)
            {
                return true;
            }

            // One sheet-level error is reported at index -2, with no indication of which record
            // failed to add.
            ShowError(-2, "数据保存失败！");

            return false;
        }

    }
}
