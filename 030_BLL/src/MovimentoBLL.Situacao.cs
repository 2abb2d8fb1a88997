/*
 * Answers status questions about a movement (reversed, deleted, reservation, merged, cancelled,
 * pending contingency) and runs the validations that build on them. The SQL-based checks each
 * create a fresh MovimentoDAL, set its field or select, join, where and param members, then finish
 * with a scalar, exists or list call. Filter text and parameters are both named through SqlFilter
 * on the same member expressions, so the placeholders and the parameters match. The validations
 * chain: validTrocaClienteFromPdv calls validMovimentoEfetivadoOuMesclado, which calls
 * isEfetivado, isMesclado and isCancelado. A failed check is reported by throwing ExceptionFP.
 * Nothing is kept between calls apart from the logged-in context read through Login.get.
 */
using DAL;
using DAL.Repositorys;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System;
using System.Collections.Generic;
using System.Windows;
using DevExpress.Xpf.Editors;
using Util.Extensions;
using Entity;
using Util.Exceptions;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using ApiWs;
using Entity.Enumerators;
using System.Linq.Expressions;
using Util.Collections;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Util;
using DevExpress.XtraPrinting;

namespace BLL
{
    public partial class MovimentoBLL : BLL.Generics.BLL_Reports<Movimento,MovimentoRepository>
    {
        /// <summary>
        /// Verifica se o movimento está desefetivado
        /// </summary>
        /// <param name="ideMovimento"></param>
        /// <returns></returns>
        public static bool isDesefetivadoDb(Guid ideMovimento)
        {
            MovimentoDAL db = new MovimentoDAL();
            // Only the Desefetivado column is selected, so execScalarBool reads that bit from the
            // row whose Ide matches.
            db.field = SqlField.tableAndField(() => db.tbl.Desefetivado);
            db.where = SqlFilter.equal(() => db.tbl.Ide);

            // The parameter name comes from SqlFilter.get on the same expression that
            // SqlFilter.equal used in the where clause, which is how the value reaches that
            // placeholder.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento) };
            return db.execScalarBool();
        }

