/*
 * Each upVersionNNN method applies the database schema changes for one numbered update step, from
 * 468 to 477. Every change follows the same pattern: push a message onto
 * UpdateAutomaticUI.logHistory, call updateLog, then run one T-SQL batch through
 * BLL.AtualizaBancoBLL.runCommandDB. Most batches are guarded by an existence check against
 * INFORMATION_SCHEMA or the target table, so repeating a step skips the parts already applied.
 * Steps run their statements one at a time, so an exception in one statement leaves the earlier
 * statements of that step already applied. The methods share no state besides the UI log and the
 * database.
 */
using System.Data.SqlClient;
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Adds three columns: one to Movimento_Produto and two to Movimento. Each ADD is guarded
        /// by a column check, so calling the step again after a partial run adds only the missing
        /// columns.
        /// </summary>
        public static void upVersion477()
        {
            // Reassigned before each runCommandDB call; the initial empty value is never executed.
            string sSQL = string.Empty;

            // The log entry is added and flushed before the SQL runs, so if the command throws,
            // the last visible message names the change that failed.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de QtdeConferencia na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Because the column is NOT NULL with a DEFAULT, SQL Server fills every existing row
            // with 0 when adding it, so the ADD succeeds on a table that already has data.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'QtdeConferencia')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD QtdeConferencia DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            // Each batch is sent on its own, so the three columns are not added atomically as one
            // unit.
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ConferidoPor__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The guard matches on TABLE_NAME and COLUMN_NAME only, not on the schema, so a
            // same-named table in any schema that already has this column also skips the ADD.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'ConferidoPor__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD ConferidoPor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DataConferencia na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The fixed literal default is also what rows that existed before this step receive,
            // so existing Movimento rows cannot be told apart from newly inserted rows that leave
            // DataConferencia unset.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'DataConferencia')
                        BEGIN
                            ALTER TABLE Movimento ADD DataConferencia DATETIME NOT NULL DEFAULT ('1900-01-01 00:00:00');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Adds a single BIT flag to Filial; existing rows get 0 through the default, and a
        /// repeated call does nothing because of the column guard.
        /// </summary>
        public static void upVersion476()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando campo AtivaContingenciaFSDA na tabela Filial");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'AtivaContingenciaFSDA')
                        BEGIN
                            ALTER TABLE Filial ADD AtivaContingenciaFSDA BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Adds five columns to Transferencia and eight to Transferencia_Produto, all NOT NULL with
        /// defaults, each in its own guarded batch and with its own log entry.
        /// </summary>
        public static void upVersion475()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Desefetivado na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // Every batch in this step has the same shape: IF NOT EXISTS on the column, then ALTER
            // TABLE ADD inside BEGIN/END, so only the missing columns are created when the step
            // runs again.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'Desefetivado')
                            BEGIN
                                ALTER TABLE Transferencia ADD Desefetivado BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoData na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // The datetime default is written as a string literal that SQL Server converts to
            // DATETIME when filling existing rows.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'DesefetivadoData')
                            BEGIN
                                ALTER TABLE Transferencia ADD DesefetivadoData DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoPor na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // DesefetivadoPor is an INT while the next batch adds DesefetivadoPor__Ide as a
            // UNIQUEIDENTIFIER; both columns are created and receive their own default.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'DesefetivadoPor')
                            BEGIN
                                ALTER TABLE Transferencia ADD DesefetivadoPor INT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoPor__Ide na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // The UNIQUEIDENTIFIER default is given as a quoted literal here, whereas upVersion477
            // and upVersion468 use CAST(0x0 AS UNIQUEIDENTIFIER) for the same kind of column.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'DesefetivadoPor__Ide')
                            BEGIN
                                ALTER TABLE Transferencia ADD DesefetivadoPor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoVersao na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(20) NOT NULL DEFAULT('') stores an empty string in existing rows instead of
            // NULL.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'DesefetivadoVersao')
                            BEGIN
                                ALTER TABLE Transferencia ADD DesefetivadoVersao VARCHAR(20) NOT NULL DEFAULT('');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoque na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            // From this batch on, the columns go to Transferencia_Produto. If the batches for
            // Transferencia above fail, this part is never reached, because nothing catches the
            // exception.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoque')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoque BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoqueData na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoqueData')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoqueData DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoquePor__Ide na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoquePor__Ide')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoquePor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoqueMachineMac na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            // Both machine columns are VARCHAR(20), so any value written later into
            // DesefetivadoEstoqueMachineMac or DesefetivadoEstoqueMachineName must fit in 20
            // characters.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoqueMachineMac')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoqueMachineMac VARCHAR(20) NOT NULL DEFAULT('');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoqueMachineName na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoqueMachineName')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoqueMachineName VARCHAR(20) NOT NULL DEFAULT('');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoqueVersao na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoqueVersao')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoqueVersao VARCHAR(20) NOT NULL DEFAULT('');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de DesefetivadoEstoqueBridge na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            // This is the last column of the step; once it exists, every guard in upVersion475 is
            // satisfied and a repeated call only writes log entries.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'DesefetivadoEstoqueBridge')
                            BEGIN
                                ALTER TABLE Transferencia_Produto ADD DesefetivadoEstoqueBridge BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Adds two columns to Movimento_TEF and one to AdministradoraCartao, each in its own
        /// guarded batch.
        /// </summary>
        public static void upVersion474()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo ModeloTEF na tabela Movimento_TEF");
            UpdateAutomaticUI.updateLog();
            // The ALTER has no trailing semicolon, unlike the other steps; runCommandDB still
            // receives one complete IF...BEGIN...END batch.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'Movimento_TEF'
                                    AND COLUMN_NAME = 'ModeloTEF')
                                BEGIN
                                    ALTER TABLE Movimento_TEF ADD ModeloTEF INT NOT NULL DEFAULT (0)
                                END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo CodigoReferenciaLocal na tabela Movimento_TEF");
            UpdateAutomaticUI.updateLog();
            // CodigoReferenciaLocal is VARCHAR(50) and defaults to an empty string, so existing
            // Movimento_TEF rows hold '' rather than NULL.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'Movimento_TEF'
                                    AND COLUMN_NAME = 'CodigoReferenciaLocal')
                                BEGIN
                                    ALTER TABLE Movimento_TEF ADD CodigoReferenciaLocal VARCHAR(50) NOT NULL DEFAULT ('')
                                END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Adquirente na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // The target table switches to AdministradoraCartao here. Its guard is independent of
            // the two Movimento_TEF checks above.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'AdministradoraCartao'
                                    AND COLUMN_NAME = 'Adquirente')
                                BEGIN
                                    ALTER TABLE AdministradoraCartao ADD Adquirente VARCHAR(20) NOT NULL DEFAULT ('')
                                END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Widens ClasseImposto.Nome to VARCHAR(max) NOT NULL. This is the only step here whose
        /// guard uses IF EXISTS, so it changes an existing column rather than adding a new one.
        /// </summary>
        public static void upVersion473()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Aumentando o tamanho do campo de nome da classe imposto");
            UpdateAutomaticUI.updateLog();
            // The guard checks only that the column exists, not its current type or size, so the
            // ALTER COLUMN runs again on every call to this step.
            sSQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'ClasseImposto'
                        AND COLUMN_NAME = 'Nome'
                        )
                        BEGIN
                            ALTER TABLE ClasseImposto ALTER COLUMN Nome VARCHAR(max) NOT NULL
                        END";
            // SQL Server refuses ALTER COLUMN ... NOT NULL while any row still holds NULL in Nome,
            // and in that case runCommandDB receives the error.
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Adds the TicketImpresso flag to Movimento, then hands two renames on Movimento to
        /// BLL.AtualizaBancoBLL.renameColumn, in that order.
        /// </summary>
        public static void upVersion472()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TicketImpresso na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // This ADD is the only guarded statement in the step. The two renames below depend on
            // whatever checks renameColumn itself performs.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'TicketImpresso')
                        BEGIN
                            ALTER TABLE Movimento ADD TicketImpresso BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Renomeando os campos Movimento ImpressaoData para TicketImpressoData");
            UpdateAutomaticUI.updateLog();
            // renameColumn receives the table name, the current column name and the new column
            // name, in that order.
            BLL.AtualizaBancoBLL.renameColumn("Movimento", "ImpressaoData", "TicketImpressoData");

            UpdateAutomaticUI.logHistory.Add("          > Renomeando os campos ImpressaoPor__Ide ImpressaoData para TicketImpressoPor__Ide");
            UpdateAutomaticUI.updateLog();
            // The log text before this call names ImpressaoData, but the column actually renamed
            // is ImpressaoPor__Ide, which becomes TicketImpressoPor__Ide.
            BLL.AtualizaBancoBLL.renameColumn("Movimento", "ImpressaoPor__Ide", "TicketImpressoPor__Ide");
        }

        /// <summary>
        /// Adds a single VARCHAR(50) column, Impressora, to LayoutImpressao, defaulting to an empty
        /// string and skipped if already present.
        /// </summary>
        public static void upVersion471()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Impressora na tabela de LayoutImpressao");
            UpdateAutomaticUI.updateLog();
            // The guard spans several lines, but the test is the same column-existence check on
            // TABLE_NAME and COLUMN_NAME used elsewhere.
            sSQL = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'LayoutImpressao'
                            AND COLUMN_NAME = 'Impressora')
                        BEGIN
                            ALTER TABLE LayoutImpressao ADD Impressora VARCHAR(50) NOT NULL DEFAULT ('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Registers the DistribuicaoDFe download service for every UF in both environments,
        /// Ambiente 1 and Ambiente 2. It inserts or updates, so every call leaves one row per UF
        /// and Ambiente, pointing at sUrl for Ambiente 1 and at sUrlHomologacao for Ambiente 2.
        /// </summary>
        public static void upVersion470()
        {
            // The same URL is written for every UF of an Ambiente.
            string sUrl = "https://www1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx";
            string sUrlHomologacao = "https://hom1.nfe.fazenda.gov.br/NFeDistribuicaoDFe/NFeDistribuicaoDFe.asmx";

            // A single log entry covers both loops; unlike the other steps, nothing is logged per
            // UF or per Ambiente.
            UpdateAutomaticUI.logHistory.Add(" >  Atualizando WebService de download da NFe");
            UpdateAutomaticUI.updateLog();

            // Enum.GetNames returns the member names of Util.Enumerators.UF, and each name is
            // placed directly into the SQL as the UF value, so the rows are keyed by the enum
            // member names exactly as spelled.
            foreach (string sUF in Enum.GetNames(typeof(Util.Enumerators.UF)))
            {
                string sSQL = string.Empty;
                // An upsert keyed on UF, Ambiente, Versao 3.1 and Servico 'DownloadNFe'. The
                // INSERT branch sets Ide with NEWID() and gives Data_Alteracao a fixed literal.
                // The UPDATE branch changes only URL, so an existing row keeps its Ide and
                // Data_Alteracao. For an enum name X, the first call inserts (X, 1, sUrl), and
                // later calls rewrite only the URL of that row.
                sSQL = "IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + sUF + "' AND Ambiente = 1 AND Versao = 3.1 AND Servico = 'DownloadNFe')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + sUF + "', 1, '" + sUrl + "', 'DownloadNFe', 3.1, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                 "                    UPDATE NFe_WebServices SET URL='" + sUrl + "' WHERE UF = '" + sUF + "' AND Ambiente = 1 AND Versao = 3.1 AND Servico = 'DownloadNFe'\r\n" +
                "                END\r\n" +
                "                ";

                // One round trip per UF. An exception on one UF stops the loop, leaving earlier
                // UFs written for Ambiente 1 and later UFs untouched.
                BLL.AtualizaBancoBLL.runCommandDB(sSQL);
            }

            // Second pass with the same statement for Ambiente 2 and its own URL. A failure in
            // the first loop stops the method before any Ambiente 2 row is written.
            foreach (string sUF in Enum.GetNames(typeof(Util.Enumerators.UF)))
            {
                string sSQL = string.Empty;
                // Identical to the first statement except that it uses Ambiente = 2 in the check,
                // the INSERT and the UPDATE, and writes sUrlHomologacao instead of sUrl.
                sSQL = "IF NOT EXISTS (SELECT * FROM NFe_WebServices WHERE UF = '" + sUF + "' AND Ambiente = 2 AND Versao = 3.1 AND Servico = 'DownloadNFe')\r\n" +
                "                BEGIN\r\n" +
                "                    INSERT INTO NFe_WebServices (UF, Ambiente, URL, Servico, Versao, Data_Alteracao, Ide) VALUES ('" + sUF + "', 2, '" + sUrlHomologacao + "', 'DownloadNFe', 3.1, '1900-1-1', NEWID())\r\n" +
                "                END\r\n" +
                "                ELSE\r\n" +
                "                BEGIN\r\n" +
                 "                    UPDATE NFe_WebServices SET URL='" + sUrlHomologacao + "' WHERE UF = '" + sUF + "' AND Ambiente = 2 AND Versao = 3.1 AND Servico = 'DownloadNFe'\r\n" +
                "                END\r\n" +
                "                ";

                // After both loops, each enum name has exactly one matching row per Ambiente,
                // provided no duplicates matched the key before the step ran. The UPDATE branch
                // would set the URL on every duplicate without removing any.
                BLL.AtualizaBancoBLL.runCommandDB(sSQL);
            }
        }

        /// <summary>
        /// Adds LayoutCarne__Ide to Operacao as a NOT NULL UNIQUEIDENTIFIER with a default, so
        /// existing Operacao rows get the default value.
        /// </summary>
        public static void upVersion469()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo LayoutCarne__Ide na tabela de Operacao");
            UpdateAutomaticUI.updateLog();
            // Guarded by the column check, so a repeated call leaves the existing column and its
            // data unchanged.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Operacao'
                            AND COLUMN_NAME = 'LayoutCarne__Ide')
                        BEGIN
                            ALTER TABLE Operacao ADD LayoutCarne__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

        /// <summary>
        /// Creates the tables ProdutoVariacao, TipoVariacao and Variacao, then adds four columns to
        /// Produto. Each statement runs as its own batch with its own log entry.
        /// </summary>
        public static void upVersion468()
        {
            string sSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de ProdutoVariacao");
            UpdateAutomaticUI.updateLog();
            // The guard queries INFORMATION_SCHEMA.COLUMNS by TABLE_NAME alone, so it is true as
            // soon as the table has any column. An existing ProdutoVariacao is therefore left as
            // it is, even if its columns differ from this definition.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ProdutoVariacao')
                        BEGIN
                           CREATE TABLE ProdutoVariacao (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                ProdutoVariante__Ide UNIQUEIDENTIFIER NOT NULL,
                                ProdutoFilho__Ide UNIQUEIDENTIFIER NOT NULL,
                                Variacao1__Ide UNIQUEIDENTIFIER NOT NULL,
                                Variacao2__Ide UNIQUEIDENTIFIER NOT NULL,
                                Variacao3__Ide UNIQUEIDENTIFIER NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL
                                CONSTRAINT[PK_Ide_ProdutoVariacao] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            // Id is an IDENTITY that carries the clustered unique index, while Ide is the
            // nonclustered primary key. Rows are stored in Id order and looked up by Ide through
            // the primary key.
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de TipoVariacao");
            UpdateAutomaticUI.updateLog();
            // TipoVariacao follows the same layout as ProdutoVariacao: Ide as the nonclustered
            // primary key, Id as the clustered identity, plus Codigo and Nome.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'TipoVariacao')
                        BEGIN
                           CREATE TABLE TipoVariacao (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                Nome VARCHAR(50) NOT NULL DEFAULT (''),
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL
                                CONSTRAINT[PK_Ide_TipoVariacao] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Variacao");
            UpdateAutomaticUI.updateLog();
            // Variacao refers to TipoVariacao through TipoVariacao__Ide. No foreign key is
            // declared, so the database does not enforce that reference.
            sSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Variacao')
                        BEGIN
                           CREATE TABLE Variacao (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                TipoVariacao__Ide UNIQUEIDENTIFIER NOT NULL,
                                Nome VARCHAR(50) NOT NULL DEFAULT (''),
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL
                                CONSTRAINT[PK_Ide_Variacao] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna TipoVariacao1__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // The three TipoVariacao columns on Produto are added one at a time with the same
            // guard, so a partial earlier run only adds the missing ones.
            sSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Produto' AND COLUMN_NAME = 'TipoVariacao1__Ide')
                        BEGIN
                            ALTER TABLE Produto ADD TipoVariacao1__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna TipoVariacao2__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Produto' AND COLUMN_NAME = 'TipoVariacao2__Ide')
                        BEGIN
                            ALTER TABLE Produto ADD TipoVariacao2__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna TipoVariacao3__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();
            sSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Produto' AND COLUMN_NAME = 'TipoVariacao3__Ide')
                        BEGIN
                            ALTER TABLE Produto ADD TipoVariacao3__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                END";
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna Variavel na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // Variavel is a BIT defaulting to 0, so every Produto row that existed before this
            // step reads as 0.
            sSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Variavel')
                        BEGIN
                            ALTER TABLE Produto ADD Variavel [bit] NOT NULL DEFAULT (0);
                END";
            // This is the last statement of upVersion468. Once it completes, the three new tables
            // and all four Produto columns exist, and a repeated call only writes log entries.
            BLL.AtualizaBancoBLL.runCommandDB(sSQL);
        }

    }
}
