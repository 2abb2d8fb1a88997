/*
 * Prints the header, exchange, receivables and item sections of a ticket from a print layout. Each
 * section takes the layout's active fields for one group and sorts them by Linha, then Posicao. It
 * joins the texts of fields that share a line and calls printDefault once, when it reaches the
 * last field of that line. In the header, named custom fields are sent to their own printers
 * instead, for payment summaries, barcodes, QR codes, logos, fiscal text and credit figures.
 * Products print a column header, then each item followed by its insumos (each with its own
 * add-ons) and then the item's add-ons.
 */
using DAL;
using Entity;
using Muxx.Lib;
using System;
using System.Collections.Generic;
using static Entity.Movimento_Produto;
using System.Linq;
using static Entity.LayoutImpressaoField;
using CUSTOM_FIELDS = Entity.LayoutImpressao.CUSTOM_FIELDS;
using BLL.NFe.XML;
using static Entity.Movimento;
using Zen.Barcode;
using System.Drawing.Printing;
using Util.Extensions;

namespace BLL
{
    public partial class TicketBLL : PrintDocument
    {
        #region Impressão

        #region Cabeçalho
        /// <summary>
        /// Handles one header field. A custom name listed below goes to its own printer and leaves
        /// texto untouched. Any other field adds its text to the shared static texto, and
        /// currentLine tracks the line being built. The fields argument is the full ordered list of
        /// the group; it is used only to decide whether another field still follows on the same
        /// line.
        /// </summary>
        private static void printCabecalhoOrRodapeFields(Movimento selObj, LayoutImpressaoField field, List<LayoutImpressaoField> fields)
        {

            // Names are compared with exact, case-sensitive Equals against the enum member names,
            // and the first match wins. The NFC-e and CF-e formatted-key fields both call
            // printChaveAcessoFormatada with false, so they print the same way.
            if (field.Nome.Equals(CUSTOM_FIELDS.RESUMO_PAGAMENTO.ToString()))
                printResumoPagamento(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.FORMA_PAGAMENTO_MARCADA_IMPRESSAO.ToString()))
                printFormaPagamentoMarcadaImpressao(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR.ToString()))
                printChaveAcessoCodebar(selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.PARCELAS_CODEBAR.ToString()))
                printParcelasCodebar(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.DETALHAR_PAGAMENTOS.ToString()))
                printDetalharPagamento(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.SEQUENCIA_CODEBAR.ToString()))
                printSequenciaCodebar(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.ID_CODEBAR.ToString()))
                printIdCodebar(field, selObj);

            else if (field.Nome.Equals(CUSTOM_FIELDS.PARTNER_LOGO.ToString()))
                printPartnerLogo();
            else if (field.Nome.Equals(CUSTOM_FIELDS.MELLETIA_LOGO.ToString()))
                printMelleTiaLogo();
            else if (field.Nome.Equals(CUSTOM_FIELDS.FILIAL_LOGO.ToString()))
                printFilialLogo(selObj.Filial.Codigo);

            else if (field.Nome.Equals(CUSTOM_FIELDS.URL_CONSULTA_NFCE.ToString()))
                printUrlConsultaNfce(selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_NFCE.ToString()))
                printChaveAcessoFormatada(selObj, false);
            else if (field.Nome.Equals(CUSTOM_FIELDS.EMISSAO_NORMAL_CONTINGENCIA_NFCE.ToString()))
                printTipoEmissaoNfce(selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.QR_CODE_NFCE.ToString()))
                printQrCode(NfBLL.getURL_QRCode(selObj), Login.get.Filial.NFCe_Tam_QrCode);
            else if (field.Nome.Equals(CUSTOM_FIELDS.QR_CODE_MAIS_INFOS.ToString()))
                printQrCodeNfceMaisInfos(selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.MENSAGEM_FISCO.ToString()))
                printMensagemFisco(selObj);

            else if (field.Nome.Equals(CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR_CFE.ToString()))
                printBarCodeCfe(selObj, false);
            else if (field.Nome.Equals(CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR_CFE_CANCELAMENTO.ToString()))
                printBarCodeCfe(selObj, true);
            else if (field.Nome.Equals(CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_CFE.ToString()))
                printChaveAcessoFormatada(selObj, false);
            else if (field.Nome.Equals(CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_CFE_CANCELAMENTO.ToString()))
                printChaveAcessoFormatada(selObj, true);
            else if (field.Nome.Equals(CUSTOM_FIELDS.INFO_CANCELAMENTO_CFE.ToString()))
                printInfoCancelamentoCfe(selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.QR_CODE_CFE.ToString()))
                printQrCode(CFeBLL.getURL_QRCode(selObj, false), Entity.Login.get.Filial.CFeTamQrCode);
            else if (field.Nome.Equals(CUSTOM_FIELDS.QR_CODE_CFE_CANCELAMENTO.ToString()))
                printQrCodeCancelamentoCfe(selObj);

            else if (field.Nome.Equals(CUSTOM_FIELDS.CREDITO_CLIENTE.ToString()))
                printCreditoCliente(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.RECEITUARIO.ToString()))
                printReceituario(selObj);

            else if (field.Nome.Equals(CUSTOM_FIELDS.SALDO_DEVEDOR.ToString()))
                printSaldoDevedor(field, selObj.Cli_For);
            else if (field.Nome.Equals(CUSTOM_FIELDS.LimiteCreditoDisponivelMenosVendaAtual.ToString()))
                printLimiteCreditoDisponivelMenosVendaAtual(field, selObj);
            else if (field.Nome.Equals(CUSTOM_FIELDS.LimiteCreditoUtilizadoMaisVendaAtual.ToString()))
                printLimiteCreditoUtilizadoMaisVendaAtual(field, selObj);

            else if (field.Linha > currentLine)
            {
                texto = field.getTexto(selObj);
                currentLine = field.Linha;
            }
            else
                texto += field.getTexto(selObj);

            // Must hold every name handled by the dispatch chain above. A custom name added to the
            // chain but not here would also trigger printDefault with whatever texto currently
            // holds. It would also count as a following field and hold back the print of ordinary
            // fields on its line. The list is rebuilt on every call.
            var listFieldsForNotContinueCase = new List<string>()
            {
                CUSTOM_FIELDS.RESUMO_PAGAMENTO.ToString(),
                CUSTOM_FIELDS.FORMA_PAGAMENTO_MARCADA_IMPRESSAO.ToString(),
                CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR.ToString(),
                CUSTOM_FIELDS.PARCELAS_CODEBAR.ToString(),
                CUSTOM_FIELDS.DETALHAR_PAGAMENTOS.ToString(),
                CUSTOM_FIELDS.SEQUENCIA_CODEBAR.ToString(),
                CUSTOM_FIELDS.ID_CODEBAR.ToString(),
                CUSTOM_FIELDS.PARTNER_LOGO.ToString(),
                CUSTOM_FIELDS.MELLETIA_LOGO.ToString(),
                CUSTOM_FIELDS.FILIAL_LOGO.ToString(),
                CUSTOM_FIELDS.URL_CONSULTA_NFCE.ToString(),
                CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_NFCE.ToString(),
                CUSTOM_FIELDS.EMISSAO_NORMAL_CONTINGENCIA_NFCE.ToString(),
                CUSTOM_FIELDS.QR_CODE_NFCE.ToString(),
                CUSTOM_FIELDS.QR_CODE_MAIS_INFOS.ToString(),
                CUSTOM_FIELDS.MENSAGEM_FISCO.ToString(),
                CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR_CFE.ToString(),
                CUSTOM_FIELDS.CHAVE_ACESSO_CODEBAR_CFE_CANCELAMENTO.ToString(),
                CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_CFE.ToString(),
                CUSTOM_FIELDS.CHAVE_ACESSO_FORMATADA_CFE_CANCELAMENTO.ToString(),
                CUSTOM_FIELDS.INFO_CANCELAMENTO_CFE.ToString(),
                CUSTOM_FIELDS.QR_CODE_CFE.ToString(),
                CUSTOM_FIELDS.QR_CODE_CFE_CANCELAMENTO.ToString(),
                CUSTOM_FIELDS.CREDITO_CLIENTE.ToString(),
                CUSTOM_FIELDS.RECEITUARIO.ToString(),
                CUSTOM_FIELDS.SALDO_DEVEDOR.ToString(),
                CUSTOM_FIELDS.LimiteCreditoUtilizadoMaisVendaAtual.ToString(),
                CUSTOM_FIELDS.LimiteCreditoDisponivelMenosVendaAtual.ToString()
            };

            // Prints the accumulated line only when this field is the last one on its line,
            // meaning no other field on the same Linha has a higher Posicao. Fields at positions
            // 1, 2 and 3 of line 4 therefore give one printDefault call, made at position 3, with
            // all three texts joined. Custom fields never reach printDefault here and print
            // themselves, so they do not count as a field that follows.
            if (!fields.Any(i => i.Linha == field.Linha && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide) && !listFieldsForNotContinueCase.Contains(i.Nome))
                && !listFieldsForNotContinueCase.Any(i => i.Equals(field.Nome)))
                printDefault(texto, field);
        }

        /// <summary>
        /// Selects the active CABECALHO fields, sorted by Linha and then Posicao, and passes each
        /// one to the dispatcher in that order. The line-joining logic depends on this ascending
        /// order.
        /// </summary>
        private static void printCabecalho(Movimento selObj, PrintPageEventArgs e = null)
        {
            var fields = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals(LayoutImpressao.GRUPO.CABECALHO.toInt()))
                .OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

            currentLine = 0;
            texto = string.Empty;

            foreach (var field in fields)
                printCabecalhoOrRodapeFields(selObj, field, fields);
        }
        #endregion

        #region Troca
        /// <summary>
        /// Prints an exchange block: TROCA_CAB fields for the exchange movement, then the TROCA
        /// fields repeated for each of its entry or exit products.
        /// </summary>
        private static void printTroca(Movimento selObj)
        {
            var movTroca = new Movimento();

            // Nothing prints when no exchange movement is linked, that is, when Troca__Ide is
            // Guid.Empty.
            if (!selObj.Troca__Ide.Equals(Guid.Empty))
            {
                // All fields in this block read from the loaded exchange movement, not from
                // selObj.
                movTroca = MovimentoBLL.get(selObj.Troca__Ide);

                var fields = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals(LayoutImpressao.GRUPO.TROCA_CAB.toInt()))
                .OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

                // Uses local line and text, so the shared header state is neither read nor changed
                // here.
                var line = 0;
                var texto = string.Empty;

                foreach (var field in fields)
                {
                    if (field.Linha > line)
                    {
                        texto = field.getTexto(movTroca);
                        line = field.Linha;
                    }
                    else
                        texto += field.getTexto(movTroca);

                    // The same last-on-line test as the header, but without the custom-name
                    // exclusions, so every field on the line counts.
                    if (!fields.Any(i => i.Linha == field.Linha && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide)))
                        printDefault(texto, field);
                }

                // The group changes to TROCA, and these fields are evaluated against each product
                // rather than the movement.
                fields = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals(LayoutImpressao.GRUPO.TROCA.toInt()))
                .OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

                line = 0;
                texto = string.Empty;

                // Prints the TROCA fields once for each entry or exit product of the
                // exchange.
                foreach (var item in movTroca.ProdutosOnlyEntradaSaida)
                {
                    line = 0;
                    texto = string.Empty;

                    foreach (var field in fields)
                    {
                        if (field.Linha > line)
                        {
                            texto = field.getTexto(item);
                            line = field.Linha;
                        }
                        else
                            texto += field.getTexto(item);

                        if (!fields.Any(i => i.Linha == field.Linha && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide)))
                            printDefault(texto, field);
                    }
                }
            }
        }
        #endregion

        #region Itens Recebíveis
        /// <summary>
        /// Prints the receivables summary from the ITENS_RECEBIVEIS_CABECALHO group, then repeats the
        /// RECEBIVEIS fields for each FinanceiroConta entry.
        /// </summary>
        private static void printItensRecebiveis(Financeiro_CaixaWrapper selObj)
        {
            // Header part, evaluated against the wrapper itself.
            var fields = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals(LayoutImpressao.GRUPO.ITENS_RECEBIVEIS_CABECALHO.toInt()))
                .OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

            var line = 0;
            var texto = string.Empty;

            foreach (var field in fields)
            {
                if (field.Linha > line)
                {
                    texto = field.getTexto(selObj);
                    line = field.Linha;
                }
                else
                    texto += field.getTexto(selObj);

                // Linha.Equals here gives the same test as == in the other sections.
                if (!fields.Any(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide)))
                    printDefault(texto, field);
            }

            fields = layout.FieldsOnlyAtivo().Where(i => i.Grupo.Equals(LayoutImpressao.GRUPO.RECEBIVEIS.toInt()))
                .OrderBy(i => i.Linha).ThenBy(i => i.Posicao).ToList();

            line = 0;
            texto = string.Empty;

            // Each account entry prints the full RECEBIVEIS layout, evaluated against that entry.
            foreach (var item in selObj.FinanceiroConta)
            {
                // Per-entry reset, for the same reason as the per-product reset in the exchange
                // block.
                line = 0;
                texto = string.Empty;

                foreach (var field in fields)
                {
                    if (field.Linha > line)
                    {
                        texto = field.getTexto(item);
                        line = field.Linha;
                    }
                    else
                        texto += field.getTexto(item);

                    if (!fields.Any(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide)))
                        printDefault(texto, field);
                }
            }
        }
        #endregion

        #region Itens Movimentados

        #region Cabeçalho
        /// <summary>
        /// Prints one column-header group against the movement. The caller must pass fields already
        /// sorted by Linha and then Posicao, as listLayoutFieldsOrderedByGrupo returns them. A new
        /// line is detected only when Linha increases.
        /// </summary>
        private static void printCabecalhoItens(List<LayoutImpressaoField> fields, Movimento selObj)
        {
            var line = 0;
            var texto = string.Empty;

            foreach (var field in fields)
            {
                if (field.Linha > line)
                {
                    texto = field.getTexto(selObj);
                    line = field.Linha;
                }
                else
                    texto += field.getTexto(selObj);

                if (!fields.Any(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide)))
                    printDefault(texto, field);
            }
        }
        #endregion

        #region Conteúdo
        /// <summary>
        /// Same line-joining as the column header, but each field takes its text from one product
        /// line. The caller calls it once per product.
        /// </summary>
        private static void printConteudoItens(List<LayoutImpressaoField> fields, Movimento_Produto obj)
        {
            var line = 0;
            var texto = string.Empty;

            foreach (var field in fields)
            {
                if (field.Linha > line)
                {
                    texto = field.getTexto(obj);
                    line = field.Linha;
                }
                else
                    texto += field.getTexto(obj);

                if (!fields.Any(i => i.Linha.Equals(field.Linha) && i.Posicao > field.Posicao && !i.Ide.Equals(field.Ide)))
                    printDefault(texto, field);
            }
        }
        #endregion

        #region Produtos

        /// <summary>
        /// An empty list prints nothing, not even the column header. Otherwise the header prints
        /// once, and then each item is printed followed by its insumos and then its add-ons.
        /// </summary>
        private static void printProdutos(List<Movimento_Produto> itens, Movimento selObj)
        {
            if (itens.Any())
            {
                var fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.ITEMS_CAB);
                printCabecalhoItens(fields, selObj);

                fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.ITENS);
                foreach (var item in itens)
                {
                    printConteudoItens(fields, item);

                    // Insumos come before add-ons, and each insumo prints its own add-ons right
                    // after itself.
                    printInsumos(item, selObj);
                    printAdicionais(item, selObj);
                }
            }
        }
        #endregion

        #region Serviços
        /// <summary>
        /// Prints services with their own header and item groups, with no insumo or add-on blocks.
        /// </summary>
        private static void printServicos(List<Movimento_Produto> itens, Movimento selObj)
        {
            if (itens.Any())
            {
                var fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.ServicosCabecalho);
                printCabecalhoItens(fields, selObj);

                fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.Servicos);
                foreach (var item in itens)
                    printConteudoItens(fields, item);
            }
        }
        #endregion

        #region Insumos

        /// <summary>
        /// Shows the block when the insumo is manufactured with an editable composition, or when
        /// any uncancelled product points to it through Relacionado__Ide. In the first case the
        /// header prints even if there are no related products.
        /// </summary>
        private static void printAdicionaisInsumos(Movimento_Produto item, Movimento selObj)
        {
            if ((item.Produto.Fabricado && item.Composicao.AlterarComposicao) || selObj.ProdutosNaoCancelados.Any(i => i.Relacionado__Ide.Equals(item.Ide)))
            {
                var fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.ADICIONAIS_INSUMOS_CAB);
                printCabecalhoItens(fields, selObj);

                fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.ADICIONAIS_INSUMOS);
                // Takes every uncancelled product related to this insumo, whatever its Tipo.
                var adicionais = selObj.ProdutosNaoCancelados.Where(i => i.Relacionado__Ide.Equals(item.Ide)).ToList();

                foreach (var adicional in adicionais)
                    printConteudoItens(fields, adicional);
            }
        }

        /// <summary>
        /// The same trigger as the insumo add-ons, but the related-product test only counts insumo
        /// types. The header can print with an empty list when the item is manufactured with an
        /// editable composition.
        /// </summary>
        private static void printInsumos(Movimento_Produto item, Movimento selObj)
        {
            if ((item.Produto.Fabricado && item.Composicao.AlterarComposicao) || isNaoCanceladoAndInsumo(item, selObj))
            {
                var fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.INSUMOS_CAB);
                printCabecalhoItens(fields, selObj);

                fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.INSUMOS);
                // Only related products whose Tipo is one of the insumo descriptions are listed.
                var insumos = selObj.ProdutosNaoCancelados.Where(i => i.Relacionado__Ide.Equals(item.Ide) && isItemInAreaInsumo(i.Tipo)).ToList();

                foreach (var insumo in insumos)
                {
                    printConteudoItens(fields, insumo);
                    // Goes one level down: the add-ons of each insumo are printed, but insumos of
                    // insumos are not.
                    printAdicionaisInsumos(insumo, selObj);
                }
            }
        }
        #endregion

        #region Adicionais
        /// <summary>
        /// Both checks must pass: the item has uncancelled add-ons, and the movement holds an
        /// uncancelled related product for which isAdicional is true. The printed rows come from
        /// item.AdicionaisNaoCancelados.
        /// </summary>
        private static void printAdicionais(Movimento_Produto item, Movimento selObj)
        {
            if (item.AdicionaisNaoCancelados.Any() && selObj.ProdutosNaoCancelados.Any(i => i.Relacionado__Ide.Equals(item.Ide) && i.isAdicional()))
            {
                var fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.AdicionaisCabecalho);
                printCabecalhoItens(fields, selObj);

                fields = listLayoutFieldsOrderedByGrupo(layout, LayoutImpressao.GRUPO.Adicionais);
                var adicionais = item.AdicionaisNaoCancelados;

                foreach (var adicional in adicionais)
                    printConteudoItens(fields, adicional);
            }
        }
        #endregion

        #endregion
        #endregion

        #region Auxiliares

        #region Insumos

        /// <summary>
        /// Built again on each access. Tipo values are compared with the description strings of the
        /// three insumo types, so a Tipo must match a description exactly to count.
        /// </summary>
        private static List<string> tiposItemAreaInsumos => new List<string>()
        {
            TIPO.INSUMO_CORTESIA.toStringDescription(),
            TIPO.INSUMO_SEM_CONTROLE_ESTOQUE.toStringDescription(),
            TIPO.INSUMO_BAIXAR_ESTOQUE.toStringDescription()
        };

        private static bool isItemInAreaInsumo(string tipo) => tiposItemAreaInsumos.Contains(tipo);

        private static bool isItemNotInAreaInsumo(string tipo) => !isItemInAreaInsumo(tipo);

        /// <summary>
        /// True when at least one uncancelled product in the movement is linked to the item through
        /// Relacionado__Ide and has an insumo Tipo.
        /// </summary>
        private static bool isNaoCanceladoAndInsumo(Movimento_Produto item, Movimento movimento) =>
            movimento.ProdutosNaoCancelados.Any(i => i.Relacionado__Ide.Equals(item.Ide) && isItemInAreaInsumo(i.Tipo));

        #endregion

        #region Layout
        /// <summary>
        /// Active fields of one group sorted by Linha and then Posicao. This is the same query the
        /// header, exchange and receivables sections write inline.
        /// </summary>
        private static List<LayoutImpressaoField> listLayoutFieldsOrderedByGrupo(LayoutImpressao layout, LayoutImpressao.GRUPO grupo) => layout.FieldsOnlyAtivo()
                    .Where(i => i.Grupo.Equals(grupo.toInt()))
                    .OrderBy(i => i.Linha)
                    .ThenBy(i => i.Posicao)
                    .ToList();
        #endregion

        #endregion
    }
}
