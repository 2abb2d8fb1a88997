/*
 * Logs in as a superuser, saves a size variation type through its DAL and a variation through
 * VariacaoBLL, then lists by the variation's name and expects it there, matched by Ide.
 */
using System;
using BLL;
using DAL;
using Entity;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The variation register (VariacaoUI saves, Variacao_View lists with no column sorted).
    /// </summary>
    [Collection("ArqID.txt")]
    public class VariacaoTests
    {
        [Fact]
        public void a_saved_variation_is_listed_before_any_column_is_sorted()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var tamanho = new TipoVariacao { Ide = Guid.NewGuid(), Codigo = Tests.BLL.Mv.MovimentoDados.codigo(), Nome = "TAMANHO", DataAlteracao = DateTime.Now };
            new TipoVariacaoDAL().save(tamanho);
            var variacao = new Variacao { Codigo = VariacaoBLL.getLastCodigo(), Nome = "GG " + tamanho.Codigo, TipoVariacao = tamanho };
            VariacaoBLL.saveComLogTransaction(variacao);

            // The list gets the name as search text, the user's row limit, a null and an empty
            // string, so no column sort is applied.
            Assert.Contains(VariacaoBLL.list(variacao.Nome, 0, Login.get.User.Linhas, null, ""), i => i.Ide == variacao.Ide);
        }
    }
}
