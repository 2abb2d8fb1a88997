/*
 * Business rules for operation records (Operacao): field validation, saving, soft deletion, and
 * the database lookups other screens and modules use. Every query builds a fresh OperacaoDAL,
 * composes a SQL where string from SqlFilter fragments, and fills db.param with parameters whose
 * names match those fragments. Most lookups exclude records whose Status is Apagado. Deleting does
 * not remove a row: del logs the action, sets Status to Apagado and passes the record back through
 * save, all inside one DbHelper transaction. Validation runs inside save, so every write,
 * including a delete or a clone, goes through isValid first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.Xpf.Editors;
using Entity;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using OperacaoTipoEntradaSaidaEnumerator = Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;
using Registro = Util.Enumerators.Registro;

namespace BLL
{
    /// <summary>
    /// Holds no state; every member is static and opens its own OperacaoDAL, so calls do not depend
    /// on each other's order except where one method calls another.
    /// </summary>
    public class OperacaoBLL
    {
        /// <summary>
        /// Checks run in a fixed order and the first failing rule throws, so callers see one
        /// message at a time; the duplicate-code check queries the database, while the others only
        /// read the object and the login.
        /// </summary>
        public static void isValid(Operacao obj)
        {
            if (obj.Codigo.isZero())
                throw new Exception("Código é obrigatório.");
            // Zero is caught just above with its own message, so this range check reports values
            // like -5 or 10000 that are set but out of bounds.
            if (obj.Codigo < 1 || obj.Codigo > 9999)
                throw new Exception("Código deve ser entre 1 e 9999.");
            if (obj.Ide.isEmpty())
                throw new Exception("Ide é obrigatório.");
            // Skipped for records being marked Apagado, so del can soft-delete a record even when
            // another live record now shares its code.
            if (obj.Status.isNotApagado() && isValidExisteOperacaoComMesmoCodigo(obj))
                throw new ExceptionFP("Código duplicado.");
            if (obj.Entrada_Saida.isEmpty())
                throw new Exception("Tipo de operação deve ser Entrada ou Saída.");
            if (obj.Nome.isEmpty())
                throw new Exception("Nome é obrigatório");
            if (obj.Tipo.isEmpty())
                throw new Exception("Tipo é obrigatório.");
            // Outside bridge sync, enabling Solicita_Liberar_Movimento needs at least one
            // BridgeVendedorExterno licence counted for the logged-in branch; a count of zero
            // rejects the record.
            if (Login.get.isNotSyncBridge() && obj.Solicita_Liberar_Movimento && KeysBLL.countRedes(Keys.TIPO.BridgeVendedorExterno, Login.get.Filial.Codigo).isZero())
                throw new Exception("Não existem licenças de Bridge - Vendedor Externo cadastrada na filial. Desmarque a opção de liberar movimento no Bridge.");
            if (obj.Estoque && obj.isBaixaEstoqueVazio())
                throw new Exception("Selecione um tipo de baixa de estoque válido.");
            // An exit that moves stock without Financeiro cannot use the AoReceber write-off type.
            if (obj.isSaida() && obj.Estoque && !obj.Financeiro && obj.Tipo_Baixa_Estoque.Equals(Operacao.TIPO_BAIXA_ESTOQUE.AoReceber.toInt()))
                throw new Exception("Operação sem financeiro e com baixa de estoque ao receber.");
            if (obj.Tipo.Equals(Operacao.TIPO.RETORNO_RESERVA.toStringDescription()) && obj.Financeiro)
                throw new Exception("A operação de retorno de reserva não pode ter movimento financeiro.");
            if (obj.Tipo_Baixa_Estoque.Equals(Operacao.TIPO_BAIXA_ESTOQUE.ConfirmarManual.toInt()) && obj.Financeiro)
                throw new Exception("Operação não pode ter financeiro com a baixa de estoque marcada como confirmar manual");
            if ((obj.isNfeAjusteEntrada() || obj.isNfeAjusteSaida()) && obj.Financeiro)
                throw new ExceptionFP("Operação não permite movimentação financeira");

            // Runs last, after every field rule has passed.
            validModuloEmissaoNF(obj);
        }

        public static void validModuloEmissaoNF(Operacao o)
        {
            // Under the EmissorNotaFiscal serial type, any operation with Estoque set is rejected,
            // whatever its other fields.
            if (o.Estoque && Login.get.TipoSerial.Equals(Keys.TIPO_SERIAL.EmissorNotaFiscal))
                throw new Exception("Este módulo não oferece suporte à operações que movimentam estoque.");
        }

        public static void save(Operacao obj)
        {
            // The Ide is filled before validation, so the Ide-required rule passes for new records
            // and the duplicate check can exclude the record itself by this Ide.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            // Data_Alteracao and SaveWeb are only overwritten outside bridge sync; writes made
            // during sync keep the values they arrive with.
            if (Login.get.isNotSyncBridge())
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            var db = new OperacaoDAL();
            db.save(obj);
        }

        /// <summary>
        /// Looks the operation up by code, skipping deleted rows, to get the Ide that the movement
        /// check needs. Either kind of dependency (movements or a tax class) blocks the delete with
        /// an ExceptionFP.
        /// </summary>
        public static void isValidDelete(int codigo)
        {
            if (MovimentoBLL.valExisteMovByOperacao(get(codigo).Ide))
                throw new ExceptionFP("Existem movimentos utilizando esta operação. Não foi possível excluir.");
            if (ClasseImpostoOperacaoBLL.existsOperacao(codigo))
                throw new ExceptionFP("Existe classe de imposto atribuída a essa operação.");
        }

        /// <summary>
        /// The steps run in this order: load by Ide, check dependencies, open the transaction,
        /// write the log entry, mark the record Apagado and save it. Any exception rolls back and
        /// is rethrown unchanged, so the log entry and the status change commit together or not at
        /// all.
        /// </summary>
        public static void del(Guid ideOperacao)
        {
            try
            {
                var operacao = get(ideOperacao);
                isValidDelete(operacao.Codigo);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Operacao.logApagou(ideOperacao.ToString()), Tela.Operacao, false);

                // A soft delete: the row stays, and the Status filters in the lookups below hide
                // it.
                operacao.Status = Registro.Status.Apagado.toInt();
                // save re-runs isValid; the Apagado status set above is what makes it skip the
                // duplicate-code check.
                save(operacao);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Looks up by Ide and ignores deleted records.
        /// </summary>
        public static Operacao get(Guid ideOperacao)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideOperacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// A code of zero or below returns an empty Operacao without touching the database.
        /// Direction is matched by its description text; tipo is an optional extra filter.
        /// </summary>
        public static Operacao get(int codigo, OperacaoTipoEntradaSaidaEnumerator entrada_saida, string tipo = "")
        {
            if (!codigo.isGreaterThanZero())
                return new Operacao();

            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Entrada_Saida) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entrada_Saida), SqlDbType.VarChar, entrada_saida.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            // An empty tipo adds no condition; otherwise both the where fragment and its parameter
            // are appended, keeping the two in step.
            if (tipo.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }

            return db.get();
        }

        /// <summary>
        /// Looks up by code alone, without a direction filter, and treats a returned Codigo of zero
        /// as not found.
        /// </summary>
        public static Operacao getAndValidOperacao(int codigo)
        {
            var operacao = get(codigo);
            if (operacao.Codigo.isZero())
                throw new ExceptionFP("Não foi possível identificar a operação selecionada.");
            return operacao;
        }

        /// <summary>
        /// Builds a filtered, ordered, paged list. Direction values go through inForString; every
        /// other filter is appended only when its argument asks for it. Deleted records are always
        /// excluded, and inactive ones are excluded unless listaInativos is true.
        /// </summary>
        public static List<Operacao> list(string criteria, List<string> entrada_saida, string tipo = "", string orderBy = "", int skip = 0, int take = 0, bool listaInativos = false, List<string> listFiltroTipoOperacao = null, bool permiteAberturaOS = false)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.inForString(() => db.tbl.Entrada_Saida, entrada_saida) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            if (criteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-word search; without it, criteria is a
                // prefix match.
                if (criteria.Substring(0, 1).Equals("*"))
                {
                    // Example: "*ab*cd" is upper-cased to "*AB*CD", the asterisk is dropped and
                    // the rest is split into ["AB", "CD"]; likeAll is applied to both Nome and
                    // Codigo, and a match on either is enough.
                    var palavras = criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, palavras, true, null, "", null, true, false) + ")" +
                                " OR (" + SqlFilter.likeAll(() => db.tbl.Codigo, palavras, false, null, "", null, true, false) + "))";
                }
                else
                {
                    // Example: criteria "12" becomes the parameter "12%" for both columns, so
                    // names starting with "12" and codes starting with "12" both match; Codigo is
                    // bound as VarChar for this.
                    db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome) + ")" +
                                " OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, criteria + "%"));
                }
            }

            if (tipo.isNotEmpty())
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.Tipo) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }

            // A null or empty list adds no condition.
            if (listFiltroTipoOperacao != null && listFiltroTipoOperacao.Any())
            {
                db.where += " AND (" + SqlFilter.inForString(() => db.tbl.Tipo, listFiltroTipoOperacao) + ")";
            }

            // By default only records with Inativo false are listed.
            if (!listaInativos)
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }

            if (permiteAberturaOS)
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.Permite_Abertura_OS) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Permite_Abertura_OS), SqlDbType.Bit, true));
            }

            // A caller-supplied orderBy replaces the default of ascending Nome.
            db.orderby = !orderBy.isEmpty() ? orderBy : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// An empty id list returns an empty list without a query; deleted records are left out of
        /// the result.
        /// </summary>
        public static List<Operacao> listOperacaoByIdes(List<Guid> ideListOperacao)
        {
            if (ideListOperacao.isEmpty())
                return new List<Operacao>();

            var db = new OperacaoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListOperacao) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Lists every active, non-deleted exit operation with no text filter and default paging;
        /// each item shows code and name, and its Tag holds the code as text.
        /// </summary>
        public static ComboBoxEditItem[] listAllOperacaoSaidaForComboBoxItem()
        {
            var operacoes = list(string.Empty, new List<string> { OperacaoTipoEntradaSaidaEnumerator.Saida.toString() });
            return operacoes.Select(i => new ComboBoxEditItem
            {
                Content = i.getCodigoAndNomeString,
                Tag = i.Codigo.ToString()
            }).ToArray();
        }

        /// <summary>
        /// Unlike get, this query has no Status filter, so deleted records can match as well.
        /// </summary>
        public static Operacao getByTipo(int codigo, OperacaoTipoEntradaSaidaEnumerator entrada_saida, Operacao.TIPO tipo)
        {
            var db = new OperacaoDAL();
            db.where = " " + SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Entrada_Saida) + " AND " +
                       SqlFilter.equal(() => db.tbl.Tipo);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entrada_Saida), SqlDbType.VarChar, entrada_saida.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo.toStringDescription())
            };
            return db.get();
        }

        /// <summary>
        /// Matches code plus any of the given type strings, with no direction or Status filter.
        /// </summary>
        public static Operacao getByListTipo(int codigo, List<string> listOperacao)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.inForString(() => db.tbl.Tipo, listOperacao);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo)
            };
            return db.get();
        }

        /// <summary>
        /// Lists all non-deleted operations whose Tipo is Compra or Venda, in either direction.
        /// </summary>
        public static List<Operacao> getAllCompraVenda()
        {
            var db = new OperacaoDAL();
            var tipos = new List<string>
            {
                Operacao.TIPO.Compra.toStringDescription(),
                Operacao.TIPO.Venda.toStringDescription()
            };
            db.where = " " + SqlFilter.inForString(() => db.tbl.Tipo, tipos) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list();
        }

        /// <summary>
        /// Appends to the DAL's existing param list instead of replacing it; the result is true
        /// when any operation row references the ticket layout, deleted rows included.
        /// </summary>
        public static bool hasRelacionadoByLayoutTicketIde(Guid ide)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Layout_Ticket__Ide) ?? "";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Layout_Ticket__Ide), SqlDbType.UniqueIdentifier, ide));
            return db.exists();
        }

        /// <summary>
        /// Same check as above for the carne layout column.
        /// </summary>
        public static bool hasRelacionadoByLayoutCarneIde(Guid ide)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.LayoutCarne__Ide) ?? "";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.LayoutCarne__Ide), SqlDbType.UniqueIdentifier, ide));
            return db.exists();
        }

        public static bool valLayoutRelacionado(Guid ideLayout) => hasRelacionadoByLayoutTicketIde(ideLayout);

        public static bool valLayoutCarneRelacionado(Guid ideLayout) => hasRelacionadoByLayoutCarneIde(ideLayout);

        /// <summary>
        /// Saida and Entrada each get a fixed list of 15 kinds; any other direction value gets the
        /// full distinct set.
        /// </summary>
        public static List<Operacao.TIPO> listTipos(OperacaoTipoEntradaSaidaEnumerator entradaSaida)
        {
            // The operation kinds of each direction, named as the enum declares them (each stored
            // code once; the enum's other names are aliases of these).
            if (entradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida))
            {
                return new List<Operacao.TIPO>
                {
                    Operacao.TIPO.VENDA,
                    Operacao.TIPO.DEVOLUCAO_FORNECEDOR,
                    Operacao.TIPO.TRANSFERENCIA_SAIDA,
                    Operacao.TIPO.EMPRESTIMO_SAIDA,
                    Operacao.TIPO.ACERTO_EMPRESTIMO_SAIDA,
                    Operacao.TIPO.GRATIS_SAIDA,
                    Operacao.TIPO.RESERVA,
                    Operacao.TIPO.BAIXA_RESERVA,
                    Operacao.TIPO.AjusteEstoqueSaida,
                    Operacao.TIPO.ComplementarSaida,
                    Operacao.TIPO.NFeAjusteSaida,
                    Operacao.TIPO.OUTRAS_SAIDAS,
                    Operacao.TIPO.ORCAMENTO,
                    Operacao.TIPO.ENCOMENDA,
                    Operacao.TIPO.MDF
                };
            }

            if (entradaSaida.Equals(OperacaoTipoEntradaSaidaEnumerator.Entrada))
            {
                return new List<Operacao.TIPO>
                {
                    Operacao.TIPO.COMPRA,
                    Operacao.TIPO.DEVOLUCAO_CLIENTE,
                    Operacao.TIPO.TRANSFERENCIA_ENTRADA,
                    Operacao.TIPO.EMPRESTIMO_ENTRADA,
                    Operacao.TIPO.ACERTO_EMPRESTIMO_ENTRADA,
                    Operacao.TIPO.GRATIS_ENTRADA,
                    Operacao.TIPO.Industria,
                    Operacao.TIPO.OUTRAS_ENTRADAS,
                    Operacao.TIPO.AjusteEstoqueEntrada,
                    Operacao.TIPO.ComplementarEntrada,
                    Operacao.TIPO.RETORNO_RESERVA,
                    Operacao.TIPO.NFeAjusteEntrada,
                    Operacao.TIPO.NFeRecebimento,
                    Operacao.TIPO.PEDIDO_DE_COMPRA,
                    Operacao.TIPO.Cotacao
                };
            }

            // Every kind once (aliases share their value, so distinct values drop them).
            return Enum.GetValues(typeof(Operacao.TIPO)).Cast<Operacao.TIPO>().Distinct().ToList();
        }

        /// <summary>
        /// Items are sorted by display text, not by their order in listTipos.
        /// </summary>
        public static ItemCombobox[] listTipoOperacaoByEntradaSaida(OperacaoTipoEntradaSaidaEnumerator entradaSaida) =>
            listTipos(entradaSaida)
                .Select(i => addTipoOperacaoToCombobox(i))
                .OrderBy(i => i.Text)
                .ToArray();

        /// <summary>
        /// A throwaway Operacao is built only to reuse getTipo__Nome for the label; Value holds the
        /// description string in the form stored in the Tipo column.
        /// </summary>
        private static ItemCombobox addTipoOperacaoToCombobox(Operacao.TIPO tipo) => new ItemCombobox
        {
            Text = new Operacao { Tipo = tipo.toStringDescription() }.getTipo__Nome,
            Value = tipo.toStringDescription()
        };

        /// <summary>
        /// A desefetivado movement may still be sent only if its NF-e data is cancelled. After
        /// that, each model needs its own flag on the movement's operation: CupomFiscal for NFC-e,
        /// Nota for NF-e, PermiteEmitirCfe for CF-e. Models outside these three pass with no flag
        /// check.
        /// </summary>
        public static void validEnviar(Movimento_NFe.MODELO modeloNota, Movimento movimento)
        {
            if (movimento.Desefetivado && !movimento.Dados_NFe.isCancelada())
                throw new ExceptionFP("Sequência desefetivada não é possível enviar Nota Fiscal");
            if (modeloNota.Equals(Movimento_NFe.MODELO.NFCe) && !movimento.Operacao.CupomFiscal)
                throw new ExceptionFP("Operação não permite a emissão de NFC-e");
            if (modeloNota.Equals(Movimento_NFe.MODELO.NFe) && !movimento.Operacao.Nota)
                throw new ExceptionFP("Operação não permite a emissão de NF-e");
            if (modeloNota.Equals(Movimento_NFe.MODELO.CFe) && !movimento.Operacao.PermiteEmitirCfe)
                throw new ExceptionFP("Operação não permite a emissão de CF-e");
        }

        /// <summary>
        /// Has no Status filter, so a deleted record with this code and direction still counts as
        /// existing.
        /// </summary>
        public static bool existsOperacao(int codigoOperacao, string entradaSaida)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.equal(() => db.tbl.Entrada_Saida);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigoOperacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Entrada_Saida), SqlDbType.VarChar, entradaSaida)
            };
            return db.exists();
        }

        /// <summary>
        /// Returns one more than what getLast yields for Codigo among positive, non-deleted
        /// records; for example, 7 gives 8. The 9999 limit is not checked here, but isValid
        /// enforces it when the record is saved.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new OperacaoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.where = SqlFilter.greater(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Leaving out the record's own Ide lets an edit keep its code, and leaving out deleted
        /// rows lets the code of a deleted operation be used again.
        /// </summary>
        internal static bool isValidExisteOperacaoComMesmoCodigo(Operacao operacao)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + " AND " +
                       SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, operacao.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, operacao.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Matches the code in either direction and ignores deleted records.
        /// </summary>
        public static Operacao get(int codigo)
        {
            var db = new OperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Checks the clone permission before anything else. It then changes the object passed in
        /// (new Ide and new code) and saves it, so the caller's instance becomes the clone.
        /// </summary>
        public static Operacao cloneOperacao(Operacao operacao, int novoCodigo)
        {
            PermissionValidatorBLL.valPermissao(Tela.PermiteClonarOperacao, TipoPermissionEnumerator.Acessar, null);

            // With a fresh Ide the source row is no longer excluded from the duplicate check, so
            // novoCodigo must differ from the source's code or save will throw.
            operacao.Ide = Guid.NewGuid();
            operacao.Codigo = novoCodigo;
            save(operacao);

            return operacao;
        }
    }
}
