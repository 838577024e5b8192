/*
 * Lets a reference type produce a copy of itself typed as T.
 */
namespace Britelio
{
    public interface ICloneable<T> where T : class
    {
        T Clone();
    }
}
