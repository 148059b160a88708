/*
 * Builds the rows of two certificate spreadsheet exports by overriding PrepareData from the Excel
 * Export base class. Both classes hold the same search filters as properties and pass them to
 * Info.GetListBySearch. They turn the resulting DataTable into a list of certificate Info records
 * with DataTableToList, then fill the inherited TableValue with one row per record, in the order
 * the search returns them. ExportData writes a short set of columns from typed record properties.
 * ExportDataZh writes a wide set, most of them read from named XML nodes on each record through
 * GetValueByXmlNodeName. The filters must be set before PrepareData runs: ExportData takes most of
 * them in its constructor, while ExportDataZh takes them only through its properties.
 */
using TortaVia.NetTrmp.CustomerForm.Model;
using TortaVia.NetTrmp.TrainPlan.Model.Certificate;
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.Common.Model;


namespace TortaVia.NetTrmp.TrainPlan.BLL.Certificate
{
    /// <summary>
    /// Short certificate export with twelve columns; its constructor fixes every filter except
    /// obtainType.
    /// </summary>
    public class ExportData : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户标识，客户唯一标识
        /// </summary>
        public String CustomerToken { get; set; }

        public String SearchText { get; set; }

        /// <summary>
        /// 证书类型
        /// </summary>
        public String CardType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
        
        public String CompanyID { get; set; }

        public int IsOverdue { get; set; }

        /// <summary>
        /// The constructor does not set this, so it stays null unless the caller assigns it before
        /// PrepareData runs; it is passed as the last search argument.
        /// </summary>
        public String obtainType { get; set; }

