using TortaVia.Cache;
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 培 训 学 员
    /// </summary>
    public static class TrainingStudent
    {

        /// <summary>
        /// One data-access instance is created by the factory and shared by every call on this
        /// static class.
        /// </summary>
        private static readonly IDAL.ImplementProcess.ITrainingStudent dal = TortaVia.NetTrmp.TrainPlan.DALFactory.DataAccess.CreatDalInstace<TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess.ITrainingStudent>();
        public static bool Exists(string customerToken, System.Guid TrainingStudentId) => dal.Exists(customerToken, TrainingStudentId);
        public static bool Add(string customerToken, Model.ImplementProcess.TrainingStudent model) => dal.Add(customerToken, model);
        public static bool Update(string customerToken, Model.ImplementProcess.TrainingStudent model) => dal.Update(customerToken, model);
        public static bool Delete(string customerToken, System.Guid TrainingStudentId) => dal.Delete(customerToken, TrainingStudentId);
        public static Model.ImplementProcess.TrainingStudent GetModel(string customerToken, System.Guid TrainingStudentId)
        {
            // A lookup by id goes through the general search, so a missing record gives an empty
            // list and this returns null.
            var res = Search<Model.ImplementProcess.TrainingStudent>(customerToken, TrainingStudentId: TrainingStudentId);
            if (res.Count > 0)
                return res[0];
            return null;
        }
        public static Model.ImplementProcess.TrainingStudent GetModelByCache(string customerToken, System.Guid TrainingStudentId)
        {
            // The key holds only the trainee id and not the customer token, so all callers share
            // one cache entry per trainee id.
            string cacheKey = "TrainingStudentModel-" + TrainingStudentId;
            var model = NetTrmpEnvironment.InProcessCache.Get(cacheKey) as Model.ImplementProcess.TrainingStudent;
            // A null result is never cached, so a trainee that doesn't exist is searched for again
            // on every call.
            if (model == null)
            {
                model = GetModel(customerToken, TrainingStudentId);
                if (model != null)
                    NetTrmpEnvironment.InProcessCache.Insert(cacheKey, model);
            }

            return model;
        }
        /// <summary> 培 训 学 员 基础搜索</summary>
        /// <param name="  TrainingStudentId">为空则匹配所有的 培 训 学 员 </param>
        /// <param name="  TrainingProgramId">为空则匹配所有的 培训项目ID </param>
        /// <param name="  StudentId">为空则匹配所有的 员工号或身份证号 </param>
        /// <param name="  StudentName">为空则匹配所有的 学员姓名 </param>
        /// <param name="  Company">为空则匹配所有的 委属单位ID </param>
        /// <param name="  CompanyName">为空则匹配所有的 委属单位 </param>
        /// <param name="  RealIDCard">为空则匹配所有的 人员身份证号 </param>
        /// <param name="  Sex">为空则匹配所有的 性别 </param>
        /// <param name="  Job">为空则匹配所有的 职务 </param>
        /// <param name="  WorkType">为空则匹配所有的 工种 </param>
        /// <param name="  Source">为空则匹配所有的 学员来源 </param>
        /// <param name="  Creator">为空则匹配所有的 创建人 </param>
        /// <param name="  AddTime">为空则匹配所有的 创建时间 </param>
        /// <param name="  UpdatePerson">为空则匹配所有的 最后更新人 </param>
        /// <param name="  UpdateTime">为空则匹配所有的 最后更新时间 </param>
        /// <param name="  DelSign">为空则匹配所有的 删除标记 </param>
        /// <param name="  searchText">搜索的关键词</param>
        /// <param name="pageInfo">搜索的分页信息，为空则返回所有</param>
        /// <returns></returns>
        public static List<T> Search<T>(string customerToken, System.Guid? TrainingStudentId = null, System.Guid? TrainingProgramId = null, string StudentId = null, string StudentName = null, string Company = null, string CompanyName = null, string RealIDCard = null, string Sex = null, string Job = null, string WorkType = null, int? Source = null, string Creator = null, DateTime? AddTime = null, string UpdatePerson = null, DateTime? UpdateTime = null, int? DelSign = null, string searchText = null, TortaVia.NetTrmp.Common.Model.PageInfo pageInfo = null) where T : Model.ImplementProcess.TrainingStudent, new() => dal.Search<T>(customerToken, TrainingStudentId, TrainingProgramId, StudentId, StudentName, Company, CompanyName, RealIDCard, Sex, Job, WorkType, Source, Creator, AddTime, UpdatePerson, UpdateTime, DelSign, searchText, pageInfo);


        /// <summary>
        /// 删除报名学员
        /// </summary>
        /// <param name="trainingStudentId"></param>
        /// <param name="source">0本院学员 1报名学员 2外部平台学员</param>
        /// <returns></returns>
        public static bool StudentDelete(string customerToken, Guid? trainingStudentId = null, Guid? trainingProgramId = null, int? source = null) => dal.StudentDelete(customerToken, trainingStudentId, trainingProgramId, source);
        /// <summary>
        /// 保存报名人员到培训学员
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="applyID">申请记录自动</param>
        /// <param name="trainingProgramId">培训编号</param>
        public static void SaveTrainingStudnet(string customerToken, Guid applyID, Guid trainingProgramId)
        {
            //获取申请人员
            var apps = StuApplyDetail.Search<Model.ImplementProcess.StuApplyDetail>(customerToken, ApplyID: applyID, DelSign: 0);
            // Each approved application line becomes its own trainee row with a new id; nothing
            // here checks whether the person is already in the programme.
            foreach (var item in apps)
            {

                // The person record supplies sex, job and ID card; if it is null for an applicant,
                // the reads below throw and stop the loop after earlier rows were added.
                var pmodel = TortaVia.NetTrmp.Common.BLL.People.GetModel(item.Username);
                var student = new Model.ImplementProcess.TrainingStudent();
                student.TrainingStudentId = Guid.NewGuid();
                student.TrainingProgramId = trainingProgramId;
                student.StudentId = item.Username;
                student.StudentName = item.Name;
                student.Company = item.Company;
                student.CompanyName = item.CompanyName;
                // Source 1 marks trainees who came from applications, matching the source codes
                // documented on StudentDelete.
                student.Source = 1;//报名学员
                student.Creator = item.Creator;
                student.AddTime = DateTime.Now;
                student.DelSign = 0;
                student.Sex = pmodel.sex;
                student.Job = pmodel.Job;
                student.RealIDCard = pmodel.RealIDCard;
                // The result of Add is ignored, so a failed insert neither stops the loop nor is
                // reported.
                TrainingStudent.Add(customerToken, student);
            }
        }

    }
}
