/*
 * Messages for bank movement records. They cover lookup and generating an account only after the
 * movement exists. They also cover suggestions: one at a time may be associated, and only
 * suggestions can be deleted. Transfer rules come last.
 */
namespace ConstantManager.Exceptions
{
    public class ContaBancariaMovExceptionConstant
    {
        public const string MOV_BANCAIO_NAO_LOCALIZADO = "Não foi possível localizar o movimento bancário.";
        
        /// <summary>
        /// Order matters: the bank movement record must be inserted before an account can be
        /// generated from it.
        /// </summary>
        public const string CONTA_BANCARIA_APOS_MOVIMENTACAO = "Só é possível Gerar Conta depois de inserido o registro de movimentação bancária.";

        public const string SemSugestoesParaAssociar = "Este movimento não possui sugestões para serem associados";

        public const string AssociaApenasUmRegistro = "Só é possível associar uma sugestão";

        public const string ApenasSugestaoPodeSerApagada = "Apenas sugestões podem ser apagadas";

        /// <summary>
        /// Transfer rules: origin and destination must differ and both must be valid, and only
        /// positive values can be transferred. Records that are already transfers, or that have
        /// associated accounts, can't be transferred. Transfer records can't associate accounts or
        /// create them.
        /// </summary>
        public const string TransferenciaContasIguais = "A conta de origem é a mesma de destino";

        public const string TransferenciaNaoPodeAssociar = "Registros de transferência não podem associar contas";

        public const string TransferenciaNaoPodeCriarRegistro = "Não é possível criar contas com registros de transferência";

        public const string RegistroTransferencia = "Registro já é uma transferência";

        public const string ImpossivelTransferirRegistroComContaRelacionada = "Não é possível transferir registros com contas associadas";

        public const string ContaOrigemInvalida = "Conta de origem inválida";

        public const string ContaDestinoInvalida = "Conta de destino inválida";

        public const string TransferenciaApenasValorPositivo = "Transferência apenas com registros de valor positivo.";

    }
}
