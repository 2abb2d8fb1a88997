using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.GourmetDroidEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using Entity.Parameter;
using Entity.Configs.BuscaVenda;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Movimento;

namespace BLL
{
    /// <summary>
    /// Checks on a movement before it is changed, received, posted or printed; the kitchen
    /// printing and KDS launch of its items; the PDV search; and the mobile app's payment.
    /// </summary>
    public partial class MovimentoBLL
    {
        #region Validações

        /// <summary>
        /// A movement is valid with a branch, an operation and (validarProdutos) at least one
        /// live item; validarCliente asks a customer; validarVendedor a seller; validarTotal a
        /// final amount not below zero; validarData a date not after today.
        /// </summary>
        public static void isValid(Movimento movimento, bool validarProdutos = true, bool validarCliente = false, bool validarVendedor = true, bool validarTotal = true, bool validarData = false)
        {
            if (movimento.Filial__Codigo.isZero()) throw new ExceptionFP("A filial do movimento não foi informada.");
            if (movimento.Operacao.Ide.isEmpty() && !movimento.isContagem() && !movimento.isProducao()) throw new ExceptionFP("A operação do movimento não foi informada.");
            if (validarProdutos && !movimento.ProdutosOnlyEntradaSaida.Any()) throw new ExceptionFP("Nenhum produto informado no movimento.");
            if (validarCliente && movimento.Cli_For.Ide.isEmpty()) throw new ExceptionFP("O cliente do movimento não foi informado.");
            if (validarVendedor && movimento.Vendedor.Ide.isEmpty() && movimento.Produtos.Any()) throw new ExceptionFP("O vendedor do movimento não foi informado.");
            if (validarTotal && movimento.Total_Final.isLessThanZero()) throw new ExceptionFP("O total do movimento não pode ser negativo.");
            if (validarData && movimento.Data.Date > DateTime.Now.Date) throw new ExceptionFP("A data do movimento é posterior à data atual.");
        }

        /// <summary>Refuses a period whose start is after its end.</summary>
        private static void isValidData(DateTime dataIn, DateTime dataFn)
        {
            if (dataIn.Date > dataFn.Date) throw new ExceptionFP("A data inicial é posterior à data final.");
        }

        /// <summary>
        /// The table must still be open for this movement: another open movement on it (not this
        /// one) refuses the launch.
        /// </summary>
        public static void validMesaEmAberto(Mesa mesa, Movimento movimento)
        {
            if (mesa == null || mesa.Ide.isEmpty()) return;
            var ideAberto = Movimento_MesaBLL.getMovimentoIdeByMesaIfOpen(mesa.Ide);
            if (ideAberto.isNotEmpty() && ideAberto.isNotEquals(movimento.Ide))
                throw new ExceptionFP($"A mesa {mesa.Numero} já está aberta em outro movimento. Recarregue a mesa.");
        }

        /// <summary>A table can be closed only with items, not posted and with nothing cancelled pending.</summary>
        public static void validFecharMesa(Movimento movimento)
        {
            validMovimentoEfetivadoOuMesclado(movimento, true);
            if (!movimento.ProdutosOnlyEntradaSaida.Any()) throw new ExceptionFP("A mesa não possui itens lançados.");
        }

        /// <summary>
        /// Refuses editing a movement the database holds as posted (validarEfetivado) or deleted,
        /// or (validarLiberacao) locked for a change pending on the Bridge server.
        /// </summary>
        public static void validMovimentoNotEditableDb(Movimento movimento, bool validarEfetivado = true, bool validarLiberacao = true)
        {
            if (movimento.Ide.isEmpty()) return;
            var atual = getOnlyMovimento(movimento.Ide);
            if (atual.Ide.isEmpty()) return;
            if (atual.Status.Equals(Registro.Status.Apagado.toInt())) throw new ExceptionFP("O movimento foi apagado.");
            if (validarEfetivado && atual.Efetivado && !atual.Desefetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (validarLiberacao && atual.Liberar_Movimento.Equals(LIBERAR_MOVIMENTO.BLOQUEADO.toInt()) && !Login.get.IsSyncBridge)
                throw new ExceptionFP("O movimento está bloqueado aguardando liberação do servidor.");
        }

        /// <summary>
        /// In Bridge mode an operation may be blocked for movements made on a station; returns
        /// (or, when throwException, refuses) when that is the case.
        /// </summary>
        public static bool validOperacaoBloqueadaModoBridge(Movimento movimento, bool throwException = true)
        {
            bool bloqueado = isValidAlterarNoServidorMovimentoFeitoNaEstacao(movimento);
            if (bloqueado && throwException) throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge.");
            return bloqueado;
        }

        /// <summary>True when this is the Bridge server and the movement was made at a station (another machine).</summary>
        public static bool isValidAlterarNoServidorMovimentoFeitoNaEstacao(Movimento movimento) =>
            Login.get.BridgeServer && movimento.Save_Machine_Mac.isNotEmpty() && !movimento.Save_Machine_Mac.Equals(Login.get.Machine_Mac);

        /// <summary>
        /// True when the computer's date is before the branch's last movement and the user may
        /// not work so (a clock set back).
        /// </summary>
        public static bool validDataUltimoMovimentoAndPermissao(Filial filial)
        {
            var db = new MovimentoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Data);
            db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.getLastDateTime().Date > DateTime.Now.Date;
        }

