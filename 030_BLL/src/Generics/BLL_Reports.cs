namespace BLL.Generics
{
    /// <summary>
    /// Base of a BLL whose reports read the entity T through the repository R.
    /// </summary>
    public class BLL_Reports<T, R> where T : class where R : new()
    {
    }
}
