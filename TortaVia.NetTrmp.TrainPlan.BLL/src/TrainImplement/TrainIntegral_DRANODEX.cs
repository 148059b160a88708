/*
 * Turns one training class into yearly integral records. Each course gives its teacher points in
 * category 11, and each student may get one point in category 12. Both are capped against points
 * already recorded this year, which are read once before either loop. Whether students earn
 * anything depends on the course names of the program given by programId. All new records are
 * gathered in one list and written together through addList.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.TrainPlan.BLL.Integral;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement.Import;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.Teacher;
using System;
using System.Collections.Generic;
using System.Linq;


namespace TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement
{
    /// <summary>
    /// 生成授课教师和学员学时积分（包括添加授课教师积分、添加学习学时积分）
    /// </summary>
    public class TrainIntegral_DRANODEX
    {
        /// <summary>
        /// 生成授课教师积分
        /// </summary>
        /// <param name="token">Token</param>
        /// <param name="impId">培训班id</param>
        /// <param name="programId">培训班计划id</param>
        /// <returns>执行状态</returns>
        public static bool SvaeIntegral(string token, Guid impId, Guid programId)
        {
            // Student thresholds in class hours: in-post programs need at least hour (4), and
            // spare-time programs at least minHour (2).
            int hour = 4;
            int minHour = 2;

            //获取课程
            var courses = TrainImpCourse.Search<Model.TrainImplement.TrainImpCourse>(
                token,
                TrainImpId: impId);
            //获取学员学时
            var students = TrainImpStudent.Search<Model.TrainImplement.TrainImpStudent>(
                token,
                TrainImpId: impId);
            //当年时间
            var timeNow = DateTime.Now;
            //待新增的积分
            var integralPeople = new List<IntegralPeople>();
            //判断是否初始化
            var yearIntegrals = Integral.Integral.SearchNew<IntegralPeople>(token, Year: timeNow.Year);

            // Each course yields one record for its TeacherId, with the company taken from the
            // cached user record for that id.
            foreach (var item in courses)
            {
                //获取用户信息
                var people = People.GetModelByCache(item.TeacherId);
                //组织获取的积分人员对象
                var model = new IntegralPeople
                {
                    ID = Guid.NewGuid(),
                    UserName = item.TeacherId,
                    RealName = item.TeacherName,
                    CompanyId = people.Company,
                    FirstCategoryId = 100,
                    SecondCategoryId = 11,
                    DataSources = "",
                };
                //绑定获取的积分数量
                //校级授课教师积分计算
                //防止积分超过60
                var categoryScore = yearIntegrals.Where(a => a.UserName == item.TeacherId && a.SecondCategoryId == 11).Sum(a => a.Score);

                // A WorkType 0 course earns 1 point; any other WorkType earns 2.
                model.Score = item.WorkType == 0 ? 1 : 2;
                var nowCountScore = categoryScore + model.Score;

                if (nowCountScore == 0)
                    continue;

                // Yearly cap of 60 for category 11. For example, 59 existing plus 2 gives 61, so
                // only 60 − 59 = 1 point is added with a cap remark. With 60 or more already, the
                // course is skipped.
                if (nowCountScore >= 60)
                {
                    if (categoryScore >= 60)
                    {
                        model.Score = 0;
                        model.Remark = "积分已达上限，不在累加积分";
                        continue;
                    }
                    if (categoryScore < 60)
                    {
                        model.Score = 60 - categoryScore;
                        model.Remark = $"积分已达上限，只累加{model.Score}积分";
                    }
                }
                // All records use timeNow, captured once, so year, month and creation time match
                // across the batch.
                model.State = 0;
                model.ScoreYear = timeNow.Year;
                model.ScoreMonth = timeNow.Month;
                model.Creator = item.TeacherId;
                model.CreateTime = timeNow;
                integralPeople.Add(model);
            }



            //所有进修班对象(防止重复生学分)
            var programs = ImplementProcess.TrainingProgram.Search<TrainingProgram>(
                token, programId,
                null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null,
                null, null, null, null, null, null, null, null,
                0,
                null, null, null, null);
            //获取在岗班数量
            var onJobCount = programs.Where(a => a.GetValueByXmlNodeName("CourseName") == "在岗").Count();
            //获取业余班对象
            var spareCount = programs.Where(a => a.GetValueByXmlNodeName("CourseName") == "业余").Count();
            // The program search is narrowed to programId. If no row has the in-post or spare-time
            // CourseName, no student gets points.
            if (onJobCount > 0 || spareCount > 0)
            {
                foreach (var item in students)
                {
                    var model = new IntegralPeople
                    {
                        ID = Guid.NewGuid(),
                        UserName = item.StudentId,
                        RealName = item.StudentName,
                        CompanyId = item.CompanyId,
                        FirstCategoryId = 100,
                        SecondCategoryId = 12,
                    };
                    // Score stays at its default when neither threshold is met; such a student is
                    // then skipped by the zero check below unless category 12 already holds
                    // points.
                    if (onJobCount > 0 && item.CountClassHour >= hour)
                        model.Score = 1;

                    // When both kinds exist, meeting either threshold is enough. For example, 3
                    // class hours earns a point only through the spare-time rule.
                    if (spareCount > 0 && item.CountClassHour >= minHour)
                        model.Score = 1;

                    //防止积分超过30
                    var categoryScore = yearIntegrals.Where(a => a.UserName == item.StudentId && a.SecondCategoryId == 12).Sum(a => a.Score);

                    var nowCountScore = categoryScore + model.Score;

                    if (nowCountScore == 0)
                        continue;

                    // Yearly cap of 30 for category 12, applied like the teacher cap. For example,
                    // 29 existing plus 1 reaches 30, so 30 − 29 = 1 point is kept with a cap
                    // remark.
                    if (nowCountScore >= 30)
                    {
                        if (categoryScore >= 30)
                        {
                            model.Score = 0;
                            model.Remark = "积分已达上限，不再累加积分";
                            continue;
                        }
                        if (categoryScore < 30)
                        {
                            model.Score = 30 - categoryScore;
                            model.Remark = $"积分已达上限，只累加{model.Score}积分";
                        }
                    }

                    model.State = 0;
                    model.DataSources = "";
                    model.ScoreYear = timeNow.Year;
                    model.ScoreMonth = timeNow.Month;
                    model.Creator = item.StudentId;
                    model.CreateTime = timeNow;
                    integralPeople.Add(model);
                }
            }
            // Teacher and student records go in one insert, and the method returns whatever that
            // insert reports.
            return addList(token, integralPeople);
        }

        /// <summary>
        /// Passes the list unchanged to Integral.Integral.InsertList and returns its result.
        /// </summary>
        public static bool addList(string token, List<IntegralPeople> integralPeoples)
        {
            return Integral.Integral.InsertList(token, integralPeoples);
        }

    }
}
