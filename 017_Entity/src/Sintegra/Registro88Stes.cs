/*
 * Record with product code, quantity and two ICMS amounts; QuantRegistro is 0 while Tipo.isZero()
 * holds and 1 otherwise. Sintegra keeps these in ListRegistro88Stes and its QuantRegistros counts
 * them by list length, not through this property. Strings start empty and numbers at 0.
 */
using System;
using System.ComponentModel.DataAnnotations;


using Util.Extensions;

namespace Entity.Sintegra
{
    public class Registro88Stes
    {
        public int Tipo { get; set; }
        public string Subtipo { get; set; }
        public string Cnpj { get; set; }
        public System.DateTime DataInventario { get; set; }
        public string CodigoProduto { get; set; }
        public decimal Quantidade { get; set; }
        public decimal ValorIcmsST { get; set; }
        public decimal ValorIcmsOperacoesProprias { get; set; }
        public string Brancos { get; set; }


        public int QuantRegistro
        {
            get => this.Tipo.isZero() ? 0 : 1;
        }

        public Registro88Stes()
        {
            this.Tipo = 0;

            this.CodigoProduto = this.Brancos = this.Cnpj = this.Subtipo = string.Empty;
            // The date starts at Util.Tool.getDefaultDateTime() rather than at DateTime's own
            // default.
            this.DataInventario = Util.Tool.getDefaultDateTime();

            this.ValorIcmsOperacoesProprias = this.ValorIcmsST = this.Quantidade = 0;
        }
    }
}
