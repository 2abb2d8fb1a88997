/*
 * Adds nothing to JazigoCoreDR beyond a public parameterless constructor.
 */
namespace DAL.DataRecords
{
    public class JazigoDR : DALCore.DataRecords.JazigoCoreDR
    {
        public JazigoDR() { }
    }
}
