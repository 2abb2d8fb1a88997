/*
 * Builds the display lines of a point-of-sale ticket from three sources: a product movement, a
 * financial movement, or a bare total with a mode. Each constructor stores the chosen mode as an
 * integer in PDV_Mode and keeps every value as display text. The financial and total constructors
 * also turn several input cases into a shared mode with a fixed caption, so PDV_Mode can differ
 * from the mode passed in. The empty constructor gives neutral defaults, with a value of "0" and
 * an empty product movement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Movimento_Linha_PDV
    {
        /// <summary>
        /// PRODUTO_ENTRADA_SAIDA and venda are aliases of PRODUTO, so all three share the value 0
        /// and cannot be told apart once stored in PDV_Mode.
        /// </summary>
        public enum PDV_MODE { PRODUTO, FINANCEIRO, TOTAL, TROCO, FALTA, DEVOLUCAO_TOTALIZADOR, DESEFETIVADO, PRODUTO_DEVOLUCAO, DEVOLUCAO_TITULO, MODO_TROCA, NAO_RECEBIDO_DELIVERY, RecebidoDelivery, BaixadoDelivery, Cashback, TotalDesconto, Efetivado, PRODUTO_ENTRADA_SAIDA = PRODUTO, venda = PRODUTO }
        public Guid Ide { get; set; }
        public int PDV_Mode { get; set; }
        public string Linha { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }
        public string Qtde { get; set; }
        public string Unidade_Venda { get; set; }
        public string Valor_Unit { get; set; }
        public string Valor_Final { get; set; }
        public Movimento_Produto MovimentoProduto { get; set; }
        public string ValorUnitarioComDescontoTotal { get; set; }
        public string ValorPromocional { get; set; }

        public Movimento_Linha_PDV()
        {
            Ide = System.Guid.Empty;
            PDV_Mode = PDV_MODE.PRODUTO.toInt();
            Linha = string.Empty;
            Nome = Codigo = string.Empty;
            Qtde = string.Empty;
            Unidade_Venda = string.Empty;
            Valor_Unit = string.Empty;
            ValorUnitarioComDescontoTotal = string.Empty;
            Valor_Final = (0).ToString();
            MovimentoProduto = new Movimento_Produto();
            ValorPromocional = string.Empty;
        }

        /// <summary>
        /// Copies the display values from the product movement and keeps a reference to it in
        /// MovimentoProduto. Ide is taken from the movement, so the line and the movement share an
        /// identity.
        /// </summary>
        public Movimento_Linha_PDV(PDV_MODE mode, Movimento_Produto obj, string linha = "")
        {
            Ide = obj.Ide;
            PDV_Mode = mode.toInt();
            // An empty linha, which is the default, falls back to the movement's own line number.
            Linha = linha.isEmpty() ? obj.Linha.ToString() : linha;
            Codigo = obj.Produto.getCodigo_PadraoFilial;
            Nome = obj.getProdutoNomeWithComplemento;
            Qtde = obj.getQtde_str;
            Unidade_Venda = obj.Produto.Unidade.Codigo;
            Valor_Unit = obj.getStrValor_Unit;
            ValorUnitarioComDescontoTotal = obj.getStrValorUnitarioComDescontoTotal;
            Valor_Final = obj.Valor_Final.ToString();
            ValorPromocional = obj.formatValorPromocinoalForPdv();
            MovimentoProduto = obj;
        }

        /// <summary>
        /// Change, generated credit and money returned all become TROCO lines with fixed captions
        /// and no line number. Any other financial movement becomes a FINANCEIRO line with its own
        /// description and the given line number.
        /// </summary>
        public Movimento_Linha_PDV(Movimento_Financeiro obj, int linha)
        {
            if (obj.isTroco())
            {
                Nome = "TROCO";
                PDV_Mode = PDV_MODE.TROCO.toInt();
                Linha = string.Empty;
            }
            else if (obj.isGerarCredito())
            {
                Nome = "GERADO CREDITO";
                PDV_Mode = PDV_MODE.TROCO.toInt();
                Linha = string.Empty;
            }
            else if (obj.isDevolveDinheiro())
            {
                Nome = "DEVOLVIDO DINHEIRO";
                PDV_Mode = PDV_MODE.TROCO.toInt();
                Linha = string.Empty;
            }
            else
            {
                Nome = obj.getDescricaoForPdv();
                PDV_Mode = PDV_MODE.FINANCEIRO.toInt();
                Linha = linha.ToString();
            }
            Ide = obj.Ide;
            // A financial line has no quantity, unit, unit price or promotional price, so these
            // are blanked and only the amount is shown.
            ValorPromocional = Valor_Unit = Unidade_Venda = Qtde = string.Empty;
            Valor_Final = obj.Valor.ToString();
        }

        /// <summary>
        /// Modes whose lines show a caption with no amount. RecebidoDelivery is not in the list, so
        /// its lines still show the total.
        /// </summary>
        private List<PDV_MODE> ModeTitulos() => new List<PDV_MODE> { PDV_MODE.DESEFETIVADO, PDV_MODE.DEVOLUCAO_TITULO, PDV_MODE.NAO_RECEBIDO_DELIVERY, PDV_MODE.BaixadoDelivery, PDV_MODE.Efetivado };
        /// <summary>
        /// Sets a fixed caption for each mode. Some modes are stored under another one:
        /// DEVOLUCAO_TOTALIZADOR as FINANCEIRO, the three delivery modes as DEVOLUCAO_TITULO, and
        /// Cashback as FALTA. A mode with no branch, such as PRODUTO, sets neither value, so Nome
        /// stays null and PDV_Mode stays 0.
        /// </summary>
        public Movimento_Linha_PDV(PDV_MODE mode, decimal totalFinal, string linha = "", DateTime? horario = null)
        {
            if (mode.Equals(PDV_MODE.TOTAL))
            {
                Nome = "TOTAL";
                PDV_Mode = PDV_MODE.TOTAL.toInt();
            }
            else if (mode.Equals(PDV_MODE.FALTA))
            {
                Nome = "FALTA";
                PDV_Mode = PDV_MODE.FALTA.toInt();
            }
            else if (mode.Equals(PDV_MODE.TROCO))
            {
                Nome = "TROCO";
                PDV_Mode = PDV_MODE.TROCO.toInt();
            }
            else if (mode.Equals(PDV_MODE.DEVOLUCAO_TOTALIZADOR))
            {
                Nome = "TOTAL DEVOLVIDO";
                PDV_Mode = PDV_MODE.FINANCEIRO.toInt();
            }
            else if (mode.Equals(PDV_MODE.DESEFETIVADO))
            {
                // A null horario is inserted as nothing, giving "DESEFETIVADO - " with no time.
                // The same applies to the EFETIVADO caption.
                Nome = $"DESEFETIVADO - {horario}";
                PDV_Mode = PDV_MODE.DESEFETIVADO.toInt();
            }
            else if (mode.Equals(PDV_MODE.DEVOLUCAO_TITULO))
            {
                Nome = "DEVOLUÇÃO";
                PDV_Mode = PDV_MODE.DEVOLUCAO_TITULO.toInt();
            }
            else if (mode.Equals(PDV_MODE.MODO_TROCA))
            {
                Nome = "MODO TROCA ATIVO";
                PDV_Mode = PDV_MODE.MODO_TROCA.toInt();
            }
            else if (mode.Equals(PDV_MODE.NAO_RECEBIDO_DELIVERY))
            {
                Nome = "DELIVERY - NÃO RECEBIDO";
                PDV_Mode = PDV_MODE.DEVOLUCAO_TITULO.toInt();
            }
            else if (mode.Equals(PDV_MODE.RecebidoDelivery))
            {
                Nome = "DELIVERY - RECEBIDO";
                PDV_Mode = PDV_MODE.DEVOLUCAO_TITULO.toInt();
            }
            else if (mode.Equals(PDV_MODE.BaixadoDelivery))
            {
                Nome = "DELIVERY - FINALIZADO";
                PDV_Mode = PDV_MODE.DEVOLUCAO_TITULO.toInt();
            }
            else if (mode.Equals(PDV_MODE.Cashback))
            {
                Nome = "CASHBACK - GERADO";
                PDV_Mode = PDV_MODE.FALTA.toInt();
            }
            else if (mode.Equals(PDV_MODE.TotalDesconto))
            {
                Nome = "TOTAL DE DESCONTOS QUE VOCÊ ECONOMIZOU";
                PDV_Mode = PDV_MODE.TotalDesconto.toInt();
            }
            else if (mode.Equals(PDV_MODE.Efetivado))
            {
                Nome = $"EFETIVADO - {horario}";
                PDV_Mode = PDV_MODE.Efetivado.toInt();
            }
            Ide = System.Guid.Empty;
            Linha = linha;
            Qtde = Unidade_Venda = Valor_Unit = ValorPromocional = string.Empty;
            // The check uses the mode passed in, not the stored PDV_Mode. For example,
            // BaixadoDelivery with 50 gives an empty value, while RecebidoDelivery with 50 gives
            // "50", even though both are stored as DEVOLUCAO_TITULO.
            Valor_Final = ModeTitulos().Contains(mode) ? string.Empty : totalFinal.ToString();
        }
    }

}
