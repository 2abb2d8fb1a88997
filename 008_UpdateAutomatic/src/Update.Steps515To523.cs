/*
 * Applies versioned schema and data migrations to a SQL Server database, with one static method
 * per version step in this part of the partial Update class. Each step adds a progress line to
 * UpdateAutomaticUI.logHistory and usually calls UpdateAutomaticUI.updateLog to show it. The
 * change itself goes to AtualizaBancoBLL, either as a helper call (rename, index, key) or as raw
 * T-SQL through runCommandDB. Most raw statements wrap their ALTER, CREATE or INSERT in an
 * existence check against INFORMATION_SCHEMA or the target table, so a step run against a database
 * that already has the change skips it. Inside a method the statements run in the order written,
 * and later statements depend on names that earlier ones create.
 */
using BLL;


namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Turns the Unidades table into UnidadeMedida with renamed columns, a clustered identity
        /// Id, a nonclustered primary key on Ide and two new flag columns. It then adds an index on
        /// Log and a column on Filial, and rewrites print-layout field names to match the renamed
        /// columns.
        /// </summary>
        public static void upVersion523()
        {
            string sql = string.Empty;

            // The table rename must run first, because every later statement in this method,
            // including the three column renames, refers to the table by its new name
            // UnidadeMedida.
            UpdateAutomaticUI.logHistory.Add("          > Renomeando tabela Unidades para UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameTable("Unidades", "UnidadeMedida");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando tabela Unidade para Codigo no UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameColumn("UnidadeMedida", "Unidade", "Codigo");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando tabela Descricao para Nome no UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameColumn("UnidadeMedida", "Descricao", "Nome");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando tabela Data_Alteracao para DataAlteracao no UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameColumn("UnidadeMedida", "Data_Alteracao", "DataAlteracao");

            // Any existing clustered key is dropped before Id is added as UNIQUE CLUSTERED below.
            // SQL Server allows only one clustered index per table, so that ALTER would fail while
            // another one remains.
            AtualizaBancoBLL.verifyAndDropClusteredKey("UnidadeMedida");

            UpdateAutomaticUI.logHistory.Add("          > Colocando cluster no campo de Id na tabela UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            // Adding an IDENTITY(1,1) NOT NULL column numbers the existing rows 1, 2, 3 and so on,
            // so no default is needed. The INFORMATION_SCHEMA check skips the ALTER when Id
            // already exists.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UnidadeMedida' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE UnidadeMedida ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para o Estoque_Atual");
            // The primary key on Ide is NONCLUSTERED because Id now holds the clustered index.
            // HasPrimaryKey keeps a rerun from trying to add a second primary key, which SQL
            // Server rejects.
            if (!AtualizaBancoBLL.HasPrimaryKey("UnidadeMedida", "Ide"))
            {
                sql = "ALTER TABLE UnidadeMedida ADD CONSTRAINT PK_Ide_UnidadeMedida PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            // NOT NULL together with DEFAULT(0) allows the column to be added to a table that
            // already has rows, since SQL Server fills each existing row with 0. The same pattern
            // is used for Status below.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'UnidadeMedida' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE UnidadeMedida ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela UnidadeMedida");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'UnidadeMedida' AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE UnidadeMedida ADD Status INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando Index no Identificador da tabela Log");
            // The helper creates a nonclustered index on the Identificador column of Log; this
            // step has no inline existence check.
            AtualizaBancoBLL.createIndexNonclustered("Log", "Identificador");

            UpdateAutomaticUI.logHistory.Add("          > Colocando cluster no campo de LogAvancado na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // Existing Filial rows receive 1 from DEFAULT(1), so this flag starts set on every
            // stored row, unlike the 0 defaults used elsewhere in this file.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'LogAvancado') 
                            BEGIN
                                ALTER TABLE Filial ADD LogAvancado BIT NOT NULL DEFAULT(1);
                            END";

            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando campo de Codigo da Unidade de venda nos Tickets");
            // The rename of layout field names runs only once UnidadeMedida has a Codigo column,
            // that is, after the column rename above has taken effect. For example, a
            // LayoutImpressaoField row named 'Unidade_Venda.Unidade' becomes
            // 'Unidade_Venda.Codigo'. Rows already renamed no longer match the WHERE clause, so a
            // rerun changes nothing.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'UnidadeMedida' 
		                    AND COLUMN_NAME = 'Codigo')
                        BEGIN
                            UPDATE LayoutImpressaoField SET Nome = 'Unidade_Venda.Codigo' WHERE Nome = 'Unidade_Venda.Unidade';
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando campo de Nome da Unidade de venda nos Tickets");
            // Same guard keyed on the Nome column: 'Unidade_Venda.Descricao' becomes
            // 'Unidade_Venda.Nome', and a second run finds no matching rows.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'UnidadeMedida' 
		                    AND COLUMN_NAME = 'Nome')
                        BEGIN
                            UPDATE LayoutImpressaoField SET Nome = 'Unidade_Venda.Nome' WHERE Nome = 'Unidade_Venda.Descricao';
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Registers a ConsultarGtin entry in NFe_WebServices for every name in the UF enum, once
        /// with Ambiente 1 and once with Ambiente 2. All rows use Versao 1 and the same URL.
        /// </summary>
        public static void upVersion522()
        {
            string url = "https://dfe-servico.svrs.rs.gov.br/ws/ccgConsGTIN/ccgConsGTIN.asmx";

            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de consultar gtin para NFe");
            UpdateAutomaticUI.updateLog();

            //1 - Produção
            foreach (var uf in System.Enum.GetNames(typeof(Util.Enumerators.UF)))
            {
                string sql = string.Empty;
                // A row is inserted only if none exists with this UF, Ambiente 1, Versao 1 and
                // Servico 'ConsultarGtin'. The enum name is placed directly into the SQL text as
                // the UF value. Ide comes from NEWID() on the server, and Data_Alteracao is fixed
                // at 1900-01-01. With an enum of N names, the first run makes up to N inserts here
                // and up to N more in the second loop.
                sql = $@"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '{uf}' AND Ambiente = 1 AND Versao = 1 AND Servico = 'ConsultarGtin')
                BEGIN
                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('{uf}', 1, '{url}', 'ConsultarGtin', 1, '1900-1-1', NEWID())
                END";

                AtualizaBancoBLL.runCommandDB(sql);
            }

            //2 - Homologação
            foreach (var uf in System.Enum.GetNames(typeof(Util.Enumerators.UF)))
            {
                string sql = string.Empty;
                // Same check and insert with Ambiente 2. The two loops are independent, so a UF
                // that already has an Ambiente 1 row still gets its own Ambiente 2 row.
                sql = $@"IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '{uf}' AND Ambiente = 2 AND Versao = 1 AND Servico = 'ConsultarGtin')
                BEGIN
                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('{uf}', 2, '{url}', 'ConsultarGtin', 1, '1900-1-1', NEWID())
                END";
                AtualizaBancoBLL.runCommandDB(sql);
            }
        }

        /// <summary>
        /// Adds a VARCHAR(300) …FilialCodigo column to each of Produto, Cli_For and FormaPagamento.
        /// Each column is guarded separately, so a partly applied step completes the missing
        /// columns on a rerun.
        /// </summary>
        public static void upVersion521()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ProdutoFilialCodigo na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // The default is the string '0', not a number, because the column is VARCHAR. Existing
            // rows receive '0', which satisfies NOT NULL.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'ProdutoFilialCodigo')
                        BEGIN
                            ALTER TABLE Produto ADD ProdutoFilialCodigo VARCHAR(300) NOT NULL DEFAULT ('0');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ClienteFilialCodigo na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'ClienteFilialCodigo')
                        BEGIN
                            ALTER TABLE Cli_For ADD ClienteFilialCodigo VARCHAR(300) NOT NULL DEFAULT ('0');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FormaPagamentoFilialCodigo na tabela FormaPagamento");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'FormaPagamento' AND COLUMN_NAME = 'FormaPagamentoFilialCodigo')
                        BEGIN
                            ALTER TABLE FormaPagamento ADD FormaPagamentoFilialCodigo VARCHAR(300) NOT NULL DEFAULT ('0');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Renames Dnp, Alt and Eixo in PessoaReceituarioDetalhes to DnpLonge, AltLonge and
        /// EixoLonge, then adds DnpPerto, AltPerto and EixoPerto alongside them.
        /// </summary>
        public static void upVersion520()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Renomeando o campo de Dnp na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            // The renames run before the additions. The added names differ from both the old and
            // the renamed names, so the ADD statements never collide with the renamed columns.
            AtualizaBancoBLL.renameColumn("PessoaReceituarioDetalhes", "Dnp", "DnpLonge");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando o campo de Alt na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameColumn("PessoaReceituarioDetalhes", "Alt", "AltLonge");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando o campo de Eixo na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.renameColumn("PessoaReceituarioDetalhes", "Eixo", "EixoLonge");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DnpPerto na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            // DEFAULT ('') gives existing rows an empty string, which satisfies NOT NULL.
            // VARCHAR(30) limits each value to 30 characters.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'PessoaReceituarioDetalhes' AND COLUMN_NAME = 'DnpPerto')
                        BEGIN
                            ALTER TABLE PessoaReceituarioDetalhes ADD DnpPerto VARCHAR(30) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AltPerto na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'PessoaReceituarioDetalhes' AND COLUMN_NAME = 'AltPerto' )
                        BEGIN
                            ALTER TABLE PessoaReceituarioDetalhes ADD AltPerto VARCHAR(30) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de EixoPerto na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'PessoaReceituarioDetalhes' AND COLUMN_NAME = 'EixoPerto' )
                        BEGIN
                            ALTER TABLE PessoaReceituarioDetalhes ADD EixoPerto VARCHAR(30) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds four columns to Financeiro_Caixa_Mov (three DECIMAL, one VARCHAR) and three BIT
        /// columns to Caixas. Each one is guarded by its own INFORMATION_SCHEMA check.
        /// </summary>
        public static void upVersion519()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FundoProximaAbertura na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) holds 16 digits before the point and 2 after, so the largest value is
            // 9999999999999999.99. Existing rows start at 0.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'FundoProximaAbertura')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD FundoProximaAbertura DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FundoAberturaAtual na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'FundoAberturaAtual')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD FundoAberturaAtual DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FundoAberturaEsperada na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'FundoAberturaEsperada')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD FundoAberturaEsperada DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna SaveMachineMac na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(20) with DEFAULT('') gives existing rows an empty string. Values longer than
            // 20 characters will not fit.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov'AND COLUMN_NAME = 'SaveMachineMac')
                            BEGIN
                                ALTER TABLE Financeiro_Caixa_Mov ADD SaveMachineMac VARCHAR(20) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de InformarSaldoParaProximaAbertura na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // BIT NOT NULL DEFAULT(0) leaves the flag cleared on every existing Caixas row. The
            // next two columns follow the same pattern.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'InformarSaldoParaProximaAbertura')
                        BEGIN
                            ALTER TABLE Caixas ADD InformarSaldoParaProximaAbertura BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DiferencaUltimoFechamento na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'DiferencaUltimoFechamento')
                        BEGIN
                            ALTER TABLE Caixas ADD DiferencaUltimoFechamento BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ResumoSaldoProximaAbertura na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'ResumoSaldoProximaAbertura')
                        BEGIN
                            ALTER TABLE Caixas ADD ResumoSaldoProximaAbertura BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds an integer order-id column to Movimento and creates the status table keyed on Ide.
        /// </summary>
        public static void upVersion518()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo IdNuvemShop na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // INT NOT NULL DEFAULT (0) gives existing Movimento rows 0 in the new column.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Movimento ADD IdNuvemShop INT NOT NULL DEFAULT (0);
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando a Tabela MovimentoNuvemShopStatus");
            UpdateAutomaticUI.updateLog();
            // The existence check looks up INFORMATION_SCHEMA.COLUMNS by table name alone. Any
            // existing table has at least one column row, so this works as a table-existence test
            // and skips CREATE TABLE when the table is present. The layout matches UnidadeMedida:
            // a clustered unique identity Id and a nonclustered primary key on Ide. Ide has no
            // default, so every insert must supply it.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'MovimentoNuvemShopStatus')

                        BEGIN 
                            CREATE TABLE MovimentoNuvemShopStatus(
	                        Ide UNIQUEIDENTIFIER NOT NULL,
	                        Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            NuvemShopOrderId INT NOT NULL,
	                        MovimentoIde UNIQUEIDENTIFIER NOT NULL,
	                        OrderStatus INT NOT NULL,
	                        DataAlteracao DATETIME NOT NULL,
                            CONSTRAINT[PK_Ide_MovimentoNuvemShopStatus] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adds a BIT flag to ProdutoComposicao and a DECIMAL(18,4) column to ProdutoInsumo. Both
        /// default to 0 for existing rows.
        /// </summary>
        public static void upVersion517()
        {
            string sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DesagruparItens na tabela ProdutoComposicao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoComposicao' AND COLUMN_NAME = 'DesagruparItens')
                        BEGIN
                            ALTER TABLE ProdutoComposicao ADD DesagruparItens BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PrecoPercentual na tabela ProdutoInsumo");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,4) keeps 14 digits before the point and 4 after. For example, 12.3456 is
            // stored exactly, while 12.34567 is rounded to four decimal places.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoInsumo' AND COLUMN_NAME = 'PrecoPercentual')
                        BEGIN
                            ALTER TABLE ProdutoInsumo ADD PrecoPercentual DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Creates two nonclustered indexes through the helper: Cli_For__Ide on Financeiro_Conta
        /// and Produto__Ide on Movimento_Produto. This method sends no raw SQL.
        /// </summary>
        public static void upVersion516()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando index Cli_For__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.createIndexNonclustered("Financeiro_Conta", "Cli_For__Ide");

            UpdateAutomaticUI.logHistory.Add("          > Criando index Produto__Ide na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.createIndexNonclustered("Movimento_Produto", "Produto__Ide");


        }

        /// <summary>
        /// Adds TipoFator (INT) and ValorFator (DECIMAL) to Cli_For. Both start at 0 on existing
        /// rows.
        /// </summary>
        public static void upVersion515()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TipoFator na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'TipoFator')
                        BEGIN
                            ALTER TABLE Cli_For ADD TipoFator INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            sql = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ValorFator na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,10) keeps only 8 digits before the point and 10 after. For example,
            // 1.2345678901 fits exactly, but 123456789 needs 9 integer digits and overflows.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'ValorFator')
                        BEGIN
                            ALTER TABLE Cli_For ADD ValorFator DECIMAL(18,10) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
