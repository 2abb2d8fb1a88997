/*
 * Messages for customer and supplier contacts: a contact used as recipient on a movement, and a
 * customer with no contacts.
 */
namespace ConstantManager.Exceptions
{
    public class CliForContatoExceptionConstant
    {
        public const string RECEBEDOR_RELACIONADO_EM_MOVIMENTO = "Contato está relacionado a um movimento como Recebedor.";

        public const string ClienteNaoTemContato = "Cliente selecionado não possui contatos cadastrados.";
    }
}
