using DAL.DataRecords;
using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_NFe for the unit-of-work paths.
    /// </summary>
    public class Movimento_NFeRepository : Repository<Movimento_NFe, Movimento_NFeDR>
    {
        /// <summary>
        /// Writes the note's release state (Liberar_Movimento).
        /// </summary>
        public void upLiberarMovimento(Movimento_NFe obj) => updateFields(obj, () => tbl.Liberar_Movimento);
    }
}
