/*
 * Imports certificate records from the spreadsheet table DataInExcel, which the TraMSImportBase
 * base class supplies, using the column headers listed by GetColomns. CheckData first runs the
 * base check. It then loads the company list, the existing certificates and the skill types once,
 * and walks the rows. For each row it converts and validates the cells, records each problem
 * through ShowError with a zero-based row index, and appends a GQCertificateInfo model to
 * addCertificateList. SavaData then inserts that list entry by entry through
 * GQCertificateInfo.Add, so it relies on CheckData having filled it. CustomerToken, PeopleRange
 * and CurUsername should be set before CheckData because they drive the lookups, the authority
 * check and the model fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.NetTrmp40;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// Validates every row of a certificate sheet and collects models; saving only follows when no
    /// row produced an error.
    /// </summary>
    public class CertificateImport : TraMSImportBase
    {
        /// <summary>
        /// CheckData fills this list and SavaData inserts it. Later rows of the same sheet also
        /// search it for duplicates. CheckData only appends and never clears it, so models from an
        /// earlier call on the same instance remain in it.
        /// </summary>
        public List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> addCertificateList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>();
        /// <summary>
        /// Used only as the year filter for the special-work search in CheckData. Each model's
        /// YearInfo comes from the row's 所属年度 column instead.
        /// </summary>
        public int YearInfo { get; set; }
        /// <summary>
        /// Passed to every search in CheckData and to each GQCertificateInfo.Add call in SavaData.
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// Stored as Creator on every model built in CheckData.
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// Company id standing for the importer's range. It is the fallback company id when a
        /// company cannot be resolved, and the first argument of ManagementAuthority.
        /// </summary>
        public string PeopleRange { get; set; }

        /// <summary>
        /// CheckData reads every row by these exact header strings, so changing one here also
        /// requires changing the matching row[...] lookup.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[]
            {
                "员工账号", "姓名", "所属机构", "证书类型", "作业种类", "项目", "取复证日期(获证时间)", "有效日期",
                "证书编号", "发证单位", "类型", "证书名称", "证书等级", "学分(考核成绩)", "学分性质", "应知成绩", "应会成绩",
                "HSE专业知识成绩", "所属年度", "从事岗位", "职级", "人员类别"
            };
        }

        protected override bool CheckData()
        {
            // When the base check fails, nothing below runs and addCertificateList is left
            // untouched.
            if (!base.CheckData()) return false;
            // An empty sheet is reported with index -2, the same index SavaData uses for its error
            // that is not tied to a row.
            if (!(DataInExcel.Rows.Count > 0))
            {
                // No row loop runs in this case, so no model is built.
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            // Starts at the header row, so the first data row reports as row 2 and is passed to
            // ShowError as 0.
            int index = 1; //表头

            // Only the count of this list matters below: while any company exists, every row
            // produces a model.
            List<Company> companyList = TortaVia.NetTrmp.Common.BLL.Company.Search<Company>();

            // Loaded once before the loop so the duplicate check below does not query per row.
            var certificateList = GQCertificateInfo.GetListBySearch(CustomerToken, null, null, null, DateTime.MinValue,
                DateTime.MinValue, 1, null, null, "", "", "", "", "", "全部", null);

            var positionList = GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(CustomerToken, null, null, null, null, null, null, null, null,
                0, true);

            var specialWorkInfo = CerticateSpecialWork.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.CerticateSpecialWork>(CustomerToken, null, null, null,
                YearInfo, 0);

            // Supplies the allowed 证书等级 values for category 3 rows, matched by Name.
            var certificateLevelList = SkillType.Search<TortaVia.NetTrmp.TrainPlan.Model.Common.SkillType>(CustomerToken, null, null, 0);

            // Each check below runs on its own, so one row can report several errors. A bad cell
            // does not stop the remaining checks or the model creation.
            foreach (DataRow row in DataInExcel.Rows)
            {
                // Example: the first data row gives index 2 and ShowError index 0; the third data
                // row gives index 4 and ShowError index 2.
                index++;

                #region 获取列值

                // The company list is not filtered here, so the row is added whenever any company
                // exists, even if the row had errors.
                var companyInfoList = companyList;
                // An empty cell holding DBNull turns into an empty string through ToString, so it
                // fails the blank checks like whitespace does.
                var userName = row["员工账号"].ToString().Trim();
                var realname = row["姓名"].ToString().Trim();
                var certicateType = row["证书类型"].ToString().Trim();
                var operationType = row["作业种类"].ToString().Trim();
                var project = row["项目"].ToString().Trim();
                var initialDate = row["取复证日期(获证时间)"].ToString().Trim();
                var dueDate = row["有效日期"].ToString().Trim();
                var certificateNo = row["证书编号"].ToString().Trim();
                var authority = row["发证单位"].ToString().Trim();
                var obtainType = row["类型"].ToString().Trim();
                var workType = row["证书名称"].ToString().Trim();
                var level = row["证书等级"].ToString().Trim();
                var score = row["学分(考核成绩)"].ToString().Trim();
                var CreditNature = row["学分性质"].ToString().Trim();
                var requiredAchievements = row["应知成绩"].ToString().Trim();
                var expectedResults = row["应会成绩"].ToString().Trim();
                var HSE = row["HSE专业知识成绩"].ToString().Trim();
                var yearInfo = row["所属年度"].ToString().Trim();
                var wordPosition = row["从事岗位"].ToString().Trim();
                var PositionRank = row["职级"].ToString().Trim();
                var job = row["人员类别"].ToString().Trim();
                var company = row["所属机构"].ToString().Trim();

                // These defaults reach the model unchanged when a check fails. Company fields stay
                // empty, dates and year stay null, and category and scores stay 0.
                var companyId = "";
                var companyName = "";
                DateTime? initialDateAt = null;
                DateTime? dueDateAt = null;
                int? year = null;
                int category = 0;
                double scoreResult = 0;
                decimal requiredAchievementResult = 0;
                decimal expectedResultsResult = 0;
                decimal HSEResult = 0;

                #endregion

                #region 文件字段合法性校验

                // If either value is blank, the whole person and company block is skipped, so
                // companyId and companyName stay empty for this row.
                if (string.IsNullOrWhiteSpace(userName) || string.IsNullOrWhiteSpace(realname))
                {
                    // ShowError takes a zero-based data row index, while the message shows the
                    // spreadsheet row number.
                    ShowError(index - 2, "第" + index + "行【员工账号】或【姓名】列不能为空！");
                }
                else
                {
                    //人员必须存在于系统
                    var peopleInfo = NetTrmp.Common.BLL.People.GetModelByCache(userName);
                    // The account is looked up through the cached people data. A miss is an error,
                    // but company resolution still continues below.
                    if (peopleInfo == null)
                    {
                        ShowError(index - 2, "第" + index + "行【员工账号】该系统中不存在");
                    }

                    // When the account is unknown the company still resolves, from the sheet's
                    // company column or else the importer's range.
                    if (peopleInfo == null)
                    {
                        // Example: an unknown account with a company column that resolves takes
                        // that company's ID and Name. If the column is blank, the range company is
                        // used instead.
                        if (!string.IsNullOrEmpty(company))
                        {
                            var comInfo = NetTrmp.Common.BLL.Company.GetModelByCache(company);
                            if (comInfo != null)
                            {
                                companyId = comInfo.ID;
                                companyName = comInfo.Name;
                            }
                            else
                            {
                                // An unknown company code falls back to the importer's range id,
                                // with no company name.
                                companyId = PeopleRange;
                            }
                        }
                        else
                        {
                            // With no company column, the importer's range company is looked up by
                            // the same call.
                            var companInfo = NetTrmp.Common.BLL.Company.GetModelByCache(PeopleRange);
                            if (companInfo != null)
                            {
                                companyId = companInfo.ID;
                                companyName = companInfo.Name;
                            }
                            else
                            {
                                // The id is kept even though no company was found, so the name
                                // stays empty.
                                companyId = PeopleRange;
                            }
                        }
                    }
                    else
                    {
                        // For a known person, a filled company column takes priority over the
                        // person's own company, resolved exactly as in the unknown-account branch.
                        if (!string.IsNullOrEmpty(company))
                        {
                            var companInfo = NetTrmp.Common.BLL.Company.GetModelByCache(company);
                            if (companInfo != null)
                            {
                                companyId = companInfo.ID;
                                companyName = companInfo.Name;
                            }
                            else
                            {
                                companyId = PeopleRange;
                            }
                        }
                        else
                        {
                            // With no company column, the person's own company is used.
                            companyId = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(peopleInfo.Username);
                            // The id and name come from two separate lookups by the person's
                            // username.
                            companyName = NetTrmp.Common.BLL.People.GetCompanyNameByUsername(peopleInfo.Username, false);
                        }

                        // The name match ignores case; the authority check runs only when the name
                        // matches.
                        if (!string.Equals(realname, peopleInfo.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            // The message shows the account and the name stored in the system, so
                            // the user can correct the sheet.
                            ShowError(index - 2,
                                string.Format("第" + index + "行【人员工号】和【姓名】不对应，系统中为{0}的工号对应的姓名为{1}！", userName,
                                    peopleInfo.Name));
                        }
                        else
                        {
                            // Importing for one's own company needs no check; otherwise the range
                            // must govern the person's company.
                            if (PeopleRange != peopleInfo.Company)
                            {
                                //判断当前账号是否有管辖范围
                                var result = NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, peopleInfo.Company);
                                // The authority check uses the person's own company, not the
                                // companyId resolved from the company column.
                                if (!result)
                                {
                                    ShowError(index - 2, string.Format("第" + index + "行【{0}】未在当前人员的管辖范围，不可导入！",
                                        peopleInfo.Name));
                                }
                            }
                        }
                    }
                }

                // Matching is exact after Trim, so added spaces inside the value or different
                // characters are rejected.
                if (string.IsNullOrWhiteSpace(certicateType))
                {
                    ShowError(index - 2, "第" + index + "行【证书类型】列不能为空！");
                }
                else
                {
                    // Four values are accepted, although the message lists only three.
                    if (certicateType != "上岗取复证" && certicateType != "特种作业证" &&
                        certicateType != "职业技能等级认定" && certicateType != "三大员岗位证")
                    {
                        ShowError(index - 2, "第" + index + "行【证书类型】列只能为(上岗取复证/特种作业证/职业技能等级认定)！");
                    }
                    else
                    {
                        // Category codes: 1, 2, 3, 4 in the order of the accepted values; an
                        // invalid type leaves it 0.
                        switch (certicateType)
                        {
                            case "上岗取复证":
                                category = 1;
                                break;
                            case "特种作业证":
                                category = 2;
                                break;
                            case "职业技能等级认定":
                                category = 3;
                                break;
                            case "三大员岗位证":
                                category = 4;
                                break;
                        }
                    }
                }

                // Both dates are required. A value that fails to parse leaves the date null, which
                // also affects the duplicate check below.
                if (string.IsNullOrWhiteSpace(initialDate))
                {
                    ShowError(index - 2, "第" + index + "行【取复证日期(获证时间)】列不能为空！");
                }
                else
                {
                    // Parsing uses the current culture, so a sheet with another date format may
                    // fail or parse differently.
                    if (DateTime.TryParse(initialDate, out var initial))
                    {
                        // Example: "2022-01-01" parses to midnight on that day, and that is the
                        // value compared with stored InitialDate values.
                        initialDateAt = initial;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【取复证日期(获证时间)】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }

                // The due date is parsed the same way as the issue date.
                if (string.IsNullOrWhiteSpace(dueDate))
                {
                    ShowError(index - 2, "第" + index + "行【有效日期】列不能为空！");
                }
                else
                {
                    if (DateTime.TryParse(dueDate, out var due))
                    {
                        dueDateAt = due;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【有效日期】时间格式错误,请修改为例如：2022-01-01的时间类型！");
                    }
                }

                // The certificate number is also one of the three fields that make up the
                // duplicate key below.
                if (string.IsNullOrWhiteSpace(certificateNo))
                {
                    ShowError(index - 2, "第" + index + "行【证书编号】列不能为空！");
                }

                if (string.IsNullOrWhiteSpace(authority))
                {
                    ShowError(index - 2, "第" + index + "行【发证单位】列不能为空！");
                }

                // Only the three listed values pass, compared exactly.
                if (string.IsNullOrWhiteSpace(obtainType))
                {
                    ShowError(index - 2, "第" + index + "行【类型】列不能为空！");
                }
                else
                {
                    if (obtainType != "无" && obtainType != "取证" && obtainType != "复证")
                    {
                        ShowError(index - 2, "第" + index + "行【类型】列只能为(无/取证/复证)！");
                    }
                }

                // 学分(考核成绩)
                if (!string.IsNullOrWhiteSpace(score))
                {
                    // Blank scores are allowed and stay 0.
                    if (Double.TryParse(score, out var scoreDouble))
                    {
                        // Parsing follows the current culture. Example: "85.5" gives 85.5 where
                        // the decimal separator is a dot.
                        scoreResult = scoreDouble;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【学分(考核成绩)】列只可为数字！");
                    }
                }

                // 应知成绩
                if (!string.IsNullOrWhiteSpace(requiredAchievements))
                {
                    // The 应知, 应会 and HSE scores are decimals, while 学分 is a double, matching the
                    // model fields they fill.
                    if (Decimal.TryParse(requiredAchievements, out var requiredAchievementsDecimal))
                    {
                        requiredAchievementResult = requiredAchievementsDecimal;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【应知成绩】列只可为数字！");
                    }
                }

                // 应会成绩
                if (!string.IsNullOrWhiteSpace(expectedResults))
                {
                    if (Decimal.TryParse(expectedResults, out var expectedResultsDecimal))
                    {
                        expectedResultsResult = expectedResultsDecimal;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【应会成绩】列只可为数字！");
                    }
                }

                // For category 4 the HSE column is ignored and the score stays 0, even if it is
                // not a number.
                if (!string.IsNullOrWhiteSpace(HSE) && category != 4)
                {
                    // Uses the same culture-dependent parsing as the other scores.
                    if (Decimal.TryParse(HSE, out var hseDecimal))
                    {
                        HSEResult = hseDecimal;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【HSE专业知识成绩】列只可为数字！");
                    }
                }

                // The issuing unit is checked a second time, so a blank value reports two errors
                // on the row.
                if (string.IsNullOrWhiteSpace(authority))
                {
                    ShowError(index - 2, "第" + index + "行【发证机关】列不能为空！");
                }

                // Any integer passes, e.g. "2022" gives 2022. Text such as "2022.0" or "2022年"
                // fails and leaves the year null.
                if (string.IsNullOrWhiteSpace(yearInfo))
                {
                    ShowError(index - 2, "第" + index + "行【所属年度】列不能为空！");
                }
                else
                {
                    // The parsed year goes to the model's YearInfo, not to this class's YearInfo
                    // property.
                    if (int.TryParse(yearInfo, out var yearInt))
                    {
                        year = yearInt;
                    }
                    else
                    {
                        ShowError(index - 2, "第" + index + "行【所属年度】时间格式错误,请修改为例如：2022的时间类型！");
                    }
                }

                // A duplicate matches account, issue date and certificate number. Existing records
                // and earlier rows of the same sheet are compared.
                var certificate =
                    certificateList.Exists(s => s.UserName == userName && s.InitialDate == initialDateAt && s.CertificateNo == certificateNo) ||
                    addCertificateList.Exists(s => s.UserName == userName && s.InitialDate == initialDateAt && s.CertificateNo == certificateNo);
                // The date comparison uses nullable equality, so a row whose date failed to parse
                // matches an earlier row or record with the same account and number that also has
                // a null date.
                if (certificate)
                {
                    ShowError(index - 2, "第" + index + "行证书数据已存在，请检查！");
                }

                // Level is checked against the skill type names only for category 3.
                if (!string.IsNullOrWhiteSpace(level) && category == 3)
                {
                    // Matching is by exact Name. A blank level skips the check and is stored as an
                    // empty string.
                    var jobType = certificateLevelList.Where(a => a.Name == level).FirstOrDefault();
                    if (jobType == null)
                    {
                        ShowError(index - 2, "第" + index + "行证书数据的技能等级鉴定内容不正确，请检查！");
                    }
                }

                #endregion

                // The model is built even when this row reported errors, so addCertificateList can
                // hold invalid entries. CheckData then returns false for the whole sheet.
                if (companyInfoList.Count > 0)
                {
                    //文件合法性校验通过
                    TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo certificateModel = new TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo();
                    // A fresh Guid per row keeps ids distinct even for rows with identical
                    // content.
                    certificateModel.ID = Guid.NewGuid();
                    certificateModel.UserName = userName;
                    certificateModel.RealName = realname;
                    // Empty when the account or name was blank, because company resolution only
                    // runs inside that branch.
                    certificateModel.CompanyID = companyId;
                    certificateModel.CompanyName = companyName;
                    certificateModel.Sources = 0;
                    certificateModel.CertificateNo = certificateNo;
                    certificateModel.CertificeteName = workType; //是取证文档里的证书名称
                    certificateModel.Authority = authority;
                    certificateModel.ObtainType = obtainType; //类型
                    // Stays 0 when the certificate type was blank or not accepted.
                    certificateModel.Category = category;
                    certificateModel.Score = scoreResult;
                    certificateModel.RequiredAchievements = requiredAchievementResult;
                    certificateModel.ExpectedResults = expectedResultsResult;
                    certificateModel.HSEAchievements = HSEResult;
                    certificateModel.CertificateID = null;
                    certificateModel.InitialDate = initialDateAt;
                    certificateModel.DueDate = dueDateAt;
                    // The timestamp is taken while validating, before SavaData runs.
                    certificateModel.CreateTime = DateTime.Now;
                    certificateModel.Creator = CurUsername;
                    certificateModel.ImpId = null;
                    certificateModel.ProjectId = null;
                    certificateModel.YearInfo = year;
                    certificateModel.DeleteSign = 0;
                    certificateModel.Level = level;
                    certificateModel.OperationType = operationType;
                    certificateModel.Project = project;
                    certificateModel.CreditNature = CreditNature;
                    // The variable names cross over here: workType holds the 证书名称 column and fills
                    // CertificeteName, while wordPosition holds the 从事岗位 column and fills
                    // WorkType.
                    certificateModel.WorkType = wordPosition;
                    certificateModel.PositionRank = PositionRank;
                    certificateModel.Job = job;
                    addCertificateList.Add(certificateModel);
                }
            }

            // Rows with errors are still added to the list; the result depends only on whether any
            // error was recorded.
            return Errors.Count == 0;
        }

        /// <summary>
        /// Inserts addCertificateList in list order, which is sheet order.
        /// </summary>
        protected override bool SavaData()
        {
            bool allOk = true;
            // Saves one row at a time with no transaction; rows before the first failure stay
            // saved.
            foreach (var item in addCertificateList)
            {
                // Add reports success as a bool. The first false stops the loop, so the later
                // models are not attempted.
                if (!GQCertificateInfo.Add(CustomerToken,item))
                {
                    allOk = false;
                    break;
                }
            }

            if (allOk)
            {
                return true;
            }
            else
            {
                // A failed save gets one message at index -2 that names no row.
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
