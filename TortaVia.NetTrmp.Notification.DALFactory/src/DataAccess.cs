/*
 * Builds a data access object for an interface type T by mapping its name onto a class in the
 * assembly named by the DAL app setting. That assembly is loaded when the class is first used, so
 * a missing or wrong setting fails there rather than inside the method.
 */
using System;
using System.Configuration;
using System.Reflection;

namespace TortaVia.NetTrmp.Notification.DALFactory
{
    /// <summary>
    /// 抽象工厂模式，根据配置文件反射对应的数据库访问类
    /// </summary>
    public class DataAccess
    {
        //读取配置文件中的数据库访问层的命名空间
        private static readonly string DALName = ConfigurationManager.AppSettings["DAL"];
        //利用反射机制创建数据库访问层程序集，具有某种生成的数据库访问程序集的能力
        //用一个字符串来表示要加载的库，并通过此库来动态地创建数据库访问层的具体类，通过反射加载动态链接库中的程序集
        private static readonly Assembly DALAssembly = Assembly.Load("TortaVia.NetTrmp.Notification." + DALName);

        //通过反射机制获取数据库的访问类的对象（也即数据库访问层实际的访问类）
        public static T CreatDalInstace<T>() where T : class
        {
            // Name mapping example: with DAL set to "SQLServerDAL",
            // "TortaVia.NetTrmp.Notification.IDAL.IMessageInfo" becomes
            // "TortaVia.NetTrmp.Notification.SQLServerDAL.MessageInfo".
            string fullName = typeof(T).FullName;
            string[] fullNameStrs = fullName.Split('.');
            for (int i = 0; i < fullNameStrs.Length; i++)
            {
                var str = fullNameStrs[i];
                // Only the final segment loses its leading I, and any other segment equal to IDAL
                // becomes the configured DAL name.
                if ((i == fullNameStrs.Length - 1) && (str[0] == 'I'))
                    fullNameStrs[i] = str.Substring(1);
                else if (str == "IDAL")
                    fullNameStrs[i] = DALName;
            }
            string part = string.Join(".", fullNameStrs);

            //创建数据访问层的实例，类名忽略大小写
            T instance = DALAssembly.CreateInstance(part, true) as T;
            // The result is null when no type has that name, ignoring case, or when the object is
            // not a T. Either case falls through to ReflectHelper.
            if (instance != null) return instance;
            return TortaVia.Utility.HelperClass.ReflectHelper.LoadType<T>(DALAssembly);
        }
    }
}
