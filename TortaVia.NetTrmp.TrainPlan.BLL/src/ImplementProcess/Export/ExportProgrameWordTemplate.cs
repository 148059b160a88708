/*
 * Builds a Word report for one training program by filling a .docx template under the
 * application's WordTemplate folder and saving the result under WordTemplate/temp. It loads the
 * program, its plan-detail record and the people and location those reference, then turns them
 * into two parallel lists of field names and values. Each course arrangement of the program adds
 * eight more pairs whose names carry the course's 1-based position, and short lists are padded
 * with blank courses up to eight. The pairs go to AsposeWordHelper in open, fill, save order.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export
{
    public class ExportProgrameWordTemplate
    {
        /// <summary>
        /// Returns the relative path of the saved report without its ".docx" extension; the file
        /// itself is that path plus ".docx" under the application base directory.
        /// </summary>
        public static string ExportPrograme(string CustomerToken, Guid ProgramId)
        {
            string tempPath = "YZOpenClassReport.docx";
            // The template is read from a fixed location relative to the base directory, so the
            // report fails if that file is absent.
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WordTemplate/" + tempPath);
            Dictionary<string, string> tempValue = new Dictionary<string, string>();

            #region    培训计划信息查询
            // Everything below reads from this model, so the program must exist for the given
            // token and id.
            var queryModel = TrainingProgram.GetModel(CustomerToken, ProgramId);
            // Names pair with tableValues by position, so adding, removing or reordering an entry
            // in one list needs the same change in the other.
            List<string> tableNames = new List<string>{"项目名称",
                "开班单位",
                "培训目的",
                "培训对象",
                "培训形式",
                "培训地点",
                "开始时间",
                "结束时间",
                "培训人数",
                "培训期数",
                "培训学时",
                "责任单位联系人",
                "实施单位联系人",
                "联系电话",
            };
            // The merged object supplies the CourseName, TrainTarger and TrainObject entries read
            // below by key.
            var Detail = queryModel.ToMergedObject();
            var CourseName = Detail["CourseName"];
            var TrainingAgency = Company.GetCompanyNameByID(queryModel.PlanCompany);
            var IsOnlineLocation = queryModel.IsOnlineLocation;
            string TrainingLocation = "";

            var TrainTarger = Detail["TrainTarger"];
            // The plan-detail record gives the trainee count, term count, class hours, phone and
            // the two people ids.
            var rsp = PlanMonth.Detail.GetModel(CustomerToken, queryModel.PlanDetailId);
            var RspDetail = rsp.ToMergedObject();
            var TrainObject = Detail["TrainObject"];
            string PlanChargerName = People.GetModel(RspDetail["PlanChargerID"].ToString()).Name;
            string onLineManager = People.GetModel(RspDetail["ClassManagerId"].ToString()).Name;
            // When IsOnlineLocation is 0 TrainingLocation holds a room id that must parse as a
            // Guid, or Guid.Parse throws; any other value is shown as stored text.
            if (IsOnlineLocation == 0)
            {
                TrainingLocation = ComputerRoom.Room.GetModel(CustomerToken, Guid.Parse(queryModel.TrainingLocation)).RoomName;
            }
            else
            {
                TrainingLocation = queryModel.TrainingLocation;
            }
            // The fourteen values line up with the fourteen names above; BeginTime and EndTime
            // must have values because .Value is read, and "D" gives the current culture's long
            // date.
            List<string> tableValues = new List<string>{
                queryModel.TrainingProgramName,
                TrainingAgency,
                TrainObject.ToString(),
                TrainTarger.ToString(),
                CourseName.ToString(),
                TrainingLocation,
                queryModel.BeginTime.Value.ToString("D"),
                queryModel.EndTime.Value.ToString("D"),
                rsp.MinCountTrainee.ToString(),
                rsp.CountTerm.ToString(),
                rsp.CountClassHour.ToString(),
                PlanChargerName,
                onLineManager,
                rsp.PlanChargerPhone
            };
            // Year, month and day are appended without zero padding, so a single-digit month or
            // day adds one character rather than two.
            string urlsuffix = "WordTemplate/temp/"+ ToFileName(queryModel.TrainingProgramName) + "开班报告" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            string phscial= Path.Combine(AppDomain.CurrentDomain.BaseDirectory, urlsuffix+ ".docx");
            #endregion
            #region  查询个人报名结果  20240828 
            int index = 0;
            // Course arrangements of this program are looked up with every other filter left null.
            var tra = TrainingCourseArrangement.Search<TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess.TrainingCourseArrangement>(CustomerToken, null, ProgramId, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, 0, null);
            foreach (var item in tra)
            {
                index++;
                // Each key gets the course's position appended, so the first course fills names
                // ending in 1, the second in 2, and so on.
                List<string> fieldKeys = new List<string> { "课程", "学时", "日期", "教师", "职称", "文化程度", "年龄", "单位" };
                var teacherJob = "";
                var teacherDegree = "";
                var teacherYear = "";
                var teacherCompanyName = "";
                // TeacherType 0 reads the Inner teacher by its id string and 1 reads Extemal after
                // parsing the id as a Guid; any other type, or no match, leaves those teacher
                // fields empty.
                if (item.TeacherType == 0)
                {
                    var res = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Inner.Search<TortaVia.NetTrmp.TrainPlan.Model.Teacher.Inner>(CustomerToken, null, null, item.TeacherId, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null).FirstOrDefault();
                    if (res != null)
                    {
                        teacherJob = res.StatusGrade;
                        teacherCompanyName= Company.GetCompanyNameByID(res.Company);
                    }
                }else if (item.TeacherType == 1)
                {
                    var res = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Extemal.Search<TortaVia.NetTrmp.TrainPlan.Model.Teacher.Extemal>(CustomerToken, Guid.Parse(item.TeacherId)).FirstOrDefault();
                    if(res!=null)
                    {
                        teacherCompanyName = res.CompanyName;
                        teacherJob= res.Job;
                        teacherDegree = res.Degree;
                    }
                }
                // The eight values follow fieldKeys order, with the date shown as begin and end
                // joined by a slash.
                List<string> courseValues = new List<string> { item.CourseTitle,item.CountClassHour.ToString(),item.BeginTime.ToString("D")+"/"+ item.EndTime.ToString("D") ,
                    item.TeacherName, teacherJob,teacherDegree, teacherYear,teacherCompanyName};
                int keyIndex = 0;
                foreach (var key in fieldKeys)
                {
                    keyIndex++;
                    tableNames.Add(key + index.ToString());
                    tableValues.Add(courseValues[keyIndex-1]);
                }
                // Padding runs only after the last course, adding blank groups for positions
                // index+1 to 8; with 3 courses i goes 3 to 7, adding 5 groups of 8 empty pairs,
                // while no courses or more than eight add none.
                if(index == tra.Count)
                {
                    for(int i = index; i < 8; i++)
                    {
                        List<string> blankValues = new List<string> { "", "", "", "",
                        "", "","", ""};                            
                        int blankKeyIndex = 0;
                        foreach (var key in fieldKeys)
                        {
                            blankKeyIndex++;
                            tableNames.Add(key + (i+1).ToString());
                            tableValues.Add(blankValues[blankKeyIndex - 1]);
                        }
                    }
                }
            }
            #endregion

            AsposeWordHelper doc = new AsposeWordHelper();
            // The template must be opened before the fields are filled, and filling must finish
            // before saving.
            doc.OpenTempelte(filePath);
            doc.Executefield(tableNames.ToArray(), tableValues.ToArray());             
            doc.SaveDoc(phscial);            
            return urlsuffix;
        }

        /// <summary>
        /// Replaces each character the file system rejects with an underscore, so "A/B" becomes
        /// "A_B"; null or empty input is returned unchanged.
        /// </summary>
        private static string ToFileName(string name)
        {
            if (string.IsNullOrEmpty(name)) return name;
            char[] invalid = Path.GetInvalidFileNameChars();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
