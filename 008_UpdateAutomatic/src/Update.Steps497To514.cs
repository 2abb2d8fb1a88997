/*
 * Applies a series of numbered database upgrade steps, one parameterless static method per version
 * from 497 to 514. Each step adds a Portuguese progress line to UpdateAutomaticUI.logHistory and
 * calls updateLog. It then either builds a T-SQL batch in the local Command string and passes it
 * to BLL.AtualizaBancoBLL.runCommandDB, or calls that helper's dropColumn or renameColumn. Most
 * batches are wrapped in an IF NOT EXISTS guard on INFORMATION_SCHEMA.COLUMNS or on Configuracao
 * rows, so a change already present is skipped. Within a method the steps run in source order, and
 * the version methods never call one another.
 */
using System.Data.SqlClient;
using Newtonsoft.Json;

namespace UpdateAutomatic {
    public partial class Update {
        /// <summary>
        /// Moves the iFood settings from the Bridge_Config screen keys into per-setting
        /// BridgeConfigIFood_* keys, then removes the old keys and the Filial column. Each step
        /// logs to the UI before it runs, so the last log line shows which step was in progress
        /// when a failure occurred.
        /// </summary>
        public static void upVersion514() {
            // Command is reassigned before every runCommandDB call in this method, so its empty
            // starting value is never sent to the database. The same holds for each version method
            // below.
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_AccessTokenIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // Each new key is written only if it is absent and its old Bridge_Config source
            // exists. A rerun never duplicates it, and a missing source leaves the key uncreated
            // rather than storing NULL.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_AccessTokenIFood' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'AccessTokenIFood')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_AccessTokenIFood', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'AccessTokenIFood'), 
                                    '01-01-1990', 0)
                        END;";
            // The whole IF ... BEGIN ... END text goes to the server as one batch, so the guard
            // and the insert are evaluated together there. Every value in it is a literal or a
            // subquery, and no parameters are passed.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            // Each copied key gets the same fixed fields: Filial 0, Config '1', Status 0 and
            // Data_Alteracao '01-01-1990'. Because day and month are both 01, that literal reads
            // as January 1 under either day-first or month-first DATEFORMAT.
            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_AuthorizationCodeIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // The Valor subquery must return at most one row. If two Bridge_Config rows had Config
            // 'AuthorizationCodeIFood', SQL Server would raise a "subquery returned more than 1
            // value" error and this insert would not happen.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_AuthorizationCodeIFood' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'AuthorizationCodeIFood')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_AuthorizationCodeIFood', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'AuthorizationCodeIFood'), 
                                    '01-01-1990', 0)
                        END;";
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_AuthorizationCodeVerifierIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // The target key ends in VerifierIFood, but the source Config is
            // 'AuthorizationCodeVerifier' with no suffix. Both the EXISTS guard and the Valor
            // subquery use the source name, so a change to it must be made in both places.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_AuthorizationCodeVerifierIFood' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'AuthorizationCodeVerifier')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_AuthorizationCodeVerifierIFood', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'AuthorizationCodeVerifier'), '01-01-1990', 0)
                        END;";
            // Like the other copies, this one stores whatever the source Valor holds, including an
            // empty string, because the guard only checks that the source row exists.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_DateExpireInIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // The new DateExpireInIFood key takes the old IfoodLastSync value. The source key name
            // differs from the target name on purpose, so the pair must not be "corrected"
            // independently.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_DateExpireInIFood' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'IfoodLastSync')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_DateExpireInIFood', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'IfoodLastSync'),
                                    '01-01-1990', 0)
                        END;";
            // The IfoodLastSync source row is not in the delete list at the end of this method, so
            // it stays in Configuracao after the new key is created from it.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_IdLojaIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // The store id is copied from IdRestauranteIfood, whose casing differs from the Filial
            // column dropped later. The string comparison here depends on the database collation.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_IdLojaIFood' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'IdRestauranteIfood')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_IdLojaIFood', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'IdRestauranteIfood'),
                                    '01-01-1990', 0)
                        END;";
            // IdRestauranteIfood is one of the Config values removed by the final delete. This
            // copy is the only place where its value carries over into the new
            // BridgeConfigIFood_IdLojaIFood key.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_NomeLojaIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // The store name comes from the Filial row with Codigo = 1, not from Bridge_Config.
            // Without that branch, the key is not created.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_NomeLojaIFood' AND Config = '1') AND EXISTS (SELECT * FROM Filial WHERE Codigo = 1)
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_NomeLojaIFood', '1', (SELECT Nome FROM Filial WHERE Codigo = 1), 
                                    '01-01-1990', 0)
                        END;";
            // This step reads neither Bridge_Config nor the Filial column dropped below, so the
            // final delete does not affect it. Running the method again with the key already
            // present skips it through the NOT EXISTS guard.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_RefreshTokenIFood na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // The guard uses 'And' in mixed case, which is equivalent in T-SQL. Only the quoted
            // literals must match the stored keys.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_RefreshTokenIFood' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' And Config = 'RefreshTokenIFood')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_RefreshTokenIFood', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'RefreshTokenIFood'),
                                '01-01-1990', 0)
                        END;";
            // RefreshTokenIFood keeps the same Config name in source and target, differing only by
            // the BridgeConfigIFood_ prefix on Tela.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_UserCodeComplete na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // UserCodeComplete keeps only the last 9 characters of the old authorization link. For
            // example, a stored link ending in "/ABCD-1234" yields "ABCD-1234". A link shorter
            // than 9 characters is copied whole.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_UserCodeComplete' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' And Config = 'LinkAuthorizationCodeIFood')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_UserCodeComplete', '1', (SELECT RIGHT((SELECT valor FROM configuracao WHERE tela = 'Bridge_Config' AND Config = 'LinkAuthorizationCodeIFood'),9)), '01-01-1990', 0)
                        END;";
            // RIGHT returns NULL when the subquery finds nothing, but the EXISTS guard already
            // requires the source row. For a 20-character link, RIGHT(..., 9) keeps characters 12
            // through 20.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Inserindo o campo de BridgeConfigIFood_VerificationUrlComplete na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // VerificationUrlComplete reads the same source link as UserCodeComplete, but stores
            // it unchanged. The source must still exist when this step runs, so it has to come
            // before the delete.
            Command = @"IF NOT EXISTS (SELECT * FROM Configuracao 
                        WHERE Tela = 'BridgeConfigIFood_VerificationUrlComplete' AND Config = '1')
                        AND EXISTS (SELECT * FROM Configuracao WHERE tela = 'Bridge_Config' And Config = 'LinkAuthorizationCodeIFood')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor, Data_Alteracao, Status) VALUES 
                                (0, 'BridgeConfigIFood_VerificationUrlComplete', '1', (SELECT valor FROM Configuracao WHERE tela = 'Bridge_Config' AND Config = 'LinkAuthorizationCodeIFood'), 
                                '01-01-1990', 0)
                        END;";
            // After this step both new link-derived keys exist, and the LinkAuthorizationCodeIFood
            // source can be deleted below.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            // The log text names the column IdRestauranteIFood, and dropColumn below receives
            // exactly that table and column name.
            UpdateAutomaticUI.logHistory.Add("          > Removendo o campo IdRestauranteIFood na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // The Filial column is dropped only after the copies, although none of them read it.
            // Its role is taken over by the BridgeConfigIFood_IdLojaIFood key.
            BLL.AtualizaBancoBLL.dropColumn("Filial", "IdRestauranteIFood");

            // Unlike the inserts, this step has no guard. On a database where none of the listed
            // rows exist, the delete simply affects zero rows.
            UpdateAutomaticUI.logHistory.Add("          > Removendo campos antigos do IFood na tabela Configuração");
            UpdateAutomaticUI.updateLog();
            // This delete must stay after all the copies above, because each insert reads its
            // value from these Bridge_Config rows. Once they are gone, a rerun finds no source,
            // and every EXISTS guard skips its insert.
            Command = @"delete from configuracao where config in ('AccessTokenIFood','AuthorizationCodeIFood','AuthorizationCodeVerifier','IdRestauranteIfood',
                                                                        'LinkAuthorizationCodeIFood','UsernameRestauranteIfood','RefreshTokenIFood','PasswordRestauranteIfood');";
            // The WHERE clause tests Config only, with no Tela condition, so every Configuracao
            // row whose Config equals one of these eight names is removed, on any screen.
            // UsernameRestauranteIfood and PasswordRestauranteIfood are deleted here without being
            // copied to a new key first.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds a GUID column Foto__RelacionadoIde to Funcionario in one guarded batch.
        /// </summary>
        public static void upVersion513() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Foto__RelacionadoIde na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column with a DEFAULT fills existing rows with the default, here
            // the all-zero GUID. The IF NOT EXISTS check lets this step run again without error.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Foto__RelacionadoIde')
                        BEGIN
                            ALTER TABLE Funcionario ADD Foto__RelacionadoIde UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            // The guard matches on table and column name only, with no schema filter. A table
            // named Funcionario in any schema with this column would make the step skip.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds an integer Status column to ICMS_UFs. Existing rows get 0 through the default.
        /// </summary>
        public static void upVersion512() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela ICMS_UFs");
            UpdateAutomaticUI.updateLog();
            // A DEFAULT written without a CONSTRAINT name gets a system-generated constraint name
            // in SQL Server. Dropping this column later requires removing that default constraint
            // first.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ICMS_UFs' AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE ICMS_UFs ADD Status INT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Redefines Movimento_Produto.Tipo as VARCHAR(2) NOT NULL, guarded by IF EXISTS instead of
        /// IF NOT EXISTS.
        /// </summary>
        public static void upVersion511() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo Tipo da tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // ALTER COLUMN restates nullability, so this succeeds only if no existing Tipo value
            // is NULL or longer than 2 characters. The guard tests that the column exists, not its
            // current size, so this step runs on every pass.
            Command = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'Tipo' )
                        BEGIN
                            ALTER TABLE Movimento_Produto ALTER COLUMN Tipo VARCHAR(2) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds TipoMercadoria to Produto as a non-null integer.
        /// </summary>
        public static void upVersion510() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo TipoMercadoria na tabela de Produto");
            UpdateAutomaticUI.updateLog();
            // Existing products get TipoMercadoria 4 through the default. New inserts that omit
            // the column also get 4.
            Command = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Produto' AND COLUMN_NAME = 'TipoMercadoria')
                        BEGIN
                            ALTER TABLE Produto ADD TipoMercadoria INT NOT NULL DEFAULT(4);
                END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds a free-text Observacao column to Producao.
        /// </summary>
        public static void upVersion509() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Observacao na tabela Producao");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Producao' AND COLUMN_NAME = 'Observacao')
                        BEGIN
                            ALTER TABLE Producao ADD Observacao VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";
            // With NOT NULL and DEFAULT (''), existing Producao rows hold an empty string rather
            // than NULL, so readers of Observacao get a string for old rows as well.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds the SaveWeb flag to Funcionario and renames its Data_Alteracao column, in that
        /// order.
        /// </summary>
        public static void upVersion508() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // SaveWeb starts as 0 (false) for every existing Funcionario row.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Funcionario ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            // The rename is a helper call with no SQL guard written here, unlike the column add
            // above it.
            UpdateAutomaticUI.logHistory.Add("          > Renomeando o campo de Data_Alteracao na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // The rename runs after the column add. Code reading Funcionario must use
            // DataAlteracao once this version has run.
            BLL.AtualizaBancoBLL.renameColumn("Funcionario", "Data_Alteracao", "DataAlteracao");
        }

        /// <summary>
        /// Gives Filial a SaveWeb flag and a Status column, then renames its Data_Alteracao column,
        /// mirroring the Funcionario change in upVersion508.
        /// </summary>
        public static void upVersion507() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Filial");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Filial ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            // The two column adds are separate guarded batches. If SaveWeb already exists, the
            // Status check below still runs on its own.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela Filial");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Filial ADD Status INT NOT NULL DEFAULT(0);
                        END";
            // Existing Filial rows get Status 0 through the default.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Renomeando o campo de Data_Alteracao na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // As with Funcionario, Filial's Data_Alteracao becomes DataAlteracao. Steps in later
            // versions that touch Filial must use the new name.
            BLL.AtualizaBancoBLL.renameColumn("Filial", "Data_Alteracao", "DataAlteracao");
        }

        public static void upVersion506() {
            var Command = string.Empty;

            // Adds NomePersonalizado to Usuarios_Ativos_Log. Existing rows get an empty string,
            // and values are limited to 50 characters.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo NomePersonalizado na tabela de Usuarios_Ativos_Log");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Usuarios_Ativos_Log' AND COLUMN_NAME = 'NomePersonalizado')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NomePersonalizado VARCHAR(50) NOT NULL DEFAULT ('');
                END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        public static void upVersion505() {
            var Command = string.Empty;

            // Creates the Machine table in one guarded batch.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Machines");
            UpdateAutomaticUI.updateLog();
            // The guard queries INFORMATION_SCHEMA.COLUMNS by table name alone, so any column of
            // Machine counts as the table existing. The clustered index is on the identity Id,
            // while the primary key on the GUID Ide is nonclustered.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Machine')
                        BEGIN
                           CREATE TABLE Machine (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Status INT NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                NomeComputador VARCHAR(50) NOT NULL,
                                Processador VARCHAR(50) NOT NULL,
                                Memoria BIGINT NOT NULL,
                                MacAddress VARCHAR(30) NOT NULL,
                                BancoTamanho BIGINT NOT NULL,
                                Ssd BIT NOT NULL,
                                VersaoMibevio VARCHAR(30) NOT NULL,
                                ConexaoBanco VARCHAR(50) NOT NULL,
                                ConexaoBancoServidorBridge VARCHAR(50) NOT NULL,
                                TokenBridge UNIQUEIDENTIFIER NOT NULL,
                                UltimoLogin DATETIME NOT NULL,
                                Windows VARCHAR(50) NOT NULL,
                                DataInstalacaoWindows DATETIME NOT NULL,
                                Ip VARCHAR(30) NOT NULL,
                                HdLivre BIGINT NOT NULL
                                
                                CONSTRAINT[PK_Ide_Machine] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            // All nineteen Machine columns are NOT NULL and none has a default. Id is filled by
            // IDENTITY(1,1), starting at 1 and stepping by 1, so every insert must supply the
            // other eighteen values.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Creates the Expedicao and ExpedicaoProduto tables, each in its own guarded batch,
        /// Expedicao first.
        /// </summary>
        public static void upVersion504() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela Expedicao");
            UpdateAutomaticUI.updateLog();
            // The same table-exists check applies here. Id is clustered for insert order, and Ide
            // serves as the nonclustered key that other tables reference through the __Ide
            // columns.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'Expedicao')

                        BEGIN 
                            CREATE TABLE Expedicao(
	                        Ide UNIQUEIDENTIFIER NOT NULL,
	                        Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            DataAlteracao DATETIME NOT NULL,
	                        Status int NOT NULL,
                            Tipo INT NOT NULL,
	                        Relacionado__Ide UNIQUEIDENTIFIER NOT NULL,
	                        FuncionarioResponsavel__Ide UNIQUEIDENTIFIER NOT NULL,
	                        DataInicio DATETIME NOT NULL,
	                        DataFim DATETIME,
                            CONSTRAINT[PK_Ide_Expedicao] PRIMARY KEY NONCLUSTERED
                            ([Ide] ASC)
                            WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                            ON[PRIMARY]
                        END";
            // DataFim is the only nullable column in Expedicao, so a row can be written before its
            // end date is known. Every other column except the identity Id must be supplied.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            // The log and guard refer to ExpedicaoProduto, and each line of this table points to
            // its parent Expedicao through ExpedicaoRelacionada__Ide.
            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela ExpedicaoProduto");
            UpdateAutomaticUI.updateLog();
            // Rows here point to Movimento_Produto and to Expedicao through GUID columns. No
            // foreign key is declared, so the database does not enforce that those rows exist.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'ExpedicaoProduto')

                        BEGIN 
                            CREATE TABLE ExpedicaoProduto(
	                        Ide UNIQUEIDENTIFIER NOT NULL,
	                        Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            DataAlteracao DATETIME NOT NULL,
	                        Status int NOT NULL,
	                        MovimentoProduto__Ide UNIQUEIDENTIFIER NOT NULL,
                            Quantidade DECIMAL(18,5) NOT NULL,
                            QuantidadeExpedida DECIMAL(18,5) NOT NULL,
                            ExpedicaoRelacionada__Ide UNIQUEIDENTIFIER NOT NULL,
                            CONSTRAINT[PK_Ide_ExpedicaoProduto] PRIMARY KEY NONCLUSTERED
                            ([Ide] ASC)
                            WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                            ON[PRIMARY]
                        END";
            // Quantidade and QuantidadeExpedida are DECIMAL(18,5): up to 13 digits before the
            // point and 5 after. For example, 2.5 is stored as 2.50000.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds two BIT flags to ClasseImpostoOperacao, each checked and added in its own batch.
        /// Existing rows start with both flags at 0.
        /// </summary>
        public static void upVersion503() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DeduzirIcmsCofins na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'DeduzirIcmsCofins')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD DeduzirIcmsCofins BIT NOT NULL DEFAULT(0);
                            END";
            // Because the batches are separate, a database that already has DeduzirIcmsCofins
            // still receives DeduzirIcmsPis from the next step.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DeduzirIcmsPis na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'DeduzirIcmsPis')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD DeduzirIcmsPis BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// First links Financeiro_Conta to contracts with a GUID column, then creates the
        /// FinanceiroContaContrato table.
        /// </summary>
        public static void upVersion502() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo GeradoDoContrato__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // Existing accounts get the all-zero GUID, which serves as the marker for an account
            // not linked to a contract row.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'GeradoDoContrato__Ide')

                        BEGIN 
                            ALTER TABLE Financeiro_Conta ADD GeradoDoContrato__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            // This batch has no semicolon before END, which T-SQL accepts inside BEGIN ... END.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Criando a Tabela FinanceiroContaContrato");
            UpdateAutomaticUI.updateLog();
            // DataFimContrato, UltimaGeracao and DataAlteracao are nullable. Every other column
            // must be supplied on insert, because no defaults are declared.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                  TABLE_NAME = 'FinanceiroContaContrato')

                        BEGIN 
                            CREATE TABLE FinanceiroContaContrato(
	                        Ide UNIQUEIDENTIFIER NOT NULL,
	                        Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            Sequencia INT NOT NULL,
	                        FinanceiroConta__Ide UNIQUEIDENTIFIER NOT NULL,
	                        DiaBase INT NOT NULL,
	                        Intervalo INT NOT NULL,
	                        TipoIntervalo INT NOT NULL,
	                        DataInicioContrato DATETIME NOT NULL,
	                        DataFimContrato DATETIME,
	                        SituacaoContrato INT NOT NULL,
	                        UltimaGeracao DATETIME,
	                        DataAlteracao DATETIME, 
	                        Status int NOT NULL,
                            TipoRecebivel VARCHAR(1) NOT NULL
                            CONSTRAINT[PK_Ide_FinanceiroContaContrato] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            // TipoRecebivel is VARCHAR(1), so it holds at most one character. Inserting a longer
            // string raises a truncation error instead of being stored.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds the DesagruparKitVenda flag to Produto. Existing products start at 0 through the
        /// default.
        /// </summary>
        public static void upVersion501() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo DesagruparKitVenda na tabela de Produto");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Produto' AND COLUMN_NAME = 'DesagruparKitVenda')
                        BEGIN
                            ALTER TABLE Produto ADD DesagruparKitVenda BIT NOT NULL DEFAULT (0);
                END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds MargemFracionado to MovimentoConferenciaPedido, with existing rows set to 0.
        /// </summary>
        public static void upVersion500() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de MargemFracionado na tabela MovimentoConferenciaPedido");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'MovimentoConferenciaPedido' AND COLUMN_NAME = 'MargemFracionado')
                        BEGIN
                            ALTER TABLE MovimentoConferenciaPedido ADD MargemFracionado DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            // DECIMAL(18,2) keeps two decimal places. A value such as 1.235 is rounded to 1.24
            // when stored.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds the PrivateTokenGalnoVia GUID column to Funcionario in one guarded batch.
        /// </summary>
        public static void upVersion499() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionado o campo de PrivateTokenGalnoVia na tabela Funcionário");
            UpdateAutomaticUI.updateLog();
            // CAST(0x0 AS UNIQUEIDENTIFIER) pads the binary value to 16 zero bytes, giving the
            // same all-zero GUID as the literal used in other steps.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'PrivateTokenGalnoVia')
                            BEGIN
                                ALTER TABLE Funcionario ADD PrivateTokenGalnoVia UNIQUEIDENTIFIER NOT NULL DEFAULT(CAST(0x0 as UNIQUEIDENTIFIER));
                            END";
            // Existing Funcionario rows receive the all-zero GUID through the default, so
            // PrivateTokenGalnoVia is never NULL.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds the Filial__Codigo integer column to Producao.
        /// </summary>
        public static void upVersion498() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Filial__Codigo na tabela Producao");
            UpdateAutomaticUI.updateLog();
            // Existing Producao rows are assigned to Filial__Codigo 1 through the default.
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Producao' AND COLUMN_NAME = 'Filial__Codigo')
                        BEGIN
                            ALTER TABLE Producao ADD Filial__Codigo INT NOT NULL DEFAULT(1);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }

        /// <summary>
        /// Adds CodigoMarketPlace and Intermediador to AdministradoraCartao, each in its own
        /// guarded batch.
        /// </summary>
        public static void upVersion497() {
            var Command = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CodigoMarketPlace na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'CodigoMarketPlace')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD CodigoMarketPlace VARCHAR(60) NOT NULL DEFAULT ('');
                        END";
            // CodigoMarketPlace holds up to 60 characters. Existing rows get an empty string
            // through the default.
            BLL.AtualizaBancoBLL.runCommandDB(Command);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Intermediador na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            Command = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'Intermediador')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD Intermediador BIT NOT NULL DEFAULT(0);
                        END";
            // Intermediador is a BIT with default 0, so every existing AdministradoraCartao row
            // starts with the flag off.
            BLL.AtualizaBancoBLL.runCommandDB(Command);
        }
    }
}
