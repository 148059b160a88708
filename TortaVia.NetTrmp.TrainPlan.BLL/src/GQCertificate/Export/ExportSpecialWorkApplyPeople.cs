/*
 * Builds the DataTable of special-work applicants for one signup project, which the Excel export
 * then writes out. PrepareData searches special-work users directly by ProjID with the given
 * PageInfo. It overlays each user's details from the people directory and writes one nine-column
 * row per user.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    /// <summary>
    /// 特种作业申请体检人员 导出
    /// </summary>
    public class ExportSpecialWorkApplyPeople : TortaVia.Office.Excel.Export
	{
		/// <summary>
		/// 客户token
		/// </summary>
		public string CustomerToken { get; set; }

		/// <summary>
		/// 报名ID
		/// </summary>
		public Guid ProjID { get; set; }

		/// <summary>
		/// Paging settings passed unchanged to the user search, so which users appear depends on
		/// what it carries.
		/// </summary>
		public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }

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

            //特种作业
            var list = GQCertificateSpecialUser.Search<Model.GQCertificate.GQCertificateSpecialUser>(customerToken, null, null, null, ProjID, null, null, null, null, null, null, null, null, null, null, null, null, null, null, PageInfo);
            // A null result leaves the table with headers only, and PrepareData still returns
            // true.
            if (list != null)
            {
                foreach (var info in list)
                {
                    // One directory lookup per user, keyed by the username stored on the record.
                    var user = People.GetModel(info.Username);
                    if (user != null)
                    {
                        info.CompanyName = Company.GetCompanyNameWithParent(user.Company);
                        // Unlike the signup export, the work number is also replaced by the
                        // directory's username, and the employment form comes from PositionRank
                        // instead of JobRank.
                        info.Username = user.Username;
                        info.Realname = user.Name;
                        info.IDCard = user.RealIDCard;
                        info.Gender = user.sex;
                        info.JobRank = user.PositionRank;
                        info.Job = user.Job;
                    }

                    DataRow row = TableValue.NewRow();
                    row.SetField("部门", info.CompanyName);
                    row.SetField("工号", info.Username);
                    row.SetField("身份证号码", info.IDCard);
                    row.SetField("姓名", info.Realname);
                    row.SetField("性别", info.Gender);
                    row.SetField("文化程度", info.Degree);
                    // The personnel-category column holds Job and the employment-form column holds
                    // JobRank.
                    row.SetField("人员类别", info.Job);
                    row.SetField("用工形式", info.JobRank);
                    row.SetField("证书类型", info.CardType);
                    TableValue.Rows.Add(row);
                }
            }

			return true;
		}
	}
}
