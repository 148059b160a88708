/*
 * Builds the data tables for two Excel exports on the shared Export base: monthly training records
 * with their audit states and return counts, and the participant list of one training. Each class
 * takes its filters through public properties, which must be set before its PrepareData override
 * runs. That override defines the columns, queries the data, numbers the rows from 1 and fills one
 * DataRow per record. The training export also runs one AuditProc query per record to count
 * returns, and turns status codes into labels through AuditStateLoable.
 */
using System;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using TortaVia.Utility;
using TortaVia.Utility;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Export;
using NPOI.SS.Formula.Functions;
using NPOI.HSSF.Util;
using System.Resources;
using TortaVia.NetTrmp.Audit.BLL;
namespace TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.Export
{
    /// <summary>
    /// 月月练兵练兵落实数据
    /// </summary>
    public class ExportMonthlyTraining : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户Id
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 搜索条件
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// 开始年份
        /// </summary>
        public int BeginTimeYear { get; set; }
        /// <summary>
        /// 开始月份
        /// </summary>
        public int BeginTimeMonth { get; set; }
        /// <summary>
        /// 结束年份
        /// </summary>
        public int EndTimeYear { get; set; }
        /// <summary>
        /// 结束月份
        /// </summary>
        public int EndTimeMonth { get; set; }
        /// <summary>
        /// 作业部
        /// </summary>
        public string CompanyIds { get; set; }
        /// <summary>
        /// 装置
        /// </summary>
        public Guid DeviceIds { get; set; }
        /// <summary>
        /// 页面加载条数
        /// </summary>
        public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }
        /// <summary>
        /// Columns are added by name only, so each one is a string column; the typed SetField calls
        /// below store their values in these columns, and a null value leaves the cell empty.
        /// </summary>
        protected override bool PrepareData()
        {
            //准备需要导出的数据
            this.TableValue = new System.Data.DataTable();
            // These names must match the names passed to SetField below exactly, because SetField
            // on a column that was not added throws.
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("年");
            this.TableValue.Columns.Add("月");
            this.TableValue.Columns.Add("作业部Id");
            this.TableValue.Columns.Add("作业部");
            this.TableValue.Columns.Add("装置");
            this.TableValue.Columns.Add("练兵内容");
            this.TableValue.Columns.Add("开展形式");
            this.TableValue.Columns.Add("现场跟踪");
            this.TableValue.Columns.Add("月月练兵计划人数");
            this.TableValue.Columns.Add("月月练兵实际人数");
            this.TableValue.Columns.Add("申报人账号");
            this.TableValue.Columns.Add("申报人姓名");
            this.TableValue.Columns.Add("申报单位Id");
            this.TableValue.Columns.Add("申报单位");
            this.TableValue.Columns.Add("申报时间");
            this.TableValue.Columns.Add("实施情况评价");
            this.TableValue.Columns.Add("练兵加分");
            this.TableValue.Columns.Add("练兵扣分");
            this.TableValue.Columns.Add("练兵得分");
            this.TableValue.Columns.Add("加分理由");
            this.TableValue.Columns.Add("扣分理由"); 
            this.TableValue.Columns.Add("练兵申请状态");
            this.TableValue.Columns.Add("练兵申请退回修改次数");
            this.TableValue.Columns.Add("练兵实施状态");
            this.TableValue.Columns.Add("练兵实施退回修改次数");
            this.TableValue.Columns.Add("练兵实施时间");
            string token = this.CustomerToken;
            // Queries the records for the filter properties and projects each DataRow to a typed
            // record. Every field named here must exist in the returned table or Field throws.
            // AddTime is read as a non-nullable DateTime and formatted as text, so a null AddTime
            // throws instead of giving an empty cell.
            var manPower = MonthlyTraining.GetMonthlyTrainingData(token, SearchText
                , BeginTimeYear, BeginTimeMonth, EndTimeYear, EndTimeMonth
                , CompanyIds, DeviceIds, PageInfo).AsEnumerable().
                Select(t => new
                {
                    TrainingId = t.Field<Guid?>("TrainingId"),
                    MonthlyTrainingId = t.Field<Guid?>("MonthlyTrainingId"),
                    applicationStatus = t.Field<int?>("applicationStatus"),
                    ImplementationId = t.Field<Guid?>("ImplementationId"),
                    implementationStatus = t.Field<int?>("implementationStatus"),
                    EvaluationId = t.Field<Guid?>("EvaluationId"),
                    evaluationStatus = t.Field<int?>("evaluationStatus"),
                    YearInfo = t.Field<int?>("YearInfo"),
                    MonthInfo = t.Field<int?>("MonthInfo"),
                    TrainingCompany = t.Field<string>("TrainingCompany"),
                    TrainingCompanyName = t.Field<string>("TrainingCompanyName"),
                    DeviceId = t.Field<Guid?>("DeviceId"),
                    DeviceName = t.Field<string>("DeviceName"),
                    TrainingContent = t.Field<string>("TrainingContent"),
                    DevelopmentForm = t.Field<string>("DevelopmentForm"),
                    OnSiteTracking = t.Field<int?>("OnSiteTracking"),
                    planNum = t.Field<int?>("planNum"),
                    actualNum = t.Field<int?>("actualNum"),
                    PrincipalId = t.Field<string>("PrincipalId"),
                    PrincipalName = t.Field<string>("PrincipalName"),
                    Company = t.Field<string>("Company"),
                    CompanyName = t.Field<string>("CompanyName"),
                    AddTime = t.Field<DateTime>("AddTime").ToString("yyyy-MM-dd HH:mm:ss"),
                    ImplementationEvaluation = t.Field<string>("ImplementationEvaluation"),
                    Score = t.Field<decimal?>("Score"),
                    AddPoints = t.Field<decimal?>("AddPoints"),
                    AddPointsReasons = t.Field<string>("AddPointsReasons"),
                    Deduction = t.Field<decimal?>("Deduction"),
                    DeductionReasons = t.Field<string>("DeductionReasons"),
                    TrainImpDate = t.Field<DateTime?>("trainImpDate")
                }).ToList();
            if (manPower != null)
            {
                // 序号 is a running count from 1, so it numbers the exported rows in query order and
                // is not tied to any id.
                int index = 0;
                foreach (var item in manPower)
                {
                    index++;
                    DataRow row = this.TableValue.NewRow();
                    row.SetField<int>("序号", index);
                    row.SetField<int?>("年", item.YearInfo);
                    row.SetField<int?>("月", item.MonthInfo);
                    row.SetField<string>("作业部Id", item.TrainingCompany);
                    row.SetField<string>("作业部", item.TrainingCompanyName);
                    row.SetField<string>("装置", item.DeviceName);
                    row.SetField<string>("练兵内容", item.TrainingContent);
                    row.SetField<string>("开展形式", item.DevelopmentForm);
                    // Only an OnSiteTracking of 0 prints 否; any other value, including null,
                    // prints 是, because a null int? never equals 0.
                    row.SetField<string>("现场跟踪", item.OnSiteTracking==0?"否":"是");
                    row.SetField<int?>("月月练兵计划人数", item.planNum);
                    row.SetField<int?>("月月练兵实际人数", item.actualNum);
                    row.SetField<string>("申报人账号", item.PrincipalId);
                    row.SetField<string>("申报人姓名", item.PrincipalName);
                    row.SetField<string>("申报单位Id", item.Company);
                    row.SetField<string>("申报单位", item.CompanyName);
                    row.SetField<string>("申报时间", item.AddTime);
                    row.SetField<string>("实施情况评价", item.ImplementationEvaluation);
                    row.SetField<decimal?>("练兵加分", item.AddPoints);
                    row.SetField<decimal?>("练兵扣分", item.Deduction); 
                    row.SetField<decimal?>("练兵得分", item.Score);
                    row.SetField<string>("加分理由", item.AddPointsReasons);
                    row.SetField<string>("扣分理由", item.DeductionReasons);
                    // A null applicationStatus is shown as not submitted.
                    row.SetField<string>("练兵申请状态", AuditStateLoable(item.applicationStatus.GetValueOrDefault()));
                    // The return count is the number of AuditProc rows whose proj_id is this
                    // training id and whose step_result is 3. One query runs for each exported
                    // row, and a record without a TrainingId gets 0 without querying.
                    if (item.TrainingId.HasValue)
                    {
                        string where = " proj_id='" + item.TrainingId.ToString()+ "'  and step_result=3 ";
                        var dtList = AuditProc.GetList(token, where);
                        row.SetField<int>("练兵申请退回修改次数", dtList.Rows.Count);
                    }
                    else
                    {
                        row.SetField<int>("练兵申请退回修改次数", 0);
                    }
                    // A null implementationStatus is shown as not submitted, in the same way as the
                    // application status.
                    row.SetField<string>("练兵实施状态", AuditStateLoable(item.implementationStatus.GetValueOrDefault()));
                    // This is the same count as above, keyed by ImplementationId for the
                    // implementation audit.
                    if (item.ImplementationId.HasValue)
                    {
                        string whereInfo = " proj_id='" + item.ImplementationId.ToString()+ "'  and step_result=3 ";
                        var dtList = AuditProc.GetList(token, whereInfo);
                        row.SetField<int>("练兵实施退回修改次数", dtList.Rows.Count);
                    }
                    else
                    {
                        row.SetField<int>("练兵实施退回修改次数", 0);
                    }
                    // A null implementation date leaves this cell empty.
                    row.SetField<DateTime?>("练兵实施时间", item.TrainImpDate);
                    this.TableValue.Rows.Add(row);
                }
            }
            // Returns true even when the query yields no records, leaving a table with its columns
            // but no rows.
            return true;
        }
        //审核状态
        private string AuditStateLoable(int auditState)
        {
            string classesStr = "";
            // Codes 4 and 5 share one label. Code 0, any code not listed (for example 7) and a
            // null status that the caller turned into 0 all print 未提交.
            switch (auditState)
            {
                //未提交
                case 0:
                    classesStr = "未提交";
                    break;
                //审核中
                case 4:
                case 5:
                    classesStr = "审核中";
                    break;
                //审核完成
                case 1:
                    classesStr = "审核完成";
                    break;
                 //否决
                case 3:
                    classesStr = "否决";
                    break;
                //退回
                case 2:
                    classesStr = "不同意，退回";
                    break;
                //默认未提交
                default:
                    classesStr = "未提交";
                    break;
            }
            return classesStr;
        }
    }


    /// <summary>
    /// 导出月月练兵人员数据
    /// </summary>
    public class ExportPeople : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户Id
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 练兵Id
        /// </summary>
        public Guid ProjIds { get; set; }
        /// <summary>
        /// 数据来源
        /// </summary>
        public int Sources { get; set; }
        /// <summary>
        /// 搜索条件
        /// </summary>
        public string SearchText { get; set; }
        /// <summary>
        /// 页面加载条数
        /// </summary>
        public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }
        /// <summary>
        /// Sources selects the layout: 1 gives a 培训日期 column and a 成绩 column, and any other value
        /// gives a single 计划培训日期 column. The import classes store Source 1 for implementation
        /// participants and 0 for planned ones, so the two layouts match these two kinds of
        /// participant rows.
        /// </summary>
        protected override bool PrepareData()
        {
            //准备需要导出的数据
            this.TableValue = new System.Data.DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("人员工号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("部门单位Id");
            this.TableValue.Columns.Add("部门单位名称");

            if (Sources == 1)
            {
                this.TableValue.Columns.Add("培训日期");
                this.TableValue.Columns.Add("成绩");
            }
            else
            {
                this.TableValue.Columns.Add("计划培训日期");
            }

            string token = this.CustomerToken;
            // A non-blank search is wrapped in % on both sides, so ab becomes %ab%; blank or
            // whitespace text leaves the name argument null.
            string studentName = null;
            if (!string.IsNullOrWhiteSpace(SearchText))
            {
                studentName = "%" + SearchText + "%";
            }
            // Besides the token, only the name pattern, ProjIds, Sources and PageInfo are passed;
            // every other argument is null or 0.
            var manPower = TortaVia.NetTrmp.TrainPlan.BLL.MonthlyTraining.TrainingParticipants.Search<TortaVia.NetTrmp.TrainPlan.Model.MonthlyTraining.TrainingParticipants>
                (token, null, null, studentName, null, null, null, null,ProjIds,Sources,
                null,null, null, null,0, PageInfo);
            if (manPower != null)
            {
                int index = 0;
                foreach (var item in manPower)
                {
                    index++;
                    DataRow row = this.TableValue.NewRow();
                    row.SetField<int>("序号", index);
                    row.SetField<string>("人员工号", item.StudentId);
                    row.SetField<string>("姓名", item.StudentName);
                    row.SetField<string>("部门单位Id", item.Company);
                    row.SetField<string>("部门单位名称", item.CompanyName);
                    // This branch must test Sources the same way as the header branch, because
                    // SetField on a column that was not added throws.
                    if (Sources == 1)
                    {
                        row.SetField<DateTime?>("培训日期", item.TrainingTime);
                        row.SetField<decimal?>("成绩", item.Score);
                    }
                    else
                    {
                        row.SetField<DateTime?>("计划培训日期", item.TrainingTime);

                    }
                    this.TableValue.Rows.Add(row);
                }
            }
            // Returns true even when no participants are found.
            return true;
        }
    }
}