        /// <summary>
        /// Before the payment screen: the operation must move money, the movement must not be
        /// posted (stored) nor, when alterado, have unsaved changes the payment would lose.
        /// </summary>
        public static void isValidCallFinanceiro(Movimento movimento, bool alterado = false, bool validarEfetivado = false)
        {
            if (!movimento.Operacao.Financeiro) throw new ExceptionFP("Operação não permite movimentação financeira");
            if (!movimento.ProdutosOnlyEntradaSaida.Any()) throw new ExceptionFP("Nenhum produto informado no movimento.");
            if (alterado) throw new ExceptionFP("Salve o movimento antes de informar o financeiro.");
            if (validarEfetivado) validEfetivadoDb(movimento.Ide);
        }

        /// <summary>An item can be cancelled only on a movement still open, and only once.</summary>
        public static void isValidCancelaItem(Movimento movimento, Movimento_Produto item)
        {
            if (item.Ide.isEmpty()) throw new ExceptionFP("Linha inválida!");
            validMovimentoEfetivadoOuMesclado(movimento, true);
            Movimento_ProdutoBLL.validItemCancelado(item);
        }

        /// <summary>
        /// The operation may change only while the movement is not posted, to one of the same
        /// direction (entry/exit); verificarPermissao asks the change-operation permission.
        /// </summary>
        private static void isValidChangeOperacao(Movimento movimento, Operacao novaOperacao, bool verificarPermissao)
        {
            if (novaOperacao == null || novaOperacao.Ide.isEmpty()) throw new ExceptionFP("Operação não informada.");
            if (movimento.isEfetivado() && !movimento.Desefetivado) throw new ExceptionFP("Não é possível alterar a operação de um movimento efetivado.");
            if (movimento.Operacao.Ide.isNotEmpty() && movimento.Operacao.isEntrada() != novaOperacao.isEntrada())
                throw new ExceptionFP("A nova operação deve ser do mesmo tipo (entrada ou saída) da atual.");
            if (verificarPermissao) PermissionValidatorBLL.valPermissao(Tela.Trocar_Operacao, TipoPermissionEnumerator.Permitir);
        }

        /// <summary>For a loan operation each item's pending quantity is its whole quantity; otherwise none is pending.</summary>
        private static void setEmprestimoTotalPendenteForOperacaoEmprestimo(Movimento movimento)
        {
            bool emprestimo = movimento.Operacao.isEmprestimo();
            foreach (var item in movimento.ProdutosOnlyEntradaSaida)
                item.EmprestimoTotalPendente = emprestimo ? item.Qtde : 0;
        }

        /// <summary>Refuses reversing a movement with a receivable or payable settled in part and still open (a fully settled one is not refused).</summary>
        public static void isValidDesefetivar(Movimento movimento)
        {
            if (Financeiro_ContaBLL.isValidDesefetivar(movimento.Ide, new List<Guid>()))
                throw new ExceptionFP("O movimento possui contas recebidas. Estorne os recebimentos antes de desefetivar.");
        }

        /// <summary>Adds the referenced document to the movement (refused when invalid or already referenced).</summary>
        public static void addDocumentoReferenciado(Movimento movimento, MovimentoDocumentoReferenciado documento)
        {
            MovimentoDocumentoReferenciadoBLL.isValidAdd(documento);
            if (documento.ChaveAcesso.isNotEmpty() && movimento.DocumentosReferenciados.Any(i => i.ChaveAcesso.Equals(documento.ChaveAcesso) && i.Status != Registro.Status.Apagado.toInt()))
                return;
            documento.Movimento__Ide = movimento.Ide;
            movimento.DocumentosReferenciados.Add(documento);
        }

        #endregion

        #region Permissões de impressão

        private static bool negado(Tela tela) => !PermissionValidatorBLL.valPermissaoNegativaBoolean(tela, TipoPermissionEnumerator.Permitir);

