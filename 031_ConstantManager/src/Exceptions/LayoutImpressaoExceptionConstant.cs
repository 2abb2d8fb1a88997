/*
 * Holds Portuguese message constants for print layout rules: required fields, unique names,
 * deletion blocked by a related operation, branch or carnê setting, import and export
 * preconditions, and matching fonts per line. Each is a const string read through the class name.
 */
namespace ConstantManager.Exceptions
{
    public class LayoutImpressaoExceptionConstant
    {
        public const string IDE_OBRIGATORIO = "Ide é obrigatório.";
        public const string NOME_OBRIGATORIO = "Nome é obrigatório.";
        /// <summary>
        /// By this text, a layout name must be unique across all layouts.
        /// </summary>
        public const string NOME_JA_EXISTENTE = "Nome já existe em outro layout.";
        public const string LAYOUT_RELACIONADO_OPERACAO = "Não é possível apagar o Layout, pois existe uma operação relacionada.";
        /// <summary>
        /// Export here and import in NECESSARIO_GRAVAR_LAYOUT both need the ticket saved first, and
        /// import also needs an empty layout.
        /// </summary>
        public const string GRAVAR_ANTES_EXPORTACAO = "Grave o ticket antes de exportar";
        public const string LAYOUT_SEM_CAMPOS = "Layout não possui campos adicionados";
        public const string NECESSARIO_GRAVAR_LAYOUT = "Grave o ticket antes de importar";
        public const string NECESSARIO_LAYOUT_VAZIO = "Layout deve estar vazio para importação";
        public const string LAYOUT_RELACIONADO_FILIAL = "Não é possível apagar o Layout, pois existe uma filial relacionada.";
        public const string LAYOUT_IMPRESSAO_NAO_ENCONTRADO = "Não foi possível identificar o layout de impressão.";
        /// <summary>
        /// The text ends with 'Campo:' and no trailing space, so whatever follows it starts right
        /// after the colon.
        /// </summary>
        public const string CAMPOS_MESMA_LINHA = "Todos os campos da linha precisam ter a mesma configuração de fonte. Campo:";
        public const string LAYOUT_IMPRESSAO_FORMA_PAGAMENTO_NAO_ENCONTRADO = "Sem layout de impressão da forma de pagamento.";
        public const string NaoPermiteAlturaZero = "Não permite altura zero.";
        public const string LayoutRelacionadoCarne = "Não é possível apagar o Layout, pois existe uma configuração de carnê relacionada.";
        public const string NumeroViasInvalido = "Número de vias inválido.";
    }
}
