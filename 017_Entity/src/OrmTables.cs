/*
 * Maps empty marker classes to database tables through TableAttribute from
 * System.Data.Linq.Mapping. Each class name is its table name with ORM appended, kept as written,
 * including CFOPs and CEST. Each Name argument must match its table's name exactly, underscores
 * included, or the mapping points at a table that does not exist.
 */
using System.Data.Linq.Mapping;

namespace Entity
{
    // The row classes of the LINQ to SQL tables that ormDataContext (MasterDetail.cs) lists. No
    // query reads their columns, so each only names its table.
    [Table(Name = "Classe")]
    public class ClasseORM
    {
    }

    [Table(Name = "Subclasse")]
    public class SubclasseORM
    {
    }

    [Table(Name = "Grupo")]
    public class GrupoORM
    {
    }

    [Table(Name = "Familia")]
    public class FamiliaORM
    {
    }

    [Table(Name = "Cor")]
    public class CorORM
    {
    }

    [Table(Name = "Tamanho")]
    public class TamanhoORM
    {
    }

    [Table(Name = "CFOPs")]
    public class CFOPsORM
    {
    }

    [Table(Name = "Classes_Imposto")]
    public class Classes_ImpostoORM
    {
    }

    [Table(Name = "Operacao")]
    public class OperacaoORM
    {
    }

    [Table(Name = "Cli_For")]
    public class Cli_ForORM
    {
    }

    [Table(Name = "Filial")]
    public class FilialORM
    {
    }

    [Table(Name = "Funcionario")]
    public class FuncionarioORM
    {
    }

    [Table(Name = "Administradoras_Cartao")]
    public class Administradoras_CartaoORM
    {
    }

    [Table(Name = "Banco")]
    public class BancoORM
    {
    }

    [Table(Name = "Caixa")]
    public class CaixaORM
    {
    }

    [Table(Name = "Contas_Bancaria")]
    public class Contas_BancariaORM
    {
    }

    [Table(Name = "Servidor_Email")]
    public class Servidor_EmailORM
    {
    }

    /// <summary>
    /// Classes_Imposto_Operacoes is a separate table from both Classes_Imposto and Operacao and
    /// needs its own class.
    /// </summary>
    [Table(Name = "Classes_Imposto_Operacoes")]
    public class Classes_Imposto_OperacoesORM
    {
    }

    /// <summary>
    /// Plano_Conta1, Plano_Conta2 and Plano_Conta3 are three distinct tables, one class each.
    /// </summary>
    [Table(Name = "Plano_Conta1")]
    public class Plano_Conta1ORM
    {
    }

    [Table(Name = "Plano_Conta2")]
    public class Plano_Conta2ORM
    {
    }

    [Table(Name = "Plano_Conta3")]
    public class Plano_Conta3ORM
    {
    }

    [Table(Name = "Financeiro_Caixa")]
    public class Financeiro_CaixaORM
    {
    }

    [Table(Name = "Financeiro_Conta")]
    public class Financeiro_ContaORM
    {
    }

    [Table(Name = "Movimento_NFe")]
    public class Movimento_NFeORM
    {
    }

    [Table(Name = "Movimento")]
    public class MovimentoORM
    {
    }

    [Table(Name = "Estoque_Atual")]
    public class Estoque_AtualORM
    {
    }

    /// <summary>
    /// Movimento_Financeiro is the table whose row Movimento_TEF.Movimento_Financeiro__Ide refers
    /// to.
    /// </summary>
    [Table(Name = "Movimento_Financeiro")]
    public class Movimento_FinanceiroORM
    {
    }

    [Table(Name = "Movimento_Produto")]
    public class Movimento_ProdutoORM
    {
    }

    [Table(Name = "CEST")]
    public class CESTORM
    {
    }

    [Table(Name = "Tabela_Preco")]
    public class Tabela_PrecoORM
    {
    }

    [Table(Name = "Produto_Preco")]
    public class Produto_PrecoORM
    {
    }

    [Table(Name = "Grupo_Mala_Direta")]
    public class Grupo_Mala_DiretaORM
    {
    }

    /// <summary>
    /// Cli_For_Grupo_Mala_Direta is its own table, apart from Cli_For and Grupo_Mala_Direta.
    /// </summary>
    [Table(Name = "Cli_For_Grupo_Mala_Direta")]
    public class Cli_For_Grupo_Mala_DiretaORM
    {
    }

    [Table(Name = "Produtos_Composicao")]
    public class Produtos_ComposicaoORM
    {
    }

    /// <summary>
    /// Produtos_Insumo and Produtos_Composicao use the plural Produtos, while the table below is
    /// singular Produto.
    /// </summary>
    [Table(Name = "Produtos_Insumo")]
    public class Produtos_InsumoORM
    {
    }

    [Table(Name = "Produto")]
    public class ProdutoORM
    {
    }
}
