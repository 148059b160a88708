/*
 * Static business-layer wrapper for post-user records, backed by a concrete SQL Server data-access
 * class and the out-of-process cache. Add and Update reject a null model with
 * ArgumentNullException before touching the data layer. GetModel always reads through the cache,
 * and Update removes the cached entry after writing so the next GetModel reads fresh data.
 */
using TortaVia.NetTrmp.TrainPlan.Model.GQCertificate;
using System;
using System.Collections.Generic;
using System.Linq;
using TortaVia.Cache;
using TortaVia.NetTrmp.TrainPlan.DALFactory;
using TortaVia.NetTrmp.TrainPlan.SQLServerDAL.GQCertificate;
using TortaVia.NetTrmp.TrainPlan.IDAL.GQCertificate;

using TortaVia.NetTrmp.Common.Model;
using TortaVia.NetTrmp.Common.Enums;
using TortaVia.NetTrmp.Common.BLL;
using Newtonsoft.Json;

namespace TortaVia.NetTrmp.TrainPlan.BLL.GQCertificate
{
    public static class GQPostUser
    {
        /// <summary>
        /// Typed as the SQL Server class itself, not an interface, and shared by all calls.
        /// </summary>
        private static readonly SQLServerDAL.GQCertificate.GQPostUser dal = DataAccess.CreatDalInstace<SQLServerDAL.GQCertificate.GQPostUser>();

        public static bool Add(string customerToken, Model.GQCertificate.GQPostUser model)
        {
            if (model is null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            return dal.Add(customerToken,model);
            
        }
        public static bool Update(string customerToken, Model.GQCertificate.GQPostUser model)
        {
            // Checked before the write so a null model fails fast and model.ID below is never read
            // from null.
            if (model is null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            bool result=dal.Update(customerToken, model);

            // Runs after the write whatever its result, so the next GetModel goes to the data
            // layer. It completes synchronously before returning.
            DeleteCacheAsync(customerToken, model.ID);

            return result;
        }
        public static Model.GQCertificate.GQPostUser GetModel(string customerToken, Guid ID)
        {
            // The key uses the model type's full name plus the ID, so it is the same in every
            // process sharing the out-of-process cache.
            string key = $"{typeof(Model.GQCertificate.GQPostUser).FullName}-{ID}";

            return NetTrmpEnvironment.OutProcessCache.GetOrAddCache(key, _ =>
            {
                var list = Search<Model.GQCertificate.GQPostUser>(customerToken, ID: ID);
                // Null-safe: a null list or no match gives null; otherwise the first row.
                return list != null ? list.FirstOrDefault() : null;
            });
        }
        public static void DeleteCacheAsync(string customerToken, Guid ID)
        {
            string key = $"{typeof(Model.GQCertificate.GQPostUser).FullName}-{ID}";

            NetTrmpEnvironment.OutProcessCache.Remove(key);
        }
        public static List<T> Search<T>(string customerToken, Guid? ID = null, Guid? ProjID = null, int? Type = null, string Username = null, int? DeleteSign = null, string Creator = null, DateTime? CreateTime = null, int? Year = null, PageInfo pageInfo = null) where T : Model.GQCertificate.GQPostUser, new()
        {
            // Nine optional filters, including Year, forwarded by name with pageInfo.
            return dal.Search<T>(customerToken, ID: ID, ProjID: ProjID, Type: Type, Username: Username, DeleteSign: DeleteSign, Creator: Creator, CreateTime: CreateTime, Year: Year, pageInfo: pageInfo);
        }
    }
}
