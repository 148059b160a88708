/*
 * Turns a caller-supplied table of mentoring agreements into a numbered export sheet. PrepareData
 * builds the output columns, then walks Info once, copying mentor and apprentice names, employee
 * numbers, units and agreement type into a new row for each source row. Each AuditState code is
 * mapped to a status label, which is written back into the Info row first and then copied to the
 * export row, so the caller's table changes as a side effect. Info must be set before PrepareData
 * runs.
 */
using System;
using System.Data;
using TortaVia.Office;
using TortaVia.NetTrmp.TrainPlan.Model.Apprentice;
using TortaVia.NetTrmp.TrainPlan.BLL.Apprentice;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apprentice
{
    /// <summary>
    /// Writes a caller-supplied agreement table; Info must contain the columns read below,
    /// including AuditStateText, which is overwritten.
    /// </summary>
    public class ExportFile : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 表格数据集
        /// </summary>
        public DataTable Info { get; set; }

        /// <summary>
        /// 查询师带徒信息方法
        /// </summary>
        /// <returns></returns>
        protected override bool PrepareData()
        {
            // The output table is created fresh on each call, and every SetField name below must
            // match a column added here, because SetField on an absent column throws.
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("师傅姓名");
            this.TableValue.Columns.Add("师傅员工号");
            this.TableValue.Columns.Add("师傅单位");
            this.TableValue.Columns.Add("徒弟姓名");
            this.TableValue.Columns.Add("徒弟员工号");
            this.TableValue.Columns.Add("徒弟单位");
            this.TableValue.Columns.Add("合同类型");
            this.TableValue.Columns.Add("审核状态");
            // The counter is raised before use, so numbering runs 1, 2, 3 in whatever order Info
            // already holds; no sorting is done here.
            int i = 0;
            foreach (DataRow row in Info.Rows)
            {
                i++;
                DataRow r = this.TableValue.NewRow();
                r.SetField("序号", i);
                r.SetField("师傅姓名", row["Name"]);
                r.SetField("师傅员工号", row["UserName"]);
                r.SetField("师傅单位", row["CompanyName"]);

                r.SetField("徒弟姓名", row["AppName"]);
                r.SetField("徒弟员工号", row["AppUserName"]);
                r.SetField("徒弟单位", row["AppCompanyName"]);
                r.SetField("合同类型", row["RelationTypeText"]);

                //审核状态
                // A null AuditState is treated as 0, not submitted, and unknown states give an
                // empty cell.
                switch (row["AuditState"]== DBNull.Value ? 0 : row.Field<int>("AuditState"))
                {
                    // For example, an AuditState of 4 gives 待审核, while a code such as 2 or 3 falls
                    // to the default branch.
                    case 4:
                        row["AuditStateText"] = "待审核";
                        break;
                    case 5:
                        row["AuditStateText"] = "审核中";
                        break;
                    case 0:
                        row["AuditStateText"] = "未提交";
                        break;
                    case -2:
                        row["AuditStateText"] = "已取消提交";
                        break;
                    case 1:
                        row["AuditStateText"] = "通过";
                        break;
                    default:
                        row["AuditStateText"] = "";
                        break;
                }


                r.SetField("审核状态", row["AuditStateText"]);

                this.TableValue.Rows.Add(r);
            }
            // If Info has no rows, the result is a table with only the header columns and no rows.
            return true;
        }
    }
}
