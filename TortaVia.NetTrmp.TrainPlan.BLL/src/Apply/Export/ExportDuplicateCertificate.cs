/*
 * Builds the export table of certificate fill-in rows. PrepareData first defines ten Chinese
 * column headers, then fetches rows from CertificateApply.GetUserFillin using the filter
 * properties the caller set. It projects each row into an anonymous record and writes one output
 * row per record, numbered in query order. The properties must be set before the base Export class
 * runs PrepareData. PrepareData always returns true, so an empty query result gives a sheet with
 * headers only.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Apply.Export
{
    /// <summary>
    ///  员工培训-变更管理-员工取、验证数据（导出）
    /// </summary>
    public class ExportDuplicateCertificate : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// CustomerToken through PageInfo are passed unchanged to GetUserFillin as its filter
        /// arguments; PageInfo goes with them, so whatever limit that query applies also bounds the
        /// export.
        /// </summary>
        public string CustomerToken { get; set; }
        public string CompanyId { get; set; }
        public string Username { get; set; }
        public Guid TypeId { get; set; }
        public Guid ApplyID { get; set; }
        public string SearchText { get; set; }
        public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }
        protected override bool PrepareData()
        {
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("申请单位");
            base.TableValue.Columns.Add("作业种类类型");
            base.TableValue.Columns.Add("申请人账号");
            base.TableValue.Columns.Add("申请人姓名");
            base.TableValue.Columns.Add("取验证类型");
            base.TableValue.Columns.Add("负责人账号");
            base.TableValue.Columns.Add("负责人姓名");
            base.TableValue.Columns.Add("填报状态");
            base.TableValue.Columns.Add("申请状态");

            // The column names read below (ID, FillinID, Name, AuditState, ApplyType, isImplement
            // and the others) must exist in this result, or Field<T> throws.
            DataTable dtSource = CertificateApply.GetUserFillin(CustomerToken, CompanyId, Username, SearchText, PageInfo, TypeId, ApplyID);
            var sourceModel = dtSource.AsEnumerable().Select(t =>
            {
                Guid? ID = t.Field<Guid?>("ID");
                Guid? FillinID = t.Field<Guid?>("FillinID");
                Guid? ApplyID = t.Field<Guid?>("ApplyID");
                string CompanyName = t.Field<string>("CompanyName");
                // People.GetPeopleNameByUsername runs once per row for each charger field, so
                // large exports make one name lookup per row per field.
                string ImpChargerID = People.GetPeopleNameByUsername(t.Field<string>("ImpChargerID")) + "(" + t.Field<string>("ImpChargerID") + ")";
                string PlanChargerID = t.Field<string>("PlanChargerID");
                string PlanChargerName = People.GetPeopleNameByUsername(t.Field<string>("PlanChargerID"));
                int AuditState = t.Field<int>("AuditState");
                // The status text comes from AuditProj using the row's AuditState and ID, and
                // fills the 申请状态 column.
                string AuditStateName = AuditProj.SetAuditStatusStringWithoutHref(CustomerToken, t.Field<int>("AuditState"), t.Field<Guid>("ID"));
                var Name = t.Field<string>("Name");
                // Only the value 0 maps to 取证; any other value, including null, becomes 复证. In the
                // same way, isImplement 0 gives 未填报 and anything else, null included, gives 已填报.
                string ApplyType = t.Field<int?>("ApplyType") == 0 ? "取证" : "复证";
                string isImplement = t.Field<int?>("isImplement") == 0 ? "未填报" : "已填报";
                string TypeName = t.Field<string>("TypeName");
                string Creator = t.Field<string>("Creator");
                int DeleteSign = t.Field<int>("DeleteSign");
                return new { ID, FillinID, ApplyID, CompanyName, ImpChargerID, PlanChargerID, PlanChargerName, AuditState, Name, AuditStateName, ApplyType, isImplement, TypeName, Creator, DeleteSign };
            }).ToList();
            if (sourceModel != null)
            {
                // lineNo starts at 0 and is incremented before use, so the first row gets 1.
                int lineNo = 0; foreach (var item in sourceModel)
                {
                    lineNo++;
                    DataRow newRow = base.TableValue.NewRow();
                    newRow.SetField<int>("序号", lineNo);
                    newRow.SetField<string>("申请单位", item.CompanyName);
                    newRow.SetField<string>("作业种类类型", item.TypeName);
                    // The greedy pattern keeps the text between the last "(" and the last ")"
                    // after it, so "abc(u01)" yields "u01"; a Name without parentheses does not
                    // match and is written unchanged.
                    newRow.SetField<string>("申请人账号", Regex.Replace(item.Name, @"(.*\()(.*)(\).*)", "$2"));
                    // The name column keeps everything before the first "(", so "abc(u01)" gives
                    // "abc".
                    newRow.SetField<string>("申请人姓名", item.Name.Substring(0, item.Name.IndexOf("(")));
                    newRow.SetField<string>("取验证类型", item.ApplyType);
                    newRow.SetField<string>("负责人账号", item.PlanChargerID);
                    newRow.SetField<string>("负责人姓名", item.PlanChargerName);
                    newRow.SetField<string>("填报状态", item.isImplement);
                    newRow.SetField<string>("申请状态", item.AuditStateName);

                    base.TableValue.Rows.Add(newRow);
                }

            }
            return true;
        }

    }
}
