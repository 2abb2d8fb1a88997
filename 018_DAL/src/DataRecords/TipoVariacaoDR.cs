/*
 * Declares TipoVariacaoDR, which adds nothing and takes all of its behaviour from
 * TipoVariacaoCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class TipoVariacaoDR : TipoVariacaoCoreDR
    {
        
    }
}
