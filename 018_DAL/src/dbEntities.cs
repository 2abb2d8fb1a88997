namespace DAL
{
    /// <summary>
    /// The context that a unit of work hands to the repositories (UnitOfWork.Context). The first
    /// commit's Entity Framework model is not in the tree; the repositories read and write through
    /// the DbRepository records instead, and every call made with a context runs on the connection
    /// and transaction that the unit of work opened on this thread (DbHelper).
    /// </summary>
    public class dbEntities
    {
    }
}