        /// <summary>
        /// Verifica se o movimento está desefetivado ou apagado
        /// </summary>
        /// <param name="ideMovimento"></param>
        /// <returns></returns>
        public static bool isDesefetivadoOrApagadoDb(Guid ideMovimento)
        {
            MovimentoDAL db = new MovimentoDAL();
            // The CASE produces the text 'True' or 'False' so the result can be read as a bool.
            // Its two comparisons use the Desefetivado (bit true) and Status (APAGADO as int)
            // parameters below. For example, a row with Desefetivado false and Status APAGADO
            // yields 'True'.
            db.field = "CASE WHEN " + SqlFilter.equal(() => db.tbl.Desefetivado) + " OR " + SqlFilter.equal(() => db.tbl.Status) + " THEN 'True' ELSE 'False' END";
            db.where = SqlFilter.equal(() => db.tbl.Ide);

            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, true),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.APAGADO.toInt()) };
            return db.execScalarBool();
        }

        /// <summary>
        /// Verifica se é reservão pelo Ide
        /// </summary>
        /// <param name="ideMovimento"></param>
        /// <returns></returns>
        public static bool isReservaoDb(Guid ideMovimento)
        {
            MovimentoDAL db = new MovimentoDAL();
            // No field is set here because exists only asks whether a row matches. The two
            // conditions are joined with AND, so the result is true only for this Ide when its
            // operation type is also the reservation type.
            db.where = SqlFilter.equal(() => db.tbl.Ide) +
                      " AND\r\n                          " + SqlFilter.equal(() => db.tbl.Tipo_Operacao);

            // Tipo_Operacao is compared as VarChar against the enum's description text, not its
            // numeric value.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo_Operacao), SqlDbType.VarChar, Entity.Operacao.TIPO.RESERVAO.toStringDescription()) };
            return db.exists();
        }

        /// <summary>
        /// Informa se o movimento foi mesclado
        /// </summary>
        /// <param name="ide"></param>
        /// <returns></returns>
        public static bool isMesclado(Guid ide) => MovimentoBLL.getWithMovMesa(ide).Movimento_Mesa.StatusMesa.Equals(Movimento_Mesa.STATUS_MESA.MESCLADO.toInt());

        /// <summary>
        /// Informa se o movimento foi cancelado
        /// </summary>
        /// <param name="ide"></param>
        /// <param name="unitOfWork"></param>
        /// <returns></returns>
        public static bool isCancelado(Guid ide, UnitOfWork unitOfWork = null) => MovimentoBLL.getWithMovMesa(ide).Movimento_Mesa.StatusMesa.Equals(Movimento_Mesa.STATUS_MESA.CANCELADO.toInt());

        /// <summary>
        /// Valida se o movimento esta efetivado ou se foi mesclado para outro movimento/mesa
        /// </summary>
        /// <param name="movimento"></param>
        /// <param name="validTotal"></param>
        public static void validMovimentoEfetivadoOuMesclado(Movimento movimento, bool validTotal = false)
        {
            // The checks run in a fixed order: effective status first, then merged, then
            // cancelled. isMesclado and isCancelado each call getWithMovMesa on their own, so the
            // movement is loaded twice.
            MovimentoBLL.isEfetivado(movimento, validTotal);

            // StatusMesa holds a single value, so a movement matches at most one of the merged and
            // cancelled checks. The merged message wins only because it is checked first.
            if (isMesclado(movimento.Ide)) throw new ExceptionFP("Movimento mesclado para outra mesa/comanda. Não é possível alterar");
            if (isCancelado(movimento.Ide)) throw new ExceptionFP("Movimento cancelado. Não é possível alterar");
        }

        /// <summary>
        /// Valida se o usuario pode trocar o cliente
        /// </summary>
        /// <param name="movimento"></param>
        /// <param name="cliente"></param>
        public static void validTrocaClienteFromPdv(Movimento movimento, Cli_For cliente = null)
        {
            //Se esta bloqueado trocar o cliente no pdv, o movimento estiver efetivado ou foi mesclado para outra comanda
            PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteInformarClientePDV, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir);
            // The permission check above runs before any movement status is read. validTotal keeps
            // its default of false here.
            validMovimentoEfetivadoOuMesclado(movimento);

            //Movimento delivery nao pode ser alterado o status para consumidor
            if (Login.get.PDV.BloqueiaDeliveryParaConsumidor && movimento.Delivery_Status.isNotZero() && cliente is not null && cliente.Codigo.Equals(1))
                throw new ExceptionFP("Não é possível definir cliente 1 - Consumidor para movimento delivery");

            //Tebla obrigatoria do cliente
            if (!Login.get.User.Permissao_Grupo.Superusuario && Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().isNotEmpty() && cliente is not null && cliente.Tabela_Obrigatoria__Ide.isNotEmpty() &&
                !Login.get.User.Permissao_Grupo.TabelasIdeOnlyAtivo().Contains(cliente.Tabela_Obrigatoria__Ide)) 
                throw new ExceptionFP("Usuário logado não possui acesso à tabela selecionada");
        }

        /// <summary>
        /// Carrega o último movimento apenas se a mesa está aberta ou livre
        /// </summary>
        /// <param name="mesa"></param>
        /// <param name="carregaItens"></param>
        /// <returns></returns>
        public static Movimento getLastByMesaOnlyIfOpen(Mesa mesa, bool carregaItens = true, bool isConsiderarData = false)
        {
            // The empty-Ide and inactive guards run before any database lookup.
            if (mesa.Ide.isEmpty()) throw new ExceptionFP("Não foi possível identificar a mesa/comanda selecionada.");
            if (mesa.Inativo) throw new ExceptionFP("Mesa ou comanda está inativa");

            Movimento movimento = new Movimento();

            //Carrega o movimento de acordo com a mesa/comanda selecionada

            Guid ideMovAberto = Movimento_MesaBLL.getMovimentoIdeByMesaIfOpen(mesa.Ide);

            // An empty Guid from the lookup means the table has no open movement. In that case a
            // blank Movimento with an empty Ide is used instead of null, which also skips the date
            // check. Date example: on the 10th, AddDays(-1) gives the 9th, so a movement dated the
            // 8th is refused and one dated the 9th is accepted.
            movimento = ideMovAberto.isEmpty() ? new Movimento() : get(ideMovAberto);
            // With isConsiderarData (the app), an order left open since before yesterday is refused,
            // as getAndValidMovimento refuses another day's movement.
            if (isConsiderarData && movimento.Ide.isNotEmpty() && movimento.Data.Date < DateTime.Now.Date.AddDays(-1))
                throw new ExceptionFP("A mesa/comanda tem um movimento de outro dia em aberto.");
            // The flag is set on both loaded and blank movements before they are handed to
            // loadProdutosToGourmet, whose result is returned.
            movimento.Items_Carregados = carregaItens;

            return loadProdutosToGourmet(movimento);
        }

        /// <summary>
        /// The answer comes from the Movimento_Mesa of the movement found by the repository's join
        /// for this table.
        /// </summary>
        public static bool lastMovIsOpenByMesa(Mesa mesa)
        {
            MovimentoRepository repoMov = new MovimentoRepository();

            // A null wrapper or a null Mov is replaced with an empty object, so a table with no
            // movement still gets an answer, without a null check at the caller.
            MovimentoWrapper wrapper = repoMov.getJoinByMesa(mesa) ?? new MovimentoWrapper();
            Movimento movimento = wrapper.Mov ?? new Movimento();

            return movimento.Movimento_Mesa.getMov_Mesa_Nao_Fechada;
        }

        /// <summary>
        /// Retorna a lista de notas canceladas a partir caixa_movide
        /// </summary>
        /// <param name="idecaixamov"></param>
        /// <returns></returns>
        public static List<Entity.Movimento> listNotasCanceladasByCaixaMovIde(List<Guid> idecaixamov)
        {
            MovimentoDAL db = new MovimentoDAL();
            DAL.DataRecords.Financeiro_CaixaDR Financeiro_CaixaDR = new DAL.DataRecords.Financeiro_CaixaDR();
            // All columns of the movement table are selected. If allFields returns null, the
            // select falls back to an empty string.
            db.select = db.tbl.allFields() ?? "";
                // Both joins are INNER, so only movements that have a cash entry and an NFe record
                // are kept.
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, Financeiro_CaixaDR.TABLE_ALIAS, () => db.tbl.Ide, () => Financeiro_CaixaDR.Movimento__Ide, db.tbl.TABLE_ALIAS) + "\r\n                             " +
                    SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.NFeDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.NFeDR.Movimento__Ide, "");
                // inForGuid builds an IN filter from the given cash movement Ides. It is ANDed
                // with the NFe cancellation flag.
                db.where = "(" + SqlFilter.inForGuid(() => Financeiro_CaixaDR.Caixa_MovIde, idecaixamov) + ") \r\n" +
                "                AND (" + SqlFilter.equal(() => db.tbl.NFeDR.Cancelado) + ")";
                // Cancelado is compared as the VarChar text "True" rather than as a bit.
                db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado), SqlDbType.VarChar, "True") };
                return db.listNotasCanceladas();
        }

        /// <summary>
        /// Verifica se a última contingência emitida não possui o número de saída finalizado
        /// </summary>
        /// <returns></returns>
        public static bool valLastContingenciaPendente()
        {
            MovimentoDAL db = new MovimentoDAL();
            // The date range comes from the current user's shortcut dates. Its StartDate and
            // EndDate become the IN and FN bounds below.
            Util.Collections.DateRangeVr ranges = Entity.Extensions.getCurrentUserShortcutData();
            //JOIN - Pega a última nota movimento da filial
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.NFCeDR.TABLE_ALIAS,
                                      () => db.tbl.Ide, () => db.tbl.NFCeDR.Movimento__Ide, db.tbl.TABLE_ALIAS) ?? "";
            // Besides date, branch, outgoing type and NFCe model, a row must match one of two
            // branches. The first needs status equal to 0, note number above 0, emission type not
            // equal to 9 and not voided. The second needs emission type equal to 9, status outside
            // 100 and 150, and not voided. Tipo_Emissao and Inutilizada are each bound once and
            // reused in both branches, so one value 9 drives both the not-equal and the equal
            // test.
            db.where = "(" + SqlFilter.betweenOnlyDate(() => db.tbl.Data, null, "IN", "FN") + ") AND \r\n" +
                          "                          (" + SqlFilter.equal(() => db.tbl.Filial__Codigo) + ") AND\r\n" +
                          "                          (" + SqlFilter.equal(() => db.tbl.Tipo) + ") AND\r\n" +
                          "                          (" + SqlFilter.equal(() => db.tbl.NFCeDR.Modelo) + ") AND\r\n" +
                          "                          (" + "(" + SqlFilter.equal(() => db.tbl.NFCeDR.Codigo_Status) + " AND " + SqlFilter.greater(() => db.tbl.NFCeDR.Numero_Nota) + " AND " + SqlFilter.notEqual(() => db.tbl.NFCeDR.Tipo_Emissao) + " AND " + SqlFilter.equal(() => db.tbl.NFCeDR.Inutilizada) + ") OR\r\n                                " +
                                "(" + SqlFilter.equal(() => db.tbl.NFCeDR.Tipo_Emissao) + " AND " + SqlFilter.notInForInt(() => db.tbl.NFCeDR.Codigo_Status, new List<int>() { 100, 150 }) + " AND " + SqlFilter.equal(() => db.tbl.NFCeDR.Inutilizada) + "))\r\n                        ";
            // The "IN" and "FN" suffixes give the two bounds of the same Data column distinct
            // parameter names.
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, ranges.StartDate),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, ranges.EndDate),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Modelo), SqlDbType.Int, Movimento_NFe.MODELO.NFCe.toInt()),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Codigo_Status), SqlDbType.Int, 0),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Numero_Nota), SqlDbType.Int, 0),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Tipo_Emissao), SqlDbType.Int, 9),
                            SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Inutilizada), SqlDbType.Bit, false) };
            // existsJoin returns true when at least one note in the range meets either branch. It
            // does not look only at the newest note.
            return db.existsJoin();
        }

        /// <summary> 
        /// Retorna o total de vendas com devoluções
        /// </summary>
        /// <param name="datain"></param>
        /// <param name="datafn"></param>
        /// <returns></returns>
        public static decimal sumTotalVendas(DateTime datain, DateTime datafn)
        {
            // Builds the predicate pieces for the current branch, whole days between the two
            // dates, effective and not reversed movements, and the sale or return operation types.
            // They are combined with And before querying.
            MovimentoRepository repo = new MovimentoRepository();

            Expression<Func<Movimento, bool>> predicate = null;
            Expression<Func<Movimento, bool>> predicate1 = null;
            Expression<Func<Movimento, bool>> predicate2 = null;
            Expression<Func<Movimento, bool>> predicate3 = null;
            Expression<Func<Movimento, bool>> predicate4 = null;

            // TruncateTime drops the time on the database side, so both end days are included
            // whole. For example, datain 1st and datafn 3rd include a sale made at 23:59 on the
            // 3rd.
            predicate1 = i => System.Data.Entity.DbFunctions.TruncateTime(i.Data) >= datain.Date && System.Data.Entity.DbFunctions.TruncateTime(i.Data) <= datafn.Date;
            predicate2 = i => i.Filial__Codigo == Login.get.Filial.Codigo;
            predicate3 = i => i.Efetivado && !i.Desefetivado;
            // Only VND and DEV pass this filter, so in the sum below the negative branch applies
            // only to returns.
            predicate4 = i => i.Tipo_Operacao.Equals("VND") || i.Tipo_Operacao.Equals("DEV");

            predicate = predicate2;
            predicate = predicate.And(predicate1);
            predicate = predicate.And(predicate3);
            predicate = predicate.And(predicate4);

            // Sales add and returns subtract. For example, VND 100, VND 50 and DEV 30 give 120.
            // The nullable cast makes an empty set sum to null, which GetValueOrDefault turns into
            // 0.
            return repo.Get(predicate).Sum(i => (decimal?)(i.Tipo_Operacao.Equals("VND") ? i.Total_Final : i.Total_Final * -1)).GetValueOrDefault();
        }

        /// <summary>
        /// Calls Movimento_ProdutoBLL.atualizaLinhaDb once for each product whose Linha is at or
        /// above ultimaLinha. Items of type ITEM_PAI are skipped, and lines below ultimaLinha are
        /// left untouched in the database.
        /// </summary>
        public static void recalculaLinhasDb(Movimento obj, int ultimaLinha)
        {
            ///Atualiza as linhas no banco
            foreach (Movimento_Produto item in obj.Produtos.Where((i) => i.Linha >= ultimaLinha && !i.Tipo.Equals(Movimento_Produto.TIPO.ITEM_PAI.toStringDescription())))
                Movimento_ProdutoBLL.atualizaLinhaDb(item);
        }
    }
}
