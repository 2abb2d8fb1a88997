/*
 * Holds messages for recipient manifests and their sync runs: the access key, selecting exactly
 * one manifest, a run already in progress, disabled sync, and a period shorter than configured.
 */
namespace ConstantManager.Exceptions
{
    public class ManifestoDestinatarioExceptionConstant
    {
        /// <summary>
        /// This has the same text as the constant of the same name in
        /// ManifestoDestinatarioEventoExceptionConstant, but the two are independent.
        /// </summary>
        public const string CHAVE_INVALIDA = "Chave de acesso da nota inválida.";
        public const string SELECIONE_MANIFESTO = "Selecione um manifesto.";
        public const string SELECIONE_UNICO = "Selecione apenas um manifesto.";
        public const string CYDARO_MDE_EM_EXECUCAO = "Uma cydaro do manifesto do destinatário já está em execução no momento.";
        public const string SYNC_MDE_DESATIVADO = "A cydaro do manifesto do destinatário está desativada.";
        public const string PeriodoSyncInferiorConfigurado = "Período entre cydaros inferior ao configurado. A cydaro será executada após o intervalo.";
    }
}
