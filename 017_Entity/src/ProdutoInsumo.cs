/*
 * Represents one line of a product composition: a referenced Produto, its quantity, a Tipo drawn
 * from TIPO, and disaggregation quantity and cost factors. The final quantity and cost are derived
 * on each read from those factors. They are then formatted with masks and decimal counts taken
 * from the referenced Produto, so that Produto must be present before any display getter runs. The
 * code and Guid properties have no storage of their own and write straight into that Produto. A
 * static helper turns a list of production items into fresh lines that carry only code, line
 * number and quantity.
 */
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;
using System.ComponentModel;


namespace Entity
{
    [Serializable]
    public class ProdutoInsumo
    {
        public Guid Ide { get; set; }
        public int Linha { get; set; }
        
        /// <summary>
        /// No backing field: the code lives on Produto, and the setter creates a Produto first when
        /// the current one is null, so assigning a code has somewhere to go.
        /// </summary>
        public string ProdutoInsumo__Codigo
        {
            get
            {
                return Produto.Codigo;
            }
            set
            {
                if(Produto == null) Produto = new Produto();
                Produto.Codigo = value;
            }
        }

        public Guid ProdutoComposicao__Ide { get; set; }
        /// <summary>
        /// Reads and writes Produto.Ide, so replacing Produto changes the value returned here.
        /// </summary>
        public Guid Produto__Ide
        {
            get => Produto.Ide;
            set => Produto.Ide = value;
        }

        public decimal Qtde { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Produto Produto { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public int Tipo { get; set; }

        public decimal PrecoPercentual { get; set; }
        public bool SaveWeb { get; set; }

        public decimal CustoPercentual { get; set; }

        /// <summary>
        /// Produto is created up front so the passthrough and formatting properties have an object
        /// to read; members not assigned here, such as Desagregacao__Custo and PrecoCalculado, stay
        /// at decimal zero.
        /// </summary>
        public ProdutoInsumo()
        {
            Ide = Guid.Empty;
            Linha = 0;
            Produto = new Produto();
            ProdutoComposicao__Ide = Guid.Empty;
            Qtde = decimal.Zero;
            DataAlteracao = Tool.getDefaultDateTime();
            Id = 0;
            Status = Util.Enumerators.Registro.Status.Inserido.toInt();
            Tipo = TIPO.NONE.toInt();
            Desagregacao__Qtde = decimal.Zero;
            SaveWeb = false;
            CustoPercentual = decimal.Zero;

        }

        /// <summary>
        /// Each alias below shares its target's number and repeats its Description, so a stored
        /// Tipo of 1 shows as Insumo whichever name set it.
        /// </summary>
        public enum TIPO
        {
            [Description("")]NONE = 0,
            [Description("Insumo")]INSUMO = 1,
            [Description("Produto final")]PRODUTO_FINAL = 2,
            [Description("Perda")]PERDA = 3,
    [System.ComponentModel.Description("Insumo")] SAIDA = INSUMO,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("Insumo")] Insumo = INSUMO,
            [System.ComponentModel.Description("Perda")] Perda = PERDA,
            [System.ComponentModel.Description("Produto final")] ProdutoFinal = PRODUTO_FINAL,
        }

        public decimal Desagregacao__Qtde { get; set; }
        public decimal Desagregacao__Custo { get; set; }

        public decimal getQtdeProdutoFinal
        {
            get
            {
                // With a nonzero disaggregation factor the quantity goes through calcValorDesconto
                // with 2 decimals and MidpointRounding.ToEven; a zero factor returns Qtde
                // untouched.
                return Desagregacao__Qtde.isNotZero() ?
                    Qtde.calcValorDesconto(Desagregacao__Qtde, 2, MidpointRounding.ToEven) : Qtde;
            }
        }

        public decimal getCustoProdutoFinal
        {
            get
            {
                // Unlike the quantity, the cost passes Desagregacao__Custo to calcValorDesconto
                // even when it is zero.
                return CustoPercentual.calcValorDesconto(Desagregacao__Custo, 2, MidpointRounding.ToEven);
            }
        }

        public string getStringQtdeProdutoFinal
        {
            get
            {
                return getQtdeProdutoFinal.ToString(Produto.getMaskQtde);
            }
        }

        public string getStringCustoProdutoFinal
        {
            get
            {
                return getCustoProdutoFinal.ToString(Produto.getMaskValor);
            }
        }

        public string getQtde
        {
            get
            {
                return Qtde.toStringFormat(Produto.Qtde_Decimal);
            }
        }

        public string getCustoTotal
        {
            get
            {
                // Example: Custo1 2.50 times a final quantity of 4 gives 10.00, formatted to the
                // product's price decimals.
                return (Produto.Custo1 * getQtdeProdutoFinal).toStringFormat(Produto.Preco_Decimal);
            }
        }

        public bool isInsumo()
        {
            // Compares the raw int with 1, so a line whose Tipo was set through SAIDA or Insumo
            // also counts.
            return Tipo.Equals(TIPO.INSUMO.toInt());
        }
        
        public ProdutoComposicao ProdutosComposicao { get; set; }

        public string getTipo
        {
            get
            {
                return ((TIPO)Tipo).toStringDescription();
            }
        }

        /// <summary>
        /// Each source item becomes a new line in the same order, carrying only its code, Linha and
        /// Qtde; everything else keeps constructor defaults (Tipo NONE, Status Inserido, empty
        /// Guids). An empty input gives an empty list.
        /// </summary>
        public static List<ProdutoInsumo> geraListaByListComposicaoInsumo(List<ProducaoProduto> listInsumosFabricacao)
        {
            List<ProdutoInsumo> list = new List<ProdutoInsumo>();

            foreach(ProducaoProduto insumo in listInsumosFabricacao)
            {
                ProdutoInsumo insumoForCompare = new ProdutoInsumo();
                insumoForCompare.ProdutoInsumo__Codigo = insumo.ProducaoProduto__Codigo;
                insumoForCompare.Linha = insumo.Linha;
                insumoForCompare.Qtde = insumo.Qtde;
                list.Add(insumoForCompare);
            }

            return list;
        }

        public decimal PrecoCalculado { get; set; }
        /// <summary>
        /// The input's cost in the composition windows: its unit cost times its final quantity, as
        /// getCustoTotal (the cost share of the estimated cost for a disaggregation).
        /// </summary>
        public decimal CustoCalculado => (Produto.Custo1 * getQtdeProdutoFinal).getRound(Produto.Preco_Decimal);
    }
}
