/*
 * Declares FotoDR, which adds nothing and takes all of its behaviour from FotoCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class FotoDR : FotoCoreDR
    {

    }
}
