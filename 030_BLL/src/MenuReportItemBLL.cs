/*
 * Turns the static catalog in MenuReportItem.Reports and the stored custom reports into
 * MenuReportModulo trees. createMenuFavorito returns one module holding a single submodule with
 * the current user's favourites. createMenuReport returns one module per MenuModulo value, with
 * its items grouped by MenuModuloSub. Submodules are ordered by description and items by name.
 */
using Entity;
using Entity.Reports;
using Entity.Reports.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// Builds the reports menu tree of the main window: the logged-in user's favourites, then one
    /// module per MenuModulo with its submodules and reports (the custom reports under
    /// Personalizados).
    /// </summary>
    public class MenuReportItemBLL
    {
        public const string FAVORITOS = "Favoritos";

        public static MenuReportModulo createMenuFavorito()
        {
            var favoritos = FuncionarioRelatorioFavoritoBLL.listByFuncionario(Login.get.copyUser.Ide);

            // A favourite that points at a catalog report is resolved by its code; a code no
            // longer in the catalog gives null, and that favourite is dropped.
            var itens = favoritos.Where(i => i.RelatorioId.isNotZero())
                .Select(i => MenuReportItem.getByCodigo(i.RelatorioId))
                .Where(i => i != null)
                .ToList();

            var ideCustom = favoritos.Where(i => i.CustomReport__Ide.isNotEmpty()).Select(i => i.CustomReport__Ide).ToList();
            // The custom-report query runs only when at least one favourite points at a custom
            // report.
            if (ideCustom.Any())
                itens.AddRange(CustomReportBLL.listByListIde(ideCustom).Select(MenuReportItem.getByCustomReport));

            var modulo = new MenuReportModulo { Nome = FAVORITOS };
            modulo.ItemFilho.Add(new MenuReportModuloSub { Nome = FAVORITOS, ItemFilho = itens.OrderBy(i => i.Nome).ToList() });
            return modulo;
        }

        public static List<MenuReportModulo> createMenuReport()
        {
            var itens = MenuReportItem.Reports.Where(i => i.Codigo.isNotZero()).ToList();
            // Every custom report is moved into PERSONALIZADOS, whatever module it carried, by
            // setting the field inside the Select.
            itens.AddRange(CustomReportBLL.listAll().Select(MenuReportItem.getByCustomReport).Select(i => { i.MenuModulo = MenuModulo.PERSONALIZADOS; return i; }));

            // Distinct over the boxed values keeps one module per distinct value when enum names
            // share a value. Modules follow the order Enum.GetValues returns, and the final Where
            // leaves out any module without items.
            return Enum.GetValues(typeof(MenuModulo)).Cast<System.Enum>().Distinct().Cast<MenuModulo>()
                .Select(modulo => new MenuReportModulo
                {
                    Nome = modulo.toStringDescription(),
                    ItemFilho = itens.Where(i => i.MenuModulo.Equals(modulo))
                        .GroupBy(i => i.MenuModuloSub)
                        .OrderBy(g => g.Key.toStringDescription())
                        .Select(g => new MenuReportModuloSub { Nome = g.Key.toStringDescription(), ItemFilho = g.OrderBy(i => i.Nome).ToList() })
                        .ToList()
                })
                .Where(m => m.ItemFilho.Any())
                .ToList();
        }
    }
}
