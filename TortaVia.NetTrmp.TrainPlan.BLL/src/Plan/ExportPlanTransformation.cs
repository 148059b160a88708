/*
 * Fills the TableValue DataTable of the Export base with one row per TransformationInfo in
 * TransformationList, under Chinese column headers. PlanType 1 puts an extra column for the
 * unplanned reason first, and every other value leaves that column out.
 */
using System.Collections.Generic;
using System.Data;
using TortaVia.Office.Excel;
using System.Web;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Plan;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Plan
{
    /// <summary>
    /// 实体转换类
    /// </summary>
    public class ExportPlanTransformation : Export
    {
        /// <summary>
        /// 转换数据
        /// </summary>
        public List<PlanTransformation.TransformationInfo> TransformationList { get; set; }
        
        /// <summary>
        /// 计划类型，0按计划，1按余额
        /// </summary>
        public int PlanType { get; set; }
        /// <summary>
        /// Builds a new table on each call, discarding any earlier TableValue.
        /// </summary>
        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();
            // Columns appear in the order they are added, so the reason column comes first only
            // when PlanType is 1.
            if (PlanType ==1)
            {
                this.TableValue.Columns.Add("计划外原因");
            }
            this.TableValue.Columns.Add("培训项目名称");
            this.TableValue.Columns.Add("培训对象");
            this.TableValue.Columns.Add("总培训人次");
            this.TableValue.Columns.Add("培训时间");
            this.TableValue.Columns.Add("培训期数");
            this.TableValue.Columns.Add("总学时");
            this.TableValue.Columns.Add("主办单位");
            this.TableValue.Columns.Add("主办单位名称");
            this.TableValue.Columns.Add("承办单位");
            this.TableValue.Columns.Add("承办单位名称");
            this.TableValue.Columns.Add("专业类型");
            this.TableValue.Columns.Add("人员类别");
            this.TableValue.Columns.Add("培训类别");
            this.TableValue.Columns.Add("重点项目");
            this.TableValue.Columns.Add("培训内容");
            this.TableValue.Columns.Add("备注");
            // TransformationList must be set before this runs; an empty list yields a table with
            // headers only.
            foreach (var s in TransformationList)
            {
                DataRow row = this.TableValue.NewRow();
                // This must match the check above, because setting a column the table lacks would
                // throw, so for PlanType 0 the reason is simply not written.
                if (PlanType ==1)
                {
                    row.SetField("计划外原因", s.UnplannedReasons);
                }
                row.SetField("培训项目名称", s.ClassName);
                row.SetField("培训对象", s.Trainee);
                row.SetField("总培训人次", s.CountTrainee);
                row.SetField("培训时间", s.PlanTime);
                row.SetField("培训期数", s.CountTerm);
                row.SetField("总学时", s.CountClassHour);
                // The host and the undertaking unit each get two columns, one for the id and one
                // for the name.
                row.SetField("主办单位", s.HostUnitId);
                row.SetField("主办单位名称", s.HostUnitName);
                row.SetField("承办单位", s.UndertakeId);
                row.SetField("承办单位名称", s.UndertakeName);
                row.SetField("专业类型", s.ProfessionalTypes);
                row.SetField("人员类别", s.BusinessType);
                row.SetField("培训类别", s.TrainingCategorys);
                row.SetField("重点项目", s.FormType);
                row.SetField("培训内容", s.Content);
                row.SetField("备注", s.Remarks);
                this.TableValue.Rows.Add(row);
            }
            // Returns true whenever the loop completes.
            return true;
        }
    }
}
