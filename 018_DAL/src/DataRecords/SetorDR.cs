/*
 * Declares no members; all its behaviour is inherited from SetorCoreDR.
 */
using Entity;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class SetorDR : SetorCoreDR
    {
    }
}
