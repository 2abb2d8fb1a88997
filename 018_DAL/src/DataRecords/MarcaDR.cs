/*
 * Adds nothing to MarcaCoreDR beyond a public parameterless constructor.
 */
namespace DAL.DataRecords
{
    public class MarcaDR : DALCore.DataRecords.MarcaCoreDR
    {
        public MarcaDR() { }
    }
}
