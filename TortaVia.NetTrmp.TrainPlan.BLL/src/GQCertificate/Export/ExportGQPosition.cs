/*
 * Exports GQPosition records to a DataTable. It fixes eight columns, runs GQPosition.Search with
 * the keyword, company, device, type and paging properties, and writes one numbered row per
 * result. Each row looks up the creator's display name. All filter properties and PageInfo must be
 * set before PrepareData runs.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    public class ExportGQPosition : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 查询关键字
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// 查询岗位
        /// </summary>
        public string Companys { get; set; }

        /// <summary>
        /// 查询装置
        /// </summary>
        public string DeviceNames { get; set; }
        /// <summary>
        /// 客户token
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// This is passed unchanged to Search as its pageInfo argument.
        /// </summary>
        public PageInfo PageInfo { get; set; }

        /// <summary>
        /// 查询类型
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// Builds the headers first, so the table has its columns even when the search returns
        /// nothing; it then returns true.
        /// </summary>
        protected override bool PrepareData()
        {
            #region 生成列名
            TableValue = new DataTable();

            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("生产单位Id");
            TableValue.Columns.Add("生产单位");
            TableValue.Columns.Add("装置名称");
            TableValue.Columns.Add("岗位名称");
            TableValue.Columns.Add("创建人账号");
            TableValue.Columns.Add("创建人姓名");
            TableValue.Columns.Add("创建时间");
            #endregion

            #region 加数据
            // Only records with DeleteSign 0 are requested; SearchText is matched against the
            // position name.
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition> GQPositionList = TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.GQPosition.Search<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQPosition>(
               CustomerToken,
               PositionName: SearchText,
               DeleteSign: 0,
               Company: Companys,
               DeviceName: DeviceNames,
               Type: this.Type,
               pageInfo: PageInfo);

            // A null result leaves a header-only table rather than failing.
            if (GQPositionList != null)
            {
                int count = 0;
                foreach (var v in GQPositionList)
                {
                    // Serial numbers start at 1 and follow the order in which Search returns the
                    // records.
                    count++;
                    DataRow dr = TableValue.NewRow();
                    dr.SetField("序号", count);
                    dr.SetField("生产单位Id", v.Company);
                    dr.SetField("生产单位", v.CompanyName);
                    dr.SetField("装置名称", v.DeviceName);
                    dr.SetField("岗位名称", v.PositionName);
                    dr.SetField("创建人账号", v.Creator);
                    // The display name is looked up once per row from the creator's account.
                    dr.SetField("创建人姓名", TortaVia.NetTrmp.Common.BLL.People.GetPeopleNameByUsername(v.Creator));
                    dr.SetField("创建时间", v.CreateTime);

                    TableValue.Rows.Add(dr);
                }
            }
            #endregion

            return true;
        }

    }
}
