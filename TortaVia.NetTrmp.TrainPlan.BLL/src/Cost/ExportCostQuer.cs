/*
 * Turns a caller-supplied list of per-company cost breakdowns into a numbered export table with
 * fourteen columns, one row per list entry in list order. Nothing is computed here: every value,
 * including the total, is copied from the Query object as given.
 */
using TortaVia.NetTrmp.TrainPlan.Model.Cost;
using System.Collections.Generic;
using System.Data;
using TortaVia.Office.Excel;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Cost
{
    public class ExportCostQuer : Export
    {
        /// <summary>
        /// 费用查询
        /// </summary>
        public List<Query> ListCost { get; set; }

        /// <summary>
        /// ListCost must be set before this runs; a null list makes the foreach throw, while an
        /// empty list gives a header-only table. Always returns true.
        /// </summary>
        protected override bool PrepareData()
        {
            // The columns have no declared type, so they default to string; each SetField name
            // below has to match one of these headers exactly.
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("机构名称");
            this.TableValue.Columns.Add("费用决算(元)");
            this.TableValue.Columns.Add("课时费(元)");
            this.TableValue.Columns.Add("外出培训费用(元)");
            this.TableValue.Columns.Add("外出交通费用(元)");
            this.TableValue.Columns.Add("外出住宿费用(元)");
            this.TableValue.Columns.Add("外出评价费用[转换一页纸](元)");
            this.TableValue.Columns.Add("考务费(元)");
            this.TableValue.Columns.Add("耗材配置(元)");
            this.TableValue.Columns.Add("业务竞赛(元)");
            this.TableValue.Columns.Add("师带徒(元)");
            this.TableValue.Columns.Add("文件费用(元)");
            this.TableValue.Columns.Add("费用总计(元)");

            int num = 0;

            foreach (var cost in this.ListCost)
            {
                DataRow dr = this.TableValue.NewRow();
                // Pre-increment makes the first row number 1.
                dr.SetField<int>("序号", ++num);
                dr.SetField<string>("机构名称", cost.CompanyName);
                dr.SetField<decimal>("费用决算(元)", cost.ImpCost);
                dr.SetField<decimal>("课时费(元)", cost.TeachingFee);
                dr.SetField<decimal>("外出培训费用(元)", cost.OutTrainingFee);
                dr.SetField<decimal>("外出交通费用(元)", cost.OutTrafficFee);
                dr.SetField<decimal>("外出住宿费用(元)", cost.OutAccommodationFee);
                dr.SetField<decimal>("外出评价费用[转换一页纸](元)", cost.OutEvaluate);
                dr.SetField<decimal>("考务费(元)", cost.ExamFee);
                dr.SetField<decimal>("耗材配置(元)", cost.MaterialScienceFee);
                dr.SetField<decimal>("业务竞赛(元)", cost.Contest);
                dr.SetField<decimal>("师带徒(元)", cost.TeachersDisciples);
                dr.SetField<decimal>("文件费用(元)", cost.FileFee);
                dr.SetField<decimal>("费用总计(元)", cost.TotalCost);
                this.TableValue.Rows.Add(dr);
            }
            return true;
        }
    }
}
