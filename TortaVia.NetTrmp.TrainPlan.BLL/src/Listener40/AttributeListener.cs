/*
 * Applies one extended attribute from a queued message to a locally stored person record. The
 * handler maps the message's user id to a username through the user id relation table, loads the
 * person by that username, copies the attribute value into the one field chosen by the attribute
 * type, and writes the record back. When the mapping is not yet present, for example before the
 * add message handled in PeopleListener has written it, the handler blocks and polls for it before
 * giving up.
 */
using TortaVia.Logger;
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using TortaVia.NetTrmp40.Model;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40
{
    /// <summary>
    /// 属性扩展信息MQ
    /// </summary>
    public sealed class AttributeListener : CustomerBase<AttributeModel>
    {
        /// <summary>
        /// 属性扩展信息MQ唯一标识
        /// </summary>
        protected override string MessageTypeId => "TortaVia.NetTrmp.Common.Model.People.Attribute";
        /// <summary>
        /// 获取属性扩展信息MQ监听处理函数
        /// </summary>
        protected override bool OnMessageReceive(string routeKey, AttributeModel people, UserInfo user)
        {
            if (people == null)
                return false;

            bool res = true;

            #region 扩展数据信息
            TortaVia.NetTrmp.Common.Model.UserIdRelation userNameModel = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Search<TortaVia.NetTrmp.Common.Model.UserIdRelation>(null, people.UserId, 0).FirstOrDefault();
            System.Timers.Timer timer = new System.Timers.Timer();
            // When the mapping is missing, the thread searches up to 10 more times and sleeps 5
            // seconds after each search. A user id that never appears therefore holds this message
            // for about 50 seconds; once a search finds the mapping, the remaining iterations do
            // nothing.
            if (userNameModel == null)
            {
                int i = 0;
                while (i < 10)
                {
                    if (userNameModel == null)
                    {
                        timer.Start();
                        userNameModel = TortaVia.NetTrmp.Common.BLL.UserIdRelation.Search<TortaVia.NetTrmp.Common.Model.UserIdRelation>(null, people.UserId, 0).FirstOrDefault();
                        System.Threading.Thread.Sleep(5000);
                    }
                    i++;
                }
                timer.Dispose();
            }
            // If no mapping or no person is found, nothing is written and res stays true, so the
            // message reports success.
            if (userNameModel != null)
            {
                string username = userNameModel.Username;
                TortaVia.NetTrmp.Common.Model.People modeinfo = TortaVia.NetTrmp.Common.BLL.People.GetModel(username);
                if (modeinfo != null)
                {
                    // Type codes 7, 8, 6, 3 and 4 each write one field; any other code still
                    // reaches the Update below with the record unchanged.
                    if (people.AttributeType == 7)
                    {
                        modeinfo.WorkNo = people.AttributeValue;
                    }
                    if (people.AttributeType == 8)
                    {
                        modeinfo.PositionRank = people.AttributeValue;
                    }
                    if (people.AttributeType == 6)
                    {
                        modeinfo.WorkType = people.AttributeValue;
                    }
                    if (people.AttributeType == 3)
                    {
                        NetTrmpEnvironment.Logger.Info("人员信息：3");
                        modeinfo.Job = people.AttributeValue;
                    }
                    if (people.AttributeType == 4)
                    {
                        NetTrmpEnvironment.Logger.Info("人员信息：4");
                        modeinfo.PositionLevel = people.AttributeValue;
                    }
                    NetTrmpEnvironment.Logger.Info("人员信息：" + JsonConvert.SerializeObject(modeinfo));
                    res = TortaVia.NetTrmp.Common.BLL.People.Update(modeinfo);
                }
            }
            #endregion

            return res;
        }
    }
}
