using DALCore.Databases;

namespace DAL.Repositorys
{
    /// <summary>
    /// One transaction around the repositories' calls: it begins, commits and rolls back the
    /// thread's DbHelper transaction, which every command of the DAL joins while it is active.
    /// </summary>
    public class UnitOfWork
    {
        public dbEntities Context { get; } = new dbEntities();

        public void BeginTransaction() => DbHelper.instance.BeginTransaction();

        public void CommitAndSave() => DbHelper.instance.Commit();

        public void Rollback() => DbHelper.instance.Rollback();
    }
}
