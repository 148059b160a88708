/*
 * Builds the row table for an Excel export of training programmes. PrepareData casts
 * trainingProgram to an IList, creates a fixed set of columns in base.TableValue and adds one row
 * per item, reading each field by property name through GetPropertyValue. For each item it makes
 * separate lookups by that item's TrainingProgramId: implementation records for the completion
 * flag, trainee records for the headcount, and GetTeacher for course arrangements, so every row
 * costs several queries. CustomerToken must be set before PrepareData runs, because the Search
 * calls and GetTeacher all pass it.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Office.Excel;
using NPOI.HSSF.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export
{
    public class ExportData : TortaVia.Office.Excel.Export
    {
        public string CustomerToken { get; set; }

        /// <summary>
        /// Must hold an IList whose items expose every property read by name in PrepareData,
        /// because the cast at the start of PrepareData accepts nothing else.
        /// </summary>
        public object trainingProgram { get; set; }

        protected override bool PrepareData()
        {
            IList trainingProgramList = (IList)trainingProgram;

            // A new table replaces any earlier one, so each call rebuilds the export from scratch.
            // Columns added by name alone are string columns, so the numbers, dates and decimals
            // set below are stored as text, and every SetField key must match one of these names
            // exactly.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("是否按计划完成");
            base.TableValue.Columns.Add("计划类型");
            base.TableValue.Columns.Add("提报人");
            base.TableValue.Columns.Add("所属部门");
            base.TableValue.Columns.Add("培训等级");
            base.TableValue.Columns.Add("培训项目名称");
            base.TableValue.Columns.Add("培训对象");
            base.TableValue.Columns.Add("培训对象类型");
            base.TableValue.Columns.Add("培训形式");
            base.TableValue.Columns.Add("培训内容");
            base.TableValue.Columns.Add("培训人数");
            base.TableValue.Columns.Add("培训天数");
            base.TableValue.Columns.Add("培训学时");
            base.TableValue.Columns.Add("期数");
            base.TableValue.Columns.Add("培训开始日期");
            base.TableValue.Columns.Add("培训结束日期");
            base.TableValue.Columns.Add("主办单位");
            base.TableValue.Columns.Add("联系人电话");
            base.TableValue.Columns.Add("费用");
            base.TableValue.Columns.Add("教师姓名");
            base.TableValue.Columns.Add("教师账号");

            // The counter is incremented before each row is filled, so numbering starts at 1.
            int Xh = 0;
            foreach (object obj in trainingProgramList)
            {
                Xh++;

                // The id is rebuilt from its string form, so the property must hold a Guid or its
                // text, or the Guid constructor throws.
                var trainingProgramId = new Guid(obj.GetPropertyValue("TrainingProgramId").ToString());
                // Only implementations with AuditState 1 that are not deleted count toward
                // completion, so one such record marks the programme as completed.
                var pm = TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.TrainImplement.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImplement>(CustomerToken,
                    TrainProgramId: new Guid?(trainingProgramId), AuditState: 1, DeleteSign: 0);
                var count = pm.Count;
                DataRow dr = base.TableValue.NewRow();
                dr.SetField("序号", Xh);
                dr.SetField("是否按计划完成", count == 0 ? "未完成" : "已完成");
                // Convert.ToInt32 turns a null value into 0, so a missing PlanType gets the same
                // label as 0, and any other number gets the second label.
                dr.SetField("计划类型", Convert.ToInt32(obj.GetPropertyValue("PlanType")) == 0 ? "计划内" : "计划外");
                // The Creator value is passed whole with '|' as the separator, and GetPeopleNames
                // resolves it into names.
                dr.SetField("提报人", People.GetPeopleNames(obj.GetPropertyValue("Creator").ToString(), '|'));
                dr.SetField("所属部门", Company.GetCompanyNameByID(obj.GetPropertyValue("CompanyID").ToString()));
                dr.SetField("培训等级", obj.GetPropertyValue("LevelPlan").ToString());
                dr.SetField("培训项目名称", obj.GetPropertyValue("TrainName").ToString());
                dr.SetField("培训对象", obj.GetPropertyValue("TrainObject").ToString());
                // The null-conditional keeps a missing value as an empty cell instead of throwing.
                dr.SetField("培训对象类型", obj.GetPropertyValue("ObjectAttributes")?.ToString());
                
                var teachingForm = string.Empty;
                // Only the codes "0" to "4" have a label; any other code, or a null value, leaves
                // the cell empty.
                switch (obj.GetPropertyValue("TeachingForm")?.ToString())
                {
                    case "0":
                        teachingForm = "集中讲授";
                        break;
                    case "1":
                        teachingForm = "分散培训";
                        break;
                    case "2":
                        teachingForm = "现场教学";
                        break;
                    case "3":
                        teachingForm = "网络教学";
                        break;
                    case "4":
                        teachingForm = "视频教学";
                        break;
                    default:
                        teachingForm = string.Empty;
                        break;
                }
                dr.SetField("培训形式", teachingForm);
                dr.SetField("培训内容", obj.GetPropertyValue("Content")?.ToString());
                // One trainee query per row, counting only records not deleted (DelSign 0).
                dr.SetField("培训人数", TrainingStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingStudent>(CustomerToken, TrainingProgramId: new Guid?(trainingProgramId), DelSign: 0).Count());
                // Convert.ToDateTime returns DateTime.MinValue for null, so a missing date still
                // yields a value for the day count below.
                var endTime = Convert.ToDateTime(obj.GetPropertyValue("EndTime"));
                var beginTime = Convert.ToDateTime(obj.GetPropertyValue("BeginTime"));
                // Calendar days from start to end inclusive, with times ignored, so a course starting
                // and ending on the same day shows 1 and one running from the 1st to the 3rd shows
                // 3.
                dr.SetField("培训天数", (endTime.Date - beginTime.Date).Days + 1);
                // Convert.ToDecimal turns null into 0, so a missing hour count or cost exports as
                // 0.
                dr.SetField("培训学时", Convert.ToDecimal(obj.GetPropertyValue("CountClassHour")));
                dr.SetField("期数", Convert.ToInt32(obj.GetPropertyValue("PeriodNum")));
                dr.SetField("培训开始日期", beginTime);
                dr.SetField("培训结束日期", endTime);
                dr.SetField("主办单位", obj.GetPropertyValue("HostUnitName"));
                dr.SetField("联系人电话", obj.GetPropertyValue("AppyTel")?.ToString());
                dr.SetField("费用", Convert.ToDecimal(obj.GetPropertyValue("Cost")));
                // GetTeacher runs its own course-arrangement query for this programme, and the two
                // strings it returns fill the last two columns.
                var TT = GetTeacher(CustomerToken, trainingProgramId);
                dr.SetField("教师姓名", TT.GetPropertyValue("teacher"));
                dr.SetField("教师账号",TT.GetPropertyValue("teacherId"));

                base.TableValue.Rows.Add(dr);
            }

            // Returns true on every path that finishes the loop.
            return true;
        }
        /// <summary>
        /// 获取教师姓名和账号
        /// </summary>
        /// <param name="CustomerToken"></param>
        /// <param name="TrainingProgramId"></param>
        /// <returns></returns>
        public object GetTeacher(String CustomerToken, Guid TrainingProgramId)
        {
            string teacher = string.Empty;
            string teacherId = string.Empty;

            // An empty id returns two empty strings without running the query.
            if (TrainingProgramId == Guid.Empty)
                return new { teacher, teacherId };

            List<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement> listCourse = TrainingCourseArrangement.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement>(CustomerToken, null, new Guid?(TrainingProgramId), null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);

            foreach (TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement oPort in listCourse)
            {
                // TeacherType 0 gets the first label, and every other value gets the second.
                string str = oPort.TeacherType == 0 ? "内聘" : "外聘";
                // Each course adds one entry ending in a comma, so two arrangements give
                // "name1(label),name2(label)," and "id1,id2,". Names and ids stay in the same
                // order, and a teacher on several courses appears once per course.
                teacher = teacher  + oPort.TeacherName + "(" + str + "),";
                teacherId =teacherId + oPort.TeacherId  + ",";
            }

            return new { teacher, teacherId };
        }
    }
}
