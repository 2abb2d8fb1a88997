/*
 * Describes one ordered quantity of a product or grade within a movement, including delivery type,
 * dates, the responsible person and a pending or delivered situation. Tipo and Situacao are ints
 * taken from the MovimentoProdutoEncomendaEnumerators enums. The read-only properties turn them
 * into display text, and they return empty strings for rows with no Ide or with default dates.
 */
using System;
using Util.Extensions;
using Util.Enumerators;
using Entity.Enumerators;
using MovimentoProdutoEncomendaEnumerators = Entity.Enumerators.MovimentoProdutoEncomendaEnumerators;

namespace Entity
{
    [Serializable]
    public class MovimentoProdutoEncomenda
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid Movimento__Ide { get; set; }
        public Guid MovimentoProduto__Ide { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid ProdutoGrade__Ide { get; set; }
        public Decimal Qtde { get; set; }
        public int Tipo { get; set; }
        public DateTime DataCriacao { get; set; }
        public DateTime DataEntrega { get; set; }
        public DateTime DataPrevisaoEntrega { get; set; }
        public String PessoaResponsavel { get; set; }
        public String Observacao { get; set; }
        public int Filial { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Situacao { get; set; }
        public int Status { get; set; }

        public MovimentoProdutoEncomenda()
        {
            this.Id = 0;
            // Chained assignment sets all five Guids to Guid.Empty.
            this.Ide =
            this.Movimento__Ide =
            this.MovimentoProduto__Ide =
            this.Produto__Ide =
            this.ProdutoGrade__Ide = System.Guid.Empty;
            this.Qtde = 0.00M;
            // New records default to delivery (Entrega) rather than pickup (Retirada).
            this.Tipo = MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Entrega.toInt();
            this.DataCriacao = this.DataEntrega = this.DataPrevisaoEntrega = Util.Tool.getDefaultDateTime();
            this.PessoaResponsavel = this.Observacao = System.String.Empty;
            this.Filial = 0;
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            // New records default to Pendente. Only an explicit Entregue value counts as
            // delivered.
            this.Situacao = MovimentoProdutoEncomendaEnumerators.SituacaoEncomendaEnumerator.Pendente.toInt();
            this.Status = Registro.Status.Ativo.toInt();
        }

        /// <summary>
        /// Null by default. decimal.ToString(null) falls back to the general format, so Qtde 2.5
        /// shows as "2.5". With a mask of "0.000" it shows as "2.500".
        /// </summary>
        public String maskQtde { get; set; }
        public String getQtdeWithMask => Qtde.ToString(maskQtde);
        /// <summary>
        /// True only when Situacao equals Entregue.
        /// </summary>
        public Boolean getSituacao => isEntregue();
        public String getTipoEntrega
        {
            get
            {
                // A row with an empty Ide yields an empty string, so blank rows show nothing.
                // Otherwise Retirada is shown for pickup and Entrega for any other Tipo value.
                return
                    Ide.isEmpty()
                    ? String.Empty
                    : isRetirada()
                    ? MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Retirada.toStringDescription()
                    : MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Entrega.toStringDescription();
            }
        }

        public String getStrSituacao
        {
            get
            {
                // Any Situacao other than Entregue, including values outside the enum, is shown as
                // Pendente.
                return
                    Ide.isEmpty()
                    ? String.Empty
                    : isEntregue()
                    ? MovimentoProdutoEncomendaEnumerators.SituacaoEncomendaEnumerator.Entregue.toStringDescription()
                    : MovimentoProdutoEncomendaEnumerators.SituacaoEncomendaEnumerator.Pendente.toStringDescription();
            }
        }

        /// <summary>
        /// A date still at the default value is shown as an empty string instead of a placeholder
        /// date.
        /// </summary>
        public String getDataEntrega => DataEntrega.isDefaultDate() ? String.Empty : DataEntrega.toStringDataHoraWithoutSegundosOrEmpty();
        public String getPrevisaoEntrega => DataPrevisaoEntrega.isDefaultDate() ? String.Empty : DataPrevisaoEntrega.toStringDataHoraWithoutSegundosOrEmpty();

        public Boolean isRetirada() => Tipo.Equals(MovimentoProdutoEncomendaEnumerators.TipoEntregaEnumerator.Retirada.toInt());
        public Boolean isEntregue() => Situacao.Equals(MovimentoProdutoEncomendaEnumerators.SituacaoEncomendaEnumerator.Entregue.toInt());
        public Boolean isNotEntregue() => !isEntregue();
    }
}
