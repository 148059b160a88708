/*
 * Caches one SqlHelper per customer token, built from the Audit module's connection string; every
 * SQL Server DAL class in this module gets its helper through GetSqlHelper.
 */
using System;
using System.Collections.Concurrent;
using TortaVia.NetTrmp.Setting.Connection;
using TortaVia.Utility.DataBase;

namespace TortaVia.NetTrmp.Audit.SQLServerDAL
{
    /// <summary>
    /// 客户数据库连接（审核模块），每个客户一个 SqlHelper
    /// </summary>
    public static class DBConnection
    {
        private static string moudle = "Audit";

        private static ConcurrentDictionary<string, SqlHelper> dicCustomerSqlHelper = new ConcurrentDictionary<string, SqlHelper>();

        /// <summary>
        /// 取得客户的 SqlHelper；客户没有数据库设定时抛出 ArgumentNullException
        /// </summary>
        public static SqlHelper GetSqlHelper(string customerID)
        {
            // GetOrAdd builds a helper only on the first request for a customer. If the factory
            // throws, nothing is added, so a later call retries the settings lookup.
            return dicCustomerSqlHelper.GetOrAdd(customerID, key =>
            {
                var setting = NetTrmpEnvironment.Setting.Connection.Database[key];
                if (setting == null) throw new ArgumentNullException($"客户【{key}】数据库设定不存在");
                return new SqlHelper(setting.GetSettingByMoudle(moudle).GetConnectionString());
            });
        }
    }
}
