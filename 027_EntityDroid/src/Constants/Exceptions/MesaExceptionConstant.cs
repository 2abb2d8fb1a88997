/*
 * Error texts for a badly formatted table number and for opening options on an empty table.
 */
namespace EntityDroid.Constants.Exceptions
{
    public class MesaExceptionConstant
    {
        public const string NumeroComFormatoIncorreto = "Numero de mesa com formato incorreto";
        public const string TelaDeOpcoesComMesaVazia = "Impossível entrar em configurações com mesa/comanda vazia";
    }
}
