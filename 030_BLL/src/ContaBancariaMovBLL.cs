/*
 * Keeps the ledger of bank account movements: it validates and saves single entries, builds
 * running balances, imports statement files, and moves money between accounts or from an account
 * to a till. Most queries build a fresh ContaBancariaMovDAL, fill its where text and a matching
 * parameter list, and leave out rows whose Status is Excluido. Movements are tied to payables,
 * till entries and other movements through Financeiro_Caixa_Link rows, with the movement as
 * parent. The Transaction methods open a DbHelper transaction, run save and link calls in order,
 * and roll back then rethrow on any failure. When Login.get.BridgeOn is set, deletes become status
 * updates to Excluido instead of row removal.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using Entity;
using Util;
using DevExpress.Xpf.Core;
using Util.Collections;
using Util.Enumerators;
using DAL;
using Entity.Enumerators;
using Entity.Factory;
using DAL.Repositorys;
using OfxSharpLib;
using ContaBancariaMovEnumerators = Entity.Enumerators.ContaBancariaMovEnumerators;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using Util.Extensions;
using DALCore.Databases.SqlRecords;
using Exceptions = Util.Exceptions;

namespace BLL
{
    public class ContaBancariaMovBLL
    {
        static Conta_Corrente_MovRepository db = new Conta_Corrente_MovRepository();

        /// <summary>
        /// Rejects a movement before it is written. A negative Valor is allowed, since debits are
        /// stored as negative amounts; only zero fails. Descricao must be non-null and non-empty,
        /// but a text of spaces passes.
        /// </summary>
        public static void val(ContaBancariaMov obj)
        {
            if (Util.Extensions.GuidExtension.isEmpty(obj.Ide))
                throw new Exceptions.ExceptionFP("Ide é obrigatório");

            if (Util.Extensions.GuidExtension.isEmpty(obj.ContaBancaria__Ide))
                throw new Exceptions.ExceptionFP("Ide da Conta é obrigatório");

            if (obj.Valor == 0)
                throw new Exceptions.ExceptionFP("Valor não pode ser zero");

            if (String.IsNullOrEmpty(obj.Descricao))
                throw new Exceptions.ExceptionFP("Descrição é obrigatória");

        }

        /// <summary>
        /// Returns true when no row with this Ide is stored. There is no Status filter, so a row
        /// already marked Excluido still counts as existing, and save then updates it instead of
        /// inserting a duplicate key.
        /// </summary>
        public static bool valNotExists(ContaBancariaMov obj)
        {
            var db = new ContaBancariaMovDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };

            var r = db.notExists();

            return r;
        }

        /// <summary>
        /// The Ide is assigned before val runs, because val rejects an empty Ide. DataAlteracao is
        /// stamped on every save. Insert or update is then chosen by valNotExists, so a caller may
        /// pass either a new object or one loaded by get.
        /// </summary>
        public static void save(ContaBancariaMov obj)
        {
            if (Util.Extensions.GuidExtension.isEmpty(obj.Ide))
                obj.Ide = Guid.NewGuid();

            val(obj);
            // The timestamp is written onto the caller's object, so the caller sees the new
            // DataAlteracao after the call returns.
            obj.DataAlteracao = DateTime.Now;
            var db = new ContaBancariaMovDAL();

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Same upsert as save, but lookup, add or update all run against the unit of work's
        /// context, and the repository commits before returning.
        /// </summary>
        [Obsolete("Metodo que deve ser passado para o save depois de refatorar o unitofwork")]
        public static void old_save(ContaBancariaMov obj, UnitOfWork unitOfWork)
        {
            var db = new Conta_Corrente_MovRepository();

            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            val(obj);
            obj.DataAlteracao = DateTime.Now;

            if (db.Find(unitOfWork.Context, obj.Ide) == null) db.Add(obj, unitOfWork.Context);
            else db.Update(obj, unitOfWork.Context);

            db.Commit();
        }

        /// <summary>
        /// Deletes one movement and its side effects as a single unit. The log entry is written
        /// first, inside the transaction, so a failure later also rolls the log back.
        /// </summary>
        public static void delTransaction(ContaBancariaMov conta, bool desfazerQuitacoes = false)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.ContaBancariaMov.logApagou(conta.Ide.ToString()), Tela.ContaBancariaMov, false);

                // Without BridgeOn the row is removed; with it, the row is reloaded, marked
                // Excluido and saved, which also refreshes DataAlteracao through save.
                if (!Login.get.BridgeOn)
                    del(conta.Ide);
                else
                {
                    // get filters out Excluido rows and fills the child links, so the status
                    // change is made on a fresh copy from the database rather than on the caller's
                    // object.
                    var r = get(conta.Ide);
                    r.Status = Registro.Status.Excluido.toInt();
                    save(r);
                }

                // A line made by a movement between the bank and a till undoes its own part of the
                // till entry linked under it, by a counter-entry in the till's open session.
                Financeiro_CaixaBLL.estornarFinanceiroCaixaByContaBancariaMov(conta);

                // Only when asked are payables settled through this movement reopened and its
                // links removed in both directions; see desassociarContas.
                if (desfazerQuitacoes)
                    desassociarContas(conta);

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Removes the row for this Ide outright, whatever its Status, with no soft-delete branch;
        /// delTransaction chooses between this and a status change.
        /// </summary>
        public static void del(Guid pk)
        {
            var db = new ContaBancariaMovDAL();
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk) };
            db.del();
        }

        /// <summary>
        /// Bulk delete with the same BridgeOn split as delTransaction. An empty list returns at
        /// once, so no statement without an Ide filter is ever sent.
        /// </summary>
        public static void delListIde(List<Guid> listIde)
        {
            if (listIde.isEmpty()) return;
            var db = new ContaBancariaMovDAL();

            if (!Login.get.BridgeOn)
            {
                // The row-removal branch pairs the Ide list with a not-equal test on Status, so
                // rows already marked Excluido are left where they are.
                db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, listIde) + " AND " + SqlFilter.notEqualOnlyField(() => db.tbl.Status);
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()));
                db.del();
            }
            else
            {
                // The status branch sets Status to Excluido and DataAlteracao to now for every Ide
                // in the list, using parameters named after those two fields.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + @", 
                              " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao);

               db.where = (SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, listIde) ?? "");

                db.param = new List<SqlParameter>() {
				    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
				    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now)};

                db.updateField();
            }
        }

        public static void delAll()
        {
            var db = new ContaBancariaMovDAL();
            db.delAll();
        }

        /// <summary>
        /// Attaches the child links of the movement; called only by get, so getLight results carry
        /// no links.
        /// </summary>
        private static ContaBancariaMov fill(ContaBancariaMov obj)
        {
            obj.ContaBancariaMovLink = ContaBancariaMovLinkBLL.fillLinkFilho(obj, false);
            return obj;
        }

        /// <summary>
        /// Full load: all fields plus the default join, restricted to this Ide and to rows not
        /// marked Excluido, then filled with child links. For a missing Ide the result comes from
        /// getJoin and then goes through fill.
        /// </summary>
        public static Entity.ContaBancariaMov get(Guid pk)
        {
            var db = new ContaBancariaMovDAL();
            db.select = db.tbl.allFieldsJoin();
            db.join = db.tbl.joinDefault();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + @") AND 
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>() {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())};

            return fill(db.getJoin());
        }

        /// <summary>
        /// Lighter load without join or links, with the same Ide and Status filters as get.
        /// </summary>
        public static Entity.ContaBancariaMov getLight(Guid pk)
        {
            var db = new ContaBancariaMovDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())};

            return db.get();
        }

        /// <summary>
        /// Finds an already imported statement line by matching the account, the date part of
        /// OfxData and the raw OFX check number, transaction id, amount and memo, limited to rows
        /// with Importado set and not marked Excluido. importOFX uses it to skip lines it has seen
        /// before.
        /// </summary>
        public static Entity.ContaBancariaMov getLight(Guid contaIde, DateTime data, string checkNum, string transactionId, decimal valor, string memo)
        {
            var db = new ContaBancariaMovDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.ContaBancaria__Ide) + @") AND 
                        (" + SqlFilter.equalOnlyDate(() => db.tbl.OfxData) + @") AND 
                        (" + SqlFilter.equal(() => db.tbl.OfxCheckNum) + @") AND 
                        (" + SqlFilter.equal(() => db.tbl.OfxTransactionId) + @") AND 
                        (" + SqlFilter.equal(() => db.tbl.OfxValor) + @") AND 
                        (" + SqlFilter.equal(() => db.tbl.OfxMemo) + @") AND
                        (" + SqlFilter.equal(() => db.tbl.Importado) + @") AND
                        (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            db.param = new List<SqlParameter>() {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, contaIde),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.OfxData), System.Data.SqlDbType.DateTime, data.Date),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.OfxCheckNum), System.Data.SqlDbType.VarChar, checkNum),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.OfxTransactionId), System.Data.SqlDbType.VarChar, transactionId),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.OfxValor), System.Data.SqlDbType.Decimal, valor),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.OfxMemo), System.Data.SqlDbType.VarChar, memo),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Importado), System.Data.SqlDbType.Bit, true),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())};

            return db.get();
        }

        /// <summary>
        /// Lists the movements of one account within a date range, both ends inclusive by date, and
        /// fills a running balance. Order is Data ascending then Valor descending, so on the same
        /// day credits come before debits.
        /// </summary>
        public static List<Entity.ContaBancariaMov> list(Entity.ContaBancaria contaCorrente, DateRangeVr periodo, decimal saldoInicial)
        {
            var db = new ContaBancariaMovDAL();
            db.select = db.tbl.allFields();
            db.where = SqlFilter.betweenOnlyDate(() => db.tbl.Data, null, "IN", "FN") + @" AND 
                          " + SqlFilter.equal(() => db.tbl.ContaBancaria__Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"),  System.Data.SqlDbType.DateTime, periodo.StartDate.Date),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, periodo.EndDate.Date),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, contaCorrente.Ide),
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())};            

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data) + @", 
                            " + SqlOrderBy.descending(() => db.tbl.Valor);

            var log = db.listOrderBy();
           
            ContaBancariaMovLinkBLL.fillLinkFilho(log);

            // saldoInicial is advanced in place as each item is visited. Example: start 100, items
            // +50 then -30 give SaldoAnterior 100, SaldoFinal 150, then SaldoAnterior 150,
            // SaldoFinal 120.
            log.ForEach(i =>
            {
                i.SaldoAnterior = saldoInicial;
                i.SaldoFinal = saldoInicial += i.Valor;
            });

            return log;
        }

        /// <summary>
        /// Loads movements by Ide, leaving out Excluido rows; an empty list returns an empty result
        /// without a query. The Ide values go into the filter text through inForGuid, so only the
        /// Status value is passed as a parameter.
        /// </summary>
        public static List<Entity.ContaBancariaMov> list(List<Guid> ides)
        {
            var db = new ContaBancariaMovDAL();

            if (ides.Any() == false)
                return new List<Entity.ContaBancariaMov>();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
				DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())};

            return db.list();
        }

        /// <summary>
        /// Recomputes the running balance on objects already in memory, with the same order as
        /// list: date, then value descending. Items outside datain..datafn are neither changed nor
        /// returned.
        /// </summary>
        public static ObservableCollection<ContaBancariaMov> recalculeSaldoFinal(ObservableCollection<ContaBancariaMov> lo, DateTime datain, DateTime datafn, ContaBancaria contaCorrente, decimal saldoInicial)
        {
            var _saldoInicial = default(decimal);

            _saldoInicial = saldoInicial;

            // The loop sets the balances on the shared objects. The second query below then builds
            // a new collection from the same objects in the same order, so its items already carry
            // the new balances.
            foreach (var i in (from i in lo where (i.Data.Date >= datain) && 
                                                  (i.Data.Date <= datafn) orderby i.Data, i.Valor descending select i))
            {
                i.SaldoAnterior = _saldoInicial;
                i.SaldoFinal = _saldoInicial += i.Valor;
            }

            var r = new ObservableCollection<ContaBancariaMov>((from i in lo
                                                                where (i.Data.Date >= datain) && (i.Data.Date <= datafn)
                                                                orderby i.Data, i.Valor descending
                                                                select i));

            return r;
        }

        /// <summary>
        /// Opening balance for a period: the sum of Valor of every non-excluded movement of the
        /// account dated strictly before datain's date. Passed to list as saldoInicial, it makes
        /// the first SaldoAnterior agree with earlier history.
        /// </summary>
        public static decimal getSaldo_Inicial(DateTime datain, ContaBancaria contaCorrente)
        {
            var db = new ContaBancariaMovDAL();
            db.field = SqlFunction.getSum(() => db.tbl.Valor, () => db.tbl.Valor) ?? "";
            db.where = SqlFilter.less(() => db.tbl.Data) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.ContaBancaria__Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>() {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data), System.Data.SqlDbType.DateTime, datain.Date),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, contaCorrente.Ide),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())};

            return db.execScalarDecimal();
        }

        /// <summary>
        /// Builds an already settled payable, not saved here, for the amount in
        /// DiferencaForFinanceiroConta, with every date set to the movement's date. One link makes
        /// the movement the parent and the new payable the child, so the payable is later found
        /// through the movement's links.
        /// </summary>
        public static Financeiro_Conta convertToFinanceiro_Conta(ContaBancariaMov contaMov, Financeiro_Conta.TIPO tipo = Financeiro_Conta.TIPO.baixa_automatica, bool informaTipoConta = true)
        {
            var ide_Financeiro_Conta = Guid.NewGuid();

            var r = new Financeiro_Conta()
            {
                Ide = ide_Financeiro_Conta,
                Filial = Login.get.copyFilial,
                Valor = contaMov.DiferencaForFinanceiroConta,
                Valor_Final = contaMov.DiferencaForFinanceiroConta,
                Valor_Quitado = contaMov.DiferencaForFinanceiroConta,
                Quitacao = contaMov.Data,
                Vencimento = contaMov.Data,
                Vencimento_Original = contaMov.Data,
                Emissao = contaMov.Data,
                Descricao = contaMov.Descricao,
                Situacao = Financeiro_Conta.SITUACAO.QUITADA.toStringDescription(),
                Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.Pagar.toStringDescription(),
                Tipo = tipo.toStringDescription(),
                FuncionarioQuitacao = Login.get.User,
                Tipo_Conta = informaTipoConta ? Financeiro_Conta.TIPO_CONTA.Caixa_Conta.toStringDescription() : string.Empty,
                Link = new List<Financeiro_Caixa_Link>()
                {
                    new Financeiro_Caixa_Link()
                    {
                        Ide = System.Guid.Empty,
                        Ide_Pai = contaMov.Ide,
                        Ide_Filho = ide_Financeiro_Conta
                    }
                },
            };

            return r;
        }

        /// <summary>
        /// Reports whether any movement refers to the account. No Status filter is applied, so
        /// movements marked Excluido also count.
        /// </summary>
        public static bool valExisteContaCorrenteMovByContaCorrente(Guid ide)
        {
            var db = new ContaBancariaMovDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.ContaBancaria__Ide) + ")";
            db.param = new List<SqlParameter>() {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, ide)};

            var r = db.exists();

            return r;
        }

        /// <summary>
        /// Checks only the file extension, without regard to case: "EXTRATO.OFX" passes,
        /// "extrato.txt" throws.
        /// </summary>
        private static void isValid(string fileName)
        {
            if (!Path.GetExtension(fileName).ToLower().Equals(".ofx"))
                throw new Exceptions.ExceptionFP("Arquivo não compatível com OFX");
        }

        /// <summary>
        /// Reads an OFX file and stores each transaction not yet imported for the account.
        /// FileMode.Open throws if the file does not exist, and the stream is closed as soon as
        /// parsing ends.
        /// </summary>
        public static void importOFX(string fileName, ContaBancaria contaBancaria)
        {
            var parser = new OfxDocumentParser();
            OfxDocument ofxDocument;

            using (var stream = new FileStream(fileName, FileMode.Open))
                ofxDocument = parser.Import(stream);

            foreach (var transaction in ofxDocument.Transactions)
            {
                // Updates the splash screen text for each transaction, so a long file shows
                // progress.
                DXSplashScreen.SetState("Verificando transação... Data: " + transaction.Date.ToShortDateString() + " - Valor: " + transaction.Amount.ToString("n2"));

                var item = getLight(contaBancaria.Ide, transaction.Date, transaction.CheckNum, transaction.TransactionId, transaction.Amount, transaction.Memo);

                // getLight returns an object whose Ide is empty when no match exists, and that
                // object is filled and saved. save then gives it a new Ide. Existing matches are
                // left untouched, so running the same file twice adds nothing new.
                if (item.Ide.isEmpty())
                {
                    item.ContaBancaria = contaBancaria;
                    item.Data = transaction.Date;
                    item.Valor = transaction.Amount;
                    // Text fields are cut to 255 characters before they are stored; the amount and
                    // date are kept as received.
                    item.Descricao = transaction.Memo.formatMaxLenght(255);
                    item.Referencia = transaction.CheckNum.formatMaxLenght(255);
                    item.TransactionID = transaction.TransactionId.formatMaxLenght(255);
                    item.Importado = true;

                    // The raw OFX values are kept beside the display fields, and the duplicate
                    // check in getLight compares against them.
                    item.OfxCheckNum = transaction.CheckNum.formatMaxLenght(255);
                    item.OfxData = transaction.Date;
                    item.OfxMemo = transaction.Memo.formatMaxLenght(255);
                    item.OfxPayeeId = transaction.PayeeId.formatMaxLenght(255);
                    item.OfxReferenceNumber = transaction.ReferenceNumber.formatMaxLenght(255);
                    item.OfxSic = transaction.Sic.formatMaxLenght(255);
                    item.OfxTransactionId = transaction.TransactionId.formatMaxLenght(255);
                    item.OfxValor = transaction.Amount;
                    save(item);
                }
            }



        }

        /// <summary>
        /// Records one bank debit for paying several payables: the movement holds the negated
        /// total, so a valor of 200 is stored as -200. Each payable gets a link with the movement
        /// as parent and is saved before the movement itself, so a caller's transaction should wrap
        /// this call. A default date becomes today.
        /// </summary>
        public static void efetivaPagamentoViaContaCorrente(List<Financeiro_Conta> contas, ref Financeiro_Caixa caixa, Entity.ContaBancaria contaCorrente, DateTime data, decimal valor)
        {
            var contaCorrenteMov = new ContaBancariaMov()
            {
                Ide = System.Guid.NewGuid(),
                ContaBancaria = contaCorrente,
                Data = data.isDefaultDate() ? DateTime.Now.Date : data,
                Descricao = "Débito em conta bancária do pagamento de conta(s)",
                Valor = valor * -1
            };

            foreach (var conta in contas)
            {
                conta.Link.Add(new Financeiro_Caixa_Link()
                {
                    Ide_Pai = contaCorrenteMov.Ide,
                    Ide_Filho = conta.Ide
                });

                Financeiro_ContaBLL.save(conta, false, false);
            }

            // caixa is passed by ref and gets the movement's Ide added to its child list, so the
            // caller's till entry points at this movement.
            caixa.Financeiro_Conta__Filhos.Add(contaCorrenteMov.Ide);

            save(contaCorrenteMov);

        }

        /// <summary>
        /// Ties payables to a movement. Any that are not yet paid or renegotiated are first settled
        /// against it. Every payable then gets a new link with the movement as parent and is saved.
        /// </summary>
        public static void associarContas(ContaBancariaMov contaBancariaMov, List<Financeiro_Conta> financeiroContas)
        {
            foreach (var financeiroConta in financeiroContas)
            {
                if (financeiroConta.isNotQuitadoOrRenegociado())
                    Financeiro_ContaBLL.efetivaQuitacaoForContaBancaria(financeiroConta, contaBancariaMov);

                financeiroConta.Link.Add(new Financeiro_Caixa_Link()
                {
                    Ide = System.Guid.NewGuid(),
                    Ide_Pai = contaBancariaMov.Ide,
                    Ide_Filho = financeiroConta.Ide
                });

                Financeiro_ContaBLL.save(financeiroConta, false, false);
            }
        }

        /// <summary>
        /// Undoes associarContas. A payable is reopened only when its destination screen is
        /// Conta_Corrente and its destination Ide is this movement, so settlements made elsewhere
        /// stay. All links where the movement is child or parent are then removed.
        /// </summary>
        public static void desassociarContas(ContaBancariaMov contaBancariaMov)
        {
            var financeiroContas = Financeiro_ContaBLL.listFinanceiroContaAndAdministradoraByIdes(contaBancariaMov.ContaBancariaMovFinanceiroConta.Select(i => i.FinanceiroConta.Ide).ToList());

            foreach (var item in financeiroContas)
            {
                if (item.Tela_Destino.Equals(Financeiro_Conta.TELA_LINK.Conta_Corrente.ToString()) && item.Ide_Destino.Equals(contaBancariaMov.Ide))
                    Financeiro_ContaBLL.desefetivaQuitacaoForContaBancaria(item);
            }

            Financeiro_Caixa_LinkBLL.delFilhos(contaBancariaMov.Ide);
            Financeiro_Caixa_LinkBLL.delPais(contaBancariaMov.Ide);
        }

        /// <summary>
        /// Finds the movements linked as parent of the given payable and deletes them through
        /// delListIde, which either removes them or marks them Excluido depending on BridgeOn.
        /// </summary>
        public static void delListContaBancariaMovByIdeFinanceiroConta(Guid ideFilho)
        {
            var ideListContaBancariaMov = Financeiro_Caixa_LinkBLL.listLinkFilho(ideFilho, false).Select(i => i.Ide_Pai).ToList();

            delListIde(ideListContaBancariaMov);
        }

        /// <summary>
        /// Same query as list(List&lt;Guid&gt;): an empty input returns an empty list without
        /// touching the database.
        /// </summary>
        public static List<ContaBancariaMov> listContaBancariaMovByIdes(List<Guid> ideListContaBancariaMov)
        {
            if (ideListContaBancariaMov.isEmpty())
                return new List<ContaBancariaMov>();

            var db = new ContaBancariaMovDAL();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListContaBancariaMov) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            var r = db.list();

            return r;
        }

        /// <summary>
        /// Associates the single suggested payable. Zero or more than one suggestion throws, and
        /// the payable is reloaded with get(Ide, true) so associarContas works on stored data
        /// rather than on the suggestion copy.
        /// </summary>
        public static void associarContasSugestao(ContaBancariaMov contaBancariaMov)
        {
            if (contaBancariaMov.ContaBancariaMovFinanceiroConta.isEmpty())
                throw new Exceptions.ExceptionFP("Este movimento não possui sugestões para serem associados");

            if (contaBancariaMov.ContaBancariaMovFinanceiroConta.Count > 1)
                throw new Exceptions.ExceptionFP("Só é possível associar uma sugestão");

            var v = contaBancariaMov.ContaBancariaMovFinanceiroConta.First().FinanceiroConta;

            var o = Financeiro_ContaBLL.get(v.Ide, true);

            associarContas(contaBancariaMov, o.singleItemAsList());
        }

        /// <summary>
        /// Moves an amount between two bank accounts. Permission and input checks run before the
        /// transaction starts, so they throw without opening one. The origin and destination
        /// movements come from ContaBancariaMovFactory.
        /// </summary>
        public static void transferirValorTransaction(ContaBancaria contaOrigem, ContaBancaria contaDestino, DateTime dataTransferencia, decimal valor, ContaBancariaMov movimentacaoBancaria = null)
        {
            PermissionValidatorBLL.valPermissao(Tela.TransferenciaContaBancaria, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            isValidTransferirValor(contaOrigem, contaDestino, dataTransferencia, valor);

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                var contaBancariaMovOrigem = ContaBancariaMovFactory.createTransferenciaOrigem(contaOrigem, contaDestino, dataTransferencia, valor);
                var contaBancariaMovDestino = ContaBancariaMovFactory.createTransferenciaDestino(contaOrigem, contaDestino, dataTransferencia, valor);

                // An existing movement passed in is retagged SumarizadorCaixa, saved, and later
                // linked as parent of the origin movement.
                if (movimentacaoBancaria != null)
                {
                    movimentacaoBancaria.Tipo = ContaBancariaMovEnumerators.TipoEnumerator.SumarizadorCaixa.toInt();

                    save(movimentacaoBancaria);
                }

                save(contaBancariaMovOrigem);
                save(contaBancariaMovDestino);

                // The origin-to-destination link is what removeTransferenciaTransaction reads back
                // to find the other side of the transfer.
                var linkContaOrigemDestino = new Financeiro_Caixa_Link()
                {
                    Ide = Guid.NewGuid(),
                    Ide_Pai = contaBancariaMovOrigem.Ide,
                    Ide_Filho = contaBancariaMovDestino.Ide,
                    DataAlteracao = DateTime.Now
                };

                Financeiro_Caixa_LinkBLL.save(linkContaOrigemDestino);

                if (movimentacaoBancaria != null)
                {
                    linkContaOrigemDestino = new Financeiro_Caixa_Link()
                    {
                        Ide = Guid.NewGuid(),
                        Ide_Pai = movimentacaoBancaria.Ide,
                        Ide_Filho = contaBancariaMovOrigem.Ide,
                        DataAlteracao = DateTime.Now
                    };

                    Financeiro_Caixa_LinkBLL.save(linkContaOrigemDestino);
                }

                // The log is written inside the transaction, so it is rolled back with the rest on
                // failure.
                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, $"Efetuou transferência de R$ {valor.toStringFormat()} entre as contas {contaOrigem.getCodigoNome()} e {contaDestino.getCodigoNome()}", Tela.TransferenciaContaBancaria, false);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Moves an amount from a bank account to a till. The open till session is looked up before
        /// the transaction begins; its Ide becomes Caixa_MovIde of the new till entry.
        /// </summary>
        public static void transferirValorParaCaixaTransaction(ContaBancaria contaOrigem, Caixa caixaDestino, decimal valor)
        {
            PermissionValidatorBLL.valPermissao(Tela.TransferenciaContaBancaria, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

            isValidTransferirValorParaCaixa(contaOrigem, caixaDestino, DateTime.Now, valor);

            var caixaMov = Financeiro_Caixa_MovBLL.getCaixaMovAbertoByCaixa(caixaDestino.Codigo, Login.get.Filial.Codigo, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Sim);

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                // Bank side: a negative amount, tagged SumarizadorCaixa. Example: valor 300 gives
                // Valor -300 here and Dinheiro 300 on the till entry.
                var contaBancariaMov = new ContaBancariaMov()
                {
                    Ide = Guid.NewGuid(),
                    ContaBancaria = contaOrigem,
                    Data = DateTime.Now,
                    Valor = valor.toNegativeValue(),
                    DataAlteracao = DateTime.Now,
                    SaveWeb = false,
                    Descricao = $"Transferência de R$ {valor.toStringFormat()} para caixa {caixaDestino.Codigo} - {caixaDestino.Nome}",
                    Tipo = ContaBancariaMovEnumerators.TipoEnumerator.SumarizadorCaixa.toInt(),
                };

                var financeiroCaixa = new Financeiro_Caixa()
                {
                    Ide = Guid.NewGuid(),
                    Filial = Login.get.copyFilial,
                    Caixa = caixaDestino,
                    Usuario_Caixa = Login.get.copyUser,
                    Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.Entrada.toStringDescription(),
                    Data = DateTime.Now,
                    Descricao = $"Recebimento da transferência de R$ {valor.toStringFormat()} da conta {contaOrigem.getCodigoNome()}",
                    Dinheiro = valor.toPositiveValue(),
                    Caixa_MovIde = caixaMov.Ide,
                };

                save(contaBancariaMov);

                Financeiro_CaixaBLL.save(financeiroCaixa);

                // The link makes the bank movement the parent of the till entry; delTransaction
                // relies on it to reverse the till side.
                var linkContaOrigemDestino = new Financeiro_Caixa_Link()
                {
                    Ide = Guid.NewGuid(),
                    Ide_Pai = contaBancariaMov.Ide,
                    Ide_Filho = financeiroCaixa.Ide,
                    DataAlteracao = DateTime.Now
                };

                Financeiro_Caixa_LinkBLL.save(linkContaOrigemDestino);

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, $"Efetuou transferência de R$ {valor.toStringFormat()} da conta {contaOrigem.getCodigoNome()} para o caixa {caixaDestino.Codigo} - {caixaDestino.Nome}", Tela.TransferenciaContaBancaria, false);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Both accounts must have an Ide and differ, the date must not be the default, and the
        /// amount must be above zero. A negative valor is rejected, not flipped.
        /// </summary>
        private static void isValidTransferirValor(ContaBancaria contaOrigem, ContaBancaria contaDestino, DateTime dataTransferencia, decimal valor)
        {
            if (contaOrigem.Ide.isEmpty())
                throw new Exceptions.ExceptionFP("Conta de origem inválida");

            if (contaDestino.Ide.isEmpty())
                throw new Exceptions.ExceptionFP("Conta de destino inválida");

            if (contaOrigem.Ide.Equals(contaDestino.Ide))
                throw new Exceptions.ExceptionFP("A conta de origem é a mesma de destino");

            if (dataTransferencia.isDefaultDate())
                throw new Exceptions.ExceptionFP("Data inválida.");

            if (valor.isLessThanEqualToZero())
                throw new Exceptions.ExceptionFP("Valor inválido");
        }

        /// <summary>
        /// Same checks for a till target: the till is judged by a non-zero Codigo. The caller
        /// passes DateTime.Now, so the date check always passes there.
        /// </summary>
        private static void isValidTransferirValorParaCaixa(ContaBancaria contaOrigem, Caixa caixaDestino, DateTime dataTransferencia, decimal valor)
        {
            if (contaOrigem.Ide.isEmpty())
                throw new Exceptions.ExceptionFP("Conta de origem inválida");

            if (caixaDestino.Codigo.isZero())
                throw new Exceptions.ExceptionFP("Caixa de destino inválido");

            if (dataTransferencia.isDefaultDate())
                throw new Exceptions.ExceptionFP("Data inválida.");

            if (valor.isLessThanEqualToZero())
                throw new Exceptions.ExceptionFP("Valor inválido");
        }

        /// <summary>
        /// Reverses a bank-to-bank transfer from either of its two movements. The counterpart is
        /// the other end of the first link. When exactly two links exist, the parent of the last
        /// one is taken as the movement retagged by transferirValorTransaction.
        /// </summary>
        public static void removeTransferenciaTransaction(ContaBancariaMov registro)
        {
            var financeiroCaixaLinks = Financeiro_Caixa_LinkBLL.listLinkPaiFilho(registro.Ide);

            var firstLink = financeiroCaixaLinks.FirstOrDefault();
            // With no links a blank movement stands in, and its empty Ide keeps it out of the
            // delete list below.
            var contaDestino = firstLink == null ? new ContaBancariaMov() :
                get(firstLink.Ide_Pai.Equals(registro.Ide) ? firstLink.Ide_Filho : firstLink.Ide_Pai);
            // These reads run before the transaction opens; only the writes below are inside it.
            var movimentacaoBancariaUtilizada = financeiroCaixaLinks.Count.Equals(2) ? get(financeiroCaixaLinks.Last().Ide_Pai) : null;

            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                var listIdelinksDelete = new List<Guid>() { registro.Ide };

                if (contaDestino.Ide.isNotEmpty())
                    listIdelinksDelete.Add(contaDestino.Ide);

                // Both sides of the transfer go through delListIde, so BridgeOn decides between
                // removal and marking them Excluido.
                delListIde(listIdelinksDelete);

                // The movement that was retagged SumarizadorCaixa is set back to Despesas and
                // saved with SaveWeb cleared, so it returns to the plain movement list.
                if (movimentacaoBancariaUtilizada != null)
                {
                    movimentacaoBancariaUtilizada.Tipo = ContaBancariaMovEnumerators.TipoEnumerator.Despesas.toInt();
                    movimentacaoBancariaUtilizada.DataAlteracao = DateTime.Now;
                    movimentacaoBancariaUtilizada.SaveWeb = false;
                    save(movimentacaoBancariaUtilizada);
                }

                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

    }
}
