/*
 * Holds one line of a loan movement: the lent quantity of one movement product and how much of it
 * was sold or returned. It also gives the outstanding rest, and all four quantities as text
 * formatted with the product's quantity mask.
 */
using System;
using Util;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    public class MovimentoEmprestimoAcerto
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public MovimentoEmprestimo MovimentoEmprestimo { get; set; }
        public Guid MovimentoEmprestimo__Ide { get => this.MovimentoEmprestimo.Ide; set => this.MovimentoEmprestimo.Ide = value; }
        public Movimento_Produto MovimentoProduto { get; set; }
        public Guid MovimentoProduto__Ide { get => MovimentoProduto.Ide; set => MovimentoProduto.Ide = value; }
        public decimal Qtde { get; set; }
        public decimal Vendido { get; set; }
        public decimal Devolvido { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public DateTime DataAcerto { get; set; }

        public MovimentoEmprestimoAcerto()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            // MovimentoEmprestimo's constructor only creates an empty list of lines, so the two
            // constructors do not recurse into each other.
            this.MovimentoEmprestimo = new MovimentoEmprestimo();
            this.MovimentoProduto = new Movimento_Produto();
            this.Devolvido = this.Vendido = this.Qtde = decimal.Zero;
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = (int)Registro.Status.ATIVO.toInt();
            this.DataAcerto = Tool.getDefaultDateTime();
        }

        public Movimento Movimento { get; set; }
        /// <summary>
        /// While the parent loan has no Ide, the quantity comes from the product's
        /// EmprestimoTotalPendente instead of the stored Qtde.
        /// </summary>
        public decimal getQtde { get => this.MovimentoEmprestimo.Ide.isEmpty() ? this.MovimentoProduto.EmprestimoTotalPendente : this.Qtde; }
        /// <summary>
        /// Quantity 10 with 3 sold and 2 returned leaves 5; the result goes negative when sold plus
        /// returned exceeds the quantity, and MovimentoEmprestimo.hasAnyPendente tests it against
        /// zero.
        /// </summary>
        public decimal TotalPendente { get => this.getQtde - (this.Vendido + this.Devolvido); }
        public string getQtde_str { get => this.getQtde.ToString(this.MovimentoProduto.Produto.getMaskQtde); }
        public string getVendido_str { get => this.Vendido.ToString(this.MovimentoProduto.Produto.getMaskQtde); }
        public string getDevolvido_str { get => this.Devolvido.ToString(this.MovimentoProduto.Produto.getMaskQtde); }
        public string getTotalPendente_str { get => this.TotalPendente.ToString(this.MovimentoProduto.Produto.getMaskQtde); }
    }
}
