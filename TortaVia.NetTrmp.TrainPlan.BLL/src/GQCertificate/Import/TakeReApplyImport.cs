/*
 * Imports certificate results from a spreadsheet for people already enrolled in one take/renew
 * application. CheckData loads the non-deleted enrolled records for ApplyId. For each sheet row it
 * finds the matching record by 工号, checks the operator's authority over that person's company,
 * validates every column, converts text choices to code strings and writes the values into that
 * record, collecting it in stuList. Every problem is reported through ShowError, and the check
 * passes only when Errors is empty. SavaData then updates each collected record in order, so
 * CheckData must run first on the same instance.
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
    public class TakeReApplyImport : TraMSImportBase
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
        /// Records filled by CheckData and written by SavaData; it is never cleared here, so
        /// calling CheckData twice on one instance adds the rows again.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser> stuList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser>();
        protected override string[] GetColomns()
        {
            // Column headings: CheckData reads each row cell by these exact names, and
            // TakeReApplyImportTemplate builds its blank sheet from the same list, so the two must
            // change together.
            return new string[] { "工号", "姓名", "合格/不合格/未上课", "成绩应知", "成绩应会", "成绩安全", "取复证日期", "有效日期", "类别", "证书编号", "发证单位", "学分性质", "年份" };
        }

        protected override bool CheckData()
        {
            // Base checks run first; if they fail, none of the row work below happens.
            if (!base.CheckData())
                return false;
            // A sheet with headings but no data rows stops here with a general error (code -2)
            // rather than passing as an empty import.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            // Only records of this ApplyId with DeleteSign 0 can be updated; each sheet row is
            // matched against this list and never creates a new record.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser> apply = GQCertificateTakeReUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser>(CustomerToken, ApplyId: ApplyId, DeleteSign: 0);
            if (apply.Count > 0)
            {
                for (int i = 0; i < DataInExcel.Rows.Count; i++)
                {
                    //工号
                    string username = DataInExcel.Rows[i]["工号"].ToString().Trim();
                    //姓名
                    string realName = DataInExcel.Rows[i]["姓名"].ToString().Trim();
                    //合格/不合格/未上课
                    string ExamStatus = DataInExcel.Rows[i]["合格/不合格/未上课"].ToString().Trim();
                    //成绩应知
                    string ExamOne = DataInExcel.Rows[i]["成绩应知"].ToString().Trim();
                    //成绩应会
                    string ExamTwo = DataInExcel.Rows[i]["成绩应会"].ToString().Trim();
                    //成绩安全
                    string ExamThree = DataInExcel.Rows[i]["成绩安全"].ToString().Trim();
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

                    // Matching is by exact, trimmed 工号. If the same 工号 appears on two rows, both
                    // find the same object, so the later row's values overwrite the earlier ones
                    // and the object is added to stuList twice.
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
                            // The person's own company needs no lookup; any other company is
                            // allowed only when ManagementAuthority grants it to the operator's
                            // range.
                            ManagementAuthorCompany = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, company);
                        }
                        //当前登录人可以管理当前人员
                        if (ManagementAuthorCompany)
                        {
                            //工号判断
                            IsNullResult(username, i, "工号");
                            //姓名判断
                            IsNullResult(realName, i, "姓名");
                            //合格证书编号
                            IsNullResult(CareCode, i, "证书编号");
                            //发证单位
                            IsNullResult(CardGetAut, i, "发证单位");

                            //成绩应知
                            decimal ExamOneNum = 0;
                            // All thirteen columns are required: IsNullResult records an error for
                            // a blank value and returns true, which skips parsing and leaves the
                            // default (0, MinValue or an empty code).
                            if (!IsNullResult(ExamOne, i, "成绩应知"))
                            {
                                // A non-number such as 八十 records an error and yields 0; 85.5
                                // yields 85.5.
                                ExamOneNum = IsNumResult(ExamOne, i, "成绩应知");
                            }
                            //成绩应会
                            decimal ExamTwoNum = 0;
                            if (!IsNullResult(ExamTwo, i, "成绩应会"))
                            {
                                ExamTwoNum = IsNumResult(ExamTwo, i, "成绩应会");
                            }
                            //成绩安全
                            decimal ExamThreeNum = 0;
                            if (!IsNullResult(ExamThree, i, "成绩安全"))
                            {
                                ExamThreeNum = IsNumResult(ExamThree, i, "成绩安全");
                            }

                            int NianDu = 0;
                            if (!IsNullResult(Year, i, "年份"))
                            {
                                int num;
                                // Year must be an integer: 2023 gives NianDu 2023, while 2023.0
                                // fails int parsing, records an error and leaves 0.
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
                            if (!IsNullResult(TakeCardTim, i, "取复证日期"))
                            {
                                // DateTime.TryParse uses the current culture, so 2022-01-01 is
                                // accepted; an unparsable value records an error and stays
                                // DateTime.MinValue.
                                TakeCardTime = IsDateResult(TakeCardTim, i, "取复证日期");
                            }
                            if (!IsNullResult(TakeExamTim, i, "有效日期"))
                            {
                                TakeExamTime = IsDateResult(TakeExamTim, i, "有效日期");
                            }

                            //考试状态 合格/不合格/未上课/下次处理
                            string ExamStatu = "";
                            if (!IsNullResult(ExamStatus, i, "合格/不合格/未上课"))
                            {
                                string[] types = new string[] { "合格", "不合格", "未上课", "下次处理" };
                                // Contains compares exactly after trimming, so any other text is
                                // rejected with an error and ExamStatu stays empty.
                                if (!types.Contains(ExamStatus))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【合格/不合格/未上课】列只能为(合格/不合格/未上课/下次处理)！");
                                }
                                else
                                {
                                    // Stored as code strings: 合格 → 0, 不合格 → 1, 未上课 → 2, 下次处理 → 3;
                                    // the check above guarantees this switch matches.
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
                            if (!IsNullResult(TakeReType, i, "类别"))
                            {
                                string[] types = new string[] { "取证" , "复证"};
                                if (!types.Contains(TakeReType))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【类别】列只能为(取证/复证)！");
                                }
                                else
                                {
                                    // 取证 is stored as 0 and 复证 as 1.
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

                            string CreditType = "";
                            //学分性质
                            if (!IsNullResult(Credit, i, "学分性质"))
                            {
                                string[] types = new string[] { "无", "必修", "选修" };
                                if (!types.Contains(Credit))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【学分性质】列只能为(无/必修/选修)！");
                                }
                                else
                                {
                                    // 无 → 0, 必修 → 1, 选修 → 2.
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
                            

                            // The matched record is changed in place and queued even when this row
                            // recorded errors; only the final Errors check marks the whole import
                            // as failed.
                            userTemp.Username = username;
                            userTemp.RealName = realName;
                            userTemp.ExamStatu = ExamStatu;
                            userTemp.ExamOne = ExamOneNum;
                            userTemp.ExamTwo = ExamTwoNum;
                            userTemp.ExamThree = ExamThreeNum;
                            userTemp.CardGetDate = TakeCardTime;
                            userTemp.TakeExamDate = TakeExamTime;
                            userTemp.TakeType = TakeType;
                            userTemp.CertificateNo = CareCode;
                            userTemp.Authority = CardGetAut;
                            userTemp.CreditType = CreditType;
                            userTemp.YearInfo = NianDu;
                            // UpdateTime is local server time, and UpdateUser is the operator's 工号
                            // taken from UserName.
                            userTemp.UpdateTime = DateTime.Now;
                            userTemp.UpdateUser = UserName;
                            stuList.Add(userTemp);

                        }
                        else
                        {
                            // Rows outside the operator's authority are reported and skipped;
                            // nothing from them reaches stuList.
                            ShowError(i - 2, $"第{i + 2} 行人员[{username}]不在当前人员的管辖范围！");
                        }

                    }
                    else
                    {
                        // A 工号 not enrolled in this application is reported, and that row is
                        // skipped.
                        ShowError(1, "第" + (i + 2).ToString() + "行人员[" + username + "]不在项目申请人员内！");
                    }
                }
            }
            else
            {
                // With no enrolled records nothing could match, so the whole import fails before
                // any row is read.
                ShowError(-2, "当前项目没有报名培训人员！");
                return false;
            }

            // Passes only when no error was recorded at all, including any from the base checks,
            // so a single bad cell blocks the whole sheet.
            return this.Errors.Count == 0;
        }

        /// <summary>
        /// Records the blank-value error and returns whether the value is blank; whitespace-only
        /// counts as blank.
        /// </summary>
        private bool IsNullResult(string val, int line, string lineName)
        {
            //警示 是否为空
            if (string.IsNullOrWhiteSpace(val))
            {
                ShowError(line, $"第{line + 2}行【{lineName}】列不能为空！");
            }
            return string.IsNullOrWhiteSpace(val);
        }
        /// <summary>
        /// Returns the parsed decimal, or 0 after recording an error, so callers get a usable
        /// number either way.
        /// </summary>
        private decimal IsNumResult(string val, int line, string lineName)
        {
            decimal num = 0;
            //警示 转换失败
            decimal outVar;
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
        /// Follows the same pattern for dates: the message shows the 2022-01-01 example format, and
        /// a failure returns DateTime.MinValue.
        /// </summary>
        private DateTime IsDateResult(string val, int line, string lineName)
        {
            //警示 转换失败
            string TimeFormat = "例如：2022-01-01";
            DateTime dateTime = DateTime.MinValue;
            DateTime outVar;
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
        /// Updates each record collected by CheckData under CustomerToken and stops at the first
        /// failed Update. Records updated before the failure are not rolled back here, and the
        /// failure is reported as one general error (-2).
        /// </summary>
        protected override bool SavaData()
        {
            bool isok = true;
            foreach (var user in stuList)
            {
                bool isUd = GQCertificateTakeReUser.Update(CustomerToken, user);
                if (!isUd)
                {
                    isok = false;
                    break;
                }
            }
            if (isok)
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
