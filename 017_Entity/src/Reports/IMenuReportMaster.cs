/*
 * Requires a settable integer Codigo and a string Nome.
 */
namespace Entity.Reports
{
    public interface IMenuReportMaster
    {
        int Codigo { get; set; }
        string Nome { get; set; }
    }
}
