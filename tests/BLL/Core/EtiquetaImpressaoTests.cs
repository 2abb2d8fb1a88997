using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Tests.BLL.Mv;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// A label scheduled for a product that names no unit, class, brand, colour, size or nutrition
    /// facts and belongs to no movement (agendarImpressoes), read back for printing: the list joins
    /// each of those links inner, to the rows of the empty key that Base.sql holds.
    /// </summary>
    [Collection("ArqID.txt")]
    public class EtiquetaImpressaoTests
    {
        [Fact]
        public void a_label_of_a_product_without_optional_links_is_listed_for_printing()
        {
            CoreLogin.entrar(true);
            Produto produto = MovimentoDados.produto("ETIQUETA");
            produto.SelectedGrade = new ProdutoGrade { Ide = Guid.NewGuid(), Produto__Ide = produto.Ide, Produto__Codigo = produto.Codigo, Codigo = produto.Codigo };
            new ProdutoGradeDAL().save(produto.SelectedGrade);

            EtiquetaBLL.agendarImpressoes(new List<Produto> { produto }, 3);

            var etiqueta = Assert.Single(EtiquetaBLL.listByFuncionarioIde(Login.get.User.Ide).Result);
            Assert.Equal((produto.Ide, 3), (etiqueta.Produto.Ide, etiqueta.Qtde));
        }

        /// <summary>
        /// The Bridge's "Resetar banco" keeps the movement of the empty key, so a
        /// label queued after it (it belongs to no movement) is listed for printing.
        /// </summary>
        [Fact]
        public void a_label_queued_after_the_bridges_reset_is_listed_for_printing()
        {
            global::BLL.Bridge.ResetBancoBridgeBLL.ResetarBancoBridge();
            a_label_of_a_product_without_optional_links_is_listed_for_printing();
        }

        /// <summary>
        /// Labels of CAMISA P and M in AZUL, 5 and 3, listed by the label
        /// manager's grid (FetchRows): each with its size and colour.
        /// </summary>
        [Fact]
        public void the_label_managers_list_names_each_labels_size_and_colour()
        {
            CoreLogin.entrar(true);
            var camisa = MovimentoDados.produto("CAMISA");
            var azul = new Cor { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "AZUL" };
            new CorDAL().save(azul);
            EtiquetaBLL.agendarImpressoes(new List<Produto> { Tests.BLL.Est.ProdutoCadastroTests.grade(camisa, "P", azul) }, 5);
            EtiquetaBLL.agendarImpressoes(new List<Produto> { Tests.BLL.Est.ProdutoCadastroTests.grade(camisa, "M", azul) }, 3);

            var etiquetas = EtiquetaBLL.listByFuncionarioIde(Login.get.User.Ide, 0, 100).Result.Where(i => i.Produto.Ide == camisa.Ide);
            Assert.Equal(new[] { ("CAMISA M AZUL", 3), ("CAMISA P AZUL", 5) }, etiquetas.Select(i => (i.getNome, i.Qtde)).OrderBy(i => i.Item1));
        }
    }
}
