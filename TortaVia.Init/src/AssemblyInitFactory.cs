/*
 * Discovers, instantiates and runs startup hooks from named assemblies. Init loads each assembly
 * and creates one instance of every sealed, concrete, exported class implementing IAssemblyInit.
 * It stores these instances in TaskList, then calls OnApplicationInit on them in dependency waves.
 * ApplicationEnd walks TaskList afterwards, so Init must be called first.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;

namespace TortaVia.Init
{
    public class AssemblyInitFactory
    {
        public ReadOnlyCollection<string> AssemblyStringArray { get; }
        public ReadOnlyCollection<IAssemblyInit> TaskList { get; private set; }
        public ILogger Logger { get; }
        public AssemblyInitFactory(params string[] assemblyStringArray) : this(null, assemblyStringArray) { }
        public AssemblyInitFactory(ILogger logger, params string[] assemblyStringArray)
        {
            // ToList copies the caller's array, so later edits to that array do not change the
            // stored list.
            AssemblyStringArray = assemblyStringArray?.ToList()?.AsReadOnly();
            Logger = logger;
        }
        /// <summary>
        /// Calls OnApplicationEnd in discovery order, not in the wave order that Init used.
        /// </summary>
        public void ApplicationEnd()
        {
            Logger?.LogInformation($"{nameof(AssemblyInitFactory)} ApplicationEnd");
            foreach (var task in TaskList)
            {
                Logger?.LogInformation($"{task.GetType().FullName} ApplicationEnd");
                task.OnApplicationEnd();
            }
        }
        public void Init()
        {
            List<IAssemblyInit> initList = new List<IAssemblyInit>();
            Logger?.LogInformation($"{nameof(AssemblyInitFactory)} Init");
            var targetType = typeof(IAssemblyInit);
            foreach (var assemblyString in AssemblyStringArray)
            {
                Logger?.LogDebug($"{nameof(AssemblyInitFactory)} {assemblyString} Check");
                Assembly assembly = Assembly.Load(assemblyString);
                // Dynamic assemblies are skipped, since GetExportedTypes is not supported on them.
                if (assembly == null || assembly.IsDynamic) { continue; }
                Type[] types = assembly.GetExportedTypes();
                if (types == null || types.Length == 0) { continue; }
                //查找 并 执行实现了IAssemblyInit接口的类
                foreach (Type type in types)
                {
                    //是类，不是抽象类，不是COM组件，不是需导入的类，实现了IAssemblyInit的接口
                    if (type.IsClass
                        && !type.IsCOMObject
                        && !type.IsAbstract
                        && !type.IsImport
                        && targetType.IsAssignableFrom(type))
                    {
                        // A matching class that is not sealed aborts the whole Init with an
                        // exception before any hook has run.
                        if (!type.IsSealed)
                        {
                            throw new Exception($"Init Of Type：【{type.FullName}】 Is Not Sealed！！");
                        }
                        Logger?.LogDebug($"{nameof(AssemblyInitFactory)} {type.FullName} TypeFound");
                        var typeName = type.FullName; //命名空间.类型名称
                        // CreateInstance uses the public parameterless constructor, and a null
                        // result is dropped without notice.
                        var handler = assembly.CreateInstance(typeName) as IAssemblyInit; //加载类型
                        if (handler != null)
                        {
                            initList.Add(handler);
                        }
                    }
                }
            }

            // TaskList is published before any hook runs, so it holds every instance even if a
            // later step throws.
            TaskList = initList.AsReadOnly();

            Logger?.LogDebug($"{nameof(AssemblyInitFactory)} TaskCount {TaskList.Count}");

            List<IAssemblyInit> haveInitList = new List<IAssemblyInit>();

            var targetList = initList.ToList();

            // Each pass runs every remaining task whose DenpendInitId entries all match an InitId
            // already run. For example, A with no dependencies, B needing A and C needing B run in
            // passes A, then B, then C.
            while (true)
            {
                List<IAssemblyInit> canInitList = targetList.FindAll(t => t.DenpendInitId == null || t.DenpendInitId.Length == 0 || t.DenpendInitId.All(i => haveInitList.Any(h => h.InitId == i)));
                // A pass with no runnable task means the remaining tasks have a missing or
                // circular dependency.
                if (canInitList.Count == 0)
                {
                    break;
                }
                // Within one pass, tasks run in descending InitId order under the default string
                // comparison.
                foreach (var canInit in canInitList.OrderByDescending(a => a.InitId))
                {
                    Logger?.LogInformation($"{canInit.GetType().FullName} OnApplicationInit");
                    canInit.OnApplicationInit();
                }
                haveInitList.AddRange(canInitList);
                targetList.RemoveAll(t => canInitList.Any(c => c == t));
            }
            if (targetList.Any())
            {
                string noInit = string.Join("、", targetList.Select(t => t.InitId));
                Logger?.LogDebug($@"{nameof(AssemblyInitFactory)} 依赖项不存在，类型【{noInit}】无法完成初始化操作");
                throw new Exception($@"依赖项不存在，类型【{noInit}】无法完成初始化操作");
            }
        }
    }
}
