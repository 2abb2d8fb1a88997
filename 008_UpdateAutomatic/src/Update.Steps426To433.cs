/*
 * Schema-migration steps for a SQL Server database, one static method per version step, from
 * upVersion426 to upVersion433. Each step adds a message to the shared static list
 * UpdateAutomaticUI.logHistory, calls UpdateAutomaticUI.updateLog, and then hands a T-SQL batch to
 * AtualizaBancoBLL.runCommandDB, or calls one of its helpers renameColumn, dropTable or valExists.
 * Most batches are wrapped in an INFORMATION_SCHEMA.COLUMNS check, so an ALTER is skipped when its
 * column already exists. The methods are listed from the newest step to the oldest, and nothing
 * here calls them, so the caller decides the order they run in. upVersion431 is the only step that
 * moves data: it renames columns, backfills Foto, copies Produto_Foto rows into Foto and then
 * drops Produto_Foto.
 */
using System.Data.SqlClient;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Adds sixteen columns to Cli_For, one guarded ALTER each. Every column is NOT NULL with a
        /// DEFAULT. SQL Server rejects adding a NOT NULL column without a default to a table that
        /// already has rows, and the default is also the value those existing rows receive: 0 for
        /// INT, '' for VARCHAR, and '1900-01-01 00:00:00' for DATETIME.
        /// </summary>
        public static void upVersion433()
        {
            // Reused for every batch in the method. The initial empty value is overwritten before
            // the first runCommandDB call, so it is never executed.
            string cmdSQL = string.Empty;

            // The message is added and the log refreshed before the command runs, so if
            // runCommandDB throws, the last entry names the step that was in progress.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Raca na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            // The check matches only on TABLE_NAME and COLUMN_NAME. If Raca already exists, the IF
            // is false and the batch does nothing, so the step can run again without an error.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Raca')
                            BEGIN
                                ALTER TABLE Cli_For ADD Raca INT NOT NULL DEFAULT(0);
                            END";

            // The whole IF/BEGIN/END text is sent as a single batch, so the existence test and the
            // ALTER run together on the server.
            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de GrauInstrucao na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'GrauInstrucao')
                            BEGIN
                                ALTER TABLE Cli_For ADD GrauInstrucao INT NOT NULL DEFAULT(0);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de SituacaoEstadoCivil na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'SituacaoEstadoCivil')
                            BEGIN
                                ALTER TABLE Cli_For ADD SituacaoEstadoCivil INT NOT NULL DEFAULT(0);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de RegimeComunhao na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'RegimeComunhao')
                            BEGIN
                                ALTER TABLE Cli_For ADD RegimeComunhao INT NOT NULL DEFAULT(0);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de NumeroDependentes na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'NumeroDependentes')
                            BEGIN
                                ALTER TABLE Cli_For ADD NumeroDependentes INT NOT NULL DEFAULT(0);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de RgOrgaoExpeditor na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            // VARCHAR lengths set the storage limit. With the length 15 here, a 16-character value
            // written later is rejected by SQL Server.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'RgOrgaoExpeditor')
                            BEGIN
                                ALTER TABLE Cli_For ADD RgOrgaoExpeditor VARCHAR(15) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de RgUfExpeditor na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            // VARCHAR(2), like CtpsUf below, holds exactly two characters. Existing rows get ''.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'RgUfExpeditor')
                            BEGIN
                                ALTER TABLE Cli_For ADD RgUfExpeditor VARCHAR(2) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de RgEmissao na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            // DATETIME cannot hold an empty string and the column is NOT NULL, so existing rows
            // are filled with the fixed date '1900-01-01 00:00:00'.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'RgEmissao')
                            BEGIN
                                ALTER TABLE Cli_For ADD RgEmissao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhNumero na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CnhNumero')
                            BEGIN
                                ALTER TABLE Cli_For ADD CnhNumero VARCHAR(20) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhOrgaoExpeditor na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CnhOrgaoExpeditor')
                            BEGIN
                                ALTER TABLE Cli_For ADD CnhOrgaoExpeditor VARCHAR(15) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhEmissao na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            // CnhEmissao and CnhValidade use the same 1900-01-01 default as RgEmissao.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CnhEmissao')
                            BEGIN
                                ALTER TABLE Cli_For ADD CnhEmissao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhValidade na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CnhValidade')
                            BEGIN
                                ALTER TABLE Cli_For ADD CnhValidade DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CnhCategoria na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CnhCategoria')
                            BEGIN
                                ALTER TABLE Cli_For ADD CnhCategoria VARCHAR(5) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CtpsNumero na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CtpsNumero')
                            BEGIN
                                ALTER TABLE Cli_For ADD CtpsNumero VARCHAR(10) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CtpsSerie na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CtpsSerie')
                            BEGIN
                                ALTER TABLE Cli_For ADD CtpsSerie VARCHAR(10) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CtpsUf na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'CtpsUf')
                            BEGIN
                                ALTER TABLE Cli_For ADD CtpsUf VARCHAR(2) NOT NULL DEFAULT('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
        /// <summary>
        /// Creates the FuncionarioFuncao table and adds a UNIQUEIDENTIFIER column in Funcionario
        /// that refers to it by name. No foreign-key constraint is declared here.
        /// </summary>
        public static void upVersion432()
        {
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando nova tabela FuncionarioFuncao");

            UpdateAutomaticUI.updateLog();

            // The test reads INFORMATION_SCHEMA.COLUMNS with only TABLE_NAME, so any column row
            // for FuncionarioFuncao counts as the table existing. The table is keyed by Ide
            // through a NONCLUSTERED primary key, while the IDENTITY(1,1) Id (1, 2, 3…) carries
            // the UNIQUE CLUSTERED index that decides physical row order.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'FuncionarioFuncao')
                        BEGIN
                           CREATE TABLE FuncionarioFuncao (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                Nome VARCHAR(80) NOT NULL,
                                CnpjSindicato VARCHAR(20) NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL,
                                CodigoCbo VARCHAR(10) NOT NULL,
                                CONSTRAINT [PK_Ide_FuncionarioFuncao] PRIMARY KEY NONCLUSTERED
                                    ([Ide] ASC)
                                    WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                                
                        END";

            // If the table already exists, the batch does nothing, and its columns are not
            // compared with this definition.
            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de FuncionarioFuncao__Ide na tabela Funcionario");

            UpdateAutomaticUI.updateLog();

            // Existing Funcionario rows receive CAST(0x0 AS UNIQUEIDENTIFIER) as their
            // FuncionarioFuncao__Ide.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'FuncionarioFuncao__Ide')
                            BEGIN
                                ALTER TABLE Funcionario ADD FuncionarioFuncao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
        /// <summary>
        /// Moves photo data into a single Foto table. Foto and Cli_For columns are renamed first,
        /// then new columns are added to Foto and Produto. Existing Foto rows are tagged with
        /// Tabela = 1 and linked to a client Ide. Rows from Produto_Foto are then copied in with
        /// Tabela = 2, and Produto_Foto is dropped last.
        /// </summary>
        public static void upVersion431()
        {
            // Starts empty and is overwritten before each use. It is not used for the rename and
            // drop calls, which take table and column names directly.
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Renomeando os campos Relacionado__Ide e Foto__Relacionado__Ide na tabelas Foto e Cli_For");

            UpdateAutomaticUI.updateLog();

            // These renames must come before the UPDATE further down, because that statement
            // refers to Foto.RelacionadoIde and Cli_For.Foto__RelacionadoIde by their new names.
            AtualizaBancoBLL.renameColumn("Foto", "Relacionado__Ide", "RelacionadoIde");
            AtualizaBancoBLL.renameColumn("Cli_For", "Foto__Relacionado__Ide", "Foto__RelacionadoIde");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Principal na tabela Foto");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Foto' AND COLUMN_NAME = 'Principal')
                        BEGIN
                            ALTER TABLE Foto ADD Principal BIT NOT NULL DEFAULT (0);
                        END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo FotoUrl na tabela Foto");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Foto' AND COLUMN_NAME = 'FotoUrl')
                        BEGIN
                            ALTER TABLE Foto ADD FotoUrl VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Tabela na tabela Foto");

            UpdateAutomaticUI.updateLog();

            // The default is written as the string '0', which SQL Server converts to the INT 0 for
            // existing rows. Those 0 values are what the later UPDATE turns into 1.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Foto' AND COLUMN_NAME = 'Tabela')
                        BEGIN
                            ALTER TABLE Foto ADD Tabela INT NOT NULL DEFAULT('0');
                        END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Tabela__Ide na tabela Foto");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Foto' AND COLUMN_NAME = 'Tabela__Ide')
                        BEGIN
                            ALTER TABLE Foto ADD Tabela__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Foto__RelacionadoIde na tabela Produto");

            UpdateAutomaticUI.updateLog();

            // This Produto column is filled further down with a hash-derived value for products
            // that have photos. It then becomes the RelacionadoIde of the copied Foto rows.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Foto__RelacionadoIde')
                        BEGIN
                            ALTER TABLE Produto ADD Foto__RelacionadoIde UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Atualizando as fotos já existentes do cliente para a tabela Foto");

            UpdateAutomaticUI.updateLog();

            // The UPDATE is wrapped in EXEC. SQL Server compiles a batch before running it, and a
            // direct reference to Foto.Tabela would fail compilation if the column did not exist,
            // whereas the dynamic string is compiled only when the IF branch runs. Rows still at 0
            // become 1. Rows inserted later with Tabela = 2 are not touched if this runs again.
            cmdSQL = @"IF EXISTS(
                                SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                                TABLE_NAME = 'Foto' 
                                AND COLUMN_NAME = 'Tabela')
                            BEGIN
                                EXEC ('UPDATE Foto SET Tabela = 1 WHERE Tabela = 0');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Atualizando a tabela Foto com o Ide do Cliente nas fotos já existentes");

            UpdateAutomaticUI.updateLog();

            // For each Foto row whose Tabela__Ide equals CAST(0x0 AS UNIQUEIDENTIFIER) and whose
            // Status is not -1, the subquery finds the Cli_For row with a matching
            // Foto__RelacionadoIde. ISNULL keeps the current value when no client matches. If two
            // Cli_For rows share one Foto__RelacionadoIde, the scalar subquery returns more than
            // one row and SQL Server raises an error.
            cmdSQL = @"IF EXISTS(
                                SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                                TABLE_NAME = 'Foto' 
                                AND COLUMN_NAME = 'Tabela__Ide')
                            BEGIN
                                EXEC ('UPDATE Foto SET Foto.Tabela__Ide = ISNULL((SELECT Ide FROM Cli_For WHERE Cli_For.Foto__RelacionadoIde = Foto.RelacionadoIde), Foto.Tabela__Ide)
                                 WHERE Foto.Tabela__Ide = CAST(0x0 AS UNIQUEIDENTIFIER) AND Foto.Status != -1');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Transferindo fotos da tabela Produto_Foto para tabela Foto");

            UpdateAutomaticUI.updateLog();

            // COUNT over the column rows of Produto_Foto is nonzero only when that table exists.
            // COUNT never returns NULL, so the ISNULL has no effect on the value.
            cmdSQL = @"SELECT ISNULL(COUNT(TABLE_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto_Foto'";

            // Both copy statements run only when valExists reports the table is present. The drop
            // further down sits outside this block.
            if (AtualizaBancoBLL.valExists(cmdSQL))
            {
                // Each product that has a Produto_Foto row and still has CAST(0x0 AS
                // UNIQUEIDENTIFIER) as Foto__RelacionadoIde gets a value derived from its own Ide.
                // HASHBYTES('MD5', …) returns 16 bytes, the size of a UNIQUEIDENTIFIER, so the
                // cast succeeds, and the same Ide always produces the same value. Products already
                // given a value are skipped by the WHERE.
                cmdSQL = @"UPDATE Produto SET Foto__RelacionadoIde = CAST(HASHBYTES('MD5', CAST(Ide AS varchar(50))) AS UNIQUEIDENTIFIER)
                                 WHERE Foto__RelacionadoIde = CAST(0x0 AS UNIQUEIDENTIFIER) AND 
                                       Ide IN (SELECT Produto__Ide FROM Produto_Foto)";

                AtualizaBancoBLL.runCommandDB(cmdSQL);

                // Copies one Foto row per Produto_Foto row whose Produto__Ide is not yet present
                // as any Foto.Tabela__Ide. The new Ide is MD5 of the product's
                // Foto__RelacionadoIde, which is itself MD5 of the product Ide. The image comes
                // from Produto_Foto.Foto, and Status is carried over. Principal is 1, FotoUrl is
                // '', DataAlteracao is 1900-01-01, Tabela__Ide is the product Ide, and Tabela is
                // 2. The NOT IN filter keeps a rerun from copying the same product again.
                cmdSQL = @"INSERT INTO Foto(Ide, RelacionadoIde, Imagem, DataAlteracao, Status, Principal, FotoUrl, Tabela__Ide, Tabela) 
                                    SELECT CAST(HASHBYTES('MD5', CAST(Produto.Foto__RelacionadoIde AS varchar(50))) AS UNIQUEIDENTIFIER), Produto.Foto__RelacionadoIde, Produto_Foto.Foto, '1900-01-01 00:00:00', Produto_Foto.Status, 1, '', Produto_Foto.Produto__Ide, 2
                                    FROM Produto_Foto 
                                    LEFT JOIN Produto 
                                    ON Produto_Foto.Produto__Ide = Produto.Ide
                                    WHERE Produto_Foto.Produto__Ide NOT IN (SELECT Tabela__Ide FROM Foto)";

                AtualizaBancoBLL.runCommandDB(cmdSQL);
            }

            // Logged and executed whether or not the copy block ran.
            UpdateAutomaticUI.logHistory.Add("          > Excluindo a tabela Produto_Foto");

            UpdateAutomaticUI.updateLog();

            // Runs after the copy statements, so product photos are moved into Foto before their
            // source table is removed.
            AtualizaBancoBLL.dropTable("Produto_Foto");
        }
        /// <summary>
        /// Adds AlteradoPor__Ide to Produto in one guarded ALTER. Existing rows get CAST(0x0 AS
        /// UNIQUEIDENTIFIER).
        /// </summary>
        public static void upVersion430()
        {
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de AlteradoPor__Ide na tabela Produto");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'AlteradoPor__Ide')
                            BEGIN
                                ALTER TABLE Produto ADD AlteradoPor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
        /// <summary>
        /// Widens Cli_For.EmailNFe to VARCHAR(MAX).
        /// </summary>
        public static void upVersion429()
        {
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tamanho do campo EmailNFe na tabela de Cli_For");

            UpdateAutomaticUI.updateLog();

            // Uses IF EXISTS rather than IF NOT EXISTS, so the change applies only when the column
            // is already present and is skipped otherwise. Because the column is restated as NOT
            // NULL, SQL Server rejects the ALTER if any existing row holds NULL in EmailNFe.
            cmdSQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                TABLE_NAME = 'Cli_For'
                                AND COLUMN_NAME = 'EmailNFe')
                            BEGIN
                                ALTER TABLE Cli_For ALTER COLUMN EmailNFe VARCHAR(MAX) NOT NULL;
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
        /// <summary>
        /// Adds the VARCHAR(250) column MachineName to Financeiro_Caixa_Mov. Existing rows get ''.
        /// </summary>
        public static void upVersion428()
        {
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de MachineName na tabela Financeiro_Caixa_Mov");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Caixa_Mov' AND COLUMN_NAME = 'MachineName')
                            BEGIN
                                ALTER TABLE Financeiro_Caixa_Mov ADD MachineName VARCHAR(250) NOT NULL DEFAULT ('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
        /// <summary>
        /// Adds DataAlteracao and Status to Financeiro_Caixa_Link. Each has its own log entry and
        /// guarded ALTER, and existing rows get 1900-01-01 and 0.
        /// </summary>
        public static void upVersion427()
        {
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DataAlteracao na tabela Financeiro_Caixa_Link");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Caixa_Link' AND COLUMN_NAME = 'DataAlteracao')
                            BEGIN
                                ALTER TABLE Financeiro_Caixa_Link ADD DataAlteracao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Status na tabela Financeiro_Caixa_Link");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Caixa_Link' AND COLUMN_NAME = 'Status')
                            BEGIN
                                ALTER TABLE Financeiro_Caixa_Link ADD Status INT NOT NULL DEFAULT (0);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
        /// <summary>
        /// Adds Sexo and four more columns to Cli_For, following the same guarded-ALTER pattern as
        /// the other steps.
        /// </summary>
        public static void upVersion426()
        {
            string cmdSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Sexo na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Sexo')
                            BEGIN
                                ALTER TABLE Cli_For ADD Sexo INT NOT NULL DEFAULT (0);
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            // This single log entry covers the four commands that follow. If one of them fails,
            // the log does not show which of the four columns was being added.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando os campos Profissao, EmpresaTrabalho, Cargo e Admissao na tabela Cli_For");

            UpdateAutomaticUI.updateLog();

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Profissao')
                            BEGIN
                                ALTER TABLE Cli_For ADD Profissao VARCHAR(50) NOT NULL DEFAULT ('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'EmpresaTrabalho')
                            BEGIN
                                ALTER TABLE Cli_For ADD EmpresaTrabalho VARCHAR(50) NOT NULL DEFAULT ('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Cargo')
                            BEGIN
                                ALTER TABLE Cli_For ADD Cargo VARCHAR(50) NOT NULL DEFAULT ('');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);

            // Admissao uses the same 1900-01-01 default as the other DATETIME columns, because the
            // column is NOT NULL and cannot be left empty.
            cmdSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Admissao')
                            BEGIN
                                ALTER TABLE Cli_For ADD Admissao DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                            END";

            AtualizaBancoBLL.runCommandDB(cmdSQL);
        }
    }
}
