/*
 * Holds one price table record whose enumerated settings (mode, calculation type, rounding,
 * status) are stored as plain ints, plus helpers that compare those ints with enum values or turn
 * them into descriptions. The constructor builds an empty, normal-status, standard-mode table.
 * verifyTabelaCalculadaAlterada compares an instance with a previous copy to report whether the
 * settings behind a calculated table changed.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Util.Extensions;
using Entity.Enumerators.EstoqueEnumerators.TabelaPrecoEnumerators;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using static Util.Enumerators.Registro;

namespace Entity
{
    [Serializable]
    public class TabelaPreco
    {
        public Guid Ide { get; set; }
        public String Nome { get; set; }
        public Boolean Custo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Boolean Inativo { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Not set by the constructor, so a new instance keeps 0.
        /// </summary>
        public int Id { get; set; }        
        public Decimal MargemPadrao { get; set; }
        public int IdMercos { get; set; }
        public Boolean CustoMedio { get; set; }
        public Boolean SaveWeb { get; set; }
        /// <summary>
        /// These three ints hold enum values converted with toInt, so compare them only against
        /// toInt of the matching enumerator.
        /// </summary>
        public int ModoTabela { get; set; }
        public int TipoCalculo { get; set; }        
        public int Arredondamento { get; set; }
        public Guid TabelaBase__Ide { get; set; }

        public TabelaPreco()
        {            
            Ide = Guid.Empty;
            Nome = string.Empty;
            Custo = false;
            DataAlteracao = Util.Tool.getDefaultDateTime();
            Inativo = false;
            Status = Util.Enumerators.Registro.Status.Normal.toInt();            
            MargemPadrao = Decimal.Zero;
            IdMercos = 0;
            CustoMedio = false;
            SaveWeb = false;
            ModoTabela = ModoTabelaPrecoEnumerator.Padrao.toInt();
            TipoCalculo = TipoVariacaoPrecoEnumerator.None.toInt();
            TabelaBase__Ide = Guid.Empty;
            Arredondamento = ValorArredondamentoEnumerator.None.toInt();
        }

        public String getModoTabelaDescription { get => ModoTabela.toStringDescriptionByEnumerator<ModoTabelaPrecoEnumerator>(); }
        public String getTipoCalculoDescription { get => TipoCalculo.toStringDescriptionByEnumerator<TipoVariacaoPrecoEnumerator>(); }
        public String getArredondamentoDescription { get => Arredondamento.toStringDescriptionByEnumerator<ValorArredondamentoEnumerator>(); }
        /// <summary>
        /// Mode checks are separate equality tests, so a ModoTabela matching neither Calculado nor
        /// Padrao makes both isTabelaCalculada and isTabelaPadrao false.
        /// </summary>
        public Boolean isTabelaCalculada() => ModoTabela.Equals(ModoTabelaPrecoEnumerator.Calculado.toInt());
        public Boolean isNotTabelaCalculada() => !isTabelaCalculada();
        public Boolean isAcrescimo() => TipoCalculo.Equals(TipoVariacaoPrecoEnumerator.Acrescimo.toInt());
        public Boolean isDesconto() => TipoCalculo.Equals(TipoVariacaoPrecoEnumerator.Desconto.toInt());
        public Boolean isManter() => TipoCalculo.Equals(TipoVariacaoPrecoEnumerator.Manter.toInt());
        public Boolean isTabelaPadrao() => ModoTabela.Equals(ModoTabelaPrecoEnumerator.Padrao.toInt());

        /// <summary>
        /// Either cost flag marks the table as non-sales: Custo false with CustoMedio true gives
        /// true here and false from isTabelaVenda.
        /// </summary>
        public Boolean isNotTabelaVenda() => Custo || CustoMedio;

        public Boolean isTabelaVenda() => !isNotTabelaVenda();

        /// <summary>
        /// Returns true if old.Ide counts as empty, or if isNotEquals reports any of
        /// TabelaBase__Ide, TipoCalculo, MargemPadrao or Arredondamento as different, or if both
        /// copies are Inativo. For example, a brand-new old copy with Guid.Empty Ide yields true
        /// whatever the other fields hold.
        /// </summary>
        public Boolean verifyTabelaCalculadaAlterada( TabelaPreco old ) => !(
                !old.Ide.isEmpty() &&
                !old.TabelaBase__Ide.isNotEquals( TabelaBase__Ide ) &&
                !old.TipoCalculo.isNotEquals( TipoCalculo ) &&
                !old.MargemPadrao.isNotEquals( MargemPadrao ) &&
                !old.Arredondamento.isNotEquals( Arredondamento )
                ) || 
                (
                old.Inativo && Inativo
                );

        /// <summary>
        /// Todas and NULL share 0 with None, and Custo shares 1 with TabelaCusto. Aliases compare
        /// equal, so they cannot be told apart at run time.
        /// </summary>
        public enum TipoTabela
        {
            None = 0,
            TabelaCusto = 1,
            TabelaVenda = 2,
            Todas = None,
            Custo = TabelaCusto,
            NULL = None,
            // The names the Estoque screens use for the same values.
            PRECO_CUSTO = TabelaCusto,
            PRECO_VENDA = TabelaVenda,
        }
    }
}
