/*
 * Holds one UF row for a ClasseImpostoOperacao, linked by that parent's Ide, with defaults set for
 * a new record.
 */
using Newtonsoft.Json;
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class ClasseImpostoOperacaoUf
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid ClasseImpostoOperacao__Ide { get; set; }
        public string Uf { get; set; }

        [JsonIgnore]
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// Starts as Nova; the parent's UfsOnlyAtivo leaves out rows whose Status counts as
        /// deleted.
        /// </summary>
        public int Status { get; set; }
        public bool SaveWeb { get; set; }

        public ClasseImpostoOperacaoUf()
        {
            Ide = Guid.Empty;
            Id = 0;
            ClasseImpostoOperacao__Ide = Guid.Empty;
            Uf = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = Registro.Status.Nova.toInt();
            SaveWeb = false;
        }
    }
}
