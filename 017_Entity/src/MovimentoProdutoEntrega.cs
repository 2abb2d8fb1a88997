/*
 * Tracks a scheduled delivery of one movement item: the ordered, delivered, pending-reservation
 * and remaining quantities, plus delivery type, date and location. initializeByMovimentoProduto
 * builds a new entry from a Movimento_Produto. setItem refreshes only the product data of an
 * existing entry. setEntregue records deliveries and recomputes the balance. The view members
 * format quantities using the product's decimal count held in QtdeDecimal.
 */
using System;
using Entity.Enumerators;
using Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;
using Entity.Models.View;
using Entity.Models.View.ProdutoViewModel;
using Newtonsoft.Json;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class MovimentoProdutoEntrega
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        
        public Guid Movimento__Ide { get; set; }
        public Guid MovimentoProduto__Ide { get; set; }

        public ProdutoEntregaProgramadaViewModel Produto { get; set; } 
        
        /// <summary>
        /// Proxies the Ide of the Produto view model, so replacing Produto also changes this value,
        /// and Produto must not be null.
        /// </summary>
        public Guid Produto__Ide
        {
            get => this.Produto.Ide;
            set => this.Produto.Ide = value; 
        }

        public Guid ProdutoGrade__Ide { get; set; }
        public DateTime DataEntrega { get; set; }
        public decimal Qtde { get; set; }
        public decimal QtdeEntregue { get; set; }
        public decimal QtdePendenteReservar { get; set; }
        public decimal QtdeSaldoFinal { get; set; }
        public int TipoEntrega { get; set; }
        public bool AlteradoManual { get; set; }
        public string Localizacao { get; set; }
        public string Obs { get; set; }

        public MovimentoProdutoEntrega()
        {
            MovimentoProduto__Ide = ProdutoGrade__Ide = Movimento__Ide = Ide = Guid.Empty;
            Produto = new ProdutoEntregaProgramadaViewModel();
            Id = 0;
            DataAlteracao = DataEntrega = Tool.getDefaultDateTime();
            Status = Registro.Status.NORMAL.toInt();
            QtdeSaldoFinal = QtdePendenteReservar = QtdeEntregue = Qtde = 0;
            TipoEntrega = TipoEntregaEnumerator.None.toInt();
            SaveWeb = AlteradoManual = false;
            Localizacao = Obs = string.Empty;
        }

        #region VIEW

        /// <summary>
        /// setItem and initializeByMovimentoProduto copy Linha and QtdeDecimal from the
        /// Movimento_Produto. The constructor leaves both at 0.
        /// </summary>
        public int Linha { get; set; }
        public int QtdeDecimal { get; set; }
        

        /// <summary>
        /// True for both the plain pickup and the order pickup delivery types.
        /// </summary>
        public bool isRetiradaLoja() => TipoEntrega.Equals(TipoEntregaEnumerator.Retirada.toInt()) || TipoEntrega.Equals(TipoEntregaEnumerator.EncomendaRetirada.toInt());
        public string TipoEntregaDescription => TipoEntrega.toStringDescriptionByEnumerator<TipoEntregaEnumerator>();
        public string TipoEntregaSiglaDescription => TipoEntrega.toStringDescriptionByEnumerator<TipoEntregaEnumerator>().getFirstCharToUpper();
        /// <summary>
        /// The four get* texts format each quantity with toStringFormat, using the product's
        /// QtdeDecimal.
        /// </summary>
        public string getQtde => Qtde.toStringFormat(QtdeDecimal);
        public string getQtdeEntrege => QtdeEntregue.toStringFormat(QtdeDecimal);
        public string getQtdePendenteReservar => QtdePendenteReservar.toStringFormat(QtdeDecimal);
        public string getQtdeSaldoFinal => QtdeSaldoFinal.toStringFormat(QtdeDecimal);

        #endregion
        #region METODOS

        /// <summary>
        /// Replaces the product view model and copies the grade, decimal count and line from
        /// movimentoProduto. Movement IDs, dates and all quantities stay untouched.
        /// </summary>
        public void setItem(Movimento_Produto movimentoProduto)
        {
            Produto = new ProdutoEntregaProgramadaViewModel() { Ide = movimentoProduto.Produto.Ide, CodigoPadraoFilial = movimentoProduto.getCodigo_PadraoFilial, NomeComGrade = movimentoProduto.getNomeAndComplementoFull() };
            QtdeDecimal = movimentoProduto.Produto.Qtde_Decimal;
            ProdutoGrade__Ide = movimentoProduto.Produto.SelectedGrade.Ide;
            Linha = movimentoProduto.Linha;
        }

        /// <summary>
        /// Starts a new delivery for the whole item. Qtde and QtdeSaldoFinal both take getQtde,
        /// nothing is delivered or pending, the type is None and DataEntrega is the current time.
        /// Ide stays empty.
        /// </summary>
        public static MovimentoProdutoEntrega initializeByMovimentoProduto(Movimento_Produto movimentoProduto) =>
            new MovimentoProdutoEntrega()
            {
                Movimento__Ide = movimentoProduto.Movimento__Ide,
                Produto = new ProdutoEntregaProgramadaViewModel() { Ide = movimentoProduto.Produto.Ide, CodigoPadraoFilial = movimentoProduto.getCodigo_PadraoFilial, NomeComGrade = movimentoProduto.getNomeAndComplementoFull() },
                ProdutoGrade__Ide = movimentoProduto.Produto.SelectedGrade.Ide,
                MovimentoProduto__Ide = movimentoProduto.Ide,
                DataEntrega = DateTime.Now,
                TipoEntrega = TipoEntregaEnumerator.None.toInt(),
                Qtde = movimentoProduto.getQtde,
                QtdeSaldoFinal  = movimentoProduto.getQtde,
                Linha = movimentoProduto.Linha, 
                QtdeDecimal = movimentoProduto.Produto.Qtde_Decimal
            };

        /// <summary>
        /// Adds qtde to the running delivered amount, then recomputes the balance from scratch. For
        /// example, with Qtde 10 and 2 pending, delivering 3 and later 1 leaves QtdeEntregue at 4
        /// and QtdeSaldoFinal at 4. A negative qtde reduces the delivered amount, and the balance
        /// may go below zero.
        /// </summary>
        public void setEntregue(decimal qtde)
        {
            QtdeEntregue += qtde;
            QtdeSaldoFinal = Qtde - (QtdeEntregue + QtdePendenteReservar);
        }

        #endregion
    }
}
