/*
 * Validates and stores financial accounts (payables, receivables and other revenue) through
 * Financeiro_ContaDAL, and checks whether accounts may be reversed or un-posted. The validators
 * test one rule at a time and throw on the first failure, so the caller sees one message. save
 * gives the object an Ide if it has none, validates it, inserts or updates depending on whether
 * that Ide already exists, then saves its links. saveContaPagar adds payable-specific rules and
 * fills the original due and settlement values for new rows before delegating to save. The
 * *Transaction methods wrap these calls in a transaction on the shared DbHelper.instance, commit
 * on success, and roll back and rethrow on any exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;
using Entity.Models.View;
using Util.Enumerators;
using DevExpress.XtraReports.UI;
using Entity.Models.View.FinanceiroContaViewModels;
using System.Security.Principal;
using Enumerators = Util.Enumerators;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {

        /// <summary>
        /// Rules run in this order and stop at the first failure. validIde = false skips only the
        /// Ide check, for callers that validate before save has generated an Ide.
        /// </summary>
        public static void isValid(Entity.Financeiro_Conta obj, bool validIde = true)
        {
            if (obj.Ide.isEmpty() && validIde)
                throw new ExceptionFP("Ide da conta incorreto, entre em contato com o suporte.");

            if (obj.Filial.Codigo.isZero())
                throw new ExceptionFP("Filial da conta é obrigatório");

            if (obj.Pagar_Receber.isEmpty())
                throw new ExceptionFP("Pagar e Receber da conta incorreto, entre em contato com o suporte");

            if (obj.Tipo.isEmpty())
                throw new ExceptionFP("Tipo da conta incorreto, entre em contato com o suporte");

            // The message follows the account's side: RECEBER and OUTRAS_RECEITAS call the missing
            // party a client, and every other side calls it a supplier.
            if (obj.Cliente.Ide.isEmpty())
            {
                if (obj.Pagar_Receber.Equals(Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()) || obj.Pagar_Receber.Equals(Financeiro_Conta.PAGAR_RECEBER.OUTRAS_RECEITAS.toStringDescription()))
                    throw new ExceptionFP("Cliente é obrigatório");
                else
                    throw new ExceptionFP("Fornecedor é obrigatório");
            }

            if (obj.Emissao.isDefaultDate())
                throw new ExceptionFP("Emissão é obrigatório");

            // A default due date is accepted only when the account was generated from a contract,
            // that is, when GeradoDoContrato__Ide is set.
            if (obj.Vencimento.isDefaultDate() && obj.GeradoDoContrato__Ide.isEmpty())
                throw new ExceptionFP("Vencimento é obrigatório");

            // Zero is always rejected. A negative amount passes only when isNotCredito() is false,
            // so only credit accounts may carry negative values.
            if (obj.Valor.isZero() || (obj.Valor.isLessThanZero() && obj.isNotCredito()))
                throw new ExceptionFP("Valor é obrigatório");

            if (obj.Valor_Final.isZero() || (obj.Valor_Final.isLessThanZero() && obj.isNotCredito()))
                throw new ExceptionFP("Valor final não pode ser inferior ou igual a zero");

            // A cash register is required only for RECEBER accounts.
            if (obj.Pagar_Receber.Equals(Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()))
            {
                if (obj.Caixa.Codigo.isZero())
                    throw new ExceptionFP("Caixa é obrigatório");
            }
            
            // Fiscal document fields are checked only when a document model is set. These checks
            // throw a plain Exception, not ExceptionFP.
            if (obj.ModeloDfe.isNotZero())
            {
                if (obj.SerieDfe.isEmpty())
                    throw new Exception("Não foi possivel identificar a série do documento fiscal");

                if (obj.EmissaoDfe.isDefaultDate())
                    throw new Exception("Data emissão do documento fiscal inválida");

                if (obj.DataHoraEntradaDfe.isDefaultDate())
                    throw new Exception("Data entrada do documento fiscal inválida");

                if (obj.CfopDfe.isZero())
                    throw new Exception("Preencha um cfop válido");

                // Each fiscal amount below must lie in the range 0 to val, inclusive. For example,
                // -0.01 fails and 999999999999999.99 passes.
                decimal val = 999999999999999.99M;

                if (obj.BcIcmsStDfe.isLessThanZero() || obj.BcIcmsStDfe > val ||
                    obj.ValorIcmsStDfe.isLessThanZero() || obj.ValorIcmsStDfe > val ||
                    obj.BcIcmsDfe.isLessThanZero() || obj.BcIcmsDfe > val ||
                    obj.ValorIcmsDfe.isLessThanZero() || obj.ValorIcmsDfe > val ||
                    obj.IcmsPercDfe.isLessThanZero() || obj.IcmsPercDfe > val ||
                    obj.ValorFreteDfe.isLessThanZero() || obj.ValorFreteDfe > val ||
                    obj.ValorOutrosDfe.isLessThanZero() || obj.ValorOutrosDfe > val ||
                    obj.ValorDescontoDfe.isLessThanZero() || obj.ValorDescontoDfe > val ||
                    obj.ValorTotalDfe.isLessThanZero() || obj.ValorTotalDfe > val)
                    throw new Exception("Preencha um valor válido.");
            }

            if ((obj.isPagar() || obj.isReceber()) && obj.Plano_Conta__Codigo.isZero())
                throw new ExceptionFP("Plano de Contas é obrigatório");
        }

        /// <summary>
        /// The branches form an else-if chain, so only the first matching case is checked. A cheque
        /// never reaches the Tipo_Conta checks, and the Boleto_Nosso_Numero length is tested only
        /// when no earlier branch matched.
        /// </summary>
        public static void isValidLancamento(Entity.Financeiro_Conta obj)
        {
            if (obj.Descricao.isEmpty())
                throw new ExceptionFP("Descrição é obrigatório");

            if (obj.Tipo.isEmpty())
                throw new ExceptionFP("O tipo é obrigatório");

            if (obj.Plano_Conta.Codigo.isZero())
                throw new ExceptionFP("Plano de Contas é obrigatório");

            if (obj.Vendedor.Ide.isEmpty())
                throw new ExceptionFP("Vendedor é obrigatório");


            if (obj.isCheque())
            {
                if (obj.Cheque_Banco.Codigo.isZero()) throw new ExceptionFP("Banco é obrigatório");
                if (obj.Cheque_Numero.isEmpty()) throw new ExceptionFP("Número do cheque é obrigatório");
            }
            else if (obj.isCartao())
            {
                if (obj.AdministradoraCartao.Codigo.isZero()) throw new ExceptionFP("Administradora do cartão é obrigatório");
            }
            else if (obj.Tipo.Equals(Financeiro_Conta.TIPO.BOLETO.toStringDescription()))
            {
                if (obj.Tipo_Conta.isEmpty()) throw new ExceptionFP("Tipo de parcelamento é obrigatório");
            }
            else if (obj.Tipo_Conta.Equals(Financeiro_Conta.TIPO_CONTA.BANCO.toStringDescription()))
            {
                if (obj.ContaCorrenteCarteira.Codigo.isZero())
                    throw new ExceptionFP("Conta bancária é obrigatória");
            }
            else if (obj.Boleto_Nosso_Numero.Length > 15)
                throw new ExceptionFP("O Número do Boleto excede o tamanho limite");
        }

        /// <summary>
        /// Looks for a row whose Ide equals obj.Ide, sent as a UniqueIdentifier parameter. save
        /// uses the result to choose between insert and update.
        /// </summary>
        public static bool valExists(Entity.Financeiro_Conta obj)
        {
            var db = new Financeiro_ContaDAL();

            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };
            return db.exists();
        }

        public static bool valNotExists(Entity.Financeiro_Conta obj)
        {
            return !valExists(obj);
        }

        /// <summary>
        /// Payable-specific rules run first, then isValid without the Ide check (save generates the
        /// Ide later), then the GNRE rules.
        /// </summary>
        public static void isValidLancamentoContaPagar(Entity.Financeiro_Conta obj)
        {
            if (obj.Descricao.isEmpty())
                throw new ExceptionFP("Descrição é obrigatório");

            if (obj.Plano_Conta.Codigo.isZero())
                throw new ExceptionFP("Plano de Contas é obrigatório");

            if (obj.ModeloDfe.isNotZero() && obj.NotaEntrada.isZero())
                throw new ExceptionFP("Numero nota é obrigatório quando selecionado um modelo de documento fiscal.");
            
            // After special characters are removed, a 44-character key is matched against the
            // supplier only when the supplier has a CNPJ. The 14 characters starting at index 6
            // must equal getFormatCNPJ left-padded with zeros to 14 characters.
            if (obj.ChaveDfe.isNotEmpty() && (obj.ChaveDfe.removeCaracteresEspeciais().Count().Equals(44) && obj.Cliente.CNPJ.isNotEmpty())
                && obj.ChaveDfe.removeCaracteresEspeciais().Substring(6, 14) != obj.Cliente.getFormatCNPJ.PadLeft(14, '0'))
                throw new ExceptionFP("Chave do documento fiscal não pertence ao fornecedor.");

            isValid(obj, false);

            isValidSaveGnre(obj.Gnre);
        }

        /// <summary>
        /// GNRE data is optional as a whole. A null object, or one with every field blank, passes.
        /// Once any field is filled, all fields are required. For example, if only NumeroGnre is
        /// set, the check fails at the collection date.
        /// </summary>
        private static void isValidSaveGnre(GnreViewModel gnre)
        {
            if (gnre == null)
                return;

            if (gnre.NumeroGnre.isEmpty() &&
                gnre.Banco.isEmpty() && gnre.Agencia.isEmpty() &&
                gnre.DataArrecadacao.isDefaultDate() &&
                gnre.MesReferencia.isZero() && gnre.AnoReferencia.isZero() &&
                gnre.NumeroConvenio.isEmpty())
                return;


            if(gnre.NumeroGnre.isEmpty())
                throw new ExceptionFP("Preencha o número GNRE");

            if (gnre.DataArrecadacao.isDefaultDate())
                throw new ExceptionFP("Preencha a data de arrecadação");

            if (gnre.Banco.isEmpty() || gnre.Agencia.isEmpty())
                throw new ExceptionFP("Preencha as informações de banco e agência");

            if (gnre.MesReferencia.isZero() || gnre.AnoReferencia.isZero())
                throw new ExceptionFP("Preencha mês e ano do GNRE");

            if (gnre.NumeroConvenio.isEmpty())
                throw new ExceptionFP("Preencha o número do convênio");
        }

        
        /// <summary>
        /// Only a zero amount is rejected here. A negative contaValor passes these checks.
        /// </summary>
        private static void validContaCorrente(Entity.ContaBancaria contaBancaria, decimal contaValor, DateTime dataConta)
        {
            if (contaBancaria.Ide.isEmpty())
                throw new ExceptionFP("Informe a conta bancária.");

            if (contaValor.isZero())
                throw new ExceptionFP("Valor de conta bancária deve ser maior que zero");

            if (dataConta.isDefaultDate())
                throw new ExceptionFP("Informe uma data para o lançamento bancario");
        }

        /// <summary>
        /// conta is the account being reversed, listContaFilhos holds its related accounts, and
        /// contaOriginal is checked for where the reversal may start.
        /// </summary>
        private static void validEstornarFinanceiroConta(Financeiro_Conta conta, List<Financeiro_Conta> listContaFilhos, Financeiro_Conta contaOriginal)
        {
            // When the original account's origin and destination are the same, only that same
            // account may be reversed.
            if (contaOriginal.Ide_Origem.Equals(contaOriginal.Ide_Destino) && !conta.Ide.Equals(contaOriginal.Ide))
                throw new ExceptionFP("Estorno deve ser feito na conta originadora");

            if (isNotEstornavel(conta))
                throw new ExceptionFP("A conta precisa estar quitada para ser estornada.");

            // Because && binds tighter than ||, this blocks in two cases: related accounts exist
            // while conta is not quitado or renegotiated, or any child is unacceptable. A child is
            // acceptable when it is not estornado and is either (not quitado or parcelado, and not
            // renegotiated) or a bank-account installment.
            if (listContaFilhos.isNotEmpty() && conta.isNotQuitadoOrRenegociado() || listContaFilhos.Any(contaFilho => !((!contaFilho.isQuitado() || contaFilho.isParcelado()) && !contaFilho.isRenegociado() || contaFilho.isContaBancariaParcelado()) || contaFilho.isEstornado()))
                throw new ExceptionFP("Não é possível estornar financeiro com movimentação nas contas relacionadas ou crédito.");

            // For payables, the cash record at Ide_Destino is loaded, and a nonzero Cheque blocks
            // the reversal.
            if (conta.isPagar() && Financeiro_CaixaBLL.get(conta.Ide_Destino).Cheque.isNotZero())
                throw new ExceptionFP("Não é possível estornar uma conta a pagar feita por cheque");

            // Also blocks when no settling employee is recorded, because an empty
            // FuncionarioQuitacao__Ide fails this check.
            if (conta.Tipo_Conta.Equals(Financeiro_Conta.TIPO.FINANCEIRO.toStringDescription()) || conta.FuncionarioQuitacao__Ide.isEmpty())
                throw new ExceptionFP("Não é possível estornar uma conta vinda diretamente de uma venda");

            if (conta.isPagar() && conta.isOutroRecebimento() && conta.isQuitado())
                throw new ExceptionFP("Não é possível estornar uma conta a pagar com mais de uma forma de pagamento");
        }

        /// <summary>
        /// Returns whether any row in the movement matches all the filters: a settling employee is
        /// set, the row is not EXCLUIDO, the side is not OUTRAS_RECEITAS, and it is not a
        /// FINANCEIRO-type BOLETO or CARNE. The situation filter added below also applies.
        /// </summary>
        public static bool isValidDesefetivar(Guid ideMovimento, List<Guid> administradorasCartaoToSkip)
        {
            var db = new Financeiro_ContaDAL();

            var listSituacao = new List<string>() { Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(), Financeiro_Conta.SITUACAO.ABERTA.toStringDescription() };
            var listTipoException = new List<string>() { Financeiro_Conta.TIPO.BOLETO.toStringDescription(), Financeiro_Conta.TIPO.CARNE.toStringDescription() };
            string isValidSituacaoEmAberto = SqlFilter.inForString(() => db.tbl.Situacao, listSituacao);
            string isValidSituacaoEmAbertoNotCard = SqlFilter.equal(() => db.tbl.Situacao) + " AND " + SqlFilter.inForGuid(() => db.tbl.AdministradoraCartao__Ide, administradorasCartaoToSkip);
            string isValidAdmCard = SqlFilter.notInForGuid(() => db.tbl.AdministradoraCartao__Ide, administradorasCartaoToSkip);
            

            // Each SqlFilter condition refers to a parameter named after its column through
            // SqlFilter.get, so the list below needs one parameter for every column used here. The
            // NOT(...) group excludes rows that are both BOLETO or CARNE and FINANCEIRO.
            db.where = SqlFilter.equal(() => db.tbl.Movimento__Ide) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.FuncionarioQuitacao__Ide) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Pagar_Receber) + " AND NOT\r\n                          (" + SqlFilter.inForString(() => db.tbl.Tipo, listTipoException) + " AND\r\n                           " + SqlFilter.equal(() => db.tbl.Tipo_Conta) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento__Ide),
                       SqlDbType.UniqueIdentifier, ideMovimento),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.FuncionarioQuitacao__Ide),
                       SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber),
                       SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.OUTRAS_RECEITAS.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                       SqlDbType.Int, Enumerators.Registro.Status.EXCLUIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Conta),
                       SqlDbType.VarChar, Financeiro_Conta.TIPO_CONTA.FINANCEIRO.toStringDescription()),
            };

            // With a skip list, rows from administrators outside the list must match listSituacao,
            // and rows from listed administrators must equal ABERTA. Without a list, only the
            // listSituacao filter applies.
            if (administradorasCartaoToSkip.Any())
            {
                db.where += " AND ((" + isValidSituacaoEmAberto +" AND "+ isValidAdmCard + ") OR (" + isValidSituacaoEmAbertoNotCard +"))";
                // Added only in this branch, because only this branch uses SqlFilter.equal on
                // Situacao.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao),
                       SqlDbType.VarChar, Financeiro_Conta.SITUACAO.ABERTA.toStringDescription())
                    );
            }
            else
                db.where += " AND " + isValidSituacaoEmAberto;

            return db.exists();
        }

        public static Financeiro_Conta save(Entity.Financeiro_Conta obj, bool gravaRegistroBloqueado = false, bool isPixSaque = false)
        {
            try
            {
                var db = new Financeiro_ContaDAL();

                // The Ide is generated before isValid runs, so a new object passes the Ide check.
                obj.Ide = obj.Ide.genGuidIfEmpty();

                isValid(obj);

                obj.setSaveProperties(gravaRegistroBloqueado);
                
                // DadosGnre holds the GNRE as JSON only when a GNRE with a number is attached.
                // Otherwise it is set to an empty string.
                obj.DadosGnre = (obj.Gnre?.NumeroGnre.isNotEmpty() ?? false) ? obj.Gnre.toJson() : string.Empty;

                // Existence is checked by Ide alone. The same object becomes an insert the first
                // time and an update on later calls.
                if (valNotExists(obj))
                    db.insert(obj);
                else
                    db.update(obj);
               
                // Links are saved except on a sync bridge, with the CalvaTro bridge as the one
                // bridge that still saves them.
                if(Login.get.IsSyncBridge == false || (Login.get.IsSyncBridge && Login.get.Bridge.isCalvaTro))
                    obj.Link.ForEach(i => Financeiro_Caixa_LinkBLL.save(i));

                // Returns the same instance, now carrying the generated Ide and the save
                // properties.
                return obj;
            }
            catch { throw; }
        }

        /// <summary>
        /// The server's IdMercos replaces the local one only when it is greater than zero, so a
        /// zero or negative server value never overwrites local data.
        /// </summary>
        public static void saveToBridge(Entity.Financeiro_Conta local, Entity.Financeiro_Conta servidor)
        {
            if (servidor.IdMercos.isGreaterThanZero())
                local.IdMercos = servidor.IdMercos;
            
            save(local);
        }

        /// <summary>
        /// The save and the link saves inside it commit together or roll back together.
        /// </summary>
        public static void saveTransaction(Entity.Financeiro_Conta obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// All payables in the list share one transaction, so one failure rolls back the whole
        /// batch. An empty list is rejected with a message.
        /// </summary>
        public static void saveTransactionContaPagar(List<Financeiro_Conta> lo)
        {
            try
            {
                if (!lo.Any())
                    throw new ExceptionFP("Informe uma conta antes de salvar.");

                DbHelper.instance.BeginTransaction();
                foreach (var itemLo in lo)
                    saveContaPagar(itemLo);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The concurrency check and the permission check run before the transaction starts. The
        /// log entry is written inside the transaction, so it rolls back together with the save.
        /// </summary>
        public static void saveContaPagarCheckAlteracaoTransaction(Financeiro_Conta conta)
        {
            checkAlteracao(conta);
            PermissionValidatorBLL.valPermissao(Entity.Tela.Conta_Pagar, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            try
            {
                DbHelper.instance.BeginTransaction();
                saveContaPagar(conta);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar,
                    Tela.Conta_Pagar.logGravou($"{conta.Ide} - Valor: {conta.Valor.toStringFormat(2)} - Venc: {conta.Vencimento.toStringFormat()}"), Tela.Conta_Pagar);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The original due date is taken from Vencimento only when the row does not exist yet. If
        /// a new payable is already quitado, its original settlement date is set and Valor_Quitado
        /// is set to Valor_Final.
        /// </summary>
        public static void saveContaPagar(Financeiro_Conta obj)
        {
            try
            {
                isValidLancamentoContaPagar(obj);

                if (valNotExists(obj))
                {
                    obj.Vencimento_Original = obj.Vencimento;

                    if (obj.isQuitado())
                    {
                        obj.Quitacao_Original = obj.Quitacao;
                        obj.Valor_Quitado = obj.Valor_Final;
                    }
                }

                save(obj);
            }
            catch { throw; }
        }


        /// <summary>
        /// Stops with an error if another save has changed the row since it was loaded, and
        /// otherwise saves inside a transaction.
        /// </summary>
        public static Financeiro_Conta saveLancamentoCheckAlteracaoTransaction(Financeiro_Conta conta)
        {
            checkAlteracao(conta);
            Financeiro_Conta saveConta = saveLancamentoTransaction(conta);
            return saveConta;
        }

        /// <summary>
        /// Throws if the stored row is newer than the caller's copy. For example, a copy loaded
        /// with Data_Alteracao 10:00, when the row was saved elsewhere at 10:05, matches the
        /// "greater than" filter and is rejected.
        /// </summary>
        public static void checkAlteracao(Financeiro_Conta conta)
        {
            var db = new Financeiro_ContaDAL();

            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND\r\n                          " + SqlFilter.greater(() => db.tbl.Data_Alteracao);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, conta.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, conta.Data_Alteracao)
            };
            if (db.exists()) throw new ExceptionFP("Esse financeiro já foi alterado em outro local.");
        }

        /// <summary>
        /// The lancamento save and its log entry commit together. The returned object comes from
        /// saveLancamento, while the log uses conta.Ide.
        /// </summary>
        public static Financeiro_Conta saveLancamentoTransaction(Financeiro_Conta conta)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var savedConta = saveLancamento(conta, "");
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar,
                 Tela.Recebiveis_Lanc.logGravou($"Ide: {conta.Ide}"), Tela.Recebiveis_Lanc, conta.Ide);
                DbHelper.instance.Commit();
                return savedConta;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// After the commit, the saved copy with the caller's Ide is found in the returned list.
        /// Its FuncionarioEstorno, DataEstorno and Situacao are copied onto contaOriginal. If no
        /// copy matches, those fields take the values of a fresh Financeiro_Conta.
        /// </summary>
        public static Financeiro_Conta estornarFinanceiroContaTransaction(Financeiro_Conta contaOriginal)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var contasToSave = estornarFinanceiroConta(contaOriginal);
                DbHelper.instance.Commit();

                var conta = contasToSave.Where(i => i.Ide.Equals(contaOriginal.Ide)).FirstOrDefault() ?? new Financeiro_Conta();

                contaOriginal.FuncionarioEstorno = conta.FuncionarioEstorno;
                contaOriginal.DataEstorno = conta.DataEstorno;
                contaOriginal.Situacao = conta.Situacao;
                return contaOriginal;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
