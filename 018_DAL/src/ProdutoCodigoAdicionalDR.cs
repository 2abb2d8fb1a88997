/*
 * Extends ProdutoCodigoAdicionalCoreDR with a single public DataRecords.ProdutoDR field.
 */
using DALCore.DataRecords;
using Entity;

namespace DAL
{
    public class ProdutoCodigoAdicionalDR : ProdutoCodigoAdicionalCoreDR
    {
        public DataRecords.ProdutoDR ProdutoDR;
    }
}
