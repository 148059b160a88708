/*
 * Mirrors person add, delete and update messages into the local person table, selecting the branch
 * by the exact lowercase route key. Adding a person takes three writes: the person row, a
 * permission range row whose apply range is the person's own company, and the mapping from the
 * external user id to the local username that AttributeListener later reads. An update for a
 * username not yet stored repeats those three writes, while an update for a known username changes
 * only the person row. Encrypted id card, telephone and email values are decrypted before storing.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.BLL.Permission;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Model.Permission;
using TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using TortaVia.NetTrmp40.Model;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40
{
    /// <summary>
    /// 人员信息MQ监听处理类
    /// </summary>
    public sealed class PeopleListener : CustomerBase<TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People>
    {
        /// <summary>
        /// 人员信息MQ唯一标识
        /// </summary>
        protected override string MessageTypeId => "TortaVia.NetTrmp.Common.Model.People.People";

        /// <summary>
        /// 人员信息MQ监听处理函数
        /// </summary>
        protected override bool OnMessageReceive(string routeKey, TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People people, UserInfo user)
        {
            // A null payload fails. Any unmatched route key, or an add for a username that already
            // exists, writes nothing and returns true.
            if (people == null)
                return false;

            bool res = true;
            if (routeKey == "add")
            {
                TortaVia.NetTrmp.Common.Model.People peopleinfo = TortaVia.NetTrmp.Common.BLL.People.GetModel(people.Username);
                // Add is ignored for an existing username, so a repeated add message does not
                // overwrite the stored record.
                if (peopleinfo == null)
                {
                    TortaVia.NetTrmp.Common.Model.People Model = new TortaVia.NetTrmp.Common.Model.People();
                    Model.Username = people.Username;
                    Model.Name = people.Realname;
                    // Each encrypted field is decrypted only when non-empty; otherwise the new
                    // model keeps its default.
                    if (!string.IsNullOrEmpty(people.IDCard))
                    {
                        Model.IDCard = EnDecryption.Decrypt(people.IDCard);
                    }
                    if (!string.IsNullOrEmpty(people.Telephone))
                    {
                        Model.Telephone = EnDecryption.Decrypt(people.Telephone);
                    }
                    // Sex values other than the three checked leave sex unset.
                    if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Unknow)
                    {
                        Model.sex = "未知";
                    }
                    else if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Male)
                    {
                        Model.sex = "男";
                    }
                    else if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Female)
                    {
                        Model.sex = "女";
                    }
                    Model.BornTime = people.BornTime;
                    TortaVia.NetTrmp.Common.Model.Company companyModel = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, people.CompanyId.ToString(), null).FirstOrDefault();
                    // A company id with no local match stores "0" as the company, and the range
                    // row below then also uses "0".
                    if (companyModel != null)
                    {
                        Model.Company = companyModel.ID;
                    }
                    else
                    {
                        Model.Company = "0";
                    }
                    Model.Password = people.Password;
                    // In this branch, new people are stored as audited "1" whatever state the
                    // message carries.
                    Model.Audited = "1";
                    if (!string.IsNullOrEmpty(people.Email))
                    {
                        Model.Email = EnDecryption.Decrypt(people.Email);
                    }
                    Model.Nation = people.Nation;
                    Model.Degree = people.Degree;
                    // A failed person write returns false at once; otherwise res is overwritten by
                    // each later step, so only the result of the final id mapping write is returned.
                    res = TortaVia.NetTrmp.Common.BLL.People.Add(Model);
                    if (!res)
                        return false;

                    TortaVia.NetTrmp.Common.Model.Permission.PeopleRange peopleRange = new TortaVia.NetTrmp.Common.Model.Permission.PeopleRange();
                    // The range ID is one more than the largest ID currently in the table. The
                    // maximum is read as nullable, so an empty table yields 0 and the first ID is
                    // 1; with a maximum of 41, the new row gets 42. Add returning a positive count
                    // counts as success.
                    int maxFiled = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange.Search().AsEnumerable().Max(a => (int?)a.Field<int>("ID")) ?? 0;
                    peopleRange.ID = maxFiled + 1;
                    peopleRange.Username = Model.Username;
                    peopleRange.CompanyID = Model.Company;
                    peopleRange.Flag = 1;
                    peopleRange.ApplyRange = Model.Company;
                    res = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange.Add(peopleRange) > 0;

                    // If a mapping already exists for this username, its user id is replaced by
                    // the message's id rather than a second mapping row being added.
                    TortaVia.NetTrmp.Common.Model.UserIdRelation userid = TortaVia.NetTrmp.Common.BLL.UserIdRelation.GetModel(Model.Username);
                    if (userid == null)
                    {
                        TortaVia.NetTrmp.Common.Model.UserIdRelation user_id = new TortaVia.NetTrmp.Common.Model.UserIdRelation();
                        user_id.Username = Model.Username;
                        user_id.UserId = people.UserId;
                        user_id.DelSign = 0;
                        res = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Add(user_id);
                    }
                    else
                    {
                        userid.UserId = people.UserId;
                        res = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Update(userid);
                    }
                }
            }
            else if (routeKey == "delete")
            {
                // Delete finds the local username through the user id mapping, then removes only
                // the person row; this handler leaves the mapping and permission range rows in
                // place. With no mapping or no person, res stays true.
                int deluserid = people.UserId;
                TortaVia.NetTrmp.Common.Model.UserIdRelation userNameModel = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Search<TortaVia.NetTrmp.Common.Model.UserIdRelation>(null, deluserid).FirstOrDefault();
                if (userNameModel != null)
                {
                    TortaVia.NetTrmp.Common.Model.People modeinfo = TortaVia.NetTrmp.Common.BLL.People.GetModel(userNameModel.Username);
                    if (modeinfo != null)
                    {
                        res = TortaVia.NetTrmp.Common.BLL.People.Delete(userNameModel.Username);
                    }
                }
            }
            else if (routeKey == "update")
            {
                TortaVia.NetTrmp.Common.Model.People peopleinfo = TortaVia.NetTrmp.Common.BLL.People.GetModel(people.Username);
                // An update for an unknown username creates the person as the add path does, with
                // three differences. Audited follows the state, no password is copied, and the
                // People.Add result is overwritten by the later writes instead of ending the
                // handler.
                if (peopleinfo == null)
                {
                    TortaVia.NetTrmp.Common.Model.People Model = new TortaVia.NetTrmp.Common.Model.People();
                    // Retire, Delete and Leave states mark the person as not audited ("0"); every
                    // other state marks them audited ("1").
                    if (people.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleStateEnum.Retire || people.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleStateEnum.Delete || people.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleStateEnum.Leave)
                    {
                        Model.Audited = "0";
                    }
                    else
                    {
                        Model.Audited = "1";
                    }
                    Model.Username = people.Username;
                    Model.Name = people.Realname;
                    if (!string.IsNullOrEmpty(people.IDCard))
                    {
                        Model.IDCard = EnDecryption.Decrypt(people.IDCard);
                    }
                    if (!string.IsNullOrEmpty(people.Telephone))
                    {
                        Model.Telephone = EnDecryption.Decrypt(people.Telephone);
                    }
                    if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Unknow)
                    {
                        Model.sex = "未知";
                    }
                    else if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Male)
                    {
                        Model.sex = "男";
                    }
                    else if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Female)
                    {
                        Model.sex = "女";
                    }
                    Model.BornTime = people.BornTime;
                    TortaVia.NetTrmp.Common.Model.Company companyModel = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, people.CompanyId.ToString(), null).FirstOrDefault();
                    if (companyModel != null)
                    {
                        Model.Company = companyModel.ID;
                    }
                    else
                    {
                        Model.Company = "0";
                    }
                    if (!string.IsNullOrEmpty(people.Email))
                    {
                        Model.Email = EnDecryption.Decrypt(people.Email);
                    }
                    Model.Nation = people.Nation;
                    Model.Degree = people.Degree;
                    res = TortaVia.NetTrmp.Common.BLL.People.Add(Model);

                    TortaVia.NetTrmp.Common.Model.Permission.PeopleRange peopleRange = new TortaVia.NetTrmp.Common.Model.Permission.PeopleRange();
                    // This uses the same max-plus-one ID rule as the add path: an empty table
                    // gives ID 1.
                    int maxFiled = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange.Search().AsEnumerable().Max(a => (int?)a.Field<int>("ID")) ?? 0;
                    peopleRange.ID = maxFiled + 1;
                    peopleRange.Username = Model.Username;
                    peopleRange.CompanyID = Model.Company;
                    peopleRange.Flag = 1;
                    peopleRange.ApplyRange = Model.Company;
                    res = TortaVia.NetTrmp.Common.BLL.Permission.PeopleRange.Add(peopleRange) > 0;

                    TortaVia.NetTrmp.Common.Model.UserIdRelation userid = TortaVia.NetTrmp.Common.BLL.UserIdRelation.GetModel(Model.Username);
                    if (userid == null)
                    {
                        TortaVia.NetTrmp.Common.Model.UserIdRelation user_id = new TortaVia.NetTrmp.Common.Model.UserIdRelation();
                        user_id.Username = Model.Username;
                        user_id.UserId = people.UserId;
                        user_id.DelSign = 0;
                        res = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Add(user_id);
                    }
                    else
                    {
                        userid.UserId = people.UserId;
                        res = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Update(userid);
                    }

                }
                else
                {
                    // For a known username, the same state rule decides Audited; the username
                    // itself is never changed.
                    if (people.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleStateEnum.Retire|| people.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleStateEnum.Delete || people.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleStateEnum.Leave)
                    {
                        peopleinfo.Audited = "0";
                    }
                    else
                    {
                        peopleinfo.Audited = "1";
                    }
                    peopleinfo.Name = people.Realname;
                    if (!string.IsNullOrEmpty(people.IDCard))
                    {
                        peopleinfo.IDCard = EnDecryption.Decrypt(people.IDCard);
                    }
                    if (!string.IsNullOrEmpty(people.Telephone))
                    {
                        peopleinfo.Telephone = EnDecryption.Decrypt(people.Telephone);
                    }
                    if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Unknow)
                    {
                        peopleinfo.sex = "未知";
                    }
                    else if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Male)
                    {
                        peopleinfo.sex = "男";
                    }
                    else if (people.Sex == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.People.PeopleSexEnum.Female)
                    {
                        peopleinfo.sex = "女";
                    }
                    peopleinfo.BornTime = people.BornTime;
                    TortaVia.NetTrmp.Common.Model.Company companyModel = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, people.CompanyId.ToString(), null).FirstOrDefault();
                    // Unlike the create paths, an unmatched company id keeps the stored company
                    // instead of writing "0".
                    if (companyModel != null)
                    {
                        peopleinfo.Company = companyModel.ID;
                    }
                    // Password is copied without decryption and even when empty, unlike the
                    // decrypted fields guarded by IsNullOrEmpty.
                    peopleinfo.Password = people.Password;
                    if (!string.IsNullOrEmpty(people.Email))
                    {
                        peopleinfo.Email = EnDecryption.Decrypt(people.Email);
                    }
                    peopleinfo.Nation = people.Nation;
                    peopleinfo.Degree = people.Degree;
                    // For a known username, only the person row is written; its range and id
                    // mapping rows are not revisited.
                    res = TortaVia.NetTrmp.Common.BLL.People.Update(peopleinfo);
                }
            }
            // The returned value is the result of the last write performed in the chosen branch,
            // or true when no write ran.
            return res;
        }
    }
}
