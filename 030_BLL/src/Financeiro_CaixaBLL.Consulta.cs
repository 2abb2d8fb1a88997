/*
 * Reads cash-register records through Financeiro_CaixaDAL and works out balances and a button
 * style from them. Each query method creates its own DAL object, sets its select, join, where and
 * parameter list from Financeiro_CaixaDR field selectors, and then runs a single call such as get,
 * list or listJoin. Some methods take their final balance from other members of this partial
 * class, such as fill, listByDate and getSaldoFinal. The logged-in session (Entity.Login.get)
 * supplies the current cash movement, the cash balance and the gourmet withdrawal threshold.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Collections;
using Util.Enumerators;
using Entity.Parameters.Reports.Financeiro;
using Util.Extensions;
using Entity.Models.View.ContaBancariaViewModels;
using DAL.DataRecords;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {
        #region getUltimoSaldoDinheiroCaixaUsuario(): Busca último saldo de caixa em dinheiro para o caixa do usuário logado;
        /// <summary>
        /// Sums the Dinheiro column over every cash record linked to the session's open movement
        /// (Entity.Login.get.CaixaMov.Ide). ISNULL wraps the SUM, so a movement with no records
        /// gives 0 and not NULL.
        /// </summary>
        public static decimal getUltimoSaldoDinheiroCaixaUsuario()
        {
            try
            {
                DAL.Financeiro_CaixaDAL db = new DAL.Financeiro_CaixaDAL();
                // The field is a complete SQL expression and not a plain column, which is why the
                // result is read with execScalarJoin.
                db.field = "ISNULL(SUM(" + SqlField.tableAndField<Financeiro_CaixaDR>(() => db.tbl.Dinheiro) + "), 0)";
                // An INNER join to the movement table means only cash rows that have a movement
                // row are summed. If SqlJoin.join returns null, the join text becomes empty.
                db.join = SqlJoin.join<Financeiro_CaixaDR>(join: SqlJoin.TIPO_JOIN.INNER,
                                                           tableJoin: db.tbl.Financeiro_Caixa_MovDR.TABLE_ALIAS,
                                                           fieldJoinPrincipal: () => db.tbl.Caixa_MovIde,
                                                           fieldJoin: () => db.tbl.Financeiro_Caixa_MovDR.Ide,
                                                           tableJoinPrincipal: db.tbl.TABLE_ALIAS) ?? "";
                // The filter and its parameter are built from the same movement Ide selector, so
                // the condition compares that column with the session's movement.
                db.where = "(" + SqlFilter.equal<Financeiro_CaixaDR>(() => db.tbl.Financeiro_Caixa_MovDR.Ide) + ")";
                db.param = new List<SqlParameter>() { SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Financeiro_Caixa_MovDR.Ide, value: Entity.Login.get.CaixaMov.Ide) };
                return db.execScalarJoin();
            }
            catch (Exception)
            {
                // The catch rethrows with the original stack, so callers get the database
                // exception unchanged.
                throw;
            }
        }
        #endregion

        #region getStyleButtonGourmetForSangria(): Método que retorna o estilo que será aplicado ao botão gourmet;
        /// <Description>
        ///     Método que retorna o estilo que será aplicado ao botão gourmet.
        /// </Description>
        /// <DateAlter>02/03/2022</DateAlter>
        public static string getStyleButtonGourmetForSangria()
        {
            // All three conditions must hold to switch to the attention style. A zero threshold
            // always keeps the normal style. For example, with a threshold of 500, a cash balance
            // of 500 or 520 returns the attention style and 480 returns ButtonGourmetRodape.
            if (Entity.Login.get.Gourmet != null && Entity.Login.get.Gourmet.ValorSangriaCaixa != 0 && Entity.Login.get.SaldoDinheiroCaixa >= Entity.Login.get.Gourmet.ValorSangriaCaixa)
                return "ButtonAttentionValorSangriaStyle";
            return "ButtonGourmetRodape";
        }
        #endregion

        #region custom for connection;
        /// <summary>
        /// Loads one cash record by its Ide and then replaces its Saldo_Final with the value
        /// listByDate computes for the same branch, register and day.
        /// </summary>
        public static Entity.Financeiro_Caixa get(Guid ide)
        {
            DAL.Financeiro_CaixaDAL db = new DAL.Financeiro_CaixaDAL();
            // If SqlFilter.equal returns null, the where clause falls back to an empty string.
            db.where = SqlFilter.equal<Financeiro_CaixaDR>(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>() { SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Ide, value: ide) };
            Entity.Financeiro_Caixa financeiro_Caixa = fill(db.get());
            // The range starts and ends on the record's own date (time removed), so listByDate
            // sees only the entries of that day.
            List<Entity.Financeiro_Caixa> lFinanceiroCaixa = listByDate(financeiro_Caixa.Filial.Codigo, financeiro_Caixa.Caixa.Codigo, financeiro_Caixa.Data.Date, financeiro_Caixa.Data.Date);

            foreach (Entity.Financeiro_Caixa itemFinanceiroCaixa in lFinanceiroCaixa)
            {
                // Entries are matched by Ide, and the loop stops at the first match. If the day's
                // list does not contain the record, Saldo_Final keeps the value set by fill.
                if (financeiro_Caixa.Ide.Equals(itemFinanceiroCaixa.Ide))
                {
                    financeiro_Caixa.Saldo_Final = itemFinanceiroCaixa.Saldo_Final;
                    break;
                }
            }

            return financeiro_Caixa;
        }
        #endregion

        #region custom for connection + for list;
        /// <summary>
        /// Lists the cash records whose Ide is in loIdes, together with the Ide_Pai of their link
        /// row, for bank-account movement views.
        /// </summary>
        public static List<FinanceiroCaixaForContaBancariaMovViewModel> listByIdeForContaBancariaMov(List<Guid> loIdes)
        {
            DAL.Financeiro_CaixaDAL db = new DAL.Financeiro_CaixaDAL();
            // The link record is assigned before the selectors below read
            // db.tbl.FinanceiroCaixaLinkDR.
            db.tbl.FinanceiroCaixaLinkDR = new Financeiro_Caixa_LinkDR();
            // Ide_Pai is selected along with the cash totals for each payment type.
            db.select = @$"{SqlField.get<Financeiro_CaixaDR>(() => db.tbl.FinanceiroCaixaLinkDR.Ide_Pai)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Ide)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Filial__Codigo)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Caixa__Codigo)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.CaixaDR.Nome)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Descricao)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Dinheiro)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Cheque)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Cartao_Credito)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Cartao_Debito)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Parcelamento_Boleto)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Parcelamento_Carne)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Parcelamento_Carteira)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Pix)},
                           {SqlField.get<Financeiro_CaixaDR>(() => db.tbl.Outros)}";
            // The default joins come first, and then the link table is joined where its Ide_Filho
            // equals the cash record's Ide. As a result, a cash record with several link rows can
            // appear once for each link.
            db.join = @$"{db.tbl.joinDefault()}
                         {SqlJoin.join<Financeiro_CaixaDR>(tableJoin: db.tbl.FinanceiroCaixaLinkDR.TABLE_ALIAS,
                                                           fieldJoinPrincipal: () => db.tbl.Ide,
                                                           fieldJoin: () => db.tbl.FinanceiroCaixaLinkDR.Ide_Filho)}";

            db.where = @$"({SqlFilter.inForGuid<Financeiro_CaixaDR>(() => db.tbl.Ide, loIdes)}) AND
                           {SqlFilter.notEqual<Financeiro_CaixaDR>(() => db.tbl.FinanceiroCaixaLinkDR.Status)}";
            db.param.Add(SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.FinanceiroCaixaLinkDR.Status,
                                                                   value: Registro.Status.TODOS.toInt()));

            // listJoin receives the table's index builder and fill method for this view model.
            return db.listJoin(db.tbl.buildIndexForContaBancariaMov,
                               db.tbl.fillForContaBancariaMov);
        }
        #endregion

        #region listMovimentacao(): Lista os movimentos de caixa;
        /// <summary>
        /// Convenience overload that always filters by closing date (TipoData.Fechamento). Its end
        /// date is therefore extended to the end of the day by the other overload.
        /// </summary>
        public static List<Entity.Financeiro_Caixa> listMovimentacao(Entity.Filial filial, Entity.Caixa caixa, DateTime dataIN, DateTime dataFN)
        {
            RelCaixaFechamentoParameter parameter = new RelCaixaFechamentoParameter(filial: filial,
                                                                                    dateRange: new DateRangeVr(dataIN, dataFN),
                                                                                    TipoData.Fechamento,
                                                                                    caixa: caixa);
            return listMovimentacao(parameter);
        }
        public static List<Entity.Financeiro_Caixa> listMovimentacao(RelCaixaFechamentoParameter parameter)
        {
            DAL.Financeiro_CaixaDAL db = new DAL.Financeiro_CaixaDAL();

            // For closing-date reports, EndDate is pushed to endOfDay() and written back into the
            // parameter object. An end date at midnight would otherwise leave out the closings
            // made later that day.
            if (parameter.TipoData.Equals(TipoData.Fechamento))
                parameter.ReportBase.DateRange.EndDate = parameter.ReportBase.DateRange.EndDate.endOfDay();

            db.select = $@"{db.tbl.allFields()}, 
                           {db.tbl.Financeiro_Caixa_MovDR.allFields()}, 
                           {db.tbl.FilialDR.allFields()}, 
                           {db.tbl.CaixaDR.allFields()}, 
                           {db.tbl.Usuario_CaixaDR.allFields()}";

            // Branch, movement and register are LEFT joins, but the user-cash join is INNER, so
            // rows without a matching user-cash record are dropped. A row whose movement join
            // finds nothing has a null Fechamento and fails the between filter.
            db.join = SqlJoin.join<Financeiro_CaixaDR>(join: SqlJoin.TIPO_JOIN.LEFT,
                                                       tableJoin: db.tbl.FilialDR.TABLE_ALIAS,
                                                       fieldJoinPrincipal: () => db.tbl.Filial__Codigo,
                                                       fieldJoin: () => db.tbl.FilialDR.Codigo,
                                                       tableJoinPrincipal: db.tbl.TABLE_ALIAS) + @$"
                         {SqlJoin.join<Financeiro_CaixaDR>(join: SqlJoin.TIPO_JOIN.LEFT,
                                                           tableJoin: db.tbl.Financeiro_Caixa_MovDR.TABLE_ALIAS,
                                                           fieldJoinPrincipal: () => db.tbl.Caixa_MovIde,
                                                           fieldJoin: () => db.tbl.Financeiro_Caixa_MovDR.Ide)} 
                         {SqlJoin.join<Financeiro_CaixaDR>(join: SqlJoin.TIPO_JOIN.LEFT,
                                                           tableJoin: db.tbl.CaixaDR.TABLE_ALIAS,
                                                           fieldJoinPrincipal: () => db.tbl.Caixa__Ide,
                                                           fieldJoin: () => db.tbl.CaixaDR.Ide)} 
                         {SqlJoin.join<Financeiro_CaixaDR>(join: SqlJoin.TIPO_JOIN.INNER,
                                                           tableJoin: db.tbl.Usuario_CaixaDR.TABLE_ALIAS,
                                                           fieldJoinPrincipal: () => db.tbl.Usuario_Caixa__Ide,
                                                           fieldJoin: () => db.tbl.Usuario_CaixaDR.Ide)}";
            // The conditions are branch equal, movement type not equal, closing date between two
            // bounds, and register status not equal. Their values come in the same order in the
            // parameter list below.
            db.where = $@" {SqlFilter.equal<Financeiro_CaixaDR>(() => db.tbl.Filial__Codigo)}
                       AND {SqlFilter.notEqual<Financeiro_CaixaDR>(() => db.tbl.Tipo_Movimentacao)}
                       AND {SqlFilter.between<Financeiro_CaixaDR>(() => db.tbl.Financeiro_Caixa_MovDR.Fechamento)}
                       AND {SqlFilter.notEqual<Financeiro_CaixaDR>(() => db.tbl.CaixaDR.Status)}";

            // The movement type is compared with the description text of
            // TIPO_MOVIMENTACAO.FECHADO, not with its numeric value. The two Fechamento parameters
            // carry the IN and FN suffixes for the start and end of the range.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Filial__Codigo, value: parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Tipo_Movimentacao, value: Entity.Financeiro_Caixa.TIPO_MOVIMENTACAO.FECHADO.toStringDescription()),
                SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Financeiro_Caixa_MovDR.Fechamento,  "IN", parameter.ReportBase.DateRange.StartDate),
                SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Financeiro_Caixa_MovDR.Fechamento,  "FN", parameter.ReportBase.DateRange.EndDate),
                SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.CaixaDR.Status,                                 value: Registro.Status.TODOS.toInt()),
            };

            // A register code of zero means every register of the branch. Any other code adds an
            // equality filter and its parameter.
            if (parameter.Caixa.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal<Financeiro_CaixaDR>(() => db.tbl.Caixa__Codigo);
                db.param.Add(SqlDbParameter.create<Financeiro_CaixaDR>(() => db.tbl.Caixa__Codigo, value: parameter.Caixa.Codigo));
            }

            return db.listMovimentacao();
        }
        #endregion

        #region listFinanceiroCaixaByIdes(): Busca todos os registros de caixa atráves da lista de uiid;
        /// <summary>
        /// An empty list returns a new empty list without building a query.
        /// </summary>
        public static List<Entity.Financeiro_Caixa> listFinanceiroCaixaByIdes(List<Guid> idesFinanceiroCaixa)
        {
            if (idesFinanceiroCaixa.isEmpty())
                return new List<Entity.Financeiro_Caixa>();

            DAL.Financeiro_CaixaDAL db = new DAL.Financeiro_CaixaDAL();
            // The ids become an IN filter on Ide. A null filter becomes an empty where clause.
            db.where = SqlFilter.inForGuid<Financeiro_CaixaDR>(() => db.tbl.Ide, idesFinanceiroCaixa) ?? "";
            return db.list();
        }
        #endregion

        #region getUltimo_Saldo(): Busca o último registro de Saldo do antes e do fechamento de um dia de movimentação;
        /// <summary>
        /// Gets the balance record from getSaldoFinal for the given branch, register and date,
        /// passing an empty string as the last argument. It then sets Saldo_Final to that record's
        /// getTotalLinha.
        /// </summary>
        public static Entity.Financeiro_Caixa getUltimo_Saldo(int filial, int caixa, DateTime data)
        {
            Entity.Financeiro_Caixa _financeiro_Caixa = getSaldoFinal(filial, caixa, data, "");
            _financeiro_Caixa.Saldo_Final = _financeiro_Caixa.getTotalLinha;
            return _financeiro_Caixa;
        }
        #endregion

        #region getUltimoSaldoCaixaContinuo(): Busca o último registro de Saldo do antes e do fechamento de um dia de movimentação para um Caixa que não fecha;
        /// <summary>
        /// Same steps as getUltimo_Saldo, but the record comes from getSaldoFinalCaixaContinuo, for
        /// registers that are never closed.
        /// </summary>
        public static Entity.Financeiro_Caixa getUltimoSaldoCaixaContinuo(int filial, int caixa, DateTime data)
        {
            Entity.Financeiro_Caixa _financeiro_Caixa = getSaldoFinalCaixaContinuo(filial, caixa, data, "");
            _financeiro_Caixa.Saldo_Final = _financeiro_Caixa.getTotalLinha;
            return _financeiro_Caixa;
        }
        #endregion
    }
}
