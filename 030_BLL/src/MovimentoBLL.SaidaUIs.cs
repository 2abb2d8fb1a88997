using DAL.Repositorys;
using Entity;
using Entity.Parameter;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>Members the sales screens (Comercial/SaidaUIs) call.</summary>
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Reverses a sale as desefetivarSaidaTransaction does, first cancelling its card (TEF)
        /// payments with the progress shown on the processing window, once every refusal of the
        /// reversal has passed (a refused one cancels no card).
        /// </summary>
        public static async Task<Movimento> desefetivarSaidaTransactionAsync(Movimento movimento, Tela tela, TefProgressoParameter progressoParameter, bool pendenteCancelarIfood = false)
        {
            validDesefetivar(movimento, tela);
            getCaixaMovDesefetivar(movimento);
            foreach (Movimento_Financeiro mf in movimento.FinanceiroOnlyAtivos.Where(i => i.Movimento_TEF__Ide.isNotEmpty()))
                await BLL.Tef.CancelamentoVendaTefBLL.cancelarTEFAsync(mf, progressoParameter);

            return desefetivarSaidaTransaction(movimento, tela, pendenteCancelarIfood);
        }

        /// <summary>
        /// The product note child of a service order (the counterpart of
        /// getDadosNFParaMovServicoRelacionado); no child gives an empty record.
        /// </summary>
        public static Movimento getDadosNFParaMovRelacionado(Guid ide)
        {
            return new MovimentoRepository().getWithNF(
                    i => i.Mov.MovimentoRelacionadoPai__Ide == ide && i.Mov.Total_Produtos > i.Mov.TotalServico
                 )
                 ?? new Movimento();
        }

        /// <summary>The logged-in branch's service order of that number.</summary>
        public static Movimento getByNumeroOS(int numeroOS) => Movimento_OSBLL.getByCodigoOS(Login.get.Filial.Codigo, numeroOS);

        /// <summary>Refuses to open, on a sales screen, a movement that is not an exit.</summary>
        public static void isValidCarregarMovimentoTipoSaida(Movimento movimento)
        {
            if (!movimento.isSaida())
                throw new ExceptionFP("A sequência informada não é uma saída");
        }

        /// <summary>Refuses to open, on the adjustment/complementary note screen, any other movement.</summary>
        public static void isValidCarregarMovimentoTipoAjusteOuComplementar(Movimento movimento)
        {
            if (!movimento.isAjusteOuComplementarSaida() && !movimento.isAjusteOuComplementarEntrada())
                throw new ExceptionFP("A sequência informada não é uma nota de ajuste ou complementar");
        }

        /// <summary>Marks the items already posted to stock when the operation allows partial posting.</summary>
        public static void fillColorBaixaParcialEfetivado(Movimento movimento)
        {
            foreach (Movimento_Produto mp in movimento.Produtos)
                mp.setFlagColorForBaixaParcial(movimento.Operacao.Permite_Baixa_Parcial_Estoque);
        }
        /// <summary>
        /// Refuses, on the bridge server, a change to a movement made at a station (its changes
        /// come from there); deleting (isApagar) is refused in bridge mode at all, as cancelling
        /// is what undoes the station's pending activities.
        /// </summary>
        public static void isValidOperacoesBridge(Movimento movimento, bool isApagar = false)
        {
            if (isValidAlterarNoServidorMovimentoFeitoNaEstacao(movimento))
                throw new ExceptionFP("Operação bloqueada para movimentos gerados em modo bridge.");
            if (isApagar && Login.get.ModoBridge)
                throw new ExceptionFP("Em modo bridge o movimento não pode ser apagado, cancele-o.");
        }
        /// <summary>The most referenced documents (NFref) the NF-e layout takes.</summary>
        private const int MAX_NOTAS_REFERENCIADAS = 500;

        /// <summary>Refuses another referenced note once the note holds as many as the NF-e layout takes.</summary>
        public static void isValidAdicionarMaisNotasReferenciadas(Movimento movimento)
        {
            if (movimento.DocumentosReferenciadosOnlyAtivos.Count >= MAX_NOTAS_REFERENCIADAS)
                throw new ExceptionFP($"A nota já possui o máximo de {MAX_NOTAS_REFERENCIADAS} notas referenciadas");
        }

        /// <summary>The adjustment/complementary note's observation names the notes it refers to.</summary>
        public static void criarObservacaoNFeAjusteEComplementar(Movimento movimento) =>
            movimento.Observacao = movimento.DescricaoNotasReferenciadas();
        /// <summary>Only an authorized, not yet cancelled NF-e can be cancelled.</summary>
        public static void isValidCancelarNFe(Movimento movimento)
        {
            if (movimento.Dados_NFe.Cancelado)
                throw new ExceptionFP("A NF-e já está cancelada");
            if (movimento.Dados_NFe.isNotAutorizada())
                throw new ExceptionFP("Somente uma NF-e autorizada pode ser cancelada");
        }
        /// <summary>Readies a cleared movement for an exit with the default operation and salesperson.</summary>
        public static void clearMovimentoToSaida(Movimento movimento, Operacao operacaoPadrao, Funcionario vendedorPadrao)
        {
            movimento.Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription();
            movimento.Operacao = operacaoPadrao;
            movimento.Vendedor = vendedorPadrao;
        }
        /// <summary>
        /// An exchange refers to the fiscal document (NF-e, NFC-e or CF-e) of the sale it takes
        /// items from; a sale without one adds nothing.
        /// </summary>
        public static void addChaveDfeReferenciaTroca(Movimento troca, Movimento venda)
        {
            string chave = new[] { venda.Dados_NFe.Chave_Acesso, venda.NFCe.Chave_Acesso, venda.CFe.Chave_Acesso }.FirstOrDefault(i => i.isNotEmpty());
            if (chave.isEmpty()) return;
            addDocumentoReferenciado(troca, new MovimentoDocumentoReferenciado
            {
                Tipo = (int)MovimentoDocumentoReferenciado.TIPO_MODELO_REFERENCIADO.NFE,
                ChaveAcesso = chave,
                Modelo = chave.Substring(20, 2) // the model's digits in the access key
            });
        }
        /// <summary>
        /// The profit analysis prices the selected items (by Ide) at their unit cost plus the
        /// markup, in cents, as the screen does for one item.
        /// </summary>
        public static void calculateMarkupParaMovimento(List<Guid> ides, Movimento movimento, decimal markupPerc) =>
            alteraPrecoAnaliseLucro(ides, movimento, mp => mp.getCusto_Unit.calcPrecoByMarkup(markupPerc, 2, TipoArredondamento.REGRAS_ANTIGA));

        /// <summary>As calculateMarkupParaMovimento, from a margin (five decimals, as the screen).</summary>
        public static void calculateMargemParaMovimento(List<Guid> ides, Movimento movimento, decimal margemPerc) =>
            alteraPrecoAnaliseLucro(ides, movimento, mp => mp.getCusto_Unit.calcPrecoByMargem(margemPerc, 5, TipoArredondamento.REGRAS_ANTIGA));

        /// <summary>Each selected item gets its new unit price, then its totals and taxes as the screen recomputes one row; then the sale's totals.</summary>
        private static void alteraPrecoAnaliseLucro(List<Guid> ides, Movimento movimento, Func<Movimento_Produto, decimal> preco)
        {
            foreach (Movimento_Produto mp in movimento.ProdutosOnlyEntradaSaida.Where(i => ides.Contains(i.Ide)))
            {
                mp.Valor_Unit = preco(mp);
                mp.calcTotaisParaAnaliseLucro();
                new ImpostoBLL.CalculadoraImpostoStrategyBLL().calcularImposto(movimento, mp);
                mp.calcTotaisParaAnaliseLucro();
            }
            movimento.calcTotais();
        }
        /// <summary>
        /// An exchange opens with a return operation set and, unless the caller has already
        /// checked it, the user's permission to insert exchanges (items are added only while the
        /// sale is open).
        /// </summary>
        public static void isValidOpenTroca(Movimento original, Operacao operacaoDevolucao, bool skipValidPermissao)
        {
            if (!skipValidPermissao)
                PermissionValidatorBLL.valPermissao(Tela.Troca_Simplificada, TipoPermissionEnumerator.Gravar);
            if (operacaoDevolucao == null || operacaoDevolucao.Ide.isEmpty())
                throw new ExceptionFP("Informe a operação padrão de devolução nas configurações");
        }
    }
}
