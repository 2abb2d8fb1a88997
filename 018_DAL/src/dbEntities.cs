namespace DAL
{
    /// <summary>
    /// The context that the older unit-of-work paths hand from call to call. The commands of a unit
    /// of work share the thread's DbHelper transaction, so the context carries no state of its own.
    /// </summary>
    public class dbEntities
    {
    }
}
