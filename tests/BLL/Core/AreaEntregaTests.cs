/*
 * Checks the delivery-area register for one customer whose neighbourhood is named after its code.
 * The neighbourhood appears among those without an area, gets a fee, and then leaves the area list
 * when areas of that fee are deleted. Dispose removes the customer.
 */
using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// MibeVio's delivery areas register (AreaEntregaUI): a customer's neighbourhood without an
    /// area is given a fee, and removing that fee takes its areas away again.
    /// </summary>
    [Collection("ArqID.txt")]
    public class AreaEntregaTests : IDisposable
    {
        readonly Cli_For cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 810000, 9000), Nome = "CLIENTE AREA" };

        public AreaEntregaTests() => CoreLogin.entrar(superusuario: true);

        public void Dispose() => Cli_ForBLL.del(cliente.Ide, string.Empty);

        [Fact]
        public void a_customer_neighbourhood_gets_a_fee_and_loses_it_with_the_fee()
        {
            string bairro = "BAIRRO " + cliente.Codigo;
            cliente.UF = "SP"; cliente.Cidade = "CAMPINAS"; cliente.Bairro = bairro;
            new Cli_ForDAL().save(cliente);
            // The fee is tied to the customer's code: code 810123 gives 1000 + 123 / 100 =
            // 1001.23, so deleting by this value aims at this test's area.
            decimal taxa = 1000 + cliente.Codigo % 1000 / 100m;

            var novos = AreaEntregaBLL.listBairrosNaoRelacionados().Where(i => i.Bairro == bairro).ToList();
            Assert.Single(novos);
            novos.ForEach(i => i.Valor = taxa);
            AreaEntregaBLL.saveList(novos);

            Assert.Contains(AreaEntregaBLL.list(), i => i.Bairro == bairro && i.Valor == taxa);
            Assert.DoesNotContain(AreaEntregaBLL.listBairrosNaoRelacionados(), i => i.Bairro == bairro);

            AreaEntregaBLL.delAreasByValor(taxa);

            Assert.DoesNotContain(AreaEntregaBLL.list(), i => i.Bairro == bairro);
        }
    }
}
