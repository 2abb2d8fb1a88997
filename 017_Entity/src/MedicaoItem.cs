/*
 * Holds one measurement line for a loan movement: a period with start and end dates, quantity,
 * days and unit value, plus product and settlement data read alongside it. setDataFinal derives
 * the day count and total from the dates, while the recalcula methods rebuild the total when the
 * unit value or the days change. Settlement properties give the pending quantity, and Situacao
 * holds a SituacaoMedicaoItemEnumerator value that the configurar methods switch between Pendente
 * and Devolvido.
 */
using System;
using Entity.Enumerators;
using Entity.Enumerators.MedicaoEnumerators;
using Util;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class MedicaoItem
    {

        #region Basic
        public Guid 
            Ide { get; set; }
        public int 
            Id { get; set; }
        public Guid 
            MovimentoEmprestimo__Ide { get; set; }
        public Guid 
            MovimentoProduto__Ide { get; set; }

        public string 
            Periodo { get; set; }
        public DateTime 
            DataInicial { get; set; }
        public DateTime 
            DataFinal { get; set; }
        public decimal 
            Qtde { get; set; }
        public int 
            Dias { get; set; }
        public decimal 
            ValorUnitario { get; set; }
        public decimal 
            ValorTotal { get; set; }

        public DateTime 
            DataAlteracao { get; set; }
        public int 
            Status { get; set; }
        public int Situacao { get; set; }

        #endregion /Basic

        public MedicaoItem()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.MovimentoEmprestimo__Ide = Guid.Empty;
            this.MovimentoProduto__Ide = Guid.Empty;

            this.Periodo = string.Empty;

            this.DataInicial = Tool.getDefaultDateTime();
            this.DataFinal = Tool.getDefaultDateTime();
            this.Qtde = decimal.Zero;
            this.Dias = 0;
            this.ValorUnitario = decimal.Zero;
            this.ValorTotal = decimal.Zero;

            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = EnumExtension.toInt(Registro.Status.Normal);
            this.Situacao = SituacaoMedicaoItemEnumerator.None.toInt();
        }

        #region CalculaTotal
        /// <summary>
        /// Uses the passed value in place of ValorUnitario without storing it, so only ValorTotal
        /// changes: newValue 10, Qtde 2 and Dias 3 give 60; unlike setDataFinal these neither
        /// truncate nor update ValorFinal.
        /// </summary>
        public void recalculaTotalFromValorUnit(decimal newValue) => ValorTotal = newValue * Qtde * Dias;
        public void recalculaTotalFromDias(decimal newValue) => ValorTotal = ValorUnitario * Qtde * newValue;
        #endregion /CalculaTotal

        #region Movimento
        public DateTime MovimentoEfetivadoData { get; set; }
        public int MovimentoSequencia { get; set; }
        public string MovimentoReferenciaInterna { get; set; }
        public int MovimentoProdutoItem { get; set; }
        public int MovimentoProdutoLinha { get; set; }

        #region Produto
        public string ProdutoCodigo { get; set; }
        public string ProdutoNome { get; set; }
        public string ProdutoCodigoGrade { get; set; }
        public string CorNome { get; set; }
        public string TamanhoNome { get; set; }
        public decimal ValorFinal { get; set; }
        #endregion /Produto

        #region AcertoEmprestimo
        public DateTime MovimentoEmprestimoAcertoDataAlteracao { get; set; }
        public DateTime MovimentoEmprestimoAcertoDataAcerto { get; set; }
        public decimal MovimentoEmprestimoAcertoQtde { get; set; }
        public decimal MovimentoEmprestimoAcertoVendido { get; set; }
        public decimal MovimentoEmprestimoAcertoDevolvido { get; set; }
        /// <summary>
        /// Quantity not yet sold or returned: Qtde 10 with 3 sold and 2 returned leaves 5.
        /// </summary>
        public decimal MovimentoEmprestimoAcertoPendente => Qtde - getDevolvidoAcertado();
        public decimal getDevolvidoAcertado() => MovimentoEmprestimoAcertoVendido + MovimentoEmprestimoAcertoDevolvido;
        public string MovimentoProdutoTipo { get; set; }
        #endregion /AcertoEmprestimo

        public string getProdutoCodigo => this.ProdutoCodigoGrade.isNotEmpty() ? this.ProdutoCodigoGrade : this.ProdutoCodigo;
        /// <summary>
        /// Joins name, size and colour with single spaces even when one of them is empty, so name
        /// "X" with size "M" and no colour gives "X M ".
        /// </summary>
        public string getProdutoNome => (this.CorNome.isNotEmpty() || this.TamanhoNome.isNotEmpty()) ? ProdutoNome + " " + TamanhoNome + " " + CorNome : ProdutoNome;
        /// <summary>
        /// Falls back to zero unless Qtde is above zero, which keeps the division valid: ValorFinal
        /// 30 over Qtde 3 gives 10.
        /// </summary>
        public decimal getValorUnitFinal() => Qtde.isGreaterThanZero() ? ValorFinal / Qtde : decimal.Zero;
        public string getSituacao => EnumExtension.toStringDescriptionByEnumerator<SituacaoMedicaoItemEnumerator>(Situacao);
        #endregion /Movimento
        /// <summary>
        /// The +1 counts both end dates, so when the range helper returns 2 days Dias becomes 3;
        /// the total is then cut to two decimals and copied into ValorFinal, replacing whatever it
        /// held.
        /// </summary>
        public void setDataFinal(DateTime dataFinal)
        {
            this.DataFinal = dataFinal;
            this.Dias = new DateRangeVr(this.DataInicial, this.DataFinal).totalDaysIntPositive(TipoArredondamento.Round) + 1;
            this.ValorTotal = ((decimal)Dias * Qtde * ValorUnitario).truncaEmDuasCasas();
            this.ValorFinal = ValorTotal;
        }

        #region Status

        public void configurarComoPendente() => Situacao = SituacaoMedicaoItemEnumerator.Pendente.toInt();
        public void configurarComoDevolvido() => Situacao = SituacaoMedicaoItemEnumerator.Devolvido.toInt();

        #endregion /Status
    }
}
