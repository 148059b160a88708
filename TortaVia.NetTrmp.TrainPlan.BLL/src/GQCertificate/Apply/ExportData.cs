/*
 * Turns the ApplyUsers list given to the constructor into a DataTable of seven text columns for
 * Excel export. It writes one row per user, in list order, with a running number first.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.Apply;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Apply
{
    public class ExportData : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 查询的用户信息
        /// </summary>
        public List<ApplyUserResponse> ApplyUsers { get; set; }

        public ExportData(List<ApplyUserResponse> applyUsers)
        {
            this.ApplyUsers = applyUsers;
        }

        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("员工编号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("所属单位");
            this.TableValue.Columns.Add("特种作业类型");
            this.TableValue.Columns.Add("特种作业项目");
            this.TableValue.Columns.Add("创建时间");
            // This is a 1-based running number, so the first user is numbered 1.
            int num = 0;
            foreach (ApplyUserResponse applyUser in this.ApplyUsers)
            {
                num++;
                DataRow row = this.TableValue.NewRow();
                row.SetField("序号", num);
                row.SetField("员工编号", applyUser.UserName);
                row.SetField("姓名", applyUser.RealName);
                row.SetField("所属单位", applyUser.CompanyName);
                row.SetField("特种作业类型", applyUser.WorkTypeName);
                row.SetField("特种作业项目", applyUser.WorkName);
                // The time is 24-hour and has no seconds, so 3:05 pm is written as 15:05.
                row.SetField("创建时间", applyUser.CreateTime.ToString("yyyy-MM-dd HH:mm"));
                this.TableValue.Rows.Add(row);
            }
            return true;
        }
    }
}
