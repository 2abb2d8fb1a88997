/*
 * Keeps the Portuguese messages for cash-register rules. They cover invalid transfer destinations
 * and deletes blocked by movements, accounts or a destination link. They also cover closing
 * blocked by open tables, orders or deliveries, a required register, and a missing permission.
 */
namespace ConstantManager.Exceptions
{
    public class CaixaExceptionConstant
    {
        /// <summary>
        /// Covers a destination whose own destination points back to this register. The next member
        /// covers a register chosen as its own destination.
        /// </summary>
        public const string CAIXA_DESTINO_COM_MESMO_DESTINO_DA_ORIGEM = "Caixa destino não pode ter como destino esse mesmo caixa";
        public const string CAIXA_DESTINO_MESMO_ORIGEM = "Caixa destino não pode ser o mesmo caixa";
        public const string CAIXA_MOV_REGISTRADA = "Não é possível apagar o Caixa, pois existe movimentação de caixa registrada";
        public const string CAIXA_CONTA_RELACIONADA = "Não é possível apagar o Caixa, pois existe conta relacionada a ele";
        /// <summary>
        /// Ends with a colon and a space, so a value concatenated after it reads as the register
        /// that refers to this one.
        /// </summary>
        public const string CAIXA_COMO_DESTINO = "Este caixa não pode ser excluído pois está configurado como caixa destino do caixa: ";
        public const string SEM_CAIXA_DESTINO = "Caixa informado não possui caixa destino configurado";
        public const string CaixaObrigatorio = "O caixa é obrigatório.";
        public const string CAIXA_PADRAO_BRIDGE_JA_ABERTO = "Já existe um outro caixa padrão do Bridge(Caixa integração) aberto.";
        public const string CAIXA_PADRAO_BRIDGE_JA_ABERTO_NO_SERVIDOR = "Já existe um outro caixa padrão do Bridge(Caixa integração) aberto no servidor.";
        public const string CAIXA_BLOQUEADO_MESA_ABERTO = "Não é possível fechar o caixa. Existem mesas/comandas em aberto.";
        public const string CAIXA_BLOQUEADO_PEDIDO_ABERTO = "Não é possível fechar o caixa. Existem pedidos em aberto.";
        public const string CAIXA_BLOQUEADO_DELIVERY_ABERTO = "Não é possível fechar o caixa. Existe delivery em aberto.";
        public const string DesefetivacaoComCaixaFechado = "Não é possível desefetivar com caixa fechado";
        /// <summary>
        /// Has a {0} placeholder, so it must be passed through string.Format or a similar call with
        /// the missing permission. Shown raw, the braces appear literally.
        /// </summary>
        public const string PermissaoResumodeCaixa = "Sem permissão para: {0}";
    }
}
