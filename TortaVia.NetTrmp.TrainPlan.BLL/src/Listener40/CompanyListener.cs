/*
 * Mirrors company create, update, soft delete and hard delete messages into the local company
 * table, choosing the branch by the exact, case-sensitive route key. Local companies use a
 * hierarchical string ID built from the parent's ID, so both adding and re-parenting compute a
 * free child suffix under the parent before writing. The message's company id is stored as LinkId,
 * and the message's parent id is used to find the local parent. A route key matching none of the
 * four branches, or a lookup that finds nothing, writes nothing and returns true.
 */
using TortaVia.NetTrmp.Common.BLL;
using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model;
using TortaVia.NetTrmp40.BLL.MessageQueue;
using TortaVia.NetTrmp40.Model;
using System.Linq;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40
{
    /// <summary>
    ///单位信息MQ监听处理类
    /// </summary>
    public sealed class CompanyListener : CustomerBase<TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.Company>
    {
        /// <summary>
        /// 单位信息MQ唯一标识
        /// </summary>
        protected override string MessageTypeId => "TortaVia.NetTrmp.Common.Model.Company.Company";

        /// <summary>
        /// 获取单位信息MQ监听处理函数
        /// </summary>
        protected override bool OnMessageReceive(string routeKey, TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.Company company, UserInfo user)
        {
            // A null payload is the only case reported as failure before any lookup.
            if (company == null)
                return false;

            bool res = true; 
            TortaVia.NetTrmp.Common.Model.Company companyModel,companyParent;


            if (routeKey == "Add")
            {
                companyModel = new TortaVia.NetTrmp.Common.Model.Company();
                // Without a matching parent, no company is created and the handler still returns
                // true.
                companyParent = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, company.Parent.ToString(), null).FirstOrDefault();
                if (companyParent != null)
                {
                    string companyparentid = companyParent.ID;
                    // The new ID is the parent ID plus ":" and the count of its current children,
                    // raised past any suffix a sibling already uses, padded to two digits. A
                    // parent "01" with 3 children gives "01:03"; with 12 it gives "01:12".
                    var siblings = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, companyparentid, null, null, null);
                    int countCount = siblings.Count;
                    // The probe uses the same two-digit padding as strCount, so it tests the exact
                    // ID that would be written. For parent "01" with children "01:00" and "01:02",
                    // the count 2 collides, 3 is free, and the new ID is "01:03". Past 99, the
                    // suffix simply grows to three digits.
                    while (siblings.Any(c => c.ID == companyparentid + ":" + (countCount < 10 ? "0" : "") + countCount.ToString()))
                    {
                        countCount++;
                    }
                    string strCount = "";
                    if (countCount < 10)
                    {
                        strCount = "0" + countCount.ToString();
                    }
                    else
                    {
                        strCount = countCount.ToString();
                    }
                    companyModel.ID = companyparentid + ":" + strCount;
                    companyModel.Parent = companyParent.ID;
                    // Only the Normal state maps to active (1); every other state is stored as -1.
                    if (company.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.Company.StateEnum.Normal)
                    {
                        companyModel.State = 1;
                    }
                    else
                    {
                        companyModel.State = -1;
                    }
                    companyModel.LinkId = company.CompanyId.ToString();
                    companyModel.Name = company.CompanyName.ToString();
                    res = TortaVia.NetTrmp.Common.BLL.Company.Add(companyModel);
                }

            }
            else if (routeKey == "Update")
            {
                companyModel = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, company.CompanyId.ToString(), null).FirstOrDefault();
                if (companyModel != null)
                {
                    companyParent = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, company.Parent.ToString(), null).FirstOrDefault();
                    if (companyParent != null)
                    {
                        string companyparentid = companyParent.ID;
                        // The ID is recomputed only when the parent changes, using the same suffix
                        // search as Add; a company staying under its parent keeps its ID.
                        if (companyModel.Parent != companyparentid)
                        {
                            string strCount = "";
                            var siblings = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, companyparentid, null, null, null);
                            int countCount = siblings.Count;
                            while (siblings.Any(c => c.ID == companyparentid + ":" + (countCount < 10 ? "0" : "") + countCount.ToString()))
                            {
                                countCount++;
                            }
                            if (countCount < 10)
                            {
                                strCount = "0" + countCount.ToString();
                            }
                            else
                            {
                                strCount = countCount.ToString();
                            }
                            companyModel.ID = companyparentid + ":" + strCount;
                        }
                        companyModel.Parent = companyParent.ID;
                        // This mapping is the reverse of Add's: only InValid becomes -1, and every
                        // other state becomes 1, including states that Add would store as -1.
                        if (company.State == TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model.Company.StateEnum.InValid)
                        {
                            companyModel.State = -1;
                        }
                        else
                        {
                            companyModel.State = 1;
                        }
                        companyModel.LinkId = company.CompanyId.ToString();
                        companyModel.Name = company.CompanyName.ToString();
                        res = TortaVia.NetTrmp.Common.BLL.Company.Update(companyModel);
                    }
                }
            }
            else if (routeKey == "Delete")
            {
                companyModel = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, company.CompanyId.ToString(), null).FirstOrDefault();
                if (companyModel != null)
                {
                    // Delete is a soft delete: the row stays and its State becomes 0, distinct
                    // from the 1 and -1 used by Add and Update.
                    companyModel.State = 0;
                    res = TortaVia.NetTrmp.Common.BLL.Company.Update(companyModel);
                }
            }
            else if (routeKey == "RealDelete")
            {
                companyModel = TortaVia.NetTrmp.Common.BLL.Company.Search<TortaVia.NetTrmp.Common.Model.Company>(null, null, null, null, company.CompanyId.ToString(), null).FirstOrDefault();
                if (companyModel != null)
                {
                    // RealDelete removes the row by its local hierarchical ID, not by the
                    // message's company id.
                    res = TortaVia.NetTrmp.Common.BLL.Company.Delete(companyModel.ID);
                }
            }

            return res;
        }
    }
}
