using DAL.DataRecords;
using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_OS for the unit-of-work paths.
    /// </summary>
    public class Movimento_OSRepository : Repository<Movimento_OS, Movimento_OSDR>
    {
        /// <summary>
        /// Writes the order's number (Codigo_OS) and record status.
        /// </summary>
        public void upSequenciaAndStatus(Movimento_OS o) => updateFields(o, () => tbl.Codigo_OS, () => tbl.Status);
    }
}
