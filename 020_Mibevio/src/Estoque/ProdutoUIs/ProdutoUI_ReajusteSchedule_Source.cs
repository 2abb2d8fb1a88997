using MibeVio.Estoque.Relatorios;

namespace MibeVio.Estoque.ProdutoUIs
{
    /// <summary>
    /// The list of scheduled price adjustments (Produto_RemarcaPreco); the window sets the rows
    /// as DataSource.
    /// </summary>
    public class ProdutoUI_ReajusteSchedule_Source : EstoqueListaRelatorioSource
    {
        public ProdutoUI_ReajusteSchedule_Source()
            : base("Reajustes de preço agendados", null,
                  ("Data", "Data"), ("Produto__Codigo", "Código"), ("Produto.Nome", "Produto"), ("Tabela_Preco.Nome", "Tabela"),
                  ("Preco_Novo", "Preço novo"), ("Margem_Novo", "Margem nova"), ("Dif_Perc", "Dif. %"), ("Dif_Valor", "Dif. valor"), ("Funcionario__Nome", "Funcionário"))
        {
        }
    }
}
