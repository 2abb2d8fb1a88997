/*
 * Declares MedicaoItemDR, which adds nothing and takes all of its behaviour from
 * MedicaoItemCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class MedicaoItemDR : MedicaoItemCoreDR
    {

    }
}
