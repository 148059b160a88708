/*
 * Creates data-access objects by reflection. The static constructor reads the "DAL" appSettings
 * value once and loads the assembly named "TortaVia.NetTrmp.Audit." plus that value. Each call to
 * CreatDalInstace then rewrites an interface type's full name into a class name in that assembly
 * and instantiates it. If that fails, it falls back to ReflectHelper.LoadType.
 */
using System;
using System.Reflection;
using TortaVia.NetTrmp.Audit.SQLServerDAL;
using System.Configuration;
using TortaVia.Utility.HelperClass;

namespace TortaVia.NetTrmp.Audit.DALFactory
{
    public class DataAccess
    {
        #region "必须考虑的问题: 1.程序的性能 2.程序的维护性 3.扩展 4.代码修改的简易性 5.用户的体验"

        //一定要注意：在web.config的appSettings中进行类库的配置
        //1.程序的性能 通过反射缓存来优化，进一步考虑可以通过缓存来优化
        //3.扩展：用反射进行对象的建立，降低耦合性，提高扩展性

        #endregion

        private static string DALName { get; }

        private static Assembly DALAssembly { get; }

        static DataAccess()
        {
            // If the "DAL" key is absent, the load below fails, and because this runs as the type
            // initializer, every later use of DataAccess throws TypeInitializationException.
            DALName = ConfigurationManager.AppSettings["DAL"];
            string location = "TortaVia.NetTrmp.Audit." + DALName;
            DALAssembly = Assembly.Load(location);
        }

        public static T CreatDalInstace<T>() where T : class
        {
            string dalName = typeof(T).FullName;
            string[] nameSegments = dalName.Split('.');

            for (int i = 0; i < nameSegments.Length; i++)
            {
                string s = nameSegments[i];
                // The interface name loses its leading 'I' and the IDAL namespace segment becomes
                // the configured library name. For example, with DAL set to "SQLServerDAL",
                // "TortaVia.NetTrmp.Audit.IDAL.IAudit" maps to
                // "TortaVia.NetTrmp.Audit.SQLServerDAL.Audit".
                if (i == nameSegments.Length - 1 && s[0] == 'I')
                {
                    nameSegments[i] = s.Substring(1);
                }
                else if (s == "IDAL")
                {
                    nameSegments[i] = DALName;
                }
            }

            string ClassName = string.Join(".", nameSegments);
            // The lookup ignores case and uses the parameterless constructor. A missing type gives
            // null, and so does a type that does not implement T; either null sends the call to
            // the fallback.
            T t = DALAssembly.CreateInstance(ClassName, true) as T;
            if (t != null) return t;
            else
                return ReflectHelper.LoadType<T>(DALAssembly);
        }
    }

    #region DLL硬链接的尴尬结果
    /// <summary>
    /// 硬链接的尬尴。使用问题时候的尴尬局面：不使用反射工厂的时候，需要在工厂类要直接引入IDAL与SQLServerDAL层，造成引用紧密耦合
    /// 如果不使用反射的方式：不修改源代码的情况下，根本没有办法进行切换
    /// 使用硬链接的情况，需要同时硬性引用IDAL与SqlServerDAL
    /// </summary>
    internal class HardAssemblyLink
    {
        private static SQLServerDAL.Audit audit;
    }
    #endregion
}
