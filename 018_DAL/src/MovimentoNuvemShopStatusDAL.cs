/*
 * Gives MovimentoNuvemShopStatus the inherited DbRepository access through its DR record and adds
 * nothing.
 */
using DALCore.Databases;
using Entity;

namespace DAL
{
    public class MovimentoNuvemShopStatusDAL : DbRepository<MovimentoNuvemShopStatus, DataRecords.MovimentoNuvemShopStatusDR>
    {
        #region Select - SelectUnion - SelectNext
        #endregion
    }
}
