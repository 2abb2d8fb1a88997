/*
 * Adds nothing to LogCoreDR beyond a public parameterless constructor.
 */
namespace DAL.DataRecords
{
    public class LogDR : DALCore.DataRecords.LogCoreDR
    {
        public LogDR() { }
    }
}
