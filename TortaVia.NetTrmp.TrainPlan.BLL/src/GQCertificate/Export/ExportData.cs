/*
 * Builds a certificate export table: it queries certificates with the stored filters, narrows them
 * by issue date, special-work position and people type, and can keep only each person's top skill
 * certificate. The surviving records then fill TableValue. TableValue gets one column per
 * organisation level, as deep as the deepest company path among those records, plus columns that
 * depend on CardType. The constructor must set every filter before PrepareData runs, because
 * PrepareData reads them all.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using TortaVia.Office.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate.Export
{
    /// <summary>
    /// Export that carries its search filters as properties and builds the sheet's DataTable in
    /// PrepareData.
    /// </summary>
    public class ExportData : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// 客户token
        /// </summary>
        public string CustomerToken { get; set; }

        /// <summary>
        /// 搜索内容
        /// </summary>
        public string SearchText { get; set; }

        /// <summary>
        /// 证书类型
        /// </summary>
        public string CardType { get; set; }

        /// <summary>
        /// 申请开始时间
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// 申请结束时间
        /// </summary>
        public DateTime EndDate { get; set; }

        /// <summary>
        /// 本级公司ID
        /// </summary>
        public string CompanyID { get; set; }

        /// <summary>
        /// 是否过期
        /// </summary>
        public int IsOverdue { get; set; }
        /// <summary>
        /// 年份筛选
        /// </summary>
        public int? YearInfo { get; set; }

        /// <summary>
        /// 证书等级
        /// </summary>
        public string Level { get; set; }

        /// <summary>
        /// 线上、线下、上岗
        /// </summary>
        public int Sources { get; set; }
        /// <summary>
        /// 高技能人员筛选
        /// </summary>
        public string Highlevel { get; set; }
        /// <summary>
        /// 岗位
        /// </summary>
        public string PositionName { get; set; }
        /// <summary>
        /// 工种
        /// </summary>
        public Guid? WorkName { get; set; }
        /// <summary>
        /// 项目
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// 装置
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// 职称
        /// </summary>
        public string Obation { get; set; }
        /// <summary>
        /// 特殊作业岗位
        /// </summary>
        public string SPosition { get; set; }
        /// <summary>
        /// 特殊作业人员类型
        /// </summary>
        public string SPeopleType { get; set; }

        /// <summary>
        /// 特殊人员取证开始时间
        /// </summary>
        public DateTime SgetStartDate { get; set; }
        /// <summary>
        /// 特殊人员取证结束时间
        /// </summary>
        public DateTime SgetEndDate { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="customerToken"></param>
        public ExportData(string customerToken, string searchText, string cardType, DateTime startDate, DateTime endDate, string companyID, int isOverdue,
            string levle, int sources, string highlevel, string positionName, Guid? workName, string projectName, string deviceName,string obation, string sPosition, string sPeopleType, DateTime getStartDate, DateTime getEndDate,int yearInfo)
        {
            CustomerToken = customerToken;
            SearchText = searchText;
            CardType = cardType;
            StartDate = startDate;
            EndDate = endDate;
            CompanyID = companyID;
            IsOverdue = isOverdue;
            Level = levle;
            Sources = sources;
            Highlevel = highlevel;
            PositionName = positionName;
            WorkName = workName;
            ProjectName = projectName;
            DeviceName = deviceName;
            Obation = obation;
            SPosition = sPosition;
            SPeopleType = sPeopleType;
            SgetStartDate = getStartDate;
            SgetEndDate = getEndDate;
            // yearInfo is a plain int, so YearInfo is never null here; PrepareData later turns 0
            // into null.
            YearInfo = yearInfo;
        }

        /// <summary>
        /// Fills TableValue from the filtered certificates and always returns true once it
        /// finishes.
        /// </summary>
        protected override bool PrepareData()
        {
            // Ranks skill levels from 0 to 5; the Highlevel filter compares certificates by these
            // ranks.
            Dictionary<string, int> levelDict = new Dictionary<string, int>
            {
                { "五级(初级工)", 0 },
                { "四级(中级工)", 1 },
                { "三级(高级工)", 2 },
                { "二级(技师)", 3 },
                { "一级(高级技师)", 4 },
                { "特级技师", 5 }
            };
            // A year of 0 is passed to the search as null rather than as year 0.
            if(YearInfo==0)YearInfo=null;
            //数据库的装置&岗位
            string deviceName = "", positionName = "";
            // For CardType "1" the device and position filters come straight from the properties.
            // For "2" they come from the special-work record and ProjectName. Any other type
            // searches with both empty.
            if (CardType == "1")
            {
                deviceName = DeviceName;
                positionName = PositionName;
            }
            else if (CardType == "2")
            {
                // The lookup runs only for a real, non-empty Guid; otherwise both filters stay
                // empty.
                if (WorkName.HasValue && WorkName != Guid.Empty)
                {
                    deviceName = CerticateSpecialWork.GetModel(CustomerToken, (Guid)WorkName).Name;
                    positionName = ProjectName;
                }
            }

            // The inclusive date filter drops records whose InitialDate is null, because lifted
            // comparisons with null are false.
            var list = GQCertificateInfo.GetListBySearch(CustomerToken, CompanyID, SearchText, null, StartDate, EndDate, IsOverdue, CardType, YearInfo, Level, deviceName, positionName, Obation, null, null, Sources).Where(a => a.InitialDate <= SgetEndDate && a.InitialDate >= SgetStartDate).ToList();
            if (!string.IsNullOrEmpty(SPosition))
            {
                // This is a case-sensitive substring match, and records with an empty WorkType are
                // dropped.
                list = list.Where(a => !string.IsNullOrEmpty(a.WorkType) && a.WorkType.Contains(SPosition)).ToList();
            }
            if (!string.IsNullOrEmpty(SPeopleType))
            {
                list = list.Where(a => !string.IsNullOrEmpty(a.Job) && a.Job.Contains(SPeopleType)).ToList();
            }
            // Column headers for organisation depth, from 1 to 6. A company path deeper than six
            // segments has no header here, and the lookup throws.
            var LevelDictionary = new Dictionary<int, string>
                {
                    { 1, "一级机构" },
                    { 2, "二级机构" },
                    { 3, "三级机构" },
                    { 4, "四级机构" },
                    { 5, "五级机构" },
                    { 6, "六级机构" }
                };
            //高级技能人员
            List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo> tempList = new List<TortaVia.NetTrmp.TrainPlan.Model.GQCertificate.GQCertificateInfo>();
            // The high-skill branch works on the list filtered by SPosition and SPeopleType above.
            if (Highlevel != "全部" && !string.IsNullOrEmpty(Highlevel))
            {
                 // Highlevel must be one of the levelDict keys, or this indexer throws.
                 int levelValue = levelDict[Highlevel];
                 // For each user, finds the certificate with the highest rank and keeps it only if
                 // that rank equals the chosen level. For example, a user holding 四级 (1) and 二级
                 // (3) is kept under 二级(技师) with the 二级 record only, and is dropped under 四级(中级工).
                 foreach (var groupA in list.GroupBy(a => a.UserName))
                 {
                     int i = 0;
                     int gIndex = 0;
                     int max = -1;
                     foreach (var itemA in groupA)
                     {
                         int l = 0;
                         // A level missing from levelDict leaves l at 0, so it ranks like 五级.
                         levelDict.TryGetValue(itemA.Level, out l);
                         // The strict comparison keeps the first certificate when ranks tie.
                         if (max < l)
                         {
                             max = l;
                             gIndex = i;
                         }
                         i++;
                     }
                     if (max == levelValue) {
                         tempList.Add(groupA.ToList()[gIndex]);
                     }
                 }
            }
            else
            {
                // Without a skill filter, all filtered records are exported.
                tempList = list;
            }

            // For each company, counts the ':'-separated segments of its full name; "A:B:C" gives
            // 3.
            var dict = tempList.GroupBy(p => p.CompanyID)
                .ToDictionary(g => g.Key, g =>
                {
                    // 创建一个单独的字典来存储Name和Level
                    Dictionary<string, int> nameLevelDictionary = new Dictionary<string, int>();

                    string fullName = Company.GetFullName(g.Key);
                    nameLevelDictionary.Add(fullName, fullName.Split(':').Length);

                    return nameLevelDictionary;
                });
            // 找到具有最大计数的那些名字和级别的字典项
            var maxNameLevelCount = dict.Values.OrderByDescending(innerDict => innerDict.Values.Max()).FirstOrDefault();

            #region 生成列名
            TableValue = new DataTable();
            TableValue.Columns.Add("序号");
            TableValue.Columns.Add("所属年度");
            TableValue.Columns.Add("员工账号");
            TableValue.Columns.Add("员工姓名");
            TableValue.Columns.Add("性别");
            TableValue.Columns.Add("员工类别");
            TableValue.Columns.Add("员工岗位");
            TableValue.Columns.Add("机构编码");
            TableValue.Columns.Add("所属部门");
            TableValue.Columns.Add("所属区域");
            TableValue.Columns.Add("证书类型");
            // Adds one header per depth level, up to the deepest path; with no records, no
            // organisation columns are added.
            for (int i = 1; i <= (maxNameLevelCount?.FirstOrDefault().Value ?? 0); i++)
            {
                TableValue.Columns.Add(LevelDictionary[i]);
            }
            // The CardType checks add a given column name only once. "作业种类" is added in the "1"
            // branch or the non-"1" branch, never both, because DataTable rejects duplicate names.
            if (CardType == "3")
            {
                TableValue.Columns.Add("证书等级");
            }
            if (CardType == "2")
            {
                TableValue.Columns.Add("学分(考核成绩)");
                TableValue.Columns.Add("学分性质");
            }
            if (CardType == "1")
            {
                TableValue.Columns.Add("作业种类");
                TableValue.Columns.Add("作业项目");
                TableValue.Columns.Add("应知成绩");
                TableValue.Columns.Add("应会成绩");
                TableValue.Columns.Add("HSE专业知识成绩");
                TableValue.Columns.Add("考核成绩");
            }
            if (CardType != "1")
            {
                TableValue.Columns.Add("作业种类");
                TableValue.Columns.Add("项目");

            }
            // These trailing columns appear for every CardType.
            TableValue.Columns.Add("来源");
            TableValue.Columns.Add("发证日期");
            TableValue.Columns.Add("有效日期");
            TableValue.Columns.Add("证书编号");
            TableValue.Columns.Add("发证单位");
            TableValue.Columns.Add("证书类别");
            #endregion

            int count = 0;
            // Rows go newest first by CreateTime.
            foreach (var v in tempList.OrderByDescending(a => a.CreateTime))
            {
                // The counter rises before the person check, so a record without a People entry
                // leaves a gap in the serial numbers.
                count++;
                var people = TortaVia.NetTrmp.Common.BLL.People.GetModel(v.UserName);

                if (people != null)
                {
                    DataRow dr = TableValue.NewRow();
                    dr.SetField("序号", count);
                    dr.SetField("员工账号", v.UserName);
                    dr.SetField("员工姓名", v.RealName);
                    dr.SetField("性别", people.sex);
                    dr.SetField("员工类别", !string.IsNullOrEmpty(v.Job) ? v.Job : people.Job);
                    dr.SetField("员工岗位", !string.IsNullOrEmpty(v.WorkType) ? v.WorkType : people.WorkType);
                    dr.SetField("机构编码", v.CompanyID);
                    // Writes each path segment into its depth column. These columns exist because
                    // the header depth is the maximum over all exported companies.
                    string[] parts = Company.GetFullName(v.CompanyID).Split(':');
                    for (int i = 0; i < parts.Length; i++)
                    {
                        dr.SetField(LevelDictionary[i + 1], parts[i]);
                    }

                    dr.SetField("所属部门", v.CompanyName);
                    // The region comes from the record's XML field "District".
                    dr.SetField("所属区域", v.GetValueByXmlNodeName("District"));
                    // Any Sources value other than 0 is shown as 线上.
                    dr.SetField("来源", v.Sources == 0 ? "线下" : "线上");
                    var typestring = "";
                    // Category values other than 1–3 leave the certificate-type cell empty.
                    switch (v.Category)
                    {
                        case 1:
                            typestring = "上岗取复证";
                            break;
                        case 2:
                            typestring = "特种作业证";
                            break;
                        case 3:
                            typestring = "职业技能等级认定";
                            break;

                    }
                    dr.SetField("证书类型", typestring);
                    if (CardType == "3")
                    {
                        dr.SetField("证书等级", v.Level);
                    }
                    if (CardType == "2")
                    {
                        // The row setters follow the same CardType branches as the headers, so
                        // each field written here has a matching column.
                        dr.SetField("学分(考核成绩)", v.Score);
                        dr.SetField("学分性质", v.CreditNature);
                    }
                    if (CardType == "1")
                    {
                        dr.SetField("作业种类", v.OperationType);
                        dr.SetField("作业项目", v.Project);
                        dr.SetField("应知成绩", v.RequiredAchievements);
                        dr.SetField("应会成绩", v.ExpectedResults);
                        dr.SetField("HSE专业知识成绩", v.HSEAchievements);
                        // The assessment score is read from the XML node "ResultExamScore".
                        dr.SetField("考核成绩", v.GetValueByXmlNodeName("ResultExamScore"));
                    }
                    if (CardType != "1")
                    {
                        dr.SetField("作业种类", v.OperationType);
                        dr.SetField("项目", v.Project);
                    }

                    // InitialDate has a value after the date filter above; a missing DueDate
                    // leaves its cell empty.
                    dr.SetField("发证日期", v.InitialDate.Value.ToString("yyyy-MM-dd"));
                    // A null DueDate is written as an empty string.
                    dr.SetField("有效日期", v.DueDate.HasValue ? v.DueDate.Value.ToString("yyyy-MM-dd") : "");
                    dr.SetField("证书编号", v.CertificateNo);
                    dr.SetField("发证单位", v.Authority);
                    // An ObtainType of "0" is shown as 无; any other value is written as it is.
                    dr.SetField("证书类别", v.ObtainType == "0" ? "无" : v.ObtainType);
                    dr.SetField("所属年度", v.YearInfo);


                    TableValue.Rows.Add(dr);
                }
            }

            return true;
        }
    }

}