        /// <summary>True when the ticket was never printed and the user may not print it.</summary>
        public static bool validPermitePrimeiraImpressaoTicket(Movimento movimento) =>
            !movimento.TicketImpresso && !PermissionValidatorBLL.valPermissaoBool(Tela.ImpressaoTicket, TipoPermissionEnumerator.Permitir, Login.get.copyUser);

        /// <summary>True when the sale is not posted and tickets of unposted sales are refused (delivery excepted).</summary>
        public static bool validPermiteImprimirTicketDeVendaNaoEfetivado(Movimento movimento) =>
            movimento.isNotEfetivado() && movimento.isNotDelivery() && negado(Tela.ExigirEfetivacaoImpressaoTicketVenda);

        /// <summary>True when the ticket was printed before and reprints are refused.</summary>
        public static bool validPermiteReimpressaoAndPrimeiraImpressaoTicket(Movimento movimento) =>
            movimento.TicketImpresso && negado(Tela.NaoPermiteReimpressaoTicket);

        /// <summary>True when the user may not print the pre-sale document (DAV).</summary>
        public static bool validPermiteImprimirDavDeVenda(Movimento movimento) =>
            !PermissionValidatorBLL.valPermissaoBool(Tela.ImpressaoDav, TipoPermissionEnumerator.Permitir, Login.get.copyUser);

        /// <summary>True when the movement is not posted and the DAV of unposted movements is refused.</summary>
        public static bool validPermiteImprimirDavDeVendaNaoEfetivado(Movimento movimento) =>
            movimento.isNotEfetivado() && negado(Tela.ExigirEfetivacaoImpressaoDavMovimento);

        /// <summary>True when the DAV was printed before and reprints are refused.</summary>
        public static bool validPermiteReimpressaoDav(Movimento movimento) =>
            movimento.DavImpressoData.isNotDefaultDate() && negado(Tela.NaoPermiteReimpressaoTicket);

        /// <summary>The permission that governs reprinting this movement's document.</summary>
        public static Tela getPermissaoReimpressaoByMovimento(Movimento movimento) => Tela.NaoPermiteReimpressaoTicket;

        #endregion

        #region Impressão nas áreas e KDS

        private static List<Movimento_Produto> itemComRelacionados(Movimento movimento, Movimento_Produto item) =>
            new List<Movimento_Produto> { item }.Concat(movimento.Produtos.Where(i => i.Relacionado__Ide.Equals(item.Ide) && i.Ide.isNotEquals(item.Ide))).ToList();

        /// <summary>
        /// Prints the item (with its add-ons, combo and kit parts) on its product's print area and
        /// launches it on the KDS; a new item is marked printed and saved. A cancelled one (or one
        /// to stop producing) is cancelled on the KDS and prints as a cancellation where it was
        /// sent, unless the KDS is on and cancel printing off. Already printed items print again
        /// only when reimprimir.
        /// </summary>
        public static void imprimeItemNasAreasDeImpressaAndLancaKds(Movimento movimento, Movimento_Produto item, TIPO_IMPRESSAO_ITEM tipo, List<AreaImpressaoSaidaConfig> areasImpressao,
            bool reimprimir = false, bool lancarKds = true, bool somenteKds = false)
        {
            bool cancelamento = tipo == TIPO_IMPRESSAO_ITEM.CANCELAMENTO || tipo == TIPO_IMPRESSAO_ITEM.Deixar_Produzir;
            if (!cancelamento && tipo == TIPO_IMPRESSAO_ITEM.NOVO && !reimprimir && item.Impressao_Data.isNotDefaultDate()) return;

            if (lancarKds && cancelamento)
                MovimentoProdutoKdsBLL.cancelaMovimentoProdutoKds(item);
            else if (lancarKds && MovimentoProdutoKdsBLL.modoKdsIsAtivo())
                MovimentoProdutoKdsBLL.lancaItemKds(movimento, item, tipo, true);

            if (!somenteKds && !(cancelamento && (item.Impressao_Data.isDefaultDate() || MovimentoProdutoKdsBLL.cancelaOnlyMovProdutoKds())))
                foreach (var area in (areasImpressao ?? new List<AreaImpressaoSaidaConfig>()).Where(i => i.AreaImpressao__Ide.Equals(item.Produto.Area_Impressao__Ide) && i.PrinterName.isNotEmpty()))
                    TicketBLL.printItensPedido(movimento, itemComRelacionados(movimento, item), area, cancelamento);

            if (!cancelamento && item.Impressao_Data.isDefaultDate())
            {
                item.Impressao_Data = DateTime.Now;
                item.Impressao_Por = Login.get.User.Codigo;
                if (item.Ide.isNotEmpty() && movimento.Ide.isNotEmpty()) Movimento_ProdutoBLL.save(item, false);
            }
        }

