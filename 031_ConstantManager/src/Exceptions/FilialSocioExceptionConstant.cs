/*
 * Branch partner messages: no partner linked, the person is not a partner, no partner type
 * selected, and an exit date earlier than the entry date.
 */
namespace ConstantManager.Exceptions
{
    public class FilialSocioExceptionConstant
    {
        public const string SemSocioAssociado = "Favor associar um sócio";

        public const string NaoESocio = "A pessoa que está associando não é um sócio, favor associar um sócio";

        public const string SemTipoDefinido = "Favor selecionar um tipo para o sócio";

        public const string EntradaMaiorQueExclusao = "Data de exclusão não pode ser anterior a data de entrada";

    }
}
