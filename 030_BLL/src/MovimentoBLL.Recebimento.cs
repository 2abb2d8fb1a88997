using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The sale that documents a receipt of receivables paid by card or Pix: one line of the
    /// configured reference product for the amount received, paid by those payments, so its
    /// NFC-e can be issued.
    /// </summary>
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Builds (does not save) the receipt's sale: operation and reference product of the
        /// receivables configuration, the customer, the logged-in user as seller and operator,
        /// one unit of the product at the total of the payments, and copies of the payments as
        /// its payments. The payments given get the new movement's Ide as
        /// MovimentoGeradoPorRecebimento__Ide, so the receivables they produce point at it.
        /// </summary>
        public static Movimento criaMovimentoForRecebimentoEletronico(Operacao operacao, Produto produto, Cli_For cliente, List<Movimento_Financeiro> recebimentos)
        {
            if (operacao == null || operacao.Codigo.isZero())
                throw new ExceptionFP("Operação do recebimento eletrônico não configurada.");
            if (produto == null || produto.Ide.isEmpty())
                throw new ExceptionFP("Produto referente ao recebimento eletrônico não configurado.");

            var pagamentos = (recebimentos ?? new List<Movimento_Financeiro>()).Where(i => i.Valor.isGreaterThanZero()).ToList();
            decimal total = pagamentos.Sum(i => i.Valor);
            if (!total.isGreaterThanZero())
                throw new ExceptionFP("Não há valor recebido em cartão ou Pix para emitir o documento.");

            var movimento = new Movimento()
            {
                Ide = Guid.NewGuid(),
                Filial = Login.get.copyFilial,
                Data = DateTime.Now,
                Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription(),
                Operacao = operacao,
                Tipo_Operacao = operacao.Tipo,
                Cli_For = cliente ?? new Cli_For(),
                Vendedor = Login.get.User,
                Operador = Login.get.User,
                Observacao = "Referente ao recebimento de contas"
            };

            addOutgoingItem(movimento, produto, movimento.Vendedor, 1, TabelaPrecoBLL.get(Login.get.TabelaPrecoPadraoVendas),
                Saida_Config.TIPO_LANCA_ITEM.Novo.toStringDescription(), 0, true, true, false, total);

            int linha = 1;
            foreach (var pagamento in pagamentos)
            {
                pagamento.MovimentoGeradoPorRecebimento__Ide = movimento.Ide;
                var copia = (Movimento_Financeiro)pagamento.Clone();
                copia.Ide = Guid.NewGuid();
                copia.Movimento__Ide = movimento.Ide;
                copia.Linha = linha++;
                copia.Total_Linhas = pagamentos.Count;
                movimento.Financeiro.Add(copia);
            }

            movimento.calcTotais();
            return movimento;
        }

        /// <summary>
        /// Saves the receipt's sale as posted in the open cash session: its line, its payments and
        /// its stock (when the operation moves stock). Its finance counts as posted without running
        /// the finance chain: the receivables of those payments are the receipt's own, generated
        /// when it was received. Runs inside the caller's transaction.
        /// </summary>
        public static Movimento saveMovimentoParaRecebimento(Movimento movimento)
        {
            if (movimento == null || movimento.Ide.isEmpty()) throw new ExceptionFP("Movimento do recebimento não informado.");
            if (!movimento.ProdutosOnlyEntradaSaida.Any()) throw new ExceptionFP("Movimento do recebimento sem produto.");

            var caixaMov = Login.get.CaixaMov.Ide.isNotEmpty() ? Login.get.CaixaMov : Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User);

            movimento.Efetivado = true;
            movimento.Desefetivado = false;
            movimento.Efetivado_Data = DateTime.Now;
            movimento.Funcionario_Efetivacao = Login.get.copyUser;
            movimento.setEffectProperties();
            if (caixaMov.Ide.isNotEmpty())
            {
                movimento.Caixa_MovIde = caixaMov.Ide;
                movimento.Caixa = caixaMov.CaixaObj;
            }
            movimento.EfetivadoFinanceiro = true;
            movimento.EfetivadoFinanceiroData = DateTime.Now;

            save(movimento, true, false, true, verificarEstoque: false);

            if (movimento.Operacao.Estoque)
            {
                foreach (var item in movimento.ProdutosOnlyEntradaSaida.Where(i => !i.Efetivado_Estoque))
                    Estoque_AtualBLL.inventoryAdjustment(movimento, item, false, movimento.isSaida(), true);
                movimento.EfetivadoEstoque = true;
                movimento.EfetivadoEstoqueData = DateTime.Now;
            }

            updateEfetivar(movimento);
            return movimento;
        }

        /// <summary>
        /// The receipt's sale for an account already received by card or Pix: saved posted, and
        /// the account pointed at it (MovimentoGeradoPorRecebimento__Ide), in one transaction.
        /// </summary>
        public static Movimento saveMovimentoParaRecebimentoAndUpdateFinanceiroContaTransaction(Movimento movimento, ref Financeiro_Conta financeiroConta)
        {
            if (financeiroConta == null || financeiroConta.Ide.isEmpty()) throw new ExceptionFP("Conta do recebimento não informada.");
            if (financeiroConta.MovimentoGeradoPorRecebimento__Ide.isNotEmpty())
                throw new ExceptionFP("Já existe um movimento gerado para este recebimento.");

            try
            {
                DbHelper.instance.BeginTransaction();
                saveMovimentoParaRecebimento(movimento);

                var db = new Financeiro_ContaDAL();
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MovimentoGeradoPorRecebimento__Ide) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);
                db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoGeradoPorRecebimento__Ide), SqlDbType.UniqueIdentifier, movimento.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, financeiroConta.Ide)
                };
                db.updateField();

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

            financeiroConta.MovimentoGeradoPorRecebimento__Ide = movimento.Ide;
            return movimento;
        }
    }
}
