/*
 * Builds an Excel sheet of special-operation training demand for one year and unit filter. It has
 * one row per project, one count column per unit, then total, unit price, budget and remark.
 * PrepareData fills TableValue from the application, people, operation and project queries.
 * WriteData lets the base class write first, then merges cells by walking the same operation and
 * project order again, so its row counter must match the rows PrepareData added. Both methods read
 * CustomerToken, year and Company, which have to be set before the export runs.
 */
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.Requirement;
using TortaVia.Office.Excel;
using System;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Security.Policy;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Requirement.Export
{
    public class SpecialExport : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Customer key passed to every query in both methods; year and Company narrow the
        /// application and unit queries.
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 年份
        /// </summary>
        public int year { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string Company { get; set; }
        private TortaVia.Office.Excel.NPOI.Helper NpoiHelper { get; set; }
        protected override bool PrepareData()
        {
            // Only approved applications (AuditState 1) are counted here, the same ones GetCompany
            // takes its unit list from; a unit column can still show zero for a project.
            var modelSpecial = RequireSpecialApplication.Search<Model.Requirement.RequireSpecialApplication>( 
                customerToken: this.CustomerToken, Company: Company, AuditState: 1, DelSign: 0, Year: year);
            // People records are not filtered by year or unit here. They reach a unit only through
            // the approved application whose ID equals their ApplD.
            var modelSpecialPeple = RequireSpecialPeople.Search<Model.Requirement.RequireSpecialPeople>(
                customerToken: CustomerToken, DelSign: 0);
            // Unit columns come from GetCompany, ordered by unit ID, and each ID is paired with
            // its display name. The name becomes the column header, so two units sharing a name
            // would make DataTable.Columns.Add throw a DuplicateNameException.
            var orders = RequireSpecialApplication.GetCompany(CustomerToken, year, Company).AsEnumerable().Select(a => new { Company = a.Field<string>("Company"), CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(a.Field<string>("Company")) }).OrderBy(a => a.Company);
            this.TableValue = new DataTable();
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("特种作业名称");
            this.TableValue.Columns.Add("操作项目");
            this.TableValue.Columns.Add("类别");
            foreach (var item in orders)
            {
                this.TableValue.Columns.Add(item.CompanyName);
            }
            this.TableValue.Columns.Add("合计");
            this.TableValue.Columns.Add("单价");
            this.TableValue.Columns.Add("总预算");
            this.TableValue.Columns.Add("备注");
            // Operations are the year's entries in OrderNum order. Projects are not filtered by
            // year and are matched to operations by OperationID below, so an operation with no
            // projects adds no row.
            var modeloperation = RequireSpecialOperation.Search<Model.Requirement.RequireSpecialOperation>(customerToken: CustomerToken, Year: year).OrderBy(a => a.OrderNum);
            var modelProject= RequireSpecialProject.Search<Model.Requirement.RequireSpecialProject>(customerToken: CustomerToken, DelSign: 0).OrderBy(a => a.OrderNum);
            if (modeloperation != null)
            {
                var i = 0;
                foreach (var Data in modeloperation)
                {
                    // The sequence number counts every operation, so all project rows under one
                    // operation share it, and an operation without projects still uses up a
                    // number.
                    i++;
                    var j = 1;
                    int mergetopint = j;
                    var modelP = modelProject.Where(a=>a.OperationID==Data.ID);
                    foreach (var project in modelP)
                    {
                       int total = 0;
                       // Demand for a project is the set of people records with the same Category
                       // and ProjectID.
                       var modelPeople = modelSpecialPeple.Where(a=>a.Category==project.Category && a.ProjectID==project.ID);
                       var dr = this.TableValue.NewRow();
                       dr.SetField("序号", i);
                       dr.SetField("特种作业名称", Data.Name);
                       dr.SetField("操作项目", project.Name);
                       dr.SetField("类别", project.Category);
                       int nh = 0;
                       foreach (var company in orders)
                       {
                           nh = 0;
                           // For each unit, nh sums Num over the people records whose ApplD names
                           // one of this unit's approved applications. For example, records of 3
                           // and 2 people on approved applications of unit A, plus 4 on a pending
                           // one, give 5 for A.
                           var modelspecial = modelSpecial.Where(a => a.Company == company.Company.ToString());
                          
                           foreach (var model in modelPeople)
                           {
                               var sa = modelspecial.Where(a=>a.ID==model.ApplD).FirstOrDefault();
                               if (sa != null)
                               {
                                   if (sa.Company == company.Company.ToString())
                                   {
                                       nh = nh + model.Num;
                                   }
                               }
                           }
                           // total adds up every unit column, so 合计 equals the row's sum across
                           // units.
                           total += nh;
                           j++;
                           dr.SetField(company.CompanyName, nh);
                       }
                       j++;
                       dr.SetField("合计", total);
                       dr.SetField("单价", project.Price);
                       // Budget is total times unit price; for example, 5 people at 200 gives
                       // 1000.
                       dr.SetField("总预算", Convert.ToDecimal(total)* project.Price);
                       dr.SetField("备注", project.Remark);
                       this.TableValue.Rows.Add(dr);
                    }
                }
            }
            return true;
        }
        protected override bool WriteData()
        {
            // The base class is asked to write first; if it returns false, nothing is merged and
            // false is passed on.
            if (!base.WriteData())
                return false;
            // This query leaves out the AuditState filter, so its set of applications can differ from
            // PrepareData's; the counts summed below are not written anywhere.
            var modelSpecial = RequireSpecialApplication.Search<Model.Requirement.RequireSpecialApplication>(
                customerToken: CustomerToken, Year: year, Company: Company, DelSign: 0 );
            var modelSpecialPeple = RequireSpecialPeople.Search<Model.Requirement.RequireSpecialPeople>(
                customerToken: CustomerToken, DelSign: 0);

            var orders = RequireSpecialApplication.GetCompany(CustomerToken,year,Company).AsEnumerable().Select(a => new { Company = a.Field<string>("Company"), CompanyName = TortaVia.NetTrmp.Common.BLL.Company.GetCompanyNameByID(a.Field<string>("Company")) }).OrderBy(a=>a.Company);
            var modeloperation = RequireSpecialOperation.Search<Model.Requirement.RequireSpecialOperation>(customerToken: CustomerToken, Year: year).OrderBy(a=>a.OrderNum);
            var modelProject = RequireSpecialProject.Search<Model.Requirement.RequireSpecialProject>(customerToken: CustomerToken, DelSign: 0).OrderBy(a => a.OrderNum);

            if (modeloperation != null)
            {
                var i = 0;
                // iRow is the row index of the current project row. It starts at 0 and is raised
                // to 1 when the first operation with projects begins, so merge row indexes start
                // at 1.
                var iRow = 0;
                foreach (var Data in modeloperation)
                {
                    i++;
                    // Operations without projects are skipped here, just as they produce no rows
                    // in PrepareData, which keeps iRow in step with the table.
                    if (!modelProject.Any(a => a.OperationID == Data.ID))
                        continue;
                    iRow++;
                    // iStart is the first row of this operation's block, and the first run of
                    // project names also starts there.
                    var iStart = iRow;
                    int rowpoint = 0;
                    var modelP = modelProject.Where(a => a.OperationID == Data.ID);
                    int toppoint = 0;
                    int mergetopint = iStart;
                    int mergetoprow = 0;
                    foreach (var project in modelP)
                    {
                        var modelPeople = modelSpecialPeple.Where(a => a.Category == project.Category && a.ProjectID == project.ID);
                        foreach (var company in orders)
                        {
                            var nh = 0;
                            var modelspecial = modelSpecial.Where(a => a.Company == company.Company.ToString());
                            bool le = false;
                            foreach (var model in modelPeople)
                            {
                                var sa = modelspecial.Where(a => a.ID == model.ApplD).FirstOrDefault();
                                if (sa != null)
                                {
                                    if (sa.Company == company.Company.ToString())
                                    {
                                        nh = nh + model.Num;
                                        if (le == false) le = true;
                                    }
                                }
                            }
                           
                        }
                        // The first project stays on the row reached when the block started, and
                        // each later project moves iRow down one. After the loop, iRow is the
                        // block's last row.
                        if (rowpoint == 0)
                        {
                            rowpoint++;
                        }
                        else
                        {
                            iRow++;
                        }
                        // Column 2 (操作项目) is merged over runs of consecutive projects with the
                        // same name. mergetopint is the first row of the current run, and toppoint
                        // counts the projects already handled in this block.
                        if (toppoint != 0)
                        {
                            var _name = modelP.ToList()[toppoint - 1].Name;
                            if (project.Name == _name)
                            {
                                // A run that reaches the block's last project is merged at once,
                                // because no later name change will close it.
                                if (modelP.Count() == toppoint + 1)
                                {
                                    mergetoprow = iRow;
                                    Helper.MergeCells(mergetopint, mergetoprow, 2, 2);
                                }
                                else
                                {
                                    mergetoprow = iRow;
                                }
                            }
                            else
                            {
                                // A new name ends the previous run at the row above, and a one-row
                                // run is left unmerged. For example, names A, A, B on rows 1–3
                                // merge rows 1–2 and start a new run at row 3.
                                mergetoprow = iRow - 1;
                                if (mergetoprow != mergetopint)
                                {
                                    Helper.MergeCells(mergetopint, mergetoprow, 2, 2);
                                }
                                mergetopint = iRow;
                            }
                            toppoint++;
                        }
                        else
                        {
                            mergetoprow = iRow;
                            toppoint++;
                        }



                    }
                    // A block of more than one row gets 序号 and 特种作业名称 (columns 0 and 1) merged
                    // over all its rows. For example, three projects on rows 1–3 merge rows 1 to 3
                    // in both columns.
                    if (iStart != iRow)
                    {
                        Helper.MergeCells(iStart, iRow, 0, 0);
                        Helper.MergeCells(iStart, iRow, 1, 1);
                    }
                    
                }
            }
            return true;
            
        }
    }
}
