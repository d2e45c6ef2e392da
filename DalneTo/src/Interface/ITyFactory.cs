/*
 * Generic factory contract: callers get a TInstance without naming its concrete type.
 */
namespace DalneTo.Interface
{
    public interface ITyFactory<TInstance>
    {
        TInstance CreateInstance();
    }
}
