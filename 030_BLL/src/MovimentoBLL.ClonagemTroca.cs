using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BLL.Configs;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators.ComercialEnumerators.SaidaEnumerators;
using Entity.Models.View.ExpedicaoViewModels;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Parameter;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>Members the sales screens (Comercial/SaidaUIs, OS, troca, expedição, clone) call.</summary>
    public partial class MovimentoBLL
    {
        #region Nota de ajuste / complementar

        /// <summary>Sending an NF-e: as OperacaoBLL.validEnviar for the NF-e model.</summary>
        public static void validEnviaNFe(Movimento movimento) => OperacaoBLL.validEnviar(Movimento_NFe.MODELO.NFe, movimento);

        /// <summary>A correction letter only goes for an authorised note.</summary>
        public static void validCartaCorrecao(Movimento movimento)
        {
            if (!movimento.Dados_NFe.isAutorizada()) throw new ExceptionFP("Só é permitido emitir Carta de Correção para notas Autorizadas");
        }

        /// <summary>An adjustment or complementary note refers to at least one document.</summary>
        public static void validDocumentoReferenciado(Movimento movimento)
        {
            if (!movimento.DocumentosReferenciadosOnlyAtivos.Any()) throw new ExceptionFP("Informe o documento referenciado.");
        }

        /// <summary>The payment of an adjustment or complementary note: saved first, and as isValidCallFinanceiro.</summary>
        public static void validFinanceiroNFeAjusteComplementar(Movimento movimento)
        {
            if (movimento.Sequencia.isZero()) throw new ExceptionFP("Grave o movimento antes de informar o financeiro.");
            isValidCallFinanceiro(movimento);
        }

        #endregion

        #region Clonar movimento

        /// <summary>Only a saved movement with items can be cloned.</summary>
        public static void validOpenClonarMovimentoUI(Movimento movimento)
        {
            if (movimento == null || movimento.Ide.isEmpty()) throw new ExceptionFP("Encontre ou grave uma sequência antes de clonar.");
            if (!movimento.ProdutosOnlyEntradaSaida.Any()) throw new ExceptionFP("Nenhum produto informado no movimento.");
        }

        /// <summary>
        /// A copy starts without fiscal documents of its own: saving it with the original's would
        /// move them to the copy.
        /// </summary>
        internal static void semDocumentosFiscais(Movimento novo)
        {
            novo.NFe = new Movimento_NFe();
            novo.NFCe = new Movimento_NFe();
            novo.CFe = new Movimento_NFe();
            novo.NFSe = new Movimento_NFe();
            novo.MDFe = new Movimento_NFe();
            novo.NFe_Identificador = novo.NFCe_Identificador = novo.MDFeIdentificador = novo.CFeIdentificador = novo.NFSeIdentificador = Guid.Empty;
        }

        /// <summary>
        /// Turns novo (a deep copy of original) into a new, unsaved and unposted movement of the
        /// new operation: new Ides for it and its live items, no sequence, payments, fiscal
        /// documents, exchange, delivery route, scheduled deliveries, table or service-order number; in the original's branch when manterFilialOriginal, else in filial; the
        /// taxes recomputed when recalcularImpostos.
        /// </summary>
        public static void cloneMovimentoAndChangeOperacao(Movimento novo, Movimento original, Operacao operacao, Filial filial, bool recalcularImpostos, bool manterFilialOriginal)
        {
            if (operacao == null || operacao.Ide.isEmpty()) throw new ExceptionFP("Informe a nova operação.");
            if (!manterFilialOriginal && (filial == null || filial.Codigo.isZero())) throw new ExceptionFP("Informe a filial.");

            novo.Ide = Guid.NewGuid();
            novo.Sequencia = 0;
            novo.Data = DateTime.Now;
            novo.Filial = manterFilialOriginal ? original.Filial : filial;
            novo.Operacao = operacao;
            novo.Tipo_Operacao = operacao.Tipo;
            novo.Tipo = (operacao.isSaida() ? Movimento.TIPO_MOVIMENTO.SAIDA : Movimento.TIPO_MOVIMENTO.ENTRADA).toStringDescription();
            novo.resetAllEfetivadoValues();
            novo.Desefetivado = false;
            novo.Troca__Ide = Guid.Empty;
            novo.Troca = null;
            novo.Delivery = new Delivery();
            novo.Movimento_Mesa = new Movimento_Mesa();
            novo.Movimento_OS.Ide = Guid.Empty;
            novo.Movimento_OS.Codigo_OS = 0;
            novo.Movimento_OS.Fechada = false;
            novo.Financeiro = new List<Movimento_Financeiro>();
            semDocumentosFiscais(novo);
            novo.DocumentosReferenciados = new List<MovimentoDocumentoReferenciado>();
            // A live add-on, combination or kit part goes with its main line (an add-on's own add-on
            // with its add-on, at every level), as the posting and the NF-e's kit split take the parts.
            var vendidos = novo.ProdutosOnlyEntradaSaida;
            bool vai(Movimento_Produto i) => vendidos.Contains(i) || (i.Tipo.Equals(Movimento_Produto.TIPO.ADICIONAL.toStringDescription()) || i.isCombinadoOuKit())
                && novo.Produtos.Any(v => v != i && v.Ide.Equals(i.Relacionado__Ide) && vai(v));
            novo.Produtos = novo.Produtos.Where(vai).ToList();
            var novosIdes = novo.Produtos.ToDictionary(i => i.Ide, i => Guid.NewGuid());
            foreach (var item in novo.Produtos)
            {
                item.Ide = novosIdes[item.Ide];
                // An add-on or kit line keeps pointing at its main line, under the main line's new Ide.
                if (item.Relacionado__Ide.isNotEmpty() && novosIdes.ContainsKey(item.Relacionado__Ide)) item.Relacionado__Ide = novosIdes[item.Relacionado__Ide];
                item.Movimento__Ide = novo.Ide;
                item.Filial = novo.Filial;
                item.MovimentoProdutoEntrega = null;
                if (item.isEntradaOuSaida()) item.Tipo = (operacao.isSaida() ? Movimento_Produto.TIPO.SAIDA : Movimento_Produto.TIPO.ENTRADA).toStringDescription();
                item.resetFieldsEfetivacao();
            }
            // As on a sale line (addOutgoingItem), a composition split or changeable is held by the
            // line's input lines, which the copy makes again from the line's composition as sold.
            foreach (var item in vendidos.Where(i => i.Composicao != null && (i.Composicao.DesagruparItens || i.Composicao.AlterarComposicao)))
                Movimento_ProdutoBLL.genMovimentoProdutosByInsumos(novo, item, true);
            if (recalcularImpostos) recalculoDeImposto(novo);
            else novo.calcTotais();
        }

        #endregion

        #region Expedição

        /// <summary>
        /// One page (skip, take) of the branch's sales for the dispatch screen, with their dispatch
        /// dates: by period, sequence, operations, posting state and dispatch state (not started:
        /// no dispatch; in progress: end before start; finished: end on or after start).
        /// </summary>
        public static List<MovimentoExpedicaoViewModel> listMovimentoForExpedicao(SuperBuscaExpedicaoParameter parameter, string orderby, int skip, int take)
        {
            var db = new MovimentoDAL();
            db.select = $@"{SqlField.get(() => db.tbl.Ide)}, {SqlField.get(() => db.tbl.Sequencia)}, {SqlField.get(() => db.tbl.Total_Final)}, {SqlField.get(() => db.tbl.Data)},
                           {SqlField.get(() => db.tbl.FilialDR.Codigo)}, {SqlField.get(() => db.tbl.Cli_ForDR.Nome)},
                           {SqlField.get(() => db.tbl.ExpedicaoDR.DataInicio)}, {SqlField.get(() => db.tbl.ExpedicaoDR.DataFim)}";
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial__Codigo, () => db.tbl.FilialDR.Codigo, db.tbl.TABLE_ALIAS)
                    + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide)
                    + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ExpedicaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ExpedicaoDR.Relacionado__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.ExpedicaoDR.Status);
            db.where = $"{SqlFilter.equal(() => db.tbl.Tipo)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ExpedicaoDR.Status), SqlDbType.Int, Registro.Status.REMOVIDO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            if (parameter.FilialCodigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, parameter.FilialCodigo));
            }
            if (parameter.Sequencia.toInt().isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Sequencia), SqlDbType.Int, parameter.Sequencia.toInt()));
            }
            else if (parameter.PeriodoBusca.StartDate.isNotDefaultDate() && parameter.PeriodoBusca.EndDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.between(() => db.tbl.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, parameter.PeriodoBusca.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, parameter.PeriodoBusca.EndDate.endOfDay()));
            }
            if (parameter.OperacoesIde.Any())
                db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.Operacao__Ide, parameter.OperacoesIde);
            filterTipoBuscaMovimento(db, (Movimento.TIPO_BUSCA_MOVIMENTO)parameter.Efetivacao);

            if (parameter.StatusExpedicaoPesquisa.Equals(StatusExpedicao.NaoExpedido.toInt()))
                db.where += " AND " + SqlFilter.isNull(() => db.tbl.ExpedicaoDR.DataInicio);
            else if (parameter.StatusExpedicaoPesquisa.Equals(StatusExpedicao.Expedindo.toInt()))
                db.where += " AND " + SqlFilter.lessThanField(() => db.tbl.ExpedicaoDR.DataFim, () => db.tbl.ExpedicaoDR.DataInicio);
            else if (parameter.StatusExpedicaoPesquisa.Equals(StatusExpedicao.Expedido.toInt()))
                db.where += " AND " + SqlFilter.greaterOrEqualsThanField(() => db.tbl.ExpedicaoDR.DataFim, () => db.tbl.ExpedicaoDR.DataInicio);

            db.orderby = orderby.isNotEmpty() ? orderby : SqlOrderBy.descending(() => db.tbl.Data);
            db.skip = skip;
            db.take = take;
            return db.listJoinMovimentoForExpedicao();
        }

        #endregion

        #region Ordem de serviço

        /// <summary>The customer's mandatory salesperson applies while the movement is posted neither commercially nor in stock.</summary>
        public static bool validAlterarVendedorObrigatorio(Movimento movimento) =>
            movimento.Cli_For.Vendedor_Obrigatorio.Ide.isNotEmpty() && movimento.isNotEfetivado() && movimento.isNotEfetivadoEstoque();

        /// <summary>
        /// Fills the (new) service order with the customer and the order data (responsible, type,
        /// priority, equipment and custom fields) of the latest order whose custom field 1 holds valor.
        /// </summary>
        public static void fillMovimentoByCampoPersonalizado(Movimento movimento, CampoConfigOs campo, string valor)
        {
            var ultima = Movimento_OSBLL.listHistoricoSQL(null, 0, 1, campo1: valor).FirstOrDefault();
            if (ultima == null) throw new ExceptionFP($"Nenhuma ordem de serviço encontrada com {campo.CampoNome} {valor}.");
            movimento.Cli_For = Cli_ForBLL.get(ultima.Cli_For.Ide);
            var os = movimento.Movimento_OS;
            os.Responsavel = ultima.Movimento_OS.Responsavel;
            os.OS_Tipo = ultima.Movimento_OS.OS_Tipo;
            os.Prioridade = ultima.Movimento_OS.Prioridade;
            os.Descricao_Equip = ultima.Movimento_OS.Descricao_Equip;
            os.Campo1 = ultima.Movimento_OS.Campo1; os.Campo2 = ultima.Movimento_OS.Campo2; os.Campo3 = ultima.Movimento_OS.Campo3;
            os.Campo4 = ultima.Movimento_OS.Campo4; os.Campo5 = ultima.Movimento_OS.Campo5; os.Campo6 = ultima.Movimento_OS.Campo6;
            os.Campo7 = ultima.Movimento_OS.Campo7; os.Campo8 = ultima.Movimento_OS.Campo8; os.Campo9 = ultima.Movimento_OS.Campo9;
            os.Campo10 = ultima.Movimento_OS.Campo10;
        }

        /// <summary>
        /// Before an open sale or service order is shown: when recalcular and the movement is past
        /// its screen's price validity (ValidadeVenda) and not posted nor with a fiscal document,
        /// each item takes its table's current price. True when any item's price changed.
        /// </summary>
        public static bool checkAndRecalculaProdutoInMovimento(Movimento movimento, bool recalcular)
        {
            int validade = movimento.isOrdemServico() ? OrdemServicoConfigBLL.get().ValidadeVenda : Saida_ConfigBLL.get().ValidadeVenda;
            if (!recalcular || !movimento.needsRecalculate(validade)) return false;
            bool alterado = recalcularProdutosMovimento(movimento, true);
            if (alterado) movimento.calcTotais();
            return alterado;
        }

        #endregion

        #region Troca

        /// <summary>
        /// A returned item on the exchange (an entry line): at valorUnitVenda, the price paid in
        /// the sale it comes from, when given, else at valorUnit; with its composition (without one
        /// given, a manufactured product's own, as on a sale line) and sellers.
        /// </summary>
        public static Movimento_Produto addTradeItem(Movimento troca, Produto produto, Funcionario vendedor, decimal qtde, decimal valorUnit, TabelaPreco tabela,
            ProdutoComposicao composicao, decimal valorUnitVenda, FuncionarioForComissaoViewModel vendedor2)
        {
            if (qtde.isZero()) throw new ExceptionFP("A quantidade deve ser informada.");
            var linha = addIncomingItem(troca, produto, vendedor, null, qtde, valorUnitVenda.isGreaterThanZero() ? valorUnitVenda : valorUnit, 0, string.Empty, tabela,
                salvarProdutoFornecedor: false, movimentoAcertoEmprestimoVendedor: vendedor2);
            if (composicao != null || produto.Fabricado) linha.Composicao = composicao = composicao ?? ProdutoComposicaoBLL.getByProdutoToLight(produto.Ide);
            // As on a sale line (addOutgoingItem), a composition split or changeable is held by the
            // line's input lines, which the exchange read back takes.
            if (composicao != null && (composicao.DesagruparItens || composicao.AlterarComposicao))
                Movimento_ProdutoBLL.genMovimentoProdutosByInsumos(troca, linha, true);
            return linha;
        }

        /// <summary>An exchange is saved against a sale, with a price table.</summary>
        public static void validSaveTroca(Movimento original, TabelaPreco tabela)
        {
            if (original == null || original.Ide.isEmpty()) throw new ExceptionFP("Venda da troca não encontrada.");
            if (tabela == null || tabela.Ide.isEmpty()) throw new ExceptionFP("Selecione a tabela de preço.");
        }

        /// <summary>
        /// The exchange takes the customer of the sale its items come from (the original sale's
        /// when that one is the default customer) and, when it has none, that customer's default
        /// commissioned party.
        /// </summary>
        public static void changeClienteAndComissionadoTroca(Movimento original, Movimento venda, Movimento troca, Guid clientePadraoIde)
        {
            var cliente = venda.Cli_For.Ide.isNotEmpty() && venda.Cli_For.Ide.isNotEquals(clientePadraoIde) ? venda.Cli_For : original.Cli_For;
            changeClienteMovimento(troca, cliente, clienteComissionado: troca.ClienteComissionado1__Ide.isEmpty());
        }

        #endregion
    }
}
