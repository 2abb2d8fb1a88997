using EntityDroid.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace EntityDroid
{
    [Serializable]
    public class MovimentoProdutoDroid
    {
        /// <summary>
        /// Each member's numeric value is the char code of its letter, and toString() turns it back
        /// into that one-letter string, so value and Description must stay the same letter.
        /// </summary>
        public enum TIPO
        {
            [Description("E")]
            ENTRADA = 'E',
            [Description("I")]
            INDUSTRIA = 'I',
            [Description("S")]
            SAIDA = 'S',
            [Description("P")]
            PERDA = 'P',
            [Description("C")]
            CANCELADO = 'C',
            [Description("A")]
            ADICIONAL = 'A',
            [Description("D")]
            INDUSTRIA_CANCELADO = 'D',
            [Description("M")]
            MOVIDO = 'M',
            [Description("L")]
            INDUSTRIA_MOVIDO = 'L',
            [Description("O")]
            ADICIONAL_CANCELADO = 'O',
            [Description("N")]
            ADICIONAL_MOVIDO = 'N',
            [Description("T")]
            ENTRADA_ESTORNADO = 'T',
            [Description("B")]
            SAIDA_BAIXA_MANUAL = 'B',
            [Description("K")]
            COMBINADO = 'K',
            [Description("Q")]
            COMBINADO_CANCELADO = 'Q',
            [Description("Y")]
            COMBINADO_MOVIDO = 'Y',
            [Description("J")]
            KIT = 'J',
            [Description("X")]
            KIT_CANCELADO = 'X',
            [Description("W")]
            KIT_MOVIDO = 'W'
        }

        /// <summary>
        /// Também pode ser utilizado para um KIT
        /// </summary>
        public const string EXCEPTION_MOVIMENTO_PRODUTO_CANCELADO = "Este item está cancelado";

        /// <summary>
        /// Id do item lançado
        /// </summary>
        public Guid Ide { get; set; }

        /// <summary>
        /// <para>Enumerador: MovimentoProdutoDroid.TIPO</para>
        /// </summary>
        public string Tipo { get; set; }

        /// <summary>Id do movimento pai</summary>
        public MovimentoDroid Movimento_Origem { get; set; }

        /// <summary>
        /// <para>Valor_Preco_Alterado * Qtde</para>
        /// </summary>
        public decimal Valor_Total { get; set; }

        /// <summary>
        /// <para>Valor desconto</para>
        /// </summary>
        public decimal Desc_Valor { get; set; }

        /// <summary>valor do desconto/promoção no item</summary>
        public decimal Valor_Promocao { get; set; }

        /// <summary>Guarda as informações do produto (Ide e Nome)</summary>
        public ProdutoDroid Produto { get; set; }

        /// <summary>% de comissão</summary>
        public decimal Comissao { get; set; }

        /// <summary>
        /// Guarda os adicional de um item do movimento
        /// </summary>
        public List<MovimentoProdutoDroid> Adicionais { get; set; }

        /// <summary>
        /// Guarda os itens combinados de um item do movimento
        /// </summary>
        public List<MovimentoProdutoDroid> Combinacoes { get; set; }

        /// <summary>
        /// Guarda a lista de adicionais de um Kit que não estão com o tipo cancelado
        /// </summary>
        public List<MovimentoProdutoDroid> AdicionaisKitECombinadosNaoCancelados { get; set; }

        /// <summary>
        /// Conteúdo do campo "Complemento" do Movimento_Produto
        /// </summary>
        public string Complemento { get; set; }

        /// <summary>
        /// <para>0 = regular</para>
        /// <para>1 = + R$</para>
        /// <para>2 = - R$</para>
        /// <para>3 = + Q</para>
        /// <para>4 = - Q</para>
        /// <para>5 = Combinado +$</para>
        /// <para>6 = Combinado -$</para>
        /// <para>7 = Combinado +Q</para>
        /// <para>8 = Combinado -Q</para>
        /// </summary>
        public int Adicional__Tipo { get; set; }

        public decimal Qtde { get; set; }
        public int Linha { get; set; }

        /// <summary>
        /// These string properties are set from outside, not computed from Qtde or the prices.
        /// </summary>
        public string getQtde_strToGourmet { get; set; }
        public string getStrValor_UnitToGourmet { get; set; }
        public string getProdutoNomeToGourmet { get; set; }
        public string getStrValor_TotalGourmet { get; set; }
        public string getStringTipoAdicional { get; set; }
        public string getQtdeXValorAdicional { get; set; }
        public int Qtd_Combinacoes_Atual { get; set; }

        /// <summary>
        /// Tipo starts empty so the Equals checks below never run on null; Produto is created so
        /// its fields can be read without a null check.
        /// </summary>
        public MovimentoProdutoDroid()
        {
            Tipo = string.Empty;

            Produto = new ProdutoDroid();

            getQtde_strToGourmet = string.Empty;
            getStrValor_UnitToGourmet = string.Empty;
            getProdutoNomeToGourmet = string.Empty;
            getStrValor_TotalGourmet = string.Empty;
        }

        /// <summary>
        /// Only CANCELADO and INDUSTRIA_CANCELADO count; ADICIONAL_CANCELADO, COMBINADO_CANCELADO
        /// and KIT_CANCELADO return false here. Throws if Tipo was set to null.
        /// </summary>
        public bool isCancelado()
        {
            // toString() yields the char of the enum value, e.g. CANCELADO = 'C' gives "C",
            // matching the one-letter Tipo.
            return Tipo.Equals(TIPO.CANCELADO.toString())            
                || Tipo.Equals(TIPO.INDUSTRIA_CANCELADO.toString());
        }

        /// <summary>
        /// These compare against the Description letter rather than the char value; both give the
        /// same letter only while the two are kept equal.
        /// </summary>
        public bool isCombinado() => Tipo.Equals(TIPO.COMBINADO.toStringDescription());
        public bool isAdicional() => Tipo.Equals(TIPO.ADICIONAL.toStringDescription());
    }
}
