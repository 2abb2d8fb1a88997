/*
 * Adds nothing to LayoutImpressaoCoreDR beyond a public parameterless constructor.
 */
namespace DAL.DataRecords
{
    public class LayoutImpressaoDR : DALCore.DataRecords.LayoutImpressaoCoreDR
    {
        public LayoutImpressaoDR() { }
    }
}
