/*
 * Builds, adjusts and lists receivable and payable accounts. genContasPagar expands one template
 * account into a dated series of installments, and recalculaValorContas spreads a new interest or
 * discount total across a group of accounts. resetValoresFinanceiroContaDescontoJuros undoes that
 * spread by copying values back from clones saved earlier. The remaining methods handle smaller
 * tasks: a maintenance guard, sample data for a payment booklet, a credit receipt print, and a
 * paged query of the accounts generated from a contract.
 */
using DAL.Repositorys;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Financeiro_Conta;
using Util.Enumerators;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// The template account becomes installment 1 and is changed in place: its description gets
        /// " 1/N" and, when splitting, its Valor and Valor_Final drop to the installment amount.
        /// Each later installment is a clone of it with its own value, due date and description.
        /// Zero installments is treated as one. A negative count is not changed, so the loop never
        /// runs and only the template is returned.
        /// </summary>
        public static List<Financeiro_Conta> genContasPagar(Financeiro_Conta financeiroPadrao, TIPO_LANCAMENTO tipoLancamento,
            TIPO_INTERVALO tipoIntervalo, int periodoIntervalo, int quantParcelas)
        {   
            var financeiroContas = new List<Financeiro_Conta>();
            decimal valorSemTaxasHolder = default(decimal);
            // With one installment the description stays as it is and no split is made.
            quantParcelas = (quantParcelas.isZero()) ? 1 : quantParcelas;
            string descricao = financeiroPadrao.Descricao;
            if (quantParcelas > 1)
                financeiroPadrao.Descricao = string.Format("{0} 1/{1}", descricao, quantParcelas);

            // Only a PARCELA launch divides the total. Any other launch type gives every generated
            // account the full Valor of the template.
            if (quantParcelas > 1 && tipoLancamento.Equals(TIPO_LANCAMENTO.PARCELA))
            {
                // Worked case: Valor 100 in 3 installments gives 33.33 each, which totals 99.99.
                // The 0.01 difference is added to the first installment only, so the first is
                // 33.34 and the rest are 33.33.
                valorSemTaxasHolder = (financeiroPadrao.Valor / quantParcelas).getRound(2);
                decimal vlrParcelaString = valorSemTaxasHolder;
                decimal vlrParcelaTotal = valorSemTaxasHolder * quantParcelas;
                decimal diferenca = financeiroPadrao.Valor - vlrParcelaTotal;
                if (diferenca.isNotZero())
                    vlrParcelaString = (vlrParcelaString + diferenca).getRound(2);
                financeiroPadrao.Valor_Final = financeiroPadrao.Valor = vlrParcelaString;
            }
            else
                valorSemTaxasHolder = financeiroPadrao.Valor;

            // Each installment is validated before it is added, so an invalid one stops generation
            // midway through.
            isValidLancamentoContaPagar(financeiroPadrao);
            financeiroContas.Add(financeiroPadrao);
            
            for (int i = 2; i <= quantParcelas; i++)
            {
                var financeiroClone = (Financeiro_Conta)financeiroPadrao.Clone();
                // The clone copies the template's adjusted value, so Valor is reset here. Without
                // this, later installments would also carry the rounding difference.
                financeiroClone.Valor_Final = financeiroClone.Valor = valorSemTaxasHolder;

                // Due dates are offset from the first installment and not chained from the
                // previous one. With a monthly interval of 1, installment 3 is due two months
                // after installment 1. Any other interval type is counted in days.
                int periodoMultiplicador = (i - 1) * periodoIntervalo;
                if (tipoIntervalo.Equals(TIPO_INTERVALO.MENSAL))
                    financeiroClone.Vencimento_Original = financeiroClone.Vencimento = financeiroPadrao.Vencimento.AddMonths(periodoMultiplicador);
                else
                    financeiroClone.Vencimento_Original = financeiroClone.Vencimento = financeiroPadrao.Vencimento.AddDays(periodoMultiplicador);
                financeiroClone.Descricao = string.Format("{0} {1}/{2}", descricao, i, quantParcelas);
                
                isValidLancamentoContaPagar(financeiroClone);
                financeiroContas.Add(financeiroClone);
            }
            return financeiroContas;
        }

        /// <summary>
        /// Gives the current sum of interest (getJurosTotais) or of calculated discount across the
        /// accounts, depending on the calculation type. recalculaValorContas compares this sum with
        /// the amount it asked for.
        /// </summary>
        private static decimal calcularJurosOrDesconto(List<Financeiro_Conta> financeiroContasRecalcular,
            FinanceiroContaEnumerators.TipoCalculo tipoCalculo)
        {
            return tipoCalculo.Equals(FinanceiroContaEnumerators.TipoCalculo.JurosMulta) ? 
                financeiroContasRecalcular.Sum(i => i.getJurosTotais) : 
                financeiroContasRecalcular.Sum(i => i.getDesconto_Calculado);
        }

        /// <summary>
        /// Restores interest and discount values and their manual or cancelled flags from the saved
        /// clones, matched by Ide, and then recomputes each final value. The list passed in is
        /// changed in place and also returned.
        /// </summary>
        public static List<Financeiro_Conta> resetValoresFinanceiroContaDescontoJuros(
            List<Financeiro_Conta> contasOriginalClone, List<Financeiro_Conta> contasAlteradas)
        {
            Financeiro_Conta financeiroContaOriginal;
            foreach (var financeiroContaAlterada in contasAlteradas)
            {
                // Every altered account needs a clone with the same Ide. If none exists,
                // financeiroContaOriginal is null and the next line throws.
                financeiroContaOriginal = contasOriginalClone.FirstOrDefault(i => i.Ide.Equals(financeiroContaAlterada.Ide));
                financeiroContaAlterada.Juros = financeiroContaOriginal.Juros;
                financeiroContaAlterada.Juros_Alterados_Manualmente = financeiroContaOriginal.Juros_Alterados_Manualmente;
                financeiroContaAlterada.Juros_Cancelados = financeiroContaOriginal.Juros_Cancelados;
                financeiroContaAlterada.Desconto = financeiroContaOriginal.Desconto;
                financeiroContaAlterada.Desc_Alterado_Manualmente = financeiroContaOriginal.Desc_Alterado_Manualmente;
                financeiroContaAlterada.Desc_Cancelado = financeiroContaOriginal.Desc_Cancelado;
                financeiroContaAlterada.calcValorFinal();
            }
            return contasAlteradas;
        }

        /// <summary>
        /// Splits novoValorCalculo across the accounts as interest or as discount, using each
        /// account's Valor against the sum of all Valor. The other component is set to zero. Both
        /// are marked as manually altered, so later automatic calculation is not meant to replace
        /// them. A final loop then removes any leftover caused by rounding.
        /// </summary>
        public static void recalculaValorContas(List<Financeiro_Conta> financeiroContasRecalcular, decimal valorFinalAlmejado,
            decimal novoValorCalculo, FinanceiroContaEnumerators.TipoCalculo tipoCalculo)
        {
            // This total is taken before any account changes, so each account's share is based on
            // the original Valor values.
            decimal valorFinalTotal = financeiroContasRecalcular.Sum(i => i.Valor);
            bool isJurosMulta = tipoCalculo.Equals(FinanceiroContaEnumerators.TipoCalculo.JurosMulta);
            foreach (var financeiroConta in financeiroContasRecalcular)
            {
                if (isJurosMulta)
                {
                    financeiroConta.Juros = novoValorCalculo.calcValorDesconto(
                        financeiroConta.Valor.calcPercByValor(valorFinalTotal, 2)).toPositiveValue();
                    financeiroConta.Juros_Alterados_Manualmente = true;
                    financeiroConta.Juros_Cancelados = false;
                    financeiroConta.Desconto = decimal.Zero;
                    financeiroConta.Desc_Alterado_Manualmente = true;
                    financeiroConta.Desc_Cancelado = false;
                }
                else
                {
                    financeiroConta.Desconto = novoValorCalculo.calcValorDesconto(
                        financeiroConta.Valor.calcPercByValor(valorFinalTotal, 2)).toPositiveValue();
                    financeiroConta.Desc_Alterado_Manualmente = true;
                    financeiroConta.Desc_Cancelado = false;
                    financeiroConta.Juros = decimal.Zero;
                    financeiroConta.Juros_Alterados_Manualmente = true;
                    financeiroConta.Juros_Cancelados = false;
                }
                financeiroConta.calcValorFinal();
            }

            // The correction runs when a target final value is given, or when the split interest
            // or discount does not add up to the requested non-negative amount.
            if (valorFinalAlmejado.isNotZero() ||
                (novoValorCalculo.isGreaterThanEqualToZero() && !novoValorCalculo.Equals(calcularJurosOrDesconto(financeiroContasRecalcular, tipoCalculo))))
            {
                decimal diffValoresHolder = default(decimal);
                if (valorFinalAlmejado.isNotZero())
                    diffValoresHolder = (valorFinalAlmejado - financeiroContasRecalcular.Sum(i => i.Valor_Final)) * -1;
                else
                    diffValoresHolder = novoValorCalculo - calcularJurosOrDesconto(financeiroContasRecalcular, tipoCalculo);

                // Each pass puts the whole residual on the account with the highest Valor_Final
                // and then measures the residual again. For example, if the split interest sums to
                // 9.99 against a request of 10.00, the 0.01 goes to the largest account. The loop
                // ends only when the residual is exactly zero.
                while (diffValoresHolder.isNotZero())
                {
                    Financeiro_Conta finConta = financeiroContasRecalcular
                        .OrderByDescending(i => i.Valor_Final).Take(1).FirstOrDefault();

                    if (isJurosMulta)
                        finConta.Juros += diffValoresHolder;
                    else
                        finConta.Desconto += diffValoresHolder;
                    finConta.calcValorFinal();

                    if (valorFinalAlmejado.isNotZero())
                        diffValoresHolder = valorFinalAlmejado - financeiroContasRecalcular.Sum(i => i.Valor_Final);
                    else
                        diffValoresHolder = novoValorCalculo - calcularJurosOrDesconto(financeiroContasRecalcular, tipoCalculo);
                }
            }
        }

        /// <summary>
        /// Maintenance is allowed only on open accounts. If any account in the list is settled or
        /// renegotiated, the whole batch is rejected.
        /// </summary>
        public static void isValidContasParaManutencao(List<Financeiro_Conta> contasParaPagar)
        {
            if (contasParaPagar.Any(i => i.isQuitadoOrRenegociado()))
                throw new ExceptionFP("Manutenção apenas para contas em aberto.");
        }

        /// <summary>
        /// Returns sample data for a payment booklet: a fixed client with the current login's
        /// branch. The list holds one shared instance repeated length times, so changing one entry
        /// changes all of them. A length of 0 gives an empty list.
        /// </summary>
        public static List<Financeiro_Conta> financeiroMocadoCarne(int length)
        {
            var financeiros = new List<Financeiro_Conta>();
            var cliente = new Cli_For { Codigo = 1, Nome = "Empresa Exemplo", Endereco = "Rua Exemplo", Numero = "100", 
                Bairro = "Centro", Cidade = "Cidade Exemplo", UF = "RJ", CEP = "00000-000", 
                Fone1 = "30000000", Fone2 = "900000000", Email = "contato@empresa.example" } ;
            var filial = Login.get.copyFilial;
            Financeiro_Conta fin = new Financeiro_Conta
            {
                Ide = default(Guid), Filial__Codigo = 1, Pagar_Receber = "R", Situacao = "A",
                Vendedor__Codigo = 1, Sequencia = 1, Descricao = "Teste", Emissao =  new DateTime(2021, 1, 1),
                Vencimento = new DateTime(2021, 1, 1), Valor = 100.00M, Juros = 1.00M, Multa = 1.00M,
                Data_Alteracao = new DateTime(2020, 1, 1), Data_Criacao = new DateTime(2020, 1, 10),
                Valor_Final = 1000.00M, Cliente = cliente, Filial = filial
            };
            for (int i = 0; i < length; i++)
                financeiros.Add(fin);
            return financeiros;
        }

        /// <summary>
        /// An account with no Ide is treated as no selection. Otherwise the client-credit receipt
        /// is printed on the thermal printer, tied to the current cash movement.
        /// </summary>
        public static void imprimirCreditoCliente(Financeiro_Conta financeiroConta)
        {
            if (financeiroConta.Ide.isEmpty())
                throw new ExceptionFP("Selecione ao menos um registro.");
            TicketBLL.printTermica_ComprovanteCreditoCliente(financeiroConta, Login.get.CaixaMov, financeiroConta.Descricao);
        }

        /// <summary>
        /// Loads the accounts generated from a contract, together with their client, branch, wallet
        /// and bank account. Inactive accounts and deposit (PARCELA_CAUCAO) installments are left
        /// out. Results are ordered by due date unless orderBy is given, and skip and take are
        /// passed to the query for paging.
        /// </summary>
        public static List<Financeiro_Conta> listFinanceirosGeradosByContratoIde(Guid contratoIde, string orderBy, int skip = 0, int take = 0)
        {
            var db = new Financeiro_ContaDAL();
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.ClienteDR.allFields() + @",
                           " + db.tbl.FilialDR.allFields() + @",
                           " + db.tbl.ContaBancariaCarteiraDR.allFields() + @",
                           " + db.tbl.ContaBancariaCarteiraDR.ContaBancariaDR.allFields();
            // Client and branch are left joins, so accounts without them are still returned. The
            // wallet and bank account are inner joins, so an account with no wallet or no bank
            // account is dropped.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial__Codigo, () => db.tbl.FilialDR.Codigo) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ContaBancariaCarteiraDR.TABLE_ALIAS, () => db.tbl.Conta_Corrente_Carteira__Ide, () => db.tbl.ContaBancariaCarteiraDR.Ide) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ContaBancariaCarteiraDR.ContaBancariaDR.TABLE_ALIAS, () => db.tbl.ContaBancariaCarteiraDR.ContaBancaria__Ide, () => db.tbl.ContaBancariaCarteiraDR.ContaBancariaDR.Ide);
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) + @"
                      AND " + SqlFilter.equal<int>(() => db.tbl.GeradoDoContrato__Ide) + @"
                      AND " + SqlFilter.notEqual<int>(() => db.tbl.Tipo);
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Vencimento) ?? "" : orderBy;
            // These parameters supply the values for the three filters above, matched by the same
            // field names: the inactive status, the contract Ide and the deposit type description.
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.INATIVO.toInt()));
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.GeradoDoContrato__Ide), System.Data.SqlDbType.UniqueIdentifier, contratoIde));
            db.param.Add(SqlDbParameter.create(
                SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, TIPO.PARCELA_CAUCAO.toStringDescription()));
            db.skip = skip;
            db.take = take;
            return db.ListJoinRecebiveisFull();
        }
    }
}
