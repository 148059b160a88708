// Stand-in for the EnyimMemcached client (not served): the store modes that TortaVia.Cache.Memcached uses.
namespace Enyim.Caching.Memcached
{
    public enum StoreMode
    {
        Add,
        Replace,
        Set,
    }
}
