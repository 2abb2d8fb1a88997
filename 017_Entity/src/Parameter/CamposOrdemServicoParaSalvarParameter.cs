/*
 * Holds the values gathered for saving a service order: responsible person, priority, four dates,
 * problem texts, equipment description, type and situation objects, and ten free text fields. Its
 * only behaviour is a constructor that gives every member a non-null starting value.
 */
using Util;
using System;

namespace Entity.Parameter
{
    public class CamposOrdemServicoParaSalvarParameter
    {

        public String Responsavel { get; set; }
        public int Prioridade { get; set; }
        public DateTime DataPrevisaoConclusao { get; set; }
        public DateTime DataCadastro { get; set; }
        public DateTime DataConclusao { get; set; }
        public DateTime DataRetirada { get; set; }
        public String RetiradoPor { get; set; }
        public String ProblemaRelatado { get; set; }
        public String ProblemaEncontrado { get; set; }
        public String DescricaoEquip { get; set; }
        public OS_Tipo OsTipo { get; set; }
        public OS_Situacao OsSituacao { get; set; }
        public String Campo1 { get; set; }
        public String Campo2 { get; set; }
        public String Campo3 { get; set; }
        public String Campo4 { get; set; }
        public String Campo5 { get; set; }
        public String Campo6 { get; set; }
        public String Campo7 { get; set; }
        public String Campo8 { get; set; }
        public String Campo9 { get; set; }
        public String Campo10 { get; set; }

        /// <summary>
        /// Every string starts as String.Empty, Prioridade starts at 0, and OsTipo and OsSituacao
        /// each get a fresh instance, so reading code needs no null checks on a new object. The
        /// four dates take whatever Tool.getDefaultDateTime returns while the object is built.
        /// </summary>
        public CamposOrdemServicoParaSalvarParameter()
        {
            Responsavel = String.Empty;
            Prioridade = 0;
            DataConclusao = DataRetirada = Tool.getDefaultDateTime();
            DataCadastro = DataPrevisaoConclusao = Tool.getDefaultDateTime();
            DescricaoEquip = ProblemaRelatado = ProblemaEncontrado = RetiradoPor = String.Empty;
            OsTipo = new OS_Tipo();
            OsSituacao = new OS_Situacao();
            Campo9 = Campo10 = Campo8 = Campo7 = Campo6 = Campo5 = Campo4 = Campo3 = Campo2 = Campo1 = String.Empty;
        }
    }//End class
}//End namespace
