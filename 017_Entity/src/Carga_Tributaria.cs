/*
 * Holds one tax-burden row for an NCM and Ex pair, with national, imported, state and municipal
 * rates, a validity window and sync fields. Unset dates keep Tool's default date, and the two
 * string properties turn the window into day/month/year text or an empty string.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Carga_Tributaria
    {        
        public int Ordem { get; set; }
        public string NCM { get; set; }
        public string Ex { get; set; }
        public decimal Aliq_Nacional { get; set; }
        public decimal Aliq_Importado { get; set; }
        public int Tabela { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public Guid Ide { get; set; }
        public decimal AliqEstadual { get; set; }
        public decimal AliqMunicipal { get; set; }
        public DateTime InicioVigencia { get; set; }
        public DateTime FimVigencia { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public Carga_Tributaria()
        {
            Ide = Guid.Empty;
            Ordem = 0;
            NCM = string.Empty;            
            Ex = string.Empty;
            Aliq_Nacional = 0;
            Aliq_Importado = 0;
            // Tool's default date marks a date as unset; the getStr properties check
            // isNotDefaultDate to detect it.
            Data_Alteracao = Tool.getDefaultDateTime();
            AliqEstadual = 0;
            AliqMunicipal = 0;
            InicioVigencia = Tool.getDefaultDateTime();
            FimVigencia = Tool.getDefaultDateTime();
            // New rows start with ATIVO status rather than 0.
            Status = Registro.Status.ATIVO.toInt();
            SaveWeb = false;
        }


        /// <summary>
        /// An unset start date gives an empty string instead of the formatted default date.
        /// </summary>
        public string getStrInicioVigencia
        {
            get
            {
                return InicioVigencia.isNotDefaultDate() ? InicioVigencia.ToString("dd/MM/yyyy") : string.Empty;
            }
        }

        /// <summary>
        /// Same rule as the start date, applied to FimVigencia.
        /// </summary>
        public string getStrFimVigencia
        {
            get
            {
                return FimVigencia.isNotDefaultDate() ? FimVigencia.ToString("dd/MM/yyyy") : string.Empty;
            }
        }

    }
}
