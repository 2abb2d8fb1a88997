namespace ConstantManager.Exceptions
{
    //RN_MANIFESTO_DEST_ALERTA - Regras de negócio sobre Prazos Manifesto   
    public class ManifestoDestinatarioEventoMessageConstant
    {
        /// <summary>
        /// The deadlines are bare numbers with no unit in their type, and
        /// PrazoMinutosProximaCydaro is the only one whose name states a unit.
        /// </summary>
        public const int PrazoCienciaOperacao = 10;
        public const int PrazoManifestacaoConclusiva = 90;
        public const int PrazoMinutosProximaCydaro = 60;        
    }
}
