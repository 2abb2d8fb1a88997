/*
 * Holds IPI labels in two sets, normal and devolução, each covering base, value and percentage;
 * the devolução set also has a group caption and an alternate percentage label.
 */
namespace ConstantManager.Messages
{
    public class IpiMessageConstant
    {

        public const string IpiDevolucaoGrupo = "IPI Devolução";
        public const string IpiDevolucaoPerc = "IPI Devol (%)";

        public const string IpiDevolucaoValor = "IPI Devol";
        public const string IpiDevolucaoAlteracaoImposto = "IPI Devolução (%)";
        public const string IpiDevolucaoBase = "Base IPI Devol";
        public const string IpiBase = "Base IPI";
        public const string IpiValor = "Valor IPI";
        public const string IpiPerc = "IPI (%)";

    }
}
