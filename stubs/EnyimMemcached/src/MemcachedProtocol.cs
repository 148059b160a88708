// Stand-in for the EnyimMemcached client (not served): only the text protocol is spoken.
namespace Enyim.Caching.Memcached
{
    public enum MemcachedProtocol
    {
        Binary,
        Text,
    }
}
