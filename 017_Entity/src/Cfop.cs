/*
 * Holds a CFOP record with its tax class and provides static rules for its codes. Codes of 5000
 * and above count as exit and 1000 to 3999 as entry, and the conversion helpers move a code
 * between the two ranges by 4000. ClasseImposto__Codigo reads and writes the tax class code and
 * creates an empty ClasseImposto when it is null.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Newtonsoft.Json;

namespace Entity
{
    [Serializable]
    public class Cfop
    {        
        public Guid Ide { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Newtonsoft.Json leaves the change date out of this type's JSON.
        /// </summary>
        [JsonIgnore]
        public DateTime DataAlteracao { get; set; }
        public ClasseImposto ClasseImposto { get; set; }
                public int ClasseImposto__Codigo
        {
            get
            {
                if (ClasseImposto == null)
                    ClasseImposto = new ClasseImposto();
                return ClasseImposto.Codigo;
            }
            set
            {
                if (ClasseImposto == null)
                    ClasseImposto = new ClasseImposto();
                ClasseImposto.Codigo = value;
            }
        }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        public int CfopMov { get; set; }
        public string CfopOperacoes { get; set; }

        public Cfop()
        {
            Ide = Guid.Empty;
            Codigo = 0;
            Nome = string.Empty;
            // Unlike the other entities here, which start with a fixed default date, the change
            // date starts as the current time.
            DataAlteracao = DateTime.Now;
            ClasseImposto = new ClasseImposto();            
            Status = Registro.Status.ATIVO.toInt();
            SaveWeb = false;
            CfopMov = 0;
            CfopOperacoes = string.Empty;
        }

        /// <summary>
        /// Exit codes move back by 4000, so 5102 gives 1102 and 6102 gives 2102; 5405 is the one
        /// exception and gives 1403; codes below 5000 come back unchanged.
        /// </summary>
        public static int getCfopForMovimentoEntrada(int Codigo) => Codigo < 5000 ? Codigo : Codigo - (Codigo.Equals(5405) ? 4002 : 4000);

        /// <summary>
        /// Codes below 5000 gain 4000, so 1102 gives 5102, and 1403 gives 5403 rather than 5405.
        /// </summary>
        public static int getCfopForMovimentoSaida(int Codigo) => Codigo >= 5000 ? Codigo : Codigo + 4000;
        public static bool isCfopSaida(int Codigo) => Codigo >= 5000;
        /// <summary>
        /// Codes from 4000 to 4999 are neither entry nor exit under these checks, so
        /// isNotCfopEntrada is true for them.
        /// </summary>
        public static bool isCfopEntrada(int Codigo) => Codigo >= 1000 && Codigo <= 3999;
        public static bool isNotCfopEntrada(int Codigo) => !isCfopEntrada(Codigo);
    }
}
