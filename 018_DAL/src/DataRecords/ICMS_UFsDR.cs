/*
 * Declares ICMS_UFsDR, which adds nothing and takes all of its behaviour from ICMS_UFsCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class ICMS_UFsDR : ICMS_UFsCoreDR
    {

    }
}