        /// <param name="customerToken"></param>
        /// <param name="searchText"></param>
        /// <param name="cardType"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="companyID"></param>
        /// <param name="isOverdue"></param>
        public ExportData(string customerToken, string searchText, string cardType, DateTime startDate, DateTime endDate, String companyID, int isOverdue)
        {
            // Copies the seven arguments into the matching properties as given, with no checks, so
            // null or empty strings go to the search unchanged.
            this.CustomerToken = customerToken;
            this.SearchText = searchText;
            this.CardType = cardType;
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.CompanyID = companyID;
            this.IsOverdue = isOverdue;
        }
        /// <summary>
        /// 重写导出数据，对数据的处理
        /// </summary>
        /// <returns></returns>
        protected override Boolean PrepareData()
        {
            // The fourth search argument is always null here; every other argument comes from this
            // instance's properties. If the search yields no records, the loop below adds no rows
            // and the table holds only its header columns.
            List<Model.Certificate.Info> list = Model.Certificate.Info.DataTableToList<Model.Certificate.Info>(Info.GetListBySearch(this.CustomerToken, this.CompanyID, this.SearchText,  null, StartDate, EndDate, IsOverdue, CardType, this.obtainType));

            // A new table replaces any earlier TableValue on each call, so running PrepareData
            // twice does not duplicate rows.
            this.TableValue = new DataTable();
            // Columns.Add with only a name creates String columns, so the numbers, dates and
            // scores set below are converted to text by the DataColumn. The order of these Add
            // calls is the column order of the table.
            this.TableValue.Columns.Add("序号");
            this.TableValue.Columns.Add("员工编号");
            this.TableValue.Columns.Add("姓名");
            this.TableValue.Columns.Add("所属单位");
            this.TableValue.Columns.Add("取证类别");
            this.TableValue.Columns.Add("证书名称");
            this.TableValue.Columns.Add("证书编号");
            this.TableValue.Columns.Add("证书等级");
            this.TableValue.Columns.Add("取证时间");
            this.TableValue.Columns.Add("到期时间");
            this.TableValue.Columns.Add("发证机关");
            this.TableValue.Columns.Add("考核成绩");

            // n is a 1-based running row number: with three records the 序号 column gets 1, 2, 3,
            // following the search order rather than any stored value.
            Int32 n = 0;

            foreach (var info in list)
            {
                n += 1;

                DataRow dataRow = this.TableValue.NewRow();

                // Each SetField name must match a header added above exactly; a name with no
                // matching column makes the DataRow throw ArgumentException.
                dataRow.SetField<Int32>("序号", n);
                dataRow.SetField<String>("员工编号", info.UserName);
                dataRow.SetField<String>("姓名", info.RealName);
                dataRow.SetField<String>("所属单位", info.CompanyName);
                dataRow.SetField<String>("取证类别", info.ObtainType);
                dataRow.SetField<String>("证书名称", info.CertificeteName);
                dataRow.SetField<String>("证书编号", info.CertificateNo);
                dataRow.SetField<String>("证书等级", info.Level);
                // SetField writes a null nullable value as DBNull, so a record with no date or
                // score leaves that field as DBNull rather than failing.
                dataRow.SetField<DateTime?>("取证时间", info.InitialDate);
                dataRow.SetField<DateTime?>("到期时间", info.DueDate);
                dataRow.SetField<String>("发证机关", info.Authority);
                dataRow.SetField<Double?>("考核成绩", info.Score);
                // NewRow only builds a detached row with the table's schema; Rows.Add is what puts
                // it into TableValue.
                this.TableValue.Rows.Add(dataRow);
            }
            // Returns true in every case that reaches here, including an empty result.
            return true;
        }
    }

    /// <summary>
    /// Wide certificate export with no constructor, so callers set its filters by property. Any
    /// filter left unset keeps its default: null strings, 0 for IsOverdue, and DateTime.MinValue
    /// for both dates.
    /// </summary>
    public class ExportDataZh : TortaVia.Office.Excel.Export
    {
        /// <value>The customer token.</value>
        public String CustomerToken { get; set; }

        public String SearchText { get; set; }

        /// <value>The type of the card.</value>
        public String CardType { get; set; }

        /// <value>The start date.</value>
        public DateTime StartDate { get; set; }

        /// <value>The end date.</value>
        public DateTime EndDate { get; set; }

        /// <value>The company ID.</value>
        public String CompanyID { get; set; }

        public Int32 IsOverdue { get; set; }

        public String obtainType { get; set; }


        /// <summary>
        /// 重写导出数据，对数据的处理
        /// </summary>
        /// <returns></returns>
        protected override Boolean PrepareData()
        {
            // Same search as ExportData, including the null fourth argument and obtainType as the
            // last one.
            List<Model.Certificate.Info> list = Model.Certificate.Info.DataTableToList<Model.Certificate.Info>(Info.GetListBySearch(CustomerToken, CompanyID, SearchText, null, StartDate, EndDate, IsOverdue, CardType, this.obtainType));

            // Replaces TableValue with 39 untyped String columns; the SetField names below must
            // match these headers exactly.
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("员工编号");
            TableValue.Columns.Add("姓名");
            TableValue.Columns.Add("所属单位");
            TableValue.Columns.Add("工种");
            TableValue.Columns.Add("身份证号");
            TableValue.Columns.Add("聘用日期");
            TableValue.Columns.Add("文化程度");
            TableValue.Columns.Add("岗位情况");
            TableValue.Columns.Add("照片情况");
            TableValue.Columns.Add("岗领");
            TableValue.Columns.Add("代码");
            TableValue.Columns.Add("资格项目");
            TableValue.Columns.Add("类别");
            TableValue.Columns.Add("理论成绩");
            TableValue.Columns.Add("实操成绩");
            TableValue.Columns.Add("考核日期");
            TableValue.Columns.Add("批准日期");
            TableValue.Columns.Add("原证号");
            TableValue.Columns.Add("证书类型");
            TableValue.Columns.Add("证书编号");
            TableValue.Columns.Add("证书名称");
            TableValue.Columns.Add("培训日期");
            TableValue.Columns.Add("培训内容");
            TableValue.Columns.Add("培训成绩");
            TableValue.Columns.Add("工种代号");
            TableValue.Columns.Add("取证日期");
            TableValue.Columns.Add("复审日期");
            TableValue.Columns.Add("更新日期");
            TableValue.Columns.Add("发证日期");
            TableValue.Columns.Add("原发证");
            TableValue.Columns.Add("准考证");
            TableValue.Columns.Add("评价日期");
            TableValue.Columns.Add("职业工种");
            TableValue.Columns.Add("鉴定登记");
            TableValue.Columns.Add("综合");
            TableValue.Columns.Add("报名单位");
            TableValue.Columns.Add("理论考试视频");
            TableValue.Columns.Add("备注");
 

            // Same 1-based numbering as ExportData: the first record gets 1.
            Int32 n = 0;

            foreach (var info in list)
            {
                n += 1;

                System.Data.DataRow dataRow = TableValue.NewRow();

                dataRow.SetField<Int32>("序号", n);
                dataRow.SetField<String>("员工编号", info.UserName);
                dataRow.SetField<String>("姓名", info.RealName);
                dataRow.SetField<String>("所属单位", info.CompanyName);
                // Most cells take a string from GetValueByXmlNodeName using a node name that
                // differs from the header. Only 员工编号, 姓名, 所属单位, 证书编号, 证书名称, 培训成绩, 复审日期, 鉴定登记 and
                // 备注 read typed properties of the record.
                dataRow.SetField<String>("工种", info.GetValueByXmlNodeName("Work"));
                dataRow.SetField<String>("身份证号", info.GetValueByXmlNodeName("IDCard"));
                dataRow.SetField<String>("聘用日期", info.GetValueByXmlNodeName("EmployDate"));
                dataRow.SetField<String>("文化程度", info.GetValueByXmlNodeName("Education"));
                dataRow.SetField<String>("岗位情况", info.GetValueByXmlNodeName("Position"));
                dataRow.SetField<String>("照片情况", info.GetValueByXmlNodeName("ImgState"));
                dataRow.SetField<String>("岗领", info.GetValueByXmlNodeName("PostAge"));
                dataRow.SetField<String>("代码", info.GetValueByXmlNodeName("Code"));
                dataRow.SetField<String>("资格项目", info.GetValueByXmlNodeName("items"));
                dataRow.SetField<String>("类别", info.GetValueByXmlNodeName("CategoryName"));
                dataRow.SetField<String>("理论成绩", info.GetValueByXmlNodeName("LScore"));
                dataRow.SetField<String>("实操成绩", info.GetValueByXmlNodeName("SScore"));
                dataRow.SetField<String>("考核日期", info.GetValueByXmlNodeName("AssessDate"));
                dataRow.SetField<String>("批准日期", info.GetValueByXmlNodeName("ApprovalDate"));
                dataRow.SetField<String>("原证号", info.GetValueByXmlNodeName("CertificateID"));
                dataRow.SetField<String>("证书类型", info.GetValueByXmlNodeName("ObtainType"));
                dataRow.SetField<String>("证书编号", info.CertificateNo);
                dataRow.SetField<String>("证书名称", info.CertificeteName);
                dataRow.SetField<String>("培训日期", info.GetValueByXmlNodeName("TrainingDate"));
                dataRow.SetField<String>("培训内容", info.GetValueByXmlNodeName("Content"));
                // Score is the same property that ExportData writes as 考核成绩.
                dataRow.SetField<Double?>("培训成绩", info.Score);
                dataRow.SetField<String>("工种代号", info.GetValueByXmlNodeName("WorkCode"));
                dataRow.SetField<String>("取证日期", info.GetValueByXmlNodeName("ObtainDate"));
                // 复审日期 is filled from DueDate, which ExportData writes as 到期时间. 发证日期 below reads
                // the InitialDate XML node, not the InitialDate property.
                dataRow.SetField<DateTime?>("复审日期", info.DueDate);
                dataRow.SetField<String>("更新日期", info.GetValueByXmlNodeName("UpdateDate"));
                dataRow.SetField<String>("发证日期", info.GetValueByXmlNodeName("InitialDate"));
                dataRow.SetField<String>("原发证", info.GetValueByXmlNodeName("Original"));
                dataRow.SetField<String>("准考证", info.GetValueByXmlNodeName("ZhunCertificate"));
                dataRow.SetField<String>("评价日期", info.GetValueByXmlNodeName("EvaluateDate"));
                dataRow.SetField<String>("职业工种", info.GetValueByXmlNodeName("Occupation"));
                // Level is the same property that ExportData writes as 证书等级.
                dataRow.SetField<String>("鉴定登记", info.Level);
                dataRow.SetField<String>("综合", info.GetValueByXmlNodeName("Comprehensive"));
                dataRow.SetField<String>("报名单位", info.GetValueByXmlNodeName("Applicant.name"));
                dataRow.SetField<String>("理论考试视频", info.GetValueByXmlNodeName("TheoryTest"));
                dataRow.SetField<String>("备注", info.Remark);

                // The row only becomes part of the table here; NewRow alone does not add it.
                this.TableValue.Rows.Add(dataRow);
            }
            // Returns true whether or not any rows were added.
            return true;
        }
    }
}
