/*
 * One row of a commission summary per seller: branch, date, seller id, code and name, sales count,
 * pieces sold, total sold and total commission, with a change date and a status.
 */
using System;
using Util.Enumerators;
using Util.Extensions;
using static Util.Tool;

namespace Entity.GalnoVia
{
    public class RelComissaoResumoPorVendedor
    {
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid Vendedor__Ide { get; set; }
        public int Vendedor__Codigo { get; set; }
        public string Vendedor__Nome { get; set; }
        public int QtdeVendas { get; set; }
        public decimal QtdePecasVendidas { get; set; }
        public decimal ValorTotalVendido { get; set; }
        public decimal ValorComissaoTotal { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }

        /// <summary>
        /// Every field starts from a neutral value: Guid.Empty, the tool's default date, zero
        /// counts and amounts, and an empty name, so a row read before being filled has no nulls.
        /// </summary>
        public RelComissaoResumoPorVendedor()
        {
            this.Ide = this.Vendedor__Ide = Guid.Empty;
            this.Data = this.DataAlteracao = getDefaultDateTime();
            // Status is kept as the int of Registro.Status.Aguardando, not as the enum itself.
            this.Status = Registro.Status.Aguardando.toInt();
            this.QtdeVendas = this.Vendedor__Codigo = this.Filial__Codigo = 0;
            this.Vendedor__Nome = string.Empty;
            this.ValorComissaoTotal = this.ValorTotalVendido = this.QtdePecasVendidas = 0.0m;
        }
    }
}
