/*
 * Four schema-upgrade steps that extend a SQL Server database by passing guarded DDL strings to
 * AtualizaBancoBLL.runCommandDB. Each step first appends a progress line to
 * UpdateAutomaticUI.logHistory and calls updateLog, then builds the command in a local sqlCommand
 * and runs it. Every statement is wrapped in IF NOT EXISTS against INFORMATION_SCHEMA.COLUMNS, so
 * a step run again on a database that already has the column or table changes nothing. Nothing in
 * these methods checks the current database version, so when a step runs is up to its caller.
 */
using System;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region Version 6.67.5.3
        /// <summary>
        /// Adds two BIT flag columns to Partner, each guarded by its own existence check so one can
        /// be added even if the other already exists.
        /// </summary>
        public static void upVersion667()
        {
            // One string is reused for every statement in the method. Its initial empty value is
            // always overwritten before the first runCommandDB call.
            string sqlCommand = string.Empty;

            #region Cliente
            // The log entry is added and shown before the command runs. If runCommandDB throws,
            // the last visible line names the step that was in progress.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo OcultarBanner na tabela Partner");
            UpdateAutomaticUI.updateLog();
            // NOT NULL needs the DEFAULT here. SQL Server fills existing Partner rows with 0 when
            // the column is added, while a NOT NULL column without a default would fail on a table
            // that already has rows.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Partner'
                            AND COLUMN_NAME = 'OcultarBanner')
                        BEGIN
                            ALTER TABLE Partner ADD OcultarBanner BIT NOT NULL DEFAULT(0);
                        END";
            // Each command is sent on its own. If an earlier run stopped halfway, the checks let
            // this method finish the remaining columns without failing on the ones already
            // present.
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo AtivarMeuBanner na tabela Partner");
            UpdateAutomaticUI.updateLog();
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Partner'
                            AND COLUMN_NAME = 'AtivarMeuBanner')
                        BEGIN
                            ALTER TABLE Partner ADD AtivarMeuBanner BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            #endregion
        }
        #endregion
        #region Version 6.66.5.3
        /// <summary>
        /// Creates the Encarte and ProdutoEncarte tables and adds three Encarte-related columns to
        /// ProdutoPreco, in that order.
        /// </summary>
        public static void upVersion666()
        {
            string sqlCommand = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela Encarte");
            UpdateAutomaticUI.updateLog();
            // The existence test filters INFORMATION_SCHEMA.COLUMNS by table name only. Any
            // existing table named Encarte that has columns skips creation, even if its shape
            // differs from the one below, and that table is left unchanged.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'Encarte')
                        BEGIN
                            CREATE TABLE Encarte (
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Descricao VARCHAR(200),
                                    TabelaPreco__Ide UNIQUEIDENTIFIER NOT NULL,
                                    TipoData INT NOT NULL DEFAULT(0),
                                    DataInicial DATETIME NOT NULL,
                                    DataFinal DATETIME NOT NULL,
                                    DataCriacao DATETIME NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    Ativo BIT NOT NULL DEFAULT(0),
                                    Status INT NOT NULL,
                                    SaveWeb BIT NOT NULL DEFAULT(0),
                                    
                                    CONSTRAINT [PK_Ide_Encarte] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // The table clusters on the IDENTITY Id, which starts at 1 and grows by 1 per insert,
            // so rows are stored in insert order. The primary key on the GUID Ide is a separate
            // nonclustered index for lookups.
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela ProdutoEncarte");
            UpdateAutomaticUI.updateLog();
            // ProdutoEncarte refers to a product and an Encarte only through the GUID columns
            // Produto__Ide and Encarte__Ide. This statement declares no foreign keys, so the
            // database does not check that those GUIDs exist.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ProdutoEncarte')
                        BEGIN
                            CREATE TABLE ProdutoEncarte (
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Produto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Encarte__Ide UNIQUEIDENTIFIER NOT NULL,
                                    PrecoEncarte DECIMAL(18,5) NOT NULL, 
                                    DataAlteracao DATETIME NOT NULL,
                                    Status INT NOT NULL,
                                    SaveWeb BIT NOT NULL DEFAULT(0),
                                    
                                    CONSTRAINT [PK_Ide_ProdutoEncarte] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // PrecoEncarte here keeps five decimal places, DECIMAL(18,5).
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo PrecoEncarte na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();
            // This PrecoEncarte keeps two decimal places. A value such as 9.999 written to it is
            // rounded to 10.00. Existing ProdutoPreco rows get 0.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'ProdutoPreco' 
                            AND COLUMN_NAME = 'PrecoEncarte')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD PrecoEncarte DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo EncarteInicio na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();
            // Existing rows receive 1900-01-01 as their start date, because the NOT NULL column
            // needs a value when it is added to a filled table.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'ProdutoPreco' 
                            AND COLUMN_NAME = 'EncarteInicio')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD EncarteInicio DateTime NOT NULL DEFAULT ('1900-01-01 00:00:00');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo EncarteFim na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();
            // Same default as EncarteInicio, so on old rows both dates are equal until the
            // application writes real values.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'ProdutoPreco' 
                            AND COLUMN_NAME = 'EncarteFim')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD EncarteFim DateTime NOT NULL DEFAULT ('1900-01-01 00:00:00');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);
        }
        #endregion
        #region Version 6.65.8.3
        /// <summary>
        /// Adds five columns to Delivery, each with a default, so the ALTER succeeds on a table
        /// that already holds rows.
        /// </summary>
        public static void upVersion665()
        {
            string sqlCommand = string.Empty;
            #region Cliente
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo EntregadorIfood");
            UpdateAutomaticUI.updateLog();
            // The VARCHAR(50) column rejects longer values on insert or update, unless the session
            // turns off the truncation check.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Delivery' AND COLUMN_NAME = 'EntregadorIfood')
                            BEGIN
                                ALTER TABLE Delivery ADD EntregadorIfood VARCHAR(50) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo TrackingUrl");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(MAX) removes the fixed length limit, so a stored URL of any length fits.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Delivery' AND COLUMN_NAME = 'TrackingUrl')
                            BEGIN
                                ALTER TABLE Delivery ADD TrackingUrl VARCHAR(MAX) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdIfoodSolicitacaoEntregador");
            UpdateAutomaticUI.updateLog();
            // Both GUID columns added here use the same default expression, so existing deliveries
            // all get that same value in these columns.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Delivery' AND COLUMN_NAME = 'IdIfoodSolicitacaoEntregador')
                            BEGIN
                                ALTER TABLE Delivery ADD IdIfoodSolicitacaoEntregador UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo EnderecoAntigo__Ide");
            UpdateAutomaticUI.updateLog();
            // Guarded separately from the other Delivery columns, so one present column does not
            // stop the others from being added.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Delivery' AND COLUMN_NAME = 'EnderecoAntigo__Ide')
                            BEGIN
                                ALTER TABLE Delivery ADD EnderecoAntigo__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CodigoEntrega");
            UpdateAutomaticUI.updateLog();
            // CodigoEntrega holds at most four characters. Existing rows get the default.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Delivery' AND COLUMN_NAME = 'CodigoEntrega')
                            BEGIN
                                ALTER TABLE Delivery ADD CodigoEntrega VARCHAR(4) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);
            #endregion

        }
        #endregion
        #region Version 6.64.8.3
        /// <summary>
        /// Adds a SaveWeb BIT column to both Transferencia and Transferencia_Produto, in that
        /// order.
        /// </summary>
        public static void upVersion664()
        {
            string sqlCommand = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // Existing Transferencia rows get SaveWeb = 0 through the default.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Transferencia ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Transferencia_Produto");
            UpdateAutomaticUI.updateLog();
            // Same guard and default as the Transferencia step, applied to the item table. It does
            // not depend on the previous command having added its column.
            sqlCommand =
                        @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Transferencia_Produto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Transferencia_Produto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCommand);
        }
        #endregion
    }
}
