/*
 * Imports a sheet of applicants' certificate results into the existing applicant records of one
 * application, ApplyId. CheckData reads each row by header name, finds the non-deleted applicant
 * with the same account, checks that PeopleRange may manage that person's company, then validates
 * and converts scores, dates, year and coded choices and copies them onto that record. Problems
 * are reported through ShowError with the sheet row, and accepted records collect in stuList, the
 * state shared with SavaData. SavaData then updates each queued record and stops at the first
 * failed update. ApplyId, CustomerToken, UserName and PeopleRange must be set, and CheckData must
 * run before SavaData, since only CheckData fills stuList.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// 取复证申报人员导入类
    /// </summary>
    public class ThreeApplyImport : TraMSImportBase
    {
        //取复证申报ID
        public Guid ApplyId { get; set; }

        //合作商标识
        public string CustomerToken { get; set; }

        //操作人工号
        public string UserName { get; set; }

        //操作人权限范围
        public string PeopleRange { get; set; }

        /// <summary>
        /// Holds the applicant records that passed the row checks; SavaData writes only these.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser> stuList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser>();
        /// <summary>
        /// CheckData reads every row by these same header strings, so a header changed here must
        /// also be changed in the matching DataInExcel lookup below.
        /// </summary>
        protected override string[] GetColomns()
        {
            // This sheet keys rows by "统一身份账号" and has no safety-score column, unlike the other
            // import.
            return new string[] { "统一身份账号", "姓名", "合格/不合格/未上课", "成绩应知", "成绩应会", "取复证日期", "有效日期", "类别", "证书编号", "发证单位", "学分性质", "年份" };
        }

        /// <summary>
        /// Validates every row and stages updates. Each matched row is converted and queued in
        /// stuList. The result is false when the base checks fail, when the sheet or the applicant
        /// list is empty, or when any row recorded an error.
        /// </summary>
        protected override bool CheckData()
        {
            // The base checks run first, and on failure no applicants are loaded.
            if (!base.CheckData())
                return false;
            // An empty sheet stops here, before the database search.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            // Loads the non-deleted applicants for ApplyId; rows can only update these records.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser> apply = GQCertificateThreeMajorUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateThreeMajorUser>(CustomerToken, ApplyId: ApplyId, DeleteSign: 0);
            // With no non-deleted applicants no row could match, so one sheet-level error replaces
            // a "not an applicant" error on every row.
            if (apply.Count > 0)
            {
                // Every row is processed even after earlier rows fail, so one pass reports all
                // problems in the sheet.
                for (int i = 0; i < DataInExcel.Rows.Count; i++)
                {
                    //统一身份账号
                    string username = DataInExcel.Rows[i]["统一身份账号"].ToString().Trim();
                    //姓名
                    string realName = DataInExcel.Rows[i]["姓名"].ToString().Trim();
                    //合格/不合格/未上课
                    string ExamStatus = DataInExcel.Rows[i]["合格/不合格/未上课"].ToString().Trim();
                    //成绩应知
                    string ExamOne = DataInExcel.Rows[i]["成绩应知"].ToString().Trim();
                    //成绩应会
                    string ExamTwo = DataInExcel.Rows[i]["成绩应会"].ToString().Trim();
                    //取/复证日期
                    string TakeCardTim = DataInExcel.Rows[i]["取复证日期"].ToString().Trim();
                    //有效期日期
                    string TakeExamTim = DataInExcel.Rows[i]["有效日期"].ToString().Trim();
                    //类别
                    string TakeReType = DataInExcel.Rows[i]["类别"].ToString().Trim();
                    //合格证书编号
                    string CareCode = DataInExcel.Rows[i]["证书编号"].ToString().Trim();
                    //发证单位
                    string CardGetAut = DataInExcel.Rows[i]["发证单位"].ToString().Trim();
                    //学分性质
                    string Credit = DataInExcel.Rows[i]["学分性质"].ToString().Trim();
                    //年份
                    string Year = DataInExcel.Rows[i]["年份"].ToString().Trim();

                    // Matches on the exact trimmed account; with duplicate accounts only the first
                    // record is updated.
                    var userTemp = apply.Where(s => s.Username == username).FirstOrDefault();
                    //当前项目是否有此用户
                    if (userTemp != null)
                    {
                        //当前人员的单位名称
                        string company = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(userTemp.Username).Company;
                        //当前登录人是否可以管理此人员
                        bool ManagementAuthorCompany = true;
                        //当前登录人是否可以管理此人员
                        if (PeopleRange != company)
                        {
                            // The permission check is skipped when the importer's range equals the
                            // person's company.
                            ManagementAuthorCompany = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, company);
                        }
                        //当前登录人可以管理当前人员
                        if (ManagementAuthorCompany)
                        {
                            //统一身份账号判断
                            IsNullResult(username, i, "统一身份账号");
                            //姓名判断
                            IsNullResult(realName, i, "姓名");
                            //合格证书编号
                            IsNullResult(CareCode, i, "证书编号");
                            //发证单位
                            IsNullResult(CardGetAut, i, "发证单位");

                            //成绩应知
                            decimal ExamOneNum = 0;
                            // Blank scores are reported and left at 0 without parsing.
                            if (!IsNullResult(ExamOne, i, "成绩应知"))
                            {
                                // IsNumResult returns 0 on failure, so "abc" leaves the score at 0
                                // and records an error. Parsing follows the current culture, so
                                // "85.5" gives 85.5 where "." is the decimal separator.
                                ExamOneNum = IsNumResult(ExamOne, i, "成绩应知");
                            }
                            //成绩应会
                            decimal ExamTwoNum = 0;
                            // The same rule applies here: a blank or non-numeric second score is
                            // stored as 0 and reported.
                            if (!IsNullResult(ExamTwo, i, "成绩应会"))
                            {
                                ExamTwoNum = IsNumResult(ExamTwo, i, "成绩应会");
                            }

                            // The year stays 0 when blank or not an integer, and the recorded
                            // error blocks saving.
                            int NianDu = 0;
                            if (!IsNullResult(Year, i, "年份"))
                            {
                                int num;
                                // int.TryParse rejects text such as "2023.0" or "2023年", which
                                // leads to the error below.
                                if (int.TryParse(Year, out num))
                                {
                                    NianDu = num;
                                }
                                else
                                {
                                    ShowError(i, $"第{i + 2}行【年份】列只可为数字！");
                                }
                            }


                            //取/复证日期
                            DateTime TakeCardTime = DateTime.MinValue;
                            //有效日期
                            DateTime TakeExamTime = DateTime.MinValue;
                            // Dates default to DateTime.MinValue when blank or unparsable; parsing
                            // follows the current culture.
                            if (!IsNullResult(TakeCardTim, i, "取复证日期"))
                            {
                                // IsDateResult returns DateTime.MinValue and records an error on
                                // text it cannot parse.
                                TakeCardTime = IsDateResult(TakeCardTim, i, "取复证日期");
                            }
                            if (!IsNullResult(TakeExamTim, i, "有效日期"))
                            {
                                TakeExamTime = IsDateResult(TakeExamTim, i, "有效日期");
                            }

                            //考试状态 合格/不合格/未上课/下次处理
                            string ExamStatu = "";
                            // "下次处理" is accepted as a fourth status and stored as "3".
                            if (!IsNullResult(ExamStatus, i, "合格/不合格/未上课"))
                            {
                                string[] types = new string[] { "合格", "不合格", "未上课", "下次处理" };
                                // The match is exact on the trimmed text, so any value outside the
                                // four listed strings is rejected and ExamStatu stays "".
                                if (!types.Contains(ExamStatus))
                                {
                                    // Error messages use i + 2 because the header takes sheet row
                                    // 1 and i starts at 0.
                                    ShowError(1, "第" + (i + 2).ToString() + "行【合格/不合格/未上课】列只能为(合格/不合格/未上课/下次处理)！");
                                }
                                else
                                {
                                    // For example, "不合格" is stored as "1", and "未上课" is stored as
                                    // "2".
                                    switch (ExamStatus)
                                    {
                                        case "合格":
                                            ExamStatu = "0";
                                            break;
                                        case "不合格":
                                            ExamStatu = "1";
                                            break;
                                        case "未上课":
                                            ExamStatu = "2";
                                            break;
                                        case "下次处理":
                                            ExamStatu = "3";
                                            break;
                                    }
                                }
                            }

                            //类别
                            string TakeType = "";
                            // Only "取证" ("0") and "复证" ("1") are accepted.
                            if (!IsNullResult(TakeReType, i, "类别"))
                            {
                                // TakeType stays "" when the cell is blank or rejected.
                                string[] types = new string[] { "取证" , "复证"};
                                if (!types.Contains(TakeReType))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【类别】列只能为(取证/复证)！");
                                }
                                else
                                {
                                    switch (TakeReType)
                                    {
                                        case "取证":
                                            TakeType = "0";
                                            break;
                                        case "复证":
                                            TakeType = "1";
                                            break;
                                    }
                                }
                            }

                            // CreditType stays "" when the cell is blank or rejected.
                            string CreditType = "";
                            //学分性质
                            if (!IsNullResult(Credit, i, "学分性质"))
                            {
                                // Credit type maps "无" to "0", "必修" to "1" and "选修" to "2".
                                string[] types = new string[] { "无", "必修", "选修" };
                                if (!types.Contains(Credit))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【学分性质】列只能为(无/必修/选修)！");
                                }
                                else
                                {
                                    switch (Credit)
                                    {
                                        case "无":
                                            CreditType = "0";
                                            break;
                                        case "必修":
                                            CreditType = "1";
                                            break;
                                        case "选修":
                                            CreditType = "2";
                                            break;
                                    }
                                }
                            }
                            

                            // Fields are written onto the object taken from apply, so the existing
                            // record is changed in place. If two rows carry the same account, both
                            // refer to the same object, the later row's values win, and that
                            // object is queued twice.
                            userTemp.Username = username;
                            userTemp.RealName = realName;
                            userTemp.ExamStatu = ExamStatu;
                            userTemp.ExamOne = ExamOneNum;
                            userTemp.ExamTwo = ExamTwoNum;
                            // This sheet has no safety score, so the stored value is always set to
                            // 0.
                            userTemp.ExamThree = 0;
                            // A blank or invalid date is stored as DateTime.MinValue.
                            userTemp.CardGetDate = TakeCardTime;
                            userTemp.TakeExamDate = TakeExamTime;
                            userTemp.TakeType = TakeType;
                            userTemp.CertificateNo = CareCode;
                            userTemp.Authority = CardGetAut;
                            userTemp.CreditType = CreditType;
                            userTemp.YearInfo = NianDu;
                            // UpdateTime uses local time, and UpdateUser takes the importer's
                            // account from UserName.
                            userTemp.UpdateTime = DateTime.Now;
                            userTemp.UpdateUser = UserName;
                            // The record is queued even when this row recorded errors, because
                            // those errors already make CheckData return false.
                            stuList.Add(userTemp);

                        }
                        else
                        {
                            // A person outside the importer's range is reported and not queued, so
                            // their record stays unchanged.
                            ShowError(i - 2, $"第{i + 2} 行人员[{username}]不在当前人员的管辖范围！");
                        }

                    }
                    else
                    {
                        // An account that is not among the application's non-deleted applicants is
                        // reported and not queued.
                        ShowError(1, "第" + (i + 2).ToString() + "行人员[" + username + "]不在项目申请人员内！");
                    }
                }
            }
            else
            {
                ShowError(-2, "当前项目没有报名培训人员！");
                return false;
            }

            // The import succeeds only when no row recorded an error.
            return this.Errors.Count == 0;
        }

        /// <summary>
        /// Returns true for null, empty or whitespace input after recording an error.
        /// </summary>
        private bool IsNullResult(string val, int line, string lineName)
        {
            //警示 是否为空
            if (string.IsNullOrWhiteSpace(val))
            {
                // The row number is shifted by 2 so that it matches the sheet row the user sees.
                ShowError(line, $"第{line + 2}行【{lineName}】列不能为空！");
            }
            // Callers use a true result to skip parsing, so a blank cell gives a single "cannot be
            // empty" error and no second format error.
            return string.IsNullOrWhiteSpace(val);
        }
        /// <summary>
        /// Returns 0 after recording an error when the text is not a decimal.
        /// </summary>
        private decimal IsNumResult(string val, int line, string lineName)
        {
            // The value stays 0 unless the parse succeeds.
            decimal num = 0;
            //警示 转换失败
            decimal outVar;
            // decimal.TryParse follows the current culture, so group separators such as "1,000"
            // may also be accepted.
            if (decimal.TryParse(val, out outVar))
            {
                num = outVar;
            }
            else
            {
                ShowError(line, $"第{line + 2}行【{lineName}】列只可为数字！");
            }
            return num;
        }
        /// <summary>
        /// Returns DateTime.MinValue after recording an error when the text is not a date.
        /// </summary>
        private DateTime IsDateResult(string val, int line, string lineName)
        {
            //警示 转换失败
            string TimeFormat = "例如：2022-01-01";
            DateTime dateTime = DateTime.MinValue;
            DateTime outVar;
            // DateTime.TryParse follows the current culture and accepts more than the form shown
            // in the hint; for example, "2022/1/1" parses as well as "2022-01-01".
            if (DateTime.TryParse(val, out outVar))
            {
                dateTime = outVar;
            }
            else
            {
                ShowError(line, $"第{line + 2}行【{lineName}】列时间格式错误,请修改为{TimeFormat}的时间类型！");
            }
            return dateTime;
        }

        /// <summary>
        /// Updates each record that CheckData queued, using CustomerToken. The result is true when
        /// every update succeeds, and also when stuList is empty.
        /// </summary>
        protected override bool SavaData()
        {
            bool isok = true;
            // Updates stop at the first failure; earlier updates are not rolled back here.
            foreach (var user in stuList)
            {
                // A record queued twice by duplicate rows is updated twice with the same final
                // values.
                bool isUd = GQCertificateThreeMajorUser.Update(CustomerToken, user);
                if (!isUd)
                {
                    isok = false;
                    break;
                }
            }
            // isok is false only when the loop broke out on a failed update.
            if (isok)
            {
                return true;
            }
            else
            {
                // A single general error is recorded, and it does not name which record failed.
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
