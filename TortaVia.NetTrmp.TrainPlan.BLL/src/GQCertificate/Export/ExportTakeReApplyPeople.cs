/*
 * Builds the DataTable of posting-certificate applicants, for both initial and renewal
 * certificates, in one project, which the Excel export then writes out. PrepareData searches the
 * users by ProjID with the given PageInfo and loads the whole position list once. For each user it
 * refreshes identity fields from the people directory and turns three equipment IDs into
 * position-and-device labels. It also maps the take type to text before adding a 13-column row.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    /// <summary>
    /// 即将过期人员报名体检人员 导出
    /// </summary>
    public class ExportTakeReApplyPeople : TortaVia.Office.Excel.Export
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
		/// Paging settings passed unchanged to the user search.
		/// </summary>
		public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }

		/// <summary>
		/// Returns true. A null search result leaves only the 13 headers.
		/// </summary>
		protected override bool PrepareData()
		{
			TableValue = new DataTable();
            TableValue.Columns.Add("部门");
            TableValue.Columns.Add("工号");
            TableValue.Columns.Add("身份证号码");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("装置");
            TableValue.Columns.Add("取证类别");
            TableValue.Columns.Add("上岗取证申报岗位");
            TableValue.Columns.Add("上岗取证考试日期");
            TableValue.Columns.Add("上岗复证申报岗位");
            TableValue.Columns.Add("上岗复证考试日期");
            TableValue.Columns.Add("人员类别");
            TableValue.Columns.Add("用工形式");
            string customerToken = this.CustomerToken;

            //上岗取证复证
            var list = GQCertificateTakeReUser.Search<Model.GQCertificate.GQCertificateTakeReUser>(customerToken, null, null, null, ProjID, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, PageInfo);
            if (list != null)
            {
                // Loaded once outside the loop and reused for every user's three lookups, instead
                // of one search per row.
                var positionList = GQPosition.Search<Model.GQCertificate.GQPosition>(customerToken, null, null, null, null, null, null);
                foreach (var info in list)
                {
                    var user = People.GetModel(info.Username);
                    // A person missing from the directory leaves the record's stored identity
                    // fields in the row.
                    if (user != null)
                    {
                        info.CompanyName = Company.GetCompanyNameWithParent(user.Company);
                        info.Realname = user.Name;
                        info.IDCard = user.RealIDCard;
                        info.Gender = user.sex;
                        // The employment-form column gets the job rank here.
                        info.JobRank = user.JobRank;
                        info.Job = user.Job;
                    }

                    // Each equipment ID is matched on PositionId. The first match gives a label
                    // such as "Unit 1>Pump" for position Unit 1 on device Pump, and no match
                    // leaves an empty string.
                    var position = positionList.Where(p => p.PositionId == info.EquipId).FirstOrDefault();
                    string deviceName = string.Empty;
                    if (position != null)
                    {
                        deviceName = $"{position.PositionName}>{position.DeviceName}";
                    }

                    // Same lookup for the position applied for at initial certification.
                    var applyP = positionList.Where(p => p.PositionId == info.ApplyEquipId).FirstOrDefault();
                    string applyDeviceName = string.Empty;
                    if (applyP != null)
                    {
                        applyDeviceName = applyP.PositionName + ">" + applyP.DeviceName;
                    }

                    // Same lookup for the position applied for at renewal.
                    var reP = positionList.Where(p => p.PositionId == info.ReEquipId).FirstOrDefault();
                    string reDeviceName = string.Empty;
                    if (reP != null)
                    {
                        reDeviceName = reP.PositionName + ">" + reP.DeviceName;
                    }

                    // Code "0" becomes 取证 (initial) and "1" becomes 复证 (renewal); any other value,
                    // null included, passes through unchanged. This rewrites the record itself.
                    info.TakeType = info.TakeType == "0" ? "取证" : (info.TakeType == "1" ? "复证" : info.TakeType);

                    DataRow row = TableValue.NewRow();
                    row.SetField("部门", info.CompanyName);
                    row.SetField("工号", info.Username);
                    row.SetField("身份证号码", info.IDCard);
                    row.SetField("姓名", info.Realname);
                    row.SetField("性别", info.Gender);
                    row.SetField("装置", deviceName);
                    row.SetField("取证类别", info.TakeType);
                    row.SetField("上岗取证申报岗位", applyDeviceName);
                    // Exam dates are copied from the record as stored and are not looked up.
                    row.SetField("上岗取证考试日期", info.TakeExamDate);
                    row.SetField("上岗复证申报岗位", reDeviceName);
                    row.SetField("上岗复证考试日期", info.ReExamDate);
                    row.SetField("人员类别", info.Job);
                    row.SetField("用工形式", info.JobRank);
                    TableValue.Rows.Add(row);
                }
            }
			return true;
		}
	}
}
