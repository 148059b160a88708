/*
 * Business-layer access to certificate user rows through one ICertificateUser data-access
 * instance, plus the audit hook that turns an audited row into a certificate. OnAuditCompleted
 * resolves the customer from the company and loads the row and its fill-in record. It then marks
 * the row through UpdateIsImplement, builds a Certificate.Info from the fill-in fields and stores
 * it, and last publishes the row on a topic exchange keyed by customer token and audit step name.
 * Search returns a List rather than an array, so GetModel checks Count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.Model;
using TortaVia.NetTrmp.TrainPlan.IDAL;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.Audit.BLL;
using TortaVia.NetTrmp.Audit.Model;

namespace TortaVia.NetTrmp.TrainPlan.BLL
{
    /// <summary>
    /// 员工名单 业务实体类
    /// </summary>
    public class CertificateUser : IAuditable
    {
        /// <summary>
        /// Created once per type and shared across customers; each call passes its own customer
        /// token.
        /// </summary>
        private static readonly ICertificateUser dal = DataAccess.CreatDalInstace<ICertificateUser>();

        /// <summary>
        /// 申请类型（ApplyType 列）：0 取证，1 复证
        /// </summary>
        public enum ApplyTypeEnum
        {
            /// <summary>取证</summary>
            new_apply = 0,
            /// <summary>复证</summary>
            again_apply = 1
        }
        public static bool Exists(string customerToken,System.Guid ID)
        {
            return dal.Exists(customerToken,ID);
        }

        public static bool Add(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model)
        {
            return dal.Add(customerToken,model);
        }

        public static bool Update(string customerToken,TortaVia.NetTrmp.TrainPlan.Model.CertificateUser model)
        {
            return dal.Update(customerToken,model);
        }
        public static bool UpdateIsImplement(string customerToken,Guid id)
        {
            return dal.UpdateIsImplement(customerToken, id);
        }

        public static bool Delete(string customerToken,System.Guid FillinID)
        {
            return dal.Delete(customerToken,FillinID);
        }

        public static TortaVia.NetTrmp.TrainPlan.Model.CertificateUser GetModel(string customerToken,System.Guid ID)
        {
            // Only the ID filter is set; no match returns null, otherwise the first row.
            var modelList = Search<TortaVia.NetTrmp.TrainPlan.Model.CertificateUser>(customerToken, ID: ID);
            if (modelList.Count <= 0) return null;

            return modelList[0];
        }

		public static TortaVia.NetTrmp.TrainPlan.Model.CertificateUser GetModelByCache(string customerToken,System.Guid ID)
        {
            // For token "c1" and id g the key is "CertificateUserModel-c1-g".
            string CacheKey = "CertificateUserModel-" + customerToken + "-" + ID;
			// The cache key holds the customer token and the ID, so entries are kept
			// per customer.
			return TortaVia.Cache.ICacheExtend.GetOrAddCache(NetTrmpEnvironment.InProcessCache, CacheKey, (key) => GetModel(customerToken, ID));
        }

        public static System.Collections.Generic.List<T> Search<T>(string customerToken, System.Guid? ID = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, Guid? ApplyID = null, String Name = null, String Gender = null, String Job = null, String IDCard = null, int? ApplyType = null, String Remark = null, String WorkType = null, string TypeName = null,int? isImplement= null, string CertificateNo = null,PageInfo pageInfo = null) where T : TortaVia.NetTrmp.TrainPlan.Model.CertificateUser,new ()
          {
            // Filters reach the data layer in the order it expects, with isImplement and
            // CertificateNo just before paging.
            return dal.Search<T>(customerToken, ID, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, ApplyID, Name, Gender, Job, IDCard, ApplyType, Remark, WorkType, TypeName,isImplement,CertificateNo,pageInfo);
          }
        
        public static System.Data.DataTable GetList(string customerToken, System.Guid? ID = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, string UpdateUser = null, DateTime? UpdateTime = null, Guid? ApplyID = null, String Name = null, String Gender = null, String Job = null, String IDCard = null, int? ApplyType = null, String Remark = null, String WorkType = null, Guid? TypeID = null, string TypeName = null, int? isImplement = null, string CertificateNo = null, PageInfo pageInfo = null)
          {
            return dal.GetList(customerToken, ID, DeleteSign, Creator, CreateTime, UpdateUser, UpdateTime, ApplyID, Name, Gender, Job, IDCard, ApplyType, Remark, WorkType, TypeName,isImplement, CertificateNo, pageInfo);
          }

        /// <summary>
        /// 获取申请下的用户列表
        /// </summary>
        /// <param name="customerToken"></param>
        /// <param name="ApplyID"></param>
        /// <param name="ID"></param>
        /// <returns></returns>
        public static System.Data.DataTable GetUserList(string customerToken,Guid? ApplyID, Guid? ID)
        {
            return dal.GetUserList(customerToken, ApplyID, ID);
        }

        public static bool OnState(string customerToken,Guid ID)
        {
            return dal.OnState(customerToken, ID);
        }

        public Audit.Model.IAuditBase GetAuditModel(Guid proj_id, string companyId)
        {
            // If no related customer is found, the token is null and is passed on to GetModel as
            // such.
            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(companyId)?.CustomerToken;
            return GetModel(customerToken, proj_id);
        }
        public void OnAuditCompleted(Guid proj_id, Guid type_id, string projCompany)
        {

            var customerToken = NetTrmp.Common.BLL.Customer.GetRelatedCustomer(projCompany)?.CustomerToken;

            // This model is the one published at the end of the method.
            var model = GetModel(customerToken, proj_id);


            #region 办理证书
            //审批通过之后，证书变为   在岗    用户详情为  正常状态 
            var publisher = NetTrmpEnvironment.MessageQueue.CreatPublisher<Model.CertificateUser>(
                new MessageQueue.PublishSetting<Model.CertificateUser>()
                {
                    ExchangeType = MessageQueue.ExchangeTypeEnum.Topic,
                    MessageTypeId = Model.CertificateUser.MessageTypeId
                });

            // AuditState is cast to StepResult and its member name appended; token "c1" with
            // member "X" gives "c1.X", and a value with no member prints as its number.
            var routeKey = customerToken + "." + ((Audit.Model.Constants.StepResult)model.AuditState).ToString();
            // The same row is loaded a second time; this copy supplies the name and fill-in id for
            // the certificate.
            var ceModel =GetModel(customerToken, proj_id);


            //填报数据
            var fillin = Apply.CertificateFillin_Info.GetModel(customerToken, new Guid(ceModel.FillinID.ToString()));
            //审批通过之后，相应变更人员证书状态为 “在岗”
            UpdateIsImplement(customerToken, proj_id);
            //添加证书信息
            var certificateInfo = new Model.Certificate.Info();
            var certificateUserName = string.Empty;
            if (!string.IsNullOrEmpty(ceModel.Name))
            {
                // Keeps only the text inside the parentheses, because the greedy groups take
                // everything up to the last '(' and from the following ')' on. "Name(user1)"
                // becomes "user1"; with no parentheses the pattern does not match and the whole
                // name is kept.
                certificateUserName = Regex.Replace(ceModel.Name, @"(.*\()(.*)(\).*)", "$2");
            }
            // The part before the first '(' becomes RealName: "Name(user1)" gives "Name", and a
            // name without '(' is used whole.
            var certName = ceModel.Name.Split('(');
            certificateInfo.ID = Guid.NewGuid();
            certificateInfo.UserName = certificateUserName;
            certificateInfo.RealName = certName[0];
            // Company id and name are looked up from the fill-in record's user name, not from
            // projCompany.
            certificateInfo.CompanyID = NetTrmp.Common.BLL.People.GetCompanyIDByUsername(fillin.UserName);
            certificateInfo.CompanyName = NetTrmp.Common.BLL.People.GetCompanyNameByUsername(fillin.UserName, false);
            // Sources is set to 1 for every certificate created here.
            certificateInfo.Sources = 1;

            certificateInfo.CertificateNo = fillin.CertificateNo;
            certificateInfo.CertificeteName = fillin.CertificeteName;
            certificateInfo.Authority = fillin.Authority;
            certificateInfo.ObtainType = fillin.ObtainType;
            certificateInfo.Level = fillin.Level;
            // The fill-in's TypeID Guid is stored as its string form in Category.
            certificateInfo.Category = fillin.TypeID.ToString();
            certificateInfo.Score = fillin.Score;
            certificateInfo.InitialDate = fillin.InitialDate;
            certificateInfo.DueDate = fillin.DueDate;

            // The view and edit form ids share one fixed value.
            certificateInfo.ViewFormId = new Guid("9ABACDD4-F2FB-40F3-A8D7-F2F82F161467");
            certificateInfo.EditFormId = new Guid("9ABACDD4-F2FB-40F3-A8D7-F2F82F161467");
            certificateInfo.CreateTime = DateTime.Now;
            certificateInfo.Creator = fillin.Creator;
            //业务扩展字段，（通用扩展字段则直接查询【培训计划人员证书工种作业】表的值即可）
            var extendDataXml = JsonConvert.DeserializeXmlNode(JsonConvert.SerializeObject(certificateInfo), "root");
            certificateInfo.ExtendData = extendDataXml.OuterXml;
            // The certificate is stored under the same customer token as the audited row.
            var res = Certificate.Info.Add(customerToken, certificateInfo);

            #endregion

            // Published last, after the row update and the certificate insert, carrying the model
            // loaded at the start of the method.
            publisher.MessagePublish(model, routeKey);
        }
    }
}
