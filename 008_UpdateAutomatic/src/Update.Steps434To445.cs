/*
 * Brings a SQL Server database schema forward one numbered step per method, from upVersion434 to
 * upVersion445. Most steps add columns; upVersion437 also creates a table, and upVersion438 also
 * renames two columns. Every step follows the same pattern: push a progress message onto
 * UpdateAutomaticUI.logHistory, call UpdateAutomaticUI.updateLog so the message shows, then pass
 * one T-SQL batch to AtualizaBancoBLL.runCommandDB. Each batch first looks for the column or table
 * in INFORMATION_SCHEMA and changes the schema only when it is absent, so running a step again on
 * a database that already has the change skips it. The methods share only the static log and the
 * database itself.
 */
using BLL;
using System.Windows;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region Versões

        /// <summary>
        /// Criar o campo SincronizarNuvemShop na tabela Produto
        /// Criando os campos de referência para a NuvemShop na tabela
        /// Produto, ProdutoVariacao, Foto, Classe, Subclasse, Grupo, Família
        /// Classificação Mercadológica
        /// </summary>
        public static void upVersion445()
        {
            // The same sql variable is reused for every batch in this method. Each assignment
            // replaces the whole text, so no part of an earlier statement is carried into the next
            // one.
            string sql = string.Empty;

            // The message is queued and displayed before its command runs. If a batch fails, the
            // last log line therefore names the step that was being attempted.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo SincronizarNuvemShop na tabela de Produto");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column to a table that already has rows needs a default. SQL
            // Server writes 0 into SincronizarNuvemShop for every existing Produto row, so all
            // current products start with the flag off.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE (TABLE_NAME = 'Produto') AND COLUMN_NAME = 'SincronizarNuvemShop')
                        BEGIN
                            ALTER TABLE Produto ADD SincronizarNuvemShop BIT NOT NULL DEFAULT (0);
                        END";
            // runCommandDB receives the whole IF ... BEGIN ... END text as one batch. The
            // existence test and the ALTER therefore run together, and the guard is evaluated on
            // the server.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Produto");
            UpdateAutomaticUI.updateLog();
            // The IdNuvemShop and IdVariantNuvemShop columns are both INT NOT NULL with default 0.
            // Existing products hold 0 in both until other code writes a value.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Produto ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdVariantNuvemShop para a tabela de Produto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdVariantNuvemShop')
                        BEGIN
                            ALTER TABLE Produto ADD IdVariantNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Foto");
            UpdateAutomaticUI.updateLog();
            // Foto gets its own IdNuvemShop column under the same guard. The check matches on
            // table name only and does not filter by schema.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Foto' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Foto ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Classe");
            UpdateAutomaticUI.updateLog();
            // Both the check and the ALTER use the table name Classes, while the log text says
            // Classe. Only the name inside the SQL has to match the database.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Classes' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Classes ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Subclasse");
            UpdateAutomaticUI.updateLog();
            // The SQL uses the table name Subclasses. If the guard's TABLE_NAME and the ALTER's
            // table name were ever changed independently, the guard would test a different table
            // than the one being altered.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Subclasses ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Grupo");
            UpdateAutomaticUI.updateLog();
            // Grupo follows the same INT NOT NULL DEFAULT(0) pattern as the other IdNuvemShop
            // columns.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Grupo ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Familias");
            UpdateAutomaticUI.updateLog();
            // The table name here is Familias, the same spelling the log message uses.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Familias' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Familias ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Classificação Mercadológica");
            UpdateAutomaticUI.updateLog();
            // The guard matches Classificacao_Mercadologica exactly, underscore included. A table
            // with a different spelling would pass the NOT EXISTS test, and the ALTER would then
            // fail on the missing name.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Classificacao_Mercadologica ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo IdNuvemShop para a tabela de Cli_For");
            UpdateAutomaticUI.updateLog();
            // Cli_For is the last table in this step to get IdNuvemShop. Like the earlier columns,
            // it defaults existing rows to 0.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'IdNuvemShop')
                        BEGIN
                            ALTER TABLE Cli_For ADD IdNuvemShop INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

        }

        /// <summary>
        /// Adicionando do campo FuncionarioQuitacao.Ide para lançamento entre os usuarios
        /// </summary>
        public static void upVersion444()
        {
            // This step runs a single guarded batch.
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de FuncionarioQuitacao__Ide na tabela Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // A UNIQUEIDENTIFIER NOT NULL column needs a default for rows that already exist. The
            // default is a constant cast, so every existing Financeiro_Conta row receives the same
            // identical value, not a freshly generated GUID.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Financeiro_Conta' AND COLUMN_NAME = 'FuncionarioQuitacao__Ide')
                            BEGIN
                                ALTER TABLE Financeiro_Conta ADD FuncionarioQuitacao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adicionando coluna de DIFAL
        /// </summary>
        public static void upVersion443()
        {
            string sql = string.Empty;
            
            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna ValorDifal na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) holds up to 16 digits before the point and 2 after it. For example,
            // SQL Server stores a written value of 1234.567 as 1234.57.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorDifal')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD ValorDifal DECIMAL(18,2) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna ValorAntecipacaoIcms na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Each column has its own guard. A database that already has ValorDifal but lacks
            // ValorAntecipacaoIcms still gets the second column.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'ValorAntecipacaoIcms')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD ValorAntecipacaoIcms DECIMAL(18,2) NOT NULL DEFAULT (0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adicionamos coluna de Inicializar na tabela Filial
        /// </summary>
        public static void upVersion442()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionamos coluna de Inicializar na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // Every existing Filial row receives the literal text '0;1'. The column is
            // VARCHAR(30), so any value written to it later must fit in 30 characters.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Filial'
                            AND COLUMN_NAME = 'Inicializar')
                        BEGIN
                            ALTER TABLE Filial ADD Inicializar VARCHAR(30) NOT NULL DEFAULT('0;1')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

        }

        /// <summary>
        /// Adicionando o campo AutorizadoDefaultDownloadXmlNfe na tabela Filial
        /// Adicionando o campo AutorizadoDownloadXmlNfe na tabela Movimento
        /// </summary>
        public static void upVersion441()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo AutorizadoDefaultDownloadXmlNfe na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // AutorizadoDefaultDownloadXmlNfe is VARCHAR(160) and defaults to an empty string.
            // Existing Filial rows start out blank rather than NULL.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'AutorizadoDefaultDownloadXmlNfe')
                        BEGIN
                            ALTER TABLE Filial ADD AutorizadoDefaultDownloadXmlNfe VARCHAR(160) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo AutorizadoDownloadXmlNfe na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The Movimento column has the same length, 160, as the Filial column above. A value
            // taken from one therefore fits in the other without truncation.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'AutorizadoDownloadXmlNfe')
                        BEGIN
                            ALTER TABLE Movimento ADD AutorizadoDownloadXmlNfe VARCHAR(160) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adicionando campo de Funcao__Ide para lançamento entre os usuarios
        /// </summary>
        public static void upVersion440()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Funcao__Ide na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // The Cli_For.Funcao__Ide column uses the same constant UNIQUEIDENTIFIER default as
            // the other __Ide columns in this file. All existing rows share that value until it is
            // overwritten.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'Funcao__Ide')
                            BEGIN
                                ALTER TABLE Cli_For ADD Funcao__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adicionando a coluna AcrescimoPercentual na tabela Clientes
        /// </summary>
        public static void upVersion439()
        {
            // This method declares sql inline because it runs only one batch.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando a coluna AcrescimoPercentual na tabela Clientes");
            UpdateAutomaticUI.updateLog();
            // The default is the string '0', which SQL Server converts implicitly to the decimal
            // value 0.00 for each existing Cli_For row. decimal(18, 2) keeps two decimal places.
            string sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For'
                            AND COLUMN_NAME = 'AcrescimoPercentual')
                        BEGIN
                            ALTER TABLE Cli_For ADD AcrescimoPercentual [decimal](18, 2) NOT NULL DEFAULT('0')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

        }

        /// <summary>
        /// Adicionando o campo do nome do médico na receita
        /// </summary>
        public static void upVersion438()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de MedicoNome na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            // The MedicoNome column is VARCHAR(30). With ANSI_WARNINGS on, SQL Server rejects an
            // insert or update whose text is longer than 30 characters.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME = 'MedicoNome')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD MedicoNome VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de AroHorizontal na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            // AroHorizontal, AroVertical, MaiorDiagonalEd and Ponte all follow the same
            // VARCHAR(30) NOT NULL DEFAULT('') shape. Each one is checked and added on its own.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME = 'AroHorizontal')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD AroHorizontal VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de AroVertical na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME =  'AroVertical')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD AroVertical VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de MaiorDiagonalEd na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME = 'MaiorDiagonalEd')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD MaiorDiagonalEd VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ponte na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME = 'Ponte')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD Ponte VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de ArmacaoDetalhe na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            // ArmacaoDetalhe and LenteDetalhe use VARCHAR(MAX) instead of the 30-character limit
            // of the measurement columns, so free text of any length fits.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME = 'ArmacaoDetalhe')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD ArmacaoDetalhe VARCHAR(MAX) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de LenteDetalhe na tabela PessoaReceituario");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituario' AND COLUMN_NAME = 'LenteDetalhe')
                            BEGIN
                                ALTER TABLE PessoaReceituario ADD LenteDetalhe VARCHAR(MAX) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de EsfPerto na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            // EsfPerto and CilPerto are added to PessoaReceituarioDetalhes, the same table whose
            // Esf and Cil columns are renamed at the end of this method.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituarioDetalhes' AND COLUMN_NAME = 'EsfPerto')
                            BEGIN
                                ALTER TABLE PessoaReceituarioDetalhes ADD EsfPerto VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de CilPerto na tabela PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'PessoaReceituarioDetalhes' AND COLUMN_NAME = 'CilPerto')
                            BEGIN
                                ALTER TABLE PessoaReceituarioDetalhes ADD CilPerto VARCHAR(30) NOT NULL DEFAULT('');
                            END";
            AtualizaBancoBLL.runCommandDB(sql);

            // The renames run after the new columns are added, and this method wraps them in no
            // INFORMATION_SCHEMA guard. What a second run does once Cil and Esf no longer exist is
            // decided inside AtualizaBancoBLL.renameColumn.
            UpdateAutomaticUI.logHistory.Add("          > Renomeando os campos Cil e Esf PessoaReceituarioDetalhes");
            UpdateAutomaticUI.updateLog();
            // Renomear campo Cil
            AtualizaBancoBLL.renameColumn("PessoaReceituarioDetalhes", "Cil", "CilLonge");
            // Renomear campo Esf
            AtualizaBancoBLL.renameColumn("PessoaReceituarioDetalhes", "Esf", "EsfLonge");

        }

        /// <summary>
        /// Adicionando campo de FuncionarioSetor na tabela Funcionario
        /// Criando tabela auxiliar para FuncionarioSetor
        /// </summary>
        public static void upVersion437()
        {
            string sql = string.Empty;
            
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de FuncionarioSetor");
            UpdateAutomaticUI.updateLog();
             // The test queries INFORMATION_SCHEMA.COLUMNS with only a table name, so any column
             // row for FuncionarioSetor counts as the table existing and CREATE TABLE is skipped.
             // Ide is the nonclustered primary key and has no default, so inserting code must
             // supply it. The IDENTITY column Id carries the clustered unique index.
             sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'FuncionarioSetor')
                        BEGIN
                           CREATE TABLE FuncionarioSetor (
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                Codigo INT NOT NULL,
                                Nome VARCHAR(50) NOT NULL,
                                DataAlteracao DATETIME NOT NULL,
                                Status INT NOT NULL
                                CONSTRAINT[PK_Ide_FuncionarioSetor] PRIMARY KEY NONCLUSTERED
                                   ([Ide] ASC)
                                    WITH(PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON[PRIMARY])
                                    ON[PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de FuncionarioSetor__Ide na tabela Funcionario");
            UpdateAutomaticUI.updateLog();
            // The new Funcionario column gets a constant UNIQUEIDENTIFIER default. No foreign key
            // to FuncionarioSetor is declared, so the database does not require the value to match
            // any FuncionarioSetor.Ide.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'FuncionarioSetor__Ide')
                            BEGIN
                                ALTER TABLE Funcionario ADD FuncionarioSetor__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                            END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Adicionando o campo Pix na table AdministradoraCartao
        /// </summary>
        public static void upVersion436()
        {
            string sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Pix na table de Administradora Cartao");
            UpdateAutomaticUI.updateLog();
            // The Pix column is BIT NOT NULL with default 0. Every existing AdministradoraCartao
            // row starts with Pix off.
            sql = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'AdministradoraCartao'
                            AND COLUMN_NAME = 'Pix')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD Pix BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        /// <summary>
        /// Criando o campo OsIdentificador2 ao 10 para adicionar um cliente/fornecedor,
        /// representando uma Entidade com 10 campo personalizado
        /// </summary>
        public static void upVersion435()
        {
            string sql = string.Empty;
            // Nine columns, OsIdentificador2 through OsIdentificador10, are added one at a time
            // with identical VARCHAR(50) NOT NULL DEFAULT('') definitions. Each has its own guard,
            // so a partly updated database picks up only the columns it lacks.
            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador2 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador2')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador2 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador3 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador3')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador3 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador4 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador4')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador4 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador5 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador5')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador5 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador6 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador6')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador6 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador7 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador7')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador7 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador8 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador8')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador8 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador9 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador9')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador9 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo OsIdentificador10 para OS personalizado");
            UpdateAutomaticUI.updateLog();
                // OsIdentificador10 is the last of the nine. This step adds no OsIdentificador1
                // column.
                sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'OsIdentificador10')
                        BEGIN
                            ALTER TABLE Cli_For ADD OsIdentificador10 VARCHAR(50) NOT NULL DEFAULT('');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

        }

        /// <summary>
        /// Criar os campos Site, Telefone2 e EmailComercial para o Ribbon Venda
        /// </summary>
        public static void upVersion434()
        {
            string sql = string.Empty;
            
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Site na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // Site is VARCHAR(100), wider than the EmailComercial and Telefone2 columns added
            // after it. All three default to an empty string.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Site')
                        BEGIN
                            ALTER TABLE Filial ADD Site VARCHAR(100) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo EmailComercial na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // EmailComercial is limited to 50 characters.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'EmailComercial')
                        BEGIN
                            ALTER TABLE Filial ADD EmailComercial VARCHAR(50) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Telefone2 na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // Telefone2 is VARCHAR(30). Because the three columns are added in the order Site,
            // EmailComercial, Telefone2, that is also the order in which they appear at the end of
            // Filial in SELECT *.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                           WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'Telefone2')
                        BEGIN
                            ALTER TABLE Filial ADD Telefone2 VARCHAR(30) NOT NULL DEFAULT ('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
        #endregion

    }
}
