/*
 * Lists Portuguese messages for Multi-NF: a sync that is disabled or already running, an invalid
 * branch, an interval below 0 seconds, and the feature being disabled.
 */
namespace ConstantManager.Exceptions
{
    public class MultiNfExceptionConstant
    {
        public const string SYNC_MULTINF_DESATIVADO = "A cydaro do Multi-NF está desativada.";
        public const string FILIAL_MULTI_NF_INVALIDA = "Filial do Multi-NF inválida";
        /// <summary>
        /// Only a floor of 0 seconds is stated, and this class has no ceiling text for the
        /// interval.
        /// </summary>
        public const string INTERVALO_MULTI_NF_INFERIOR = "O intervalo de atualização do Multi-NF não pode ser menor que 0 segundos";
        public const string CYDARO_MULTINF_EM_EXECUCAO = "Uma cydaro do Multi-NF já está em execução no momento.";
        public const string MULTINF_DESABILITADO = "Multi-NF está desabilitado!";
    }
}
