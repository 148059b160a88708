/*
 * Builds a detailed export of teaching records, one row per record returned for the teacher type,
 * organisation, date range and tree-node selection. PrepareData fetches and projects the records,
 * then filters them by project name and, optionally, by a single teacher. It sorts them by a field
 * the caller chooses and writes each one to base.TableValue, looking up organisation names, the
 * host unit of any linked plan detail and the teacher's unit row by row. A teacher ID that parses
 * as a GUID is treated as an external teacher; any other ID is treated as an internal person's
 * account.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Train;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using TortaVia.NetTrmp.Evaluation.Model;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;
using static TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Export
{
    public class ExportTeacherInfoDetails : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }
        /// <summary>
        /// 机构ID
        /// </summary>
        public string CompanyId { get; set; }
        /// <summary>
        /// 查询关键字
        /// </summary>
        public string SrchText { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string BeginTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// 统计维度
        /// </summary>
        public string StatisticsType { get; set; }
        /// <summary>
        /// 教师类型
        /// </summary>
        public int TeacherType { get; set; }
        public int YearInfo { get; set; }
        /// <summary>
        /// Tree节点ID
        /// </summary>
        public string IncomingType { get; set; }
        /// <summary>
        /// Tree节点值
        /// </summary>
        public string IncomingValue { get; set; }

        public string SortField1s { get; set; }
        public string SortType1 { get; set; }


        protected override bool PrepareData()
        {
            // Untyped columns hold strings, so the numbers and the DateTime set later are stored
            // as text.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("项目名称");
            base.TableValue.Columns.Add("申报单位ID");
            base.TableValue.Columns.Add("申报单位");
            base.TableValue.Columns.Add("主办单位ID");
            base.TableValue.Columns.Add("主办单位");
            base.TableValue.Columns.Add("授课教师账号");
            base.TableValue.Columns.Add("授课教师");
            base.TableValue.Columns.Add("授课教师单位");
            base.TableValue.Columns.Add("授课教师类型");
            base.TableValue.Columns.Add("授课课时");
            base.TableValue.Columns.Add("授课费用");
            base.TableValue.Columns.Add("填写截止时间");
            // A blank or unparseable date becomes null, and that null is passed to the query.
            DateTime? beginTime = null, endTime = null;
            if (!string.IsNullOrWhiteSpace(BeginTime))
            {
                DateTime tempdt;
                if (DateTime.TryParse(BeginTime, out tempdt))
                {
                    beginTime = tempdt;
                }
            }
            if (!string.IsNullOrWhiteSpace(EndTime))
            {
                DateTime tempdt;
                if (DateTime.TryParse(EndTime, out tempdt))
                {
                    endTime = tempdt;
                }
            }
            var dt = Inner.GetTeacherDetails(CustomerToken, TeacherType, CompanyId, beginTime, endTime, IncomingType, IncomingValue);        // 获取机构老师授课信息
            var dtList = dt.AsEnumerable().Select(t => new
            {
                ImpId = t.Field<Guid>("ImpId"),
                PlanDetailId = t.Field<Guid?>("PlanDetailId"),
                ClassName = t.Field<string>("ClassName"),
                HostUnitID = t.Field<string>("HostUnitID"),
                HostUnitName = TortaVia.NetTrmp.Common.BLL.Company.GetModel(t.Field<string>("HostUnitID"))?.Name,
                CreateTime = t.Field<DateTime>("CreateTime"),
                TeacherId = t.Field<string>("TeacherId"),
                TeacherName = t.Field<string>("TeacherName"),
                CountClassHour = t.Field<decimal>("CountClassHour"),
                Cost = t.Field<decimal>("Cost"),
            }).ToList();
            // 	模糊查询项目名称
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                dtList = dtList.Where(p => p.ClassName.Contains(SrchText)).ToList();
            }

            // When the tree-node value is a GUID, it is treated as one teacher's ID and only that
            // teacher's records are kept. The match is plain string equality, so the text must
            // equal TeacherId exactly, including case and format.
            if (Guid.TryParse(IncomingValue, out _))
            {
                dtList = dtList.Where(p => p.TeacherId == IncomingValue).ToList();
            }


            // Only the exact value "descend" sorts descending. Any other SortType1, including
            // null, sorts ascending by whatever GetPropertyValue returns for the property named in
            // SortField1s.
            if (SortType1 == "descend")
            {
                dtList = dtList.OrderByDescending(r => r.GetPropertyValue(SortField1s)).ToList();
            }
            else { dtList = dtList.OrderBy(r => r.GetPropertyValue(SortField1s)).ToList(); }


            if (dtList != null)
            {
                int index = 0;
                foreach (var item in dtList)
                {
                    index++;
                    var row = base.TableValue.NewRow();
                    // The person lookup runs for every record, but its result is used only in the
                    // internal-teacher branch.
                    var person = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.TeacherId);
                    row.SetField<int>("序号", index);
                    row.SetField<string>("项目名称", item.ClassName);
                    row.SetField<string>("申报单位ID", item.HostUnitID);
                    row.SetField<string>("申报单位", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(item.HostUnitID));
                    // Without a linked plan detail, both host-unit columns are left unset.
                    if (item.PlanDetailId != null)
                    {
                        var planDetail = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.GetModel(CustomerToken, item.PlanDetailId.Value, null, null, null);
                        row.SetField<string>("主办单位ID", planDetail.HostUnitId);
                        row.SetField<string>("主办单位", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(planDetail.HostUnitId));
                    }
                    // A GUID teacher ID is not shown as an account; a non-GUID ID is written as
                    // the account.
                    if (Guid.TryParse(item.TeacherId, out _))
                    {
                        row.SetField<string>("授课教师账号", "");
                    }
                    else
                    {
                        row.SetField<string>("授课教师账号", item.TeacherId);
                    }
                    row.SetField<string>("授课教师", item.TeacherName);
                    // The same GUID test decides the teacher type. A GUID ID is looked up as an
                    // external teacher and labelled 外聘. Any other ID is treated as an internal
                    // person and labelled 内聘, with an empty unit if no person is found.
                    if (Guid.TryParse(item.TeacherId, out Guid externalTeacherId))
                    {
                        var externalTeacher = Extemal.GetModel(CustomerToken, externalTeacherId);
                        row.SetField<string>("授课教师单位", externalTeacher.CompanyName);
                        row.SetField<string>("授课教师类型", "外聘");
                    }
                    else
                    {
                        if (person != null)
                        {
                            row.SetField<string>("授课教师单位", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameWithParent(person.Company));
                        }
                        else
                        {
                            row.SetField<string>("授课教师单位", "");
                        }
                        row.SetField<string>("授课教师类型", "内聘");
                    }
                    row.SetField<decimal>("授课课时", item.CountClassHour);
                    row.SetField<decimal>("授课费用", item.Cost);
                    // The record's CreateTime fills the 填写截止时间 column.
                    row.SetField<DateTime>("填写截止时间", item.CreateTime);
                    base.TableValue.Rows.Add(row);
                }
            }

            return true;
        }
    }
}
