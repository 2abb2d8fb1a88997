using DAL.DataRecords;
using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_Financeiro for the unit-of-work paths.
    /// </summary>
    public class Movimento_FinanceiroRepository : Repository<Movimento_Financeiro, Movimento_FinanceiroDR>
    {
        /// <summary>
        /// Writes the payment's release state (Liberar_Movimento).
        /// </summary>
        public void upLiberarMovimento(Movimento_Financeiro obj) => updateFields(obj, () => tbl.Liberar_Movimento);
    }
}
