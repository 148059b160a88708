/*
 * Updates special-operation certificate results for people already registered under one
 * application, using an imported sheet. CheckData loads the application's non-deleted applicants
 * and matches rows to them by 工号, then checks PeopleRange authority. It validates status, both
 * dates, credit type and year, and derives a card type from the project's special project name.
 * The values are written onto the matched record, which is collected in stuList. Errors accumulate
 * through ShowError across all rows, and SavaData then passes each collected record to Update, so
 * CheckData must run first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Import
{
    /// <summary>
    /// ApplyId, CustomerToken, UserName and PeopleRange must be set before CheckData. ApplyId also
    /// selects the project whose name supplies CardType.
    /// </summary>
    public class SpecialApplyImport : TraMSImportBase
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
        /// SavaData writes them. A duplicate 工号 in the sheet adds the same applicant record again.
        /// </summary>
        List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser> stuList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser>();

        /// <summary>
        /// Lists the headers that CheckData reads cells by. SpecialApplyTemplate builds its blank
        /// sheet with the same nine names in the same order.
        /// </summary>
        protected override string[] GetColomns()
        {
            return new string[] { "工号", "姓名", "合格/不合格/未上课", "取复证日期", "有效日期", "证书编号", "发证单位", "学分性质", "年份" };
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
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser> data = GQCertificateSpecialUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser>(customerToken: CustomerToken,
                                                         ApplyId: ApplyId, DeleteSign: 0);
            // With no applicants for ApplyId there is nothing to match a row against, so the
            // import is rejected.
            if (data.Count > 0)
            {
                for (int i = 0; i < DataInExcel.Rows.Count; i++)
                {
                    #region 数据接收

                    // Every cell goes through ToString and Trim, so an all-space cell counts as
                    // blank.
                    string Username = DataInExcel.Rows[i]["工号"].ToString().Trim();
                    string Realname = DataInExcel.Rows[i]["姓名"].ToString().Trim();                    
                    string ExamStatu = DataInExcel.Rows[i]["合格/不合格/未上课"].ToString().Trim();
                    string CardGetDate = DataInExcel.Rows[i]["取复证日期"].ToString().Trim();
                    string ValidDate = DataInExcel.Rows[i]["有效日期"].ToString().Trim();
                    string CertificateNo = DataInExcel.Rows[i]["证书编号"].ToString().Trim();
                    string Authority = DataInExcel.Rows[i]["发证单位"].ToString().Trim();
                    string CreditType = DataInExcel.Rows[i]["学分性质"].ToString().Trim();
                    string YearInfo = DataInExcel.Rows[i]["年份"].ToString().Trim();

                    #endregion 数据接收

                    //匹配判断
                    TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser model = data.Where(s => s.Username == Username).FirstOrDefault();
                    // FirstOrDefault picks the first applicant with this 工号. Rows matching no
                    // applicant are reported further down and skipped.
                    if (model != null)
                    {
                        // The applicant's company is read from the cached person record.
                        string company = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(model.Username).Company;
                        bool isRight = true;//记录是否符合权限的变量
                        // A company equal to PeopleRange passes directly. Otherwise
                        // ManagementAuthority decides whether PeopleRange covers it.
                        if (PeopleRange != company)
                        {
                            isRight = TortaVia.NetTrmp.Common.BLL.Company.ManagementAuthority(PeopleRange, company);
                        }
                        if (isRight)
                        {
                            #region 数据验证

                            // These checks only record errors. The row still goes on to be
                            // converted and collected, and CheckData's final result is false
                            // whenever any error was recorded.
                            IsNullResult(Username, i, "工号");
                            IsNullResult(Realname, i, "姓名");
                            IsNullResult(CertificateNo, i, "证书编号");
                            IsNullResult(Authority, i, "发证单位");

                            // year stays 0 when 年份 is blank or not an integer. For example, "2024"
                            // gives 2024.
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
                            // Both dates start at DateTime.MinValue, which remains when a cell is
                            // blank or unparseable. 取复证日期 and 有效日期 are checked independently.
                            DateTime cardGetDateValue = DateTime.MinValue;
                            DateTime validDateValue = DateTime.MinValue;
                            if (!IsNullResult(CardGetDate, i, "取复证日期"))
                            {
                                cardGetDateValue = IsDateResult(CardGetDate, i, "取复证日期");
                            }
                            if (!IsNullResult(ValidDate, i, "有效日期"))
                            {
                                validDateValue = IsDateResult(ValidDate, i, "有效日期");
                            }
                            // Statu stays empty unless the cell holds one of the four allowed
                            // texts.
                            string Statu = "";

                            if (!IsNullResult(ExamStatu, i, "合格/不合格/未上课"))
                            {
                                string[] status = new string[] { "合格", "不合格", "未上课", "下次处理" };

                                if (!status.Contains(ExamStatu))
                                {
                                    ShowError(1, "第" + (i + 2).ToString() + "行【合格/不合格/未上课】列只能为(合格/不合格/未上课/下次处理)！");

                                }
                                else
                                {
                                    // 合格 maps to "0", 不合格 to "1", 未上课 to "2" and 下次处理 to "3". For
                                    // example, a 未上课 row saves ExamStatu "2".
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



                            // profea stays empty when 学分性质 is blank or not allowed.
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
                                    // Maps 无 to "0", 必修 to "1" and 选修 to "2".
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
                            // The application's ProjectId is looked up first. If GetModel returns
                            // no application, Guid.Empty is passed as the project id.
                            string CardType = "";
                            // The project record (the one the application names) is fetched
                            // again for every accepted row.
                            TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateProject project = GQCertificateProject.GetModel(CustomerToken, GQCertificateApply.GetModel(CustomerToken, ApplyId)?.ProjectId ?? Guid.Empty);
                            // Takes the last two characters of SpecialProjectName when it has at
                            // least two. For example, "ABCDEF" gives "EF". A one-character or
                            // empty name leaves CardType empty.
                            if(project.SpecialProjectName.Length > 1)
                            {
                                CardType = project.SpecialProjectName.Substring(project.SpecialProjectName.Length - 2, 2);

                            }                            
                           



                            #endregion 数据验证

                            #region 数据转化
                            // Writes the converted values, including ValidDate and the derived
                            // CardType, onto the matched applicant record.
                            model.Username = Username;
                            model.ExamStatu = Statu;
                            model.CardGetDate = cardGetDateValue;
                            model.ValidDate = validDateValue;
                            model.CardType = CardType;
                            model.CertificateNo = CertificateNo;
                            model.Authority = Authority;
                            model.CreditType = profea;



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
                            // Rows outside PeopleRange's authority are reported and not collected.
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



            // Any error on any row fails the whole check.
            return Errors.Count == 0;
        }

        /// <summary>
        /// Records a "cannot be empty" error for a null, empty or whitespace val and returns true
        /// in that case. Callers parse only when it returns false.
        /// </summary>
        private bool IsNullResult(string val, int line, string lineName)
        {
            if (string.IsNullOrWhiteSpace(val))
            {
                ShowError(line, string.Format("第{0}行【{1}】列不能为空！", line + 2, lineName));

            }
            return string.IsNullOrWhiteSpace(val);
        }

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
        /// Parses with DateTime.TryParse under the current culture. On failure it records an error
        /// and returns DateTime.MinValue.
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
        /// Passes records to Update in order and stops at the first one that returns false. Later
        /// records are then not tried, and a single save error is reported.
        /// </summary>
        protected override bool SavaData()
        {

            bool ret = true;
            foreach (var item in stuList)
            {
                if (!GQCertificateSpecialUser.Update(CustomerToken, item))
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
