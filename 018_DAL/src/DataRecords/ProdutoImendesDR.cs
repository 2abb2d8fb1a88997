/*
 * Declares ProdutoImendesDR, which adds nothing and takes all of its behaviour from
 * ProdutoImendesCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class ProdutoImendesDR : ProdutoImendesCoreDR
    {

    }
}
