/*
 * Holds branch-screen texts: progress lines for NFS-e server updates, captions and filters for
 * importing and exporting .ecx configuration files, a certificate picker and a saved-series
 * notice.
 */
namespace ConstantManager.Messages
{
    public class FilialMessageConstant
    {
        public const string ATUALIZANDO_FILIAL_NFSE = "Atualizando a Filial no servidor da NFS-e.";
        public const string CONSULTANDO_CERTIFICADO_NFSE = "Consultando certificado digital atrelado à este CPF.";
        public const string ATUALIZANDO_RPS_NFSE = "Atualizando dados de RPS no servidor da NFS-e.";
        public const string ATUALIZANDO_CERTIFICADO_NFSE = "Atualizando certificado digital no servidor da NFS-e.";

        public const string ExportarConfiguracoesPedidos = "Pedidos";
        public const string ExportarConfiguracoesTitulo = "Selecione o arquivo .ecx";
        /// <summary>
        /// Filter strings use the description|pattern form of file dialogs, so "Arquivo ECX|*.ecx"
        /// shows one entry that lists only .ecx files.
        /// </summary>
        public const string ExportarConfiguracoesFilter = "Arquivo ECX|*.ecx";
        public const string ExportarConfiguracoesTextoImportando = "Importando configurações.";
        public const string ExportarConfiguracoesTextoExportando = "Exportando configurações.";
        /// <summary>
        /// Ends with ": " so the series and number are appended.
        /// </summary>
        public const string NumeroNotaSalvoSucesso = "Série e número nota salvo com sucesso: ";

        public const string ExportarCertificadoTitulo = "Selecione o certificado";
        public const string ExportarCertificadoFilter = "Arquivo PFX|*.pfx";
    }
}
