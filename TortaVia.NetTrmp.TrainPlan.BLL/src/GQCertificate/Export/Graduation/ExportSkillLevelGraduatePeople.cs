/*
 * Builds the export table of skill-level certificate holders for one form. Users are loaded by
 * project id when OperateType is 0 and by apply id otherwise. Each user's personal fields are
 * refreshed from their People record, and exam and credit codes are replaced with display text.
 * Each user then becomes one row. The user objects returned by Search are changed in place.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export.Graduation
{
    public class ExportSkillLevelGraduatePeople : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        /// <summary>
        /// This is a project id when OperateType is 0 and an apply id for any other value.
        /// </summary>
        public Guid FormId { get; set; }
        /// <summary>
        /// 0 下载 1查看
        /// </summary>
        public int OperateType
        {
            get;set;
        }
        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("部门");
            this.TableValue.Columns.Add("用户名");
            this.TableValue.Columns.Add("工号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("身份证号码");
            this.TableValue.Columns.Add("合格/不合格/未上课");
            this.TableValue.Columns.Add("证书名称");
            this.TableValue.Columns.Add("申请等级");
            this.TableValue.Columns.Add("取复证日期");
            this.TableValue.Columns.Add("证书编号");
            this.TableValue.Columns.Add("发证单位");
            this.TableValue.Columns.Add("学分");
            this.TableValue.Columns.Add("学分性质");
            this.TableValue.Columns.Add("年份");
            var customerToken = CustomerToken;

            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser> users = null;
            // Only 0 selects the project query, and every other value selects the apply query.
            // Both queries pass DeleteSign 0.
            if (OperateType == 0)
            {
                users = GQCertificateSkillLevelUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser>(customerToken, ProjectID: FormId, DeleteSign: 0);
            }
            else
            {
                users = GQCertificateSkillLevelUser.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateSkillLevelUser>(customerToken, ApplyId: FormId, DeleteSign: 0);
            }

            // A null result leaves a table with headers and no rows.
            if (users != null)
            {
                foreach (var user in users)
                {
                    // The result is used without a null check, so every Username must resolve to a
                    // person record.
                    var dept = TortaVia.NetTrmp.Common.BLL.People.GetModel(user.Username);
                    user.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(dept.Company);
                    // The name, ID card, gender, rank and job from the person record overwrite
                    // whatever the certificate query returned.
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
                    row.SetField("证书名称", user.ApplyLevelName);
                    row.SetField("申请等级", user.ApplyLevel);
                    row.SetField("取复证日期", user.CardGetDate);
                    row.SetField("证书编号", user.CertificateNo);
                    row.SetField("发证单位", user.Authority);
                    row.SetField("学分", user.Credit);
                    row.SetField("学分性质", user.CreditType);
                    row.SetField("年份", user.YearInfo);
                    this.TableValue.Rows.Add(row);
                }
            }


            return true;
        }
    }
}
