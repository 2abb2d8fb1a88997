/*
 * CFOP messages: a CFOP linked to a tax-class operation, incomplete grid rows, a missing inbound
 * CFOP for the operation in the CFOP given by {0}, and a destination that must be inbound.
 */
namespace ConstantManager.Exceptions
{
    public class CfopExceptionConstant
    {
        public const string CfopClasseImpostoRelacionado = "CFOP relacionado em classe de imposto operação";

        public const string PreenchaTodosOsCampos = "Preencha todos os campos da grid";

        public const string CfopDeEntradaNaoCadastrado = "É necessário ter CFOP de entrada para operação do movimento cadastrada no CFOP {0}";

        public const string CfopDestinoDeveSerEntrada = "O CFOP de destino deve ser de entrada.";
        
    }
}
