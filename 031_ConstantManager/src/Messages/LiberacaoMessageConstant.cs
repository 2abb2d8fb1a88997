/*
 * Holds day thresholds and status texts for the usage-release check; -1 and -5 bound one range, -6
 * lies one step past it, and DiasParaFecharTelaAposSolicitarPagamento is the only positive value,
 * 7.
 */
namespace ConstantManager.Messages
{
    public class LiberacaoMessageConstant
    {
        public const int DiasMaiorParaComecarExibirMensagemLiberacao = 0;
        public const int DiasVencidoParaPrimeiroVencimentoDe = -1;
        public const int DiasVencidoParaPrimeiroVencimentoAte = -5;
        public const int DiasVencimentoLimiteParaBloquear = -6;
        public const int DiasParaFecharTelaAposSolicitarPagamento = 7;
        public const string AguardeEstamosVerificandoSuaLiberacao = "Aguarde estamos verificando se existe uma Liberação de Uso válida";
        public const string SistemaEstaBloqueado = "Sistema está bloqueado";
        public const string SistemaEstaLiberado = "Sistema está liberado";
    }
}
