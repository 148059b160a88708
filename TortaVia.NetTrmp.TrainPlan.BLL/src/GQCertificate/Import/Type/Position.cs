/*
 * Validates and imports certificate rows from a spreadsheet whose expected column headers are
 * supplied by GetColomns. CheckData walks every row of DataInExcel and checks each field: year,
 * account and name against the people cache, management scope, employee category, company code,
 * dates, certificate type, scores and duplicates. Each problem is reported through ShowError with
 * the row's index, and every row is still built into a GQCertificateInfo and appended to
 * addCertificateList. SavaData then writes that list in one call, so it depends on CheckData
 * having filled the list first.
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
    public class Position : TraMSImportBase
    {
        /// <summary>
        /// 取证人存储列表
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> addCertificateList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>();
        public int YearInfo { get; set; }


        /// <summary>
        /// Passed both to the existing-certificate lookup in CheckData and to the bulk save in
        /// SavaData.
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// Stored as the Creator of every certificate built by CheckData.
        /// </summary>
        public string CurUsername { get; set; }

        /// <summary>
        /// Compared with each person's company to decide whether the management-scope check runs.
        /// Also passed to Company.ManagementAuthority as the first argument.
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// Returns 19 headers. CheckData reads these same strings as DataRow column names, and a
        /// DataRow indexer throws when no column has that name, so a header changed here must also
        /// be changed there.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[]
                {
                    "所属年度",
                    "员工账号",
                    "员工姓名",
                    "员工类别",
                     "员工岗位",
                    "机构编码",
                    "所属部门",
                    "所属区域",
                    "作业种类",
                    "作业项目",
                    "发证日期",
                    "有效日期",
                    "证书编号",
                    "发证单位",
                    "证书类别",
                    "应知成绩",
                    "应会成绩",
                    "HSE专业知识成绩",
                    "考核成绩"
                };
        }

        protected override bool CheckData()
        {
            // The base class check runs first, and its failure stops this method before any row is
            // read.
            if (!base.CheckData()) return false;
            // An empty sheet is reported against index -2 rather than a row, and the method
            // returns before any lookups are made.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // Starts at 1 and is incremented before use, so the first data row reports as sheet
            // row 2, after the header row. ShowError receives rowNum - 2, which is the zero-based
            // DataRow index (0 for that first row).
            int rowNum = 1;
            // 所属部门
            var allCompany = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>();
            // Loaded once before the loop and used only for the duplicate check against stored
            // certificates.
            var allCertificate = GQCertificateInfo.GetListBySearch(CustomerToken, null, null, null, DateTime.MinValue, DateTime.MinValue);
            foreach (DataRow dr in DataInExcel.Rows)
            {
                rowNum++;
                // Every column value is trimmed, so a cell holding only spaces counts as empty in
                // the IsNullOrWhiteSpace checks below.
                string yearInfo = dr["所属年度"].ToString().Trim();
                string userName = dr["员工账号"].ToString().Trim();
                string realName = dr["员工姓名"].ToString().Trim();
                string operation = dr["作业种类"].ToString().Trim();
                string project = dr["作业项目"].ToString().Trim();
                string initialDate = dr["发证日期"].ToString().Trim();
                string dueDate = dr["有效日期"].ToString().Trim();
                string certificateNo = dr["证书编号"].ToString().Trim();
                string authority = dr["发证单位"].ToString().Trim();
                string obtainType = dr["证书类别"].ToString().Trim();
                string requiredAchievements = dr["应知成绩"].ToString().Trim();
                string expectedResults = dr["应会成绩"].ToString().Trim();
                string hseach = dr["HSE专业知识成绩"].ToString().Trim();
                string postion = dr["员工岗位"].ToString().Trim();
                string job = dr["员工类别"].ToString().Trim();
                string companyID = dr["机构编码"].ToString().Trim();
                string companyName = dr["所属部门"].ToString().Trim();
                string district = dr["所属区域"].ToString().Trim();
                string resultExamScore = dr["考核成绩"].ToString().Trim();

                // Validation does not stop at the first error. Each check adds its own message,
                // and the parsed values keep these defaults when their parse fails or the cell is
                // blank.
                var companyIDConfirmed = "";
                var companyNameConfirmed = "";
                DateTime? initialDateAt = null;
                DateTime? dueDateAt = null;
                int? yearInfoConfirmed = null;
                double score = 0;
                decimal requiredAchievementsConfirmed = 0;
                decimal expectedResultsConfirmed = 0;
                decimal hseachConfirmed = 0;
                decimal resultExamScoreConfirmed = 0;

                if (string.IsNullOrWhiteSpace(yearInfo))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【所属年度】列不能为空！");
                }
                else
                {
                    // The year must be a plain integer: "2022" parses, but text such as "2022年"
                    // fails. It then reports a format error and leaves yearInfoConfirmed null,
                    // which also disables the duplicate check further down.
                    if (int.TryParse(yearInfo, out int yearNum))
                    {
                        yearInfoConfirmed = yearNum;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【所属年度】时间格式错误,请修改为例如：2022的时间类型！");
                    }
                }
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(realName))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【员工账号】或【员工姓名】列不能为空！");
                }
                else
                {
                    // The account is looked up in the people cache. The name and scope checks
                    // below apply only when a person is found.
                    var model = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(userName);
                    if (model == null)
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【员工账号】该系统中不存在");
                    }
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
                                companyIDConfirmed = PeopleRange;
                            }
                        }
                        else
                        {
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
                        // The sheet name must equal the stored name under a case-insensitive
                        // ordinal comparison. Only when it matches is the management scope
                        // checked.
                        if (!string.Equals(realName, model.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            ShowError(
                                rowNum - 2,
                                string.Format("第" + rowNum + "行【人员工号】和【员工姓名】不对应，系统中为{0}的工号对应的姓名为{1}！",
                                                userName,
                                                model.Name));
                        }
                        else
                        {
                            //判断导入的人员是否在管辖范围内
                            if (PeopleRange != model.Company)
                            {
                                // Only reached when the person belongs to a company other than
                                // PeopleRange. A person whose company equals PeopleRange passes
                                // without calling this.
                                var isManagementAuthority = NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, model.Company);
                                if (!isManagementAuthority)
                                {
                                    ShowError(rowNum - 2, string.Format("第" + rowNum + "行【{0}】未在当前人员的管辖范围，不可导入！", model.Name));
                                }
                            }

                        }
                    }
                }
                // The category must be exactly one of the three listed values, so an empty cell
                // also produces this error.
                if (job != "技能操作" && job!= "专业技术" && job!= "经营管理")
                {
                    ShowError(rowNum - 2, string.Format("第" + rowNum + "行列员工类别只能为【技能操作】【专业技术】【经营管理】"));
                }
                // The company code is looked up even when the cell is empty, so a blank code
                // reports as invalid when the cache returns null.
                var companyEntity = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(companyID);
                if (companyEntity == null)
                {
                    ShowError(rowNum - 2, string.Format("第" + rowNum + "行列机构编码无效"));
                }
                if (string.IsNullOrWhiteSpace(companyName))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行列【所属部门】不能为空！");
                }
                if (string.IsNullOrWhiteSpace(district))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行列【所属区域】不能为空！");
                }
                if (string.IsNullOrWhiteSpace(initialDate))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【取复证日期(获证时间)】列不能为空！");
                }
                else
                {
                    // DateTime.TryParse follows the current culture, so a value such as
                    // "2022-01-01" is accepted. A date with no parseable form leaves initialDateAt
                    // null.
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
                    if (DateTime.TryParse(dueDate, out DateTime date))
                    {
                        dueDateAt = date;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【有效日期】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }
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
                    // Exact match only: any value other than 无, 取证 or 复证 is rejected.
                    if (obtainType != "无" && obtainType != "取证" && obtainType != "复证")
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【类型】列只能为(无/取证/复证)！");
                    }
                }
                // Score columns are optional. A blank cell keeps 0, and only non-numeric text is
                // an error; for example, "85.5" becomes 85.5m.
                if (!string.IsNullOrWhiteSpace(requiredAchievements))
                {
                    if (decimal.TryParse(requiredAchievements, out decimal num))
                    {
                        requiredAchievementsConfirmed = num;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【应知成绩】列只可为数字！");
                    }
                }
                if (!string.IsNullOrWhiteSpace(expectedResults))
                {
                    if (decimal.TryParse(expectedResults, out decimal num))
                    {
                        expectedResultsConfirmed = num;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【应会成绩】列只可为数字！");
                    }
                }
                if (!string.IsNullOrWhiteSpace(hseach))
                {
                    if (decimal.TryParse(hseach, out decimal num))
                    {
                        hseachConfirmed = num;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【HSE专业知识成绩】列只可为数字！");
                    }
                }
                if (!string.IsNullOrWhiteSpace(resultExamScore))
                {
                    if (decimal.TryParse(resultExamScore, out decimal num))
                    {
                        resultExamScoreConfirmed = num;
                    }
                    else
                    {
                        ShowError(rowNum - 2, "第" + rowNum + "行【考核成绩】列只可为数字！");
                    }
                }
                if (string.IsNullOrWhiteSpace(authority))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行【发证机关】列不能为空！");
                }

                // A row is a duplicate when the same account, certificate number and parsed year
                // exist either among stored certificates or among rows already added in this
                // import. For example, two rows with the same account, the same number and year
                // 2022 flag the second one. If the year did not parse, the row is never flagged.
                if (allCertificate.Exists(s => s.UserName == userName && s.CertificateNo == certificateNo && yearInfoConfirmed.HasValue && s.YearInfo == yearInfoConfirmed)
                    || this.addCertificateList.Exists(s => s.UserName == userName && s.CertificateNo == certificateNo && yearInfoConfirmed.HasValue && s.YearInfo == yearInfoConfirmed))
                {
                    ShowError(rowNum - 2, "第" + rowNum + "行" + yearInfo + "年证书编号【" + certificateNo + "】已存在，请检查！");
                }
                // The row is built and queued whether or not errors were reported above. CompanyID
                // and CompanyName come straight from the sheet cells. The certificate number is
                // used as both number and name. An empty 作业种类 or 作业项目 becomes "无".
                TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo modelData = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo()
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
                    ObtainType = obtainType,
                    Category = 1,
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
                    Level = "",
                    OperationType = string.IsNullOrEmpty(operation) ?"无": operation,
                    Project = string.IsNullOrEmpty(project)?"无": project,
                    CreditNature = "",
                    WorkType = postion,
                    Job = job,
                    District = district,
                    ResultExamScore = resultExamScoreConfirmed,
                };
                // The model is serialized to JSON and parsed through CustomerFormBase.Parse, and
                // only the resulting ExtendData is copied back onto the original model before it
                // is queued.
                var businessData = TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase.Parse<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>(Newtonsoft.Json.JsonConvert.SerializeObject(modelData));
                modelData.ExtendData = businessData.ExtendData;
                this.addCertificateList.Add(modelData);
            }
            // Success means no error was recorded by the base check or by any row. The list is
            // filled even when this returns false.
            return Errors.Count == 0;
        }

        /// <summary>
        /// Saves the whole addCertificateList in one call under CustomerToken.
        /// </summary>
        protected override bool SavaData()
        {
            // Reports a general failure against index -2 when the bulk save returns false.
            if (GQCertificateInfo.SaveMulitCertificate(CustomerToken, addCertificateList))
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
