/*
 * Stores implement Student records through add, update, delete, a filtered search and a list save
 * per ImpId. It also has bulk routines that carry exams and exam scores, a satisfaction query
 * returning named tuples, count queries, and username lookups. Each method takes the customerToken
 * string first.
 */
using TortaVia.NetTrmp.Common.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using TortaVia.NetTrmp.TrainPlan.Model.Implement;
using System.Linq;
using StudentModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Student;
using ExamModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.Exam;
using ExamScoreModel = TortaVia.NetTrmp.TrainPlan.Model.Implement.ExamScore;

namespace TortaVia.NetTrmp.TrainPlan.IDAL.Implement
{
    /// <summary>
    /// 数据访问接口:Student
    /// </summary>
    public interface IStudent
    {
        bool Add(string customerToken,StudentModel model);
        bool Update(string customerToken, StudentModel model);
        bool Delete(string customerToken, Guid StudentId);
        List<T> Search<T>(string customerToken, Guid? StudentId, Guid? ImpId, Guid? PeriodId, string Username, string CompanyId, string Job, int? Result, decimal? CountClassHour, int? IsAssess, string Remark, int? DeleteSign, string Creator, DateTime? CreateTime, string UpdateUser, DateTime? UpdateTime, PageInfo pageInfo) where T : StudentModel, new();
        bool SaveList(string customerToken, Guid ImpId, List<StudentModel> data);
        /// <summary>
        /// Returns seven-field named tuples rather than a model. The isAssess filter is bool?,
        /// while each tuple's IsAssess is a plain bool and Search filters IsAssess as int?.
        /// </summary>
        List<(Guid ImpId, Guid PeriodId, Guid SatifyTableId, int PeriodNum, Guid PMID, string Username,bool IsAssess)> GetSatisfactionList(string customerToken,string username,Guid? impId,bool? isAssess,PageInfo pageInfo);
        /// <summary>
        /// Takes new and changed students and exam scores as four separate sequences (addstudent,
        /// updatestudent, addexamscore, updateexamscore) and returns one bool for all of them.
        /// </summary>
        bool ImportStudent(string customerToken,IEnumerable<StudentModel> addstudent,IEnumerable<StudentModel> updatestudent,IEnumerable<ExamScoreModel> addexamscore,IEnumerable<ExamScoreModel> updateexamscore);
        bool SaveAllData(string customerToken, Guid impId, List<StudentModel> students, List<ExamModel> exams, List<ExamScoreModel> examScores,Guid? period);
        /// <summary>
        /// StudentID and PeriodID are both Guid, so a swapped call still compiles.
        /// </summary>
        bool DeleteALL(string customerToken, Guid StudentID, Guid PeriodID);
        int GetTotalUserCount(string customerToken, List<Guid> impIds);
        DataTable GetStudentByUsername(string customerToken, List<string> userNames);
        DataTable GetTrainImpUsername(string customerToken, List<string> userNames);
    }
}
