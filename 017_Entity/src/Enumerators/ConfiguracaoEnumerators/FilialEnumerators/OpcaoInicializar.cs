/*
 * Startup options numbered by position from 0 to 6; the last member is set to 7 explicitly, which
 * continues the sequence.
 */
namespace Entity.Enumerators.ConfiguracaoEnumerators.FilialEnumerators;

public enum OpcaoInicializar {
    Bot,
    ConfirmarLiberacao,
    Noticia,
    PendenciasInicio,
    GraficoComercial,
    AjusteCreditoVencido,
    VerificarSituacaoEmpresa,
    PM3956 = 7
}
