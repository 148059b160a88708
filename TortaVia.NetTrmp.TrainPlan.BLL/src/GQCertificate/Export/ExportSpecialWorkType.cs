/*
 * Exports special-work types with their projects to Excel, one row per project. PrepareData
 * searches special-work entries by Name and Year and resolves each entry's creator to a display
 * name. It then loads the projects under each entry. WriteData replaces the base writer: tables
 * over 65000 rows are split across numbered sheets. Smaller tables go to one sheet, get fixed
 * column widths and have the name cell merged down each run of equal names.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    /// <summary>
    /// 特种作业取证-报名项目-导出
    /// </summary>
    public class ExportSpecialWorkType : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户token
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 年份（根据开始培训的时间筛选）
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// 特种作业名称
        /// </summary>
        public string Name { get; set; }
        public TortaVia.NetTrmp.Common.Model.PageInfo PageInfo { get; set; }
        /// <summary>
        /// Returns true in all cases. An entry with no projects contributes no rows at all.
        /// </summary>
        protected override bool PrepareData()
        {
            TableValue = new DataTable();
            TableValue.Columns.Add("特种作业名称");
            TableValue.Columns.Add("项目名称");
            TableValue.Columns.Add("类型");
            TableValue.Columns.Add("备注");
            TableValue.Columns.Add("添加人");
            TableValue.Columns.Add("添加时间");

            string customerToken = this.CustomerToken;
            // Filters by name (a blank name filters nothing) and by start-of-training year; the 0
            // argument is passed as given.
            List<Model.GQCertificate.CerticateSpecialWork> list = CerticateSpecialWork.Search<Model.GQCertificate.CerticateSpecialWork>(customerToken, null, string.IsNullOrWhiteSpace(Name) ? null : Name, null, Year, 0, null, null, null, null, PageInfo);

            List<Model.GQCertificate.CerficateSpecialWorkType> projectList;

            if (list != null)
            {
                foreach (var info in list)
                {
                    // Creator is overwritten with the person's name, or with null if the lookup
                    // finds nobody. The same value repeats on every project row of the entry.
                    info.Creator = TortaVia.NetTrmp.Common.BLL.People.GetModel(info.Creator)?.Name;
                    Guid? specialWorkTypeId = info.ID;

                    // Runs one project search per special-work entry, keyed by the entry's ID.
                    projectList = CerficateSpecialWorkType.Search<Model.GQCertificate.CerficateSpecialWorkType>(customerToken, null, specialWorkTypeId, null, null, null, null, null);

                    projectList?.ForEach(pro =>
                    {
                        DataRow row = TableValue.NewRow();
                        row.SetField("特种作业名称", info.Name);
                        row.SetField("项目名称", pro.Name);
                        row.SetField("类型", pro.Category);
                        row.SetField("备注", pro.Remark);
                        row.SetField("添加人", info.Creator);
                        row.SetField("添加时间", info.CreateTime);
                        TableValue.Rows.Add(row);
                    });
                }
            }

            return true;
        }

        /// <summary>
        /// 将数据写入到文本
        /// </summary>
        /// <returns></returns>
        protected override bool WriteData()
        {
            // Above 65000 rows the data is written in chunks, one per sheet. For example, 130001
            // rows give three sheets of 65000, 65000 and 1 rows.
            if (this.TableValue.Rows.Count > 65000)
            {
                var allData = TableValue.AsEnumerable();
                for (int i = 0; ((i * 65000) < base.TableValue.Rows.Count); i++)
                {
                    var data = allData.Skip(i * 65000).Take(65000).CopyToDataTable();
                    if (i > 0)
                    {
                        // The first chunk goes to the current sheet; each later chunk first
                        // creates a new one.
                        base.Helper.CreatSheet(null);
                    }
                    base.Helper.WriteData(data, "A1", true, base.RawData);
                    // Split sheets are named Sheet1, Sheet2 and so on, or the trimmed table name
                    // plus a space and the chunk number.
                    if (string.IsNullOrWhiteSpace(base.TableValue.TableName))
                    {
                        base.Helper.ChangeSheetName("Sheet" + (i + 1).ToString());
                    }
                    else
                    {
                        base.Helper.ChangeSheetName(base.TableValue.TableName.Trim() + " " + (i + 1).ToString());
                    }
                }
                return true;
            }
            else
            {
                base.Helper.WriteData(base.TableValue, "A1", true, base.RawData);
                if (!string.IsNullOrWhiteSpace(base.TableValue.TableName))
                {
                    base.Helper.ChangeSheetName(base.TableValue.TableName.Trim());
                }

                // Column widths and cell merging are applied only on this single-sheet path, never
                // to split exports.
                base.Helper.SetColWidth("A",6400);
                base.Helper.SetColWidth("B", 6400);
                base.Helper.SetColWidth("D",12800);
                base.Helper.SetColWidth("E", 6400);
                base.Helper.SetColWidth("F", 6400);
                if (base.TableValue.Rows.Count == 0)
                {
                    return true;
                }
                // start and end are 1-based positions of data rows. end advances on every row, and
                // start marks the first row of the current run of equal names.
                string name = base.TableValue.Rows[0]["特种作业名称"].ToString();
                int start = 1;
                int end = 0;
                for (int i = 0; i < base.TableValue.Rows.Count; i++)
                {
                    string rowName = base.TableValue.Rows[i]["特种作业名称"].ToString();
                    // Each row is compared only with the one before it. Equal names separated by
                    // another name form separate runs, while adjacent entries that share a name
                    // merge into one.
                    if (rowName == name)
                    {
                        end++;
                    }
                    else
                    {    //当前行与上一行不一致，说明从当前行开始进入新的分组
                        if (end - start > 0)
                        {  //需要合并上一组的                        
                            // Merges the first column from position start to end. With names A, A,
                            // B, the change at the third row merges positions 1 to 2, then start
                            // and end both become 3.
                            base.Helper.MergeCells(start, end, 0, 0);
                        }
                        name = base.TableValue.Rows[i]["特种作业名称"].ToString();
                        start = end + 1;  //将开始行移动到当前行 
                        end++;
                    }
                    // The last run has no later change to trigger its merge, so it is closed here.
                    // A run of one row is never merged.
                    if (i + 1 == base.TableValue.Rows.Count) //最后一行                    
                    {
                        if (end - start > 0)
                        {  //需要合并上一组的                        
                            base.Helper.MergeCells(start, end, 0, 0);
                        }
                    }
                }

                return true;
            }
        }
    }
}
