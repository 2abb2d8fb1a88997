/*
 * Handles credit-adjustment bookkeeping and related lookups for financial account entries. It
 * stores the start and last dates of credit adjustment in per-branch configuration, lists credit
 * entries by competence period, and sums a customer's credit balance up to a date. It also writes
 * negative, already-settled adjustment entries, loads entries by id with or without their card
 * administrator, clears a movement reference, and creates a settled fee payable for card receipts.
 * Each query builds a WHERE string and a matching parameter list whose names come from
 * SqlFilter.get with the same suffix, so every filter added needs its parameter added under the
 * same suffix.
 */
using Entity;
using System;
using System.Collections.Generic;
using Util.Collections;
using System.Data;
using DAL.DataRecords;
using Util.Extensions;
using DAL;
using Util;
using DALCore.Databases.SqlRecords;
using DALCore.Databases;
using Newtonsoft.Json;
using System.Data.SqlClient;
using static Entity.Financeiro_Conta;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Saves the date under the current login's branch, screen FINANCEIRO_CONTA and key
        /// UltimoAjusteCredito. ToShortDateString uses the current culture, so whoever reads the
        /// value back must parse it with a compatible culture.
        /// </summary>
        public static void upLastDataAjusteCredito(DateTime dataUltimoAjusteCredito)
        {
            Entity.Configuracao x = new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = Tela.TELA.FINANCEIRO_CONTA.ToString(),
                Config = Tela.CONFIGS.UltimoAjusteCredito.ToString(),
                Valor = dataUltimoAjusteCredito.ToShortDateString()
            };
            ConfiguracaoBLL.save(x, true);
        }

        /// <summary>
        /// Same storage as the last-adjustment date, but under the InicioAjusteCredito key.
        /// </summary>
        public static void upDataInicioAjusteCredito(DateTime dataInicioAjusteCredito)
        {
            Entity.Configuracao x = new Entity.Configuracao()
            {
                Filial = Entity.Login.get.Filial.Codigo,
                Tela = Tela.TELA.FINANCEIRO_CONTA.ToString(),
                Config = Tela.CONFIGS.InicioAjusteCredito.ToString(),
                Valor = dataInicioAjusteCredito.ToShortDateString()
            };
            ConfiguracaoBLL.save(x, true);
        }

        /// <summary>
        /// Returns non-deleted credit entries with a positive value whose competence date is set
        /// (differs from the default date) and lies between the period's start and end dates.
        /// </summary>
        private static List<Financeiro_Conta> listCreditosVencidos(DateRangeVr periodo)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Pagar_Receber) + @" AND
                          " + SqlFilter.notEqualOnlyDate(() => db.tbl.DataCompetencia, null, "default") + @" AND
                          " + SqlFilter.betweenOnlyDate(() => db.tbl.DataCompetencia, null, "IN", "FN") + @" AND
                          " + SqlFilter.greater(() => db.tbl.Valor) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            var param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, PAGAR_RECEBER.CREDITO.toStringDescription()));
            // The "default" suffix gives this parameter a distinct name from the "IN" and "FN"
            // range parameters on the same DataCompetencia column. Without it the names would
            // collide.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia, null, "default"), SqlDbType.DateTime, Util.Tool.getDefaultDateTime()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia, "IN"), SqlDbType.DateTime, periodo.StartDate));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia, "FN"), SqlDbType.DateTime, periodo.EndDate));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Valor), SqlDbType.Decimal, 0));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Deleted.toInt()));
            db.param = param;

            // Groups rows by client, then oldest emission first. Within the same emission date,
            // the most recently created entry comes first.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Cliente__Codigo) + @",
                            " + SqlOrderBy.ascending(() => db.tbl.Emissao) + @",
                            " + SqlOrderBy.descending(() => db.tbl.Data_Criacao);

            return db.listOrderBy();
        }

        /// <summary>
        /// Sums Valor over the customer's non-deleted credit entries with competence date on or
        /// before dataSaldo, as a single scalar. Positive and negative entries, such as the
        /// adjustments written by ajustaCreditoVencidoCliente, both count toward the result.
        /// </summary>
        private static decimal getSaldoCreditoClienteByDataFilial(Guid ideCliente, DateTime dataSaldo, int filialCodigo = 0)
        {
            DAL.Financeiro_ContaDAL db = new DAL.Financeiro_ContaDAL();
            // The null-coalescing keeps the field a string even if the sum expression comes back
            // null.
            db.field = SqlFunction.getSum(() => db.tbl.Valor, () => db.tbl.Valor) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Cli_For__Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Pagar_Receber) + @" AND
                          " + SqlFilter.lessEqualOnlyDate(() => db.tbl.DataCompetencia) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            // A filialCodigo of zero, the default, or any negative value leaves out the branch
            // filter, so the sum covers every branch.
            if (filialCodigo.isGreaterThanZero())
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);


            var param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, ideCliente));
            // This parameter is added even when the branch filter above was omitted. In that case
            // no clause refers to it.
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filialCodigo));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, PAGAR_RECEBER.CREDITO.toStringDescription()));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia), SqlDbType.DateTime, dataSaldo));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Deleted.toInt()));
            db.param = param;
            return db.execScalarDecimal();
        }

        /// <summary>
        /// Writes a new, already-settled credit entry of type AJUSTE for the same branch and client
        /// as finConta. All of its dates are the source's competence date. Its value is the
        /// negative of the smaller of the source value and valorAjuste, so it can cancel at most
        /// the source's full value.
        /// </summary>
        public static void ajustaCreditoVencidoCliente(Financeiro_Conta finConta, decimal valorAjuste)
        {
            Entity.Financeiro_Conta x = new Entity.Financeiro_Conta();
            x.Ide = Guid.NewGuid();
            x.Filial = finConta.Filial;
            x.Cliente = finConta.Cliente;
            x.Pagar_Receber = PAGAR_RECEBER.CREDITO.toStringDescription();
            x.Tipo = TIPO.AJUSTE.toStringDescription();
            x.Tipo_Conta = TIPO_CONTA.PARCELAMENTO.toStringDescription();
            x.Situacao = SITUACAO.QUITADA.toStringDescription();
            x.Vencimento_Original = finConta.DataCompetencia;
            x.Quitacao_Original = finConta.DataCompetencia;
            // The plan account is fetched by a fixed code, so every adjustment lands on the same
            // account.
            x.Plano_Conta = PlanoConta1BLL.get(10004);
            x.Emissao = finConta.DataCompetencia;
            x.Vencimento = finConta.DataCompetencia;
            // Example: source Valor 150 and valorAjuste 200 gives -150, while valorAjuste 80 gives
            // -80. When the two are equal, the valorAjuste branch is taken, with the same result.
            x.Valor = finConta.Valor < valorAjuste ? finConta.Valor.toNegativeValue() : valorAjuste.toNegativeValue();
            x.Valor_Final = x.Valor;
            x.Valor_Quitado = x.Valor;
            x.Quitacao = finConta.DataCompetencia;
            // The description keeps the source entry's sequence and id, which is the only link
            // from the adjustment back to its origin.
            x.Descricao = string.Format("Ajuste de crédito vencido. Origem Seq: {0} Ide: {1}", finConta.Sequencia, finConta.Ide);
            save(x, false, false);
        }

        /// <summary>
        /// An empty id list returns a new empty list without querying. Deleted entries are
        /// excluded, so the result can be shorter than the input.
        /// </summary>
        public static List<Financeiro_Conta> listFinanceiroContaByIdes(List<Guid> idesFinanceiroConta)
        {
            if (idesFinanceiroConta.isEmpty())
                return new List<Financeiro_Conta>();

            var db = new DAL.Financeiro_ContaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesFinanceiroConta) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            var param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Deleted.toInt()));
            db.param = param;
            return db.list();
        }

        /// <summary>
        /// Same selection as listFinanceiroContaByIdes, but it also selects every card
        /// administrator column. The index-builder and filler callbacks map those extra columns
        /// onto each entry.
        /// </summary>
        public static List<Financeiro_Conta> listFinanceiroContaAndAdministradoraByIdes(List<Guid> idesFinanceiroConta)
        {
            if (idesFinanceiroConta.isEmpty())
                return new List<Financeiro_Conta>();

            var db = new DAL.Financeiro_ContaDAL();
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.AdministradoraCartaoDR.allFields();

            // A LEFT join keeps entries that have no card administrator.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide, db.tbl.TABLE_ALIAS);

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesFinanceiroConta) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            var param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Deleted.toInt()));
            db.param = param;
            return db.listJoin(db.tbl.buildIndexJoinAdministradoraCartaoFromBaixaAutomatica, db.tbl.fillJoinAdministradoraCartaoFromBaixaAutomatica);
        }

        /// <summary>
        /// Sets MovimentoGeradoPorRecebimento__Ide to Guid.Empty and Data_Alteracao to now on every
        /// entry that currently references movimento__Ide. Passing Guid.Empty matches entries
        /// already cleared and only refreshes their alteration date.
        /// </summary>
        internal static void resetMovimentoGeradoPorRecebimento__Ide(Guid movimento__Ide)
        {
            var db = new DAL.Financeiro_ContaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.MovimentoGeradoPorRecebimento__Ide) + @", 
                          " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao);
            // The "old" suffix separates the WHERE parameter from the SET parameter on the same
            // column. One carries the id to match, the other the empty Guid to write.
            db.where = SqlFilter.equalOnlyField(() => db.tbl.MovimentoGeradoPorRecebimento__Ide, "old");

            var param = new List<SqlParameter>();
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoGeradoPorRecebimento__Ide), SqlDbType.UniqueIdentifier, Guid.Empty));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));
            param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoGeradoPorRecebimento__Ide, "old"), SqlDbType.UniqueIdentifier, movimento__Ide));
            db.param = param;
            db.updateField();
        }

        /// <summary>
        /// Only acts when the card's administrator is set to generate the automatic fee settlement
        /// and the fee is non-zero. Otherwise nothing is written.
        /// </summary>
        public static void gerarFinanceiroContaTaxaCartaoCasoConfigurado(Financeiro_Conta cartaoFinanceiroConta)
        {
            if (cartaoFinanceiroConta.AdministradoraCartao.isGerarBaixaAutomaticaDaTaxa() && cartaoFinanceiroConta.getValorTaxa.isNotZero())
            {
                // The fee becomes a settled payable of type TAXA owed to the administrator's
                // client/supplier. Every date is the card entry's settlement date. The settling
                // user and branch come from the current login.
                var finConta = new Entity.Financeiro_Conta()
                {
                    Ide = Guid.NewGuid(),
                    Filial = cartaoFinanceiroConta.Filial,
                    Cliente = cartaoFinanceiroConta.AdministradoraCartao.Cli_For,
                    Pagar_Receber = PAGAR_RECEBER.PAGAR.toStringDescription(),
                    Tipo = TIPO.TAXA.toStringDescription(),
                    Tipo_Conta = TIPO_CONTA.PARCELAMENTO.toStringDescription(),
                    Situacao = SITUACAO.QUITADA.toStringDescription(),
                    ValorLiquido = cartaoFinanceiroConta.getValorTaxa,
                    Valor = (cartaoFinanceiroConta.getValorTaxa),
                    Valor_Final = (cartaoFinanceiroConta.getValorTaxa),
                    Valor_Quitado = cartaoFinanceiroConta.getValorTaxa,
                    Plano_Conta = cartaoFinanceiroConta.AdministradoraCartao.PlanoConta1,
                    Emissao = cartaoFinanceiroConta.Quitacao,
                    Vencimento_Original = cartaoFinanceiroConta.Quitacao,
                    Vencimento = cartaoFinanceiroConta.Quitacao,
                    Quitacao = cartaoFinanceiroConta.Quitacao,
                    Quitacao_Original = cartaoFinanceiroConta.Quitacao,
                    FuncionarioQuitacao__Ide = Login.get.User.Ide,
                    Quitacao_Filial__Codigo = Entity.Login.get.Filial.Codigo,
                    Caixa__Codigo = 0,
                    Desconto = 0,
                    Multa = 0,
                    Juros = 0,
                    Ide_Origem = cartaoFinanceiroConta.Ide_Destino,
                    Descricao = string.Format("Taxa cartão seq: {0} - parc. {1}", cartaoFinanceiroConta.getSeqOrIde(), cartaoFinanceiroConta.Parcela_Numero),
                    Movimento__Ide = cartaoFinanceiroConta.Movimento__Ide,
                    Tela_Origem = Financeiro_Conta.TELA_LINK.Conta.ToString(),
                    Tela_Destino = string.Empty,
                    Vendedor = cartaoFinanceiroConta.Vendedor,
                    Sequencia = cartaoFinanceiroConta.Sequencia,
                    AdministradoraCartao__Ide = cartaoFinanceiroConta.AdministradoraCartao__Ide
                };

                // The link records the card entry as parent and the fee entry as child, tying the
                // two together.
                var link = new Financeiro_Caixa_Link()
                {
                    Ide_Pai = cartaoFinanceiroConta.Ide,
                    Ide_Filho = finConta.Ide,
                    Ide = Guid.NewGuid(),
                    DataAlteracao = DateTime.Now
                };
                // Clearing first makes this link the only one the fee entry carries when saved.
                finConta.Link.Clear();
                finConta.Link.Add(link);

                save(finConta, false, false);
            }
        }
    }
}
