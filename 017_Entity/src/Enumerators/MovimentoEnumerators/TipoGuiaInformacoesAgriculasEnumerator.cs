using System.ComponentModel;

namespace Entity.Enumerators.MovimentoEnumerators
{
    /// <summary>
    /// campo tipo_guia na tabela cupom_informacoes_adicionais
    /// enum para facilitar a manuseio dos dados no programa
    /// </summary>
    public enum TipoGuiaInformacoesAgriculasEnumerator
    {
        /// <summary>
        /// campo guia
        /// </summary>
        [Description("")]
        None = 0,
        /// <summary>
        /// GTA - Guia de Trânsito Animal
        /// Documento de controle sanitário utilizado para o trânsito de animais e produtos de origem animal no país.
        /// 
        /// Rastreabilidade que protege o rebanho brasileiro, a economia do campo e a segurança alimentar dos consumidores.
        /// </summary>
        [Description("1 - GTA - Guia de Trânsito Animal")]
        Gta = 1,
        /// <summary>
        /// TTA - Termo de Trânsito Animal
        /// Documento de controle sanitário utilizada para o transporte de animais em eventos agropecuários, que cirtifica o estado de sanidade do animal, apesar de não substituir a GTA(tipo de guia 1), é obrigatória para que os animais possam transitar entre os eventos.
        /// </summary>
        [Description("2 - TTA - Termo de Trânsito Animal")]
        Tta = 2,
        /// <summary>
        /// DTA - Documento de Transferência Animal (Paraná)
        /// Documento oficial de rastreio.
        /// O Governo do Estado do Paraná, em parceria com o IDR-Paraná, disponibiliza o sistema para emissão da DTA.
        /// Este documento serve para o controle do controle do trânsito, do status sanitário e de consumo dos produtos agropecuários em formas de carnes, leite, ovos e mel, etc.
        /// </summary>
        [Description("3 - DTA - Documento de Transferência Animal")]
        Dta = 3,
        /// <summary>
        /// ATV - Autorização de Trânsito Vegetal
        /// Documento que autoriza a movimentação de material de propagação vegetal.
        /// </summary>
        [Description("4 - ATV - Autorização de Trânsito Vegetal")]
        Atv = 4,
        /// <summary>
        /// PTV - Permissão de Trânsito Vegetal
        /// Documento de controle sanitário utilizado para o trânsito de grãos e mudas entre os estados que ofereçam segurança de origem consolidada(GO, MS, PR, SC, RS, MG, BA e MT).
        /// </summary>
        [Description("5 - PTV - Permissão de Trânsito Vegetal")]
        Ptv = 5,
        /// <summary>
        /// GTV - Guia de Trânsito Vegetal
        /// Documento de controle sanitário utilizado para o trânsito de grãos e mudas entre os estados que não ofereçam segurança de origem consolidada(GO, MS, PR, SC, RS, MG, BA e MT).
        /// </summary>
        [Description("6 - GTV - Guia de Trânsito Vegetal")]
        Gtv = 6,
        /// <summary>
        /// Guia Florestal (Pará e Mato Grosso) ou SIAM(Mato Grosso)
        /// Documento de origem florestal utilizado para o trânsito de produtos e subprodutos de origem estrativa vegetal, bem como os de cultivos florestais homologados.
        /// </summary>
        [Description("7 - Guia Florestal (DOF, SisFlora - PA e MT ou SIAM - MG")]
        GuiaFlorestal = 7,
    }
}
