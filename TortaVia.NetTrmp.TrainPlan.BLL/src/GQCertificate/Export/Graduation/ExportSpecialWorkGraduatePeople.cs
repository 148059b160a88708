/*
 * Builds the export table of special-work certificate holders for one form. Users are loaded by
 * project id when OperateType is 0, or by apply id plus AuditState otherwise. The category column
 * is taken from the owning project's name and is the same on every row. Each user is refreshed
 * from their People record and has exam and credit codes replaced with display text. The returned
 * user objects are changed in place.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export.Graduation
{
    public class ExportSpecialWorkGraduatePeople : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        public Guid FormId { get; set; }
        /// <summary>
        /// 0 下载 1查看
        /// </summary>
        public int OperateType
        {
            get; set;
        }
        /// <summary>
        /// This is passed only to the query used when OperateType is not 0.
        /// </summary>
        public int? AuditState { get; set; }
        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("部门");
            this.TableValue.Columns.Add("用户名");
            this.TableValue.Columns.Add("工号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("身份证号码");
            this.TableValue.Columns.Add("合格/不合格/未上课");
            this.TableValue.Columns.Add("取复证日期");
            this.TableValue.Columns.Add("有效日期");
            this.TableValue.Columns.Add("类别");
            this.TableValue.Columns.Add("证书编号");
            this.TableValue.Columns.Add("发证单位");
            this.TableValue.Columns.Add("学分性质");
            this.TableValue.Columns.Add("年份");
            var customerToken = CustomerToken;
            // Both branches below replace this list, so it serves only as a starting value.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser> users = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser>();
            if (OperateType == 0)
            {
                users = GQCertificateSpecialUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser>(customerToken, ProjectID: FormId, DeleteSign: 0);
            }
            else
            {
                users = GQCertificateSpecialUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSpecialUser>(customerToken, ApplyId: FormId, DeleteSign: 0,AuditState:AuditState);
            }

            if (users != null)
            {
                // In the audit mode FormId is the audit form id, so the project is the one that
                // form names.
                var model = GQCertificateProject.GetModel(customerToken, OperateType == 0 ? FormId : GQCertificateApply.GetModel(customerToken, FormId)?.ProjectId ?? Guid.Empty);
                // This stays empty when no project is found, so the category column is then blank
                // on every row.
                string type = "";
                if (model != null)
                {
                    // The category is the last two characters of the project name; for example,
                    // "高压电工" gives "电工". The name must be at least two characters long, or
                    // Substring throws.
                    type= model.SpecialProjectName.Substring(model.SpecialProjectName.Length - 2, 2);
                }

                foreach (var user in users)
                {
                    // The result is used without a null check, so every Username must resolve to a
                    // person record.
                    var dept = TortaVia.NetTrmp.Common.BLL.People.GetModel(user.Username);
                    user.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(dept.Company);
                    user.Username = dept.Username;
                    user.Realname = dept.Name;
                    user.IDCard = dept.RealIDCard;
                    user.Gender = dept.sex;
                    user.JobRank = dept.PositionRank;
                    user.Job = dept.Job;


                    // Codes "0" to "3" become text, and any other value is written unchanged.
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
                    // Codes "0" to "2" become text, and other values pass through as they are.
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
                    // The work number comes from the person record, because the user model is not
                    // given one.
                    row.SetField("工号", dept.WorkNo);
                    row.SetField("姓名", user.Realname);
                    row.SetField("身份证号码", user.IDCard);
                    row.SetField("合格/不合格/未上课", user.ExamStatu);
                    row.SetField("取复证日期", user.CardGetDate);
                    row.SetField("有效日期", user.ValidDate);
                    row.SetField("类别", type);
                    row.SetField("证书编号", user.CertificateNo);
                    row.SetField("发证单位", user.Authority);
                    row.SetField("学分性质", user.CreditType);
                    row.SetField("年份", user.YearInfo);
                    this.TableValue.Rows.Add(row);
                }
            }


            return true;
        }
    }
}
