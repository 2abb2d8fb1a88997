/*
 * Holds one MovimentoOs record as auto-properties with no logic. References to other records are
 * Guid members and dates are non-nullable DateTime members, so an unset reference or date keeps
 * its type's default value rather than null.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// MovimentoOs as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MovimentoOsWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int CodigoOs { get; set; }
        public Guid OsSituacao__Ide { get; set; }
        public Guid OsTipo__Ide { get; set; }
        public int Prioridade { get; set; }
        public DateTime DataPrevistaConclusao { get; set; }
        public DateTime DataConclusao { get; set; }
        public DateTime CadastroData { get; set; }
        public Guid CadastroFuncionario__Ide { get; set; }
        public Guid AlteracaoFuncionario__Ide { get; set; }
        public string ProblemaRelatado { get; set; }
        public string ProblemaEncontrado { get; set; }
        /// <summary>
        /// Campo1 to Campo10 are free string members declared out of numeric order; since mapping
        /// goes by name, their position in the class does not matter.
        /// </summary>
        public string Campo2 { get; set; }
        public string DescricaoEquip { get; set; }
        public string Campo1 { get; set; }
        public string SaveMachineName { get; set; }
        public string SaveVersao { get; set; }
        public string Save_Machine_Mac { get; set; }
        public string Responsavel { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Fechada is a bool separate from DataConclusao and DataRetirada; nothing here keeps them
        /// consistent.
        /// </summary>
        public bool Fechada { get; set; }
        public DateTime DataRetirada { get; set; }
        public string RetiradoPor { get; set; }
        public Guid TokenBridge { get; set; }
        public string Campo3 { get; set; }
        public string Campo4 { get; set; }
        public string Campo5 { get; set; }
        public string Campo6 { get; set; }
        public string Campo7 { get; set; }
        public string Campo8 { get; set; }
        public string Campo9 { get; set; }
        public string Campo10 { get; set; }
        public bool SaveWeb { get; set; }
    }
}
