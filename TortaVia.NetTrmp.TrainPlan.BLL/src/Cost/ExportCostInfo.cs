/*
 * Builds a per-company training cost summary for export, with one row for the requested company
 * and one for each of its active sub-companies. PrepareData loads audited records for the
 * customer: extra cost entries, outside-training results with their trainings, and training
 * implementations, keeping entries, trainings and implementations only where their dates touch the
 * window from BeginTrainingTime to EndTrainingTime. It then sums each source per company into a
 * CostModel and writes one numbered row per company into TableValue. CustomerToken, CompanyId and
 * both times must be set before PrepareData runs, since every query and filter reads them.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew;
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp.Common.Model;
using static TortaVia.NetTrmp.TrainPlan.BLL.Cost.ExportCostInfo;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    public class ExportCostInfo : Export
    {
        /// <summary>
        /// 客户标识
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 区域ID
        /// </summary>
        public string CompanyId { get; set; }

        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTrainingTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTrainingTime { get; set; }

        /// <summary>
        /// 获取或设置 机构查询关键字
        /// </summary>
        public string SrchText { get; set; }
        /// <summary>
        /// 排序字段
        /// </summary>
        public string SortField1s { get; set; }
        /// <summary>
        /// 排序类型
        /// </summary>
        public string SortType { get; set; }
        /// <summary>
        /// 培训人员
        /// </summary>
        public string UsernameText { get; set; }

        /// <summary>
        /// Always returns true; if the name filter leaves no companies, the table still has its
        /// headers and no rows.
        /// </summary>
        protected override bool PrepareData()
        {
            // The seven columns are added without a type, so they take the DataColumn default of
            // string, and the SetField calls below must use these exact names.
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("机构名称");
            this.TableValue.Columns.Add("集中培训费用(元)");
            this.TableValue.Columns.Add("同类装置外出培训费用(元)");
            this.TableValue.Columns.Add("通知外出培训费用(元)");
            this.TableValue.Columns.Add("额外培训费用(元)");
            this.TableValue.Columns.Add("费用总计(元)");

            // Extra cost entries count when RegistTime lies in the window, both ends included.
            var CostList = TortaVia.NetTrmp.TrainPlan.BLL.Cost.CostInfo.Search<TortaVia.NetTrmp.TrainPlan.Model.Cost.CostInfo>(this.CustomerToken, DelSign: 0, IsSearchAuditState: true, AuditState: (int)Model.Enums.AuditState.AuditStateAlready)
           .Where(a => a.RegistTime >= this.BeginTrainingTime && a.RegistTime <= this.EndTrainingTime);

            // Results are not date-filtered; they supply the ActualCost of each outside training
            // and the ids used to fetch those trainings. ToList keeps one materialised list,
            // because it is scanned again for every training of every company.
            var newTrainOutResultList = TortaVia.NetTrmp.TrainPlan.BLL.TrainOutNew.TrainOutResultNew.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainOutNew.TrainOutResultNew>(this.CustomerToken, DelSign: 0, AuditState: (int)Model.Enums.AuditState.AuditStateAlready).ToList();

            var ids = newTrainOutResultList.Select(a => a.TrainOutId);

            // A training is kept when its BeginTime or its EndTime falls inside the window, ends
            // included. With a window from day 10 to day 20, a training from day 5 to day 25
            // matches neither test and is left out, while one from day 18 to day 22 is kept.
            var TrainOutNew = BLL.TrainOutNew.TrainOutNew.GetTrainOutList(this.CustomerToken, ids).AsEnumerable()
                .Where(b => (b.Field<DateTime>("BeginTime") <= this.EndTrainingTime && b.Field<DateTime>("BeginTime") >= this.BeginTrainingTime)
                || b.Field<DateTime>("EndTime") <= this.EndTrainingTime && b.Field<DateTime>("EndTime") >= this.BeginTrainingTime);

            // Same endpoint rule as for the outside trainings, applied to typed implementation
            // models.
            List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement> TrainImplementEntityLista = BLL.TrainImplement.TrainImplement.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement>(this.CustomerToken, DeleteSign: 0, AuditState: (int)Model.Enums.AuditState.AuditStateAlready)
                 .Where(a => { return ((a.BeginTime >= this.BeginTrainingTime && a.BeginTime <= this.EndTrainingTime) || (a.EndTime >= this.BeginTrainingTime && a.EndTime <= this.EndTrainingTime)); }).ToList();

            var companyList = TortaVia.NetTrmp.Common.BLL.Company.GetActiveSubCompanys(this.CompanyId).Select(t => new { Id = t.ID, Name = t.Name }).ToList();

            var companys = new List<CompanyModel>();

            // With no active sub-companies the table has a single row for CompanyId itself;
            // otherwise the requested company is added once, at i == 0, ahead of its
            // sub-companies, so it always comes first.
            if (companyList.Count == 0)
            {
                CompanyModel companyModel = new CompanyModel();
                companyModel.Id = this.CompanyId;
                // CompanyId has to resolve to a company here, because Name is read straight from
                // the cached result.
                companyModel.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(this.CompanyId).Name;
                companys.Add(companyModel);
            }
            else
            {
                for (int i = 0; i < companyList.Count; i++)
                {
                    if (i == 0)
                    {
                        CompanyModel companyModel = new CompanyModel();
                        companyModel.Id = this.CompanyId;
                        companyModel.Name = TortaVia.NetTrmp.Common.BLL.Company.GetModelByCache(this.CompanyId).Name;
                        companys.Add(companyModel);
                    }
                    CompanyModel obj = new CompanyModel();
                    obj.Id = companyList[i].Id;
                    obj.Name = companyList[i].Name;
                    companys.Add(obj);
                }
            }

            // The keyword match is a case-sensitive substring test on the name and can remove the
            // requested company's own row as well.
            if (!string.IsNullOrWhiteSpace(SrchText))
            {
                companys = companys.Where(p => p.Name.Contains(SrchText)).ToList();
            }

            List<CostModel> companyCosts = new List<CostModel>();

            foreach (var company in companys)
            {
                var companyCost = new CostModel();
                companyCost.CompanyName = company.Name;
                companyCost.CompanyID = company.Id;

                // A record belongs to a company when its CompanyId equals the company Id or starts
                // with that Id plus a colon; for Id "A", both "A" and "A:B" match but "AB" does
                // not. A record can therefore count in more than one row, for example in both "A"
                // and "A:B" when both are listed.
                companyCost.InnerTraining = TrainImplementEntityLista.Where(a => a.CompanyId == company.Id || a.CompanyId.StartsWith(company.Id + ":")).Sum(a => a.Cost);

                // Type 0 trainings feed SameEquipment and type 1 trainings feed NoticeTrain below;
                // trainings of any other type count in neither.
                var trainOutNewA = TrainOutNew.Where(a => a.Field<Int32>("OutTrainType") == 0 && (a.Field<string>("CompanyId").StartsWith(company.Id + ":") || a.Field<string>("CompanyId") == company.Id));
                decimal trainOutNewCostA = 0;
                foreach (var model in trainOutNewA)
                {
                    // Only the first audited result for a training is counted, and a training with
                    // no such result adds nothing.
                    var result = newTrainOutResultList.Where(a => a.TrainOutId == model.Field<Guid>("TrainOutId")).FirstOrDefault();
                    if (result != null)
                    {
                        trainOutNewCostA += result.ActualCost;

                    }
                }
                companyCost.SameEquipment = trainOutNewCostA;

                var trainOutNewB = TrainOutNew.Where(a => a.Field<Int32>("OutTrainType") == 1 && (a.Field<string>("CompanyId").StartsWith(company.Id + ":") || a.Field<string>("CompanyId") == company.Id));
                decimal trainOutNewCostB = 0;
                foreach (var model in trainOutNewB)
                {
                    var result = newTrainOutResultList.Where(a => a.TrainOutId == model.Field<Guid>("TrainOutId")).FirstOrDefault();

                    if (result != null)
                    {
                        trainOutNewCostB += result.ActualCost;
                    }
                }
                companyCost.NoticeTrain = trainOutNewCostB;

                // Sum over nullable costs skips nulls and gives 0 when nothing matches, so Value
                // always has a number to return here.
                companyCost.ExtraCost = CostList.Where(a => a.Company == company.Id || a.Company.StartsWith(company.Id + ":")).Sum(a => a.Cost).Value;

                // The total is the plain sum of the four parts, e.g. 100 + 0 + 50 + 20 = 170.
                companyCost.TotalCost = companyCost.InnerTraining + companyCost.SameEquipment + companyCost.NoticeTrain + companyCost.ExtraCost;
                companyCosts.Add(companyCost);
            }

            if (companyCosts != null)
                {
                    int num = 0;
                    foreach (var model in companyCosts)
                    {
                        DataRow dr = this.TableValue.NewRow();
                        // Numbering starts at 1 and follows the company order built above.
                        dr.SetField<int>("序号", ++num);
                        dr.SetField<string>("机构名称", model.CompanyName);
                        dr.SetField<decimal>("集中培训费用(元)", model.InnerTraining);
                        dr.SetField<decimal>("同类装置外出培训费用(元)", model.SameEquipment);
                        dr.SetField<decimal>("通知外出培训费用(元)", model.NoticeTrain);
                        dr.SetField<decimal>("额外培训费用(元)", model.ExtraCost);
                        dr.SetField<decimal>("费用总计(元)", model.TotalCost);
                        this.TableValue.Rows.Add(dr);
                    }
                }
            return true;
        }

        /// <summary>
        /// Holds one company's four cost parts and their total between the summing loop and the row
        /// writing.
        /// </summary>
        public class CostModel
        {
            public string CompanyName { get; set; }
            public string CompanyID { get; set; }
            public decimal InnerTraining { get; set; }
            public decimal SameEquipment { get; set; }
            public decimal NoticeTrain { get; set; }
            public decimal ExtraCost { get; set; }
            public decimal TotalCost { get; set; }
        }
        /// <summary>
        /// Id and display name of one output row; list order fixes the row order.
        /// </summary>
        private class CompanyModel
        {
            public string Id { get; set; }

            public string Name { get; set; }
        }
    }
}
