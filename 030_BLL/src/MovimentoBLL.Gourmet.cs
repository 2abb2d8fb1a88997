using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// The sale goes out with the approval of the employee who released it (shown in the
        /// Gourmet's footer and logged), as the PDV releases a sale.
        /// </summary>
        public static void setFuncionarioLiberacao(Movimento movimento, Funcionario funcionario)
        {
            movimento.Liberou_Saida = true;
            movimento.Liberou_User = funcionario;
            LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Liberar_Venda.logPermitiu("Liberou Saída " + movimento.getSeqOrIde + " Filial " + movimento.Filial.Codigo.ToString()), Tela.Liberar_Venda, funcionario, movimento.Ide);
        }

        /// <summary>
        /// Clears the release, so the next action that needs one asks again.
        /// </summary>
        public static void resetFuncionarioLiberacao(Movimento movimento)
        {
            movimento.Liberou_Saida = false;
            movimento.Liberou_User = new Funcionario();
        }
    }
}
