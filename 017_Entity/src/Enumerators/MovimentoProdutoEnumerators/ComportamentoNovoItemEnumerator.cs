/*
 * New-item behaviours stored as character codes: IncluirNovo is 'N', so casting the value to char
 * yields that letter. SaidaEstoque (1000) is no letter.
 */
using System.ComponentModel;

namespace Entity.Enumerators.MovimentoProdutoEnumerators
{
    public enum ComportamentoNovoItemEnumerator
    {
        // The names callers also use for these values.
        [System.ComponentModel.Description("SaidaEstoque")]
        SaidaEstoque = 1000,
        [Description("Incluri novo")]
        IncluirNovo = 'N',
        [Description("Atualizar quantidade")]
        AtualizarQtde = 'A',
        [Description("Incrementar quantidade")]
        IncrementarQtde = 'I'
    }
}
