/*
 * Three recording modules form a dependency chain through DenpendInitId: C needs B, and B needs A.
 * The test builds an AssemblyInitFactory over this test assembly's name. It checks that Init runs
 * the modules in dependency order and that ApplicationEnd ends each one. Calls is one static list
 * shared by all three types, so it keeps every call in order across the whole run.
 */
using System.Collections.Generic;
using TortaVia.Init;
using Xunit;

namespace TortaVia.Init.Tests
{
    public abstract class RecordingInit : IAssemblyInit
    {
        public static readonly List<string> Calls = new List<string>();
        /// <summary>
        /// InitId is the class name, so the "B" in C's dependency list refers to class B.
        /// </summary>
        public string InitId => GetType().Name;
        public abstract string[] DenpendInitId { get; }
        public void OnApplicationInit() => Calls.Add("init " + InitId);
        public void OnApplicationEnd() => Calls.Add("end " + InitId);
    }
    public sealed class C : RecordingInit { public override string[] DenpendInitId => new[] { "B" }; }
    public sealed class A : RecordingInit { public override string[] DenpendInitId => null; }
    public sealed class B : RecordingInit { public override string[] DenpendInitId => new[] { "A" }; }

    public class AssemblyInitFactoryTests
    {
        [Fact]
        public void RunsModulesAfterTheirDependenciesAndEndsEveryModule()
        {
            var factory = new AssemblyInitFactory(typeof(A).Assembly.GetName().Name);
            factory.Init();
            Assert.Equal(new[] { "init A", "init B", "init C" }, RecordingInit.Calls);

            factory.ApplicationEnd();
            Assert.Equal(3, factory.TaskList.Count);
            // 3 inits plus 3 ends give 6 calls. The order of the ends is not checked.
            Assert.Equal(6, RecordingInit.Calls.Count);
        }
    }
}
