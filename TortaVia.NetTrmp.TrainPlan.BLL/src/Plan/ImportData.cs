/*
 * Imports training plan rows from a spreadsheet and saves them as new plans. GetData reads the
 * sheet into DataInExcel. CheckData maps it into PlanDetail rows and validates each one. SavaData
 * turns every validated row into its own Plan plus a PlanDetail and saves all of them in one
 * ImportMuliDataTran call. getPlanDetail is the shared state: CheckData fills it and SavaData
 * reads it, so SavaData has nothing to save unless CheckData ran first. All plans from one import
 * hang under a single year-level PlanId record, and when the platform's PlanIsStudent setting is
 * on, trainees are initialised for each saved detail.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 导入数据
    /// </summary>
    public class ImportData : FormImportBase
    {
        /// <summary>
        /// 当前登录用户账号
        /// </summary>
        public string CurUsername { get; set; }
        /// <summary>
        /// 所在单位ID
        /// </summary>
        public string CompanyID { get; set; }
        /// <summary>
        /// Token
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 当前操作的功能模块ID
        /// </summary>
        public string ModelCodes { get; set; }

        /// <summary>
        /// 当前操作的层级类型ID
        /// </summary>
        public Guid LevelTypeIds { get; set; }
        /// <summary>
        /// 当前培训计划时间
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// 计划类型
        /// </summary>
        public int PlanType { get; set; }
        /// <summary>
        /// 表单名称
        /// </summary>
        public string TempleteName { get; set; }

        /// <summary>
        /// Kept only so it can be passed to TrainingStudent.InitPlanTrainStudent after a successful
        /// save.
        /// </summary>
        private Guid TokenId { get; set; }

        /// <summary>
        /// Rows mapped from the sheet by CheckData; SavaData builds one Plan and one PlanDetail
        /// from each entry.
        /// </summary>
        private List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> getPlanDetail = new List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>();

        /// <summary>
        /// Filled in step with listPlan inside SavaData, one entry per sheet row, and passed
        /// together with it to ImportMuliDataTran.
        /// </summary>
        private List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail> listPlanDetail = new List<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>();
        private List<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan> listPlan = new List<TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan>();
        private TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId PlanId = new TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId();
        /// <summary>
        /// customerToken and tokenId are kept only here; the base constructor receives the other
        /// values.
        /// </summary>
        public ImportData(string target, string username, string companyId, string peopleRange, string customerToken, Guid tokenId, string modelCodes
            , Guid levelTypeIds, int year, int planType, string templeteName)
            : base(target, username, companyId, peopleRange, modelCodes, levelTypeIds, year, planType, templeteName)
        {
            this.CurUsername = username;
            this.CompanyID = companyId;
            this.CustomerToken = customerToken;
            this.TokenId = tokenId;
            this.ModelCodes = modelCodes;
            this.LevelTypeIds = levelTypeIds;
            this.Year = year;
            this.PlanType = planType;
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <returns></returns>
        protected override bool GetData()
        {
            // A null sheet result makes GetData report failure.
            DataInExcel = Helper.GetSheetData(true);


            return DataInExcel != null;
        }
        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        protected override bool CheckData()
        {
            // Mapping can record errors in Errors; if any exist, the per-row rules below are not
            // run.
            getPlanDetail = this.GetData<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail>();

            if (Errors.Count() > 0)
                return false;
            // 1-based position of the current row in getPlanDetail, used to tell ShowError which
            // row failed.
            int i = 1;
            foreach (var item in getPlanDetail)
            {
                // Rows with PlanType 1 must carry an out-of-plan reason. Checking stops at the
                // first failing row, so only that one error is reported.
                if (item.PlanType == 1)
                {
                    if (string.IsNullOrWhiteSpace(item.PlanOutReason))
                    {
                        ShowError(i, "计划外原因不可为空");
                        return false;
                    }
                }
                // The remaining rules apply only to this one customer token.
                if (this.CustomerToken == "nettrmp.app.customer.braratia")
                {
                    // Remark holds '|'-separated options: "A|B" splits into 2 parts and passes,
                    // while "A|B|C" splits into 3 and is rejected.
                    if (item.Remark.Split('|').Length > 2)
                    {
                        ShowError(i, "专业类型，不可超过两个选项！");
                        return false;
                    }
                    // When the current level type equals this fixed id, rows whose FormType is
                    // either of the two listed values are rejected.
                    var mm = new Guid("a9f31acb-ec88-47c1-8568-3b4b4a07e6e9");
                    if (LevelTypeIds == mm)
                    {
                        if (item.FormType == "远程培训" || item.FormType == "其它")
                        {
                            ShowError(i, "部门级培训类型只能为内训,装置外出培训");
                            return false;
                        }
                    }
                }
                // Incremented only after a row passes every rule, so it stays in step with the row
                // being checked.
                i++;
            }


            return true;
        }
        /// <summary>
        /// 保存
        /// </summary>
        protected override bool SavaData()
        {
            // Looks for a not-deleted (DelSign 0) year-level record for this level type, year and
            // module code, and takes the first match or null.
            var PlanId = TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanId.Search<TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId>(CustomerToken, LevelPlanId: LevelTypeIds, YearInfo: Year, MoudleCode: ModelCodes, DelSign: 0)?.FirstOrDefault();
            // Name and id of this level type are copied onto every record the import creates.
            var levelTypeModel = TortaVia.NetTrmp.TrainPlan.BLL.Summary.LevelType.GetModelByCache(CustomerToken, LevelTypeIds);


            // Only the first row's order number comes from storage; each later row adds 1. If
            // GetOrderNum returns 5, three rows get 5, 6 and 7.
            int orderNumber = this.GetOrderNumber(0);

            // Creates the year-level record when none was found. If that add fails, the exception
            // leaves SavaData before any row is saved.
            Guid planId = this.GetPlanId(PlanId, levelTypeModel);
            foreach (var item in getPlanDetail)
            {
                // Each row gets its own new Plan, sharing the year id but carrying the row's
                // BusinessType.
                var planModel = CreateNewPlanModel(planId, levelTypeModel, item.BusinessType);
                listPlan.Add(planModel);
                // The detail is linked to its own row's plan, not to the shared year id.
                TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail planDetailModel = CreatePlanDetailModel(planModel.PlanId, orderNumber, item, levelTypeModel);


                listPlanDetail.Add(planDetailModel);
                orderNumber++;
            }

            // Students are initialised and true returned only when this combined save reports
            // success.
            if (TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.ImportMuliDataTran(CustomerToken, listPlan, null, listPlanDetail))
            {
                if (NetTrmpEnvironment.Setting.Platform[CustomerToken].CustomConfigurationSetting.BasicSettingsSetting.PlanIsStudent)
                {
                    listPlanDetail.ForEach(a => TrainingStudent.InitPlanTrainStudent(CustomerToken, TokenId, a));
                }

                return true;
            }
            else
            {
                // -2 stands in place of a row number because this error belongs to no single row.
                ShowError(-2, "数据保存失败！");
                return false;
            }


        }
        #region 数据处理
        /// <summary>
        /// 序号
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetOrderNumber(int index)
        {
            // With index 0 the starting number is read for the current year. Any other index
            // returns index + 1, e.g. 3 gives 4.
            if (index == 0)
            {
                return TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanDetail.GetOrderNum(CustomerToken, null, this.Year);
            }
            else
            {
                return index + 1;
            }
        }
        /// <summary>
        /// Returns the existing record's PlanYearId. Otherwise it adds a new not-deleted year-level
        /// record with a fresh id and the import's module, year, company, user and level type, then
        /// returns that id.
        /// </summary>
        private Guid GetPlanId(TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId planIdModel, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType levelTypeModel)
        {
            TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId PlanIdinfo = new TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanId();
            if (planIdModel == null)
            {
                PlanIdinfo.PlanYearId = Guid.NewGuid();
                PlanIdinfo.MoudleCode = this.ModelCodes;
                PlanIdinfo.YearInfo = this.Year;
                PlanIdinfo.CompanyID = this.CompanyID;
                PlanIdinfo.Creator = this.CurUsername;
                PlanIdinfo.AddTime = System.DateTime.Now;
                PlanIdinfo.DelSign = 0;
                PlanIdinfo.LevelPlan = levelTypeModel.LevelTypeName;
                PlanIdinfo.LevelPlanId = levelTypeModel.LevelTypeId;

                if (TortaVia.NetTrmp.TrainPlan.BLL.Plan.PlanId.Add(CustomerToken, PlanIdinfo))
                {
                    return PlanIdinfo.PlanYearId;
                }
                else
                {
                    // A failed add aborts the import with an exception instead of returning an id.
                    throw new Exception();
                }
            }
            else
            {
                return planIdModel.PlanYearId;

            }
        }
        /// <summary>
        /// New plans start with AuditState 0, SumPublishState 0 and an empty LevelFlowId.
        /// Plan.OnAuditCompleted later sets LevelFlowId from the module's summary node.
        /// </summary>
        private TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan CreateNewPlanModel(Guid planYearId, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType levelTypeModel, string BusinessType)
        {
            TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan planModel = new TortaVia.NetTrmp.TrainPlan.Model.Plan.Plan();
            planModel.PlanId = Guid.NewGuid();
            planModel.LevelFlowId = Guid.Empty;
            planModel.LevelPlanId = levelTypeModel.LevelTypeId;
            planModel.LevelPlan = levelTypeModel.LevelTypeName;
            planModel.MoudleCode = this.ModelCodes;
            planModel.YearInfo = this.Year;
            planModel.CompanyID = this.CompanyID;
            planModel.AuditState = 0;
            planModel.SumPublishState = 0;
            planModel.Creator = this.CurUsername;
            planModel.AddTime = System.DateTime.Now;
            planModel.DelSign = 0;
            planModel.PlanYearId = planYearId;
            planModel.BusinessType = BusinessType;
            planModel.PlanType = this.PlanType;
            return planModel;
        }
        /// <summary>
        /// Copies the user-entered fields from the sheet row and takes fresh ids, year, level,
        /// creator and time from the import context.
        /// </summary>
        private TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail CreatePlanDetailModel(Guid planId, int orderNum, TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail item, TortaVia.NetTrmp.TrainPlan.Model.Summary.LevelType levelTypeModel)
        {
            TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail planDetailModel = new TortaVia.NetTrmp.TrainPlan.Model.Plan.PlanDetail();
            planDetailModel.PlanDetailId = Guid.NewGuid();
            planDetailModel.PlanDetailOriginId = Guid.NewGuid();
            planDetailModel.PlanId = planId;
            planDetailModel.YearInfo = this.Year;
            planDetailModel.LevelPlanId = levelTypeModel.LevelTypeId;
            planDetailModel.LevelPlan = levelTypeModel.LevelTypeName;
            planDetailModel.SurveyId = Guid.Empty;
            // ModelCodes must be an integer string; Convert.ToInt32 throws FormatException
            // otherwise. The number is cast to MoudleId and mapped to a company code.
            planDetailModel.CompanyType = Utility.FormatMoudleType_ToCompanyCode((TortaVia.NetTrmp.TrainPlan.Model.Enums.MoudleId)Convert.ToInt32(this.ModelCodes));
            planDetailModel.OrderNum = orderNum;
            // Left empty here; Plan.OnAuditCompleted assigns a class code later, for PlanType 1
            // details only.
            planDetailModel.ClassCode = string.Empty;
            planDetailModel.ClassName = item.ClassName;
            planDetailModel.SrcId = Guid.Empty;
            planDetailModel.Content = item.Content;
            planDetailModel.Place = item.Place;
            planDetailModel.Trainee = item.Trainee;
            planDetailModel.CountTrainee = item.CountTrainee;
            planDetailModel.CountTerm = item.CountTerm;
            planDetailModel.CountClassHour = item.CountClassHour;
            // When the row gives no reporting unit, the host unit is used instead. When it gives
            // no charger, the importing user is used.
            planDetailModel.ReportingUnitId = item.ReportingUnitId ?? item.HostUnitId;
            planDetailModel.HostUnitId = item.HostUnitId;
            planDetailModel.ChargerId = item.ChargerId ?? this.CurUsername;
            planDetailModel.Remark = item.Remark;
            planDetailModel.Creator = this.CurUsername;
            planDetailModel.AddTime = System.DateTime.Now;
            planDetailModel.DelSign = 0;
            // Comes from the import's PlanType, whereas CheckData tested the row's own PlanType.
            planDetailModel.PlanType = this.PlanType;
            planDetailModel.PlanTime = item.PlanTime;
            planDetailModel.BusinessType = item.BusinessType;
            planDetailModel.TrainType = item.TrainType;
            planDetailModel.CourseName = item.CourseName;
            planDetailModel.BroadcastState = item.BroadcastState;
            planDetailModel.CoursewareType = item.CoursewareType;
            planDetailModel.UndertakeId = item.UndertakeId;
            planDetailModel.Objective = item.Objective;
            planDetailModel.FormType = item.FormType;
            ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)planDetailModel).ViewFormId = ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)item).ViewFormId;
            ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)planDetailModel).EditFormId = ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)item).EditFormId;
            ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)planDetailModel).ExtendData = ((TortaVia.NetTrmp.CustomerForm.Model.CustomerFormBase)item).ExtendData;
            // For PlanType 1 rows, CheckData already required this value to be non-blank.
            planDetailModel.PlanOutReason = item.PlanOutReason;
            
            return planDetailModel;
        }
        #endregion
    }
}
