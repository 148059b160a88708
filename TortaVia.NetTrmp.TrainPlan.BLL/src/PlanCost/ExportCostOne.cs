/*
 * Fills a spreadsheet template with one project's cost sheet: either the budget of a plan detail,
 * or the final accounts of an implementation shown next to its budget. PrepareData resolves the
 * plan-month detail and cost data from ModelId and ProjId, and rejects unknown ids, unapproved
 * records and unknown modules through ShowError(-2, …). WriteData then writes the totals, the cost
 * rows and the class details into fixed cells through base.Helper. The two overrides share the
 * private fields, so WriteData relies on PrepareData having returned true. Year, ModelId, ProjId
 * and CustomerToken must be set first.
 */
using System;
using System.Linq;
using TortaVia.NetTrmp.TrainPlan.Model.PlanCost;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.Common.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanCost
{
    public class ExportCostOne : TraMSExportBase
    {
        #region 构造
        public ExportCostOne()
        { }
        #endregion

        #region 输入
        /// <summary>
        /// 获取费用预算的年
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// 获取费用执行的模块
        /// </summary>
        public MoudleId ModelId { get; set; }
        /// <summary>
        /// 获取费用关联的项目，可能是计划年明细ID，也可能是实施信息ID
        /// </summary>
        public Guid ProjId { get; set; }
        /// <summary>
        /// 客户token
        /// </summary>
        public string CustomerToken { get; set; }
        #endregion

        #region 补充缓存数据
        /// <summary>
        /// 获取计划年明细，如果是直接计划年的明细，就是直接获取，如果是财政实施，就是从实施信息找到计划年的明细ID，再获取
        /// </summary>
        private TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail modelPMD;
        /// <summary>
        /// 获取费用预算的费用明细
        /// </summary>
        private TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Helper.CostData budgetCostData = null;
        /// <summary>
        /// 从projId中获取到的费用明细，可能是预算，可能是决算
        /// </summary>
        private TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Helper.CostData thisCostData;
        #endregion

        #region 逻辑
        /// <summary>
        /// For PlanMonthDetail, ProjId is the plan detail id itself; for ImplementInfo, ProjId is
        /// an implementation record whose PMID leads to the plan detail and its budget. Both paths
        /// require AuditStateAlready on the record they load.
        /// </summary>
        protected override bool PrepareData()
        {
            switch (ModelId)
            {
                case MoudleId.PlanMonthDetail:
                    #region 预算，直接从传入的projId参数获取年计划详情
                    modelPMD = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.GetModel(CustomerToken, ProjId);
                    if (modelPMD == null)
                    {
                        base.ShowError(-2, "参数【projId】无效！");
                        return false;
                    }
                    // Only an approved budget may be exported.
                    if (modelPMD.AuditState != (int)TortaVia.NetTrmp.TrainPlan.Model.Enums.AuditState.AuditStateAlready)
                    {
                        base.ShowError(-2, "预算审核尚未通过");
                        return false;
                    }
                    #endregion
                    break;
                case MoudleId.ImplementInfo:
                    #region 决算，需要获取年度明细的预算
                    TortaVia.NetTrmp.TrainPlan.Model.Implement.Info thisImpl = TortaVia.NetTrmp.TrainPlan.BLL.Implement.Info.GetModel(CustomerToken, ProjId);
                    if (thisImpl == null)
                    {
                        base.ShowError(-2, "参数【projId】无效！");
                        return false;
                    }
                    if (thisImpl.AuditState != (int)Model.Enums.AuditState.AuditStateAlready)
                    {
                        base.ShowError(-2, "决算审核尚未通过");
                        return false;
                    }
                    // The plan detail is reached through the implementation's PMID, and the budget
                    // is built from that detail's own YearInfo and id under the PlanMonthDetail
                    // module, not from this object's Year and ProjId.
                    modelPMD = TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth.Detail.GetModel(CustomerToken, thisImpl.PMID);
                    this.budgetCostData = new TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Helper.CostData(CustomerToken, modelPMD.YearInfo, (int)MoudleId.PlanMonthDetail, modelPMD.PlanMonthDetailId);
                    #endregion
                    break;
                // Any other module fails before any cost data is loaded.
                default:
                    base.ShowError(-2, $"未知的获取方式");
                    return false;
            }

            #region 获取填充到表格的模型
            // Built from the input properties on both paths: budget costs for PlanMonthDetail,
            // final costs for ImplementInfo.
            this.thisCostData = new TortaVia.NetTrmp.TrainPlan.BLL.PlanCost.Helper.CostData(CustomerToken, this.Year, (int)this.ModelId, this.ProjId);
            #endregion
            return true;
        }

        /// <summary>
        /// The headline in D13 (plus F13 for final accounts) is written first, then the cost table,
        /// then the class details; the first step that returns false stops the rest.
        /// </summary>
        protected override bool WriteData()
        {
            switch (this.ModelId)
            {
                case MoudleId.PlanMonthDetail:
                    #region 预算
                    base.Helper.WriteData("D13", $"预算：{this.thisCostData.SumAllCost}元");
                    #endregion
                    break;
                case MoudleId.ImplementInfo:
                    #region 决算
                    // budgetCostData is set only on the ImplementInfo path of PrepareData, so this
                    // branch depends on that path having run.
                    base.Helper.WriteData("D13", $"预算：{this.budgetCostData.SumAllCost}元");
                    base.Helper.WriteData("F13", $"决算：{this.thisCostData.SumAllCost}元");
                    #endregion
                    break;
                default:
                    base.ShowError(-2, $"未知的获取方式");
                    return false;
            }

            #region 基本信息
            if (!this.WriteCost())
            {
                return false;
            }
            if (!this.WriteOther())
            {
                return false;
            }
            #endregion
            return true;
        }

        /// <summary>
        /// 其它信息
        /// </summary>
        /// <returns></returns>
        private bool WriteOther()
        {
            // Every value written here comes from modelPMD, except F3, which holds the export date
            // rather than a date from the record.
            base.Helper.WriteData("B3", TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(this.modelPMD.ImpleUnitID));
            base.Helper.WriteData("F3", System.DateTime.Now.ToString("yyyy年MM月dd日"));
            base.Helper.WriteData("B4", this.modelPMD.ClassName);
            base.Helper.WriteData("G4", this.modelPMD.DateBegin.ToString("yyyy-MM-dd")+ "至" + this.modelPMD.DateEnd.ToString("yyyy-MM-dd"));
            base.Helper.WriteData("B5", this.modelPMD.Trainee);
            // The trainee range is written as min-max, so 20 and 40 become 20-40.
            base.Helper.WriteData("G5", this.modelPMD.MinCountTrainee.ToString() + "-" + this.modelPMD.MaxCountTrainee.ToString());
            base.Helper.WriteData("B6", this.modelPMD.Purpose);
            base.Helper.WriteData("G6", this.modelPMD.Place);
            var nameModel = TortaVia.NetTrmp.Common.BLL.People.GetModel(this.modelPMD.PlanChargerID);
            // The conditional covers the whole expression: a person who is found writes just the
            // name, otherwise a comma followed by the charger's phone is written.
            base.Helper.WriteData("B7", nameModel != null ? nameModel.Name : "，" + this.modelPMD.PlanChargerPhone);
            var applyModel = TortaVia.NetTrmp.Common.BLL.People.GetModel(this.modelPMD.PlanChargerID);
            // G7 looks up the same PlanChargerID as B7 and follows the same rule.
            base.Helper.WriteData("G7", applyModel != null ? applyModel.Name : "，" + this.modelPMD.PlanChargerPhone);
            return true;
        }

        /// <summary>
        /// 费用信息
        /// </summary>
        /// <returns></returns>
        private bool WriteCost()
        {
            // Cost type names are taken from the types in use for the PaymentVoucher module.
            CostType[] costTypeUsed = TortaVia.NetTrmp.TrainPlan.BLL.Common.CostType.GetUseCostType(CustomerToken, MoudleId.PaymentVoucher);
            // Rows start at 9: course fees on 9, book fees on 10, one row per other cost from 11,
            // then the total. With one other cost of OneCost 50 and Number 3, row 11 gets 50, 3
            // and 150 in columns B, C and D, and the total lands on row 12.
            int row = 9;
            #region 第一条label数【授课费】
            base.Helper.WriteData($"A{row}", "授课费");
            base.Helper.WriteData($"D{row}", this.thisCostData.SumCourse.ToString());
            ++row;
            #endregion
            #region 第二条lable数【教材费】
            base.Helper.WriteData($"A{row}", "教材费");
            base.Helper.WriteData($"D{row}", this.thisCostData.SumBook.ToString());
            ++row;
            #endregion
            #region 其它费用
            foreach (Model.PlanCost.RestsCost item in this.thisCostData.RestsCosts)
            {
                // First throws InvalidOperationException if no cost type in use has the item's
                // CostTypeId.
                base.Helper.WriteData($"A{row}", costTypeUsed.First(a=>a.Id== item.CostTypeId).Name);
                base.Helper.WriteData($"B{row}", item.OneCost.ToString());
                base.Helper.WriteData($"C{row}", (double)item.Number);
                // The line total is computed here as unit cost times number rather than read from
                // the cost data.
                base.Helper.WriteData($"D{row}", (item.OneCost * item.Number).ToString());
                ++row;
            }
            #endregion
            #region 合计行
            // The total row uses SumAllCost from the cost data, not a sum of the rows written
            // above.
            base.Helper.WriteData($"A{row}", "合计");
            base.Helper.WriteData($"D{row}", this.thisCostData.SumAllCost.ToString());
            #endregion
            return true;
        }
        #endregion
    }
}
