/*
 * Checks each row of an imported Excel sheet of special-operation certificates and turns it into a
 * GQCertificateInfo. CheckData reads every row by the column names from GetColomns. It reports
 * each problem through ShowError without stopping, and it adds a record for every row to
 * addCertificateList whether or not that row had errors. SavaData then writes addCertificateList
 * in one call, so it relies on CheckData having filled the list first. CustomerToken, YearInfo,
 * PeopleRange and CurUsername must be set before validation, because the lookups, the jurisdiction
 * check and the record's creator come from them.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import.Type
{
    /// <summary>
    /// 特殊作业
    /// </summary>
    public class Special : TraMSImportBase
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
            // Each name here is also used as a row indexer in CheckData, so renaming a column
            // means changing both places.
            return new string[] {"所属年度", "员工账号", "姓名", "所属机构" , "作业种类", "项目", "取复证日期(获证时间)", "有效日期",
                "证书编号", "发证单位", "类型", "学分(考核成绩)", "学分性质"};
        }


        /// <summary>
        /// 对Excel中的数据进行数据校验
        /// </summary>
        protected override bool CheckData()
        {
            // Validation stops early only when the base check fails or the sheet has no rows;
            // after that, every row is checked in full.
            if (!base.CheckData()) return false;

            if (DataInExcel.Rows.Count <= 0)
            {
                // -2 is the index passed for errors not tied to a data row; SavaData uses it as
                // well.
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // rowIndex is increased before each row is read, so the first data row is reported as
            // 第2行 and passed to ShowError as index 0 (rowIndex - 2).
            int rowIndex = 1;
            var companyList = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>();//获取所有机构
            //校验证书数据
            var gQCertificateInfos = GQCertificateInfo.GetListBySearch(CustomerToken, null, null, null, DateTime.MinValue, DateTime.MinValue);
            //获取所有特殊作业资质项目
            var SpecialWorkList = CerticateSpecialWork.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork>(CustomerToken, null, null, null, YearInfo, 0, null, null, null, null, null);
            //获取资质作业项目类型
            var SpecialWorkTypeList = CerficateSpecialWorkType.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerficateSpecialWorkType>(CustomerToken, null, null, null, null, null, null, null);
            foreach (DataRow row in DataInExcel.Rows)
            {
                rowIndex++;

                // Every cell is read as trimmed text, so a cell holding only whitespace counts as
                // blank in the checks below.
                var YearInfoObj = row["所属年度"].ToString().Trim();
                var userName = row["员工账号"].ToString().Trim();
                var realName = row["姓名"].ToString().Trim();
                var TypeObj = row["作业种类"].ToString().Trim();
                var Project = row["项目"].ToString().Trim();
                var InitialDate = row["取复证日期(获证时间)"].ToString().Trim();
                var DueDate = row["有效日期"].ToString().Trim();
                var certificateNo = row["证书编号"].ToString().Trim();
                var authority = row["发证单位"].ToString().Trim();
                var ObtainType = row["类型"].ToString().Trim();//无取证复证
                var Score = row["学分(考核成绩)"].ToString().Trim();
                var psType = row["学分性质"].ToString().Trim();
                var peopleCompany = row["所属机构"].ToString().Trim();

                string companyID = "";
                string companyName = "";

                DateTime? InitialDateAt = null;
                DateTime? dueDateAt = null;
                int? year = null;

                // These keep their defaults when a cell is blank or invalid; the three decimal
                // values are never changed below and are saved as 0.
                double scores = 0;
                decimal RequiredAchievementsA = 0;
                decimal ExpectedResultsA = 0;
                decimal HSEAchievementsA = 0;

                // When the year is empty or not an integer, the error is logged and year stays
                // null, which is the value the record receives.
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
                    TortaVia.NetTrmp.Common.Model.People people = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(userName);
                    if (people == null)
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【员工账号】该系统中不存在");
                    }

                    #region 员工所在机构校验
                    // An unknown account already has an error, but a company is still resolved. A
                    // known 所属机构 cell is used first, otherwise the company cached under
                    // PeopleRange. If that lookup returns null, companyID falls back to the raw
                    // PeopleRange value and companyName stays empty.
                    if (people == null)
                    {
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
                        // For a known person, a non-empty 所属机构 cell still overrides the person's
                        // own company; the company is looked up by username only when that cell is
                        // blank.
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
                            companyID = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(people.Username);
                            companyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(people.Username, false);
                        }
                        // Names are compared ignoring case, and the jurisdiction check runs only
                        // when the name matches, so a row with a wrong name reports one error, not
                        // two.
                        if (!string.Equals(realName, people.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            ShowError(rowIndex - 2, string.Format("第" + rowIndex + "行【人员工号】和【姓名】不对应，系统中为{0}的工号对应的姓名为{1}！", userName, people.Name));
                        }
                        else
                        {
                            // When people.Company equals PeopleRange, no check is needed;
                            // otherwise Company.ManagementAuthority(PeopleRange, people.Company)
                            // must return true or the row is rejected.
                            if (PeopleRange != people.Company)
                            {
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

                if (string.IsNullOrWhiteSpace(InitialDate)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【取复证日期(获证时间)】列不能为空！"); }
                else
                {
                    // DateTime.TryParse follows the current culture, so a value such as 2022-01-01
                    // parses, while text it cannot read leaves InitialDateAt null.
                    if (DateTime.TryParse(InitialDate, out DateTime parsedInitialDate))
                    {
                        InitialDateAt = parsedInitialDate;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【取复证日期(获证时间)】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }
                // The due date follows the same rule as the initial date; a failed parse leaves
                // dueDateAt null in the record.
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
                if (string.IsNullOrWhiteSpace(certificateNo)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【证书编号】列不能为空！"); }
                if (string.IsNullOrWhiteSpace(authority)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【发证单位】列不能为空！"); }
                if (string.IsNullOrWhiteSpace(ObtainType)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【类型】列不能为空！"); }
                else
                {
                    // After trimming, the type must exactly match one of the three values; any
                    // other spelling is an error.
                    if (ObtainType != "无" && ObtainType != "取证" && ObtainType != "复证")
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【类型】列只能为(无/取证/复证)！");
                    }
                }
                // The score is optional: a blank cell leaves scores at 0, and only a non-numeric
                // value is an error.
                if (!string.IsNullOrWhiteSpace(Score))
                {
                    if (double.TryParse(Score, out double score1))
                    {
                        scores = score1;
                    }
                    else
                    {
                        ShowError(rowIndex - 2, "第" + rowIndex + "行【学分(考核成绩)】列只可为数字！");
                    }
                }
                if (string.IsNullOrWhiteSpace(authority)) { ShowError(rowIndex - 2, "第" + rowIndex + "行【发证机关】列不能为空！"); }
                // A duplicate is an existing record with the same account, initial date and
                // certificate number; if the date failed to parse, InitialDateAt is null and only
                // records with a null date match. Rows repeated within the same sheet are also
                // compared against the earlier rows.
                if (gQCertificateInfos.Exists(s => s.UserName == userName && s.InitialDate == InitialDateAt && s.CertificateNo == certificateNo)
                    || addCertificateList.Exists(s => s.UserName == userName && s.InitialDate == InitialDateAt && s.CertificateNo == certificateNo))
                {
                    ShowError(rowIndex - 2, "第" + rowIndex + "行证书数据已存在，请检查！");
                }

                // The record is built even when this row logged errors, and such rows still make
                // CheckData return false. CertificeteName repeats the certificate number. Some
                // fields are fixed for every row: Category 2, Sources 0, DeleteSign 0, and empty
                // strings for Level, WorkType, PositionRank and Job.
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
                    Category = 2,
                    Score = scores,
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
                    OperationType = TypeObj,
                    Project = Project,
                    CreditNature = psType,
                    WorkType = "",
                    PositionRank = "",
                    Job = ""
                };
                // The record is serialized to JSON and passed through CustomerFormBase.Parse only
                // to get its ExtendData, which is copied back onto the original record; the parsed
                // copy is then dropped.
                var certificate = CustomerFormBase.Parse<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>(JsonConvert.SerializeObject(addCertificate));
                addCertificate.ExtendData = certificate.ExtendData;

                // Rows with errors are added too, so an invalid row can still make a later
                // identical row report 证书数据已存在.
                addCertificateList.Add(addCertificate);
            }

            // Returns true only when no error at all was logged, so a single bad row fails the
            // whole sheet.
            return Errors.Count == 0;
        }

        protected override bool SavaData()
        {
            // All collected records are saved for the tenant in one call; a false result is
            // reported with the row-independent index -2 and fails the save.
            if (GQCertificateInfo.SaveMulitCertificate(CustomerToken, addCertificateList))
            {
                return true;
            }

            ShowError(-2, "数据保存失败！");

            return false;
        }

    }
}
