/*
 * Builds one day's batch of exam-based integral records and saves it in a single call. Save uses
 * the year's existing records in second category 13 as a once-per-day guard and as each user's
 * running total. It then logs in and walks two sources: ordinary exams that ended yesterday, with
 * their per-project student statistics, and simulation exams, with their per-student results. Each
 * student's best score becomes points, capped at 30 per year. Both passes append to one list whose
 * sums feed the cap, and the list is written once at the end. The three helpers wrap synchronous
 * calls to the remote API.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.TrainImplement;
using TortaVia.NetTrmp.TrainPlan.Model.Integral;
using static TortaVia.NetTrmp.TrainPlan.Model.Integral.IntegralExmDRANODEX;
using TortaVia.NetTrmp40.Api;
using TortaVia.NetTrmp40.Api.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Integral
{
    public class IntegralExmDRANODEX
    {
        public static string Save()
        {
            // Yearly points ceiling per user, applied in both passes.
            var score = 30;
            var username = "nettrmp.app.customer.sjzlh";
            Guid? token = Guid.Empty;
            var date = DateTime.Now;

            // This year's state-0 records in category 13 serve two purposes: they stop a second
            // run on the same day, and they seed each user's year total.
            var fen = Integral.Search<IntegralPeople>(username, SecondCategoryId: 13, Year: date.Year, State: 0);

            // If any record was created today, the method returns at once. The empty string
            // returned here is the same as on success, so callers cannot tell a skipped run from a
            // completed one.
            if(fen.Where(a => a.CreateTime.Value.Date == date.Date).Count() > 0)
                return "";

            LoginInfo loginInfo = NetTrmp40.Api.Account.Login("integral.sync.user", "PASSWORD_PLACEHOLDER");
            // A null login result or an empty token both end the run with the login-failure
            // message, before any exam is read.
            token = loginInfo?.Token ?? Guid.Empty;
            if (token == Guid.Empty)
            {
                return "登录失败";
            }

            // Ordinary exams with the default stateEnum, so only those whose EndTime date is
            // yesterday are kept.
            var examList = GetExamList(token.Value, false);

            List<IntegralPeople> list = new List<IntegralPeople>();

            foreach (var item in examList)
            {
                var totleScore = item.TotalScore;

                var result = GetStudentStatistics(token.Value, item.ProjectId.Value);

                foreach (var stu in result)
                {
                    string remark = string.Empty;
                    // Pass mark is 60% of the exam total, rounded with decimal's default banker's
                    // rounding. Example: total 85 gives 51; total 100 gives 60.
                    decimal goodScore = Math.Round(totleScore * 0.6m);

                    var banFen = 0.5m;
                    // Example: MaxScore 80 and pass mark 60 give 0.5 + (80 − 60) × 0.05 = 1.5. A
                    // score at or below the pass mark keeps only the 0.5 base.
                    if (goodScore < stu.MaxScore)
                    {
                        banFen += Convert.ToDecimal((Convert.ToInt32(stu.MaxScore) - Convert.ToInt32(goodScore)) * 0.05);
                    }
                    // yearScore is the user's total for the year as loaded at the start, plus records
                    // built earlier during this run.
                    decimal yearScore = fen.Where(a => a.UserName == stu.Username).Sum(a => a.Score) + list.Where(a => a.UserName == stu.Username).Sum(a => a.Score);


                    decimal money = yearScore + banFen;
                    // Cap example: yearScore 28.5 plus 1.5 reaches 30, so only 30 - 28.5 = 1.5 is
                    // added. yearScore 27 plus 4 gives 3.
                    if (money >= score)
                    {
                        // A user already at the cap still gets a zero-point record with a remark,
                        // so the run leaves a trace for them.
                        if (yearScore >= score)
                        {
                            banFen = 0;
                            remark = "已达上限，不再累加";
                        }
                        else if (yearScore < score)
                        {
                            banFen = score - yearScore;
                            remark = $"已达上限，只累加{banFen}分";
                        }
                    }

                    // Students with no People record are skipped. Nothing is added for them, so
                    // they also add nothing to later year-total sums in this run.
                    var people = NetTrmp.Common.BLL.People.GetModelByCache(stu.Username);
                    if (people != null)
                    {
                        // The project and exam name are written onto the statistics object before
                        // it is serialised into DataSources, so the stored JSON carries the exam
                        // context.
                        stu.ProjectId = item.ProjectId.Value;
                        stu.Name = item.Name;
                        IntegralPeople integral = new IntegralPeople()
                        {
                            ID = Guid.NewGuid(),
                            UserName = stu.Username,
                            RealName = stu.RealName,
                            CompanyId = people.Company,
                            FirstCategoryId = 100,
                            SecondCategoryId = 13,
                            Score = banFen,
                            ScoreYear = date.Year,
                            ScoreMonth = date.Month,
                            Remark = remark,
                            CreateTime = DateTime.Now,
                            Creator = stu.Username,
                            State = 0,
                            DataSources = JsonConvert.SerializeObject(stu),
                        };
                        list.Add(integral);
                    }

                }

            }

            // Second pass: simulation exams, also limited to those ending yesterday.
            var bankaopList = GetExamList(token.Value, true);

            foreach (var item in bankaopList)
            {
                var stuInfo = ByStudentList(token.Value, item.ExamId);

                foreach (var stu in stuInfo)
                {
                    string remark = string.Empty;
                    //根据模考分数换算
                    decimal banFen = 0.5m;
                    // Here the pass mark is a fixed 60, not 60% of the total. Example: MaxScore 72
                    // gives 0.5 + 12 × 0.05 = 1.1.
                    if (60 < stu.MaxScore)
                    {
                        banFen += Convert.ToDecimal((Convert.ToInt32(stu.MaxScore) - 60) * 0.05);
                    }
                    // Like the first pass, this sums the records loaded at the start and those built during this run.
                    decimal yearScore = fen.Where(a => a.UserName == stu.User.Username).Sum(a => a.Score) + list.Where(a => a.UserName == stu.User.Username).Sum(a => a.Score);

                    decimal money = yearScore + banFen;
                    if (money >= score)
                    {
                        if (yearScore >= score)
                        {
                            banFen = 0;
                            remark = "已达上限，不再累加";
                        }
                        else if (yearScore < score)
                        {
                            banFen = score - yearScore;
                            remark = $"已达上限，只累加{banFen}分";
                        }
                    }

                    // The username here comes from the nested User object.
                    var people = NetTrmp.Common.BLL.People.GetModelByCache(stu.User.Username);
                    if (people != null)
                    {
                        // Exam ID and name are copied onto the result before serialisation, as in
                        // the first pass.
                        stu.ExamId = item.ExamId;
                        stu.Name = item.Name;
                        IntegralPeople integral = new IntegralPeople()
                        {
                            ID = Guid.NewGuid(),
                            UserName = stu.User.Username,
                            RealName = stu.User.Realname,
                            CompanyId = people.Company,
                            FirstCategoryId = 100,
                            SecondCategoryId = 13,
                            Score = banFen,
                            ScoreYear = date.Year,
                            ScoreMonth = date.Month,
                            Remark = remark,
                            CreateTime = DateTime.Now,
                            Creator = stu.User.Username,
                            State = 0,
                            DataSources = JsonConvert.SerializeObject(stu),
                        };
                        list.Add(integral);
                    }

                }

            }

            // The whole batch is written once, under the same customer token used for the initial
            // search. An exception earlier in the run means nothing is written.
            TrainIntegral_DRANODEX.addList(username, list);
            return "";
        }

        /// <summary>
        /// stateEnum false asks for NotStarted exams with tested state End, then keeps only those
        /// ending yesterday. stateEnum true asks for Finished exams with no date filter. Company is
        /// fixed in every request.
        /// </summary>
        public static List<ExamList> GetExamList(Guid token, bool IsSimExam, bool stateEnum = false)
        {
            GetExamListRequest request = new GetExamListRequest();
            request.Company = 100000;
            request.state = stateEnum ? StateEnum.Finished : StateEnum.NotStarted;
            request.testedState = new List<TestedStateEnum> { TestedStateEnum.End };

            ListResponse<ExamList> listResponse = new ListResponse<ExamList>();
            if (IsSimExam)
            {
                request.IsSimExam = true;
                // Both branches post to the same endpoint; only the IsSimExam flag on the request
                // differs. .Result blocks until the call finishes.
                listResponse = NetTrmp40.Api.NetTrmpClient.SendRequest<ListResponse<ExamList>>(token, "Api/Examination/TheoryExamManageList/GetExamList", request).Result;
            }
            else
            {
                listResponse = NetTrmp40.Api.NetTrmpClient.SendRequest<ListResponse<ExamList>>(token, "Api/Examination/TheoryExamManageList/GetExamList", request).Result;
            }
            if (!stateEnum)
            {
                // Example: a run on the 10th keeps exams whose EndTime falls on the 9th, by local
                // date.
                listResponse.List = listResponse.List.Where(a => a.EndTime.Date == DateTime.Now.Date.AddDays(-1)).ToList();
            }


            return listResponse.List;
        }

        /// <summary>
        /// 获取学生 统计
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ProjectId">专业</param>
        /// <returns></returns>
        public static List<StudentStatisticsInfo> GetStudentStatistics(Guid token, Guid ProjectId)
        {
            // Requests statistics for one project within the theory-exam module.
            MonitorRequestBase request = new MonitorRequestBase();
            request.Company = 100000;
            request.ModuleId = ModuleThirdEnum.TheoryExam;
            request.ProjectId = ProjectId;

            var result = NetTrmp40.Api.NetTrmpClient.SendRequest<StudentStatisticsListResponse<StudentStatisticsInfo>>(
            token, "Api/Resource/Question/NetExam/Monitor/GetStudentStatistics", request).Result;

            // Students whose MaxScore is 0 are dropped, so they receive no record at all, not even
            // the 0.5 base.
            return result.List.Where(a => a.MaxScore != 0).ToList();

        }

        /// <summary>
        /// 试卷考试情况
        /// </summary>
        /// <param name="token"></param>
        /// <param name="ExamId">试卷ID</param>
        /// <returns></returns>
        public static List<ByStudentList> ByStudentList(Guid token, Guid ExamId)
        {
            GetList request = new GetList();
            request.Company = 100000;
            request.ExamId = ExamId;
            // The search name is an empty string, not null.
            request.Search = new Search { Name = string.Empty, };

            var result = NetTrmp40.Api.NetTrmpClient.SendRequest<ListResponse<ByStudentList>>(
            token, "Api/Resource/Simulation/ExamStudyResult/ByStudentList", request).Result;

            // As with the statistics, results with a zero MaxScore are excluded before scoring.
            return result.List.Where(a => a.MaxScore != decimal.Zero).ToList();

        }

    }
}
