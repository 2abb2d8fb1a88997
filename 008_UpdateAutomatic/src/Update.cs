/*
 * Applies numbered schema and data changes to a SQL Server database, one static upVersionNNN
 * method per version number. A method builds a T-SQL batch, appends a step message to
 * UpdateAutomaticUI.logHistory, calls UpdateAutomaticUI.updateLog, and then hands the batch to
 * BLL.AtualizaBancoBLL.runCommandDB. Almost every batch first checks INFORMATION_SCHEMA or
 * sys.indexes and changes nothing when the object is already there, so a version can run again
 * without harm. No method catches exceptions, so a failing batch stops the later steps of that
 * method.
 */
using System.Data.Entity.Validation;
using System.Linq;
using System.Net.Sockets;
using System.Windows;


namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Creates HistoricoDescricaoProduto and seeds it from Produto in the same guarded batch,
        /// so the seed rows are inserted only in the run that creates the table.
        /// </summary>
        public static void upVersion706()
        {
            var strSQL = string.Empty;

            // The log line is added and updateLog is called before runCommandDB, so a failure in
            // the batch shows up with this step as the last entry.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela HistoricoDescricaoProduto");
            UpdateAutomaticUI.updateLog();

            // The guard filters INFORMATION_SCHEMA.COLUMNS on TABLE_NAME alone, so it is true once
            // the table has any column, which means the table exists. Ide is the nonclustered
            // primary key and Id is a unique clustered identity. The index on Produto__Ide
            // supports lookups by product. The INSERT copies one row per Produto row. For example,
            // a product with Nome 'Mesa' and Data_Cadastro 2020-03-10 gets DataInicio 2020-03-10,
            // Descricao 'Mesa', DataFim '1900-01-01', and Status and SaveWeb both 0.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'HistoricoDescricaoProduto')
                        BEGIN
                            CREATE TABLE HistoricoDescricaoProduto (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Produto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    DataInicio DATETIME NOT NULL,
                                    DataFim DATETIME NOT NULL,
                                    Descricao VARCHAR(MAX) NOT NULL,
                                    Status INT NOT NULL,
                                    SaveWeb BIT NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    CONSTRAINT [PK_Ide_HistoricoDescricaoProduto] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY];

                                CREATE NONCLUSTERED INDEX IX_HistoricoDescricaoProduto_ProdutoIde ON HistoricoDescricaoProduto (Produto__Ide);

                                INSERT INTO HistoricoDescricaoProduto(
                                    Ide, Produto__Ide, DataInicio, DataFim, Descricao, Status, SaveWeb, DataAlteracao)
                                SELECT
                                    NEWID(), p.Ide, p.Data_Cadastro, '1900-01-01', p.Nome, 0, 0, GETDATE()
                                FROM Produto p;
                        END";

            // The whole IF block goes to the database as one batch, so the CREATE TABLE, CREATE
            // INDEX and INSERT run together or the guard skips all of them.
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds Filial__Codigo to Budget when it is missing. It is a single guarded step.
        /// </summary>
        public static void upVersion705()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando coluna Filial__Codigo na tabela Budget");
            UpdateAutomaticUI.updateLog();

            // The DEFAULT(0) lets a NOT NULL column be added to a Budget table that already has
            // rows, because SQL Server fills the existing rows with the default.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                                WHERE TABLE_NAME = 'Budget' AND COLUMN_NAME = 'Filial__Codigo')
                            BEGIN
                                ALTER TABLE Budget ADD Filial__Codigo INT NOT NULL DEFAULT(0);
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds CfopOperacoes to Cfop when the column does not exist yet.
        /// </summary>
        public static void upVersion704()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo CfopOperacoes da tabela Cfop");
            UpdateAutomaticUI.updateLog();

            // The guard checks both the table name and the column name, so a second run finds the
            // column and skips the ALTER. The default fills the rows that already exist.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'CfopOperacoes')
                                BEGIN
                                    ALTER TABLE Cfop ADD CfopOperacoes VARCHAR(MAX) NOT NULL DEFAULT ('')
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds a SaveWeb bit to ManifestoDestinatarioEvento. Existing rows get 0 from the default.
        /// </summary>
        public static void upVersion703()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ManifestoDestinatarioEvento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ManifestoDestinatarioEvento' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ManifestoDestinatarioEvento ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds ReboquesRelacionados to Veiculo as a VARCHAR(MAX) with a default, guarded on the
        /// column's absence.
        /// </summary>
        public static void upVersion702()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ReboquesRelacionados na tabela Veiculo");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Veiculo' AND COLUMN_NAME = 'ReboquesRelacionados')
                        BEGIN
                            ALTER TABLE Veiculo ADD ReboquesRelacionados VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds MachineNameFechamento to Financeiro_Caixa_Mov. Values written to this column must
        /// fit in 20 characters.
        /// </summary>
        public static void upVersion701()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de MachineNameFechamento na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();

            // Same pattern as the other column additions: check INFORMATION_SCHEMA.COLUMNS for
            // table and column, then ALTER only when nothing is found.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'MachineNameFechamento')
                            BEGIN
                                ALTER TABLE Financeiro_Caixa_Mov ADD MachineNameFechamento VARCHAR(20) NOT NULL DEFAULT('');
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Runs two independent guarded batches: one inserts a PlanoConta1 row with Codigo 10009,
        /// and the other adds PixTroco to FormaPagamento. Because they are separate runDB calls,
        /// the second still runs when the first inserts nothing.
        /// </summary>
        public static void upVersion700()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando plano de conta 1 padrão 10009 para PixSaque na tabela PlanoConta1");
            UpdateAutomaticUI.updateLog();

            // The outer IF skips everything when PlanoConta1 has no columns, meaning the table
            // does not exist. The inner IF inserts only when code 10009 is absent and a
            // PlanoConta2 row with Codigo 2 exists. The subquery then supplies that row's Ide, and
            // the literal 2 stores the matching PlanoConta2__Codigo. For example, on a database
            // that already has 10009, the batch does nothing.
            strSQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'PlanoConta1')
                            BEGIN
                                IF NOT EXISTS(SELECT * FROM PlanoConta1 WHERE Codigo = 10009)
                                AND EXISTS(SELECT * FROM PlanoConta2 WHERE Codigo = 2)
                                BEGIN
                                    INSERT INTO PlanoConta1 (Ide, Codigo, PlanoConta2__Ide, PlanoConta2__Codigo, Nome, Fixo, Inativo, DataAlteracao, Status, Cor, NaoConsiderarDre) 
                                    VALUES                  (NEWID(), 10009, (select ide from PlanoConta2 where Codigo = 2), 2, 'PixSaque', 1, 0, getdate(), 0, '#FF478847', 0)
                                END
                            END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            // Second step of this version. It is logged separately so the log shows which of the
            // two batches was running.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PixTroco na tabela FormaPagamento");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'FormaPagamento' AND COLUMN_NAME = 'PixTroco')
                        BEGIN
                            ALTER TABLE FormaPagamento ADD PixTroco BIT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds TokenApiPlacas to Filial, limited to 256 characters, when the column is missing.
        /// </summary>
        public static void upVersion699()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo TokenApiPlacas na tabela Filial");
            UpdateAutomaticUI.updateLog();

            // Guarded on table and column, so reruns leave an existing TokenApiPlacas and its data
            // untouched.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'TokenApiPlacas')
                        BEGIN
                            ALTER TABLE Filial ADD TokenApiPlacas VARCHAR(256) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds five columns to Movimento: DefensivosAgricolas, tpGuia, UfGuia, SerieGuia and
        /// NumeroGuia. Each one has its own log line, guard and runCommandDB call. If a rerun
        /// happens after a partial failure, the columns already added are skipped and only the
        /// missing ones are created.
        /// </summary>
        public static void upVersion698()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DefensivosAgricolas na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'DefensivosAgricolas')
                        BEGIN
                            ALTER TABLE Movimento ADD DefensivosAgricolas VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            // tpGuia is an INT with default 0, unlike the string columns around it.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de tpGuia na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'tpGuia')
                        BEGIN
                            ALTER TABLE Movimento ADD tpGuia INT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            // UfGuia holds at most 2 characters. SerieGuia and NumeroGuia below hold at most 9.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de UfGuia na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'UfGuia')
                        BEGIN
                            ALTER TABLE Movimento ADD UfGuia VARCHAR(2) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SerieGuia na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'SerieGuia')
                        BEGIN
                            ALTER TABLE Movimento ADD SerieGuia VARCHAR(9) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NumeroGuia na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'NumeroGuia')
                        BEGIN
                            ALTER TABLE Movimento ADD NumeroGuia VARCHAR(9) NOT NULL DEFAULT ('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            
        }

        /// <summary>
        /// Adds a SaveWeb bit to Producao and then to ProducaoProduto in two separate guarded
        /// batches, so each table is checked on its own.
        /// </summary>
        public static void upVersion697()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Producao");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Producao' AND COLUMN_NAME = 'SaveWeb')
                                BEGIN
                                    ALTER TABLE Producao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ProducaoProduto");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProducaoProduto' AND COLUMN_NAME = 'SaveWeb')
                                BEGIN
                                    ALTER TABLE ProducaoProduto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds LayoutDavNfse__Ide to Operacao as a NOT NULL uniqueidentifier.
        /// </summary>
        public static void upVersion696()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de LayoutDavNfse__Ide na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            // The default is built with CAST(0x0 AS UNIQUEIDENTIFIER), which gives existing
            // Operacao rows a value so the NOT NULL constraint can be added.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'LayoutDavNfse__Ide')
                        BEGIN
                            ALTER TABLE Operacao ADD LayoutDavNfse__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            
        }

        /// <summary>
        /// Adds PedidoCondicoesPagamento to Movimento as a VARCHAR(MAX) with a default, when the
        /// column is not present.
        /// </summary>
        public static void upVersion695()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo PedidoCondicoesPagamento da tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'PedidoCondicoesPagamento')
                                BEGIN
                                    ALTER TABLE Movimento ADD PedidoCondicoesPagamento VARCHAR(MAX) NOT NULL DEFAULT ('')
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }


        /// <summary>
        /// Creates two nonclustered indexes, one on Movimento and one on Romaneio. Each is guarded
        /// by name so a rerun does not try to create a duplicate.
        /// </summary>
        public static void upVersion694()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando index na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // Indexes are not columns, so the guard looks in sys.indexes by name and by OBJECT_ID
            // of the table instead of using INFORMATION_SCHEMA. The key order (Romaneio__Ide, then
            // Status) means the index serves queries that filter on Romaneio__Ide, or on
            // Romaneio__Ide and Status together.
            strSQL = @"IF NOT EXISTS (SELECT * FROM sys.indexes 
                            WHERE name = 'idx_Mov_Recente' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE INDEX idx_Mov_Recente ON Movimento (Romaneio__Ide, Status)
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando index na tabela Romaneio");
            UpdateAutomaticUI.updateLog();

            // Five-column key that leads with Data. Changing the column order changes which
            // queries can seek on the index, so keep the order as listed.
            strSQL = @"IF NOT EXISTS (SELECT * FROM sys.indexes 
                            WHERE name = 'idx_Romaneio_Otimizado' AND object_id = OBJECT_ID('Romaneio'))
                        BEGIN
                            CREATE INDEX idx_Romaneio_Otimizado ON Romaneio (Data, Status, Veiculo__Ide, SituacaoAlteradoPor__Ide, Numero)
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }


        /// <summary>
        /// Adds CodigoTelriBex to Movimento_Delivery_Status as an INT with default 0.
        /// </summary>
        public static void upVersion693()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CodigoTelriBex na tabela Movimento_Delivery_Status");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Delivery_Status' AND COLUMN_NAME = 'CodigoTelriBex')
                        BEGIN
                            ALTER TABLE Movimento_Delivery_Status ADD CodigoTelriBex INT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds infANTT to MovimentoMDFe and CategoriaVeicular to Veiculo, two tables handled in
        /// two separately guarded batches.
        /// </summary>
        public static void upVersion692()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo infANTT da tabela MovimentoMDFe");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MovimentoMDFe' AND COLUMN_NAME = 'infANTT')
                                BEGIN
                                    ALTER TABLE MovimentoMDFe ADD infANTT VARCHAR(MAX) NOT NULL DEFAULT ('')
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            // CategoriaVeicular is an INT defaulting to 0. The table's existing rows get that
            // value.
            UpdateAutomaticUI.logHistory.Add("          > Criando o campo CategoriaVeicular da tabela Veiculo");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Veiculo' AND COLUMN_NAME = 'CategoriaVeicular')
                                BEGIN
                                    ALTER TABLE Veiculo ADD CategoriaVeicular INT NOT NULL DEFAULT(0)
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }


        /// <summary>
        /// Adds the DetalhamentoRecebimento bit to Caixas, defaulting to 0, when it does not exist.
        /// </summary>
        public static void upVersion691()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DetalhamentoRecebimento na tabela Caixas");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'DetalhamentoRecebimento')
                        BEGIN
                            ALTER TABLE Caixas ADD DetalhamentoRecebimento BIT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds the BoletoExportado bit to Financeiro_Conta, defaulting to 0, under the usual
        /// column guard.
        /// </summary>
        public static void upVersion690()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de BoletoExportado na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'BoletoExportado')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD BoletoExportado BIT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }
        /// <summary>
        /// Adds Funcionario__Ide to Transferencia as a NOT NULL uniqueidentifier.
        /// </summary>
        public static void upVersion689()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo Funcionario__Ide da tabela Transferencia");
            UpdateAutomaticUI.updateLog();

            // The default CAST(0x0 AS UNIQUEIDENTIFIER) supplies a value to rows that already
            // exist, which a NOT NULL column needs.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'Funcionario__Ide')
                                BEGIN
                                    ALTER TABLE Transferencia ADD Funcionario__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER))
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }
        /// <summary>
        /// Adds DadosGnre to Financeiro_Conta as a VARCHAR(MAX) with a default, guarded on the
        /// column's absence.
        /// </summary>
        public static void upVersion688()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo DadosGnre da tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'DadosGnre')
                                BEGIN
                                    ALTER TABLE Financeiro_Conta ADD DadosGnre VARCHAR(MAX) NOT NULL DEFAULT ('')
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }
        /// <summary>
        /// Adds InformacoesFisco to Movimento and infAdFisco to Operacao, two separate guarded
        /// steps on two tables.
        /// </summary>
        public static void upVersion687()
        {
            var strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de InformacoesFisco na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'InformacoesFisco')
                        BEGIN
                            ALTER TABLE Movimento ADD InformacoesFisco VARCHAR(MAX) NOT NULL DEFAULT('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            // Same shape as the Movimento step above, applied to Operacao.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de infAdFisco na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'infAdFisco')
                        BEGIN
                            ALTER TABLE Operacao ADD infAdFisco VARCHAR(MAX) NOT NULL DEFAULT('');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }
        /// <summary>
        /// Adds PlanoConta1__Ide to Financeiro_Conta and then fills it from PlanoConta1. The fill
        /// must come second because its UPDATE refers to the new column. Only the first step writes
        /// a log line.
        /// </summary>
        public static void upVersion686()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PlanoConta1__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();

            // The default is given as a GUID string literal, which SQL Server converts to
            // uniqueidentifier for existing rows.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'PlanoConta1__Ide')
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD PlanoConta1__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            // Links each account to a PlanoConta1 row by matching Plano_Conta__Codigo to
            // PlanoConta1.Codigo. Plans whose Status equals the integer of
            // Registro.Status.REMOVIDO are skipped; that integer comes from EnumExtension.toInt
            // and is concatenated into the SQL text. The WHERE clause only touches rows whose
            // PlanoConta1__Ide equals CAST(0x0 AS UNIQUEIDENTIFIER) and whose code is not 0, so a
            // rerun leaves rows that were already linked unchanged. For example, an account with
            // code 15 gets the Ide of the non-removed plan with Codigo 15, and an account with
            // code 0 is left alone.
            strSQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'PlanoConta1__Ide')
                        BEGIN
                            UPDATE Financeiro_Conta SET PlanoConta1__Ide = PlanoConta1.Ide FROM Financeiro_Conta JOIN PlanoConta1 ON Financeiro_Conta.Plano_Conta__Codigo = PlanoConta1.Codigo
                            AND PlanoConta1.Status != " + Util.Extensions.EnumExtension.toInt(Util.Enumerators.Registro.Status.REMOVIDO) +@"
                            WHERE Financeiro_Conta.PlanoConta1__Ide = CAST(0x0 AS UNIQUEIDENTIFIER) AND Financeiro_Conta.Plano_Conta__Codigo <> 0;
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds a SaveWeb bit to FinanceiroContaContrato, defaulting to 0, when the column is
        /// missing.
        /// </summary>
        public static void upVersion685()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela FinanceiroContaContrato");
            UpdateAutomaticUI.updateLog();

            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'FinanceiroContaContrato' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE FinanceiroContaContrato ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Creates the Sorteio and MovimentoSorteio tables in two separately guarded batches. If
        /// the second creation fails, a rerun skips Sorteio and creates only MovimentoSorteio.
        /// </summary>
        public static void upVersion684()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela Sorteio");
            UpdateAutomaticUI.updateLog();

            // As in HistoricoDescricaoProduto, Id is a unique clustered identity and Ide is the
            // nonclustered primary key. ValorMinimo is DECIMAL(18,2), which allows two decimal
            // places. The guard treats the table as present once any of its columns appear in
            // INFORMATION_SCHEMA.COLUMNS.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                    WHERE TABLE_NAME = 'Sorteio')
                BEGIN
                    CREATE TABLE Sorteio (
                            Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            Ide UNIQUEIDENTIFIER NOT NULL,
                            Filial__Codigo INT NOT NULL,
                            DataInicio DATETIME NOT NULL,
                            DataFim DATETIME NOT NULL,
                            Nome VARCHAR(50) NOT NULL,
                            Descricao VARCHAR(5000) NOT NULL,
                            ValorMinimo DECIMAL(18,2) NOT NULL,
                            QuantidadeMinima INT NOT NULL,
                            Inativo BIT NOT NULL,
                            Status INT NOT NULL,
                            DataAlteracao DATETIME NOT NULL,
                            SaveWeb BIT NOT NULL,
                            
                            CONSTRAINT [PK_Ide_Sorteio] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                            ON [PRIMARY]
                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela MovimentoSorteio");
            UpdateAutomaticUI.updateLog();

            // MovimentoSorteio holds Sorteio__Ide and Movimento__Ide as plain NOT NULL
            // uniqueidentifiers, with no foreign key constraint declared in this batch.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                    WHERE TABLE_NAME = 'MovimentoSorteio')
                BEGIN
                    CREATE TABLE MovimentoSorteio (
                            Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            Ide UNIQUEIDENTIFIER NOT NULL,
                            Sorteio__Ide UNIQUEIDENTIFIER NOT NULL,
                            Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                            Status INT NOT NULL,
                            DataAlteracao DATETIME NOT NULL,
                            SaveWeb BIT NOT NULL,
                            
                            CONSTRAINT [PK_Ide_MovimentoSorteio] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                            ON [PRIMARY]
                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }

        /// <summary>
        /// Adds IdentificadorTef to AdministradoraCartao only when the column is absent. An
        /// existing column is left unchanged.
        /// </summary>
        public static void upVersion683()
        {
            var strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Atualizando o campo IdentificadorTef da tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();

            // Here the guard puts WHERE on the first line, but the check is the same: both the
            // table name and the column name must be missing before the ALTER runs.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'IdentificadorTef')
                                BEGIN
                                    ALTER TABLE AdministradoraCartao ADD IdentificadorTef VARCHAR(MAX) NOT NULL DEFAULT('');
                                END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
        }
    }
}
