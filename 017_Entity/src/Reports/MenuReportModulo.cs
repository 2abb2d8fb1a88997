using System.Collections.Generic;

namespace Entity.Reports
{
    /// <summary>
    /// One module of the reports menu tree (Estoque, Comercial, ..., and the user's Favoritos):
    /// its submodules, each holding its reports.
    /// </summary>
    public class MenuReportModulo
    {
        public string Nome { get; set; }
        public List<MenuReportModuloSub> ItemFilho { get; set; } = new List<MenuReportModuloSub>();
    }

    /// <summary>
    /// One submodule of the reports menu tree and its reports.
    /// </summary>
    public class MenuReportModuloSub
    {
        public string Nome { get; set; }
        public List<MenuReportItem> ItemFilho { get; set; } = new List<MenuReportItem>();
    }
}
