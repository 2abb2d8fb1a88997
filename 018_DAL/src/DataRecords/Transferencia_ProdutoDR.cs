/*
 * Declares no members, so all its behaviour comes from Transferencia_ProdutoCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class Transferencia_ProdutoDR : Transferencia_ProdutoCoreDR
    {
    }
}
