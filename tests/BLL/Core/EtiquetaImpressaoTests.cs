using System;
using System.Collections.Generic;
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
    }
}
