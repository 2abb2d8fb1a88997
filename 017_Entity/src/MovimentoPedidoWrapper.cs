/*
 * Holds one product's purchase-planning row: its current stock entries, past purchase and sale
 * movements, twenty order quantity slots and twenty price slots. It derives totals and demand
 * figures from these on each read and caches nothing. The constructor fills every list and the
 * Produto object, so the computed properties can be read at once. Media_Mensal and Demanda_Mensal
 * use only Movimentos_Venda, and Sugestao_Compra combines Demanda_Mensal with Estoque_Total, so
 * editing the sale or stock lists changes all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity
{
    [Serializable]
    public class MovimentoPedidoWrapper
    {
        public enum TIPO_PEDIDO
        {
            AGRUPADO = 0,
            POR_FILIAL = -1
        }
        /// <summary>
        /// The forwarding properties in the product region dereference Produto without a check, so
        /// they need it to be non-null.
        /// </summary>
        public Produto Produto { get; set; }
        public decimal Preco { get; set; }
        public List<MovimentoPedidoEstoqueAtualWrapper> Estoques { get; set; }
        public List<MovimentoPedidoCompraVendaWrapper> Movimentos_Compra { get; set; }
        public List<MovimentoPedidoCompraVendaWrapper> Movimentos_Venda { get; set; }
        public decimal Pedido_1 { get; set; }
        public decimal Pedido_2 { get; set; }
        public decimal Pedido_3 { get; set; }
        public decimal Pedido_4 { get; set; }
        public decimal Pedido_5 { get; set; }
        public decimal Pedido_6 { get; set; }
        public decimal Pedido_7 { get; set; }
        public decimal Pedido_8 { get; set; }
        public decimal Pedido_9 { get; set; }
        public decimal Pedido_10 { get; set; }
        public decimal Pedido_11 { get; set; }
        public decimal Pedido_12 { get; set; }
        public decimal Pedido_13 { get; set; }
        public decimal Pedido_14 { get; set; }
        public decimal Pedido_15 { get; set; }
        public decimal Pedido_16 { get; set; }
        public decimal Pedido_17 { get; set; }
        public decimal Pedido_18 { get; set; }
        public decimal Pedido_19 { get; set; }
        public decimal Pedido_20 { get; set; }
        public decimal Preco_1 { get; set; }
        public decimal Preco_2 { get; set; }
        public decimal Preco_3 { get; set; }
        public decimal Preco_4 { get; set; }
        public decimal Preco_5 { get; set; }
        public decimal Preco_6 { get; set; }
        public decimal Preco_7 { get; set; }
        public decimal Preco_8 { get; set; }
        public decimal Preco_9 { get; set; }
        public decimal Preco_10 { get; set; }
        public decimal Preco_11 { get; set; }
        public decimal Preco_12 { get; set; }
        public decimal Preco_13 { get; set; }
        public decimal Preco_14 { get; set; }
        public decimal Preco_15 { get; set; }
        public decimal Preco_16 { get; set; }
        public decimal Preco_17 { get; set; }
        public decimal Preco_18 { get; set; }
        public decimal Preco_19 { get; set; }
        public decimal Preco_20 { get; set; }
        public MovimentoPedidoWrapper()
        {
            this.Produto = new Produto();
            this.Estoques = new List<MovimentoPedidoEstoqueAtualWrapper>();
            this.Movimentos_Compra = new List<MovimentoPedidoCompraVendaWrapper>();
            this.Movimentos_Venda = new List<MovimentoPedidoCompraVendaWrapper>();
            // One chained assignment sets Preco and all forty numbered Pedido and Preco slots to
            // zero.
            this.Preco =
            this.Preco_1 =
            this.Preco_2 =
            this.Preco_3 =
            this.Preco_4 =
            this.Preco_5 =
            this.Preco_6 =
            this.Preco_7 =
            this.Preco_8 =
            this.Preco_9 =
            this.Preco_10 =
            this.Preco_11 =
            this.Preco_12 =
            this.Preco_13 =
            this.Preco_14 =
            this.Preco_15 =
            this.Preco_16 =
            this.Preco_17 =
            this.Preco_18 =
            this.Preco_19 =
            this.Preco_20 =
            this.Pedido_1 =
            this.Pedido_2 =
            this.Pedido_3 =
            this.Pedido_4 =
            this.Pedido_5 =
            this.Pedido_6 =
            this.Pedido_7 =
            this.Pedido_8 =
            this.Pedido_9 =
            this.Pedido_10 =
            this.Pedido_11 =
            this.Pedido_12 =
            this.Pedido_13 =
            this.Pedido_14 =
            this.Pedido_15 =
            this.Pedido_16 =
            this.Pedido_17 =
            this.Pedido_18 =
            this.Pedido_19 =
            this.Pedido_20 =
                0;
        }
        #region SPARKLINE
        /// <summary>
        /// Each read builds a new list of Qtde in the movements' current order, so edits to the
        /// returned list do not reach the movements.
        /// </summary>
        public List<decimal> Sparkline_Venda { get { return this.Movimentos_Venda.Select(i => i.Qtde).ToList(); } }
        public List<decimal> Sparkline_Compra { get { return this.Movimentos_Compra.Select(i => i.Qtde).ToList(); } }
        #endregion

        #region PROPRIEDADES DO PRODUTO
        /// <summary>
        /// Setting one of these writes into the shared Produto object, so the change is seen by
        /// anything else holding that Produto.
        /// </summary>
        public Classe Classe { get { return this.Produto.objClasse; } set { this.Produto.objClasse = value; } }
        public Subclasse Subclasse { get { return this.Produto.objSubclasse; } set { this.Produto.objSubclasse = value; } }
        public Grupo Grupo { get { return this.Produto.objGrupo; } set { this.Produto.objGrupo = value; } }
        public Familia Familia { get { return this.Produto.objFamilia; } set { this.Produto.objFamilia = value; } }
        public Marca Marca { get { return this.Produto.objMarca; } set { this.Produto.objMarca = value; } }
        public UnidadeMedida UnidadeMedida { get { return this.Produto.Unidade; } set { this.Produto.Unidade = value; } }
        public Cest CEST { get { return this.Produto.CESTobj; } set { this.Produto.CESTobj = value; } }
        #endregion

        #region DADOS DO SUM DOS MOVIMENTOS
        /// <summary>
        /// A sum over an empty list is zero, so a row with no stock entries reports zero stock.
        /// </summary>
        public decimal Estoque_Total { get { return this.Estoques.Sum(i => i.Qtde); } }
        /// <summary>
        /// Adds all twenty Pedido slots, so Pedido_1=5 and Pedido_3=2 with the rest zero give 7.
        /// The empty private setter ignores assignments, so the value always follows the slots.
        /// </summary>
        public decimal Pedido_Total { get { return this.Pedido_1 + this.Pedido_2 + this.Pedido_3 + this.Pedido_4 + this.Pedido_5 + this.Pedido_6 + this.Pedido_7 + this.Pedido_8 + this.Pedido_9 + this.Pedido_10 + this.Pedido_11 + this.Pedido_12 + this.Pedido_13 + this.Pedido_14 + this.Pedido_15 + this.Pedido_16 + this.Pedido_17 + this.Pedido_18 + this.Pedido_19 + this.Pedido_20; } private set { } }
        public decimal Venda_Total { get { return this.Movimentos_Venda.Sum(i => i.Qtde); } }
        public decimal Compra_Total { get { return this.Movimentos_Compra.Sum(i => i.Qtde); } }
        #endregion

        #region DEMANDA MENSAL
        /// <summary>
        /// Divides total sold by the whole months between the earliest and latest EfetivadoData.
        /// The difference is taken start minus end and then negated. For example, sales from
        /// January to April of one year totalling 30 give meses=(0*12)+1−4=−3, negated to 3, for a
        /// result of 10.
        /// </summary>
        public decimal Media_Mensal
        {
            get
            {
                //REALIZA O CALCULO APENAS DISPONIBILIZADO PARA VENDA
                if (!this.Movimentos_Venda.Any()) return decimal.Zero;

                DateTime data_inicio = this.Movimentos_Venda.Min(i => i.EfetivadoData);
                DateTime data_termino = this.Movimentos_Venda.Max(i => i.EfetivadoData);

                int meses = ((data_inicio.Year - data_termino.Year) * 12) + data_inicio.Month - data_termino.Month;
                meses *= -1;

                // When all sales fall in one calendar month the difference is zero, so using 1
                // avoids dividing by zero and returns that month's total.
                if (meses == 0) meses = 1;

                return this.Venda_Total / ((decimal)meses);
            }
            private set { }
        }

        /// <summary>
        ///     Equação para se descobrir a demanda mensal utilizando regressão linear utilizando  
        ///     meio de retornar um numero aproximado para compra. Com os seguintes parametros y = mx + b e m = 
        ///     numerador/denominador
        /// </summary> 
        public decimal Demanda_Mensal
        {
            get
            {
                //Variveis comuns a regressão linear
                decimal x, y;
                x = y = 0;

                if (!this.Movimentos_Venda.Any()) return decimal.Zero;

                // Groups sales by calendar month and year and keeps each group's summed Qtde.
                // GroupBy keeps the order in which each month first appears in Movimentos_Venda,
                // so that order becomes the month index. Months without sales get no entry.
                List<decimal> totalQtdesVendidasPorMes = this.Movimentos_Venda.GroupBy(m => new { m.EfetivadoData.Month, m.EfetivadoData.Year }, m => new { m }).Select(gmp => new { gmp, qtd = gmp.Sum(i => i.m.Qtde) })
                                                                                                                                               .ToList()
                                                                                                                                               .Select(c => new { c.qtd })
                                                                                                                                               .ToList()
                                                                                                                                               .Select(i => i.qtd).ToList();
                if (totalQtdesVendidasPorMes.Count < 1) return decimal.Zero;

                for (var i = 0; i < totalQtdesVendidasPorMes.Count; i++)
                {
                    // x and y first collect the sums of the 1-based indexes and of the monthly
                    // totals, and the divisions below turn them into means.
                    x += (i + 1);
                    y += totalQtdesVendidasPorMes[i];
                }

                x /= totalQtdesVendidasPorMes.Count;
                y /= totalQtdesVendidasPorMes.Count;

                decimal numerador = 0;
                decimal denominador = 0;

                //Faz a demanda do mês atual
                for (var i = 0; i < totalQtdesVendidasPorMes.Count; i++)
                {
                    // This loop uses the 1-based index i + 1, matching the indexes summed above.
                    numerador += ((i + 1) - x) * (totalQtdesVendidasPorMes[i] - y);
                    // Squares the index's distance from the mean using Math.Pow on double,
                    // converting through strings in both directions.
                    denominador += decimal.Parse(Math.Pow(double.Parse(((i + 1) - x).ToString()), 2).ToString());
                }

                // With a single month, x equals 1 and the only distance is zero. So one month of
                // sales yields zero demand rather than that month's total.
                if (denominador == decimal.Zero) return decimal.Zero;

                decimal mCoef = numerador / denominador;

                // The line is projected to the index after the last month; with months 10,
                // 20, 30: x=2, y=20, numerator=(−1)(−10)+0+(1)(10)=20, denominator=1+0+1=2, m=10,
                // b=20−20=0, result 10*4+0=40.
                decimal b = y - (mCoef * x);
                return (mCoef * (totalQtdesVendidasPorMes.Count + 1)) + b;
            }
            private set { }
        }
        #endregion

        public decimal Sugestao_Compra
        {
            get
            {
                decimal demanda_mensal = this.Demanda_Mensal;
                // Returns projected demand minus total stock when demand is positive, and zero
                // otherwise. The result is negative when stock exceeds demand. For example, demand
                // 40 with stock 15 gives (15−40)*−1=25, while stock 50 gives −10.
                return demanda_mensal > decimal.Zero ? (this.Estoque_Total - this.Demanda_Mensal) * -1 : decimal.Zero;
            }
            private set { }
        }
    }
}
