/*
 * Fills a DataTable with one row per trained user in a certificate take or renew form, including
 * three exam scores. PrepareData first defines the column headers, then searches users either by
 * project or by apply form, depending on OperateType. For each user it refreshes the identity
 * fields from the current people record and turns the status, type and credit codes into Chinese
 * labels. It then writes the row by header text. The finished table is left in TableValue.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export.Graduation
{
    /// <summary>
    /// Builds the spreadsheet of certificate taking and renewal results, including the three exam
    /// scores.
    /// </summary>
    public class ExportTakeReGraduatePeople : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Passed only to the user search; the people and company lookups in the loop do not take
        /// it.
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// Read as a project id when OperateType is 0, and as an apply id for any other value.
        /// </summary>
        public Guid FormId { get; set; }
        /// <summary>
        /// 0 下载 1查看
        /// </summary>
        public int OperateType
        {
            get; set;
        }
        /// <summary>
        /// Columns are added before any row is built, because each SetField call addresses a column
        /// by its header text; a header renamed here must be renamed in its SetField call as well.
        /// </summary>
        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("部门");
            this.TableValue.Columns.Add("用户名");
            this.TableValue.Columns.Add("工号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("身份证号码");
            this.TableValue.Columns.Add("合格/不合格/未上课");
            this.TableValue.Columns.Add("成绩应知");
            this.TableValue.Columns.Add("成绩应会");
            this.TableValue.Columns.Add("成绩安全");
            this.TableValue.Columns.Add("取复证日期");
            this.TableValue.Columns.Add("有效日期");
            this.TableValue.Columns.Add("类别");
            this.TableValue.Columns.Add("证书编号");
            this.TableValue.Columns.Add("发证单位");
            this.TableValue.Columns.Add("学分性质");
            this.TableValue.Columns.Add("年份");
            var customerToken = CustomerToken;

            // The empty list is replaced by the search result in both branches, so the null check
            // below still matters.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser> users = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser>();
            // Both searches pass DeleteSign 0; they differ only in whether FormId is matched
            // against ProjectID or ApplyId.
            if (OperateType == 0)
            {
                users = GQCertificateTakeReUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser>(customerToken, ProjectID: FormId, DeleteSign: 0);
            }
            else
            {
                users = GQCertificateTakeReUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateTakeReUser>(customerToken, ApplyId: FormId, DeleteSign: 0);
            }

            // A null search result leaves a table with headers only, and the method still returns
            // true.
            if (users != null)
            {
                foreach (var user in users)
                {
                    // The stored username selects the people record, whose name, ID card, gender,
                    // rank and job replace the stored values; its work number is written directly
                    // to the row further down.
                    var dept = TortaVia.NetTrmp.Common.BLL.People.GetModel(user.Username);
                    user.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(dept.Company);
                    user.Username = dept.Username;
                    user.Realname = dept.Name;
                    user.IDCard = dept.RealIDCard;
                    user.Gender = dept.sex;
                    user.JobRank = dept.PositionRank;
                    user.Job = dept.Job;


                    // Codes outside 0 to 3 stay as stored, so a code "4" appears in the sheet as
                    // "4".
                    switch (user.ExamStatu)
                    {
                        case "0":
                            user.ExamStatu = "合格";
                            break;
                        case "1":
                            user.ExamStatu = "不合格";
                            break;
                        case "2":
                            user.ExamStatu = "未上课";
                            break;
                        case "3":
                            user.ExamStatu = "下次处理";
                            break;
                    }

                    // TakeType 0 becomes taking and 1 renewal; any other value is kept as stored.
                    user.TakeType = user.TakeType == "0" ? "取证" : user.TakeType == "1" ? "复证" : user.TakeType;
                    // Only codes 0, 1 and 2 are turned into labels; any other credit type is
                    // written as stored.
                    switch (user.CreditType)
                    {
                        case "0":
                            user.CreditType = "无";
                            break;
                        case "1":
                            user.CreditType = "必修";
                            break;
                        case "2":
                            user.CreditType = "选修";
                            break;
                    }

                    var row = this.TableValue.NewRow();
                    row.SetField("部门", user.CompanyName);
                    row.SetField("用户名", user.Username);
                    row.SetField("工号", dept.WorkNo);
                    row.SetField("姓名", user.Realname);
                    row.SetField("身份证号码", user.IDCard);
                    row.SetField("合格/不合格/未上课", user.ExamStatu);
                    // The three scores are copied as stored, with no formatting or range check.
                    row.SetField("成绩应知", user.ExamOne);
                    row.SetField("成绩应会", user.ExamTwo);
                    row.SetField("成绩安全", user.ExamThree);
                    row.SetField("取复证日期", user.CardGetDate);
                    // The valid-date column is filled from TakeExamDate, not from a ValidDate
                    // field as in the special-work export.
                    row.SetField("有效日期", user.TakeExamDate);
                    row.SetField("类别", user.TakeType);
                    row.SetField("证书编号", user.CertificateNo);
                    row.SetField("发证单位", user.Authority);
                    row.SetField("学分性质", user.CreditType);
                    row.SetField("年份", user.YearInfo);
                    this.TableValue.Rows.Add(row);
                }
            }


            // Returns true whether or not any rows were added.
            return true;
        }
    }
}
