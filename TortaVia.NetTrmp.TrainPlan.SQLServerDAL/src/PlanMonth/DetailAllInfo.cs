/*
 * Reads month training plan detail rows, and counts derived from them, from a SQL Server database
 * chosen on each call by customerToken through DBConnection.GetSqlHelper. Every method follows one
 * path: build SQL text in a StringBuilder, collect SqlParameter objects beside it, optionally pass
 * both with a PageInfo to SqlHelper_Extend.DoPageInfo, then run the resulting text through
 * ExecuteDataTable. Search and GetList build the same filters over
 * viTraMS_PlanMonth_DetailAllInfo, and Search also maps the table to typed objects through
 * DataTableToArray<T>. The class has no fields, so calls share no state and need no set order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using TortaVia.NetTrmp.TrainPlan.IDAL.PlanMonth;


namespace TortaVia.NetTrmp.TrainPlan.SQLServerDAL.PlanMonth
{ 
    /// <summary>
    /// Implements IDetailAllInfo with no constructor logic; each method obtains its helper from the
    /// token it is given, so one instance can be used for any token, one call at a time or in
    /// parallel, without carrying anything between calls.
    /// </summary>
    public class DetailAllInfo : IDetailAllInfo
    {       
        /// <summary>
        /// 检索
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="customerToken"></param>
        /// <param name="IsSearchPubID">查询 [PublishID] 是否启用。</param>
        /// <param name="PublishID">发布id(0级的stuff信息编码)</param>
        /// <param name="IsSearchAMCID">查询 [AddModifyCancelId] 是否启用。</param>
        /// <param name="AddModifyCancelId">1、2、3分别为新增修改取消，发布，修改，取消的编码( 1级的WStuffinfo_Source_Id)</param>
        /// <param name="IsSearchAMCType">查询 [AddModifyCancelType] 是否启用。</param>
        /// <param name="AddModifyCancelType">1、2、3分别为新增修改取消，发布，修改，取消的编码 (1级的WStuffinfo_Type)</param>
        /// <param name="IsSearchAMCAuditState">查询 [AMCAuditState] 是否启用。</param>
        /// <param name="AMCAuditState">（1级的WFBaseStatus_AuditState）</param>
        /// <param name="IsSearchReason">查询 [Reason] 是否启用。</param>
        /// <param name="Reason">原因</param>
        /// <param name="OldPMDID">原计划明细编码</param>
        /// <param name="PlanMonthDetailId">计划明细编码( 0级的WStuffinfo_31id)</param>
        /// <param name="PlanMonthId">月度计划编码</param>
        /// <param name="IsSearchPYDID">查询 [PlanYearDetailId] 是否启用。</param>
        /// <param name="PlanYearDetailId">年度计划明细编码</param>        
        /// <param name="LevelPlanId">层级计划</param>
        /// <param name="LevelPlan">层级计划（[WStuffinfo_LevelPlan]）： TMS_LevelPlan_FORMA=A;TMS_LevelPlan_FORMB=B;TMS_LevelPlan_FORMC=C等字 段提交</param>
        /// <param name="CompanyType">单位类型（内部代码[WStuffinfo_CompanyType]）：TMS_BASE_COMPANY_TYPE_GROUP=H. 集团公司;TMS_BASE_COMPANY_TYPE_BUREAU=G. 铁路局等字段提交</param>
        /// <param name="YearInfo"> </param>
        /// <param name="MonthInfo"> </param>
        /// <param name="AuditState">（1级的WFBaseStatus_AuditState）</param>
        /// <param name="OrderNum">顺序号</param>
        /// <param name="ClassCode"> </param>   
        /// <param name="HostUnitID">主办单位ID（多个； 分隔）</param>
        /// <param name="AssistUnitID">协办单位ID（多个； 分隔）</param>
        /// <param name="ImpleUnitID">承训单位（多个； 分隔）</param>
        /// <param name="ClassName"> </param>
        /// <param name="Content">培训内容</param>
        /// <param name="Trainee">参训人员</param>
        /// <param name="Purpose">培训目的</param>
        /// <param name="Place">培训地点</param>
        /// <param name="CountTerm">总培训期数</param>
        /// <param name="CountClassHour">计划课时</param>
        /// <param name="MinCountTrainee">计划最小数</param>
        /// <param name="MaxCountTrainee">计划最大数</param>
        /// <param name="DateBegin"> </param>
        /// <param name="DateEnd"> </param>
        /// <param name="TrainType">培训类型（单位内部代码[WorkStaffinfo_TrainType]）：1. 脱产; 2. 半脱产;3.  业余;4.  其他字段提交(202301尚未有内部代码，字段名AssessmentItemType)</param>
        /// <param name="TrainForm">培训形式（单位内部代码[WorkStaffinfo_TrainForm]）：1. 项目制;2.  办班字段提交 202301尚未有内部代码，字段名：TrainForm</param>
        /// <param name="TeachForm">授课形式（内部代码[WStuffinfo_TeachForm]）：TMS_BASE_TEACH_FACE_TO_FACE=1. 面授;TMS_BASE_TEACH_NET=2. 网络;TMS_BASE_TEACH_OTHER=3. 其他等字段提交
        ///提交范例：1;2… 202301尚未有内部代码，字段名TeachForm... 202301尚未有内部代码，字段名TeachForm...
        /// 1. 面授2. 网络3. 其他4. 混合（一个培训项目中  面授、网络、其他三种及以上）5. 神经元6. 小程序 7. 网页8. 客户端以及以后其他的形式。“上面的数值表述为文本”</param>
        /// <param name="EvaluationMode">考核方式（单位内部代码[WorkStaffinfo_EvaluationMode]）：1. 考察;2. 考试;3. 测试字段提交202301尚未有内部代码，字段名Assessment</param>
        /// <param name="Major_Type">专业类型（内部代码[WStuffinfo_Major_Type]）：TMS_BASE_MAJOR_TYPE_ZIYUAN=A. 资源开发与测绘;
	    ///TMS_BASE_MAJOR_TYPE_XINNENGYUAN=B. 新能源开发应用;
        /// 等字段提交 202301尚未有内部代码，字段名：Major_Type</param>
        /// <param name="Assessment">考核类型（手机端编码：1.总部级培训项目;2.非总部级培训项目 ）</param>
        /// <param name="PlanChargerID">计划处理人(即OpratorName)</param>
        /// <param name="PlanChargerTime">计划处理时间</param>
        /// <param name="PlanChargerPhone">联系电话</param>
        /// <param name="ImpChargerID"> </param>
        /// <param name="ImpAddDeadline">实施录入截至日期</param>
        /// <param name="ExpenseTotal">预估成本</param>
        /// <param name="Remark">备注</param>
        /// <param name="SrcID">参考形势分析明细编码（2级的PlanSituation_det_id）</param>
        /// <param name="Creator">OpratorName 根据Session获取</param>
        /// <param name="DelSign"> </param>
        /// <param name="AddTime">根据系统获取</param>
        /// <param name="IsSearchupdate_time">查询[UpdateTime] 是否启用。</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="IsSearchupdate_person">查询 [UpdatePerson] 是否启用。</param>
        /// <param name="UpdatePerson">更新人</param>
        /// <param name="ViewFormId">查看表单编码（20220907暂无数据）</param>
        /// <param name="EditFormId">修改表单编码（20220907暂无数据）</param>
        /// <param name="IsSearchExtendData">查询 [ExtendData] 是否启用。</param>
        /// <param name="ExtendData">拓展字段，json格式（base64后再提交）
        /// 提交格式  ExtendData：[ExtendData]形如
        ///  [generator:和Json匹配的CS代码规划]
        ///  {
        ///		"ExtendKey":{		
        ///		"Three_Teams"="little orange,"20220927 暂不启用
        ///	},
        /// </param>
        /// <param name="SumPublishState">计划树中计划的发布状态:1_计划层级树中未发布；2_计划层级树中已发布</param>
        /// <param name="RecitifyState">整改状态：0_未整改；1_已整改；</param>
        /// <param name="PlanLife">计划年份：1_明年计划；2_明年及后年计划；</param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public T[] Search<T>(string customerToken, bool IsSearchPubID, Guid? PublishID, bool IsSearchAMCID,
             Guid? AddModifyCancelId, bool IsSearchAMCType, string AddModifyCancelType,
             bool IsSearchAMCAuditState, int? AMCAuditState, bool IsSearchReason,
             string Reason, Guid? OldPMDID, Guid? PlanMonthDetailId, Guid? PlanMonthId,
             bool IsSearchPYDID, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan,
             string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum,
             string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID,
             string ClassName, string Content, string Trainee, string Purpose, string Place,
             int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee,
             DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm,
             string TeachForm, string EvaluationMode, string Major_Type,int? Assessment,
             string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone,
             string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal,
             string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime,
             bool IsSearchupdate_time, DateTime? UpdateTime, bool IsSearchupdate_person,
             string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData,
             string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, PageInfo pageInfo)
             
            where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new()
        {
            // Search has no early exits: each filter is one independent if block, taken in
            // parameter order, and each column name in the SQL text is a column of the view. A
            // filter's clause and its SqlParameter must be added together. A clause whose
            // parameter is missing makes execution fail with an undeclared variable error, while a
            // parameter with no matching clause is simply not referenced by the text.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            // The constant 1=1 lets every later clause start with AND, whichever filters end up
            // present. With every nullable argument null, every string blank and every IsSearch
            // flag false, the query is the bare select of the whole view, limited only by what
            // DoPageInfo does with pageInfo.
            strSql.Append("select * FROM viTraMS_PlanMonth_DetailAllInfo where 1=1 ");


            // Flagged filters have three outcomes: flag false adds nothing and ignores the value,
            // flag true with a value adds an equality, and flag true with null adds IS NULL. The
            // flag is what lets a caller ask for rows with no PublishID at all, which a plain null
            // cannot say, because null on unflagged arguments means no filter.
            if (IsSearchPubID)
            {
                if (PublishID != null)
                {
                    strSql.Append(" AND [PublishID] = @PublishID ");
                    // UniqueIdentifier parameters are declared with size 16, the byte length of a
                    // Guid; the Guid? value is assigned directly and is known to be non-null
                    // inside this branch.
                    SqlParameter param_PublishID = new SqlParameter("@PublishID", SqlDbType.UniqueIdentifier, 16);
                    param_PublishID.Value = PublishID;
                    paramList.Add(param_PublishID);
                }
                else
                {
                    strSql.Append(" AND [PublishID] is null ");
                }
            }


            // Same three-way rule for AddModifyCancelId: IsSearchAMCID true with null keeps only
            // rows that carry no AddModifyCancelId, and IsSearchAMCID false leaves the column
            // untested even when an id is passed.
            if (IsSearchAMCID)
            {
                if (AddModifyCancelId != null)
                {
                    strSql.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
                    SqlParameter param_AddModifyCancelId = new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier, 16);
                    param_AddModifyCancelId.Value = AddModifyCancelId;
                    paramList.Add(param_AddModifyCancelId);
                }
                else
                {
                    strSql.Append(" AND [AddModifyCancelId] is null ");
                }
            }


            if (IsSearchAMCType)
            {
                // For flagged text, null, empty and whitespace-only text all count as absent, so
                // IsSearchAMCType true with "  " produces IS NULL rather than a search for blanks.
                if (string.IsNullOrWhiteSpace(AddModifyCancelType))
                {
                    strSql.Append(" AND [AddModifyCancelType] is null ");
                }
                else
                {
                    // LIKE receives the caller's text as the whole pattern and no wildcards are
                    // added, so 'A' matches only values equal to 'A' unless the caller puts % or _
                    // in the text. With VarChar size 4, ADO.NET sends at most the first four
                    // characters of a longer value.
                    strSql.Append(" AND [AddModifyCancelType] like @AddModifyCancelType ");
                    SqlParameter param_AddModifyCancelType = new SqlParameter("@AddModifyCancelType", SqlDbType.VarChar, 4);
                    param_AddModifyCancelType.Value = AddModifyCancelType;
                    paramList.Add(param_AddModifyCancelType);
                }
            }


            // AMCAuditState uses the same flag rule with an Int parameter. A value of 0 is a real
            // filter for 0, because only the flag decides whether the column is tested; with
            // IsSearchAMCAuditState false a supplied value is ignored.
            if (IsSearchAMCAuditState)
            {
                if (AMCAuditState != null)
                {
                    strSql.Append(" AND [AMCAuditState] = @AMCAuditState ");
                    SqlParameter param_AMCAuditState = new SqlParameter("@AMCAuditState", SqlDbType.Int, 4);
                    param_AMCAuditState.Value = AMCAuditState;
                    paramList.Add(param_AMCAuditState);
                }
                else
                {
                    strSql.Append(" AND [AMCAuditState] is null ");
                }
            }


            // Reason is sent as NVarChar with size 1024, while most other text filters in this
            // method are VarChar; the blank-means-IS-NULL rule of the other flagged text filters
            // applies here too.
            if (IsSearchReason)
            {
                if(string.IsNullOrWhiteSpace(Reason))
                {
                    strSql.Append(" AND [Reason] is null ");
                }
                else
                {
                    strSql.Append(" AND [Reason] like @Reason ");
                    SqlParameter param_Reason = new SqlParameter("@Reason", SqlDbType.NVarChar, 1024);
                    param_Reason.Value = Reason;
                    paramList.Add(param_Reason);
                }
            }


            // From here on, filters without a flag apply whenever the value is non-null, and null
            // simply drops the filter, so none of these columns can be searched for NULL through
            // this method.
            if (OldPMDID != null)
            {
                strSql.Append(" AND [OldPMDID] = @OldPMDID ");
                SqlParameter param_OldPMDID = new SqlParameter("@OldPMDID", SqlDbType.UniqueIdentifier, 16);
                param_OldPMDID.Value = OldPMDID;
                paramList.Add(param_OldPMDID);
            }


            // PlanMonthDetailId, PlanMonthId and OldPMDID are independent equalities; passing two
            // of them requires a row to match both, and passing conflicting ids returns an empty
            // table rather than an error.
            if (PlanMonthDetailId != null)
            {
                strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                SqlParameter param_PlanMonthDetailId = new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier, 16);
                param_PlanMonthDetailId.Value = PlanMonthDetailId;
                paramList.Add(param_PlanMonthDetailId);
            }


            if (PlanMonthId != null)
            {
                strSql.Append(" AND [PlanMonthId] = @PlanMonthId ");
                SqlParameter param_PlanMonthId = new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier, 16);
                param_PlanMonthId.Value = PlanMonthId;
                paramList.Add(param_PlanMonthId);
            }


            // IsSearchPYDID true with PlanYearDetailId null keeps rows whose PlanYearDetailId is
            // null, which is the only way here to select rows with no year detail link.
            if (IsSearchPYDID)
            {
                if (PlanYearDetailId != null)
                {
                    strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                    SqlParameter param_PlanYearDetailId = new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16);
                    param_PlanYearDetailId.Value = PlanYearDetailId;
                    paramList.Add(param_PlanYearDetailId);
                }
                else
                {
                    strSql.Append(" AND [PlanYearDetailId] is null ");
                }
            }

           
            if (LevelPlanId != null)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter param_LevelPlanId = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                param_LevelPlanId.Value = LevelPlanId;
                paramList.Add(param_LevelPlanId);
            }


            // Unflagged text filters are skipped on null, empty or whitespace and otherwise use
            // LIKE with the value as the full pattern. LevelPlan 'B' matches only rows whose
            // LevelPlan equals 'B'; the caller must pass 'B%' to also match longer codes starting
            // with B.
            if (!string.IsNullOrWhiteSpace(LevelPlan))
            {
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter param_LevelPlan = new SqlParameter("@LevelPlan", SqlDbType.VarChar, 4);
                param_LevelPlan.Value = LevelPlan;
                paramList.Add(param_LevelPlan);
            }


            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter param_CompanyType = new SqlParameter("@CompanyType", SqlDbType.VarChar, 32);
                param_CompanyType.Value = CompanyType;
                paramList.Add(param_CompanyType);
            }


            // Numeric filters such as YearInfo and MonthInfo are exact Int equalities with no
            // range form; the List<int> overload of GetImpList is the method that accepts several
            // months at once.
            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter param_YearInfo = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                param_YearInfo.Value = YearInfo;
                paramList.Add(param_YearInfo);
            }


            if (MonthInfo != null)
            {
                strSql.Append(" AND [MonthInfo] = @MonthInfo ");
                SqlParameter param_MonthInfo = new SqlParameter("@MonthInfo", SqlDbType.Int, 4);
                param_MonthInfo.Value = MonthInfo;
                paramList.Add(param_MonthInfo);
            }


            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter param_AuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                param_AuditState.Value = AuditState;
                paramList.Add(param_AuditState);
            }


            if (OrderNum != null)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter param_OrderNum = new SqlParameter("@OrderNum", SqlDbType.Int, 4);
                param_OrderNum.Value = OrderNum;
                paramList.Add(param_OrderNum);
            }


            if (!string.IsNullOrWhiteSpace(ClassCode))
            {
                strSql.Append(" AND [ClassCode] like @ClassCode ");
                SqlParameter param_ClassCode = new SqlParameter("@ClassCode", SqlDbType.VarChar, 32);
                param_ClassCode.Value = ClassCode;
                paramList.Add(param_ClassCode);
            }


            // HostUnitID matches either the exact unit or any unit string that continues after it
            // with a colon. With HostUnitID 'TID1' the pattern built in SQL is 'TID1:%', so 'TID1'
            // and 'TID1:xx:xx' match while 'TID10' does not. The ':%' suffix is added by the
            // server, so the VarChar 32 size limits only the id itself.
            if (!string.IsNullOrWhiteSpace(HostUnitID))
            {
                strSql.Append(" AND ([HostUnitID] = @HostUnitID OR [HostUnitID] LIKE @HostUnitID+':%') ");
                SqlParameter param_HostUnitID = new SqlParameter("@HostUnitID", SqlDbType.VarChar, 32);
                param_HostUnitID.Value = HostUnitID;
                paramList.Add(param_HostUnitID);
            }


            // AssistUnitID and ImpleUnitID use plain LIKE without the colon form, so unlike
            // HostUnitID they reach child units only when the caller's value already contains a
            // wildcard.
            if (!string.IsNullOrWhiteSpace(AssistUnitID))
            {
                strSql.Append(" AND [AssistUnitID] like @AssistUnitID ");
                SqlParameter param_AssistUnitID = new SqlParameter("@AssistUnitID", SqlDbType.VarChar, 32);
                param_AssistUnitID.Value = AssistUnitID;
                paramList.Add(param_AssistUnitID);
            }


            if (!string.IsNullOrWhiteSpace(ImpleUnitID))
            {
                strSql.Append(" AND [ImpleUnitID] like @ImpleUnitID ");
                SqlParameter param_ImpleUnitID = new SqlParameter("@ImpleUnitID", SqlDbType.VarChar, 32);
                param_ImpleUnitID.Value = ImpleUnitID;
                paramList.Add(param_ImpleUnitID);
            }


            if (!string.IsNullOrWhiteSpace(ClassName))
            {
                strSql.Append(" AND [ClassName] like @ClassName ");
                SqlParameter param_ClassName = new SqlParameter("@ClassName", SqlDbType.VarChar, 256);
                param_ClassName.Value = ClassName;
                paramList.Add(param_ClassName);
            }

            
            // Content is matched by LIKE on up to 1024 characters; as with the other text filters,
            // a word inside longer content is found only when the caller wraps it in % signs, e.g.
            // '%safety%'.
            if (!string.IsNullOrWhiteSpace(Content))
            {
                strSql.Append(" AND [Content] like @Content ");
                SqlParameter param_Content = new SqlParameter("@Content", SqlDbType.VarChar, 1024);
                param_Content.Value = Content;
                paramList.Add(param_Content);
            }


            if (!string.IsNullOrWhiteSpace(Trainee))
            {
                strSql.Append(" AND [Trainee] like @Trainee ");
                SqlParameter param_Trainee = new SqlParameter("@Trainee", SqlDbType.VarChar, 256);
                param_Trainee.Value = Trainee;
                paramList.Add(param_Trainee);
            }

            
            if (!string.IsNullOrWhiteSpace(Purpose))
            {
                strSql.Append(" AND [Purpose] like @Purpose ");
                SqlParameter param_Purpose = new SqlParameter("@Purpose", SqlDbType.VarChar, 512);
                param_Purpose.Value = Purpose;
                paramList.Add(param_Purpose);
            }


            if (!string.IsNullOrWhiteSpace(Place))
            {
                strSql.Append(" AND [Place] like @Place ");
                SqlParameter param_Place = new SqlParameter("@Place", SqlDbType.VarChar, 256);
                param_Place.Value = Place;
                paramList.Add(param_Place);
            }


            // CountTerm, MinCountTrainee and MaxCountTrainee are exact equalities; MinCountTrainee
            // 10 keeps rows whose minimum is exactly 10, not rows with at least 10 trainees.
            if (CountTerm != null)
            {
                strSql.Append(" AND [CountTerm] = @CountTerm ");
                SqlParameter param_CountTerm = new SqlParameter("@CountTerm", SqlDbType.Int, 4);
                param_CountTerm.Value = CountTerm;
                paramList.Add(param_CountTerm);
            }


            // CountClassHour is compared with = as a decimal; the size 9 does not set precision or
            // scale, so the comparison is numeric and 12.5 matches a stored 12.50 but not 12.49.
            if (CountClassHour != null)
            {
                strSql.Append(" AND [CountClassHour] = @CountClassHour ");
                SqlParameter param_CountClassHour = new SqlParameter("@CountClassHour", SqlDbType.Decimal, 9);
                param_CountClassHour.Value = CountClassHour;
                paramList.Add(param_CountClassHour);
            }


            if (MinCountTrainee != null)
            {
                strSql.Append(" AND [MinCountTrainee] = @MinCountTrainee ");
                SqlParameter param_MinCountTrainee = new SqlParameter("@MinCountTrainee", SqlDbType.Int, 4);
                param_MinCountTrainee.Value = MinCountTrainee;
                paramList.Add(param_MinCountTrainee);
            }


            if (MaxCountTrainee != null)
            {
                strSql.Append(" AND [MaxCountTrainee] = @MaxCountTrainee ");
                SqlParameter param_MaxCountTrainee = new SqlParameter("@MaxCountTrainee", SqlDbType.Int, 4);
                param_MaxCountTrainee.Value = MaxCountTrainee;
                paramList.Add(param_MaxCountTrainee);
            }


            // Date filters are exact DateTime equality, not ranges: a DateBegin at midnight
            // matches only rows stored at that same instant, so a row whose stored value carries a
            // time of day is missed.
            if (DateBegin != null)
            {
                strSql.Append(" AND [DateBegin] = @DateBegin ");
                SqlParameter param_DateBegin = new SqlParameter("@DateBegin", SqlDbType.DateTime);
                param_DateBegin.Value = DateBegin;
                paramList.Add(param_DateBegin);
            }


            if (DateEnd != null)
            {
                strSql.Append(" AND [DateEnd] = @DateEnd ");
                SqlParameter param_DateEnd = new SqlParameter("@DateEnd", SqlDbType.DateTime);
                param_DateEnd.Value = DateEnd;
                paramList.Add(param_DateEnd);
            }

            
            // TrainType, TrainForm, EvaluationMode and Major_Type are VarChar 256 LIKE filters
            // with the raw value as pattern, following the same exact-unless-wildcard rule as the
            // other text filters.
            if (!string.IsNullOrWhiteSpace(TrainType))
            {
                strSql.Append(" AND [TrainType] like @TrainType ");
                SqlParameter param_TrainType = new SqlParameter("@TrainType", SqlDbType.VarChar, 256);
                param_TrainType.Value = TrainType;
                paramList.Add(param_TrainType);
            }


            if (!string.IsNullOrWhiteSpace(TrainForm))
            {
                strSql.Append(" AND [TrainForm] like @TrainForm ");
                SqlParameter param_TrainForm = new SqlParameter("@TrainForm", SqlDbType.VarChar, 256);
                param_TrainForm.Value = TrainForm;
                paramList.Add(param_TrainForm);
            }


            // TeachForm may hold several codes in one string, such as '1;2'; with the raw value as
            // pattern, '1' does not find that row, while '%1%' does.
            if (!string.IsNullOrWhiteSpace(TeachForm))
            {
                strSql.Append(" AND [TeachForm] like @TeachForm ");
                SqlParameter param_TeachForm = new SqlParameter("@TeachForm", SqlDbType.VarChar, 256);
                param_TeachForm.Value = TeachForm;
                paramList.Add(param_TeachForm);
            }


            if (!string.IsNullOrWhiteSpace(EvaluationMode))
            {
                strSql.Append(" AND [EvaluationMode] like @EvaluationMode ");
                SqlParameter param_EvaluationMode = new SqlParameter("@EvaluationMode", SqlDbType.VarChar, 256);
                param_EvaluationMode.Value = EvaluationMode;
                paramList.Add(param_EvaluationMode);
            }


            if (!string.IsNullOrWhiteSpace(Major_Type))
            {
                strSql.Append(" AND [Major_Type] like @Major_Type ");
                SqlParameter param_Major_Type = new SqlParameter("@Major_Type", SqlDbType.VarChar, 256);
                param_Major_Type.Value = Major_Type;
                paramList.Add(param_Major_Type);
            }

            
            // Assessment is an exact Int equality; a null Assessment leaves rows of every
            // assessment value in the result.
            if (Assessment != null)
            {
                strSql.Append(" AND [Assessment] = @Assessment ");
                SqlParameter param_Assessment = new SqlParameter("@Assessment", SqlDbType.Int, 4);
                param_Assessment.Value = Assessment;
                paramList.Add(param_Assessment);
            }


            // PlanChargerID, PlanChargerPhone, ImpChargerID and Creator are VarChar 32 LIKE
            // filters; a longer value is cut to 32 characters when sent.
            if (!string.IsNullOrWhiteSpace(PlanChargerID))
            {
                strSql.Append(" AND [PlanChargerID] like @PlanChargerID ");
                SqlParameter param_PlanChargerID = new SqlParameter("@PlanChargerID", SqlDbType.VarChar, 32);
                param_PlanChargerID.Value = PlanChargerID;
                paramList.Add(param_PlanChargerID);
            }


            // PlanChargerTime and ImpAddDeadline are exact DateTime matches with no range form,
            // like DateBegin and DateEnd.
            if (PlanChargerTime != null)
            {
                strSql.Append(" AND [PlanChargerTime] = @PlanChargerTime ");
                SqlParameter param_PlanChargerTime = new SqlParameter("@PlanChargerTime", SqlDbType.DateTime);
                param_PlanChargerTime.Value = PlanChargerTime;
                paramList.Add(param_PlanChargerTime);
            }


            if (!string.IsNullOrWhiteSpace(PlanChargerPhone))
            {
                strSql.Append(" AND [PlanChargerPhone] like @PlanChargerPhone ");
                SqlParameter param_PlanChargerPhone = new SqlParameter("@PlanChargerPhone", SqlDbType.VarChar, 32);
                param_PlanChargerPhone.Value = PlanChargerPhone;
                paramList.Add(param_PlanChargerPhone);
            }


            if (!string.IsNullOrWhiteSpace(ImpChargerID))
            {
                strSql.Append(" AND [ImpChargerID] like @ImpChargerID ");
                SqlParameter param_ImpChargerID = new SqlParameter("@ImpChargerID", SqlDbType.VarChar, 32);
                param_ImpChargerID.Value = ImpChargerID;
                paramList.Add(param_ImpChargerID);
            }
            

            if (ImpAddDeadline != null)
            {
                strSql.Append(" AND [ImpAddDeadline] = @ImpAddDeadline ");
                SqlParameter param_ImpAddDeadline = new SqlParameter("@ImpAddDeadline", SqlDbType.DateTime);
                param_ImpAddDeadline.Value = ImpAddDeadline;
                paramList.Add(param_ImpAddDeadline);
            }


            // ExpenseTotal is compared numerically like CountClassHour; the size 5 does not round
            // or limit the decimal value.
            if (ExpenseTotal != null)
            {
                strSql.Append(" AND [ExpenseTotal] = @ExpenseTotal ");
                SqlParameter param_ExpenseTotal = new SqlParameter("@ExpenseTotal", SqlDbType.Decimal, 5);
                param_ExpenseTotal.Value = ExpenseTotal;
                paramList.Add(param_ExpenseTotal);
            }


            if (!string.IsNullOrWhiteSpace(Remark))
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter param_Remark = new SqlParameter("@Remark", SqlDbType.VarChar, 256);
                param_Remark.Value = Remark;
                paramList.Add(param_Remark);
            }
            

            // SrcID is an exact Guid match and can be used to find the rows whose SrcID points at
            // a given source id.
            if (SrcID != null)
            {
                strSql.Append(" AND [SrcID] = @SrcID ");
                SqlParameter param_SrcID = new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier, 16);
                param_SrcID.Value = SrcID;
                paramList.Add(param_SrcID);
            }


            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param_Creator = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                param_Creator.Value = Creator;
                paramList.Add(param_Creator);
            }


            // DelSign is optional here: with it null, rows of every DelSign value come back,
            // unlike the GetAmcList methods and GetImpList, which fix [DelSign]=0.
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter param_DelSign = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                param_DelSign.Value = DelSign;
                paramList.Add(param_DelSign);
            }


            // AddTime is an exact instant; GetImpList with isAnalysis 1 is the method that filters
            // AddTime by a range.
            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter param_AddTime = new SqlParameter("@AddTime", SqlDbType.DateTime);
                param_AddTime.Value = AddTime;
                paramList.Add(param_AddTime);
            }


            // UpdateTime follows the flag rule: IsSearchupdate_time true with null keeps only rows
            // never stamped with an update time.
            if (IsSearchupdate_time)
            {
                if (UpdateTime != null)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter param_UpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    param_UpdateTime.Value = UpdateTime;
                    paramList.Add(param_UpdateTime);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }


            // UpdatePerson combines the flag rule with the blank rule: flag true with null, empty
            // or whitespace gives IS NULL, otherwise a VarChar 32 LIKE.
            if (IsSearchupdate_person)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter param_UpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32);
                    param_UpdatePerson.Value = UpdatePerson;
                    paramList.Add(param_UpdatePerson);
                }
            }


            // ViewFormId and EditFormId are plain Guid equalities, applied only when non-null.
            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter param_ViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                param_ViewFormId.Value = ViewFormId;
                paramList.Add(param_ViewFormId);
            }


            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter param_EditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                param_EditFormId.Value = EditFormId;
                paramList.Add(param_EditFormId);
            }


            // The parameter is typed Xml, so SQL Server parses the text as XML before comparing,
            // and text that is not well-formed XML makes the command fail. Both sides are cast to
            // NVARCHAR(MAX) because the xml type cannot be compared with =; the match is then on
            // the server's serialized text, so equivalent data written with different spacing may
            // not match.
            if (IsSearchExtendData)
            {
                if (!string.IsNullOrWhiteSpace(ExtendData))
                {
                    strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                    SqlParameter param_ExtendData = new SqlParameter("@ExtendData", SqlDbType.Xml,-1);
                    param_ExtendData.Value = ExtendData;
                    paramList.Add(param_ExtendData);
                }
                else
                {
                    strSql.Append(" AND [ExtendData] is null ");
                }
            }
            
            // SumPublishState, RecitifyState and PlanLife are exact Int equalities applied only
            // when non-null.
            if (SumPublishState != null)
            {
                strSql.Append(" AND [SumPublishState] = @SumPublishState ");
                SqlParameter param_SumPublishState = new SqlParameter("@SumPublishState", SqlDbType.Int, 4);
                param_SumPublishState.Value = SumPublishState;
                paramList.Add(param_SumPublishState);
            }


            if (RecitifyState != null)
            {
                strSql.Append(" AND [RecitifyState] = @RecitifyState ");
                SqlParameter param_RecitifyState = new SqlParameter("@RecitifyState", SqlDbType.Int, 4);
                param_RecitifyState.Value = RecitifyState;
                paramList.Add(param_RecitifyState);
            }


            if (PlanLife != null)
            {
                strSql.Append(" AND [PlanLife] = @PlanLife ");
                SqlParameter param_PlanLife = new SqlParameter("@PlanLife", SqlDbType.Int, 4);
                param_PlanLife.Value = PlanLife;
                paramList.Add(param_PlanLife);
            }


            // One array serves both DoPageInfo and ExecuteDataTable, so every name placed in the
            // SQL text has its value in one place. DoPageInfo receives the helper for this token,
            // the builder and pageInfo, and the text it returns is what actually runs.
            SqlParameter[] paramArray = paramList.ToArray();
            var fSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paramArray, pageInfo);
            // GetSqlHelper is called a second time with the same token instead of reusing the
            // helper passed to DoPageInfo.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(fSql, paramArray);
            // Rows become T instances through the model's DataTableToArray<T>; the where clause on
            // T, a DetailAllInfo subtype with a public parameterless constructor, is what permits
            // that call.
            return TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(dt);
        }

        /// <summary>
        /// 检索
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="customerToken"></param>
        /// <param name="IsSearchPubID">查询 [PublishID] 是否启用。</param>
        /// <param name="PublishID">发布id(0级的stuff信息编码)</param>
        /// <param name="IsSearchAMCID">查询 [AddModifyCancelId] 是否启用。</param>
        /// <param name="AddModifyCancelId">1、2、3分别为新增修改取消，发布，修改，取消的编码( 1级的WStuffinfo_Source_Id)</param>
        /// <param name="IsSearchAMCType">查询 [AddModifyCancelType] 是否启用。</param>
        /// <param name="AddModifyCancelType">1、2、3分别为新增修改取消，发布，修改，取消的编码 (1级的WStuffinfo_Type)</param>
        /// <param name="IsSearchAMCAuditState">查询 [AMCAuditState] 是否启用。</param>
        /// <param name="AMCAuditState">（1级的WFBaseStatus_AuditState）</param>
        /// <param name="IsSearchReason">查询 [Reason] 是否启用。</param>
        /// <param name="Reason">原因</param>
        /// <param name="OldPMDID">原计划明细编码</param>
        /// <param name="PlanMonthDetailId">计划明细编码( 0级的WStuffinfo_31id)</param>
        /// <param name="PlanMonthId">月度计划编码</param>
        /// <param name="IsSearchPYDID">查询 [PlanYearDetailId] 是否启用。</param>
        /// <param name="PlanYearDetailId">年度计划明细编码</param>        
        /// <param name="LevelPlanId">层级计划</param>
        /// <param name="LevelPlan">层级计划（[WStuffinfo_LevelPlan]）： TMS_LevelPlan_FORMA=A;TMS_LevelPlan_FORMB=B;TMS_LevelPlan_FORMC=C等字 段提交</param>
        /// <param name="CompanyType">单位类型（内部代码[WStuffinfo_CompanyType]）：TMS_BASE_COMPANY_TYPE_GROUP=H. 集团公司;TMS_BASE_COMPANY_TYPE_BUREAU=G. 铁路局等字段提交</param>
        /// <param name="YearInfo"> </param>
        /// <param name="MonthInfo"> </param>
        /// <param name="AuditState">（1级的WFBaseStatus_AuditState）</param>
        /// <param name="OrderNum">顺序号</param>
        /// <param name="ClassCode"> </param>   
        /// <param name="HostUnitID">主办单位ID（多个； 分隔）</param>
        /// <param name="AssistUnitID">协办单位ID（多个； 分隔）</param>
        /// <param name="ImpleUnitID">承训单位（多个； 分隔）</param>
        /// <param name="ClassName"> </param>
        /// <param name="Content">培训内容</param>
        /// <param name="Trainee">参训人员</param>
        /// <param name="Purpose">培训目的</param>
        /// <param name="Place">培训地点</param>
        /// <param name="CountTerm">总培训期数</param>
        /// <param name="CountClassHour">计划课时</param>
        /// <param name="MinCountTrainee">计划最小数</param>
        /// <param name="MaxCountTrainee">计划最大数</param>
        /// <param name="DateBegin"> </param>
        /// <param name="DateEnd"> </param>
        /// <param name="TrainType">培训类型（单位内部代码[WorkStaffinfo_TrainType]）：1. 脱产; 2. 半脱产;3.  业余;4.  其他字段提交(202301尚未有内部代码，字段名AssessmentItemType)</param>
        /// <param name="TrainForm">培训形式（单位内部代码[WorkStaffinfo_TrainForm]）：1. 项目制;2.  办班字段提交 202301尚未有内部代码，字段名：TrainForm</param>
        /// <param name="TeachForm">授课形式（内部代码[WStuffinfo_TeachForm]）：TMS_BASE_TEACH_FACE_TO_FACE=1. 面授;TMS_BASE_TEACH_NET=2. 网络;TMS_BASE_TEACH_OTHER=3. 其他等字段提交
        ///提交范例：1;2… 202301尚未有内部代码，字段名TeachForm... 202301尚未有内部代码，字段名TeachForm...
        /// 1. 面授2. 网络3. 其他4. 混合（一个培训项目中  面授、网络、其他三种及以上）5. 神经元6. 小程序 7. 网页8. 客户端以及以后其他的形式。“上面的数值表述为文本”</param>
        /// <param name="EvaluationMode">考核方式（单位内部代码[WorkStaffinfo_EvaluationMode]）：1. 考察;2. 考试;3. 测试字段提交202301尚未有内部代码，字段名Assessment</param>
        /// <param name="Major_Type">专业类型（内部代码[WStuffinfo_Major_Type]）：TMS_BASE_MAJOR_TYPE_ZIYUAN=A. 资源开发与测绘;
	    ///TMS_BASE_MAJOR_TYPE_XINNENGYUAN=B. 新能源开发应用;
        /// 等字段提交 202301尚未有内部代码，字段名：Major_Type</param>
        /// <param name="Assessment">考核类型（手机端编码：1.总部级培训项目;2.非总部级培训项目 ）</param>
        /// <param name="PlanChargerID">计划处理人(即OpratorName)</param>
        /// <param name="PlanChargerTime">计划处理时间</param>
        /// <param name="PlanChargerPhone">联系电话</param>
        /// <param name="ImpChargerID"> </param>
        /// <param name="ImpAddDeadline">实施录入截至日期</param>
        /// <param name="ExpenseTotal">预估成本</param>
        /// <param name="Remark">备注</param>
        /// <param name="SrcID">参考形势分析明细编码（2级的PlanSituation_det_id）</param>
        /// <param name="Creator">OpratorName 根据Session获取</param>
        /// <param name="DelSign"> </param>
        /// <param name="AddTime">根据系统获取</param>
        /// <param name="IsSearchupdate_time">查询[UpdateTime] 是否启用。</param>
        /// <param name="UpdateTime">更新时间</param>
        /// <param name="IsSearchupdate_person">查询 [UpdatePerson] 是否启用。</param>
        /// <param name="UpdatePerson">更新人</param>
        /// <param name="ViewFormId">查看表单编码（20220907暂无数据）</param>
        /// <param name="EditFormId">修改表单编码（20220907暂无数据）</param>
        /// <param name="IsSearchExtendData">查询 [ExtendData] 是否启用。</param>
        /// <param name="ExtendData">拓展字段，json格式（base64后再提交）
        /// 提交格式  ExtendData：[ExtendData]形如
        ///  [generator:和Json匹配的CS代码规划]
        ///  {
        ///		"ExtendKey":{		
        ///		"Three_Teams"="little orange,"20220927 暂不启用
        ///	},
        /// </param>
        /// <param name="SumPublishState">计划树中计划的发布状态:1_计划层级树中未发布；2_计划层级树中已发布</param>
        /// <param name="RecitifyState">整改状态：0_未整改；1_已整改；</param>
        /// <param name="PlanLife">计划年份：1_明年计划；2_明年及后年计划；</param>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        public DataTable GetList(string customerToken, bool IsSearchPubID, Guid? PublishID, bool IsSearchAMCID,
             Guid? AddModifyCancelId, bool IsSearchAMCType, string AddModifyCancelType,
             bool IsSearchAMCAuditState, int? AMCAuditState, bool IsSearchReason,
             string Reason, Guid? OldPMDID, Guid? PlanMonthDetailId, Guid? PlanMonthId,
             bool IsSearchPYDID, Guid? PlanYearDetailId, Guid? LevelPlanId, string LevelPlan,
             string CompanyType, int? YearInfo, int? MonthInfo, int? AuditState, int? OrderNum,
             string ClassCode, string HostUnitID, string AssistUnitID, string ImpleUnitID,
             string ClassName, string Content, string Trainee, string Purpose, string Place,
             int? CountTerm, decimal? CountClassHour, int? MinCountTrainee, int? MaxCountTrainee,
             DateTime? DateBegin, DateTime? DateEnd, string TrainType, string TrainForm,
             string TeachForm, string EvaluationMode, string Major_Type,int? Assessment,
             string PlanChargerID, DateTime? PlanChargerTime, string PlanChargerPhone,
             string ImpChargerID, DateTime? ImpAddDeadline, decimal? ExpenseTotal,
             string Remark, Guid? SrcID, string Creator, int? DelSign, DateTime? AddTime,
             bool IsSearchupdate_time, DateTime? UpdateTime, bool IsSearchupdate_person,
             string UpdatePerson, Guid? ViewFormId, Guid? EditFormId, bool IsSearchExtendData,
             string ExtendData, int? SumPublishState, int? RecitifyState, int? PlanLife, PageInfo pageInfo)
             
         {
            // GetList builds the same SQL and parameters as Search, clause for clause, and differs
            // only by returning the raw DataTable. A filter changed in one method has to be
            // changed in the other, or the two return different rows for the same arguments.
            StringBuilder strSql = new StringBuilder();
            List<SqlParameter> paramList = new List<SqlParameter>();
            strSql.Append("select * FROM viTraMS_PlanMonth_DetailAllInfo where 1=1 ");


            // IsSearchPubID true with PublishID null returns only rows without a publish id; with
            // a PublishID it returns only that id's rows.
            if (IsSearchPubID)
            {
                if (PublishID != null)
                {
                    strSql.Append(" AND [PublishID] = @PublishID ");
                    SqlParameter param_PublishID = new SqlParameter("@PublishID", SqlDbType.UniqueIdentifier, 16);
                    param_PublishID.Value = PublishID;
                    paramList.Add(param_PublishID);
                }
                else
                {
                    strSql.Append(" AND [PublishID] is null ");
                }
            }


            if (IsSearchAMCID)
            {
                if (AddModifyCancelId != null)
                {
                    strSql.Append(" AND [AddModifyCancelId] = @AddModifyCancelId ");
                    SqlParameter param_AddModifyCancelId = new SqlParameter("@AddModifyCancelId", SqlDbType.UniqueIdentifier, 16);
                    param_AddModifyCancelId.Value = AddModifyCancelId;
                    paramList.Add(param_AddModifyCancelId);
                }
                else
                {
                    strSql.Append(" AND [AddModifyCancelId] is null ");
                }
            }


            // The flagged text rule matches Search: blank AddModifyCancelType with the flag set
            // gives IS NULL, otherwise a VarChar 4 LIKE.
            if (IsSearchAMCType)
            {
                if (string.IsNullOrWhiteSpace(AddModifyCancelType))
                {
                    strSql.Append(" AND [AddModifyCancelType] is null ");
                }
                else
                {
                    strSql.Append(" AND [AddModifyCancelType] like @AddModifyCancelType ");
                    SqlParameter param_AddModifyCancelType = new SqlParameter("@AddModifyCancelType", SqlDbType.VarChar, 4);
                    param_AddModifyCancelType.Value = AddModifyCancelType;
                    paramList.Add(param_AddModifyCancelType);
                }
            }


            if (IsSearchAMCAuditState)
            {
                if (AMCAuditState != null)
                {
                    strSql.Append(" AND [AMCAuditState] = @AMCAuditState ");
                    SqlParameter param_AMCAuditState = new SqlParameter("@AMCAuditState", SqlDbType.Int, 4);
                    param_AMCAuditState.Value = AMCAuditState;
                    paramList.Add(param_AMCAuditState);
                }
                else
                {
                    strSql.Append(" AND [AMCAuditState] is null ");
                }
            }


            if (IsSearchReason)
            {
                if(string.IsNullOrWhiteSpace(Reason))
                {
                    strSql.Append(" AND [Reason] is null ");
                }
                else
                {
                    strSql.Append(" AND [Reason] like @Reason ");
                    SqlParameter param_Reason = new SqlParameter("@Reason", SqlDbType.NVarChar, 1024);
                    param_Reason.Value = Reason;
                    paramList.Add(param_Reason);
                }
            }


            // As in Search, unflagged id filters are dropped on null and cannot search for NULL.
            if (OldPMDID != null)
            {
                strSql.Append(" AND [OldPMDID] = @OldPMDID ");
                SqlParameter param_OldPMDID = new SqlParameter("@OldPMDID", SqlDbType.UniqueIdentifier, 16);
                param_OldPMDID.Value = OldPMDID;
                paramList.Add(param_OldPMDID);
            }


            if (PlanMonthDetailId != null)
            {
                strSql.Append(" AND [PlanMonthDetailId] = @PlanMonthDetailId ");
                SqlParameter param_PlanMonthDetailId = new SqlParameter("@PlanMonthDetailId", SqlDbType.UniqueIdentifier, 16);
                param_PlanMonthDetailId.Value = PlanMonthDetailId;
                paramList.Add(param_PlanMonthDetailId);
            }


            if (PlanMonthId != null)
            {
                strSql.Append(" AND [PlanMonthId] = @PlanMonthId ");
                SqlParameter param_PlanMonthId = new SqlParameter("@PlanMonthId", SqlDbType.UniqueIdentifier, 16);
                param_PlanMonthId.Value = PlanMonthId;
                paramList.Add(param_PlanMonthId);
            }


            if (IsSearchPYDID)
            {
                if (PlanYearDetailId != null)
                {
                    strSql.Append(" AND [PlanYearDetailId] = @PlanYearDetailId ");
                    SqlParameter param_PlanYearDetailId = new SqlParameter("@PlanYearDetailId", SqlDbType.UniqueIdentifier, 16);
                    param_PlanYearDetailId.Value = PlanYearDetailId;
                    paramList.Add(param_PlanYearDetailId);
                }
                else
                {
                    strSql.Append(" AND [PlanYearDetailId] is null ");
                }
            }

           
            if (LevelPlanId != null)
            {
                strSql.Append(" AND [LevelPlanId] = @LevelPlanId ");
                SqlParameter param_LevelPlanId = new SqlParameter("@LevelPlanId", SqlDbType.UniqueIdentifier, 16);
                param_LevelPlanId.Value = LevelPlanId;
                paramList.Add(param_LevelPlanId);
            }


            if (!string.IsNullOrWhiteSpace(LevelPlan))
            {
                strSql.Append(" AND [LevelPlan] like @LevelPlan ");
                SqlParameter param_LevelPlan = new SqlParameter("@LevelPlan", SqlDbType.VarChar, 4);
                param_LevelPlan.Value = LevelPlan;
                paramList.Add(param_LevelPlan);
            }


            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND [CompanyType] like @CompanyType ");
                SqlParameter param_CompanyType = new SqlParameter("@CompanyType", SqlDbType.VarChar, 32);
                param_CompanyType.Value = CompanyType;
                paramList.Add(param_CompanyType);
            }


            if (YearInfo != null)
            {
                strSql.Append(" AND [YearInfo] = @YearInfo ");
                SqlParameter param_YearInfo = new SqlParameter("@YearInfo", SqlDbType.Int, 4);
                param_YearInfo.Value = YearInfo;
                paramList.Add(param_YearInfo);
            }


            if (MonthInfo != null)
            {
                strSql.Append(" AND [MonthInfo] = @MonthInfo ");
                SqlParameter param_MonthInfo = new SqlParameter("@MonthInfo", SqlDbType.Int, 4);
                param_MonthInfo.Value = MonthInfo;
                paramList.Add(param_MonthInfo);
            }


            if (AuditState != null)
            {
                strSql.Append(" AND [AuditState] = @AuditState ");
                SqlParameter param_AuditState = new SqlParameter("@AuditState", SqlDbType.Int, 4);
                param_AuditState.Value = AuditState;
                paramList.Add(param_AuditState);
            }


            if (OrderNum != null)
            {
                strSql.Append(" AND [OrderNum] = @OrderNum ");
                SqlParameter param_OrderNum = new SqlParameter("@OrderNum", SqlDbType.Int, 4);
                param_OrderNum.Value = OrderNum;
                paramList.Add(param_OrderNum);
            }


            if (!string.IsNullOrWhiteSpace(ClassCode))
            {
                strSql.Append(" AND [ClassCode] like @ClassCode ");
                SqlParameter param_ClassCode = new SqlParameter("@ClassCode", SqlDbType.VarChar, 32);
                param_ClassCode.Value = ClassCode;
                paramList.Add(param_ClassCode);
            }


            // Host unit matching is exact-or-colon-child: 'TID2:03' matches rows hosted by
            // 'TID2:03' and 'TID2:03:11', not by 'TID2' or 'TID2:030'.
            if (!string.IsNullOrWhiteSpace(HostUnitID))
            {
                strSql.Append(" AND ([HostUnitID] = @HostUnitID OR [HostUnitID] LIKE @HostUnitID+':%') ");
                SqlParameter param_HostUnitID = new SqlParameter("@HostUnitID", SqlDbType.VarChar, 32);
                param_HostUnitID.Value = HostUnitID;
                paramList.Add(param_HostUnitID);
            }


            if (!string.IsNullOrWhiteSpace(AssistUnitID))
            {
                strSql.Append(" AND [AssistUnitID] like @AssistUnitID ");
                SqlParameter param_AssistUnitID = new SqlParameter("@AssistUnitID", SqlDbType.VarChar, 32);
                param_AssistUnitID.Value = AssistUnitID;
                paramList.Add(param_AssistUnitID);
            }


            if (!string.IsNullOrWhiteSpace(ImpleUnitID))
            {
                strSql.Append(" AND [ImpleUnitID] like @ImpleUnitID ");
                SqlParameter param_ImpleUnitID = new SqlParameter("@ImpleUnitID", SqlDbType.VarChar, 32);
                param_ImpleUnitID.Value = ImpleUnitID;
                paramList.Add(param_ImpleUnitID);
            }


            if (!string.IsNullOrWhiteSpace(ClassName))
            {
                strSql.Append(" AND [ClassName] like @ClassName ");
                SqlParameter param_ClassName = new SqlParameter("@ClassName", SqlDbType.VarChar, 256);
                param_ClassName.Value = ClassName;
                paramList.Add(param_ClassName);
            }

            
            if (!string.IsNullOrWhiteSpace(Content))
            {
                strSql.Append(" AND [Content] like @Content ");
                SqlParameter param_Content = new SqlParameter("@Content", SqlDbType.VarChar, 1024);
                param_Content.Value = Content;
                paramList.Add(param_Content);
            }


            if (!string.IsNullOrWhiteSpace(Trainee))
            {
                strSql.Append(" AND [Trainee] like @Trainee ");
                SqlParameter param_Trainee = new SqlParameter("@Trainee", SqlDbType.VarChar, 256);
                param_Trainee.Value = Trainee;
                paramList.Add(param_Trainee);
            }

            
            if (!string.IsNullOrWhiteSpace(Purpose))
            {
                strSql.Append(" AND [Purpose] like @Purpose ");
                SqlParameter param_Purpose = new SqlParameter("@Purpose", SqlDbType.VarChar, 512);
                param_Purpose.Value = Purpose;
                paramList.Add(param_Purpose);
            }


            if (!string.IsNullOrWhiteSpace(Place))
            {
                strSql.Append(" AND [Place] like @Place ");
                SqlParameter param_Place = new SqlParameter("@Place", SqlDbType.VarChar, 256);
                param_Place.Value = Place;
                paramList.Add(param_Place);
            }


            if (CountTerm != null)
            {
                strSql.Append(" AND [CountTerm] = @CountTerm ");
                SqlParameter param_CountTerm = new SqlParameter("@CountTerm", SqlDbType.Int, 4);
                param_CountTerm.Value = CountTerm;
                paramList.Add(param_CountTerm);
            }


            // Decimal and DateTime filters below are exact equalities, exactly as in Search.
            if (CountClassHour != null)
            {
                strSql.Append(" AND [CountClassHour] = @CountClassHour ");
                SqlParameter param_CountClassHour = new SqlParameter("@CountClassHour", SqlDbType.Decimal, 9);
                param_CountClassHour.Value = CountClassHour;
                paramList.Add(param_CountClassHour);
            }


            if (MinCountTrainee != null)
            {
                strSql.Append(" AND [MinCountTrainee] = @MinCountTrainee ");
                SqlParameter param_MinCountTrainee = new SqlParameter("@MinCountTrainee", SqlDbType.Int, 4);
                param_MinCountTrainee.Value = MinCountTrainee;
                paramList.Add(param_MinCountTrainee);
            }


            if (MaxCountTrainee != null)
            {
                strSql.Append(" AND [MaxCountTrainee] = @MaxCountTrainee ");
                SqlParameter param_MaxCountTrainee = new SqlParameter("@MaxCountTrainee", SqlDbType.Int, 4);
                param_MaxCountTrainee.Value = MaxCountTrainee;
                paramList.Add(param_MaxCountTrainee);
            }


            if (DateBegin != null)
            {
                strSql.Append(" AND [DateBegin] = @DateBegin ");
                SqlParameter param_DateBegin = new SqlParameter("@DateBegin", SqlDbType.DateTime);
                param_DateBegin.Value = DateBegin;
                paramList.Add(param_DateBegin);
            }


            if (DateEnd != null)
            {
                strSql.Append(" AND [DateEnd] = @DateEnd ");
                SqlParameter param_DateEnd = new SqlParameter("@DateEnd", SqlDbType.DateTime);
                param_DateEnd.Value = DateEnd;
                paramList.Add(param_DateEnd);
            }

            
            if (!string.IsNullOrWhiteSpace(TrainType))
            {
                strSql.Append(" AND [TrainType] like @TrainType ");
                SqlParameter param_TrainType = new SqlParameter("@TrainType", SqlDbType.VarChar, 256);
                param_TrainType.Value = TrainType;
                paramList.Add(param_TrainType);
            }


            if (!string.IsNullOrWhiteSpace(TrainForm))
            {
                strSql.Append(" AND [TrainForm] like @TrainForm ");
                SqlParameter param_TrainForm = new SqlParameter("@TrainForm", SqlDbType.VarChar, 256);
                param_TrainForm.Value = TrainForm;
                paramList.Add(param_TrainForm);
            }


            if (!string.IsNullOrWhiteSpace(TeachForm))
            {
                strSql.Append(" AND [TeachForm] like @TeachForm ");
                SqlParameter param_TeachForm = new SqlParameter("@TeachForm", SqlDbType.VarChar, 256);
                param_TeachForm.Value = TeachForm;
                paramList.Add(param_TeachForm);
            }


            if (!string.IsNullOrWhiteSpace(EvaluationMode))
            {
                strSql.Append(" AND [EvaluationMode] like @EvaluationMode ");
                SqlParameter param_EvaluationMode = new SqlParameter("@EvaluationMode", SqlDbType.VarChar, 256);
                param_EvaluationMode.Value = EvaluationMode;
                paramList.Add(param_EvaluationMode);
            }


            if (!string.IsNullOrWhiteSpace(Major_Type))
            {
                strSql.Append(" AND [Major_Type] like @Major_Type ");
                SqlParameter param_Major_Type = new SqlParameter("@Major_Type", SqlDbType.VarChar, 256);
                param_Major_Type.Value = Major_Type;
                paramList.Add(param_Major_Type);
            }

            
            if (Assessment != null)
            {
                strSql.Append(" AND [Assessment] = @Assessment ");
                SqlParameter param_Assessment = new SqlParameter("@Assessment", SqlDbType.Int, 4);
                param_Assessment.Value = Assessment;
                paramList.Add(param_Assessment);
            }


            if (!string.IsNullOrWhiteSpace(PlanChargerID))
            {
                strSql.Append(" AND [PlanChargerID] like @PlanChargerID ");
                SqlParameter param_PlanChargerID = new SqlParameter("@PlanChargerID", SqlDbType.VarChar, 32);
                param_PlanChargerID.Value = PlanChargerID;
                paramList.Add(param_PlanChargerID);
            }


            if (PlanChargerTime != null)
            {
                strSql.Append(" AND [PlanChargerTime] = @PlanChargerTime ");
                SqlParameter param_PlanChargerTime = new SqlParameter("@PlanChargerTime", SqlDbType.DateTime);
                param_PlanChargerTime.Value = PlanChargerTime;
                paramList.Add(param_PlanChargerTime);
            }


            if (!string.IsNullOrWhiteSpace(PlanChargerPhone))
            {
                strSql.Append(" AND [PlanChargerPhone] like @PlanChargerPhone ");
                SqlParameter param_PlanChargerPhone = new SqlParameter("@PlanChargerPhone", SqlDbType.VarChar, 32);
                param_PlanChargerPhone.Value = PlanChargerPhone;
                paramList.Add(param_PlanChargerPhone);
            }


            if (!string.IsNullOrWhiteSpace(ImpChargerID))
            {
                strSql.Append(" AND [ImpChargerID] like @ImpChargerID ");
                SqlParameter param_ImpChargerID = new SqlParameter("@ImpChargerID", SqlDbType.VarChar, 32);
                param_ImpChargerID.Value = ImpChargerID;
                paramList.Add(param_ImpChargerID);
            }
            

            if (ImpAddDeadline != null)
            {
                strSql.Append(" AND [ImpAddDeadline] = @ImpAddDeadline ");
                SqlParameter param_ImpAddDeadline = new SqlParameter("@ImpAddDeadline", SqlDbType.DateTime);
                param_ImpAddDeadline.Value = ImpAddDeadline;
                paramList.Add(param_ImpAddDeadline);
            }


            if (ExpenseTotal != null)
            {
                strSql.Append(" AND [ExpenseTotal] = @ExpenseTotal ");
                SqlParameter param_ExpenseTotal = new SqlParameter("@ExpenseTotal", SqlDbType.Decimal, 5);
                param_ExpenseTotal.Value = ExpenseTotal;
                paramList.Add(param_ExpenseTotal);
            }


            if (!string.IsNullOrWhiteSpace(Remark))
            {
                strSql.Append(" AND [Remark] like @Remark ");
                SqlParameter param_Remark = new SqlParameter("@Remark", SqlDbType.VarChar, 256);
                param_Remark.Value = Remark;
                paramList.Add(param_Remark);
            }
            

            if (SrcID != null)
            {
                strSql.Append(" AND [SrcID] = @SrcID ");
                SqlParameter param_SrcID = new SqlParameter("@SrcID", SqlDbType.UniqueIdentifier, 16);
                param_SrcID.Value = SrcID;
                paramList.Add(param_SrcID);
            }


            if (!string.IsNullOrWhiteSpace(Creator))
            {
                strSql.Append(" AND [Creator] like @Creator ");
                SqlParameter param_Creator = new SqlParameter("@Creator", SqlDbType.VarChar, 32);
                param_Creator.Value = Creator;
                paramList.Add(param_Creator);
            }


            // Leaving DelSign null returns rows of every DelSign value.
            if (DelSign != null)
            {
                strSql.Append(" AND [DelSign] = @DelSign ");
                SqlParameter param_DelSign = new SqlParameter("@DelSign", SqlDbType.Int, 4);
                param_DelSign.Value = DelSign;
                paramList.Add(param_DelSign);
            }


            if (AddTime != null)
            {
                strSql.Append(" AND [AddTime] = @AddTime ");
                SqlParameter param_AddTime = new SqlParameter("@AddTime", SqlDbType.DateTime);
                param_AddTime.Value = AddTime;
                paramList.Add(param_AddTime);
            }


            if (IsSearchupdate_time)
            {
                if (UpdateTime != null)
                {
                    strSql.Append(" AND [UpdateTime] = @UpdateTime ");
                    SqlParameter param_UpdateTime = new SqlParameter("@UpdateTime", SqlDbType.DateTime);
                    param_UpdateTime.Value = UpdateTime;
                    paramList.Add(param_UpdateTime);
                }
                else
                {
                    strSql.Append(" AND [UpdateTime] is null ");
                }
            }


            if (IsSearchupdate_person)
            {
                if (string.IsNullOrWhiteSpace(UpdatePerson))
                {
                    strSql.Append(" AND [UpdatePerson] is null ");
                }
                else
                {
                    strSql.Append(" AND [UpdatePerson] like @UpdatePerson ");
                    SqlParameter param_UpdatePerson = new SqlParameter("@UpdatePerson", SqlDbType.VarChar, 32);
                    param_UpdatePerson.Value = UpdatePerson;
                    paramList.Add(param_UpdatePerson);
                }
            }


            if (ViewFormId != null)
            {
                strSql.Append(" AND [ViewFormId] = @ViewFormId ");
                SqlParameter param_ViewFormId = new SqlParameter("@ViewFormId", SqlDbType.UniqueIdentifier, 16);
                param_ViewFormId.Value = ViewFormId;
                paramList.Add(param_ViewFormId);
            }


            if (EditFormId != null)
            {
                strSql.Append(" AND [EditFormId] = @EditFormId ");
                SqlParameter param_EditFormId = new SqlParameter("@EditFormId", SqlDbType.UniqueIdentifier, 16);
                param_EditFormId.Value = EditFormId;
                paramList.Add(param_EditFormId);
            }


            // The Xml parameter and the NVARCHAR(MAX) casts behave as in Search: malformed XML
            // fails the command and matching is on serialized text.
            if (IsSearchExtendData)
            {
                if (!string.IsNullOrWhiteSpace(ExtendData))
                {
                    strSql.Append(" AND CAST([ExtendData] AS NVARCHAR(MAX)) = CAST(@ExtendData AS NVARCHAR(MAX)) ");
                    SqlParameter param_ExtendData = new SqlParameter("@ExtendData", SqlDbType.Xml,-1);
                    param_ExtendData.Value = ExtendData;
                    paramList.Add(param_ExtendData);
                }
                else
                {
                    strSql.Append(" AND [ExtendData] is null ");
                }
            }
            
            if (SumPublishState != null)
            {
                strSql.Append(" AND [SumPublishState] = @SumPublishState ");
                SqlParameter param_SumPublishState = new SqlParameter("@SumPublishState", SqlDbType.Int, 4);
                param_SumPublishState.Value = SumPublishState;
                paramList.Add(param_SumPublishState);
            }


            if (RecitifyState != null)
            {
                strSql.Append(" AND [RecitifyState] = @RecitifyState ");
                SqlParameter param_RecitifyState = new SqlParameter("@RecitifyState", SqlDbType.Int, 4);
                param_RecitifyState.Value = RecitifyState;
                paramList.Add(param_RecitifyState);
            }


            if (PlanLife != null)
            {
                strSql.Append(" AND [PlanLife] = @PlanLife ");
                SqlParameter param_PlanLife = new SqlParameter("@PlanLife", SqlDbType.Int, 4);
                param_PlanLife.Value = PlanLife;
                paramList.Add(param_PlanLife);
            }


            // As in Search, one parameter array feeds both the paging helper and the execution,
            // and the DataTable is returned as the view's columns without mapping.
            SqlParameter[] paramArray = paramList.ToArray();
            var fSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paramArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(fSql, paramArray);
        }


        /// <summary>
        /// 查询计划管理：获取整张计划树的维护列表
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="yearinfo"></param>
        /// <param name="monthinfo"></param>
        /// <param name="company"></param>
        /// <param name="LevelPlanIDs"></param>
        /// <param name="CompanyType"></param>
        /// <param name="serchtext"></param>
        /// <returns></returns>
        public T[] GetAmcListMC<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext)
             where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new()
        {
            // Lists published, not-deleted rows for one year or one month, limited to the given
            // level plans and company types and to rows the company hosts or implements. No paging
            // is applied, so every matching row is loaded at once.
            StringBuilder sql = new StringBuilder();
            var parameters = new List<SqlParameter>();
            sql.Append(" SELECT * ");
            sql.Append(" FROM [viTraMS_PlanMonth_DetailAllInfo] ");
            // PublishId IS NOT NULL keeps published rows only; GetAmcListA and GetAmcListCs test
            // IS NULL, so these lists split rows by publish state.
            sql.Append(" WHERE [PublishId] IS NOT NULL AND [DelSign]=0 ");
            // monthinfo -1 selects the whole year; any other value also requires that month. With
            // monthinfo 5 the text becomes ' AND [MonthInfo]=5 AND [YearInfo]=' followed by
            // yearinfo; the {1} placeholder comes first in the format string, so the argument
            // order is year then month.
            if (monthinfo == -1)
            { sql.AppendFormat(" AND [YearInfo]={0} ", yearinfo); }
            else
            { sql.AppendFormat(" AND [MonthInfo]={1} AND [YearInfo]={0} ", yearinfo, monthinfo); }
            // GetSqlInValues turns each sequence into the text placed inside IN (...). Unlike
            // GetAmcListA, both clauses are appended even when LevelPlanIDs or CompanyType is
            // null, so the query then depends on what GetSqlInValues returns for null.
            sql.AppendFormat(" AND [LevelPlanId] IN ({0}) ", SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), LevelPlanIDs));
            sql.AppendFormat(" AND [CompanyType] IN ({0}) ", SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), CompanyType));
            // company matches four ways: equal to HostUnitID, a colon-parent of it, equal to
            // ImpleUnitID, or a colon-parent of it. With company 'TID1', a row hosted by 'TID2'
            // but implemented by 'TID1:05' is returned.
            sql.Append(" AND ([HostUnitID]=@company or [HostUnitID] like @company+':%' or [ImpleUnitID]=@company or [ImpleUnitID] like @company+':%' ) ");
            // A null company is bound as string.Empty so the parameter always carries a value;
            // NVarChar is declared without a size, so the size is taken from the value.
            parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@company", SqlValue = company ?? string.Empty });

            // This ExecuteDataTable overload takes the List<SqlParameter> directly; no paging text
            // wraps the query.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql.ToString(), parameters);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(dt);
        }
        /// <summary>
        /// 查询计划管理：首次上报的计划列表
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="yearinfo"></param>
        /// <param name="company"></param>
        /// <param name="LevelPlanIDs"></param>
        /// <param name="CompanyType"></param>
        /// <param name="serchtext"></param>
        /// <returns></returns>
        public T[] GetAmcListA<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext)
             where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new()
        {
            // Lists unpublished, not-deleted rows whose AMC record has type 'A', for one year or
            // one month, with the same company rule as GetAmcListMC. It also returns a computed
            // Three_Teams column read from ExtendData.
            StringBuilder sql = new StringBuilder();
            var parameters = new List<SqlParameter>();
            // ExtendData.value takes the first /root/Three_Teams element as nvarchar(1024); rows
            // without that element get NULL. This call requires ExtendData to be an xml column,
            // and the alias becomes an extra column that DataTableToArray<T> receives beside the
            // view's columns.
            sql.Append(" SELECT *,ExtendData.value(' (/root/Three_Teams)[1] ', ' nvarchar(1024) ') as Three_Teams ");
            sql.Append(" FROM [viTraMS_PlanMonth_DetailAllInfo] ");
            // PublishId IS NULL keeps only rows without a publish record; published rows are
            // listed by GetAmcListMC instead.
            sql.Append(" WHERE [PublishId] IS NULL AND [DelSign]=0 ");
            // Same monthinfo -1 convention as GetAmcListMC; the leading space is missing here,
            // which is harmless because the previous fragment ends with one.
            if (monthinfo == -1)
            { sql.AppendFormat("AND [YearInfo]={0} ", yearinfo); }
            else
            { sql.AppendFormat(" AND [MonthInfo]={1} AND [YearInfo]={0} ", yearinfo, monthinfo); }
            // Each IN clause is added only when its sequence is not null; passing null for
            // LevelPlanIDs or CompanyType removes that restriction entirely instead of matching
            // nothing.
            if (LevelPlanIDs != null) sql.AppendFormat(" AND [LevelPlanId] IN ({0}) ", SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), LevelPlanIDs));
            if (CompanyType != null) sql.AppendFormat(" AND [CompanyType] IN ({0}) ", SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), CompanyType));
            // A null company becomes string.Empty before binding, as in GetAmcListMC.
            sql.Append(" AND ([HostUnitID]=@company or [HostUnitID] like @company+':%' or [ImpleUnitID]=@company or [ImpleUnitID] like @company+':%' ) ");
            parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@company", SqlValue = company ?? string.Empty });
            // AddModifyCancelId IS NOT NULL together with type 'A' keeps rows that carry an AMC
            // record of that type; rows with no AMC record are excluded even when unpublished.
            sql.Append(" AND [AddModifyCancelId] IS NOT NULL AND [AddModifyCancelType]='A' ");

            // The joined Three_Teams column travels in the same DataTable that DataTableToArray<T>
            // maps.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql.ToString(), parameters);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(dt);
        }
        /// <summary>
        /// 查询计划管理：取消的计划列表
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="yearinfo"></param>
        /// <param name="monthinfo"></param>
        /// <param name="company"></param>
        /// <param name="LevelPlanIDs"></param>
        /// <param name="CompanyType"></param>
        /// <param name="serchtext"></param>
        /// <returns></returns>
        public T[] GetAmcListCs<T>(string customerToken, int yearinfo, int monthinfo, string company, IEnumerable<Guid> LevelPlanIDs, IEnumerable<string> CompanyType, string serchtext)
             where T : TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo, new()
        {
            // Lists unpublished, not-deleted rows whose AMC record has type 'Cs' for a single
            // month of a year, with the same level plan, company type and company rules as
            // GetAmcListMC.
            StringBuilder sql = new StringBuilder();
            var parameters = new List<SqlParameter>();
            sql.Append(" SELECT * ");
            sql.Append(" FROM [viTraMS_PlanMonth_DetailAllInfo] ");
            sql.Append(" WHERE [PublishId] IS NULL AND [DelSign]=0 ");
            // There is no -1 branch here: monthinfo -1 becomes [MonthInfo]=-1 and returns only
            // rows stored with that month value.
            sql.AppendFormat(" AND [MonthInfo]={1} AND [YearInfo]={0} ", yearinfo, monthinfo);

            // Both IN clauses are always appended, as in GetAmcListMC, so a null sequence is
            // passed straight to GetSqlInValues.
            sql.AppendFormat(" AND [LevelPlanId] IN ({0}) ", SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), LevelPlanIDs));
            sql.AppendFormat(" AND [CompanyType] IN ({0}) ", SqlHelper_Extend.GetSqlInValues(DBConnection.GetSqlHelper(customerToken), CompanyType));
            sql.Append(" AND ([HostUnitID]=@company or [HostUnitID] like @company+':%' or [ImpleUnitID]=@company or [ImpleUnitID] like @company+':%' ) ");
            parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@company", SqlValue = company ?? string.Empty });
            // The type test is exact equality with 'Cs', so unlike LIKE in Search it uses no
            // pattern matching.
            sql.Append(" AND [AddModifyCancelId] IS NOT NULL AND [AddModifyCancelType]='Cs' ");
            

            // No paging; the full list is loaded and mapped to T.
            DataTable dt = DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(sql.ToString(), parameters);
            return TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.DetailAllInfo.DataTableToArray<T>(dt);
        }


        public DataTable GetImpList(
        string customerToken, int? yearinfo, string Username,
        int? monthinfo, string CompanyID,
        Guid? levelplanid,
        string CompanyType,
        int? AuditState,
        DateTime? dateBegin, DateTime? dateEnd,
        int? isAnalysis, DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            // Lists month plan rows joined with their implement records, filtered by year, month,
            // implement charge person, date window, host unit, level plan, company type and
            // implement audit state, with an optional AddTime window, then pages the result
            // through DoPageInfo.
            var strSql = new StringBuilder();

            // The plain JOIN drops plan rows that have no live implement record; matching is by
            // the view's OldPMDID against the implement's ResolveDetailId with DeleteSign 0. The
            // implement's AuditState is renamed IMPAuditState so it does not collide with the
            // view's AuditState in [ALLINFO].*.
            strSql.Append(@"
 SELECT IMPINFO.TrainProgramId, [IMPINFO].[ImpId],[IMPINFO].[AuditState] AS  [IMPAuditState],[ALLINFO].* FROM
[viTraMS_PlanMonth_DetailAllInfo][ALLINFO]   JOIN tdTraMS_TrainImplement [IMPINFO]
ON[ALLINFO].[OldPMDID] = [IMPINFO].ResolveDetailId AND[IMPINFO].[DeleteSign] = 0 "
            );
            strSql.AppendFormat(@" Where [ALLINFO].[DelSign] = 0 ", yearinfo);

            var parameters = new List<SqlParameter>();
            // The year filter is bound through SqlParameter(name, value), so its type is inferred
            // from the value; it is skipped when yearinfo is null.
            if (yearinfo.HasValue)
            {
                strSql.Append(" and [YearInfo]=@YearInfo  ");
                parameters.Add(new SqlParameter("@YearInfo", yearinfo));
            }

            // The bracketed OR group is always added. The first branch keeps published rows that
            // have no AMC record, or have an 'M' record with AMCAuditState 1 and the PlanMonthId
            // written in the text; the second and third keep unpublished rows whose 'A' or 'Cs'
            // record has AMCAuditState 1.
            strSql.Append(" AND ( ");
            strSql.Append(" ( [PublishID] IS NOT NULL AND ([AddModifyCancelId] IS NULL OR ([AddModifyCancelType] = 'M' AND [ALLINFO].[AMCAuditState] = 1 and PlanMonthId = '00000000-0000-0000-0000-000000000000' ))) ");
            strSql.Append(" OR ");
            strSql.Append(" ( [PublishID] IS NULL AND [AddModifyCancelId] IS NOT NULL AND [AddModifyCancelType]='A' AND [AMCAuditState]=1 ) ");
            strSql.Append(" OR ");
            strSql.Append(" ( [PublishID] IS NULL AND [AddModifyCancelId] IS NOT NULL AND [AddModifyCancelType]='Cs' AND [AMCAuditState]=1 ) ");
            strSql.Append(" ) ");


            // Username must equal ImpChargerID exactly; PlanChargerID is not consulted here,
            // unlike the List<int> overload.
            if (!string.IsNullOrWhiteSpace(Username))
            {
                strSql.Append(" AND [ImpChargerID]=@Username ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@Username", SqlValue = Username });
            }
            // The month is formatted into the text as a number rather than bound as a parameter.
            if (monthinfo.HasValue)
                strSql.AppendFormat(" AND [MonthInfo]={0}  ", monthinfo);

            #region 时间查询 /开始时间 范围/所有条件都不符合 
            // dateBegin and dateEnd bound different columns: DateBegin >= @start and DateEnd <=
            // @end, so a row must start and finish inside the window. With a window from the 1st
            // to the 30th, a plan running from the 28th to the 2nd of the next month is excluded
            // because its end lies past @end. Each bound applies alone when only one is given.
            if (dateBegin != null)
            {
                strSql.Append(" And DateBegin >= @start  ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.DateTime, ParameterName = "@start", SqlValue = dateBegin });
            }
            if (dateEnd != null)
            {
                strSql.Append(" And dateEnd <= @end  ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.DateTime, ParameterName = "@end", SqlValue = dateEnd });
            }
            #endregion
            #region 单位串查询  CompanyID,TID1/TID1:xx/TID1:xx:xx/ TID1:xx:xx:xx|TID2... 
            // Host unit uses the exact-or-colon-child rule; ImpleUnitID is not considered here,
            // unlike GetAmcListMC.
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND ([HostUnitID]=@CompanyID or [HostUnitID] like @CompanyID+':%') ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@CompanyID", SqlValue = CompanyID });
            }
            #endregion


            #region 按统计时间查询
            // The AddTime window applies only when isAnalysis equals 1; null or any other value
            // ignores beginTime and endTime. The range is half open, beginTime inclusive and
            // endTime exclusive, so two calls bounded by the first instants of consecutive months
            // never count a row twice.
            if (isAnalysis.HasValue && isAnalysis.GetValueOrDefault() == 1)
            {
                #region 查询时间范围 beginTime=Ｚｕｉ 小开始时间  endTime最大结束时间
                if (beginTime != null)
                {
                    strSql.Append(" And ALLINFO.AddTime >= @beginTime  ");
                    parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.DateTime, ParameterName = "@beginTime", SqlValue = beginTime });
                }
                if (endTime != null)
                {
                    strSql.Append(" And ALLINFO.AddTime < @endTime  ");
                    parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.DateTime, ParameterName = "@endTime", SqlValue = endTime });
                }

                #endregion
            }
            #endregion

            #region 条件筛选

            // levelplanid is written into the text in quotes using the Guid's default format, and
            // the server converts that literal for the comparison.
            if (levelplanid != null)
                strSql.AppendFormat(" AND [LevelPlanId]='{0}'  ", levelplanid.Value);
            // CompanyType here is exact equality, not the LIKE used by Search.
            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND [CompanyType]=@CompanyType  ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@CompanyType", SqlValue = CompanyType });
            }
            #region 查询状态 0  3审核中 ，4开班中，5培训中
            // This tests the implement's AuditState from the joined table, not the view's
            // AuditState, and writes the number into the text.
            if (AuditState != null)
                strSql.AppendFormat(" AND IMPINFO.[AuditState]={0} ", AuditState.Value);
            #endregion
            #endregion

            // The built text and the parameters go to DoPageInfo together with pageInfo, and the
            // same parameters accompany the returned text into ExecuteDataTable.
            string querySql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray(), pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken)
                .ExecuteDataTable(querySql, parameters.ToArray());
            return dt;

        }

        public DataTable GetNoPublishList(
string customerToken, int? yearinfo, string Username,
int? monthinfo, string CompanyID, Guid? levelplanid,
string CompanyType, int? AuditState,
DateTime? dateBegin, DateTime? dateEnd, int? isAnalysis,
            DateTime? beginTime, DateTime? endTime, PageInfo pageInfo)
        {
            // Builds plan detail rows from the base tables instead of the view: for each original
            // detail it returns the newer detail rows that name it in SrcID, along with the
            // original's publish and AMC data, optionally limited by a date window and a host
            // unit, and paged through DoPageInfo.
            var strSql = new StringBuilder();
            // The aliases give the result the view's column names: OldPMDID is the original
            // detail's id, AMCAuditState is the AMC record's state, and every remaining column
            // comes from NEWDETAIL.
            strSql.Append(@" SELECT   [PUBLISH].[PublishID], [AMC].[AddModifyCancelId], [AMC].[AddModifyCancelType], [AMC].[AuditState] AS [AMCAuditState], [AMC].[Reason], [DETAIL].[PlanMonthDetailId] AS [OldPMDID], [NEWDETAIL].*  ");
            // All three joins are LEFT JOINs filtered on DelSign 0 inside their ON clauses, so a
            // deleted AMC, publish or newer detail row simply fails to attach instead of removing
            // the original detail.
            strSql.Append(@"FROM      [tdTraMS_PlanMonthDetail] [DETAIL] LEFT JOIN [tdTraMS_PlanMonthAMCInfo][AMC] ON[DETAIL].[PlanMonthDetailId] = [AMC].[PlanMonthDetailId] AND [AMC].[DelSign] = 0 LEFT JOIN [tdTraMS_PlanMonthPublish][PUBLISH] ON[DETAIL].[PlanMonthDetailId] = [PUBLISH].[PlanMonthDetailId] AND [PUBLISH].[DelSign] = 0 LEFT JOIN [tdTraMS_PlanMonthDetail][NEWDETAIL] ON[NEWDETAIL].[SrcID] = [DETAIL].[PlanMonthDetailId] AND [NEWDETAIL].[DelSign] = 0");
            // A row qualifies when it is published with an 'M' AMC record whose AuditState is not
            // 2, or when it is unpublished. Requiring [NEWDETAIL].DateBegin to be non-null also
            // drops originals with no attached newer detail, since an unmatched left join yields
            // NULL there.
            strSql.Append(@"WHERE  (( [PUBLISH].[PublishID] IS NOt NUll and [AMC].[AddModifyCancelType]='M' And  [AMC].[AuditState] <>2) Or([PUBLISH].[PublishID] IS NULL)) And  [NEWDETAIL].DateBegin is not null ");

            var parameters = new List<SqlParameter>();

            #region 查看培训项目的时间查询 /开始时间 范围/所有条件都不符合 
            // The window filter needs both bounds; with only one given, no date filter is added. A
            // row matches when its DateBegin or its DateEnd falls inside the window, so a plan
            // starting before @start and ending after @end matches neither branch and is left out.
            if (dateBegin != null && dateEnd != null)
            {
                strSql.Append(" And  (([NEWDETAIL].DateBegin >= @start and [NEWDETAIL].DateBegin <= @end) ");
                strSql.Append(" or ");
                strSql.Append(" ([NEWDETAIL].DateEnd >= @start and [NEWDETAIL].DateEnd <= @end)) ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.DateTime, ParameterName = "@start", SqlValue = dateBegin });
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.DateTime, ParameterName = "@end", SqlValue = dateEnd });

            }
            #endregion

            #region 单位串查询  CompanyID,TID1/TID1:xx/TID1:xx:xx/ TID1:xx:xx:xx|TID2... 
            // CompanyID is tested against the newer detail's HostUnitID with the
            // exact-or-colon-child rule.
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND ([NEWDETAIL].[HostUnitID]=@CompanyID or [NEWDETAIL].[HostUnitID] like @CompanyID+':%') ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@CompanyID", SqlValue = CompanyID });
            }
            #endregion

            // Paging and execution use the same parameters, as in the first GetImpList overload.
            string querySql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql.ToString(), parameters.ToArray(), pageInfo);
            DataTable dt = DBConnection.GetSqlHelper(customerToken)
                .ExecuteDataTable(querySql, parameters.ToArray());
            return dt;

        }

        public DataTable GetImpList(
       string customerToken, int yearinfo, string Username,
       List<int> monthinfo, string CompanyID,
       Guid? levelplanid,
       string CompanyType, int? MAAuditState)
        {
            // Lists month plan rows with their implement record, if any, and a student count,
            // filtered by AMC audit state, user, a set of months, company, level plan and company
            // type. The query is not paged.
            var strSql = new StringBuilder();

            // ISNULL turns a missing student count into 0, so rows with no implement or no
            // students show StudentSum 0 instead of NULL.
            strSql.Append(@" SELECT [IMPINFO].[ImpId],[IMPINFO].[AuditState] AS [IMPAuditState],ISNULL( impstudentsum.StudentSum,0) AS StudentSum,[ALLINFO].* ");
            strSql.Append(@" FROM [viTraMS_PlanMonth_DetailAllInfo] [ALLINFO] ");
            // The LEFT JOIN keeps plan rows that have no implement record; their ImpId and
            // IMPAuditState come back NULL. Matching is on OldPMDID against the implement's PID
            // with del_sign 0.
            strSql.Append(@" LEFT JOIN [tdTraMS_Implement_Info] [IMPINFO] ON [ALLINFO].[OldPMDID] = [IMPINFO].[PID] AND [IMPINFO].[del_sign]=0 ");
            // The subquery counts, per ImpId, the student rows joined to its periods;
            // COUNT(student.PeriodID) skips NULLs, so a period with no students adds 0. An
            // implement with two periods of 3 and 4 students gets StudentSum 7.
            strSql.Append(@"LEFT JOIN  (select period.ImpId,COUNT(student.PeriodID) StudentSum  from tdTraMS_Implement_Period period left join tdTraMS_Implement_Student student on period.PeriodID=student.PeriodID group by period.ImpId) impstudentsum on impstudentsum.ImpId=[IMPINFO].ImpID ");
            strSql.Append(@" WHERE [ALLINFO].DelSign=0 ");
            var parameters = new List<SqlParameter>();


            #region 查询状态 0  3审核中 ，4开班中，5培训中
            // The publish/AMC group applies only when MAAuditState has a value, and one
            // @AMCAuditState parameter serves both branches. With MAAuditState null, rows of every
            // publish and AMC state are returned; unlike the paged overload there is no 'Cs'
            // branch.
            if (MAAuditState.HasValue)
            {
                strSql.Append(" AND ( ");
                strSql.Append(" ( [PublishID] IS NOT NULL AND ([AddModifyCancelId] IS NULL OR ([AddModifyCancelType] = 'M' AND [ALLINFO].[AMCAuditState] = @AMCAuditState ))) ");
                strSql.Append(" OR ");
                strSql.Append(" ( [PublishID] IS NULL AND [AddModifyCancelId] IS NOT NULL AND [AddModifyCancelType]='A' AND [AMCAuditState]=@AMCAuditState ) ");
                strSql.Append(" ) ");
                parameters.Add(new SqlParameter("@AMCAuditState", MAAuditState));
            }


            #endregion


            // Username matches the implement charge person or the plan charge person, so a user
            // sees rows assigned to them in either role.
            if (!string.IsNullOrWhiteSpace(Username))
            {
                strSql.Append(" AND ([ImpChargerID]=@Username OR [PlanChargerID]=@Username )");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@Username", SqlValue = Username });
            }
            #region 月份筛选
            // An empty or null month list adds no month filter, so every month is returned rather
            // than none.
            if (monthinfo != null && monthinfo.Count > 0)
            {
                bool n_start = true;
                strSql.AppendFormat(@" AND ( ");
                foreach (var month in monthinfo)
                {

                    // n_start suppresses OR before the first month; months 3 and 5 produce ' AND (
                    // [MonthInfo]=3   OR  [MonthInfo]=5   ) '. Each month is an int formatted into
                    // the text.
                    strSql.AppendFormat((n_start ? "" : " OR ") + " [MonthInfo]={0}  ", month);
                    n_start = false;
                }
                strSql.AppendFormat(@" ) ");
            }
            #endregion
            #region 单位串查询  CompanyID,TID1/TID1:xx/TID1:xx:xx/ TID1:xx:xx:xx|TID2... 
            // CompanyID matches host or implementing unit by the exact-or-colon-child rule, as in
            // GetAmcListMC.
            if (!string.IsNullOrWhiteSpace(CompanyID))
            {
                strSql.Append(" AND ([HostUnitID]=@CompanyID or [HostUnitID] like @CompanyID+':%' or [ImpleUnitID]=@CompanyID or [ImpleUnitID] like @CompanyID+':%' ) ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@CompanyID", SqlValue = CompanyID });
            }
            #endregion

            #region 条件筛选

            // levelplanid is written in quotes in the Guid's default format, as in the paged
            // overload.
            if (levelplanid.HasValue)
                strSql.AppendFormat(" AND [LevelPlanId]='{0}'  ", levelplanid.Value);
            if (!string.IsNullOrWhiteSpace(CompanyType))
            {
                strSql.Append(" AND [CompanyType]=@CompanyType  ");
                parameters.Add(new SqlParameter() { SqlDbType = SqlDbType.NVarChar, ParameterName = "@CompanyType", SqlValue = CompanyType });
            }

            #endregion

            // The whole result is loaded at once, with parameters passed as an array.
            DataTable dt = DBConnection.GetSqlHelper(customerToken)
                .ExecuteDataTable(strSql.ToString(), parameters.ToArray());
            return dt;

        }

        public DataTable GetImplementNum(string customerToken, PageInfo pageInfo)
        {
            // Returns one row per implement record with its state, plan detail id, host unit,
            // summed class hours and cost of its periods, and its count of students with DelSign
            // 0, paged through DoPageInfo with no parameters.
            var strSql = new StringBuilder();
            var parameters = new List<SqlParameter>();

            // info.DeleteSign=0 sits in the ON clause of the LEFT JOIN, so it decides which
            // periods attach, not which implement rows appear; an implement with another
            // DeleteSign value still returns, with CountClassHour and Cost of 0. ISNULL turns sums
            // over no periods into 0.
            strSql.Append(@"  select info.AuditState,info.PMID,info.ImpId,detail.HostUnitID,ISNULL(SUM(perioder.CountClassHour),0) as CountClassHour,ISNULL(SUM(perioder.Cost),0) as Cost,(select COUNT(StudentId) from tdTraMS_Implement_Student where ImpId=info.ImpId and DelSign=0) as planNum from tdTraMS_Implement_Info info left join tdTraMS_Implement_Period perioder on info.ImpId=perioder.ImpId and info.DeleteSign=0 left join tdTraMS_PlanMonthDetail detail on info.PMID=detail.PlanMonthDetailId where 1=1 ");
            // Grouping by detail.DelSign as well as the selected keys means the group is split by
            // the detail's DelSign value, although that column is not in the result.
            strSql.Append(" group by info.AuditState, info.PMID, info.ImpId, detail.HostUnitID,detail.DelSign  ");
            var paramArray = parameters.ToArray();
            // An empty parameter array is still passed so DoPageInfo and ExecuteDataTable receive
            // the same, empty, set.
            var fSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paramArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(fSql, paramArray);
        }

        public DataTable GetYzImplementNum(string customerToken, PageInfo pageInfo)
        {
            // Returns one row per implement record from tdTraMS_TrainImplement with its plan
            // detail id, host unit, class hours, cost and student count, paged through DoPageInfo
            // with no parameters.
            var strSql = new StringBuilder();
            var parameters = new List<SqlParameter>();

            // The plain JOIN drops implements whose ResolveDetailId matches no plan detail. Hours
            // and cost are summed from the implement row's own columns rather than from periods.
            // planNum counts non-deleted students only when info.AuditState is 1; for any other
            // state the subquery's WHERE is false and planNum is 0.
            strSql.Append(@"   select info.AuditState,info.ResolveDetailId as PMID,info.ImpId,detail.HostUnitID,ISNULL(SUM(info.CountClassHour),0) as CountClassHour,ISNULL(SUM(info.Cost),0) as Cost,
  (select COUNT(StudentId) from tdTraMS_TrainImpStudent  where TrainImpId = info.ImpId and DelSign = 0 and info.AuditState=1) as planNum from
  tdTraMS_TrainImplement info   join
  tdTraMS_PlanMonthDetail detail on info.ResolveDetailId = detail.PlanMonthDetailId  group by info.AuditState, info.ResolveDetailId, info.ImpId, detail.HostUnitID, detail.DelSign  ");
            var paramArray = parameters.ToArray();
            // As in GetImplementNum, the empty parameter array is passed to both the paging helper
            // and the execution.
            var fSql = SqlHelper_Extend.DoPageInfo(DBConnection.GetSqlHelper(customerToken), strSql, paramArray, pageInfo);
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(fSql, paramArray);
        }

        public DataTable GetYzMonthTrainProgram(string customerToken)
        {
            // Returns, per month and per Three_Teams value, how many distinct students and
            // distinct plan details belong to 'A' plan rows that have an approved, not-deleted
            // implement. The query takes no arguments besides the token.
            var strSql = new StringBuilder();

            // The inner WHERE tests Implement and student columns, so the LEFT JOINs act as inner
            // joins: a plan without an approved implement or without students produces no row.
            // Counting DISTINCT StudentId means a student in two plans of one month counts once
            // for that month; rows with no Three_Teams element are grouped under NULL.
            strSql.Append(@"SELECT  count(DISTINCT(tableNew.StudentId)) as studentCount,tableNew.MonthInfo , count(DISTINCT(tableNew.PlanMonthDetailId)) 
   as planCount,Three_Teams from
   (
 select   student.StudentId,info.MonthInfo,info.PlanMonthDetailId,
 info.ExtendData.value(' (/root/Three_Teams)[1] ', ' nvarchar(1024) ') as Three_Teams
 FROM  viTraMS_PlanMonth_DetailAllInfo info
   left join  tdTraMS_TrainImplement Implement on Implement.PlanDetailId =info.PlanMonthDetailId
  left join  tdTraMS_TrainImpStudent student  on Implement.ImpId=student.TrainImpId 
  where Implement.AuditState=1 and Implement.DeleteSign=0 and student.DelSign=0    and info.DelSign=0 
  and AddModifyCancelType='A'
   )
    as tableNew

  group by tableNew.MonthInfo,Three_Teams
  ");

            // Runs without parameters or paging; this ExecuteDataTable overload takes only the SQL
            // text.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString());

        }


        public DataTable GetYzTrainProgramPlanCount(string customerToken, string Three_Teams)
        {
            // Counts approved implements' year plan links and students, optionally restricted to
            // year details whose ExtendData holds a given Three_Teams value; the result is a
            // single row of three counts.
            var strSql = new StringBuilder();
            var parameters = new List<SqlParameter>();

            // Rows multiply by student, so the counts differ: one year detail with one implement
            // and 3 students gives 3 joined rows, PlanCount 3, NumberCount 1 and StudentCount 3.
            // PlanCount therefore counts joined rows with a year detail, not plans.
            strSql.Append(@"SELECT count(detail.PlanYearDetailId) PlanCount ,count(DISTINCT(detail.PlanYearDetailId)) NumberCount ,count(DISTINCT(student.StudentId)) StudentCount FROM
   tdTraMS_TrainImplement  Imp left join  viTraMS_PlanMonth_DetailAllInfo  monthDetail on  Imp.PlanDetailId= monthDetail.PlanMonthDetailId
");
            // detail.DelSign=0 in the WHERE clause drops implements whose month row has no year
            // detail, since an unmatched LEFT JOIN yields NULL there. Three_Teams is read from the
            // year detail's ExtendData here, while GetYzMonthTrainProgram reads it from the month
            // view.
            strSql.Append(@"left  join  [tdTraMS_PlanYearDetail] detail 
   on  monthDetail.PlanYearDetailId = detail.PlanYearDetailId 
   left join  tdTraMS_TrainImpStudent student  on Imp.ImpId=student.TrainImpId 
   where  Imp.AuditState=1 and  detail.DelSign=0
  ");
            // IsNullOrEmpty is used, so a whitespace-only Three_Teams is still applied as a filter
            // and compared as given.
            if (!string.IsNullOrEmpty(Three_Teams))
            {
                strSql.Append(@"  and detail.ExtendData.value(' (/root/Three_Teams)[1] ', ' nvarchar(1024) ')=@Three_Teams ");
                SqlParameter param_Name = new SqlParameter("Three_Teams", SqlDbType.NVarChar, 32);
                param_Name.Value = Three_Teams;
                parameters.Add(param_Name);
            }
            // The List<SqlParameter> overload runs the query unpaged; with no Three_Teams the list
            // is empty.
            return DBConnection.GetSqlHelper(customerToken).ExecuteDataTable(strSql.ToString(), parameters);

        }
    }
}
