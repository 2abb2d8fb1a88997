/*
 * Maps the Movimento table for the data layer: the table name, its aliased form, and one nested
 * DataRecord object for each related table this record links to. It is one part of a partial
 * class. The nested records are public fields created with the class, so each MovimentoCoreDR
 * carries its own full set of them. Where one related type fills several roles, such as a
 * Funcionario as operator, seller or checker, each role gets a separate instance. Those instances
 * are never shared between roles or between MovimentoCoreDR objects.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;
using static DALCore.Databases.SqlRecords.SqlFunction;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public partial class MovimentoCoreDR : DataRecord<Entity.Movimento>
    {
        #region Tabela
        /// <summary>
        /// The bare table name, for statements that need the table without an alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Movimento";
        /// <summary>
        /// The table followed by an alias equal to the class name. Column references qualified with
        /// MovimentoCoreDR will only resolve in queries built from this form.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Movimento AS MovimentoCoreDR";
        #endregion

        #region  Instâncias de DataRecord (FilialDR, OperacaoDR, Cli_ForDR, ClienteComissionado1DR, ClienteComissionado2DR, OperadorDR, VendedorDR, TicketImpressaoPorDR, Funcionario_EfetivacaoDR, Funcionario_DesefetivacaoDR, CaixaDR, Funcionario_Efetivacao_EstoqueDR, Funcionario_Efetivacao_FinanceiroDR, Movimento_MesaDR, DeliveryDR, NFeDR, NFCeDR, MDFeDR, CFeDR, NFSeDR, Movimento_OSDR, VeiculoDR, Movimento_FinanceiroDR, CidadesDR, RecebedorCoreDR, PessoaContatoDR, ConferidoPorDR, MovimentoProdutoEncomendaDR, Vendedor2DR)
        /// <summary>
        /// Each field is initialised here, so none is null when the object is built. Nine fields
        /// are FuncionarioCoreDR and three are Cli_ForCoreDR. Keeping them as separate instances
        /// lets each role be handled apart from the others of the same type.
        /// </summary>
        public FilialCoreDR FilialDR = new FilialCoreDR();
        public OperacaoCoreDR OperacaoDR = new OperacaoCoreDR();
        public Cli_ForCoreDR Cli_ForDR = new Cli_ForCoreDR();
        public Cli_ForCoreDR ClienteComissionado1DR = new Cli_ForCoreDR();
        public Cli_ForCoreDR ClienteComissionado2DR = new Cli_ForCoreDR();
        public FuncionarioCoreDR OperadorDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR VendedorDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR TicketImpressaoPorDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR Funcionario_EfetivacaoDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR Funcionario_DesefetivacaoDR = new FuncionarioCoreDR();
        public CaixaCoreDR CaixaDR = new CaixaCoreDR();
        public FuncionarioCoreDR Funcionario_Efetivacao_EstoqueDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR Funcionario_Efetivacao_FinanceiroDR = new FuncionarioCoreDR();
        public Movimento_MesaCoreDR Movimento_MesaDR = new Movimento_MesaCoreDR();
        public DeliveryCoreDR DeliveryDR = new DeliveryCoreDR();
        /// <summary>
        /// Five fields share the Movimento_NFeCoreDR type, one per fiscal document kind named by
        /// the field. Adding a new kind means adding another separate instance like these.
        /// </summary>
        public Movimento_NFeCoreDR NFeDR = new Movimento_NFeCoreDR();
        public Movimento_NFeCoreDR NFCeDR = new Movimento_NFeCoreDR();
        public Movimento_NFeCoreDR MDFeDR = new Movimento_NFeCoreDR();
        public Movimento_NFeCoreDR CFeDR = new Movimento_NFeCoreDR();
        public Movimento_NFeCoreDR NFSeDR = new Movimento_NFeCoreDR();
        public Movimento_OSCoreDR Movimento_OSDR = new Movimento_OSCoreDR();
        public VeiculoCoreDR VeiculoDR = new VeiculoCoreDR();
        public Movimento_FinanceiroCoreDR Movimento_FinanceiroDR = new Movimento_FinanceiroCoreDR();
        public CidadesCoreDR CidadesDR = new CidadesCoreDR();
        public Cli_For_ContatoCoreDR RecebedorCoreDR = new Cli_For_ContatoCoreDR();     // Cli_For_Contato (Recebedor)
        public Cli_For_ContatoCoreDR PessoaContatoDR = new Cli_For_ContatoCoreDR();     // Cli_For_Contato (PessoaContato)
        public FuncionarioCoreDR ConferidoPorDR = new FuncionarioCoreDR();     // Funcionario (ConferidoPor)
        public MovimentoProdutoEncomendaCoreDR MovimentoProdutoEncomendaDR = new MovimentoProdutoEncomendaCoreDR();
        public FuncionarioCoreDR Vendedor2DR = new FuncionarioCoreDR();     // Funcionario (Vendedor2)
        #endregion
    }
}
