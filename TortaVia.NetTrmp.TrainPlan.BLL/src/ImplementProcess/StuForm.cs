/*
 * Business access for student application forms, used by the audit module through IAuditable. The
 * static members pass straight through to one shared IStuForm data layer, and GetModel and
 * GetModelByCache build on Search. When an audit finishes, OnAuditCompleted loads the form and its
 * parent StuApply and acts on the form's ProjType. Type 1 turns the application's detail rows into
 * training-student records. Types 2 to 4 attach certificate-user rows to the parent's project.
 * Every call then publishes the form on a direct exchange, routed by its ID and audit state.
 */
using System;
using System.Linq;
using TortaVia.Cache;
using TortaVia.MessageQueue;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL.ImplementProcess;
using TortaVia.NetTrmp.TrainPlan.Model.ImplementProcess;

namespace TortaVia.NetTrmp.TrainPlan.BLL.ImplementProcess
{
    /// <summary>
    /// 归档学员提交的报名表 数据访问类
    ///  Creation 2021/6/4 13:46:46 （代码是自动生成的 - 2023/5/9 重新生成并覆盖）
    /// </summary>
    public class StuForm : IAuditable
    {
        /// <summary>
        /// Created once through the factory when the type is first used; every static member and
        /// both audit callbacks share this instance.
        /// </summary>
        private static readonly IStuForm dal = DALFactory.DataAccess.CreatDalInstace<IStuForm>();

        #region BaseMethod
        /// <summary>
        ///  判断对象是否存在
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">报名ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static bool Exists(string customerToken, Guid ID)
        {
            return dal.Exists(customerToken, ID);
        }


        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        public static bool Add(string customerToken, Model.ImplementProcess.StuForm model)
        {
            return dal.Add(customerToken, model);
        }


