/*
 * Holds table-service texts: loading and selection prompts, a cancel notice, and log lines for
 * moving items or tabs between tables and for merging tables. Each log line has two slots, filled
 * source first and then destination.
 */
namespace ConstantManager.Messages
{
    public class MesaMessageConstant
    {
        public const string CARREGANDO_MESA = "Carregando mesa ou comanda.";
        public const string SelecioneMesa = "Selecione uma mesa.";
        public const string MesaCancelada = "Mesa cancelada com sucesso.";
        public const string TransferenciaDeItensParaMesaDestino = "Transferiu os itens do movimento {0} para a mesa {1}";
        public const string MesclarMesaProdutos = "Mesclou a mesa do movimento {0} para o movimento {1}";
        public const string TransferenciaDeComandasParaMesaDestino = "Transferiu as comandas da mesa {0} para a mesa {1}";
        public const string MesclarMesaComandas = "Mesclou a mesa {0} com a mesa destino {1}";
    }
}
