/*
 * Builds the row table for an Excel export from ProgramTable, a DataTable with one row per
 * programme and an ImpId column. PrepareData loads all non-deleted trainee and course records for
 * CustomerToken once. It counts trainees per ImpId into a dictionary. Then, for each programme
 * row, it reads that count and hands the preloaded course list to GetTeacher, which filters the
 * list by ImpId. GetAuditInfo turns two audit-state numbers into labels. CustomerToken and
 * ProgramTable must be set before PrepareData runs, and ProgramTable must contain every column
 * read by name, because Field throws on a missing column.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.Office.Excel;
using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Export
{
    /// <summary>
    /// 根据 ImpId 的属性解析出的数据集，生成导出文件
    /// </summary>
    public class ExportDataNew : TortaVia.Office.Excel.Export
    {
        /// <summary>
        /// Passed to the two bulk searches and to each external-teacher lookup in GetTeacher.
        /// </summary>
        public string CustomerToken { get; set; }
        /// <summary>
        /// 导出数据集
        /// </summary>
        public DataTable ProgramTable { get; set; }

        protected override bool PrepareData()
        {
            // A new table replaces any earlier one. Columns added by name alone are string
            // columns, so the counts, hours and dates set below end up as text.
            base.TableValue = new DataTable();
            base.TableValue.Columns.Add("序号");
            base.TableValue.Columns.Add("计划类型");
            base.TableValue.Columns.Add("计划名称");
            base.TableValue.Columns.Add("主办单位");
            base.TableValue.Columns.Add("培训项目时间");
            base.TableValue.Columns.Add("培训项目名称");
            base.TableValue.Columns.Add("班主任");
            base.TableValue.Columns.Add("负责人");    
            base.TableValue.Columns.Add("培训学时");
            base.TableValue.Columns.Add("培训形式");
            base.TableValue.Columns.Add("培训内容");                    
            base.TableValue.Columns.Add("培训人数");
            base.TableValue.Columns.Add("期数");
            base.TableValue.Columns.Add("培训开始日期");
            base.TableValue.Columns.Add("培训结束日期");
            base.TableValue.Columns.Add("方案申请状态");
            base.TableValue.Columns.Add("实施登记状态");
            base.TableValue.Columns.Add("教师姓名");
            base.TableValue.Columns.Add("教师账号");

            int Xh = 0;
            // One query loads the non-deleted trainees for every implementation under this token,
            // and the matching to ProgramTable happens in memory below.
            List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent> tStudent = TrainImplement.TrainImpStudent.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpStudent>(
                CustomerToken,
                DelSign: 0
            );
            // 使用 HashSet 提高查找效率
            HashSet<Guid?> impIdHast = new HashSet<Guid?>(ProgramTable.AsEnumerable().Select(p => p.Field<Guid?>("ImpId")));
            //过滤掉不在 ProgramTable 中的记录
            var sStudent = tStudent.Where(a => impIdHast.Contains(a.TrainImpId)).ToList();
            // 将 sStudent 的数量记录到 Dictionary 中
            Dictionary<Guid, int> impIdCountMap = new Dictionary<Guid, int>();
            // Counts trainees per implementation. For example, three trainees under X and one
            // under Y give {X: 3, Y: 1}. An implementation with no trainees gets no entry, and the
            // row loop treats that as 0.
            foreach (var student in sStudent)
            {
                if (impIdCountMap.ContainsKey(student.TrainImpId))
                {
                    impIdCountMap[student.TrainImpId]++;
                }
                else
                {
                    impIdCountMap[student.TrainImpId] = 1;
                }
            }
            // 获取实施计划的课程安排
            List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse> sArrangement = TrainImplement.TrainImpCourse.Search<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse>(
                CustomerToken,DelSign: 0);

            foreach (DataRow obj in ProgramTable.AsEnumerable())
            {
                Xh++;

                // 提取 ImpId 字段
                var implantId = obj.Field<Guid?>("ImpId");
                DataRow dr = base.TableValue.NewRow();
                dr.SetField("序号", Xh);
                // A null PlanType is not equal to 0, so it gets the second label.
                dr.SetField("计划类型", obj.Field<int?>("PlanType") == 0 ? "计划内" : "计划外");
                dr.SetField("计划名称", obj.Field<String>("ClassName"));
                dr.SetField("主办单位", Company.GetFullName(obj.Field<string>("HostUnitId")));
                dr.SetField("培训项目时间", obj.Field<String>("PlanTime"));
                dr.SetField("培训项目名称", obj.Field<string>("TrainName"));
                var classManagerId= obj.Field<string>("ClassManagerId");
                var ApplyId= obj.Field<string>("ApplyId");
                // Each cell shows the resolved name followed by the raw username in brackets. A
                // null username leaves the brackets empty.
                dr.SetField("班主任", People.GetPeopleNameByUsername(classManagerId) + $"【{classManagerId}】");
                dr.SetField("负责人", People.GetPeopleNameByUsername(ApplyId) + $"【{ApplyId}】");
                // Null class hours are written as 0.
                dr.SetField("培训学时", obj.Field<decimal?>("CountClassHour") ?? 0);
                dr.SetField("期数", obj.Field<int>("PeriodNum"));               
                var teachingForm = string.Empty;
                // Uses the same mapping as the other export: codes "0" to "4" get labels, and
                // anything else, including null, leaves the cell empty.
                switch (obj.Field<string>("TeachingForm"))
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
                dr.SetField("培训内容", obj.Field<string>("Content"));

                //获取培训人数
                if (implantId.HasValue && impIdCountMap.ContainsKey(implantId.Value))
                {
                    int studentCount = impIdCountMap[implantId.Value];
                    // A known ImpId writes its count. A missing or unknown ImpId writes 0 in the
                    // else branch.
                    dr.SetField("培训人数", studentCount.ToString());
                }
                else
                {
                    dr.SetField("培训人数", 0);
                }


                var endTime = obj.Field<DateTime?>("EndTime") ?? null; ;
                var beginTime = obj.Field<DateTime?>("BeginTime") ?? null;

                // SetField stores a null date as DBNull, so missing dates leave empty cells. This
                // export has no day-count column.
                dr.SetField("培训开始日期", beginTime);
                dr.SetField("培训结束日期", endTime);
                // The two audit states are read as non-nullable ints and labelled by GetAuditInfo.
                dr.SetField("方案申请状态", GetAuditInfo(obj.Field<int>("AuditState")));
                dr.SetField("实施登记状态", GetAuditInfo(obj.Field<int>("ImplementAuditState")));              
                // Without an ImpId there is no course to match, so both teacher cells get "--".
                if (implantId.HasValue)
                {
                  var TT = GetTeacher(CustomerToken, implantId.Value, sArrangement);
                    dr.SetField("教师姓名", TT.GetPropertyValue("teacher"));
                    dr.SetField("教师账号", TT.GetPropertyValue("teacherId"));
                }
                else
                {
                    dr.SetField("教师姓名", "--");
                    dr.SetField("教师账号", "--");
                }
           

                base.TableValue.Rows.Add(dr);
            }

            return true;
        }

        /// <summary>
        /// Only 1, 3, 4 and 5 have their own labels, with 4 and 5 sharing one. Every other value,
        /// including 0 and 2, returns the default label.
        /// </summary>
        public string GetAuditInfo( int auditState)
        {            
            string auditInfo = "未提交";
            if (auditState == 1)
            {
                auditInfo = "审核通过";
            }
            else if (auditState == 3)
            {
                auditInfo = "否决";
            }
            else if (auditState == 4 || auditState == 5)
            {
                auditInfo = "审核中";
            }
            return auditInfo;
        }
        /// <summary>
        /// 根据 ImpId 获取教师姓名和账号
        /// </summary>
        /// <param name="TrainImpId"></param>
        /// <returns></returns>
        public object GetTeacher(String CustomerToken, Guid TrainImpId, List<TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse> listCourse)
        {
            string teacher = string.Empty;
            string teacherId = string.Empty;
  
            // An empty id returns two empty strings without scanning the courses.
            if (TrainImpId == Guid.Empty)
                return new { teacher, teacherId };

            //筛选出目标行
            listCourse = listCourse.Where(a=>a.TrainImpId== TrainImpId).ToList();

            foreach (TortaVia.NetTrmp.TrainPlan.Model.TrainImplement.TrainImpCourse item in listCourse)
            {
                var str = item.TeacherType == 0 ? "内聘" : "外聘";
                // Internal teachers (type 0) add their TeacherId. Others are loaded by parsing
                // TeacherId as a Guid, and they add their IDCard only when it is non-empty.
                if (item.TeacherType == 0)
                {
                    teacherId = teacherId  + $"{item.TeacherId},";
                }
                else
                {                   
                    var exm = TortaVia.NetTrmp.TrainPlan.BLL.Teacher.Extemal.GetModel(CustomerToken, new Guid(item.TeacherId));
                    // 外聘教师获取身份证号
                    var IDCard = exm?.IDCard;
                    if (!string.IsNullOrEmpty(IDCard))
                    {
                        teacherId = teacherId+ IDCard + ",";
                    }
                }                
                // A name is added for every course, even when no id was added. One internal
                // teacher plus one external teacher without an IDCard therefore give two names but
                // one id, and the two lists stop lining up.
                teacher = teacher + $"{item.TeacherName}({str}),";                             
            }
            // Non-empty results end with a trailing comma. If no course matches, both strings are
            // empty.
            return new { teacher, teacherId };
        }
    }
}
