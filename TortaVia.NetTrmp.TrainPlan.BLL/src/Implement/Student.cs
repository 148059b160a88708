/*
 * Exposes static student operations for the training-plan layer, mostly passing each call straight
 * to one IStudent data-access instance held in a static readonly field. Single students are cached
 * in the in-process cache under a key built from the customer token and StudentId. Update and
 * Delete remove that entry before writing, so a later cached read reloads it. AddStudentList
 * builds records from the people data for usernames not yet in a period, inserts them through
 * ImportStudent and then calls ExamScore.UpdateSocreResult for that period. The two DataTable
 * queries skip the data layer for a null or empty name list.
 */
using TortaVia.Cache;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.IDAL.Implement;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaVia.NetTrmp;
using StudentModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Student;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Implement
{
    /// <summary>
    /// 服务类，对外提供操作方法
    /// </summary>
    public static class Student
    {
        /// <summary>
        /// 数据库访问
        /// </summary>
        private static readonly IStudent dal = DataAccess.CreatDalInstace<IStudent>();

        /// <summary>
        /// 增加新的数据
        /// </summary>
        /// <param name="model">需要增加的用户类实例</param>
        /// <returns>增加是否成功</returns>
        public static bool Add(string customerToken, StudentModel model)
        {
            return dal.Add(customerToken, model);
        }

        /// <summary>
        /// 更新数据类
        /// </summary>
        /// <param name="model">用户类实例</param>
        /// <returns>更新是否成功</returns>
        public static bool Update(string customerToken, StudentModel model)
        {
            // Removing the entry first means the next GetModelByCache loads from the data layer
            // instead of returning the copy cached before this update.
            DeleteCache(customerToken, model.StudentId);
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 根据ID删除内容
        /// </summary>
        /// <param name="StudentId">需要删除的记录的ID</param>
        /// <returns></returns>
        public static bool Delete(string customerToken, Guid StudentId)
        {
            // The cache entry is cleared even when the delete that follows returns false.
            DeleteCache(customerToken, StudentId);
            return dal.Delete(customerToken, StudentId);
        }

        /// <summary>
        /// 获取单条模型
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="StudentID"></param>
        /// <returns></returns>
        public static StudentModel GetModel(string customerToken, Guid StudentId, Guid? ImpId = null, Guid? PeriodId = null)
        {
            // Search with StudentId set returns a list and the first element is taken. Null comes
            // back when the list is empty or Search returns null.
            return Search<StudentModel>(customerToken, StudentId, ImpId, PeriodId)?.FirstOrDefault();
        }

        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="StudentId"></param>
        public static void DeleteCache(string customerToken, Guid StudentId)
        {
            // This must match the key format in GetModelByCache exactly, or Update and Delete
            // would clear a key that reads never use.
            string key = $"StudentModel-{customerToken}-{StudentId}"; 
            NetTrmpEnvironment.InProcessCache.Remove(key);
        }

        /// <summary>
        /// 读取缓存中单条内容
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="StudentID"></param>
        /// <returns></returns>
        public static StudentModel GetModelByCache(string customerToken, Guid StudentId, Guid? ImpId = null, Guid? PeriodId = null)
        {
            string key = $"StudentModel-{customerToken}-{StudentId}";
            // ImpId and PeriodId are not part of the key, so calls that differ only in those
            // filters share one key. The loader runs GetModel with the filters of the call that
            // fills the entry.
            return NetTrmpEnvironment.InProcessCache.GetOrAddCache(key, key0 => GetModel(customerToken, StudentId, ImpId, PeriodId));
        }

        /// <summary>
        /// 根据查询条件，查询出内容
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="param">查询条件</param>
        /// <param name="pageInfo">分页条件</param>
        /// <returns>查询内容</returns>
        public static List<T> Search<T>(string customerToken, Guid? StudentId = null, Guid? ImpId = null, Guid? PeriodId = null, string Username = null, string CompanyId = null, string Job = null, int? Result = null, decimal? CountClassHour = null, int? IsAssess = null, string Remark = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, PageInfo pageInfo = null) where T : StudentModel, new()
        {
            // Every filter is forwarded in the same order, and pageInfo is passed through for the
            // data layer.
            return dal.Search<T>(customerToken,StudentId,  ImpId,  PeriodId,  Username,  CompanyId,  Job,  Result,  CountClassHour,  IsAssess,  Remark,  DeleteSign,  Creator,  CreateTime,  UpdateUser,  UpdateTime, pageInfo);
        }

        /// <summary>
        /// 获取参训人数
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="impId"></param>
        /// <param name="periodId"></param>
        /// <returns></returns>
        public static int GetCount(string customerToken, Guid impId, Guid? periodId = null)
        {
            // Loads the matching students and counts them in memory. periodId narrows the count
            // only when it is given.
            return Search<StudentModel>(customerToken, ImpId: impId, PeriodId: periodId).Count();
        }

        /// <summary>
        /// 批量新增修改学员表
        /// </summary>
        /// <param name="data">增加数据</param>
        /// <returns></returns>
        public static bool SaveList(string customerToken, Guid ImpId, List<StudentModel> data)
        {
            return dal.SaveList(customerToken, ImpId, data);
        }
        
        /// <summary>
        /// 查询用户未完成满意度列表
        /// </summary>
        /// <param name="username"></param>
        /// <param name="isAssess"></param>
        /// <param name="pageInfo"></param>
        public static List<(Guid StudentId, Guid PeriodId, Guid ImpId, int IsAssess, Guid ID, string PeriodName, bool IsReport)> GetSatisfactionList(string customerToken,string username = null,Guid? impId = null, bool? isAssess = null, PageInfo pageInfo = null)
        {
            return dal.GetSatisfactionList(customerToken, username, impId, isAssess, pageInfo);
        }

        /// <summary>
        /// 批量导入学员
        /// </summary>
        public static bool ImportStudent(string customerToken, IEnumerable<StudentModel> addstudent, IEnumerable<StudentModel> updatestudent,
            IEnumerable<ExamScoreModel> addexamscore, IEnumerable<ExamScoreModel> updateexamscore )
        {
            // The four collections go to the data layer in one call. Callers here pass null for
            // the lists they have no rows for.
            return dal.ImportStudent(customerToken, addstudent, updatestudent, addexamscore, updateexamscore);
        }

        /// <summary>
        /// 批量保存数据，用于右侧表格的批量导入
        /// </summary>
        public static bool SaveAllData(string customerToken, Guid impId, List<StudentModel> students, List<ExamModel> exams, List<ExamScoreModel> examScores, Guid? period = null)
        {
            return dal.SaveAllData(customerToken, impId, students, exams, examScores, period);
        }

        /// <summary>
        /// 批量验证并且删除
        /// </summary>
        public static bool DeleteALL(string customerToken, Guid StudentID, Guid PeriodID)
        {
            return dal.DeleteALL(customerToken, StudentID, PeriodID);
        }

        /// <summary>
        /// 批量增加学员ID列表
        /// </summary>
        public static bool AddStudentList(string customerToken, Guid periodid, IEnumerable<string> usernamelist,string userName, Guid impId)
        {
            // An empty name list counts as success, and nothing is written.
            if (usernamelist.Any() == false) return true;

            //根据课程ID查询学员已有学员
            var oldlist = Student.Search<StudentModel>(customerToken, PeriodId: periodid).Select(a => a.Username);

            //过滤出需要增加的列表
            var addlist = usernamelist.Select(a => a.Trim()).Where(a => oldlist.Contains(a) == false);

            // addlist is evaluated lazily. Each name is trimmed and kept only if no current
            // student of the period has exactly that username; the comparison is case-sensitive.
            // Duplicates inside usernamelist are not removed, so each occurrence builds its own
            // student. When every name already exists, true is returned with nothing written.
            if (addlist.Any() == false) return true;

            var studentlist = new List<StudentModel>();

            foreach (var username in addlist)
            {
                // A single name missing from the people records returns false before ImportStudent
                // runs, so no student in the batch is saved.
                var p = TortaVia.NetTrmp.Common.BLL.People.GetModelByCache(username);
                if(p == null)
                {
                    return false;
                }
                // CountClassHour and Result start at zero, and Creator is the caller's userName,
                // not the student's.
                StudentModel student = new StudentModel
                {
                    CreateTime = DateTime.Now,
                    Creator = userName,
                    CompanyId = p.Company,
                    CountClassHour = 0,
                    Job = string.IsNullOrWhiteSpace(p.Job) ? string.Empty : p.Job.Trim(),
                    PeriodId = periodid,
                    Username = p.Username,
                    Remark = string.Empty,
                    Result = 0,
                    StudentId = Guid.NewGuid(),
                    ImpId = impId
                };
                studentlist.Add(student);
            }

            // The && means scores are updated for the period only after the insert succeeds. The
            // update and score lists are passed as null.
            return ImportStudent(customerToken, studentlist, null, null, null) && Implement.ExamScore.UpdateSocreResult(customerToken, periodid);
        }

        /// <summary>
        /// 查询用户数量
        /// </summary>
        public static int GetTotalUserCount(string customerToken,List<Guid> impIds)
        {
            return dal.GetTotalUserCount(customerToken, impIds);
        }

         /// <summary>
        /// 根据用户名查询学员
        /// </summary>
        public static DataTable GetStudentByUsername(string customerToken, List<string> userNames)
        {
            DataTable studentListDataTable = new DataTable();
            // For a null or empty list the caller gets a new empty table and no query is run.
            if (userNames!=null && userNames.Count > 0) 
            {
                studentListDataTable = dal.GetStudentByUsername(customerToken, userNames);
            }
            return studentListDataTable;
        }

        /// <summary>
        /// 根据用户名查询
        /// </summary>
        public static DataTable GetTrainImpUsername(string customerToken, List<string> userNames)
        {
            DataTable studentListDataTable = new DataTable();
            // Same guard as GetStudentByUsername: no names means an empty table without a
            // data-layer call.
            if (userNames!=null && userNames.Count > 0) 
            {
                studentListDataTable = dal.GetTrainImpUsername(customerToken, userNames);
            }
            return studentListDataTable;
        }
    }
}
