/*
 * Updates certificate results for people already registered under one application, using an
 * imported sheet of skill-level rows. CheckData loads the application's non-deleted applicants by
 * ApplyId and CustomerToken. It matches each sheet row to an applicant by 工号 and checks that the
 * applicant falls within PeopleRange. It then validates and converts the row's cells, writes them
 * onto that applicant's record and collects the record in stuList. Problems are recorded through
 * ShowError and the loop keeps going, so one pass reports every bad row. SavaData then writes each
 * collected record with Update, so CheckData must fill stuList first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// Set ApplyId, CustomerToken, UserName and PeopleRange before running CheckData. ApplyId and
    /// CustomerToken pick the applicants, PeopleRange limits whose rows are accepted, and UserName
    /// is stamped as UpdateUser.
    /// </summary>
    public class SkillLevelImport : TraMSImportBase
    {

        /// <summary>
        /// 报名内容ID
        /// </summary>

        public Guid ApplyId { get; set; }


        /// <summary>
        /// 状态登录编码
        /// </summary>
        public string CustomerToken { get; set; }


        /// <summary>
        /// 当前操作人编号
        /// </summary>
        public string UserName { get; set; }


        /// <summary>
        /// 人员范围
        /// </summary>

        public string PeopleRange { get; set; }


        /// <summary>
        /// Holds the applicant records that CheckData matched and filled, in sheet order, until
        /// SavaData writes them. A duplicate 工号 in the sheet matches the same applicant record
        /// again and adds it a second time.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser> stuList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser>();


        /// <summary>
        /// Lists the headers that the rows are read by. CheckData reads cells by these exact names,
        /// and SkillLevelTemplate builds its blank sheet with the same list in the same order.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[] {"工号","姓名","合格/不合格/未上课","证书名称","申请等级","取复证日期","证书编号","发证单位","学分","学分性质","年份" };
        }

        protected override bool CheckData()
        {
            // Stops before any lookups when the base checks fail.
            if (!base.CheckData())
                return false;
            // An empty sheet records one error and ends the check at once.
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }
            //检索明细
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser> data = GQCertificateSkillLevelUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser>(customerToken: CustomerToken,
                                                         ApplyId: ApplyId, DeleteSign: 0);
            // With no applicants there is nothing to match a row against, so the whole import is
            // rejected here.
            if (data.Count > 0)
            {
                for (int i = 0; i < DataInExcel.Rows.Count; i++)
                {
                    #region 数据接收

                    // Every cell goes through ToString and Trim, so surrounding spaces never count
                    // and an all-space cell reads as blank.
                    string Username = DataInExcel.Rows[i]["工号"].ToString().Trim();
                    string Realname = DataInExcel.Rows[i]["姓名"].ToString().Trim();
                    string ExamStatu = DataInExcel.Rows[i]["合格/不合格/未上课"].ToString().Trim();
                    string ApplyLevelName = DataInExcel.Rows[i]["证书名称"].ToString().Trim();
                    string ApplyLevel = DataInExcel.Rows[i]["申请等级"].ToString().Trim();
                    string CardGetDate = DataInExcel.Rows[i]["取复证日期"].ToString().Trim();
                    string CertificateNo = DataInExcel.Rows[i]["证书编号"].ToString().Trim();
                    string Authority = DataInExcel.Rows[i]["发证单位"].ToString().Trim();
                    string Credit = DataInExcel.Rows[i]["学分"].ToString().Trim();
                    string CreditType = DataInExcel.Rows[i]["学分性质"].ToString().Trim();
                    string YearInfo = DataInExcel.Rows[i]["年份"].ToString().Trim();

                    #endregion 数据接收

                    //匹配判断
                    TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser model = data.Where(s => s.Username == Username).FirstOrDefault();
                    // A row whose 工号 matches no applicant is reported and skipped. FirstOrDefault
                    // takes the first applicant with that 工号.
                    if (model != null)
                    {
                        // The applicant's company comes from the cached person record for the
                        // matched 工号.
                        string company = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(model.Username).Company;
                        bool isRight = true;//记录是否符合权限的变量
                        // A company equal to PeopleRange passes without asking. Otherwise
                        // ManagementAuthority decides whether PeopleRange covers that company.
                        if (PeopleRange != company)
                        {
                            isRight = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, company);
                        }
                        if (isRight)
                        {
                            #region 数据验证

                            // Blank checks only record errors. The row is still converted and
                            // collected below, and the recorded errors make CheckData return false
                            // at the end.
                            IsNullResult(Username, i, "工号");
                            IsNullResult(Realname, i, "姓名");
                            IsNullResult(CertificateNo, i, "证书编号");
                            IsNullResult(Authority, i, "发证单位");
                            IsNullResult(ApplyLevelName, i, "证书名称");

                            // year stays 0 when 年份 is blank or not an integer. For example, "2023"
                            // gives 2023, while "2023年" records an error and keeps 0.
                            int year = 0;
                            if (!IsNullResult(YearInfo, i, "年份"))
                            {
                                if (int.TryParse(YearInfo, out int a))
                                {
                                    year = a;
                                }
                                else
                                {
                                    ShowError(i, string.Format("第{0}行【年份】列只可为数字！", i + 2));
                                }

                            }
                            // DateTime.MinValue stands for a blank or unparseable 取复证日期.
                            DateTime cardGetDateValue = DateTime.MinValue;
                            if (!IsNullResult(CardGetDate, i, "取复证日期"))
                            {
                                cardGetDateValue = IsDateResult(CardGetDate, i, "取复证日期");
                            }
                            // Statu stays empty when the cell is blank or is not one of the four
                            // allowed texts.
                            string Statu = "";

                            if (!IsNullResult(ExamStatu, i, "合格/不合格/未上课"))
                            {
                                // Only these four exact texts pass after Trim. Any other character
                                // or spacing inside the text fails.
                                string[] status = new string[] { "合格", "不合格", "未上课", "下次处理" };

                                if (!status.Contains(ExamStatu))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【合格/不合格/未上课】列只能为(合格/不合格/未上课/下次处理)！");

                                }
                                else
                                {
                                    // Stores the text as a code: 合格 becomes "0", 不合格 "1", 未上课 "2"
                                    // and 下次处理 "3". So a row reading 不合格 saves ExamStatu "1".
                                    switch (ExamStatu)
                                    {
                                        case "合格":
                                            Statu = "0";
                                            break;
                                        case "不合格":
                                            Statu = "1";
                                            break;
                                        case "未上课":
                                            Statu = "2";
                                            break;
                                        case "下次处理":
                                            Statu = "3";
                                            break;
                                    }
                                }
                            }

                            // Credit stays 0 when 学分 is blank. A non-number records an error
                            // through IsNumResult and also leaves 0.
                            decimal Credit1 = 0;
                            if (!IsNullResult(Credit, i, "学分"))
                            {
                                Credit1 = IsNumResult(Credit, i, "学分");
                            }

                            // profea receives the credit-type code. It stays empty when 学分性质 is
                            // blank or is not one of the three allowed texts.
                            string profea = "";

                            if (!IsNullResult(CreditType, i, "学分性质"))
                            {
                                string[] status = new string[] { "无", "必修", "选修" };

                                if (!status.Contains(CreditType))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【学分性质】列只能为(无/必修/选修)！");
                                }
                                else
                                {
                                    // Maps 无 to "0", 必修 to "1" and 选修 to "2". For example, 选修
                                    // stores CreditType "2".
                                    switch (CreditType)
                                    {
                                        case "无":
                                            profea = "0";
                                            break;
                                        case "必修":
                                            profea = "1";
                                            break;
                                        case "选修":
                                            profea = "2";
                                            break;
                                    }

                                }
                            }



                            #endregion 数据验证

                            #region 数据转化
                            // Overwrites the matched applicant record with the converted values.
                            // 申请等级 is copied as it stands, with no blank check.
                            model.Username = Username;
                            model.RealName = Realname;
                            model.ExamStatu = Statu;
                            model.ApplyLevelName = ApplyLevelName;
                            model.ApplyLevel = ApplyLevel;
                            model.CardGetDate = cardGetDateValue;
                            model.CertificateNo = CertificateNo;
                            model.Authority = Authority;
                            model.CreditType = profea;
                            model.Credit = Credit1;

                            model.YearInfo = year;
                            // Stamps the time of checking and the current operator, not the time
                            // of saving.
                            model.UpdateTime = DateTime.Now;
                            model.UpdateUser = UserName;

                            stuList.Add(model);
                            #endregion 数据转化
                        }
                        else
                        {
                            // Out-of-scope rows are reported and are not collected.
                            ShowError(i - 2, string.Format("第{0} 行人员[{1}]不在当前人员的管辖范围！", i + 2, Username));

                        }
                    }
                    else
                    {
                        ShowError(1, "第" + (i + 2).ToString() + "行人员[" + Username + "]不在项目申请人员内！");
                    }
                }
            }
            else
            {
                //没有报名人员
                ShowError(-2, "当前项目没有报名培训人员！");
                return false;
            }



            // An error recorded on any row fails the whole check, even though valid rows were
            // collected into stuList.
            return Errors.Count == 0;
        }

        /// <summary>
        /// Records a "cannot be empty" error when val is null, empty or whitespace, and returns
        /// true in that case. Callers therefore parse a cell only when this returns false.
        /// </summary>
        private bool IsNullResult(string val, int line, string lineName)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                ShowError(line, string.Format("第{0}行【{1}】列不能为空！", line + 2, lineName));

            }
            return string.IsNullOrWhiteSpace(val);
        }

        /// <summary>
        /// Parses val as a decimal under the current culture's rules. On failure it records an
        /// error and returns 0, so a 0 result alone does not tell a failure from a real 0.
        /// </summary>
        private decimal IsNumResult(string val, int line, string lineName)
        {

            decimal a = 0;
            if (decimal.TryParse(val, out decimal b))
            {
                a = b;
            }
            else
            {
                ShowError(line, string.Format("第{0}行【{1}】列只可为数字！", line + 2, lineName));

            }

            return a;
        }

        /// <summary>
        /// Parses val with DateTime.TryParse under the current culture, so a value such as
        /// 2022-01-01 is accepted. On failure it records an error and returns DateTime.MinValue.
        /// </summary>
        private DateTime IsDateResult(string val, int line, string lineName)
        {

            DateTime a = DateTime.MinValue;
            if (DateTime.TryParse(val, out DateTime b))
            {
                a = b;
            }
            else
            {
                ShowError(line, string.Format("第{0}行【{1}】列时间格式错误,请修改为例如：2022-01-01的时间类型！", line + 2, lineName));
            }

            return a;
        }

        /// <summary>
        /// Passes the collected records to Update one at a time and stops at the first Update that
        /// returns false. Records before that one have already been passed to Update, and later
        /// ones are not tried. The failure is reported as a single save error.
        /// </summary>
        protected override bool SavaData()
        {

            bool ret = true;
            foreach (var item in stuList)
            {
                if (!GQCertificateSkillLevelUser.Update(CustomerToken, item))
                {
                    ret = false;
                    break;
                }
            }
            if (ret)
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