        /// <summary>
        /// Prints on the print areas every item of the movement not yet printed and launches them
        /// on the KDS; with cancelamento the items already printed go as cancelled, with
        /// reimpressao they are printed again.
        /// </summary>
        public static void imprimeMovimentoNasAreasDeImpressaoAndLancaKds(Movimento movimento, List<AreaImpressaoSaidaConfig> areasImpressao, bool cancelamento = false, bool lancarKds = true, bool reimpressao = false)
        {
            bool impressos = cancelamento || reimpressao;
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.Relacionado__Ide.isEmpty() && i.isSaida() && i.Impressao_Data.isNotDefaultDate() == impressos).ToList();
            foreach (var item in itens)
                imprimeItemNasAreasDeImpressaAndLancaKds(movimento, item, cancelamento ? TIPO_IMPRESSAO_ITEM.CANCELAMENTO : reimpressao ? TIPO_IMPRESSAO_ITEM.REIMPRESSAO : TIPO_IMPRESSAO_ITEM.NOVO, areasImpressao, reimpressao, lancarKds);
        }

        private static List<AreaImpressaoSaidaConfig> areasDoTerminal() =>
            Login.get.Gourmet?.AreasImpressao ?? Login.get.PDV?.AreasImpressao ?? new List<AreaImpressaoSaidaConfig>();

        private static int impressaoAutomaticaItem() => Login.get.Gourmet?.ImprimeItemAuto ?? TipoImpressaoAutomaticaItem.NaoImprimir.toInt();

        /// <summary>
        /// Prints the standard item just launched when the terminal prints items as they are added;
        /// a kit or combo waits for its parts (verificaNecessidadeDeImpressaoAposSelecaoDeItem).
        /// </summary>
        public static void verificaImpressaoAutomatica(Movimento movimento, Movimento_Produto item)
        {
            if (!(item.Produto.UtilizaKit || item.Produto.Combinado))
                verificaNecessidadeDeImpressaoAposSelecaoDeItem(movimento, item);
        }

        /// <summary>After an item is completed (add-ons, kit or combo parts chosen): printed when items print as added.</summary>
        public static void verificaNecessidadeDeImpressaoAposSelecaoDeItem(Movimento movimento, Movimento_Produto item)
        {
            if (impressaoAutomaticaItem() == TipoImpressaoAutomaticaItem.AoIncluirItem.toInt())
                imprimeItemNasAreasDeImpressaAndLancaKds(movimento, item, TIPO_IMPRESSAO_ITEM.NOVO, areasDoTerminal());
        }

        /// <summary>When leaving the table: its items not yet printed, when items print on closing the order.</summary>
        public static void verificaNecessidadeDeImpressaoAoSairDaMesa(Movimento movimento)
        {
            if (impressaoAutomaticaItem() == TipoImpressaoAutomaticaItem.AoFecharPedido.toInt())
                imprimeMovimentoNasAreasDeImpressaoAndLancaKds(movimento, areasDoTerminal());
        }

        #endregion

        #region Busca de vendas (PDV)

        private static void validByCaixaMov(BuscaVendaParameter parameter)
        {
            parameter.isValid();
            if (parameter.DataMovimentoRange.StartDate.isNotDefaultDate() && parameter.DataMovimentoRange.EndDate.isNotDefaultDate())
                isValidData(parameter.DataMovimentoRange.StartDate, parameter.DataMovimentoRange.EndDate);
        }

