namespace DFe.Util.Enumerators
{
    /// <summary>
    /// namespace utilizado para validações referentes a de enumeradores
    /// Regras: E <Entidade> Ex: EClasseImposto => para classe de imposto do estoque
    /// Obs: Lembrar de manter os enum sempre compativel com a class de entidade referente
    /// Ex: ClasseEstoqueEnumerator.cs => ClasseEstoqueDFe.cs
    /// </summary>
    internal class Registro
    {
        /// <summary>
        /// Record sync state kept as int in Status fields; Ativo (0) is the default given to new
        /// entities.
        /// </summary>
        public enum Status
        {
            Apagado = -1,
            Ativo = 0,
            Sincronizado = 1,
            AlteradoServidor = 2
        }
    }
}
