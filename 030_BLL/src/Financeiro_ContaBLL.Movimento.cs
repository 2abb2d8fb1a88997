using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        /// <summary>
        /// Marks deleted the receivables and payables a movement generated, when its posting is
        /// reversed (isValidDesefetivar refuses before only entries settled in part and still
        /// open; fully settled ones are deleted too); the web sync takes them again.
        /// </summary>
        public static void delByMovimento(Guid ideMovimento)
        {
            var db = new Financeiro_ContaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + ", " + SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + ", " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento__Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, ideMovimento)
            };
            db.updateField();
        }
            private static List<Financeiro_Conta> listByIde(System.Linq.Expressions.Expression<Func<int>> campo, Guid ide, bool apagados = false)
        {
            var db = new Financeiro_ContaDAL();
            db.where = apagados ? SqlFilter.equal(campo) : $"{SqlFilter.equal(campo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(campo), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt())
            };
            return fillList(db.list());
        }

        /// <summary>
        /// The accounts a settlement produced: those whose origin is this Ide, deleted ones too
        /// (its reversal deletes them, and the reversal's ticket lists them).
        /// </summary>
        public static List<Financeiro_Conta> listFinanceiroContabyIdeOrigem(Guid ideOrigem)
        {
            var tbl = new DAL.DataRecords.Financeiro_ContaDR();
            return ideOrigem.isEmpty() ? new List<Financeiro_Conta>() : listByIde(() => tbl.Ide_Origem, ideOrigem, true);
        }

        /// <summary>
        /// Whether the movement is a receipt's document: accounts point at it, deleted ones too (the
        /// receipt reversed before the document).
        /// </summary>
        internal static bool isMovimentoGeradoPorRecebimento(Guid ideMovimento)
        {
            var tbl = new DAL.DataRecords.Financeiro_ContaDR();
            return ideMovimento.isNotEmpty() && listByIde(() => tbl.MovimentoGeradoPorRecebimento__Ide, ideMovimento, true).isNotEmpty();
        }

        /// <summary>The accounts (not deleted) a settlement settled: those whose destination is this Ide.</summary>
        public static List<Financeiro_Conta> listFinanceiroContabyIdeDestino(Guid ideDestino)
        {
            var tbl = new DAL.DataRecords.Financeiro_ContaDR();
            return ideDestino.isEmpty() ? new List<Financeiro_Conta>() : listByIde(() => tbl.Ide_Destino, ideDestino);
        }
            /// <summary>
        /// A customer's credit paid in at the register: the cash entry in the open session and the
        /// credit account (settled, type L) linked to it, in one transaction.
        /// </summary>
        public static Financeiro_Conta generateCreditoClienteTransaction(Financeiro_Conta conta, Financeiro_Caixa_Mov caixaMov, string descricao = "")
        {
            if (conta.Valor.isLessThanEqualToZero()) throw new Util.Exceptions.ExceptionFP("Informe o valor do crédito.");
            if (conta.Cliente == null || conta.Cliente.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Informe o cliente do crédito.");
            if (caixaMov == null || caixaMov.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Não tem caixa aberto!");
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                var fc = new Financeiro_Caixa();
                fc.Caixa_MovIde = caixaMov.Ide;
                fc.Filial.Codigo = caixaMov.Filial;
                fc.Caixa__Codigo = caixaMov.Caixa;
                fc.Caixa__Ide = caixaMov.CaixaObj.Ide;
                fc.Usuario_Caixa = Login.get.copyUser;
                fc.Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.RECEBIMENTO.toStringDescription();
                fc.Data = DateTime.Now;
                fc.Descricao = descricao.isEmpty() ? $"Crédito do cliente {conta.Cliente.getCodigoNome}" : descricao;
                fc.Dinheiro = conta.Valor;
                Financeiro_CaixaBLL.setMovCaixa(fc);

                var mf = new Movimento_Financeiro { Valor = conta.Valor, Linha = 1, Total_Linhas = 1 };
                var credito = gerarFinanceiroContaCreditoCliente(conta, mf, fc.Ide, null, fc, conta.Cliente);
                if (descricao.isNotEmpty()) credito.Descricao = descricao;
                save(credito);
                DALCore.Databases.DbHelper.instance.Commit();
                return credito;
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
            /// <summary>
        /// Marks the account settled by the bank entry: its date, the whole final value, the bank
        /// account as the way it was received/paid, and the entry as its destination (the caller
        /// saves it).
        /// </summary>
        public static void efetivaQuitacaoForContaBancaria(Financeiro_Conta conta, ContaBancariaMov contaBancariaMov)
        {
            conta.Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription();
            conta.Quitacao = conta.Quitacao_Original = contaBancariaMov.Data;
            conta.Valor_Quitado = conta.Valor_Final;
            conta.Tipo_Recebimento = Financeiro_Conta.TIPO.CONTA_BANCARIA.toStringDescription();
            conta.Tela_Destino = Financeiro_Conta.TELA_LINK.Conta_Corrente.ToString();
            conta.Ide_Destino = contaBancariaMov.Ide;
            conta.FuncionarioQuitacao = Login.get.copyUser;
            conta.Quitacao_Filial__Codigo = Login.get.Filial.Codigo;
        }

        /// <summary>Undoes that settlement: the account is open again (with nothing paid) and saved.</summary>
        public static void desefetivaQuitacaoForContaBancaria(Financeiro_Conta conta)
        {
            conta.Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription();
            conta.Quitacao = conta.Quitacao_Original = Util.Tool.getDefaultDateTime();
            conta.Valor_Quitado = 0;
            conta.Tipo_Recebimento = string.Empty;
            conta.Tela_Destino = string.Empty;
            conta.Ide_Destino = Guid.Empty;
            conta.FuncionarioQuitacao = new Funcionario();
            save(conta);
        }
    }
}
