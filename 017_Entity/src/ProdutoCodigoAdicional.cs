/*
 * Holds an extra code for a product, linked by Produto__Ide, with a separate ordering field and
 * record metadata. Both constructors go through Initialize, which resets every field. The
 * two-argument constructor sets the product link and code after that call, so the reset does not
 * clear them.
 */
using System;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class ProdutoCodigoAdicional
    {
        public Guid Ide { get; set; }
        public Int32 Id { get; set; }
        public Guid Produto__Ide { get; set; }
        public String CodigoAdicional { get; set; }
        public String CodigoAdicionalOrdenacao { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Int32 Status { get; set; }

        public ProdutoCodigoAdicional() { Initialize(); }

        public ProdutoCodigoAdicional(Guid ideProduto, String codigoAdicional) { Initialize(); this.Produto__Ide = ideProduto; this.CodigoAdicional = codigoAdicional; }

        public void Initialize()
        {
            this.Ide = this.Produto__Ide = System.Guid.Empty;
            this.Id = 0;
            this.CodigoAdicional = this.CodigoAdicionalOrdenacao = string.Empty;
            this.DataAlteracao = Util.Tool.getDefaultDateTime();
            this.Status = Util.Enumerators.Registro.Status.ACTIVE.toInt();
        }

    }
}
