/*
 * Holds a cost-centre record with code, name and an inactive flag, plus the Ide, Id, change date,
 * Status and SaveWeb fields; it has no behaviour beyond the defaults.
 */
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class CentroCusto
    {        
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        /// <summary>
        /// A new record gets Guid.Empty, Tool's default change date, ATIVO status and SaveWeb off.
        /// </summary>
        public CentroCusto()
        {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Nome = string.Empty;            
            Inativo = false;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.ATIVO.toInt();
            SaveWeb = false;
        }              
    }
}
