namespace Util.Enumerators
{
    public class Registro
    {
        /// <summary>
        /// Record state kept as int in the Status columns; Ativo (0) is the default of new records.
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
