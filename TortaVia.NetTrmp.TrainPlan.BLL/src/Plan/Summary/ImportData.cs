/*
 * Imports training plans from a spreadsheet: GetData loads the sheet rows into DataInExcel,
 * CheckData parses them into PlanDetail objects kept in getPlanDetail, and SavaData turns each
 * parsed row into a new Plan and PlanDetail. Plan-year records (PlanId) are shared per level type,
 * module code and year. Each is either found in the database or created once during the import and
 * reused by later rows. All collected records are written in one ImportMuliDataTran call, after
 * which trainees may be seeded for each saved detail. SavaData reads getPlanDetail, so CheckData
 * must run before it.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Enums;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;
using TortaVia.NetTrmp.TrainPlan.Model.Summary;
using TortaVia.Utility.Process;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan.Summary
{
    /// <summary>
    /// 培训计划导入（原表--倡议书、集中研讨、执行需求计划）
    /// </summary>
    public class ImportData : FormImportBase
    {
        public string CurUsername { get; set; }

        public string CompanyID { get; set; }

        public string CustomerToken { get; set; }

        public string ModelCodes { get; set; }

        public Guid LevelTypeIds { get; set; }

        public int Year { get; set; }

        public int PlanType { get; set; }

        public string TempleteName { get; set; }

        public Guid TokenId { get; set; }

        #region 表中每行对应的实体集合

        /// <summary>
        /// 解析excel文件中的数据
        /// </summary>
        private List<Model.Plan.PlanDetail> getPlanDetail = new List<Model.Plan.PlanDetail>();

        private List<Model.Plan.PlanDetail> listPlanDetail = new List<Model.Plan.PlanDetail>();

        private List<Model.Plan.Plan> listPlan = new List<Model.Plan.Plan>();

        private List<Model.Plan.PlanId> listPlanId = new List<Model.Plan.PlanId>();

        #endregion 表中每行对应的实体集合

        /// <summary>
        /// Values are stored on this instance and also passed to the base constructor; target and
        /// peopleRange go only to the base.
        /// </summary>
        public ImportData(string target, string username, string companyId, string peopleRange, string customerToken, Guid tokenId, string modelCodes, Guid levelTypeIds, int year, int planType, string templeteName)
            : base(target, username, companyId, peopleRange, modelCodes, levelTypeIds, year, planType, templeteName)
        {
            CurUsername = username;
            CompanyID = companyId;
            CustomerToken = customerToken;
            ModelCodes = modelCodes;
            LevelTypeIds = levelTypeIds;
            Year = year;
            PlanType = planType;
            TempleteName = templeteName;
            TokenId = tokenId;
        }

        /// <summary>
        /// Returns false when Helper.GetSheetData yields null, so there are no rows for the later
        /// steps to check or save.
        /// </summary>
        protected override bool GetData()
        {
            DataInExcel = Helper.GetSheetData(true);
            if (DataInExcel == null)
            {
                return false;
            }

            return true;
        }

        //校验数据
        protected override bool CheckData()
        {
            // The outcome depends only on whether Errors has any entry after parsing;
            // getPlanDetail is the list SavaData later walks.
            getPlanDetail = GetData<Model.Plan.PlanDetail>();

            if (Errors.Count() > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 保存到数据库
        /// </summary>
        /// <returns></returns>
        protected override bool SavaData()
        {
            //针对计划年中的序号进行记录
            int x = 0; int i = 0;
            // x records whether the starting order number has been fetched: the first row takes
            // the GetOrderNum value as is and each later row adds one, so a returned 5 gives three
            // rows 5, 6 and 7.
            foreach (var j in getPlanDetail)
            {
                if (x == 0)
                {
                    //查询序号最大值
                    var orderNum = PlanDetail.GetOrderNum(CustomerToken, null, Year);
                    i = orderNum;
                    x = 1;
                }
                else
                {
                    ++i;
                }

                // Both lookups use only import-wide values, so every row gets the same level and
                // repeats the same plan-year search.
                LevelType level = BLL.Summary.LevelType.GetModelByCache(CustomerToken, LevelTypeIds);
                var lv = PlanId.Search<Model.Plan.PlanId>(CustomerToken, null, ModelCodes, Year, null, null, null, null, null, 0, null, LevelTypeIds,null,null,null)?.FirstOrDefault();
                // Searching the pending listPlanId as well as the database lets a row reuse a
                // plan-year record built for an earlier row, matched on LevelPlanId, module code
                // and year.
                var findlv = listPlanId.Where(a => a.LevelPlanId == LevelTypeIds && a.MoudleCode == ModelCodes && a.YearInfo == Year)?.FirstOrDefault();
                var lvobj = new Model.Plan.PlanId();
                //计划序号
                if (lv == null && findlv == null)
                {
                    lvobj.PlanYearId = Guid.NewGuid();
                    lvobj.MoudleCode = ModelCodes;
                    lvobj.YearInfo = Year;
                    lvobj.CompanyID = ((CustomerFormBase)j).GetValueByXmlNodeName("CompanyID");
                    lvobj.Creator = CurUsername;
                    lvobj.AddTime = System.DateTime.Now;
                    lvobj.DelSign = 0;
                    lvobj.LevelPlan = level.LevelTypeName;
                    lvobj.LevelPlanId = level.LevelTypeId;
                    listPlanId.Add(lvobj);
                }

                var plan = new Model.Plan.Plan();
                plan.PlanId = Guid.NewGuid();
                plan.LevelFlowId = Guid.Empty;
                plan.LevelPlanId = level.LevelTypeId;
                plan.LevelPlan = level.LevelTypeName;
                plan.MoudleCode = ModelCodes;
                plan.YearInfo = Year;
                plan.CompanyID = ((CustomerFormBase)j).GetValueByXmlNodeName("CompanyID");
                plan.AuditState = 1;
                plan.SumPublishState = 0;
                plan.Creator = CurUsername;
                plan.AddTime = DateTime.Now;
                plan.DelSign = 0;

                // A database record takes precedence, then a pending one from an earlier row, then
                // the record just built. For example, with nothing in the database the first row
                // uses lvobj, and later rows can find it in listPlanId.
                plan.PlanYearId = (lv == null && findlv == null) ? lvobj.PlanYearId : ((lv == null) ? findlv.PlanYearId : lv.PlanYearId);

                plan.BusinessType = j.BusinessType;

                // A PlanType of -1 is stored as 0, here and on the detail.
                plan.PlanType = (PlanType == -1 ? 0 : PlanType);
                listPlan.Add(plan);

                var plando = new Model.Plan.PlanDetail();
                plando.PlanDetailId = Guid.NewGuid();
                plando.PlanDetailOriginId = Guid.NewGuid();
                plando.PlanId = plan.PlanId;
                plando.YearInfo = Year;
                plando.LevelPlanId = level.LevelTypeId;
                plando.LevelPlan = level.LevelTypeName;
                plando.SurveyId = Guid.Empty;
                // ModelCodes must be a numeric string, or Convert.ToInt32 throws a
                // FormatException; because the save happens only after the loop, nothing is
                // written in that case.
                plando.CompanyType = Utility.FormatMoudleType_ToCompanyCode((MoudleId)Convert.ToInt32(ModelCodes));

                plando.ClassCode = j.ClassCode;
                plando.OrderNum = i;
                plando.ClassName = j.ClassName;
                plando.SrcId = Guid.Empty;
                plando.Content = j.Content;

                plando.Place = j.Place;
                plando.Trainee = j.Trainee;
                plando.CountTrainee = j.CountTrainee;
                plando.CountTerm = j.CountTerm;
                plando.CountClassHour = j.CountClassHour;
                // ReportingUnitId is filled with the host unit id; TrainingStudent.GetPlanCompanys
                // later splits this value on '|' to pick the companies whose people become
                // trainees.
                plando.ReportingUnitId = j.HostUnitId;
                plando.HostUnitId = j.HostUnitId;
                plando.ChargerId = CurUsername;
                plando.Remark = j.Remark;

                plando.Creator = CurUsername;
                plando.AddTime = DateTime.Now;
                plando.DelSign = 0;
                plando.PlanType = (PlanType == -1 ? 0 : PlanType);
                plando.PlanTime = j.PlanTime;
                plando.BusinessType = j.BusinessType;

                plando.TrainType = j.TrainType;
                plando.CourseName = j.CourseName;
                plando.BroadcastState = j.BroadcastState;
                plando.CoursewareType = j.CoursewareType;
                plando.UndertakeId = j.UndertakeId;

                plando.Objective = j.Objective;

                plando.FormType = j.FormType;
                ((CustomerFormBase)plando).ViewFormId = ((CustomerFormBase)j).ViewFormId;
                ((CustomerFormBase)plando).EditFormId = ((CustomerFormBase)j).EditFormId;
                ((CustomerFormBase)plando).ExtendData = ((CustomerFormBase)j).ExtendData;
                plando.PlanOutReason = j.PlanOutReason;
                listPlanDetail.Add(plando);
            }

            // Plans, plan-year records and details are passed together to ImportMuliDataTran.
            // Trainee seeding runs only after that call reports success, and only while the
            // platform's PlanIsStudent setting is on; InitPlanTrainStudent checks the setting
            // again.
            if (PlanDetail.ImportMuliDataTran(CustomerToken, listPlan, listPlanId, listPlanDetail))
            {
                if (NetTrmpEnvironment.Setting.Platform[CustomerToken].CustomConfigurationSetting.BasicSettingsSetting.PlanIsStudent)
                    listPlanDetail.ForEach(a => TrainingStudent.InitPlanTrainStudent(CustomerToken, TokenId, a));
                return true;
            }
            else
            {
                // Reports code -2 and returns false when the combined save fails; no trainees are
                // seeded in that case.
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
