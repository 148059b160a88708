/*
 * Contract for startup hooks that declare an id and prerequisite ids.
 */
namespace TortaVia.Init
{
    public interface IAssemblyInit
    {
        string InitId { get; }
        string[] DenpendInitId { get; }
        void OnApplicationInit();
        void OnApplicationEnd();
    }
}
