/*
 * Adds nothing to Produto_ComissaoCoreDR and inherits all its behavior.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class Produto_ComissaoDR : Produto_ComissaoCoreDR
    {
    }
}
