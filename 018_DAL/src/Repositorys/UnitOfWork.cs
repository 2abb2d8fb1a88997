using DALCore.Databases;

namespace DAL.Repositorys
{
    /// <summary>
    /// One transaction shared by the repository calls given its Context: BeginTransaction opens it
    /// on this thread's DbHelper (when none is open yet), CommitAndSave commits it and Rollback
    /// undoes it. When a transaction was already open, the unit joins it and leaves its end to the
    /// code that began it.
    /// </summary>
    public class UnitOfWork
    {
        private bool began;

        public dbEntities Context { get; } = new dbEntities();

        public void BeginTransaction()
        {
            if (DbHelper.instance.isActive) return;

            DbHelper.instance.BeginTransaction();
            began = true;
        }

        public void CommitAndSave()
        {
            if (!began) return;

            began = false;
            DbHelper.instance.Commit();
        }

        public void Rollback()
        {
            if (!began) return;

            began = false;
            DbHelper.instance.Rollback();
        }
    }
}
