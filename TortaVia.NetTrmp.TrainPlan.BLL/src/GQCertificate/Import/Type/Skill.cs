/*
 * Validates and stores a spreadsheet import of skill certificates, building on an import base
 * class that supplies DataInExcel, Errors and ShowError. GetColomns names the expected columns,
 * and CheckData reads them cell by cell. CheckData checks every row, reports each problem through
 * ShowError with the row's zero-based data index, and queues a certificate record for each row in
 * addCertificateList. SavaData then writes the queued records in the order they were added.
 * CustomerToken, CurUsername, PeopleRange and YearInfo feed the lookups and the queued records, so
 * they need values before CheckData runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.XSSF.Util;
using NPOI.SS.Util;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Train;
using TortaVia.NetTrmp.CustomerForm.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import.Type
{
    public class Skill : TraMSImportBase
    {
        /// <summary>
        /// Used only as a filter in the special-work lookup in CheckData. Each queued record takes
        /// its year from its own row instead.
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// 取证人存储列表
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> addCertificateList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>();


        /// <summary>
        /// Passed to every certificate, special-work, work-type and skill-type lookup in CheckData
        /// and to each GQCertificateInfo.Add call in SavaData.
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// Written as Creator on every record queued by CheckData.
        /// </summary>
        public string CurUsername { get; set; }

        /// <summary>
        /// Organisation code that becomes CompanyID when a row's organisation cannot be resolved.
        /// It is also the first argument of the jurisdiction check against a known employee's
        /// company.
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// Column headers for this sheet. These names differ from the Position sheet, for example
        /// 姓名 and 所属机构.
        /// </summary>
        protected override string[] GetColomns()
        {
            // CheckData reads each of these ten names by key from the row. Renaming one here also
            // means renaming the matching dr[...] lookup, because DataRow throws when a column
            // name is not found.
            return new string[]
                {
                    "所属年度",
                    "员工账号",
                    "姓名",
                    "所属机构",
                    "取复证日期(获证时间)",
                    "有效日期",
                    "证书编号",
                    "发证单位",
                    "类型",
                    "证书等级"
                };
        }

        /// <summary>
        /// Same row-by-row collect-all-errors pattern as Position. Every row is queued, and the
        /// result is true only when no error was recorded.
        /// </summary>
        protected override bool CheckData()
        {
            // When the base checks fail, no row is examined and nothing is queued.
            if (!base.CheckData()) return false;
            // This error is recorded with index -2 rather than a row index, the same index
            // SavaData uses for its failure.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // As in Position, the first data row is reported as row 2, and rowNum - 2 is the
            // zero-based data index.
            int rowNum = 1;
            // 所属部门
            var allCompany = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>();
            // All existing certificates for the customer are fetched once before the loop, so the
            // per-row duplicate test runs in memory instead of querying once per row.
            var allCertificate = GQCertificateInfo.GetListBySearch(CustomerToken, null, null, null, DateTime.MinValue, DateTime.MinValue);
            // Loaded once per import and filtered by the YearInfo property, not by each row's
            // year.
            var allCertificateSpecial = CerticateSpecialWork.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork>(CustomerToken, null, null, null, YearInfo, 0);
            var allWorkType = CerficateSpecialWorkType.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType>(CustomerToken);
            // Reference list used to validate 证书等级. Matching is by exact Name.
            var skillTypeList = SkillType.Search<TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType>(CustomerToken, null, null, 0);
            foreach (DataRow dr in DataInExcel.Rows)
            {
                rowNum++;
                // A blank cell holds DBNull, and its ToString gives an empty string, so empty
                // cells reach the emptiness checks below instead of throwing.
                string yearInfo = dr["所属年度"].ToString().Trim();
                string userName = dr["员工账号"].ToString().Trim();
                string realName = dr["姓名"].ToString().Trim();
                string initialDate = dr["取复证日期(获证时间)"].ToString().Trim();
                string dueDate = dr["有效日期"].ToString().Trim();
                string certificateNo = dr["证书编号"].ToString().Trim();
                string authority = dr["发证单位"].ToString().Trim();
                string obtainType = dr["类型"].ToString().Trim();
                string level = dr["证书等级"].ToString().Trim();
                // The 所属机构 cell is treated as a company code and looked up with
                // Company.GetModelByCache, not matched by name.
                string companyID = dr["所属机构"].ToString().Trim();

                var companyIDConfirmed = "";
                var companyNameConfirmed = "";
                DateTime? initialDateAt = null;
                DateTime? dueDateAt = null;
                int? yearInfoConfirmed = null;
                // No column feeds the score or achievement values, so every queued record carries
                // zero for them.
                double score = 0;
                decimal requiredAchievementsConfirmed = 0;
                decimal expectedResultsConfirmed = 0;
                decimal hseachConfirmed = 0;
                

                if (string.IsNullOrWhiteSpace(yearInfo))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【所属年度】列不能为空！");
                }
                else
                {
                    // Any integer is accepted without a range check, so "1900" passes, while a
                    // value such as "2022.0" fails TryParse and is reported as a format error.
                    if (int.TryParse(yearInfo, out int yearNum))
                    {
                        yearInfoConfirmed = yearNum;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【所属年度】时间格式错误,请修改为例如：2022的时间类型！");
                    }
                }
                // When either cell is blank, the account lookup and organisation resolution are
                // skipped, so CompanyID and CompanyName stay empty strings in this row's record.
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(realName))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【员工账号】或【姓名】列不能为空！");
                }
                else
                {
                    var model = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(userName);
                    if (model == null)
                    {
                        // The unknown account is reported, but the code still resolves an
                        // organisation and queues the record.
                        ShowError(rowNum - 2, "第" + rowNum + "行【员工账号】该系统中不存在");
                    }
                    // For an unknown account, the organisation is taken from the row's code when
                    // it resolves. Otherwise it is PeopleRange, with an empty name.
                    if (model == null)
                    {
                        if (!string.IsNullOrEmpty(companyID))
                        {
                            var det = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(companyID);
                            if (det != null)
                            {
                                companyIDConfirmed = det.ID;
                                companyNameConfirmed = det.Name;
                            }
                            else
                            {
                                // Here the cell held a code that did not resolve, so CompanyID is
                                // the raw PeopleRange and CompanyName stays empty. PeopleRange is
                                // not looked up in this case.
                                companyIDConfirmed = PeopleRange;
                            }
                        }
                        else
                        {
                            // With a blank cell, PeopleRange itself is looked up so that the name
                            // can be filled. Only when that lookup also fails is the raw code kept
                            // with an empty name.
                            var det = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(PeopleRange);
                            if (det != null)
                            {
                                companyIDConfirmed = det.ID;
                                companyNameConfirmed = det.Name;
                            }
                            else
                            {
                                companyIDConfirmed = PeopleRange;
                            }
                        }


                    }
                    else
                    {
                        // For a known employee, a code in the cell takes precedence. An unresolved
                        // code falls back to PeopleRange, and a blank cell uses the employee's own
                        // company ID and name.
                        if (!string.IsNullOrEmpty(companyID))
                        {
                            var det = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(companyID);
                            if (det != null)
                            {
                                companyIDConfirmed = det.ID;
                                companyNameConfirmed = det.Name;
                            }
                            else
                            {
                                companyIDConfirmed = PeopleRange;
                            }
                        }
                        else
                        {
                            // The ID and the name come from two separate lookups by the employee's
                            // username.
                            companyIDConfirmed = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(model.Username);
                            companyNameConfirmed = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(model.Username, false);
                        }
                        // Compared ordinally and case-insensitively. A mismatch skips the scope
                        // check for this row.
                        if (!string.Equals(realName, model.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            ShowError(
                                rowNum - 2,
                                string.Format("第" + rowNum + "行【人员工号】和【姓名】不对应，系统中为{0}的工号对应的姓名为{1}！",
                                                userName,
                                                model.Name));
                        }
                        else
                        {
                            //判断导入的人员是否在管辖范围内
                            if (PeopleRange != model.Company)
                            {
                                // The jurisdiction check uses the employee's own company, not the
                                // organisation resolved from the cell above. When PeopleRange
                                // equals that company, the row passes without this call.
                                var isManagementAuthority = NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, model.Company);
                                if (!isManagementAuthority)
                                {
                                    ShowError(rowNum - 2, string.Format("第" + rowNum + "行【{0}】未在当前人员的管辖范围，不可导入！", model.Name));
                                }
                            }

                        }
                    }
                }
                if (string.IsNullOrWhiteSpace(initialDate))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【取复证日期(获证时间)】列不能为空！");
                }
                else
                {
                    // DateTime.TryParse uses the current culture, so which text layouts parse
                    // depends on the server's settings. Any time part is kept, and that full value
                    // is what the duplicate check compares.
                    if (DateTime.TryParse(initialDate, out DateTime date))
                    {
                        initialDateAt = date;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【取复证日期(获证时间)】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }
                if (string.IsNullOrWhiteSpace(dueDate))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【有效日期】列不能为空！");
                }
                else
                {
                    // A due date that fails to parse leaves dueDateAt null. The queued record then
                    // stores null for DueDate.
                    if (DateTime.TryParse(dueDate, out DateTime date))
                    {
                        dueDateAt = date;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【有效日期】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }
                // An empty certificate number is reported but still used in the duplicate test and
                // stored as both CertificateNo and CertificeteName.
                if (string.IsNullOrWhiteSpace(certificateNo))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【证书编号】列不能为空！");
                }
                if (string.IsNullOrWhiteSpace(authority))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【发证单位】列不能为空！");
                }
                if (string.IsNullOrWhiteSpace(obtainType))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【类型】列不能为空！");
                }
                else
                {
                    // The comparison is exact against the trimmed text, so only these three values
                    // pass.
                    if (obtainType != "无" && obtainType != "取证" && obtainType != "复证")
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【类型】列只能为(无/取证/复证)！");
                    }
                }
                // A duplicate here means the same account, first issue date and certificate
                // number, with no year involved. If the date failed to parse, initialDateAt is
                // null and matches stored records whose date is null.
                if (allCertificate.Exists(s => s.UserName == userName && s.InitialDate == initialDateAt && s.CertificateNo == certificateNo)
                    || this.addCertificateList.Exists(s => s.UserName == userName && s.InitialDate == initialDateAt && s.CertificateNo == certificateNo))
                {
                    // addCertificateList holds every earlier row of this file, including rows that
                    // had other errors. A second row with the same account, date and number is
                    // therefore flagged even when the first row was invalid.
                    ShowError(rowNum - 2, "第" + rowNum + "行证书数据已存在，请检查！");
                }
                //新增对 证书等级 列的检查
                if (!string.IsNullOrWhiteSpace(level))
                {
                    // The level is optional. A blank cell skips the check and is stored as empty,
                    // while a non-blank value must equal a Name exactly.
                    var curCheckLevel = skillTypeList.Where(a => a.Name == level).FirstOrDefault();
                    if(curCheckLevel == null)
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行证书数据的证书等级内容不正确，请检查！");
                    }
                }

                // Uses the resolved organisation values. Category 3 marks records from this import
                // type. Fields specific to Position records are left empty or null here.
                TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo addCertificate = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo()
                {
                    ID = Guid.NewGuid(),
                    UserName = userName,
                    RealName = realName,
                    CompanyID = companyIDConfirmed,
                    CompanyName = companyNameConfirmed,
                    Sources = 0,
                    CertificateNo = certificateNo,
                    CertificeteName = certificateNo,
                    Authority = authority,
                    ObtainType = obtainType,
                    Category = 3,
                    Score = score,
                    RequiredAchievements = requiredAchievementsConfirmed,
                    ExpectedResults = expectedResultsConfirmed,
                    HSEAchievements = hseachConfirmed,
                    CertificateID = null,
                    InitialDate = initialDateAt,
                    DueDate = dueDateAt,
                    CreateTime = DateTime.Now,
                    Creator = this.CurUsername,
                    ImpId = null,
                    ProjectId = null,
                    YearInfo = yearInfoConfirmed,
                    DeleteSign = 0,
                    Level = level,
                    OperationType = null,
                    Project = null,
                    CreditNature = null,
                    WorkType = "",
                    PositionRank = "",
                    Job = ""
                };
                // The record is queued whether or not this row reported errors, so the list holds
                // one entry per data row.
                this.addCertificateList.Add(addCertificate);
            }
            // The result is false if any row reported an error, even though every row was still
            // checked and queued.
            return Errors.Count == 0;
        }

        /// <summary>
        /// Adds records one at a time and stops at the first failure. Records added before the
        /// failure stay saved, and the rest are not attempted.
        /// </summary>
        protected override bool SavaData()
        {
            var isSuccess = true;
            foreach (var item in addCertificateList)
            {
                // Each record is written by its own Add call, and this method wraps the calls in
                // no shared transaction.
                if (!GQCertificateInfo.Add(CustomerToken, item))
                {
                    isSuccess = false;
                    break;
                }
            }

            if (isSuccess)
            {
                return true;
            }
            else
            {
                // One general error at index -2 is recorded, with no row number, so the message
                // does not say which record failed.
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
