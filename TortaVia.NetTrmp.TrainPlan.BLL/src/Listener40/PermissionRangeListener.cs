/*
 * Applies permission range messages for one user to the PeopleRange store, choosing the action by
 * route key: "update" and "delete" are handled, and any other key returns true with no change.
 * Both branches map the message's UserId to a username through UserIdRelation, find that user's
 * PeopleRange row, and resolve the first company of ManageRange and ApplyRange. Update rewrites an
 * existing row or inserts a new one, while delete resets the ranges to the user's own company when
 * the message names a company the row still uses.
 */
using TortaVia.NetTrmp.Common.BLL.Permission;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using System.Data;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40
{
  /// <summary>
  /// 培训计划监听者：注意该监听者并没有使用 [模板模式]，因为他的消息只有 update 和 delete
  /// </summary>
  public sealed class PermissionRangeListener : CustomerBase<RangeMessage>
  {
    protected override string MessageTypeId => "TortaVia.NetTrmp.Common.Model.Permission.RangeMessage";

    protected override bool OnMessageReceive(string routeKey, RangeMessage rangeMessage, TortaVia.NetTrmp40.Model.UserInfo user)
    {
      //如果传入的消息体是 null
      if (rangeMessage == null)
      {
        // A null body returns false, the only path that returns false without calling the store.
        return false;
      }
      bool result = true;
      //更新
      if (routeKey == "update")
      {
        // If no relation exists for the UserId, result stays true, so an unknown user counts as
        // handled.
        var relation = NetTrmp.Common.BLL.UserIdRelation.Search<UserIdRelation>(userID: rangeMessage.UserId).FirstOrDefault();
        if (relation != null)
        {
          var username = relation.Username;
          var peopleRangedr = NetTrmp.Common.BLL.Permission.PeopleRange.Search(username: username).AsEnumerable().FirstOrDefault();
          if (peopleRangedr != null)
          {
            // Only the first entry of each range list is used; each list must be non-null and hold
            // at least one entry, or FirstOrDefault().Id throws. A company id that is not found
            // gives null.
            var manageRange = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(id: rangeMessage.ManageRange.FirstOrDefault().Id.ToString()).FirstOrDefault();
            var applyRange = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(id: rangeMessage.ApplyRange.FirstOrDefault().Id.ToString()).FirstOrDefault();
            var peopleRange = PeopleRange.GetModel(peopleRangedr.Field<int>("ID"));
            // When the company is not found, the range falls back to the user's own company from
            // People.GetModel, e.g. a ManageRange id 12 with no company row sets CompanyID to the
            // user's Company.
            peopleRange.CompanyID = manageRange != null ? manageRange.ID : NetTrmp.Common.BLL.People.GetModel(peopleRange.Username).Company;
            peopleRange.ApplyRange = applyRange != null ? applyRange.ID : NetTrmp.Common.BLL.People.GetModel(peopleRange.Username).Company;
            peopleRange.Flag = 1;
            result = NetTrmp.Common.BLL.Permission.PeopleRange.Update(peopleRange);
          }
          //不存在则新增
          else
          {
            var manageRange = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(id: rangeMessage.ManageRange.FirstOrDefault().Id.ToString()).FirstOrDefault();
            var applyRange = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(id: rangeMessage.ApplyRange.FirstOrDefault().Id.ToString()).FirstOrDefault();
            var newPR = new NetTrmp.Common.Model.Permission.PeopleRange { Username = username };
            newPR.CompanyID = manageRange != null ? manageRange.ID : NetTrmp.Common.BLL.People.GetModel(newPR.Username).Company;
            var IdArray = NetTrmp.Common.BLL.Permission.PeopleRange.Search().AsEnumerable().Select(a => a.Field<int>("ID")).ToArray();
            // The new ID is one above the current maximum, e.g. existing IDs 3, 7 and 5 give 8;
            // Max throws when the store has no rows yet.
            newPR.ID = IdArray.Max() + 1;
            newPR.ApplyRange = applyRange != null ? applyRange.ID : NetTrmp.Common.BLL.People.GetModel(newPR.Username).Company;
            newPR.Flag = 1;
            result = NetTrmp.Common.BLL.Permission.PeopleRange.Add(newPR) > 0;
          }
        }
      }
      //删除
      else if (routeKey == "delete")
      {
        var relation = NetTrmp.Common.BLL.UserIdRelation.Search<UserIdRelation>(userID: rangeMessage.UserId).FirstOrDefault();
        if (relation != null)
        {
          var username = relation.Username;
          var peopleRangedr = NetTrmp.Common.BLL.Permission.PeopleRange.Search(username: username).AsEnumerable().FirstOrDefault();
          if (peopleRangedr != null)
          {
            var manageRange = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(id: rangeMessage.ManageRange.FirstOrDefault().Id.ToString()).FirstOrDefault();
            var applyRange = NetTrmp.Common.BLL.Company.Search<NetTrmp.Common.Model.Company>(id: rangeMessage.ApplyRange.FirstOrDefault().Id.ToString()).FirstOrDefault();
            var peopleRange = PeopleRange.GetModel(peopleRangedr.Field<int>("ID"));
            //回收站中所删除的这条数据还在作用范围内时,将使其变为当前管理员管理自己
            bool isInRang = false;
            // Either match is enough: a found manage company equal to the stored CompanyID, or a
            // found apply company equal to the stored ApplyRange, sets isInRang.
            if (manageRange != null)
            {
              if (manageRange.ID == peopleRange.CompanyID)
              {
                isInRang = true; 
              }
            }
            if (applyRange != null)
            {
              if (applyRange.ID == peopleRange.ApplyRange)
              {
                isInRang = true; 
              }
            }
            // When in range, both fields become the user's own company, e.g. stored CompanyID 10
            // with manage id 10 resets CompanyID and ApplyRange to the user's Company; otherwise
            // CompanyID is kept.
            peopleRange.CompanyID = isInRang ? NetTrmp.Common.BLL.People.GetModel(peopleRange.Username).Company : peopleRange.CompanyID;
            peopleRange.ApplyRange = isInRang ? NetTrmp.Common.BLL.People.GetModel(peopleRange.Username).Company : applyRange.ID;
            peopleRange.Flag = 1;
            result = NetTrmp.Common.BLL.Permission.PeopleRange.Update(peopleRange);
          }
        }
      }
      return result;
    }
  }
}
