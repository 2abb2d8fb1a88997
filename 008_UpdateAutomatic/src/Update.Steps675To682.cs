/*
 * Brings a SQL Server database schema forward one numbered step at a time. Each upVersion method
 * writes a progress line to UpdateAutomaticUI.logHistory, usually calls updateLog, and sends a SQL
 * batch through BLL.AtualizaBancoBLL.runCommandDB. Every change is guarded, either by an
 * INFORMATION_SCHEMA check inside the batch or by a HasPrimaryKey check in C#, so running a step
 * again skips work that is already in place. Only upVersion682 depends on the order of its own
 * statements. Its later tables read the Ide values that its first loop creates.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace UpdateAutomatic {
    public partial class Update {
        /// <summary>
        /// Gives Cor and Tamanho a Ide key derived from Codigo, then adds matching Ide reference
        /// columns to ProdutoGrade, Movimento_Produto and Estoque_Atual. The lambdas all reuse the
        /// single captured strSQL variable.
        /// </summary>
        public static void upVersion682() {
            string strSQL = string.Empty;

            // Cor and Tamanho must be handled first, because the Movimento_Produto and
            // Estoque_Atual steps below join on their Ide columns.
            List<string> tables = [
                "Cor"
                , "Tamanho"
            ];

            tables.ForEach(table => {
                #region Adicionando o campo Ide na tabela
                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                // The column is added as NOT NULL with a default, so existing rows receive the
                // default value. The backfill below then matches exactly the rows that still hold
                // that default.
                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE {table} ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);

                // The UPDATE is wrapped in EXEC so the batch still compiles when the Ide column is
                // absent, since SQL Server resolves EXEC text only when it runs. The doubled
                // quotes are T-SQL escapes inside that string. MD5 yields 16 bytes, which is the
                // size of a UNIQUEIDENTIFIER. For table Cor with Codigo 5, the hashed text is
                // 'cor5'. The WHERE clause leaves ids that were already filled untouched on
                // reruns.
                strSQL = @$"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE {table} SET Ide = CAST(HASHBYTES(''MD5'', ''{table.ToLower()}'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);
                #endregion

                #region Setando a primary key para Ide da tabela
                UpdateAutomaticUI.logHistory.Add($"          > Setando primary key Ide para a tabela {table}");

                // The key on Codigo is removed before the new one is added, because a table can
                // hold only one primary key.
                if (BLL.AtualizaBancoBLL.HasPrimaryKey(table, "Codigo"))
                    BLL.AtualizaBancoBLL.dropPrimaryKey(table, "Codigo");

                // This runs after the backfill. If every row still shared the column default, a
                // key on Ide would fail on duplicate values.
                if (!BLL.AtualizaBancoBLL.HasPrimaryKey(table, "Ide")) {
                    // For example, Cor gets PK_Cor_Ide and Tamanho gets PK_Ide_Tamanho.
                    string pkName = table == "Cor" ? "PK_Cor_Ide" : $"PK_Ide_{table}";
                    // The key is NONCLUSTERED, so it adds a separate index and does not reorder
                    // the table's rows.
                    strSQL = @$"ALTER TABLE {table} ADD CONSTRAINT {pkName} PRIMARY KEY NONCLUSTERED (Ide)";
                    BLL.AtualizaBancoBLL.runCommandDB(strSQL);
                }
                #endregion

                #region Adicionando o campo SaveWeb na tabela
                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de SaveWeb na tabela {table}");
                UpdateAutomaticUI.updateLog();

                // Existing rows get 0 through the NOT NULL default.
                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE {table} ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);
                #endregion
            });

            // The same list variable is reassigned for each group of tables, and the lambdas below
            // read it by name.
            tables = [
                "ProdutoGrade"
            ];

            #region Adicionando os campos Tamanho__Ide e Cor__Ide na tabela de ProdutoGrade
            tables.ForEach(table => {
                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Tamanho__Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Tamanho__Ide')
                        BEGIN
                            ALTER TABLE {table} ADD Tamanho__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);

                // This uses the same formula as Tamanho.Ide, 'tamanho' plus the code. A row with
                // Tamanho__Codigo 7 therefore gets the same value as the Tamanho row with Codigo
                // 7, without any join.
                strSQL = @$"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Tamanho__Ide')
                        BEGIN
                            EXEC ('UPDATE {table} SET Tamanho__Ide = CAST(HASHBYTES(''MD5'', ''tamanho'' + CAST(Tamanho__Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Tamanho__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);

                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Cor__Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Cor__Ide')
                        BEGIN
                            ALTER TABLE {table} ADD Cor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);

                // The same reasoning applies with the 'cor' prefix, so Cor__Ide lines up with
                // Cor.Ide computed in the first loop.
                strSQL = @$"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Cor__Ide')
                        BEGIN
                            EXEC ('UPDATE {table} SET Cor__Ide = CAST(HASHBYTES(''MD5'', ''cor'' + CAST(Cor__Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Cor__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            });
            #endregion

            #region Adicionando o campo SaveWeb na tabela de ProdutoGrade
            // A second pass over the same one-item list adds only SaveWeb, after both Ide columns
            // are in place.
            tables.ForEach(table => {
                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de SaveWeb na tabela {table}");
                UpdateAutomaticUI.updateLog();

                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE {table} ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            });
            #endregion


            tables = [
                "Movimento_Produto"
            ];

            #region Adicionando os campos Tamanho__Ide e Cor__Ide na tabela de Movimento_Produto
            tables.ForEach(table => {
                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Tamanho__Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                // Here the ALTER and the UPDATE share one batch. The EXEC lets the batch compile
                // before Tamanho__Ide exists. Values are copied from Tamanho.Ide through the
                // Produto__Tamanho code, so the first loop must already have filled them. Because
                // the copy sits inside IF NOT EXISTS, it runs only in the call that creates the
                // column.
                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Tamanho__Ide')
                        BEGIN 
                            ALTER TABLE {table} ADD Tamanho__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE {table} SET Tamanho__Ide = Tamanho.Ide FROM {table} JOIN Tamanho ON {table}.Produto__Tamanho = Tamanho.Codigo 
							WHERE {table}.Tamanho__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);

                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Cor__Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                // This mirrors the Tamanho step for colour, matching Produto__Cor to Cor.Codigo.
                // Rows with no matching Cor keep the column default.
                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Cor__Ide')
                        BEGIN 
                            ALTER TABLE {table} ADD Cor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE {table} SET Cor__Ide = Cor.Ide FROM {table} JOIN Cor ON {table}.Produto__Cor = Cor.Codigo 
							WHERE {table}.Cor__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            });
            #endregion

            tables = [
                "Estoque_Atual"
            ];

            #region Adicionando os campos Cor__Ide e Tamanho__Ide na tabela de Estoque_Atual
            tables.ForEach(table => {
                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Cor__Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                // Estoque_Atual stores its codes in columns named Cor and Tamanho, not
                // Produto__Cor and Produto__Tamanho, so the join conditions differ from
                // Movimento_Produto.
                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Cor__Ide')
                        BEGIN 
                            ALTER TABLE {table} ADD Cor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE {table} SET Cor__Ide = Cor.Ide FROM {table} JOIN Cor ON {table}.Cor = Cor.Codigo 
							WHERE {table}.Cor__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);

                UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Tamanho__Ide na tabela {table}");
                UpdateAutomaticUI.updateLog();

                // Like the Cor step, the UPDATE runs only when this call adds the column, and rows
                // with no matching Tamanho keep the default.
                strSQL = @$"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = '{table}' AND COLUMN_NAME = 'Tamanho__Ide')
                        BEGIN 
                            ALTER TABLE {table} ADD Tamanho__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            EXEC ('UPDATE {table} SET Tamanho__Ide = Tamanho.Ide FROM {table} JOIN Tamanho ON {table}.Tamanho = Tamanho.Codigo 
							WHERE {table}.Tamanho__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
                BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            });
            #endregion

        }

        public static void upVersion681() {
            string strSQL = string.Empty;

            #region Adicionando o campo FcpSt na tabela ProdutoPreco
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de FcpSt na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();

            // DECIMAL(18,2) keeps two decimal places, so a value of 12.345 written later is stored
            // rounded to 12.35. Existing rows start at 0.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoPreco' AND COLUMN_NAME = 'FcpSt')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD FcpSt DECIMAL (18,2) NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion
        }

        public static void upVersion680() {
            string strSQL = string.Empty;

            #region Criando o campo FormasPagamento
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de FormasPagamento na tabela Cli_For");
            UpdateAutomaticUI.updateLog();

            // VARCHAR(MAX) with an empty-string default lets existing Cli_For rows satisfy NOT
            // NULL without a backfill.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'FormasPagamento')
                        BEGIN
                            ALTER TABLE Cli_For ADD FormasPagamento VARCHAR(MAX) NOT NULL DEFAULT('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion
        }

        public static void upVersion679() {
            string strSQL = string.Empty;

            #region Criando tabela NfeInutilizada
            UpdateAutomaticUI.logHistory.Add($"          > Criando a tabela NfeInutilizada");
            UpdateAutomaticUI.updateLog();

            // Filtering COLUMNS by table name alone finds a row whenever the table has any column,
            // so this acts as a table-exists check.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'NfeInutilizada')
                        BEGIN
                            CREATE TABLE NfeInutilizada (
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Status INT NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    SaveWeb BIT NOT NULL,
                                    Modelo INT NOT NULL,
                                    Serie INT NOT NULL,
                                    NotaInicial INT NOT NULL,
                                    NotaFinal INT NOT NULL,
                                    Justificativa VARCHAR(MAX) NOT NULL,
                                    
                                    CONSTRAINT [PK_Ide_NfeInutilizada] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion
        }

        public static void upVersion678() {
            #region Adicionando o campo SaveWeb na tabela de Foto
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de SaveWeb na tabela Foto");
            UpdateAutomaticUI.updateLog();

            // Both Foto and Filial_Foto get the same guarded SaveWeb column, with existing rows
            // defaulting to 0.
            string strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Foto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Foto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion

            #region Adicionando o campo SaveWeb na tabela de Filial_Foto
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de SaveWeb na tabela Filial_Foto");
            UpdateAutomaticUI.updateLog();

            // This check is independent of the Foto one, so either table can be altered on a rerun
            // when only the other already has the column.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial_Foto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Filial_Foto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion


        }

        public static void upVersion677() {
            #region Adicionando o campo SaveWeb na tabela de MesaReserva
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de SaveWeb na tabela MesaReserva");
            UpdateAutomaticUI.updateLog();

            // The same SaveWeb pattern, with the 0 default filling existing MesaReserva rows.
            string strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'MesaReserva' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE MesaReserva ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion


        }

        public static void upVersion676() {

            #region Adicionando o campo de Observacao na tabela Expedicao
            UpdateAutomaticUI.logHistory.Add($"          > Adicionando o campo de Observacao na tabela Expedicao");
            UpdateAutomaticUI.updateLog();

            // The empty-string default fills existing Expedicao rows so NOT NULL holds.
            string strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Expedicao' AND COLUMN_NAME = 'Observacao')
                        BEGIN
                            ALTER TABLE Expedicao ADD Observacao VARCHAR(MAX) NOT NULL DEFAULT ('');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion
        }

        public static void upVersion675() {

            #region Ajustando o tamanho do campo telefone
            UpdateAutomaticUI.logHistory.Add($"          > Ajustando tamanho do campo Telefone na tabela de Cli_For_Contato");
            UpdateAutomaticUI.updateLog();

            // Unlike the add-column steps, this guard requires the column to exist. ALTER COLUMN
            // resizes it in place. In SQL Server the change fails if any stored Telefone is longer
            // than 30 characters or is null.
            string strSQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For_Contato'
                            AND COLUMN_NAME = 'Telefone')
                        BEGIN
                            ALTER TABLE Cli_For_Contato ALTER COLUMN Telefone VARCHAR(30) NOT NULL;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(strSQL);
            #endregion
        }
    }


}
