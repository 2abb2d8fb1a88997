/*
 * Which TEF receipts to print: None (0), and Cliente to Nenhum (1 to 4), with four descriptive
 * second names.
 */
using System.ComponentModel;

namespace Entity.Enumerators.TefEnumerators
{
    public enum ComportamentoImpressaoComprovanteTefEnumerator
    {
        // The names callers also use for these values.
        [Description("Ambos")]
        ImprimirTodosComprovantes = Ambos,
        /// <summary>
        /// ImprimirComprovanteClienteEstabelecimento equals Cliente (1), not Ambos (3), so it
        /// compares equal to Cliente only.
        /// </summary>
        [Description("Cliente")]
        ImprimirComprovanteClienteEstabelecimento = Cliente,
        [Description("Estabelecimento")]
        ImprimirComprovanteApenasEstabelecimento = Estabelecimento,
        [Description("Nenhum")]
        NaoImprimirComprovante = Nenhum,
        [Description("")]
        None = 0,
        [Description("Cliente")]
        Cliente = 1,
        [Description("Estabelecimento")]
        Estabelecimento = 2,
        [Description("Ambos")]
        Ambos = 3,
        [Description("Nenhum")]
        Nenhum = 4
    }
}
