/*
 * Takes all behaviour from VariacaoCoreDR unchanged and declares no members of its own.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class VariacaoDR : VariacaoCoreDR
    {

    }
}
