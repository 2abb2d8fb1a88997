/*
 * Messages for keeping the chart of accounts across its three levels, including the code range,
 * fixed system entries and deletions blocked by linked records.
 */
namespace ConstantManager.Exceptions
{
    public class PlanoContaExceptionConstant
    {
        public const string CODIGO_OBRIGATORIO = "Código é obrigatório.";
        /// <summary>
        /// Valid codes run from 1 to 99999 inclusive, so 0 and 100000 both get this text; the
        /// bounds appear only as words.
        /// </summary>
        public const string CODIGO_INVALIDO = "Código deve ser entre 1 e 99999.";
        public const string CodigoFixoSistema = "Esse Plano de Contas não pode ser alterado porque é fixo do sistema";
        public const string NOME_OBRIGATORIO = "Nome é obrigatório.";
        public const string SELECIONE_PLANO3 = "Selecione um Plano 3";
        public const string SELECIONE_PLANO2 = "Selecione um Plano 2";
        public const string SELECIONE_REGISTRO = "Selecione um registro";

        /// <summary>
        /// These three messages describe a chain of links. A level 3 entry cannot be deleted while
        /// a level 2 entry points to it, level 2 while a plain plan entry does, and that entry
        /// while a financial account does.
        /// </summary>
        public const string DELETAR_PLANO_CONTA =
            "Não é possível deletar esse Plano Conta, pois existe um Financeiro Conta relacionado a ele.";
        public const string DELETAR_PLANO_CONTA2 =
            "Não é possível deletar esse Plano Conta 2, pois existe um Plano Conta relacionado a ele.";
        public const string DELETAR_PLANO_CONTA3 =
            "Não é possível deletar esse Plano Conta 3, pois existe um Plano Conta 2 relacionado a ele.";
        public const string CODIGO_INDISPONIVEL = "Não é possível utilizar esse código.";
        public const string PlanoContaPadraoInvalido = "Plano de conta padrão inválido.";
        public const string PlanoContaObrigatorio = "Plano de conta é obrigatório.";
        public const string IdePlanoConta2Obrigatorio = "Ide do plano de conta2 é obrigatório.";
        public const string IdePlanoConta3Obrigatorio = "Ide do plano de conta3 é obrigatório.";
    }
}
