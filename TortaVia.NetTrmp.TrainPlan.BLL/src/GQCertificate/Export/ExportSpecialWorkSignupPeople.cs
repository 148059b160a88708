/*
 * Builds the DataTable of special-work applicants for a signup project, which the Excel export
 * then writes out. The project is resolved through its apply record: PrepareData finds the first
 * StuApply for PojectId and loads the special-work users linked to that record's ID. It refreshes
 * identity and company fields from the people directory and adds one row per user under the same
 * nine headers as the apply export.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    /// <summary>
    /// 特种作业报名体检人员 导出
    /// </summary>
    public class ExportSpecialWorkSignupPeople : TortaVia.Office.Excel.Export
	{
		/// <summary>
		/// 客户token
		/// </summary>
		public string CustomerToken { get; set; }

		/// <summary>
		/// 报名项目ID
		/// </summary>
		public Guid PojectId { get; set; }

		/// <summary>
		/// Returns true in every case. A missing apply record or an empty user list yields a table
		/// with headers only.
		/// </summary>
		protected override bool PrepareData()
		{
			TableValue = new DataTable();
            TableValue.Columns.Add("部门");
            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("文化程度");
            TableValue.Columns.Add("人员类别");
            TableValue.Columns.Add("用工形式");
            TableValue.Columns.Add("证书类型");
            string customerToken = this.CustomerToken;
            // Only the first StuApply found for the project is used.
            StuApply apply = ImplementProcess.StuApply.Search<StuApply>(customerToken, null, PojectId, null, false, null, false, null, false, null, null, null, false, null, null, null, false, null, null, null, null, false, null, false, null, 0).FirstOrDefault();
            if (apply != null)
            {
                string token = this.CustomerToken;
                Guid id = apply.ID;
                // The apply ID goes in the fourth argument here, whereas the apply export passes
                // ProjID in the fifth. The 0 is passed as given.
                List<Model.GQCertificate.GQCertificateSpecialUser> list = GQCertificateSpecialUser.Search<Model.GQCertificate.GQCertificateSpecialUser>(token, null, null, id, null, null, null, null, null, null, null, null, null, 0, null, null, null, null, null);
                if (list != null && list.Count() > 0)
                {
                    //特种作业
                    foreach (var info in list)
                    {
                        var user = TortaVia.NetTrmp.Common.BLL.People.GetModel(info.Username);
                        // If the directory has no such person, the record's own stored values fill
                        // the row. The username is never replaced here.
                        if (user != null)
                        {
                            info.CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(user.Company);
                            info.Realname = user.Name;
                            info.IDCard = user.RealIDCard;
                            info.Gender = user.sex;
                            // Employment form comes from JobRank here, not from PositionRank as in
                            // the apply export.
                            info.JobRank = user.JobRank;
                            info.Job = user.Job;
                        }

                        DataRow row = TableValue.NewRow();
                        row.SetField("部门", info.CompanyName);
                        row.SetField("工号", info.Username);
                        row.SetField("身份证号码", info.IDCard);
                        row.SetField("姓名", info.Realname);
                        row.SetField("性别", info.Gender);
                        row.SetField("文化程度", info.Degree);
                        row.SetField("人员类别", info.Job);
                        row.SetField("用工形式", info.JobRank);
                        row.SetField("证书类型", info.CardType);
                        TableValue.Rows.Add(row);
                    }
                }
            }

			return true;
		}
	}
}
