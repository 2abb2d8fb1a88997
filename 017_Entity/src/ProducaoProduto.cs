/*
 * Represents one material line of a production run, either an input or a loss, marked by a
 * one-letter Tipo string, with its quantity, cost share and links to its product and production.
 * Display values and costs are derived on each read from Qtde, Desagregacao__Qtde,
 * Desagregacao__Custo and CustoPercentual, using Util.Extensions helpers.
 * geraListaByListComposicaoInsumo builds these lines from a product composition's active items,
 * copying each item's data and giving every line the composition's estimated quantity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class ProducaoProduto
    {
        public enum TIPO
        {
            /// <summary>
            /// Tipo stores the Description letter, not the number, and isInsumo and isPerda compare
            /// against that letter. The alias members share value and letter with INSUMO and PERDA,
            /// so whichever name a value resolves to gives the same letter.
            /// </summary>
            [System.ComponentModel.Description("I")]
            INSUMO = 73,

            [System.ComponentModel.Description("P")]
            PERDA = 80,
            // The names the Estoque screens use for the same values.
            [System.ComponentModel.Description("I")] PRODUCAO_INSUMO = INSUMO,
            [System.ComponentModel.Description("P")] PRODUCAO_INSUMO_PERDA = PERDA,
        }

        [Key]
        public Guid Ide { get; set; }
        public Guid Producao__Ide { get; set; }
        public int Linha { get; set; }

        #region PROPRIEDADES DE PRODUTO

        /// <summary>
        /// The getter reads Produto without a check, while the setter first creates a Produto when
        /// it is null.
        /// </summary>
        public String ProducaoProduto__Codigo
        {
            get
            {
                return this.Produto.Codigo;
            }
            set
            {
                if (this.Produto == null) this.Produto = new Produto();
                this.Produto.Codigo = value;
            }
        }
        /// <summary>
        /// Both accessors need Produto to be non-null.
        /// </summary>
        public Guid Produto__Ide
        {
            get
            {
                return this.Produto.Ide;
            }
            set
            {
                this.Produto.Ide = value;
            }
        }

        #endregion
        public decimal Qtde { get; set; }
        public String Tipo { get; set; }

        public int Id { get; set; }

        public Produto Produto { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public decimal CustoPercentual { get; set; }

        public bool SaveWeb { get; set; }

        public ProducaoProduto()
        {
            this.Ide = Guid.Empty;
            this.Produto = new Produto();
            this.Producao__Ide = Guid.Empty;
            this.Linha = 0;
            this.Qtde = 0;
            this.Tipo = String.Empty;

            this.DataAlteracao = Util.Tool.getDefaultDateTime();

            this.Id = 0;
            this.Status = Util.Enumerators.Registro.Status.ACTIVE.toInt();
            this.Desagregacao__Qtde = decimal.Zero;
            this.CustoPercentual = decimal.Zero;
            this.SaveWeb = false;
        }
        public decimal Desagregacao__Qtde { get; set; }

        public decimal Desagregacao__Custo { get; set; }

        /// <summary>
        /// Reading derives the final quantity from Qtde and Desagregacao__Qtde through the
        /// extension helpers with argument 2. Writing sets Qtde from Desagregacao__Qtde and the
        /// given value, so this property has no storage of its own and changes Qtde.
        /// </summary>
        public decimal getQtdeProdutoFinal
        {
            get
            {
                return this.Qtde.calcValorDesconto(Desagregacao__Qtde, 2);
            }
            set
            {
                this.Qtde = Desagregacao__Qtde.getPercentual_Do_Valor(value, 2);
            }
        }

        public string getStringQtdeProdutoFinal
        {
            get
            {
                return this.getQtdeProdutoFinal.ToString(this.Produto.getMaskQtde);
            }
        }

        public decimal getCustoUnitCalculado
        {
            get
            {
                // Returns zero when the final quantity is zero instead of dividing by it.
                // Otherwise it spreads the cost built from Desagregacao__Custo and CustoPercentual
                // over the final quantity, which is recomputed on each use.
                return this.getQtdeProdutoFinal.isZero() ? decimal.Zero : Desagregacao__Custo.calcSomaPercValor(this.CustoPercentual, 5) / this.getQtdeProdutoFinal;
            }
        }

        public String getQtde
        {
            get
            {
                return this.Qtde.ToString(this.Produto.getMaskQtde);
            }
        }

        public bool isInsumo()
        {
            return this.Tipo.Equals(TIPO.INSUMO.toStringDescription());
        }

        public bool isPerda()
        {
            return this.Tipo.Equals(TIPO.PERDA.toStringDescription());
        }

        public String getCustoTotal
        {
            get
            {
                // "n2" formats with two decimals and the group separators of the current culture.
                return (this.Produto.Custo1 * this.Qtde).ToString("n2");
            }
        }

        public String getCustoTotalProdutoFinal
        {
            get
            {
                return (this.Produto.Custo1 * this.getQtdeProdutoFinal).ToString("n2");
            }
        }

        public String getCustoTotalProdutoFinalCalculado
        {
            get
            {
                return (this.getCustoUnitCalculado * this.getQtdeProdutoFinal).ToString("n2");
            }
        }

        public static List<ProducaoProduto> geraListaByListComposicaoInsumo(ProdutoComposicao composicao)
        {
            //CRIA LISTA DE PRODUTOS DA PRODUÇÃO
            List<ProducaoProduto> produtos = new List<ProducaoProduto>() { };

            // Only ItensAtivos are copied, so a composition with no active items gives an empty
            // list.
            foreach (ProdutoInsumo itemComposicao in composicao.ItensAtivos)
            {
                //ADICIONA O ITEM A LISTA
                ProducaoProduto producaoProduto = new ProducaoProduto();

                //SET A QTDE ESTIMADO POIS ELE IRA USAR ESSA PROPRIEADE PARA FAZER O CALCULO DE QUANTO CADA PRODUCAO TERA DE PRODUTO FINAL
                producaoProduto.Desagregacao__Qtde = composicao.QtdeEstimada;
                producaoProduto.ProducaoProduto__Codigo = itemComposicao.ProdutoInsumo__Codigo;
                producaoProduto.Produto__Ide = itemComposicao.Produto__Ide;
                producaoProduto.Linha = itemComposicao.Linha;
                producaoProduto.Qtde = itemComposicao.Qtde;
                producaoProduto.CustoPercentual = itemComposicao.CustoPercentual;
                // Assigning Produto here replaces the object that the code and Ide setters above
                // wrote into, so the line ends up with itemComposicao.Produto.
                producaoProduto.Produto = itemComposicao.Produto;
                // Any item Tipo other than the PERDA value becomes an input.
                producaoProduto.Tipo = itemComposicao.Tipo.Equals(ProdutoInsumo.TIPO.PERDA.toInt()) ? TIPO.PERDA.toStringDescription() : TIPO.INSUMO.toStringDescription();

                produtos.Add(producaoProduto);
            }

            return produtos;
        }

        /// <summary>
        /// A plain product, so custo 2.5 with qtde 4 gives 10.
        /// </summary>
        public static decimal getCustoTotalDesagregacao(decimal custo, decimal qtde)
        {
            return custo * qtde;
        }

    }
}