        /// <summary>
        /// 更新一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        public static bool Update(string customerToken, Model.ImplementProcess.StuForm model)
        {
            return dal.Update(customerToken, model);
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">报名ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static bool Delete(string customerToken, Guid ID)
        {
            // Removes the single record with this ID and returns the data layer's result
            // unchanged.
            return dal.Delete(customerToken, ID);
        }


        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        /// <param name="customerToken">租户标记</param>
        /// <param name="ID">报名ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety</param>
        public static Model.ImplementProcess.StuForm GetModel(string customerToken, Guid ID)
        {
            // Runs Search with only the ID filter and takes the first hit, so an unknown ID gives
            // null rather than an exception.
            return Search<Model.ImplementProcess.StuForm>(customerToken, ID: ID).FirstOrDefault();
        }
        public static Model.ImplementProcess.StuForm GetModelByCache(string customerToken, Guid ID)
        {
            // The key is built from the ID alone, so one cached entry serves every call with that
            // ID, whatever token is passed.
            var key = "StuFormModel-" + ID.ToString();
            var model = NetTrmpEnvironment.InProcessCache.Get(key) as Model.ImplementProcess.StuForm;
            // On a miss, the record is read through GetModel and stored only when found. A missing
            // ID therefore reaches the database on every call, because null results are never
            // cached.
            if (model == null)
            {
                model = GetModel(customerToken, ID);
                if (model != null)
                {
                    NetTrmpEnvironment.InProcessCache.Insert(key, model);
                }
            }
            return model;
        }


        /// <summary>
        /// 对表 [ImplementProcess.StuForm] 的查询操作
        /// </summary>
        public static T[] Search<T>(
            string customerToken, //租户令牌
            Guid? ID = null, //报名ID labelInfo: ID 【SearchType:Equal】 sortInfo: Sortety
            Guid? StuID = null, //报名申请ID labelInfo: StuID 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchAuditState = false, int? AuditState = null, //审批状态 5未提交 9待审核 0审核通过 1审核退回 3审核不通过 11重新提交审核 labelInfo: AuditState 【SearchType:Equal】 sortInfo: Sortety
            string Creator = null, //创建人 labelInfo: Creator 【SearchType:BeginWith】 sortInfo: Sortety
            DateTime? AddTime = null, //创建时间 labelInfo: AddTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchUpdateTime = false, DateTime? UpdateTime = null, // labelInfo: UpdateTime 【SearchType:Equal】 sortInfo: Sortety
            bool IsSearchUpdatePerson = false, string UpdatePerson = null, // labelInfo: UpdatePerson 【SearchType:BeginWith】 sortInfo: Sortety
            int? DelSign = null, //是否删除 0/1 labelInfo: DelSign 【SearchType:Equal】 sortInfo: Sortety
            int? ApplyForm = null, //报名表类型 1 徒弟 2 师傅 labelInfo: ApplyForm 【SearchType:Equal】 sortInfo: Sortety
            Guid? LevelPlanId = null, string MoudleCode = null,
            PageInfo pageInfo = null)
            where T : Model.ImplementProcess.StuForm, new()
        {
            // Arguments are forwarded by position in the data layer's order. Each IsSearch flag
            // sits directly before the value it governs, so a reordering here must match IStuForm
            // exactly.
            return dal.Search<T>(
                customerToken,
                ID,
                StuID,
                IsSearchAuditState, AuditState,
                Creator,
                AddTime,
                IsSearchUpdateTime, UpdateTime,
                IsSearchUpdatePerson, UpdatePerson,
                DelSign,
                ApplyForm,
                LevelPlanId, MoudleCode,
                pageInfo);
        }

        #endregion //BaseMethod

        /// <summary>
        /// The audit module calls this when an audit finishes. proj_id is used as the form's own
        /// ID, and the tenant is found from projCompany.
        /// </summary>
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany) //审批完成回调
        {
            // The token comes from the project's company, because the audit callback supplies no
            // tenant of its own.
            var customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);
            var model = GetModel(customerToken, proj_id);
            Model.ImplementProcess.StuForm stuform = GetModel(customerToken, proj_id);
            if (stuform != null)
            {
                // The form's StuID holds the parent application's ID; that application's ProjID is
                // where the students and certificates below are linked.
                var stuApply = StuApply.GetModel(customerToken, stuform.StuID);
                // Only ProjType values 1 to 4 do any work; any other value skips straight to
                // publishing.
                if (stuform.ProjType == 1)
                {
                    //一、保存学员名单，把师傅的名字放进学员库
                    var details = StuApplyDetail.Search<Model.ImplementProcess.StuApplyDetail>(customerToken, ApplyID: stuform.ID, DelSign: 0);
                    foreach (var detail in details)
                    {
                        // Sex, job and ID card are read from the person record found by the
                        // detail's username, looked up without a tenant token.
                        var people = NetTrmp.Common.BLL.People.GetModel(detail.Username);
                        Model.ImplementProcess.TrainingStudent stu = new Model.ImplementProcess.TrainingStudent();
                        stu.TrainingStudentId = Guid.NewGuid();
                        stu.TrainingProgramId = stuApply.ProjID;
                        stu.StudentId = detail.Username;
                        stu.StudentName = detail.Name;
                        stu.Company = detail.Company;
                        stu.CompanyName = detail.CompanyName;
                        stu.Source = 1;//其他 2 导入
                        stu.Creator = detail.Creator;
                        // Each student gets a fresh ID and the current time. A second call for the
                        // same form adds a second set of rows.
                        stu.AddTime = DateTime.Now;
                        stu.DelSign = 0;
                        stu.Sex = people.sex;
                        stu.Job = people.Job;
                        stu.RealIDCard = people.RealIDCard;
                        TrainingStudent.Add(customerToken, stu);
                    }
                }
                else if (stuform.ProjType == 2) //二、保存员工档案证书信息
                {
                    // The only filter after the token is the form ID, in the third position. These
                    // positional nulls must keep pace with the certificate search's parameter
                    // list.
                    var certificateUsers = GQCertificate.GQCertificateTakeReUser.Search<Model.GQCertificate.GQCertificateTakeReUser>(customerToken, null, null, stuform.ID,
                        null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null);
                    foreach (var certificateUser in certificateUsers)
                    {
                        // Each matched certificate row is moved to the parent's project, and its
                        // update user is set to its own creator.
                        certificateUser.ProjID = stuApply.ProjID;
                        certificateUser.UpdateTime = DateTime.Now;
                        certificateUser.UpdateUser = certificateUser.Creator;
                        GQCertificate.GQCertificateTakeReUser.Update(customerToken, certificateUser);
                    }
                }
                else if (stuform.ProjType == 3) //三、保存员工档案证书信息
                {
                    // Here the form ID is the second argument after the token, unlike the other
                    // two certificate searches.
                    var certificateUsers = GQCertificate.GQCertificateSpecialUser.Search<Model.GQCertificate.GQCertificateSpecialUser>(customerToken, null, stuform.ID,
                        null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null);
                    foreach (var certificateUser in certificateUsers)
                    {
                        certificateUser.ProjID = stuApply.ProjID;
                        certificateUser.UpdateTime = DateTime.Now;
                        certificateUser.UpdateUser = certificateUser.Creator;
                        GQCertificate.GQCertificateSpecialUser.Update(customerToken, certificateUser);
                    }
                }
                else if (stuform.ProjType == 4)  //四、保存员工档案证书信息
                {
                    // As in the type 2 branch, the form ID is the third argument after the token;
                    // the rest are left null.
                    var certificateUsers = GQCertificate.GQCertificateSkillLevelUser.Search<Model.GQCertificate.GQCertificateSkillLevelUser>(customerToken, null, null, stuform.ID,
                        null, null, null, null, null, null, null, null, null, null,
                        null, null, null, null, null, null, null, null, null, null,
                        null);
                    foreach (var certificateUser in certificateUsers)
                    {
                        certificateUser.ProjID = stuApply.ProjID;
                        certificateUser.UpdateTime = DateTime.Now;
                        certificateUser.UpdateUser = certificateUser.Creator;
                        GQCertificate.GQCertificateSkillLevelUser.Update(customerToken, certificateUser);
                    }
                }
            }
            //发布消息
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.ImplementProcess.StuForm>(new PublishSetting<Model.ImplementProcess.StuForm>()
            {
                ExchangeType = ExchangeTypeEnum.Direct,
                MessageTypeId = Model.ImplementProcess.StuForm.MessageTypeId
            });
            // Routing path is "<ID>.<state>". The audit state is cast to StepResult, so it prints
            // as that member's name, or as the bare number when no member matches. It comes from
            // the first load of the form.
            var path = string.Format("{0}.{1}", model.ID, (Audit.Model.Constants.StepResult)model.AuditState);
            // Publishing runs for every callback, outside the null check above, and subscribers on
            // the direct exchange match on this path.
            publisher.MessagePublish(model, path);
        }

        public IAuditBase GetAuditModel(System.Guid proj_id, string projCompany)
        {
            var customerToken = NetTrmp.Common.BLL.Customer.GetUserCustomerTokenByCompany(projCompany);

            // The audit module is handed the cached copy, so it sees the form as first loaded into
            // the cache.
            return GetModelByCache(customerToken, proj_id);
        }
    }
}
