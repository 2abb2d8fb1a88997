/*
 * Checks that the batch payable edit writes the typed amount to Valor and Valor_Final on every
 * selected open payable. It does this with two payables of 200 created for a new supplier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;
using Campos = Entity.Enumerators.FinanceiroContaEnumerators.CamposForEdicaoLoteContaPagarEnumerator;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// The batch edit of payables (ContaPagarEditarLoteUI.saveForm) with the field "Valor": the
    /// open payables selected take the amount typed, and each one's final amount is recomputed
    /// from it (recalculandoValorFinalEmLote, one transaction over both steps).
    /// </summary>
    [Collection("ArqID.txt")]
    public class EdicaoLoteContaPagarTests
    {
        [Fact]
        public void the_value_typed_reaches_each_selected_payable_and_its_final_value()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var fornecedor = new Cli_For { Ide = Guid.NewGuid(), Nome = "FORNECEDOR LOTE" };
            new global::DAL.Cli_ForDAL().save(fornecedor);
            var contas = Enumerable.Range(0, 2).Select(i => Financeiro_ContaBLL.save(new Financeiro_Conta
            {
                Filial = Login.get.Filial, Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription(), Tipo = Financeiro_Conta.TIPO.CONTA_PAGAR.toStringDescription(),
                Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Cliente = fornecedor, Plano_Conta__Codigo = 1, Emissao = DateTime.Today,
                Vencimento = DateTime.Today.AddDays(30 * (i + 1)), Valor = 200m, Valor_Final = 200m
            })).ToList();
            // Finds the field by the grid row whose text is "Valor", so the test uses the same
            // enum value the screen would pass.
            var campo = Financeiro_ContaBLL.fillGridAlterarLote(contas).Single(i => i.Text == "Valor").ValueInt.toEnum<Campos>();

            // Both payables were saved as open, so both pass the filter; after the call each goes
            // from 200 to 250.
            Financeiro_ContaBLL.recalculandoValorFinalEmLote(contas.Where(i => i.isAberta() || i.isRenegociado()).ToList(), campo, 250m);

            // The payables are reloaded by Ide so the check reads stored values, not the in-memory
            // objects.
            Assert.All(Financeiro_ContaBLL.listByIdes(contas.Select(i => i.Ide).ToList()), i => Assert.Equal((250m, 250m), (i.Valor, i.Valor_Final)));
        }
    }
}
