/*
 * Applies the database schema upgrade steps for versions 524 to 540, with one static method per
 * version. Each step adds log lines to UpdateAutomaticUI.logHistory, calls
 * UpdateAutomaticUI.updateLog, and then either sends T-SQL through AtualizaBancoBLL.runCommandDB
 * or hands table and column names to other AtualizaBancoBLL helpers. Most steps wrap their change
 * in an IF NOT EXISTS or IF EXISTS lookup against INFORMATION_SCHEMA.COLUMNS, so running a step
 * again leaves an already-changed schema as it is. Every column added to an existing table has
 * either a DEFAULT or, for Cest.Id, IDENTITY, so rows already in the table get a value even though
 * the column is NOT NULL. The methods share no state, since each declares its own local query, and
 * none calls another, so the caller decides the order in which the versions run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Controls;
using System.Windows;
using BLL;
using Util;
using System.Resources;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Version 540 creates the MovimentoProdutoKds table and its nine indexes, then adds
        /// TempoPreparo to Produto; the indexes are requested only after the CREATE, so the table
        /// they name exists by then.
        /// </summary>
        public static void upVersion540()
        {
            String query = String.Empty;

            // In this step updateLog follows each logHistory.Add directly, so the log is refreshed
            // before the matching command starts rather than after it.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela MovimentoProdutoKds");
            UpdateAutomaticUI.updateLog();
            // The guard looks only at TABLE_NAME, so any column found under that table name, in
            // any schema, counts as the table existing, and the whole CREATE is skipped without
            // comparing the column lists. Id is an IDENTITY(1,1) holding the clustered index, so
            // rows are numbered 1, 2, 3 in insert order and stored in that order, while the GUID
            // Ide is the nonclustered primary key. All columns are NOT NULL with no defaults, so
            // every insert must supply each of them; Qtde is text here, VARCHAR(20).
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MovimentoProdutoKds')
                        BEGIN
                            CREATE TABLE MovimentoProdutoKds (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                                    MovimentoProduto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Sequencia INT NOT NULL,
                                    Filial INT NOT NULL,
                                    DataLancamento DATETIME NOT NULL,
                                    Qtde VARCHAR(20) NOT NULL,
                                    FuncionarioApelido VARCHAR(50) NOT NULL,
                                    TempoPreparo INT NOT NULL,
                                    ProdutoNome VARCHAR(120) NOT NULL,
                                    Observacao VARCHAR(MAX) NOT NULL,
                                    AdicionalKitCombinado VARCHAR(MAX) NOT NULL,
                                    Insumos VARCHAR(MAX) NOT NULL,
                                    TipoMesa INT NOT NULL,
                                    NumeroMesa INT NOT NULL,
                                    Pedido INT NOT NULL,
                                    DataPronto DATETIME NOT NULL,
                                    DataEntregue DATETIME NOT NULL,
                                    StatusProduto INT NOT NULL,
                                    DataAlteracao DATETIME NOT NULL,
                                    AreaImpressao__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Setor__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Status INT NOT NULL,
                                    CONSTRAINT [PK_Ide_MovimentoProdutoKds] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // Runs the guarded CREATE; the index calls below run on every call of this step,
            // whether or not the table was created just now.
            AtualizaBancoBLL.runCommandDB(query);
            // A single-column index on DataLancamento, separate from the composite indexes that
            // follow.
            AtualizaBancoBLL.createIndexNonclustered("MovimentoProdutoKds", "DataLancamento");
            // The eight composite calls pass their columns in key order, and every list starts
            // with StatusProduto, Status, Filial. Half of them then add DataLancamento, and each
            // half covers four tails: nothing, AreaImpressao__Ide, Setor__Ide, or Setor__Ide
            // followed by AreaImpressao__Ide, which gives 2 × 4 = 8 indexes.
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "DataLancamento" });
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "DataLancamento", "AreaImpressao__Ide" });
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "DataLancamento", "Setor__Ide" });
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "DataLancamento", "Setor__Ide", "AreaImpressao__Ide" });
            // Same four tails as above, this time without DataLancamento after the three leading
            // columns.
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial" });
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "AreaImpressao__Ide" });
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "Setor__Ide" });
            AtualizaBancoBLL.createIndexCompostoNonclustered("MovimentoProdutoKds", new List<string> { "StatusProduto", "Status", "Filial", "Setor__Ide", "AreaImpressao__Ide" });

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de TempoPreparo na tabela de Produto");
            UpdateAutomaticUI.updateLog();
            // The check uses both table and column name, so only a missing TempoPreparo is added;
            // DEFAULT(0) fills the existing Produto rows with 0, which lets NOT NULL hold for
            // them.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto'
                            AND COLUMN_NAME = 'TempoPreparo')
                        BEGIN
                            ALTER TABLE Produto ADD 
                                TempoPreparo INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 539 creates MovimentoProdutoEncomenda in the same Id/Ide layout as the Kds table
        /// and indexes its three GUID reference columns.
        /// </summary>
        public static void upVersion539()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a Tabela MovimentoProdutoEncomenda");
            UpdateAutomaticUI.updateLog();
            // As in version 540, the existence test matches on the table name alone. Qtde is
            // DECIMAL(18,5), which allows 13 digits before the point and 5 after, so 2.5 is stored
            // as 2.50000. DataCriacao, DataEntrega and DataPrevisaoEntrega are all NOT NULL
            // without defaults, so an insert has to give each of them a value.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                TABLE_NAME = 'MovimentoProdutoEncomenda')

                    BEGIN 
                        CREATE TABLE MovimentoProdutoEncomenda(
	                        Ide UNIQUEIDENTIFIER NOT NULL,
	                        Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                            Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                            MovimentoProduto__Ide UNIQUEIDENTIFIER NOT NULL,
                            Produto__Ide UNIQUEIDENTIFIER NOT NULL,
                            ProdutoGrade__Ide UNIQUEIDENTIFIER NOT NULL,
                            Qtde DECIMAL(18,5) NOT NULL,
                            Tipo INT NOT NULL,
                            DataCriacao DATETIME NOT NULL,
                            DataEntrega DATETIME NOT NULL,
                            DataPrevisaoEntrega DATETIME NOT NULL,
                            PessoaResponsavel VARCHAR(50) NOT NULL,
                            Observacao VARCHAR(MAX) NOT NULL,
                            Filial INT NOT NULL,
                            DataAlteracao DATETIME NOT NULL,
                            Situacao INT NOT NULL,
                            Status INT NOT NULL,
                            CONSTRAINT[PK_Ide_MovimentoProdutoEncomenda] PRIMARY KEY NONCLUSTERED
                                    ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                    END";
            AtualizaBancoBLL.runCommandDB(query);
            // One single-column index each for Movimento__Ide, MovimentoProduto__Ide and
            // Produto__Ide; these run on every call, after the guarded create.
            AtualizaBancoBLL.createIndexNonclustered("MovimentoProdutoEncomenda", "Movimento__Ide");
            AtualizaBancoBLL.createIndexNonclustered("MovimentoProdutoEncomenda", "MovimentoProduto__Ide");
            AtualizaBancoBLL.createIndexNonclustered("MovimentoProdutoEncomenda", "Produto__Ide");
        }
        
        /// <summary>
        /// Version 538 adds two Cli_For columns, each under its own table-and-column guard, so a
        /// rerun that finds one already present still adds the other.
        /// </summary>
        public static void upVersion538()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TipoRegimeTributario na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // An INT with DEFAULT(0), so existing Cli_For rows start at 0.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'TipoRegimeTributario')
                        BEGIN
                            ALTER TABLE Cli_For ADD TipoRegimeTributario INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de PercAproveitamentoCreditoIcms na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) keeps two decimal places, so a percentage such as 41.67 is stored
            // exactly, and 100.00 fits with room to spare.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'PercAproveitamentoCreditoIcms')
                        BEGIN
                            ALTER TABLE Cli_For ADD PercAproveitamentoCreditoIcms DECIMAL(18, 2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 537 changes the type of an existing column instead of adding one.
        /// </summary>
        public static void upVersion537()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de Transp_Complemento na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The test is IF EXISTS, the opposite of the other steps: the column is altered only
            // when it is present, and because the current type is not checked, the ALTER runs
            // again on every call. Converting to VARCHAR(60) NOT NULL makes SQL Server reject the
            // statement if any row holds NULL or text longer than 60 characters.
            query = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Transp_Complemento')
                        BEGIN
                            ALTER TABLE Movimento ALTER COLUMN Transp_Complemento VARCHAR(60) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 536 adds the SaveWeb flag to ClasseImpostoOperacao, ClasseImpostoOperacaoUf and
        /// Operacao, with a separate guard for each table.
        /// </summary>
        public static void upVersion536()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // Each SaveWeb column is BIT NOT NULL DEFAULT(0), so every existing row starts with
            // the flag at 0; the same pattern appears in versions 524, 532, 534 and 535.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ClasseImpostoOperacaoUf");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacaoUf' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacaoUf ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Operacao");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Operacao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 535 applies the same SaveWeb column to Cli_For, Cidades and Pais.
        /// </summary>
        public static void upVersion535()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Cli_For ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Cidades");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cidades' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Cidades ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Pais");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Pais' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Pais ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
        
        /// <summary>
        /// Version 534 applies the SaveWeb column to ClasseImposto and Configuracao.
        /// </summary>
        public static void upVersion534()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ClasseImposto");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImposto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ClasseImposto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Configuracao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Configuracao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 533 builds no SQL of its own, so its query stays empty, and the whole change is
        /// passed to AtualizaBancoBLL.renameColumn.
        /// </summary>
        public static void upVersion533()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Renomeando campo de MovimentoMedicao__Ide para Pessoa__Ide no emprestimo");
            UpdateAutomaticUI.updateLog();
            // The arguments are table, current column name and new column name, in that order; the
            // column ends up as PessoaMedicao__Ide.
            AtualizaBancoBLL.renameColumn("MovimentoEmprestimo", "MovimentoMedicao__Ide", "PessoaMedicao__Ide");
        }
        
        /// <summary>
        /// Version 532 adds SaveWeb to TabelaPreco, ProdutoPreco, Estoque_Atual and Produto, one
        /// guarded ALTER per table in that sequence.
        /// </summary>
        public static void upVersion532()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela TabelaPreco");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'TabelaPreco' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE TabelaPreco ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ProdutoPreco");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ProdutoPreco' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ProdutoPreco ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Estoque_Atual");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Estoque_Atual' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Estoque_Atual ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Produto");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Produto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
        
        /// <summary>
        /// Version 531 adds a single INT column to Filial.
        /// </summary>
        public static void upVersion531()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de EixoHorizontalGrade na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // DEFAULT (0) gives existing Filial rows 0 for EixoHorizontalGrade.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'EixoHorizontalGrade')
                        BEGIN
                            ALTER TABLE Filial ADD EixoHorizontalGrade INT NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 530 adds a default of 0 to four Filial columns that already exist, and it builds
        /// no SQL of its own.
        /// </summary>
        public static void upVersion530()
        {
            String query = String.Empty;
            
            UpdateAutomaticUI.logHistory.Add("          > Criando padrao para os campos de nfe e nfce serie e numeracao");
            UpdateAutomaticUI.updateLog();
            // For each column, hasNotConstraintValue is checked before createDefaultConstraintInt
            // runs on the same table and column. SQL Server allows only one DEFAULT constraint per
            // column, so adding a second one to a column that already has one would fail.
            if (AtualizaBancoBLL.hasNotConstraintValue("Filial", "NFe_Serie")) AtualizaBancoBLL.createDefaultConstraintInt("Filial", "NFe_Serie", 0);
            if (AtualizaBancoBLL.hasNotConstraintValue("Filial", "NFe_Numero")) AtualizaBancoBLL.createDefaultConstraintInt("Filial", "NFe_Numero", 0);
            if (AtualizaBancoBLL.hasNotConstraintValue("Filial", "NFCe_Serie")) AtualizaBancoBLL.createDefaultConstraintInt("Filial", "NFCe_Serie", 0);
            if (AtualizaBancoBLL.hasNotConstraintValue("Filial", "NFCe_Numero")) AtualizaBancoBLL.createDefaultConstraintInt("Filial", "NFCe_Numero", 0);
        }
        
        /// <summary>
        /// Version 529 adds TaxaFixa to AdministradoraCartao.
        /// </summary>
        public static void upVersion529()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de TaxaFixa na tabela de AdministradoraCartao");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) with DEFAULT(0): existing card administrator rows start at 0.00, and
            // values keep two decimal places.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'AdministradoraCartao'
                            AND COLUMN_NAME = 'TaxaFixa')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD 
                                TaxaFixa DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 528 adds a text column to Produto.
        /// </summary>
        public static void upVersion528()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de MotivoIsencaoAnvisa na tabela de Produto");
            UpdateAutomaticUI.updateLog();
            // VARCHAR(255) NOT NULL with a DEFAULT, so existing rows get the default text; values
            // longer than 255 characters do not fit the column.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto'
                            AND COLUMN_NAME = 'MotivoIsencaoAnvisa')
                        BEGIN
                            ALTER TABLE Produto ADD 
                                MotivoIsencaoAnvisa VARCHAR(255) NOT NULL DEFAULT ('')
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
        
        /// <summary>
        /// Version 527 adds three columns. ConferePix becomes DECIMAL(18,2) in Financeiro_Caixa_Mov
        /// but BIT in Caixas, so the same name has a different type depending on the table.
        /// </summary>
        public static void upVersion527()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Pix na tabela de Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // Pix is an amount column with DEFAULT(0), so existing Financeiro_Caixa rows read 0.00
            // until they are updated.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Caixa'
                            AND COLUMN_NAME = 'Pix')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD 
                                Pix DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de ConferePix na tabela de Financeiro_Caixa_Mov");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Financeiro_Caixa_Mov'
                            AND COLUMN_NAME = 'ConferePix')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD 
                                ConferePix DECIMAL(18,2) NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo ConferePix na tabela de Caixas");
            UpdateAutomaticUI.updateLog();
            // On Caixas, ConferePix is a BIT flag with DEFAULT (0), so existing cash registers
            // start with it off.
            query = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                           TABLE_NAME = 'Caixas' 
                           AND COLUMN_NAME = 'ConferePix')
                        BEGIN
                            ALTER TABLE Caixas ADD ConferePix BIT NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
        
        /// <summary>
        /// Version 526 adds a single BIT flag to Caixas.
        /// </summary>
        public static void upVersion526()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ConferenciaDinheiroIgualSaldoProximaAbertura na tabela Caixas");
            UpdateAutomaticUI.updateLog();
            // DEFAULT(0) leaves the new ConferenciaDinheiroIgualSaldoProximaAbertura flag at 0 on
            // every existing row.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'ConferenciaDinheiroIgualSaldoProximaAbertura')
                        BEGIN
                            ALTER TABLE Caixas ADD ConferenciaDinheiroIgualSaldoProximaAbertura BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }

        /// <summary>
        /// Version 525 adds two margin columns to Transferencia, each checked on its own, so a
        /// partial earlier run is completed.
        /// </summary>
        public static void upVersion525()
        {
            String query = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de MargemErroQuantidade na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            // Both margins are DECIMAL(18,2) with DEFAULT(0), so existing transfers start with
            // zero margin, and a value such as 0.05 is kept at two places.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'MargemErroQuantidade')
                        BEGIN
                            ALTER TABLE Transferencia ADD MargemErroQuantidade DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de MargemErroFracionado na tabela Transferencia");
            UpdateAutomaticUI.updateLog();
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Transferencia' AND COLUMN_NAME = 'MargemErroFracionado')
                        BEGIN
                            ALTER TABLE Transferencia ADD MargemErroFracionado DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);
        }
        
        /// <summary>
        /// Version 524 reshapes Cest in a fixed order: it drops the clustered key, adds the
        /// clustered Id, sets Ide as the primary key, renames Data_Alteracao, adds SaveWeb, and
        /// finally renames the table.
        /// </summary>
        public static void upVersion524()
        {
            String query = String.Empty;

            // This must run before Id is added, because a table can hold only one clustered index;
            // if a clustered index were still in place, the UNIQUE CLUSTERED in the next ALTER
            // would be rejected.
            AtualizaBancoBLL.verifyAndDropClusteredKey("Cest");
            UpdateAutomaticUI.logHistory.Add("          > Colocando cluster no campo de Id na tabela Cest");
            UpdateAutomaticUI.updateLog();
            // When Id is added, the existing Cest rows receive identity values 1, 2, 3 and so on,
            // and the column guard keeps a rerun from adding a second Id.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Cest' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE Cest ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para o Cest");
            // The ALTER below has no SQL guard of its own, so the HasPrimaryKey check is what
            // keeps a rerun from failing against an existing primary key. Making Ide the key
            // requires it to be non-null and unique in every row.
            if (!AtualizaBancoBLL.HasPrimaryKey("Cest", "Ide"))
            {
                query = @"ALTER TABLE Cest ADD CONSTRAINT PK_Ide_Cest PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(query);
            }

            UpdateAutomaticUI.logHistory.Add("          > Renomeando tabela Data_Alteracao para DataAlteracao no Cest");
            UpdateAutomaticUI.updateLog();
            // The column rename runs before the SaveWeb guard, so by then the table already has
            // its DataAlteracao name.
            AtualizaBancoBLL.renameColumn("Cest", "Data_Alteracao", "DataAlteracao");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Cest");
            UpdateAutomaticUI.updateLog();
            // Same SaveWeb pattern as the other versions: BIT NOT NULL DEFAULT(0), added only when
            // missing.
            query = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cest' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Cest ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(query);

            UpdateAutomaticUI.logHistory.Add("          > Renomeando a tabela CEST para Cest");
            UpdateAutomaticUI.updateLog();
            // The table rename is the last schema change, after every statement above has already
            // referred to the table as Cest.
            AtualizaBancoBLL.renameTable("CEST", "Cest");

            // query still holds the SaveWeb statement, so this second run goes through its IF NOT
            // EXISTS guard again and adds nothing once the column is present.
            AtualizaBancoBLL.runCommandDB(query);
        }
    }
}
