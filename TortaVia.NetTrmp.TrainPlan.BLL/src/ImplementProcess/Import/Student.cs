/*
 * Imports trainees into a training program from Excel: StudentImportTemplate gives an empty
 * six-column sheet, and TrainingStudentImport reads only the employee number and name. CheckData
 * checks each row against the people records and skips anyone already queued or already enrolled
 * with DelSign 0. It then queues new TrainingStudent models in addStudentList. SavaData adds the
 * queued models one by one and stops at the first failure. An import that queues nobody is
 * refused.
 */
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.TrainOut;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess.Import
{
    /// <summary>
    /// 导入学员模板导出
    /// </summary>
    public class StudentImportTemplate : TraMSExportBase
    {
        protected override bool PrepareData()
        {
            string[] columns = new string[] { "员工号", "姓名", "学时", "考试编码", "考试名称", "考试成绩" };
            TableValue = new System.Data.DataTable();
            foreach (var item in columns)
            {
                TableValue.Columns.Add(item);
            }
            return true;
        }
    }
    /// <summary>
    /// 导入学员
    /// </summary>
    public class TrainingStudentImport : TraMSImportBase
    {
        public Guid TrainingProgramId { get; set; }
        public string CustomerToken { get; set; }
        //导入人
        public string CurUsername { get; set; }
        /// <summary>
        /// 导入人员的权限范围
        /// </summary>
        public string PeopleRange { get; set; }

        protected override string[] GetColomns()
        {
            // Only these two columns are read, so the hour and exam columns of the template are
            // ignored by this import.
            return new string[] { "员工号", "姓名"};
        }

        protected override bool CheckData()
        {
            if (!base.CheckData())
                return false;
            if (DataInExcel.Rows.Count <= 0)
            {
                ShowError(-2, "未找到要导入的数据！");
                return false;
            }

            int lineNum = 1;//导入excel的行号
            foreach (DataRow row in DataInExcel.Rows)
            {
                lineNum++;
                TrainOutEmpInfo student = new TrainOutEmpInfo();

                string StudentId = row["员工号"].ToString().Trim();//员工号/人员编号
                string StudentName = row["姓名"].ToString().Trim();//姓名
                //人员是否存在
                if (string.IsNullOrWhiteSpace(StudentId) || string.IsNullOrWhiteSpace(StudentName))
                {
                    ShowError(lineNum - 2, "【员工号】列和【姓名】列不能为空！");
                }
                else
                {
                    var userModel = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(StudentId);//获取人员模型
                    if (userModel == null)
                    {
                        ShowError(lineNum - 2, "第" + lineNum + "行【" + StudentId + "】的人员信息不存在！");
                    }
                    else
                    {
                        // Names are compared ignoring case, so a row that differs from the record
                        // only in letter case passes.
                        if (!string.Equals(StudentName, userModel.Name, StringComparison.OrdinalIgnoreCase))
                        {
                            ShowError(lineNum - 2, string.Format("第" + lineNum + "行【员工号】和【姓名】不对应，系统中为{0}的编码号对应的姓名为{1}！", StudentId, userModel.Name));
                        }
                    }
                }
                // A second, uncached lookup decides whether the row is queued. A missing person is
                // skipped, but a row with a name mismatch is still queued, and its error blocks
                // the import.
                var model = TortaVia.NetTrmp.Common.BLL.People.GetModel(StudentId);
                if (model == null)
                    continue;
                // Duplicates are skipped both within this file and against students already in the
                // program with DelSign 0, and the database is queried once per row.
                if (addStudentList.Any(s => s.StudentId == StudentId) || TrainingStudent.Search<Model.ImplementProcess.TrainingStudent>(CustomerToken, TrainingProgramId: TrainingProgramId, StudentId: StudentId, DelSign: 0).Count > 0)
                    continue;
                //添加
                var stud = new Model.ImplementProcess.TrainingStudent();
                stud.TrainingStudentId = Guid.NewGuid();
                stud.TrainingProgramId = TrainingProgramId;
                stud.StudentId = StudentId;
                // The sheet's spelling of the name is stored, which may differ in case from the
                // people record.
                stud.StudentName = StudentName;
                stud.Company = TortaVia.NetTrmp.Common.BLL.People.GetCompanyIDByUsername(model.Username);
                stud.CompanyName = TortaVia.NetTrmp.Common.BLL.People.GetCompanyNameByUsername(model.Username, false);
                stud.RealIDCard = model.RealIDCard;
                stud.Sex = model.sex;
                stud.Job = model.Job;
                stud.WorkType = model.WorkType;
                stud.Source = 0;
                stud.Creator = CurUsername;
                stud.AddTime = DateTime.Now;
                stud.DelSign = 0;
                addStudentList.Add(stud);
            }
            // This error also appears when every row was skipped for a missing person, not only
            // when all rows were already enrolled.
            if (addStudentList.Count == 0)
            {
                ShowError(-2, "Excel文件中的员工都已经添加过了，所以不用导入！");
            }
            return Errors.Count == 0;
        }

        public List<Model.ImplementProcess.TrainingStudent> addStudentList = new List<Model.ImplementProcess.TrainingStudent>();
        protected override bool SavaData()
        {
            bool ok = true;
            // Adds run in list order and stop at the first failure, and students added before that
            // point are not removed here.
            foreach(var item in addStudentList)
            {
                if (!TrainingStudent.Add(CustomerToken, item))
                {
                    ok = false;
                    break;
                }
            }
            if (ok)
                return true;
            else
            {
                ShowError(-2, "数据保存失败！");
                return false;
            }
        }
    }
}
