/*
 * Brings an existing SQL Server database up to schema steps 598 through 617 by adding columns, one
 * table and a new primary key. Each upVersionN method follows the same pattern: it appends a
 * progress line to the shared static UpdateAutomaticUI.logHistory list, calls updateLog, and sends
 * a T-SQL batch to AtualizaBancoBLL.runCommandDB. The batches check INFORMATION_SCHEMA first, so
 * running a step again against a database that already has the column or table leaves it
 * unchanged. Several steps also fill a new UNIQUEIDENTIFIER column from a joined table's Ide, and
 * upVersion600 moves the Cfop primary key from Codigo to Ide with HasPrimaryKey and
 * dropPrimaryKey.
 */
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Adds a Status column to Caixas, then adds Caixa__Ide to five tables that refer to a box
        /// by its integer Codigo, filling each from the matching Caixas.Ide. Last, it adds
        /// CaixaDestino__Ide to Caixas, filled by a self-join. The joins read Caixas.Ide, so that
        /// column must already exist when this step runs.
        /// </summary>
        public static void upVersion617()
        {
            // One string is reused for every batch; each assignment replaces the previous command
            // completely before it is run.
            string command = string.Empty;

            // The message is appended and the log refreshed before the batch runs, so the log
            // already names this step while its command executes.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela Caixas");
            UpdateAutomaticUI.updateLog();

            // SQL Server requires a DEFAULT when a NOT NULL column is added to a table that may
            // already hold rows; existing rows receive 0.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'Status')
                        BEGIN 
                            ALTER TABLE Caixas ADD Status INT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Caixa__Ide na tabela Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();

            // The ALTER and the UPDATE run in one transaction so the column and its backfill
            // commit together. The UPDATE is wrapped in EXEC because SQL Server compiles the whole
            // batch before the ALTER runs, and a direct reference to the new column would fail at
            // compile time. The inner join fills only rows whose Caixa matches a Caixas.Codigo;
            // rows with no match keep the column default.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'Caixa__Ide')
                        BEGIN BEGIN TRAN;
                            ALTER TABLE Financeiro_Caixa_Mov ADD Caixa__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE Financeiro_Caixa_Mov SET Caixa__Ide = Caixas.Ide FROM Financeiro_Caixa_Mov JOIN Caixas ON Financeiro_Caixa_Mov.Caixa = Caixas.Codigo 
							WHERE Financeiro_Caixa_Mov.Caixa__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        COMMIT TRAN; 
                        END";

            // The WHERE clause limits the UPDATE to rows still matching the CAST(0x0) value, so
            // rows that already hold a box Ide are not overwritten.
            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Caixa__Ide na tabela Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();

            // Same pattern as the previous batch, but Financeiro_Caixa holds the box number in
            // Caixa__Codigo rather than Caixa, so the join uses that column.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Caixa' AND COLUMN_NAME = 'Caixa__Ide')
                        BEGIN BEGIN TRAN;
                            ALTER TABLE Financeiro_Caixa ADD Caixa__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE Financeiro_Caixa SET Caixa__Ide = Caixas.Ide FROM Financeiro_Caixa JOIN Caixas ON Financeiro_Caixa.Caixa__Codigo = Caixas.Codigo 
							WHERE Financeiro_Caixa.Caixa__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        COMMIT TRAN;
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Caixa__Ide na tabela Funcionario");
            UpdateAutomaticUI.updateLog();

            // Employees are linked through Caixa_Padrao. For example, an employee row with
            // Caixa_Padrao = 2 receives the Ide of the Caixas row whose Codigo is 2. Employees
            // with no matching box keep the default.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Caixa__Ide')
                        BEGIN BEGIN TRAN; 
                            ALTER TABLE Funcionario ADD Caixa__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE Funcionario SET Caixa__Ide = Caixas.Ide FROM Funcionario JOIN Caixas ON Funcionario.Caixa_Padrao = Caixas.Codigo 
							WHERE Funcionario.Caixa__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        COMMIT TRAN;
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Caixa__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // Same backfill for Movimento, joining on Caixa__Codigo.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Caixa__Ide')
                        BEGIN BEGIN TRAN;
                            ALTER TABLE Movimento ADD Caixa__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE Movimento SET Caixa__Ide = Caixas.Ide FROM Movimento JOIN Caixas ON Movimento.Caixa__Codigo = Caixas.Codigo 
							WHERE Movimento.Caixa__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        COMMIT TRAN;
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Caixa__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();

            // Same backfill for Financeiro_Conta, joining on Caixa__Codigo.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'Caixa__Ide')
                        BEGIN BEGIN TRAN;
                            ALTER TABLE Financeiro_Conta ADD Caixa__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE Financeiro_Conta SET Caixa__Ide = Caixas.Ide FROM Financeiro_Conta JOIN Caixas ON Financeiro_Conta.Caixa__Codigo = Caixas.Codigo 
							WHERE Financeiro_Conta.Caixa__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        COMMIT TRAN;
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CaixaDestino__Ide na tabela Caixas");
            UpdateAutomaticUI.updateLog();

            // Unlike the batches above, this one has no explicit transaction. The ALTER is still
            // separate from the EXEC'd UPDATE so the new column is resolved only when the UPDATE
            // compiles. C1 and C2 are the same table: a row whose Caixa_Destino is 3 gets the Ide
            // of the row whose Codigo is 3. Rows whose Caixa_Destino matches no Codigo keep the
            // default.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'CaixaDestino__Ide')
				        BEGIN 
					        ALTER TABLE Caixas ADD CaixaDestino__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
					        EXEC ('UPDATE C1 SET C1.CaixaDestino__Ide = C2.Ide FROM Caixas C1, Caixas C2
					        WHERE C1.Caixa_Destino = C2.Codigo AND C1.CaixaDestino__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
				        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to ICMS_UFs; existing rows get 0.
        /// </summary>
        public static void upVersion616()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ICMS_UFs");
            UpdateAutomaticUI.updateLog();

            // The column check makes the ALTER run only once, however many times this step is
            // called.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ICMS_UFs' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ICMS_UFs ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds an Inativo flag to Caixas; existing rows get 0.
        /// </summary>
        public static void upVersion615()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Inativo na tabela Caixas");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'Inativo')
                        BEGIN
                            ALTER TABLE Caixas ADD Inativo BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds an AbertaSemProduto flag to Mesa; existing rows get 0.
        /// </summary>
        public static void upVersion614()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de AbertaSemProduto na tabela Mesa");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Mesa' AND COLUMN_NAME = 'AbertaSemProduto')
                        BEGIN
                            ALTER TABLE Mesa ADD AbertaSemProduto BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds the BaixaAutomaticaCartaoPixOnFechamento flag to Caixas; existing rows get 0.
        /// </summary>
        public static void upVersion613()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de BaixaAutomaticaCartaoPixOnFechamento na tabela Caixas");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'BaixaAutomaticaCartaoPixOnFechamento')
                            BEGIN
                                ALTER TABLE Caixas ADD BaixaAutomaticaCartaoPixOnFechamento BIT NOT NULL DEFAULT(0);
                            END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds FilialEfetivaEstoque to two tables, Estoque_Atual and then Movimento_Produto. Each
        /// table has its own existence check, so if one column already exists the other can still
        /// be added.
        /// </summary>
        public static void upVersion612()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FilialEfetivaEstoque na tabela Estoque_Atual");
            UpdateAutomaticUI.updateLog();

            // Existing Estoque_Atual rows receive 0 in the new INT column.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Estoque_Atual' AND COLUMN_NAME = 'FilialEfetivaEstoque')
                         BEGIN
                            ALTER TABLE Estoque_Atual ADD FilialEfetivaEstoque INT NOT NULL DEFAULT(0);
                         END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de FilialEfetivaEstoque na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // Same column and default added to Movimento_Produto.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'FilialEfetivaEstoque')
                         BEGIN
                            ALTER TABLE Movimento_Produto ADD FilialEfetivaEstoque INT NOT NULL DEFAULT(0);
                         END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SenhaVenda column of up to 20 characters to Cli_For; existing rows receive the
        /// column default.
        /// </summary>
        public static void upVersion611()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de SenhaVenda na tabela Cli_For");
            UpdateAutomaticUI.updateLog();

            // This ALTER has no trailing semicolon, unlike the others; T-SQL accepts either form
            // here because END closes the block.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Cli_For' 
                            AND COLUMN_NAME = 'SenhaVenda')
                        BEGIN
                            ALTER TABLE Cli_For ADD SenhaVenda VARCHAR(20) NOT NULL DEFAULT('')
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to Mesa; existing rows get 0.
        /// </summary>
        public static void upVersion610()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Mesa");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Mesa' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Mesa ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds an ApelidoComanda column of up to 50 characters to Mesa; existing rows receive the
        /// column default.
        /// </summary>
        public static void upVersion609()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ApelidoComanda na tabela Mesa");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Mesa' AND COLUMN_NAME = 'ApelidoComanda')
                        BEGIN
                            ALTER TABLE Mesa ADD ApelidoComanda VARCHAR(50) NOT NULL DEFAULT('');
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to Area_Impressao; existing rows get 0.
        /// </summary>
        public static void upVersion608()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Area_Impressao");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Area_Impressao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Area_Impressao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds DadoIntegracao to Movimento_NFe as VARCHAR(MAX), so the stored text is not limited
        /// to a fixed length.
        /// </summary>
        public static void upVersion607()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DadoIntegracao na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_NFe' AND COLUMN_NAME = 'DadoIntegracao')
                        BEGIN 
                            ALTER TABLE Movimento_NFe ADD DadoIntegracao VARCHAR(MAX) NOT NULL DEFAULT('');
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to Veiculo; existing rows get 0.
        /// </summary>
        public static void upVersion606()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Veiculo");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Veiculo' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE Veiculo ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to MovimentoDocumentoReferenciado; existing rows get 0.
        /// </summary>
        public static void upVersion605()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela MovimentoDocumentoReferenciado");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'MovimentoDocumentoReferenciado' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE MovimentoDocumentoReferenciado ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Creates the Certificado table when it is missing. The certificate file is kept as
        /// VARBINARY(MAX) in each row next to its Senha and Filial__Codigo.
        /// </summary>
        public static void upVersion604()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela Certificado");
            UpdateAutomaticUI.updateLog();

            // The existence test queries COLUMNS with only a table name, so it is true as soon as
            // the table has any column. The primary key on the GUID Ide is nonclustered, while the
            // IDENTITY Id column carries the clustered unique index; this keeps rows physically
            // ordered by the increasing integer. Status, DataAlteracao, ArquivoCertificado and
            // Senha have no default, so every INSERT must supply them.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Certificado')
                        BEGIN
                            CREATE TABLE Certificado (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Status INT NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    Filial__Codigo INT NOT NULL,
                                    ArquivoCertificado VARBINARY(MAX) NOT NULL,
                                    Senha VARCHAR(50) NOT NULL,
                                    SaveWeb BIT NOT NULL DEFAULT(0),
                                    CONSTRAINT [PK_Ide_Certificado] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds four columns to TabelaPreco. Each has its own existence check, so a partly upgraded
        /// table only receives the columns it lacks.
        /// </summary>
        public static void upVersion603()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ModoTabela na tabela TabelaPreco");
            UpdateAutomaticUI.updateLog();

            // ModoTabela defaults to 1, not 0 like the other columns in this step, so existing
            // price tables receive 1.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'TabelaPreco' AND COLUMN_NAME = 'ModoTabela')
                        BEGIN
                            ALTER TABLE TabelaPreco ADD ModoTabela INT NOT NULL DEFAULT(1);
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TipoCalculo na tabela TabelaPreco");
            UpdateAutomaticUI.updateLog();

            // Existing rows receive 0 for TipoCalculo.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'TabelaPreco' AND COLUMN_NAME = 'TipoCalculo')
                        BEGIN
                            ALTER TABLE TabelaPreco ADD TipoCalculo INT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TabelaBase na tabela TabelaPreco");
            UpdateAutomaticUI.updateLog();

            // The column actually created is TabelaBase__Ide. Its default is the CAST(0x0) value,
            // the same value the backfill updates in this file test for.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'TabelaPreco' AND COLUMN_NAME = 'TabelaBase__Ide')
                        BEGIN
                            ALTER TABLE TabelaPreco ADD TabelaBase__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Arredondamento na tabela TabelaPreco");
            UpdateAutomaticUI.updateLog();

            // Existing rows receive 0 for Arredondamento.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'TabelaPreco' AND COLUMN_NAME = 'Arredondamento')
                        BEGIN
                            ALTER TABLE TabelaPreco ADD Arredondamento INT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to Ncm; existing rows get 0.
        /// </summary>
        public static void upVersion602()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Ncm");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Ncm' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE Ncm ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds CfopMov to Cfop; existing rows get 0.
        /// </summary>
        public static void upVersion601()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CfopMov na tabela Cfop");
            UpdateAutomaticUI.updateLog();

            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'CfopMov')
                        BEGIN
                            ALTER TABLE Cfop ADD CfopMov INT NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Moves Cfop to the same key layout as Certificado: a GUID Ide primary key plus an
        /// IDENTITY Id clustered column. The order matters: Ide must be added and filled with
        /// distinct values before it can become the primary key, and any key on Codigo must be
        /// dropped first because a table can have only one primary key.
        /// </summary>
        public static void upVersion600()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela Cfop");
            UpdateAutomaticUI.updateLog();

            // The new column starts at the CAST(0x0) value for every row, so it cannot be a key
            // yet.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'Ide')
                        BEGIN 
                            ALTER TABLE Cfop ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            // Each Ide is the MD5 hash of 'cfop' followed by Codigo. MD5 yields 16 bytes, the size
            // of a UNIQUEIDENTIFIER, so the cast keeps the whole hash. The result depends only on
            // Codigo, so Codigo 5102 (hashed as 'cfop5102') gets the same Ide on every database
            // this step runs on. Distinct Codigo values give distinct Ides unless two hashes
            // collide. Doubled quotes escape the literals inside the EXEC string. Rows already
            // filled are skipped.
            command = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Cfop SET Ide = CAST(HASHBYTES(''MD5'', ''cfop'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER) 
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela Cfop");

            // The old key on Codigo is removed first, because adding a second primary key would
            // fail.
            if (AtualizaBancoBLL.HasPrimaryKey("Cfop", "Codigo"))
                AtualizaBancoBLL.dropPrimaryKey("Cfop", "Codigo");

            // This check keeps the step repeatable: on a second run Ide is already the key, and
            // adding the constraint again would fail.
            if (!AtualizaBancoBLL.HasPrimaryKey("Cfop", "Ide"))
            {
                // NONCLUSTERED leaves the clustered index free for the Id column added next.
                command = @"ALTER TABLE Cfop ADD CONSTRAINT PK_Ide_Cfop PRIMARY KEY NONCLUSTERED (Ide)";

                AtualizaBancoBLL.runCommandDB(command);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Id na tabela Cfop");
            UpdateAutomaticUI.updateLog();

            // Adding an IDENTITY column assigns values 1, 2, 3 and onward to existing rows. UNIQUE
            // CLUSTERED makes Id the table's physical order; this works because the Ide key above
            // was created nonclustered.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cfop' AND COLUMN_NAME = 'Id')
                        BEGIN 
                            ALTER TABLE Cfop ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds a SaveWeb flag to Keys and to Partner, each with its own check; existing rows get
        /// 0.
        /// </summary>
        public static void upVersion599()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Keys");
            UpdateAutomaticUI.updateLog();

            // Existing Keys rows receive 0.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Keys' AND COLUMN_NAME = 'SaveWeb')
                         BEGIN
                            ALTER TABLE Keys ADD SaveWeb BIT NOT NULL DEFAULT(0);
                         END";

            AtualizaBancoBLL.runCommandDB(command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Partner");
            UpdateAutomaticUI.updateLog();

            // Existing Partner rows receive 0.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Partner' AND COLUMN_NAME = 'SaveWeb')
                         BEGIN
                            ALTER TABLE Partner ADD SaveWeb BIT NOT NULL DEFAULT(0);
                         END";

            AtualizaBancoBLL.runCommandDB(command);
        }

        /// <summary>
        /// Adds PlanoConta1__Ide to AdministradoraCartao and fills it from PlanoConta1.Ide through
        /// the existing PlanoConta1__Codigo link.
        /// </summary>
        public static void upVersion598()
        {
            string command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PlanoConta1__Ide na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();

            // EXEC defers compiling the UPDATE until after the ALTER has run, so the new column
            // can be referenced. Rows whose PlanoConta1__Codigo is 0, or matches no
            // PlanoConta1.Codigo, are left at the default. Rows no longer matching the CAST(0x0)
            // value are not touched again. This batch has no explicit transaction, so if the
            // UPDATE fails the added column remains.
            command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'PlanoConta1__Ide')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD PlanoConta1__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE AdministradoraCartao SET PlanoConta1__Ide = PlanoConta1.Ide FROM AdministradoraCartao JOIN PlanoConta1 ON AdministradoraCartao.PlanoConta1__Codigo = PlanoConta1.Codigo
                            WHERE AdministradoraCartao.PlanoConta1__Ide = CAST(0x0 AS UNIQUEIDENTIFIER) AND AdministradoraCartao.PlanoConta1__Codigo <> 0')
                        END";

            AtualizaBancoBLL.runCommandDB(command);
        }
    }
}
