// Stand-in for the EnyimMemcached client (not served): the store modes that part 023 uses.
namespace Enyim.Caching.Memcached
{
    public enum StoreMode
    {
        Add,
        Replace,
        Set,
    }
}
