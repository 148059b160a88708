/*
 * Builds an Excel export of job training requirements. PrepareData fills a five-column table by
 * joining JobPeople records to the JobApplication records of the set Company and year. WriteData
 * lets the base class write that table, then merges first-column cells across runs of records
 * sharing a ProjectType. CustomerToken, Company and year must be set before the export runs,
 * because the queries use them.
 */
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Office.Excel;
using TortaVia.Office.Excel.NPOI;
using TortaVia.Utility;
using System;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    public class JobExport : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }

        public int year { get; set; }

        public string Company { get; set; }

        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper { get; set; }

        protected override bool PrepareData()
        {
            this.TableValue = new DataTable();

            this.TableValue.Columns.Add("培训项目名称");
            this.TableValue.Columns.Add("部门");
            this.TableValue.Columns.Add("装置名称");
            this.TableValue.Columns.Add("拟培训内容");
            this.TableValue.Columns.Add("拟培训人数");
            // Applications are filtered by Company and year, with the other search criteria fixed.
            var parentList = JobApplication.Search<Model.Requirement.JobApplication>(this.CustomerToken, null, Company, null, false, null, false, null, false,
                 1, false, null, false, null, 0, false, null, true, this.year, null, null, null).OrderBy(a => a.AddDate);
            var list = JobPeople.Search<Model.Requirement.JobPeople>(this.CustomerToken).OrderBy(a => a.AppID);
            // With no matching applications, the table keeps its columns but gets no rows.
            if (parentList.Count() > 0)
            {
                foreach (var project in list)
                {
                    var ProjectType = parentList.Where(a => a.ID == project.AppID).FirstOrDefault();
                    DataRow dr = this.TableValue.NewRow();
                    // A JobPeople record whose AppID matches no loaded application gets no row, so
                    // people outside this company and year drop out.
                    if (ProjectType != null)
                    {
                        dr.SetField("培训项目名称", ProjectType.ProjectType);
                        dr.SetField("部门", ProjectType.CompanyName);
                        dr.SetField("装置名称", project.EquipName);
                        dr.SetField("拟培训内容", project.Content);
                        dr.SetField("拟培训人数", project.Num);
                        this.TableValue.Rows.Add(dr);
                    }
                }
            }
            return true;
        }

        protected override bool WriteData()
        {
            // Merging needs the rows already written, so the base write runs first and any failure
            // stops here.
            if (!base.WriteData())
            {
                return false;
            }

            // Merge spans come from a separate JobPeople query filtered by Company and sorted by
            // ProjectType, so equal types sit next to each other.
            var JobPeopleList = JobPeople.Search<Model.Requirement.JobPeople>(this.CustomerToken, Company: Company).OrderBy(a => a.ProjectType).ToArray();
            // j counts from 1, so JobPeopleList[j - 2] is the previous item and j is passed as the
            // first row of a merge.
            int j = 0;
            foreach (var Data in JobPeopleList)
            {
                j++;
                if (j == 1)
                {
                    // rowIndex is the last row of the run. For types A, A, B it gives 2 at j = 1,
                    // so MergeCells(1, 2, 0, 0) is called. At j = 3 it gives 3, which equals j, so
                    // a single-item run is not merged.
                    int rowIndex = JobPeopleList.Where(a => a.ProjectType == Data.ProjectType).Count() + j - 1;
                    if (rowIndex != j)
                    {
                        this.Helper.MergeCells(j, rowIndex, 0, 0);
                    }
                }
                else
                {
                    // A new merge is considered only where ProjectType changes from the previous
                    // item.
                    if (JobPeopleList[j - 2].ProjectType != Data.ProjectType)
                    {
                        int rowIndex = JobPeopleList.Where(a => a.ProjectType == Data.ProjectType).Count() + j - 1;
                        if (rowIndex != j)
                        {
                            this.Helper.MergeCells(j, rowIndex, 0, 0);
                        }
                    }
                }
            }
            return true;
        }
    }
}
