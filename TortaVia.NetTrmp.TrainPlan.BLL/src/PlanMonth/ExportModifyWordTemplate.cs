/*
 * Builds a Word change-order document for one change record: it loads the record, its original
 * plan-month detail and, if one exists, a revision of it, then fills five template fields and
 * saves a .docx under WordTemplate/temp. For type "M" records, it lists each non-default field
 * whose value differs between the revision and the original, labelled with titles from the form's
 * rules. The caller receives the saved file's relative path without its extension.
 */
using TortaVia.NetTrmp.CustomerForm.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.PlanMonth;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace TortaVia.NetTrmp.TrainPlan.BLL.PlanMonth
{
    public class ExportModifyWordTemplate
    {
        //变更单导出模板
        public static string ExportModifyWord(string CustomerToken, Guid AMCID)
        {
            // 默认字段
            string[] defaultKeys = new string[] {
                        "PlanMonthDetailId", "PlanMonthId", "EditFormId", "ViewFormId", "ClassCode",
                        "SumPublishState", "RecitifyState", "AuditState", "PlanLife",
                        "PlanMonthDetailOriginId", "PlanMonthId",
                        "PlanYearDetailId", "OrderNum", "DateBegin", "DateEnd",
                        "Creator", "AddTime", "UpdateTime", "UpdatePerson", "SrcID", "Company",
                        "PlanChargerTime", "ImpAddDeadline"
                    };

            string Temp = "YZModify.docx";
            // The template is resolved against the application base directory, not the current
            // working directory.
            string TempletPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WordTemplate/" + Temp);

            string[] fieldNames = new string[] { "项目名称", "原计划实施时间", "变更性质", "变更原因", "计划变更情况" };



            #region 获取变更原因
            // The change record supplies the reason text, the original detail id used for both
            // lookups below, and the AddModifyCancelType code.
            var model = AMCInfo.GetModel(CustomerToken, AMCID);
            string modify_Reson = model.Reason;
            #endregion

            #region 获取ClassName
            // Takes the first revision with recitifyState 0 that points back to the original item;
            // if none exists, the original item's EditFormId is used.
            var planNewModel = Detail.Search<TortaVia.NetTrmp.TrainPlan.Model.PlanMonth.Detail>(CustomerToken, PlanMonthDetailOriginId: model.PlanMonthDetailId, RecitifyState: 0).FirstOrDefault();
            var planOriginModel = Detail.GetModel(CustomerToken, model.PlanMonthDetailId);

            // The form definition comes from the revision's EditFormId when a revision exists; its
            // rules provide the human-readable titles for changed fields.
            string detailJson = FormInfo.GetModel(planNewModel != null ? planNewModel.EditFormId : planOriginModel.EditFormId).Content;
            var rules = JsonConvert.DeserializeObject<FormModel>(detailJson).Rules;

            string classname = planOriginModel.ClassName;
            #endregion

            #region 获取时间
            // The year comes from the current clock, while the month comes from the original
            // item's MonthInfo; MonthInfo 3 gives "<current year>年3月".
            string fabuTime = DateTime.Now.Year.ToString() + "年" + planOriginModel.MonthInfo.ToString() + "月";
            #endregion

            #region 计划变更情况
            // 第五行段落：调整还是取消
            string editType = "";
            // Any code other than "M" or "C" leaves the nature field empty, and only "M" produces
            // the change list below.
            if (model.AddModifyCancelType == "M")
            {
                editType = "调整";
            }
            else if (model.AddModifyCancelType == "C")
            {
                editType = "取消";
            }

            string editInfo = "";
            if (model.AddModifyCancelType == "M")
            {
                // Both merged objects are flattened into key/value dictionaries; the loop walks
                // the revision's keys and looks each one up in the original's.
                var origindt = ((JToken)planNewModel.ToMergedObject()).ToObject<Dictionary<string, object>>();
                var newdt = ((JToken)planOriginModel.ToMergedObject()).ToObject<Dictionary<string, object>>();
                // 只遍历计划信息中内容
                foreach (var one in origindt)
                {
                    // 排除默认值
                    if (defaultKeys.Contains(one.Key))
                    {
                        // Bookkeeping keys are skipped so that only plan content is compared.
                        continue;
                    }
                    // 如果该属性是一个表单属性
                    if (newdt.ContainsKey(one.Key))
                    {

                        // 比较该项是否有变化
                        string o = newdt[one.Key] == null ? "" : newdt[one.Key].ToString();
                        // Null and empty values both become "", so a change between them is not
                        // reported.
                        string v = one.Value == null ? "" : one.Value.ToString();
                        if (v != o)
                        {
                            foreach (var rule in rules)
                            {
                                // A changed field is listed only if some rule has the same field
                                // name; every matching rule adds its own line.
                                if (rule.field.ToString() == one.Key)
                                {
                                    // The value written is the revision's value, one line per
                                    // change, separated by CRLF.
                                    editInfo += rule.title + "调整为:" + one.Value?.ToString() + "\r\n";
                                }
                            }
                        }
                    }


                }
            }

            #endregion



            // The values must stay in the same order as the field names in fieldNames, since
            // Executefield pairs them by position.
            string[] valuesField = new string[] { classname, fabuTime, editType, modify_Reson,editInfo };


            // Date parts are not zero-padded, so month 3 and day 7 contribute "37" to the name.
            string Temp_Download = "WordTemplate/temp/" + ToFileNamePart(classname) + "变更单" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            string path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, Temp_Download + ".docx");

            var asposeWordHelper = new AsposeWordHelper();
            // The template must be opened before fields are filled and before the document is
            // saved.
            asposeWordHelper.OpenTempelte(TempletPath);
            asposeWordHelper.Executefield(fieldNames, valuesField);

            asposeWordHelper.SaveDoc(path);

            // The returned path is relative and omits ".docx", which is added only to the path
            // used for saving.
            return Temp_Download;

        }

        private static string ToFileNamePart(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
            char[] invalidChars = Path.GetInvalidFileNameChars();
            // Each character that is invalid in a file name becomes '_'; null or empty input is
            // returned unchanged.
            return new string(name.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }
    }
}
