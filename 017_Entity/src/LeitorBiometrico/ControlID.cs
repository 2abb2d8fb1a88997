/*
 * Defines the fingerprint reader's return codes as an enum nested in ControlID, each paired with a
 * Portuguese Description message for display. Zero means success, positive values are warnings,
 * and negative values are errors. A caller casts an integer result to CODIGO_RETORNO and reads the
 * Description text to show the user.
 */
using System.ComponentModel;

namespace Entity.LeitorBiometrico
{
    public class ControlID
    {
        /// <summary>
        /// An integer result is matched to a member by its number, so renumbering a member changes
        /// which message a result shows. An integer outside the listed values still casts, but it
        /// has no name and no Description.
        /// </summary>
        public enum CODIGO_RETORNO
        {
            [Description("Operação realizada com sucesso!")]
            SUCCESS = 0,
            /// <summary>
            /// Warnings run from 1 to 3. A caller that treats only negative codes as failure
            /// accepts ALREADY_INIT, NO_IDS_ON_DEVICE and OVERWRITING_TEMPLATE as completed calls.
            /// </summary>
            [Description("Biblioteca já inicializada.")]
            WARNING_ALREADY_INIT = 1,
            [Description("Nenhuma Digital cadastrada.")]
            WARNING_NO_IDS_ON_DEVICE = 2,
            [Description("Digital foi sobrescrita.")]
            WARNING_OVERWRITING_TEMPLATE = 3,
            [Description("Erro desconhecido.")]
            ERROR_UNKNOWN = -1,
            [Description("Dispositivo não encontrado.")]
            ERROR_NO_DEVICE = -2,
            [Description("Argumento nulo.")]
            ERROR_NULL_ARGUMENT = -3,
            [Description("Argumento inválido.")]
            ERROR_INVALID_ARGUMENT = -4,
            [Description("Erro durante a captura.")]
            ERROR_CAPTURE = -5,
            [Description("Tempo de captura expirado.")]
            ERROR_CAPTURE_TIMEOUT = -6,
            [Description("Erro de comunicação USB.")]
            ERROR_COMM_USB = -7,
            [Description("Erro de comunicação do leitor de digitais.")]
            ERROR_IO_ON_HOST = -8,
            [Description("Digital já cadastrada.")]
            ERROR_TEMPLATE_ALREADY_ENROLLED = -9,
            [Description("Falha no Merge.")]
            ERROR_MERGING = -10,
            [Description("Falha no Match.")]
            ERROR_MATCHING = -11,
            [Description("Arquivo de Firmware inválido.")]
            ERROR_INVALID_FW_FILE = -12,
            [Description("Espaço no dispositivo esgotado.")]
            ERROR_NO_SPACE_LEFT_ON_DEVICE = -13,
            [Description("Digital não cadastrada.")]
            ERROR_NO_TEMPLATE_WITH_ID = -14,
            [Description("Código de erro inválido.")]
            ERROR_INVALID_ERRNO = -15,
            [Description("Funcionalidade não disponível.")]
            ERROR_UNAVAILABLE_FEATURE = -16,
            [Description("Versão do firmware é anterior à atual.")]
            ERROR_PREVIOUS_FW_VERSION = -17,
            [Description("Digital não identificada.")]
            ERROR_NOT_IDENTIFIED = -18,
            [Description("Dispositivo esta ocupado.")]
            ERROR_BUSY = -19,
            [Description("Captura foi cancelada.")]
            ERROR_CAPTURE_CANCELED = -20,
            [Description("Digital não foi detectada.")]
            ERROR_NO_FINGER_DETECTED = -21
        }
    }
}
