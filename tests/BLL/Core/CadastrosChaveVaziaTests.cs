/*
 * Logs in as superuser and asks thirteen register lists, each with empty filters and the arguments
 * 0 and 50, for their Ides. It then checks that none of them includes Guid.Empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// The rows a new database holds for the empty key (Base.sql), which other rows point at when
    /// a link is unset, are no registers: the register lists don't offer them.
    /// </summary>
    [Collection("ArqID.txt")]
    public class CadastrosChaveVaziaTests
    {
        [Fact]
        public void the_register_lists_leave_out_the_empty_key_rows()
        {
            CoreLogin.entrar(true);
            var listas = new Dictionary<string, IEnumerable<Guid>>
            {
                ["Marca"] = MarcaBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["Cor"] = CorBLL.list("", null, 0, 50).Select(i => i.Ide),
                ["Tamanho"] = TamanhoBLL.list("", null, 0, 50).Select(i => i.Ide),
                ["Classe"] = ClasseBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["Subclasse"] = SubclasseBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["Grupo"] = GrupoBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["Familia"] = FamiliaBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["ClasseImposto"] = ClasseImpostoBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["Area_Impressao"] = Area_ImpressaoBLL.list("", "", 0, 50).Select(i => i.Ide),
                ["TipoVariacao"] = TipoVariacaoBLL.list("", 0, 50).Select(i => i.Ide),
                ["Variacao"] = VariacaoBLL.list("", 0, 50).Select(i => i.Ide),
                ["Cest"] = CestBLL.list("", false, "", 0, 50).Select(i => i.Ide),
                ["Classificacao_Mercadologica"] = Classificacao_MercadologicaBLL.list("", "", 0, 50).Select(i => i.Ide),
            };
            // The assertion keeps the names of the lists that hold Guid.Empty rather than a bare
            // boolean, so a failure says which registers offer the empty-key row.
            Assert.Empty(listas.Where(l => l.Value.Contains(Guid.Empty)).Select(l => l.Key));
        }
    }
}
