/*
 * Models the batch trailer record of a CNAB 240 file: a record count, four per-kind totals, a
 * notice number and a return code. The constructor gives each Totalizacao its own instance, so
 * changing one total never changes another.
 */
using System;

namespace Entity.Cnab.Cnab240
{
    [Serializable]
    public class Cnab240TraillerLote
    {
        public Controle Controle { get; set; }
        public string Cnab { get; set; }
        public int QtdeRegistros { get; set; }
        /// <summary>
        /// Each of these four holds a title count and a summed value for one kind of charge.
        /// </summary>
        public Totalizacao TotalCobrancaSimples { get; set; }
        public Totalizacao TotalCobrancaVinculada { get; set; }
        public Totalizacao TotalCobrancaCaucionada { get; set; }
        public Totalizacao TotalCobrancaDescontada { get; set; }
        public string NumAviso { get; set; }
        public string Cnab2 { get; set; }
        public Int32 CodOcorrenciaRetorno { get; set; }

        public Cnab240TraillerLote()
        {
            this.Controle = new Controle();
            this.Cnab = string.Empty;
            QtdeRegistros = 0;
            TotalCobrancaSimples = new Totalizacao();
            TotalCobrancaVinculada = new Totalizacao();
            TotalCobrancaCaucionada = new Totalizacao();
            TotalCobrancaDescontada = new Totalizacao();
            NumAviso = string.Empty;
            Cnab2 = string.Empty;
            CodOcorrenciaRetorno = 0;
        }
    }
}
