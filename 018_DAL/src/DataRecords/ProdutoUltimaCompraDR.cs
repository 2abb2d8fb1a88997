/*
 * Adds nothing to ProdutoUltimaCompraCoreDR; all behavior comes from it.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class ProdutoUltimaCompraDR : ProdutoUltimaCompraCoreDR
    {
    }
}
