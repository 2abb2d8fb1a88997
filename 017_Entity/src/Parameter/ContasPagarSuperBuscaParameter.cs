/*
 * Search filter for accounts payable that adds control and note numbers, invoice, two dates, Cfop
 * and CentroCusto to the shared financial search fields. The base's protected constructor runs
 * first, then this one sets its own defaults.
 */
using System;
using Util;

namespace Entity.Parameter
{
    public class ContasPagarSuperBuscaParameter : FinanceiroContaSuperBuscaParameter
    {
        public int Controle { get; set; }
        public int Nota { get; set; }
        public String Fatura { get; set; }
        public DateTime Emissao { get; set; }
        public DateTime Entrada { get; set; }
        public Cfop Cfop = new Cfop();
        public CentroCusto CentroCusto = new CentroCusto();

        /// <summary>
        /// Cfop and CentroCusto are already created by their field initializers; the instances made
        /// here replace them and are the ones kept.
        /// </summary>
        public ContasPagarSuperBuscaParameter()
        {
            this.Cfop = new Cfop();
            this.CentroCusto = new CentroCusto();
            this.Controle = 0;
            this.Nota = 0;
            this.Fatura = String.Empty;
            this.Emissao = Tool.getDefaultDateTime();
            this.Entrada = Tool.getDefaultDateTime();
        }

    }//End class
}//End namespace
