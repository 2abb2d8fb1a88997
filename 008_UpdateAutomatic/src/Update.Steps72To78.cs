/*
 * Migrates the database schema and seed data through versions 72 to 78, with one static method per
 * version that sends a sequence of T-SQL commands to AtualizaBancoBLL.runCommandDB. Most commands
 * are wrapped in INFORMATION_SCHEMA existence checks, so a step that already took effect is
 * skipped rather than repeated when the method runs again. Each method appends progress messages
 * to UpdateAutomaticUI.logHistory, usually followed by updateLog, and ends by passing its own
 * version number to Version_UABLL.upLastVersion once all its commands have been issued. Within a
 * method the steps must keep their order: columns are added before they are filled, filled before
 * a primary key is built on them, and old keys are dropped before new ones are added.
 */
using System;
using System.ServiceProcess;
using System.Data.SqlClient;
using System.Windows;
using Util;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Versão 72:
        /// - Incluir campo de Vendedor para Movimento Produto
        /// - Incluir Configuração de Vendedor por produto
        /// </summary>
        public static void upVersion72()
        {
            // One sql variable is reused for every command in the method; each assignment replaces
            // the previous statement completely before it is sent.
            String sql = String.Empty;

            // The message is added to the history before the command runs, so the log names the
            // step that was underway if that command does not complete.
            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de Vendedor para Movimento_Produto ");
            UpdateAutomaticUI.updateLog();
            // The column is created NOT NULL with DEFAULT(0), so existing product lines receive 0.
            // The next UPDATE relies on that 0 to tell which lines have not been filled yet, so
            // this command must run first.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Produto' 
                        AND (COLUMN_NAME = 'Vendedor__Codigo'))
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Vendedor__Codigo INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Copies the seller from the Movimento header to each of its product lines, matching
            // on Filial__Codigo and Sequencia. Only lines still at 0 are touched, so a rerun keeps
            // values set since. Example: a line with Filial 1 and Sequencia 10 whose header has
            // seller 5 gets 5, while a line already holding 3 stays 3. A header seller of 0 leaves
            // the line at 0.
            sql = @"UPDATE Movimento_Produto 
                            SET Movimento_Produto.Vendedor__Codigo = Movimento.Vendedor__Codigo 
                                FROM Movimento
                                    WHERE Movimento_Produto.Filial__Codigo = Movimento.Filial__Codigo 
                                    AND Movimento_Produto.Sequencia = Movimento.Sequencia 
                                    AND Movimento_Produto.Vendedor__Codigo = 0";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo Configuração de Vendedor por produto ");

            // Inserts the VendedorPorProduto switch, turned off, for filial 1 on the SAIDA_CONFIG
            // screen. The existence check matches on Config and Tela only, so a row for any filial
            // blocks the insert and no duplicate is created on a rerun.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM Configuracao WHERE 
                        Config = 'VendedorPorProduto' AND Tela = 'SAIDA_CONFIG')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor) VALUES (1, 'SAIDA_CONFIG', 'VendedorPorProduto', 'False')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Same guarded insert as above, this time for the VENDA_RAPIDA_CONFIG screen.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM Configuracao WHERE 
                        Config = 'VendedorPorProduto' AND Tela = 'VENDA_RAPIDA_CONFIG')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor) VALUES (1, 'VENDA_RAPIDA_CONFIG', 'VendedorPorProduto', 'False')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Same guarded insert for the VENDA_RAPIDA_PDV_CONFIG screen. Together the three
            // commands give each of the three screens its own row of this setting.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM Configuracao WHERE 
                        Config = 'VendedorPorProduto' AND Tela = 'VENDA_RAPIDA_PDV_CONFIG')
                        BEGIN
                            INSERT INTO Configuracao (Filial, Tela, Config, Valor) VALUES (1, 'VENDA_RAPIDA_PDV_CONFIG', 'VendedorPorProduto', 'False')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 72");
            UpdateAutomaticUI.updateLog();

            // The version number is passed only after every command above has been sent, so the
            // version is reported only once all of its steps have been issued.
            Version_UABLL.upLastVersion(72);
        }

        /// <summary>
        /// Versão 73:
        /// - Incluir campo de senha Bridge para Filial
        /// </summary>
        public static void upVersion73()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de 'Senha Bridge' na tabela Filial");
            UpdateAutomaticUI.updateLog();

            // Senha_Bridge is NOT NULL with a default, so existing Filial rows receive the default
            // value instead of making the ALTER fail on the NOT NULL rule.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Filial' 
                            AND COLUMN_NAME = 'Senha_Bridge')
                        BEGIN
                            ALTER TABLE Filial ADD Senha_Bridge VARCHAR(50) NOT NULL DEFAULT('')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de 'Data alteração' nas tabelas Operações, Carga tributária e NFe WebServices");
            UpdateAutomaticUI.updateLog();

            // The outer IF succeeds when INFORMATION_SCHEMA.COLUMNS has any row for Operacoes,
            // which means the table exists. Databases without that table skip the step, while the
            // inner check still prevents adding the column twice.
            sql = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Operacoes')
                        BEGIN

                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Operacoes' 
                            AND COLUMN_NAME = 'Data_Alteracao')
                        BEGIN
                            ALTER TABLE Operacoes ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END

                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Carga_Tributaria, Keys and NFe_WebServices are altered without an outer table check,
            // so these commands expect the tables to exist. Existing rows get the fixed default
            // date as their Data_Alteracao.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Carga_Tributaria' 
                            AND COLUMN_NAME = 'Data_Alteracao')
                        BEGIN
                            ALTER TABLE Carga_Tributaria ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Keys receives Data_Alteracao as well, alongside the tables named in the log message
            // above.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Keys' 
                            AND COLUMN_NAME = 'Data_Alteracao')
                        BEGIN
                            ALTER TABLE Keys ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'NFe_WebServices' 
                            AND COLUMN_NAME = 'Data_Alteracao')
                        BEGIN
                            ALTER TABLE NFe_WebServices ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 73");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(73);
        }

        /// <summary>
        /// Versão 74:
        /// - Alterar campo PK de tabela Usuarios_Ativos
        /// </summary>
        public static void upVersion74()
        {
            String sql = String.Empty;

            // Version 74 creates the log table, adds Filial__Codigo, and then replaces the ID
            // primary key on Usuarios_Ativos with a GUID key named Ide, in that order.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();

            // The existence check uses INFORMATION_SCHEMA.COLUMNS: any column row for
            // Usuarios_Ativos_Log means the table exists, so CREATE TABLE runs only on databases
            // that lack it.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log')
                        BEGIN
                        CREATE TABLE [dbo].[Usuarios_Ativos_Log]
                        (
                            [Ide] [uniqueidentifier] NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000'),
                            [Micro] [varchar](50) NOT NULL DEFAULT(''),
                            [MAC] [varchar](50) NOT NULL DEFAULT(''),
                            [Data_Login] [datetime] NOT NULL DEFAULT(('1900-01-01')),
                            [Inativado] [datetime] NOT NULL DEFAULT(('1900-01-01')),
                            [Tipo] [int] NOT NULL DEFAULT(0),
                            [Status] [varchar](2) NOT NULL DEFAULT(''),
                            [Filial__Codigo] [int] NOT NULL DEFAULT(0),
                            CONSTRAINT [PK_Usuarios_Ativos_Log] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        ) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END;";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Filial Codigo na tabela Usuarios Ativos");
            UpdateAutomaticUI.updateLog();

            // Filial__Codigo is added NOT NULL with DEFAULT(0), so users already present in
            // Usuarios_Ativos receive 0 in that column.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos' 
                            AND COLUMN_NAME = 'Filial__Codigo')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos ADD Filial__Codigo INT NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID nos Usuarios Ativos");
            UpdateAutomaticUI.updateLog();

            // The primary key constraint PK_Usuarios_Ativos is dropped before the ID column
            // because SQL Server refuses to drop a column that a constraint still references. The
            // check on ID also makes the block run only once, because after it runs the column no
            // longer exists.
            sql = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Usuarios_Ativos' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE dbo.Usuarios_Ativos DROP CONSTRAINT [PK_Usuarios_Ativos];
                            ALTER TABLE dbo.Usuarios_Ativos DROP COLUMN ID;
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Ide nos Usuarios Ativos");
            UpdateAutomaticUI.updateLog();

            // Adding Ide NOT NULL with a default gives every existing row the same value. The
            // NEWID() update then gives each row a distinct GUID, which the primary key needs. The
            // UPDATE is run through EXEC so it is compiled only after the ALTER has added Ide;
            // written directly in the same batch, the new column name would not resolve.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Usuarios_Ativos' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE Usuarios_Ativos ADD Ide uniqueidentifier NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000');
                            EXEC('UPDATE dbo.Usuarios_Ativos SET Ide = NEWID()');
                            ALTER TABLE dbo.Usuarios_Ativos ADD CONSTRAINT
                            PK_Usuarios_Ativos PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
            // The key name PK_Usuarios_Ativos is free to reuse here because the constraint with
            // that name was dropped by the previous command.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 74");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(74);
        }

        /// <summary>
        /// Versão 75:
        /// - Alterar campo de Usuarios_Ativos Funcionario para Funcionario__Codigo
        /// </summary>
        public static void upVersion75()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando nome do campo Funcionario para Funcionario Codigo");
            UpdateAutomaticUI.updateLog();

            // The rename runs only when Funcionario__Codigo is absent, and it expects the old
            // column Funcionario to be present in that case. Once the rename has run, the guard
            // skips the step on every later run.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Usuarios_Ativos' 
                        AND (COLUMN_NAME = 'Funcionario__Codigo'))
                        BEGIN
                            EXEC sp_rename 'Usuarios_Ativos.Funcionario', 'Funcionario__Codigo';
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 75");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(75);
        }

        /// <summary>
        /// Versão 76:
        /// - Criar tabela para remarcação de preço agendada
        /// </summary>
        public static void upVersion76()
        {

            // Version 76 only creates the table for scheduled price changes; it adds no data.
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando tabelal para agendamento remarcação de preços");
            // This guard checks INFORMATION_SCHEMA.TABLES instead of COLUMNS. None of the columns
            // has a default, so every insert must supply all eight values. Preco_Novo keeps five
            // decimal places and Margem_Novo keeps two.
            sql = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Produto_RemarcaPreco')
                        BEGIN
                        CREATE TABLE [dbo].[Produto_RemarcaPreco](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Movimento__Ide] [uniqueidentifier] NOT NULL,
                            [Data] [datetime] NOT NULL,
                            [Produto__Codigo] [varchar](30) NOT NULL,
                            [Tabela_Preco__Ide] [uniqueidentifier] NOT NULL,
                            [Produto_Preco__Ide] [uniqueidentifier] NOT NULL,
                            [Preco_Novo] [decimal](18, 5) NOT NULL,
                            [Margem_Novo] [decimal](18, 2) NOT NULL,
                         CONSTRAINT [PK_Produto_RemarcaPreco] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 76");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(76);
        }

        /// <summary>
        /// Versão 77:
        /// - Adicionar campo de Data Alteracao
        /// </summary>
        public static void upVersion77()
        {
            String sql = String.Empty;
            // Version 77 adds Data_Alteracao, with the same fixed default date, to the Filial,
            // Funcionarios, Cidades, Configuracao and Produto tables in turn.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Alteracao nas tabelas Filial");
            UpdateAutomaticUI.updateLog();
            // The column is added only when Filial has neither Data_Alteracao nor DataAlteracao,
            // so a table that already carries the name without the underscore is left unchanged.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Filial' 
                        AND ((COLUMN_NAME = 'Data_Alteracao') OR (COLUMN_NAME = 'DataAlteracao')))
                        BEGIN
                            ALTER TABLE Filial ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Filial_Foto is altered without a table check, so this command expects that table to
            // exist.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Filial_Foto' 
                        AND (COLUMN_NAME = 'Data_Alteracao'))
                        BEGIN
                            ALTER TABLE Filial_Foto ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Alteracao nas tabela Funcionarios");
            UpdateAutomaticUI.updateLog();
            // The outer IF checks that Funcionarios exists. Databases without the table skip the
            // ALTER instead of attempting it.
            sql = @"IF EXISTS(
                            SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Funcionarios')
                        BEGIN
                            IF NOT EXISTS(
                            SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Funcionarios' 
                            AND (COLUMN_NAME = 'Data_Alteracao'))
                            BEGIN
                                ALTER TABLE Funcionarios ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                            END
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // There is no BEGIN after the outer IF. In T-SQL an IF governs the single statement
            // that follows it, which here is the whole inner IF block, so the effect matches the
            // nested form used for Funcionarios.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Funcionario_Filial')
                        IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Funcionario_Filial' 
                        AND (COLUMN_NAME = 'Data_Alteracao'))
                        BEGIN
                            ALTER TABLE Funcionario_Filial ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // This uses the same two-level check as above for FuncionariosPermissoes: the column
            // is added only when the table exists and lacks it.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'FuncionariosPermissoes')
                        IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'FuncionariosPermissoes' 
                        AND (COLUMN_NAME = 'Data_Alteracao'))
                        BEGIN
                            ALTER TABLE FuncionariosPermissoes ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Alteracao na tabela Cidades");
            UpdateAutomaticUI.updateLog();
            // Cidades gets Data_Alteracao here. Version 78 later adds a primary key on Ide to the
            // same table.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Cidades' 
                        AND (COLUMN_NAME = 'Data_Alteracao'))
                        BEGIN
                            ALTER TABLE Cidades ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Alteracao na tabela Configuracao");
            UpdateAutomaticUI.updateLog();
            // Adding the column to Configuracao leaves the rows inserted in version 72 with the
            // default date.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Configuracao' 
                        AND (COLUMN_NAME = 'Data_Alteracao'))
                        BEGIN
                            ALTER TABLE Configuracao ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Alteracao na tabela Produto Comissao");
            UpdateAutomaticUI.updateLog();
            // Produto_Comissao is altered without a table check.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Produto_Comissao' 
                        AND (COLUMN_NAME = 'Data_Alteracao'))
                        BEGIN
                            ALTER TABLE Produto_Comissao ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data Alteracao na tabela Produto Foto");
            UpdateAutomaticUI.updateLog();
            // The guard looks across Produto_Foto and Foto and across both column spellings. If
            // Foto already has either column, the ALTER on Produto_Foto is skipped even when
            // Produto_Foto itself lacks Data_Alteracao.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produto_Foto' OR TABLE_NAME = 'Foto')
                        AND (COLUMN_NAME = 'Data_Alteracao' OR COLUMN_NAME = 'DataAlteracao'))
                        BEGIN
                            ALTER TABLE Produto_Foto ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data_Alteracao na tabela  Produtos Composicao");
            UpdateAutomaticUI.updateLog();
            // This works like the photo step: a Data_Alteracao or DataAlteracao column on either
            // Produtos_Composicao or ProdutoComposicao skips the ALTER on Produtos_Composicao.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos_Composicao' OR TABLE_NAME = 'ProdutoComposicao')
                        AND (COLUMN_NAME = 'Data_Alteracao' OR COLUMN_NAME = 'DataAlteracao'))
                        BEGIN
                            ALTER TABLE Produtos_Composicao ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);            

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data_Alteracao na tabela Produtos Insumo");
            UpdateAutomaticUI.updateLog();
            // Because of the parentheses, the ALTER is skipped when Produtos_Insumo already has
            // Data_Alteracao, or when a table named ProdutoInsumo exists with any columns at all.
            // The second case tests the table name alone and ignores its columns.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos_Insumo' 
                        AND (COLUMN_NAME = 'Data_Alteracao')) OR (TABLE_NAME = 'ProdutoInsumo'))
                        BEGIN
                            ALTER TABLE Produtos_Insumo ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);            

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Data_Alteracao na tabela Unidades");
            UpdateAutomaticUI.updateLog();
            // This follows the same pattern over Unidades and UnidadeMedida, and the column is
            // added only to Unidades.
            sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Unidades' OR TABLE_NAME = 'UnidadeMedida')
                        AND (COLUMN_NAME = 'Data_Alteracao' OR COLUMN_NAME = 'DataAlteracao'))
                        BEGIN
                            ALTER TABLE Unidades ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão 77");
            UpdateAutomaticUI.updateLog();

            // Version 77 is passed on only after all twelve guarded commands above have been sent.
            Version_UABLL.upLastVersion(77);
        }

        /// <summary>
        /// Versão 78:
        /// - Alterar chave primaria de NFe Webservices para Ide
        /// - Alterar chave primaria de Estoque atual para Ide
        /// - Alterar chave primaria de Cidade para Ide
        /// - Alterar chave primaria de Carga Tributaria para Ide
        /// </summary>
        public static void upVersion78()
        {
            // Version 78 repeats one pattern for four tables: drop the old primary key, then, only
            // if no key on Ide exists, add Ide, give each row a new GUID, and create a clustered
            // key on it.
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária do campo ID na NFe WebServices");
            UpdateAutomaticUI.updateLog();
            // The old key on ID is dropped first, so that the table is free for the new
            // PK_NFe_WebServices constraint added below.
            AtualizaBancoBLL.dropPrimaryKey("NFe_WebServices", "ID");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Ide Chave primária na NFe WebServices");
            UpdateAutomaticUI.updateLog();

            // The whole block is skipped when HasPrimaryKey reports a key on Ide. That lets a
            // rerun pass over a table whose key has already been converted.
            if (!AtualizaBancoBLL.HasPrimaryKey("NFe_WebServices","Ide"))
            {
                // The new column is filled with its default at first. It must exist before the
                // NEWID() update, and it is sent as its own command so the update below can
                // resolve the column name.
                sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'NFe_WebServices' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.NFe_WebServices ADD Ide uniqueidentifier NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

                // This UPDATE has no guard, so it overwrites every row's Ide, including any values
                // already present when the column existed but the key did not. With a single
                // shared value left from the default, the primary key below could not be created.
                sql = @"UPDATE NFe_WebServices SET Ide = NEWID();";
                AtualizaBancoBLL.runCommandDB(sql);

                // The constraint is added only if Ide exists. It runs after the NEWID() update, so
                // every row already has a unique value and the clustered primary key can be built.
                sql = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'NFe_WebServices' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.NFe_WebServices ADD CONSTRAINT
                            PK_NFe_WebServices PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária do campo ID na Estoque Atual");
            UpdateAutomaticUI.updateLog();
            // The same sequence runs for Estoque_Atual: the key on ID is dropped, and then the Ide
            // block below is skipped if an Ide key is already present.
            AtualizaBancoBLL.dropPrimaryKey("Estoque_Atual", "ID");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Ide Chave primária na Estoque Atual");
            UpdateAutomaticUI.updateLog();

            if (!AtualizaBancoBLL.HasPrimaryKey("Estoque_Atual", "Ide"))
            {
                // Adds Ide to Estoque_Atual only when the column is missing. Like the other
                // tables, the column starts with the shared default until the next command runs.
                sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Estoque_Atual' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Estoque_Atual ADD Ide uniqueidentifier NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

                // Gives every Estoque_Atual row a fresh GUID, overwriting whatever Ide held, so
                // the key below has distinct values.
                sql = @"UPDATE Estoque_Atual SET Ide = NEWID();";
                AtualizaBancoBLL.runCommandDB(sql);

                // Creates PK_Estoque_Atual on Ide. It relies on the drop above having removed the
                // earlier key, since a table can have only one primary key.
                sql = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Estoque_Atual' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Estoque_Atual ADD CONSTRAINT
                            PK_Estoque_Atual PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária do campo Ordem na Cidades");
            UpdateAutomaticUI.updateLog();
            // For Cidades the old key is on Ordem rather than ID. The column name passed here must
            // match the table's existing key column.
            AtualizaBancoBLL.dropPrimaryKey("Cidades", "Ordem");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Ide Chave primária na Cidades");
            UpdateAutomaticUI.updateLog();

            if (!AtualizaBancoBLL.HasPrimaryKey("Cidades","Ide"))
            {
                // Adds Ide to Cidades when it is missing, so the table can switch its key from
                // Ordem to the GUID.
                sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Cidades' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Cidades ADD Ide uniqueidentifier NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

                // Assigns a new GUID to each city row. Rows added later depend on their insert
                // statements to supply Ide, since the column default is shared.
                sql = @"UPDATE Cidades SET Ide = NEWID();";
                AtualizaBancoBLL.runCommandDB(sql);

                // Builds the clustered key PK_Cidades on Ide after the values have been made
                // distinct.
                sql = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Cidades' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Cidades ADD CONSTRAINT
                            PK_Cidades PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária do campo Ordem na Carga Tributaria");
            UpdateAutomaticUI.updateLog();
            // Carga_Tributaria also used Ordem as its key column. It received Data_Alteracao in
            // version 73, and that column is not affected by this change.
            AtualizaBancoBLL.dropPrimaryKey("Carga_Tributaria", "Ordem");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Ide Chave primária na Carga Tributaria");
            UpdateAutomaticUI.updateLog();

            if (!AtualizaBancoBLL.HasPrimaryKey("Carga_Tributaria", "Ide"))
            {
                // Adds Ide to Carga_Tributaria when it is missing. The existence guard keeps a
                // rerun from failing on a duplicate column.
                sql = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Carga_Tributaria' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Carga_Tributaria ADD Ide uniqueidentifier NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000');
                        END";
                AtualizaBancoBLL.runCommandDB(sql);

                // Overwrites every Carga_Tributaria Ide with NEWID() so that each row holds a
                // distinct key value.
                sql = @"UPDATE Carga_Tributaria SET Ide = NEWID();";
                AtualizaBancoBLL.runCommandDB(sql);

                // Adds PK_Carga_Tributaria as the table's clustered key on Ide, the last of the
                // four key conversions.
                sql = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Carga_Tributaria' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Carga_Tributaria ADD CONSTRAINT
                            PK_Carga_Tributaria PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão 78");
            UpdateAutomaticUI.updateLog();

            // The version is passed on after all four tables have been processed, whether their
            // blocks ran or were skipped by HasPrimaryKey.
            Version_UABLL.upLastVersion(78);
        }
    }
}
