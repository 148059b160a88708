/*
 * Creates an instance of the first class in an assembly that is concrete, assignable to T and has
 * a public parameterless constructor, or gives null when no type qualifies.
 */
using System;
using System.Linq;
using System.Reflection;

namespace TortaVia.Utility.HelperClass
{
    /// <summary>
    /// 反射帮助类
    /// </summary>
    public static class ReflectHelper
    {
        /// <summary>
        /// 在程序集中找第一个实现（或继承）T 的可实例化类，用无参构造函数创建；找不到时返回 null
        /// </summary>
        public static T LoadType<T>(Assembly assembly) where T : class
        {
            // With several matches, the one returned follows the order of GetTypes.
            Type type = assembly.GetTypes().FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t)
                                                                && t.GetConstructor(Type.EmptyTypes) != null);
            return type == null ? null : (T)Activator.CreateInstance(type);
        }
    }
}