        /// <summary>The branch's sales (not deleted) in the period, when one is given.</summary>
        private static string whereForListByCaixaMov(MovimentoDAL db)
        {
            return $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.equal(() => db.tbl.Tipo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
        }

        private static List<SqlParameter> parameterForListByCaixaMov(MovimentoDAL db, BuscaVendaParameter parameter)
        {
            var param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            if (parameter.DataMovimentoRange.StartDate.isNotDefaultDate() && parameter.DataMovimentoRange.EndDate.isNotDefaultDate())
            {
                db.where += $" AND {SqlFilter.betweenOnlyDate(() => db.tbl.Data)}";
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, parameter.DataMovimentoRange.StartDate.Date));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, parameter.DataMovimentoRange.EndDate.Date));
            }
            return param;
        }

        /// <summary>The seller, customer, table and the NFC-e/CF-e/NFS-e of each sale (by their aliases).</summary>
        private static string joinForListByCaixaMov(MovimentoDAL db)
        {
            return $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VendedorDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.VendedorDR.Ide, db.tbl.TABLE_ALIAS)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_Mesa__Ide, () => db.tbl.Movimento_MesaDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Movimento_MesaDR.MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Movimento_MesaDR.MesaDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.NFCeDR.TABLE_ALIAS, () => db.tbl.NFCe_Identificador, () => db.tbl.NFCeDR.Ide, "", null, MovimentoDR.aliasNFCe)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.CFeDR.TABLE_ALIAS, () => db.tbl.CFeIdentificador, () => db.tbl.CFeDR.Ide, "", null, MovimentoDR.aliasCFe)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.NFSeDR.TABLE_ALIAS, () => db.tbl.NFSeIdentificador, () => db.tbl.NFSeDR.Ide, "", null, MovimentoDR.aliasNFSe)}";
        }

        /// <summary>
        /// Filters the sales by the state of their NFC-e/CF-e, and of their NF-e where the query
        /// joins it (nfe: the sales view's listAll), which else left an NF-e sale out of
        /// Autorizada and listed it as Pendente.
        /// </summary>
        private static void includeFilterSituacaoBuscaVenda(MovimentoDAL db, BuscaVendaParameter parameter, bool nfe = false)
        {
            string ouNFe(string filtro) => nfe ? " OR " + filtro : "";
            switch (parameter.StatusNf)
            {
                case Movimento_NFe.SITUACAO_BUSCA_VENDA.CANCELADA:
                    db.where += $" AND ({SqlFilter.equal(() => db.tbl.NFCeDR.Cancelado, MovimentoDR.aliasNFCe)} OR {SqlFilter.equal(() => db.tbl.CFeDR.Cancelado, MovimentoDR.aliasCFe)}{ouNFe(SqlFilter.equal(() => db.tbl.NFeDR.Cancelado, MovimentoDR.aliasNFe))})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Cancelado, MovimentoDR.aliasNFCe), SqlDbType.Bit, true));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CFeDR.Cancelado, MovimentoDR.aliasCFe), SqlDbType.Bit, true));
                    if (nfe) db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Cancelado, MovimentoDR.aliasNFe), SqlDbType.Bit, true));
                    break;
                case Movimento_NFe.SITUACAO_BUSCA_VENDA.INUTILIZADA:
                    db.where += $" AND ({SqlFilter.equal(() => db.tbl.NFCeDR.Inutilizada, MovimentoDR.aliasNFCe)}{ouNFe(SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada, MovimentoDR.aliasNFe))})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Inutilizada, MovimentoDR.aliasNFCe), SqlDbType.Bit, true));
                    if (nfe) db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Inutilizada, MovimentoDR.aliasNFe), SqlDbType.Bit, true));
                    break;
                case Movimento_NFe.SITUACAO_BUSCA_VENDA.AUTORIZADA:
                case Movimento_NFe.SITUACAO_BUSCA_VENDA.Denegada:
                    db.where += $" AND ({SqlFilter.inForInt(() => db.tbl.NFCeDR.Codigo_Status, statusBusca(parameter.StatusNf), MovimentoDR.aliasNFCe)} OR {SqlFilter.inForInt(() => db.tbl.CFeDR.Codigo_Status, statusBusca(parameter.StatusNf), MovimentoDR.aliasCFe)}" +
                                $"{ouNFe(SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, statusBusca(parameter.StatusNf), MovimentoDR.aliasNFe))})";
                    break;
                case Movimento_NFe.SITUACAO_BUSCA_VENDA.CONTINGENCIA:
                    db.where += $" AND {SqlFilter.equal(() => db.tbl.NFCeDR.Tipo_Emissao, MovimentoDR.aliasNFCe)} AND {SqlFilter.equal(() => db.tbl.NFCeDR.Protocolo_Autorizacao, MovimentoDR.aliasNFCe)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Tipo_Emissao, MovimentoDR.aliasNFCe), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt()));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFCeDR.Protocolo_Autorizacao, MovimentoDR.aliasNFCe), SqlDbType.VarChar, string.Empty));
                    break;
                case Movimento_NFe.SITUACAO_BUSCA_VENDA.PENDENTE:
                    db.where += $" AND {SqlField.tableAndField(() => db.tbl.NFCe_Identificador)} = '{Guid.Empty}' AND {SqlField.tableAndField(() => db.tbl.CFeIdentificador)} = '{Guid.Empty}'";
                    // An NF-e the grid shows as Pendente (NFe_Situacao): not cancelled, voided, closed, authorised, in contingency nor denied.
                    if (!nfe) break;
                    db.where += $" AND ({SqlField.tableAndField(() => db.tbl.NFe_Identificador)} = '{Guid.Empty}' OR NOT ({SqlFilter.equal(() => db.tbl.NFeDR.Cancelado, MovimentoDR.aliasNFe)} OR {SqlFilter.equal(() => db.tbl.NFeDR.Inutilizada, MovimentoDR.aliasNFe)}" +
                                $" OR {SqlFilter.equal(() => db.tbl.NFeDR.Encerrado, MovimentoDR.aliasNFe)} OR {SqlFilter.equal(() => db.tbl.NFeDR.Tipo_Emissao, MovimentoDR.aliasNFe)}" +
                                $" OR {SqlFilter.inForInt(() => db.tbl.NFeDR.Codigo_Status, Movimento_NFe.listStatusAutorizada.Concat(statusBusca(Movimento_NFe.SITUACAO_BUSCA_VENDA.Denegada)).ToList(), MovimentoDR.aliasNFe)}))";
                    foreach (var campo in new System.Linq.Expressions.Expression<Func<int>>[] { () => db.tbl.NFeDR.Cancelado, () => db.tbl.NFeDR.Inutilizada, () => db.tbl.NFeDR.Encerrado })
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(campo, MovimentoDR.aliasNFe), SqlDbType.Bit, true));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NFeDR.Tipo_Emissao, MovimentoDR.aliasNFe), SqlDbType.Int, Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt()));
                    break;
            }
        }

        private static List<int> statusBusca(Movimento_NFe.SITUACAO_BUSCA_VENDA situacao) =>
            situacao == Movimento_NFe.SITUACAO_BUSCA_VENDA.Denegada ? new List<int> { 110, 301, 302, 303 } : Movimento_NFe.listStatusAutorizada;

        /// <summary>Filters the sales by their posting state.</summary>
        private static void includeFilterTipoBuscaMovimento(MovimentoDAL db, BuscaVendaParameter parameter) => filterTipoBuscaMovimento(db, parameter.Situacao);

        /// <summary>Recomputes, when asked, the search's totals: all sales, sales with a sent document, with a cancelled one.</summary>
        private static void getTotalizadoresMovimento(BuscaVendaParameter parameter, BuscaVendaConfig configTela)
        {
            if (!parameter.ReloadTotalizadores) return;
            var db = createDalForListByCaixaMov(parameter);
            db.join = joinForListByCaixaMov(db);
            db.take = int.MaxValue;
            db.skip = 0;
            db.select = $"{db.tbl.allFields()}, {db.tbl.VendedorDR.allFields()}, {db.tbl.Cli_ForDR.allFields()}, {db.tbl.Movimento_MesaDR.allFields()}, {db.tbl.Movimento_MesaDR.MesaDR.allFields()}, {db.tbl.NFCeDR.allFields(MovimentoDR.aliasNFCe)}, {db.tbl.CFeDR.allFields(MovimentoDR.aliasCFe)}, {db.tbl.NFSeDR.allFields(MovimentoDR.aliasNFSe)}";
            var movs = db.listJoinOrderByPagination(db.tbl.buildIndexForBuscaPdv, db.tbl.fillForBuscaPdv);
            parameter.TotalizadorMovimentos.ValorTotalMovimentos = movs.Sum(i => i.Total_Final);
            parameter.TotalizadorMovimentos.ValorMovimentosComNotaEnviada = movs.Where(i => i.NFCe.isAutorizada() || i.CFe.isAutorizada()).Sum(i => i.Total_Final);
            parameter.TotalizadorMovimentos.ValorMovimentosComNotaCancelada = movs.Where(i => i.NFCe.Cancelado || i.CFe.Cancelado).Sum(i => i.Total_Final);
            parameter.ReloadTotalizadores = false;
        }

        /// <summary>The PDV search of the mobile app: the sales as its list shows them.</summary>
        public static List<MovimentoBuscaVendaDroidViewModel> listByCaixaMovForDroid(BuscaVendaParameter parameter)
        {
            var db = createDalForListByCaixaMov(parameter);
            // The app sends its order as the number of OrdemBuscaMovimentoDroidEnumerator, newest first.
            switch ((OrdemBuscaMovimentoDroidEnumerator)parameter.OrderBy.toInt())
            {
                case OrdemBuscaMovimentoDroidEnumerator.Sequencia: db.orderby = SqlOrderBy.descending(() => db.tbl.Sequencia); break;
                // NFC-e/CF-e: the sale's NFC-e or else CF-e number, then the sales without either by date.
                case OrdemBuscaMovimentoDroidEnumerator.SerieNfce: db.orderby = $"ISNULL(NULLIF({SqlField.tableAndField(() => db.tbl.NFCeDR.Numero_Nota, MovimentoDR.aliasNFCe)}, 0), ISNULL({SqlField.tableAndField(() => db.tbl.CFeDR.Numero_Nota, MovimentoDR.aliasCFe)}, 0)) DESC, " + SqlOrderBy.descending(() => db.tbl.Data); break;
                default: db.orderby = SqlOrderBy.descending(() => db.tbl.Data); break;
            }
            db.select = $"{db.tbl.allFields()}, {db.tbl.VendedorDR.allFields()}, {db.tbl.Cli_ForDR.allFields()}, {db.tbl.Movimento_MesaDR.allFields()}, {db.tbl.Movimento_MesaDR.MesaDR.allFields()}, {db.tbl.NFCeDR.allFields(MovimentoDR.aliasNFCe)}, {db.tbl.CFeDR.allFields(MovimentoDR.aliasCFe)}, {db.tbl.NFSeDR.allFields(MovimentoDR.aliasNFSe)}";
            db.join = joinForListByCaixaMov(db);
            return db.listJoinOrderByPagination(db.tbl.buildIndexForBuscaPdv, db.tbl.fillForBuscaPdv).Select(i => new MovimentoBuscaVendaDroidViewModel
            {
                Ide = i.Ide,
                Data = i.Data,
                Sequencia = i.Sequencia,
                TotalFinal = i.Total_Final,
                IdeCliente = i.Cli_For.Ide,
                NomeCliente = i.Cli_For.Nome,
                Efetivado = i.Efetivado,
                Desefetivado = i.Desefetivado,
                Nfce = nfeDroid(i.NFCe),
                Cfe = nfeDroid(i.CFe)
            }).ToList();
        }

        private static MovimentoNfeBuscaVendaDroidViewModel nfeDroid(Movimento_NFe nfe) => new MovimentoNfeBuscaVendaDroidViewModel
        {
            Serie = nfe.Serie,
            NumeroNota = nfe.Numero_Nota,
            Modelo = nfe.Modelo,
            Cancelado = nfe.Cancelado,
            Inutilizada = nfe.Inutilizada,
            Autorizada = nfe.isAutorizada(),
            Tipo_Emissao = nfe.Tipo_Emissao,
            Codigo_Status = nfe.Codigo_Status
        };

        /// <summary>The orders waiting in one status, receipts included (the Gourmet order panel).</summary>
        public static List<Movimento> listPedidosEmEspera(Movimento_Delivery_Status.FILTRO_QUERY status) => listPedidosEmEspera(true, false, status);

        /// <summary>Orders waiting (not posted) for the order screens: deliveries and integrations by status.</summary>
        private static List<Movimento> listPedidosEmEspera(bool mostrarRecebimentos, bool autoConfirmIntegracoes, Movimento_Delivery_Status.FILTRO_QUERY status)
        {
            var list = listComplete(db =>
            {
                db.where = $"{SqlFilter.equal(() => db.tbl.Filial__Codigo)} AND {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.equal(() => db.tbl.Desefetivado)} AND {SqlFilter.notEqual(() => db.tbl.Delivery_Status)}";
                db.param.AddRange(new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, false),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Delivery_Status), SqlDbType.Int, Movimento_Delivery_Status.DELIVERY_STATUS.SEM_DELIVERY.toInt())
                });
            });
            var finais = new List<int> { Movimento_Delivery_Status.DELIVERY_STATUS.Entregue.toInt(), Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt() };
            // "Baixados" also lists the delivered orders, "Cancelados" the cancelled ones.
            if (status == Movimento_Delivery_Status.FILTRO_QUERY.BAIXADOS) finais.Remove(Movimento_Delivery_Status.DELIVERY_STATUS.Entregue.toInt());
            if (status == Movimento_Delivery_Status.FILTRO_QUERY.CANCELADOS) finais.Remove(Movimento_Delivery_Status.DELIVERY_STATUS.CANCELADO.toInt());
            var pedidos = list.Where(i => !finais.Contains(i.Delivery_Status) && (mostrarRecebimentos || i.isNotEfetivado())).ToList();
            // "Confirmar integração automaticamente": the integration orders waiting for confirmation
            // are confirmed and their production tickets printed, as the monitor's "Confirmar" does.
            var confirmar = pedidos.Where(i => i.isAguardandoConfirmacao() && !i.isNotIntegracao()).ToList();
            if (autoConfirmIntegracoes && confirmar.Any())
            {
                DeliveryBLL.setNewDeliveryStatusTransaction(confirmar, Movimento_Delivery_Status.DELIVERY_STATUS.CONFIRMADO);
                printMovimentosAreaImpressao(confirmar);
            }
            return pedidos;
        }

        /// <summary>A table's movement as the Gourmet screen loads it: its items only when asked (read when it came without them).</summary>
        public static Movimento loadProdutosToGourmet(Movimento movimento)
        {
            if (!movimento.Items_Carregados) movimento.Produtos = new List<Movimento_Produto>();
            else if (movimento.Ide.isNotEmpty() && movimento.Produtos.isEmpty()) movimento.Produtos = Movimento_ProdutoBLL.listJoinCompleto(movimento.Ide);
            return movimento;
        }

        #endregion

        #region Aplicativo (Droid)

        /// <summary>The instalment option the app chose of the payment form (its first when none).</summary>
        public static FormaPagamentoParcela getParceladaSelecionada(RecebimentoDroidInputModel parameter, Movimento movimento, FormaPagamento formaPagamento, FormaPagamento formaPagamentoEntrada, Guid ideParcela)
        {
            FormaPagamentoBLL.fillValorCondicao(formaPagamento, parameter.ValorRecebimento);
            return formaPagamento.ParcelaOnlyAtivo.FirstOrDefault(i => i.Ide.Equals(ideParcela)) ?? formaPagamento.getFirstParcelaFillFieldsTile();
        }

        /// <summary>The app's payment must be of a known form, a positive amount and not above what is left to receive (cash may give change).</summary>
        public static void validPagamentoDroid(RecebimentoDroidInputModel parameter, Movimento movimento, FormaPagamento formaPagamento)
        {
            if (formaPagamento.Ide.isEmpty()) throw new ExceptionFP("Forma de pagamento não encontrada.");
            if (parameter.ValorRecebimento.isLessThanEqualToZero()) throw new ExceptionFP("Informe o valor do recebimento.");
            if (movimento.isEfetivado() && !movimento.Desefetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (!formaPagamento.isDinheiro() && parameter.ValorRecebimento > movimento.getValorRestanteVenda)
                throw new ExceptionFP("O valor informado é maior que o valor restante da venda.");
        }

        /// <summary>Receives the app's payment on the movement (its TEF data kept), as the payment screen does.</summary>
        public static Movimento efetuaPagamentoDroid(RecebimentoDroidInputModel parameter, Movimento movimento, FormaPagamento formaPagamento, FormaPagamento formaPagamentoEntrada, FormaPagamentoParcela parcela)
        {
            validPagamentoDroid(parameter, movimento, formaPagamento);
            Movimento_TEF tef = null;
            if (parameter.MovimentoTef != null && parameter.MovimentoTef.Ide.isNotEmpty())
                tef = new Movimento_TEF
                {
                    Ide = parameter.MovimentoTef.Ide,
                    PosIdOrder = parameter.MovimentoTef.PosIdOrder,
                    Status_TEF = parameter.MovimentoTef.Status_TEF,
                    Arq_Solicitacao_Venda = parameter.MovimentoTef.Arq_Solicitacao_Venda,
                    Arq_Resposta_Venda = parameter.MovimentoTef.Arq_Resposta_Venda,
                    Arq_Confirmacao_Venda = parameter.MovimentoTef.Arq_Confirmacao_Venda,
                    Qtd_Parcelas = parameter.MovimentoTef.Qtd_Parcelas,
                    Codigo_Autorizacao = parameter.MovimentoTef.Codigo_Autorizacao,
                    ModeloTEF = parameter.MovimentoTef.ModeloTef,
                    Tipo_Parcelamento = parameter.MovimentoTef.Tipo_Parcelamento,
                    Tipo_Transacao = parameter.MovimentoTef.Tipo_Transacao,
                    Rede_Adquirente = parameter.MovimentoTef.Rede_Adquirente,
                    NSU = parameter.MovimentoTef.NSU,
                    Codigo_Controle = parameter.MovimentoTef.Codigo_Controle,
                    Data_Comprovante = parameter.MovimentoTef.Data_Comprovante,
                    Via_Cliente_Comprovante = parameter.MovimentoTef.Via_Cliente_Comprovante,
                    Via_Estabelecimento_Comprovante = parameter.MovimentoTef.Via_Estabelecimento_Comprovante
                };

            decimal troco = formaPagamento.isDinheiro() ? Math.Max(0, parameter.ValorRecebimento - movimento.getValorRestanteVenda) : 0;
            try
            {
                DbHelper.instance.BeginTransaction();
                efetuaPagamento(movimento, Movimento_Financeiro.TIPO.TROCO, Login.get.Gourmet?.ClienteAtraso ?? false, Login.get.Gourmet?.VerificarLimiteCredito ?? false,
                    Login.get.Gourmet?.NaoVenderSemLimite ?? false, formaPagamento, parameter.ValorRecebimento, true, troco, false, false, tef);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>Sends (or, in contingency, issues offline) the NFC-e the app asks for.</summary>
        public static Movimento enviaNfceDroid(Movimento movimento, bool isContingencia)
        {
            movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            if (isContingencia) movimento.Dados_NFe.Tipo_Emissao = Movimento_NFe.TIPO_EMISSAO.ContingenciaOffLine.toInt();
            NFeBLL.sendAutorizacaoNF(movimento);
            return movimento;
        }

        #endregion
    }
}
