/*
 * isValid returns void, so failures can surface only as exceptions or side effects.
 */
namespace Entity.Interfaces
{
    public interface IBaseCollection
    {
        void isValid();
    }
}
