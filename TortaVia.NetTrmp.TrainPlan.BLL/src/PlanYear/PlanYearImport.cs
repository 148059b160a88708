/*
 * Imports the detail rows of an annual plan from a spreadsheet and merges them into that plan.
 * CheckData loads the plan and its existing undeleted details. It then puts each imported row in
 * one of two lists: the add list, with new ids and fields taken from the plan, or the update list,
 * with identity and creation fields copied from the matching existing detail. In either case it
 * may also queue an operation record. SavaData depends on those lists being filled first: it
 * writes both in one call and, only if that succeeds, stores the queued records. The three lists
 * are private and never cleared, so each instance serves a single import.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Common;
using TortaVia.NetTrmp.TrainPlan.Model.PlanYear;
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.CustomerForm.BLL;

namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanYear
{
    public class PlanYearImport : FormImportBase
    {
        /// <summary>
        /// Existing details of the plan loaded with DelSign 0; CheckData fills it and uses it as
        /// the set that imported rows are matched against.
        /// </summary>
        private List<Model.PlanYear.PlanYearDetail> old_pydetail_list;
        
        public Guid PlanyearID { get; set; }

        public string CurUsername { get; set; }

        public string CompanyID { get; set; }

        public string CustomerToken { get; set; }

        private string _from;
        /// <summary>
        /// A null, empty or whitespace value becomes "submit" when assigned. The four-argument
        /// constructor never assigns it, so there it stays null. CheckData compares it with
        /// "submit" to decide whether added rows are logged.
        /// </summary>
        public string from
        {
            get
            {
                return _from;
            }
            set
            {
                if(string.IsNullOrWhiteSpace(value))
                {
                    _from = "submit";
                }
                else
                {
                    _from = value;
                }
            }
        }
        public Guid StepId { get; set; }

        /// <summary>
        /// Rows with no match in old_pydetail_list go to the add list, and matched rows go to the
        /// update list; SavaData writes both.
        /// </summary>
        private List<Model.PlanYear.PlanYearDetail> add_pydetail_list = new List<Model.PlanYear.PlanYearDetail>();
        private List<Model.PlanYear.PlanYearDetail> update_pydetail_list = new List<Model.PlanYear.PlanYearDetail>();

        /// <summary>
        /// Queued during CheckData and stored only after the detail save succeeds.
        /// </summary>
        private List<OperationRecord> operationRecords = new List<OperationRecord>();

        #region 重写父类函数

        /// <summary>
        /// Sets none of the plan, token, from or step properties, so CheckData would run with
        /// PlanyearID as Guid.Empty and a null CustomerToken unless they are set afterwards.
        /// </summary>
        public PlanYearImport(string target, string username, string companyId, string peopleRange)
            : base(target, username, companyId, peopleRange)
        { }

        /// <summary>
        /// Assigning through the from property applies its "submit" default; OpenFilePath is reset
        /// to empty, and GetData reads the sheet through Helper.GetSheetData.
        /// </summary>
        public PlanYearImport(string target, string username, string companyId, string peopleRange, string customerToken, Guid planYearId, string from, Guid stepId)
            : base(target, username, companyId, peopleRange)
        {
            CurUsername = username;
            CompanyID = companyId;
            CustomerToken = customerToken;
            PlanyearID = planYearId;
            this.from = from;
            StepId = stepId;

            OpenFilePath = "";
        }


        protected override bool GetData()
        {
            var path = OpenFilePath;
            // Fails only when the helper returns null; an empty sheet still counts as success.
            DataInExcel = Helper.GetSheetData(true);
            return DataInExcel != null;
        }

        protected override bool CheckData()
        {
            var cloudClientToken = CustomerToken;
            var planyearId = PlanyearID;
            Model.PlanYear.PlanYear planyear = PlanYear.GetModel(cloudClientToken, planyearId);
            // A missing plan reports error code -2 and stops before any row is mapped.
            if (planyear == null)
            {
                ShowError(-2, "获取计划申请单实例失败！");
                return false;
            }

            List<Model.PlanYear.PlanYearDetail> imp_PlanYearDetail_list = GetData<Model.PlanYear.PlanYearDetail>();
            // Any error recorded while mapping rows into details aborts the check before matching.
            if (Errors.Count > 0)
            {
                return false;
            }

            //现有的计划明细
            old_pydetail_list = PlanYearDetail.Search<Model.PlanYear.PlanYearDetail>(CustomerToken, null, null, PlanyearID, DelSign: 0);

            // A row matches an existing detail when both ClassName and HostUnitId are equal
            // ignoring case; for example, imported "abc" under host "h1" matches existing
            // "ABC"/"H1" and becomes an update. Imported rows are searched only against
            // old_pydetail_list, not against each other.
            foreach (var detail in imp_PlanYearDetail_list)
            {
                //年度计划、办学单位、训练班级、训练班次不可以重复
                var old = old_pydetail_list.FirstOrDefault(p => string.Equals(p.ClassName, detail.ClassName, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(p.HostUnitId, detail.HostUnitId, StringComparison.OrdinalIgnoreCase) && p.DelSign== 0);
                if (old == null)
                {
                    // For a new detail the origin id equals its own id, and the plan id, year and
                    // plan level come from the parent plan.
                    detail.PlanYearDetailId = Guid.NewGuid();
                    detail.PlanYearDetailOriginId = detail.PlanYearDetailId;
                    detail.PlanYearId = planyear.PlanYearId;
                    detail.YearInfo = planyear.YearInfo;
                    detail.Creator = CurUsername;
                    detail.AddTime = DateTime.Now;
                    detail.DelSign = 0;
                    // int.Parse throws if the plan's MoudleCode is not an integer string; the
                    // parsed number is cast to MoudleId to pick the company code.
                    detail.CompanyType = Utility.FormatMoudleType_ToCompanyCode((Model.Enums.MoudleId)int.Parse(planyear.MoudleCode));
                    detail.LevelPlan = planyear.LevelPlan;
                    detail.LevelPlanId = planyear.LevelPlanId;

                    // An added row is logged unless it comes from "submit" by the plan's own
                    // creator; for example, from "submit" by another user, or any other from
                    // value, queues a record.
                    if(from!= "submit" || planyear.Creator != CurUsername)
                    {
                        // When no StepId was given, the step falls back to the plan's LevelFlowId
                        // and then to Guid.Empty; ProjId carries the origin id, which SavaData
                        // later uses to store the record.
                        var record = new OperationRecord()
                        {
                            Id = Guid.NewGuid(),
                            ProjType = int.Parse(PlanYear.GetModelByCache(CustomerToken, detail.PlanYearId)?.MoudleCode),//协会\院校
                            ProjId = detail.PlanYearDetailOriginId,
                            Proj2Id = detail.PlanYearDetailId,
                            StepId = StepId == Guid.Empty ? (PlanYear.GetModelByCache(CustomerToken,detail.PlanYearId)?.LevelFlowId??Guid.Empty) : StepId,
                            State = (int)PlanYearDetailState.Added,
                            Year = detail.YearInfo,
                            Msg = "添加了该计划",
                            AddTime = DateTime.Now,
                            Creator = CurUsername,
                            DelSign = 0
                        };
                        operationRecords.Add(record);
                    }
                    

                    add_pydetail_list.Add(detail);
                }
                else
                {
                    // A matched row keeps the existing id, origin id, creation fields, deletion
                    // flag, plan level and form ids, so only the imported content and the update
                    // person and time change.
                    detail.PlanYearDetailId = old.PlanYearDetailId;
                    detail.PlanYearDetailOriginId = old.PlanYearDetailOriginId;
                    detail.PlanYearId = old.PlanYearId;
                    detail.YearInfo = old.YearInfo;
                    detail.Creator = old.Creator;
                    detail.AddTime = old.AddTime;
                    detail.DelSign = old.DelSign;
                    detail.CompanyType = old.CompanyType;
                    detail.LevelPlan = old.LevelPlan;
                    detail.LevelPlanId = old.LevelPlanId;
                    detail.UpdatePerson = CurUsername;
                    detail.UpdateTime = DateTime.Now;
                    detail.ViewFormId = old.ViewFormId;
                    detail.EditFormId = old.EditFormId;

                    // Changes are logged only when the importer is not the plan's creator; from
                    // plays no part here.
                    if (planyear.Creator != CurUsername)
                    {
                        var record = new OperationRecord()
                        {
                            Id = Guid.NewGuid(),
                            ProjType = int.Parse(PlanYear.GetModelByCache(CustomerToken, detail.PlanYearId)?.MoudleCode),//协会\院校
                            ProjId = detail.PlanYearDetailOriginId,
                            Proj2Id = detail.PlanYearDetailId,
                            StepId = StepId == Guid.Empty ? (PlanYear.GetModelByCache(CustomerToken, detail.PlanYearId)?.LevelFlowId ?? Guid.Empty) : StepId,
                            State = (int)PlanYearDetailState.Changed,
                            Year = detail.YearInfo,
                            Msg = "修改了该计划",
                            AddTime = DateTime.Now,
                            Creator = CurUsername,
                            DelSign = 0
                        };
                        operationRecords.Add(record);
                    }

                    update_pydetail_list.Add(detail);
                }
            }

            // Returns true even when the sheet had no rows, which leaves both lists empty.
            return true;
        }

        protected override bool SavaData()
        {
            // Adds and updates go in one call; if it returns false, no operation record is written
            // and error -2 is shown.
            if (PlanYearDetail.ImportMuliDataTran(CustomerToken, add_pydetail_list, update_pydetail_list))
            {
                foreach (var r in operationRecords)
                {
                    // Each queued record is stored against its ProjId, the detail's origin id.
                    PlanYearDetail.UpdatePlanYearDetailPlanLife(CustomerToken, r.ProjId, r);
                }
                return true;
            }
            else
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }

        #endregion

    }

}
