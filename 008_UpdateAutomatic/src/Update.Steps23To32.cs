/*
 * Applies the database changes for schema versions 23 through 32, with one static method per
 * version. Each method sends T-SQL batches through AtualizaBancoBLL.runCommandDB, adds progress
 * messages to the static UpdateAutomaticUI.logHistory collection and calls updateLog after them.
 * Versions 27 and 32 also ask AtualizaBancoBLL.HasPrimaryKey before adding a key. Version 29 also
 * moves data: when a UnidadeMedida table exists it imports unit rows from a CSV through
 * UnidadeMedidaBLL, then points products at a unit row in SQL and remaps products in memory
 * through Produto_UADAL. Steps inside a method run in a fixed order, and later steps rely on
 * tables and columns that earlier ones add.
 */
using System;
using BLL;
using DAL;
using Entity;
using System.ServiceProcess;
using Microsoft.Win32;
using Util.Exceptions;
using Newtonsoft.Json;

namespace UpdateAutomatic
{
    /// <summary>
    /// Each upVersionN applies the schema steps for version N, logs them, and most end by recording
    /// N through Version_UABLL.upLastVersion. Almost every step is guarded by an INFORMATION_SCHEMA
    /// or primary-key check, so running a method again on a database that already has the objects
    /// skips them instead of failing.
    /// </summary>
    public partial class Update
    {
        /// <summary>
        /// Creates Produto_Foto, Classe_Foto, Subclasse_Foto, Grupo_Foto and Familia_Foto, then
        /// adds Tipo to Mesa. Each photo table is keyed by its code alone, so a code holds at most
        /// one image, and a second INSERT for the same code fails on the primary key instead of
        /// adding another photo.
        /// </summary>
        public static void upVersion23()
        {
            string strSQL = string.Empty;

            // Every step follows the same pattern: add a message to logHistory, call updateLog,
            // then assign strSQL and run it. This way the latest message names the step in
            // progress.
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Foto de Produto");
            UpdateAutomaticUI.updateLog();
            // The guard also treats an existing table named Foto as present, and in that case
            // Produto_Foto is not created.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Produto_Foto' OR TABLE_NAME = 'Foto')
                        BEGIN
                        CREATE TABLE [dbo].[Produto_Foto](
                            [CodigoProduto] varchar (30) NOT NULL,
                            [Foto] [varbinary](max) NOT NULL,
                         CONSTRAINT [PK_Produto_Foto] PRIMARY KEY CLUSTERED 
                        (
                            [CodigoProduto] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                        END;";

            // Produto_Foto is keyed by a varchar(30) product code rather than an int, the same
            // width as the Produto__Codigo columns created in version 32. Foto is NOT NULL, so a
            // row cannot exist without image bytes.
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Classe_Foto");
            UpdateAutomaticUI.updateLog();
            // Like the subclass, group and family tables that follow, Classe_Foto is keyed by an
            // int code and stores its image in a varbinary(max) column, whose large-value data SQL
            // Server places on the TEXTIMAGE_ON filegroup named here.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Classe_Foto')
                        BEGIN
                        CREATE TABLE [dbo].[Classe_Foto](
                                     [CodigoClasse] [int] NOT NULL,
                                     [Foto] [varbinary](max) NOT NULL,
                         CONSTRAINT [PK_Classe_Foto] PRIMARY KEY CLUSTERED 
                        (
                                    [CodigoClasse] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                        END;";

            AtualizaBancoBLL.runCommandDB(strSQL);


            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Subclasses_Foto");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Subclasse_Foto')
                        BEGIN
                         CREATE TABLE [dbo].[Subclasse_Foto](
                         [CodigoSubclasse] [int] NOT NULL,
                         [Foto] [varbinary](max) NOT NULL,
                         CONSTRAINT [PK_Subclasse_Foto] PRIMARY KEY CLUSTERED 
                         (
                         [CodigoSubclasse] ASC
                         )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                         ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                        END;";

            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Grupo_Foto");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Grupo_Foto')
                        BEGIN
                        CREATE TABLE [dbo].[Grupo_Foto](
                        [CodigoGrupo] [int] NOT NULL,
                        [Foto] [varbinary](max) NOT NULL,
                         CONSTRAINT [PK_Grupo_Foto] PRIMARY KEY CLUSTERED 
                        (
                            [CodigoGrupo] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Familia_Foto");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Familia_Foto')
                        BEGIN
                        CREATE TABLE [dbo].[Familia_Foto](
                            [CodigoFamilia] [int] NOT NULL,
                            [Foto] [varbinary](max) NOT NULL,
                         CONSTRAINT [PK_Familia_Foto] PRIMARY KEY CLUSTERED 
                        (
                            [CodigoFamilia] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando campo Tipo na tabela de Mesa");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column with a DEFAULT fills every existing row with that default,
            // so each Mesa row present at upgrade time gets Tipo 0. The guard checks only the
            // column name, so an existing Tipo column of another type is left as it is.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                        TABLE_NAME = 'Mesa'
                        AND(COLUMN_NAME = 'Tipo'))
                        BEGIN
                        ALTER TABLE Mesa ADD Tipo int NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);


            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 23");
            UpdateAutomaticUI.updateLog();
            // Called last, after every step above has run, so the recorded version follows the
            // schema changes.
            Version_UABLL.upLastVersion(23);
        }

        /// <summary>
        /// Changes Setor.Nome to varchar(50) NOT NULL and records version 24. Because the guard is
        /// IF EXISTS, a database with no Setor.Nome column skips the change and still reaches
        /// upLastVersion(24).
        /// </summary>
        public static void upVersion24()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Atualizando campo de Setor");
            UpdateAutomaticUI.updateLog();
            // Runs whenever the column exists, re-applying the same definition on every run. SQL
            // Server rejects it if any Nome is null or longer than 50 characters.
            strSQL = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Setor' 
                        AND (COLUMN_NAME = 'Nome'))
                        BEGIN
                        ALTER TABLE Setor ALTER COLUMN Nome varchar (50) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 24");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(24);
        }

        /// <summary>
        /// Creates Financeiro_Caixa_Mov and adds a Caixa_MovIde uniqueidentifier to both
        /// Financeiro_Caixa and Movimento. It also adds Caixa_Destino to Caixas, plus seven bit
        /// columns whose names match the seven Confere_ decimal columns of the new table.
        /// </summary>
        public static void upVersion25()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Atualizando campos do abertura e fechamento de caixa");
            UpdateAutomaticUI.updateLog();

            // The primary key is added inside the same BEGIN block as CREATE TABLE. That way it is
            // applied only when the table is created here, and never a second time on an existing
            // table.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Financeiro_Caixa_Mov')
                        BEGIN
                        CREATE TABLE dbo.Financeiro_Caixa_Mov
                         (
                         Ide uniqueidentifier NOT NULL,
                         Filial int NOT NULL,
                         Mov_Caixa int NOT NULL,
                         Caixa int NOT NULL,
                         Abertura datetime NOT NULL,
                         Fechamento datetime NOT NULL,
                         Abertura_Usuario int NOT NULL,
                         Fechamento_Usuario int NOT NULL,
                         Confere_Dinheiro decimal(18,2) NOT NULL,
                         Confere_Cheque decimal(18,2) NOT NULL,
                         Confere_Cartao decimal(18,2) NOT NULL,
                         Confere_Parcelamento_Boleto decimal(18,2) NOT NULL,
                         Confere_Parcelamento_Carne decimal(18,2) NOT NULL,
                         Confere_Parcelamento_Carteira decimal(18,2) NOT NULL,
                         Confere_Outros decimal(18,2) NOT NULL,
                         )  ON [PRIMARY]

                        ALTER TABLE dbo.Financeiro_Caixa_Mov ADD CONSTRAINT
                         PK_Financeiro_Caixa_Mov PRIMARY KEY CLUSTERED 
                         (
                         Ide
                         ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
            // Every column of Financeiro_Caixa_Mov is NOT NULL and none has a default, so each
            // insert must supply all fifteen values, including Fechamento and Fechamento_Usuario.
            // The Confere_ amounts are decimal(18,2) and are rounded to two places, so 10.555 is
            // stored as 10.56.
            AtualizaBancoBLL.runCommandDB(strSQL);


            // No foreign key is declared from Caixa_MovIde to Financeiro_Caixa_Mov.Ide, so
            // existing Financeiro_Caixa rows can keep the default value without a matching
            // Financeiro_Caixa_Mov row.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Caixa' 
                        AND (COLUMN_NAME = 'Caixa_MovIde'))
                        BEGIN
                        ALTER TABLE Financeiro_Caixa ADD Caixa_MovIde uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            // Movimento gets the same column with the same type and default, so rows of both
            // tables can carry the Ide of one Financeiro_Caixa_Mov row.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento' 
                        AND (COLUMN_NAME = 'Caixa_MovIde'))
                        BEGIN
                        ALTER TABLE Movimento ADD Caixa_MovIde uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            // Existing Caixas rows get Caixa_Destino 0 from the default. The column is a plain int
            // with no key back to Caixas.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Caixa_Destino'))
                        BEGIN
                        ALTER TABLE Caixas ADD Caixa_Destino int NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            // Only this column defaults to 1. Existing Caixas rows therefore end with
            // Confere_Dinheiro set and the six flags added below, Confere_Cheque through
            // Confere_Outros, cleared.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Dinheiro'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Dinheiro bit NOT NULL DEFAULT(1)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Cheque'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Cheque bit NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Cartao'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Cartao bit NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Parcelamento_Boleto'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Parcelamento_Boleto bit NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Parcelamento_Carne'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Parcelamento_Carne bit NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Parcelamento_Carteira'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Parcelamento_Carteira bit NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Caixas' 
                        AND (COLUMN_NAME = 'Confere_Outros'))
                        BEGIN
                        ALTER TABLE Caixas ADD Confere_Outros bit NOT NULL DEFAULT(0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 25");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(25);
        }

        /// <summary>
        /// Adds the Adicional bit to products, with 0 for existing rows, and records version 26.
        /// </summary>
        public static void upVersion26()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo Adicional na tabela de Produtos");
            UpdateAutomaticUI.updateLog();
            // The guard counts a matching column in either Produtos or Produto, but the ALTER
            // targets Produtos only. When only Produto has the column, Produtos is not altered.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                        AND (COLUMN_NAME = 'Adicional'))
                        BEGIN
                        ALTER TABLE Produtos ADD Adicional BIT NOT NULL DEFAULT (0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 26");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(26);
        }

        /// <summary>
        /// Gives Configuracao a composite primary key over Filial, Tela and Config, so each
        /// combination can appear only once, and records version 27.
        /// </summary>
        public static void upVersion27()
        {
            string strSQL = string.Empty;

            UpdateAutomaticUI.logHistory.Add("    > Atualizando tabela de Configuracao");

            // The three lookups run before any change, one per column, and the method acts on
            // their combined result below.
            var hasPK_Filial = AtualizaBancoBLL.HasPrimaryKey(tableName: "Configuracao", columnName: "Filial");
            var hasPK_Tela = AtualizaBancoBLL.HasPrimaryKey(tableName: "Configuracao", columnName: "Tela");
            var hasPK_Config = AtualizaBancoBLL.HasPrimaryKey(tableName: "Configuracao", columnName: "Config");

            // The key is added only when none of the three columns already belongs to a primary
            // key. This keeps a second run from trying to add another primary key.
            if (!hasPK_Filial && !hasPK_Tela && !hasPK_Config)
            {
                // Primary-key columns must be NOT NULL, so Tela is made NOT NULL before the key is
                // added. Filial and Config are not altered here and must already be NOT NULL. Any
                // duplicate (Filial, Tela, Config) row makes the ADD PRIMARY KEY fail.
                strSQL = @"ALTER TABLE Configuracao ALTER COLUMN Tela varchar(50) NOT NULL";
                // Example: a null Tela, or one of 51 characters, makes this statement fail, and
                // the key step after it needs Tela to be NOT NULL. If this succeeds and the key
                // step then fails, a rerun finds no key and runs both statements again, with this
                // one reapplying the same definition.
                AtualizaBancoBLL.runCommandDB(strSQL);

                // No constraint name is given, so SQL Server generates one.
                strSQL = @"BEGIN       
                               ALTER TABLE Configuracao
                               ADD PRIMARY KEY (Filial, Tela, Config)
                            END";
                // The BEGIN and END around the single ALTER only group it and do not change what
                // runs.
                AtualizaBancoBLL.runCommandDB(strSQL);
            }

            UpdateAutomaticUI.logHistory.Add("    > Concluída atualização versão 27");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(27);
        }

        /// <summary>
        /// Creates the Marca table and adds a Marca uniqueidentifier column to Produtos.
        /// </summary>
        public static void upVersion28()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("    > Criando tabela de Marcas");
            UpdateAutomaticUI.updateLog();
            // Marca rows are keyed by Ide only. Codigo and Nome have no unique constraint, so two
            // rows can share a Codigo.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                            WHERE TABLE_NAME = 'Marca')
                        BEGIN
                        CREATE TABLE [dbo].[Marca](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Codigo] [int] NOT NULL,
                            [Nome] [varchar](50) NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                        CONSTRAINT [PK_Marca] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("    > Adicionando campo na tabela de Produtos ");
            UpdateAutomaticUI.updateLog();
            // Uses the same Produtos-or-Produto guard as the other product columns. Existing
            // products get the default value in Marca, and since no foreign key points to
            // Marca.Ide, none of them needs a matching Marca row.
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'Marca')
                        BEGIN
                            ALTER TABLE Produtos ADD Marca uniqueidentifier NOT NULL DEFAULT ('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

        }

        /// <summary>
        /// Creates Unidades, imports units from a CSV when a UnidadeMedida table exists, and adds
        /// Unidade_Venda__Ide to Produtos. It then points products at a unit row in SQL, remaps the
        /// Unidade of the selected products in memory, and records version 29. The steps run in
        /// this order because each later one reads tables or columns that an earlier one adds.
        /// </summary>
        public static void upVersion29()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Unidade");
            UpdateAutomaticUI.updateLog();
            // The guard also skips creation when a UnidadeMedida table already exists.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Unidades' OR TABLE_NAME = 'UnidadeMedida')
                        BEGIN
                        CREATE TABLE [dbo].[Unidades](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Unidade] [varchar](10) NOT NULL,
                            [Descricao] [varchar](50) NOT NULL,
                            [QtdeFracionada] [bit] NOT NULL,
                            CONSTRAINT [PK_Unidade] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END;";
            // Unidade is varchar(10), so a unit code longer than 10 characters is rejected on
            // insert. QtdeFracionada is NOT NULL with no default, so every insert must supply it.
            AtualizaBancoBLL.runCommandDB(strSQL);

            // Counts the columns of UnidadeMedida, so the result is non-zero only when that table
            // exists. The CSV import below runs only in that case.
            strSQL = "SELECT ISNULL(COUNT(TABLE_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'UnidadeMedida'";
            if (AtualizaBancoBLL.valExists(strSQL))
            {
                // Any exception stops the import at the failing line. Lines already imported stay,
                // the error is only logged, and the method carries on with the remaining steps.
                try
                {
                    // GetCSV runs inside the try, so a failure while reading the lines is caught
                    // and logged the same way as a failure importing one of them.
                    var listLinesUnidade = UnidadeMedidaBLL.GetCSV();
                    var i = 0;
                    foreach (var item in listLinesUnidade)
                    {
                        i++;
                        // The footer shows a 1-based counter, so the third CSV line reads
                        // "Importando linha 3".
                        UpdateAutomaticUI.strStatusRodape = $"Importando linha {i}";
                        UpdateAutomaticUI.updateLog();
                        UnidadeMedidaBLL.importUnidade(item, true);
                    }
                }
                catch (ExceptionFP ex)
                {
                    // ExceptionFP is caught before Exception because a handler for the base type
                    // placed first would also take it. The two handlers differ only in the prefix
                    // of the logged text, and neither calls updateLog; the next call comes with
                    // the following step's message.
                    UpdateAutomaticUI.logHistory.Add($"Erro: {ex.getExceptionMessage()}");
                }
                catch (Exception ex)
                {
                    UpdateAutomaticUI.logHistory.Add($"Error: {ex.getExceptionMessage()}");
                }
            }

            // Cleared whether the import ran, finished or failed, so the footer never keeps a
            // stale line number.
            UpdateAutomaticUI.strStatusRodape = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Unidade de Venda");
            UpdateAutomaticUI.updateLog();
            // As with the other product columns, the guard also accepts the column in Produto,
            // while the ALTER targets Produtos.
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                        AND (COLUMN_NAME = 'Unidade_Venda__Ide'))
                        BEGIN
                        ALTER TABLE Produtos ADD Unidade_Venda__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);

            // This step runs after the column is added and after Unidades is created at the start
            // of this method, because the UPDATE below needs both.
            UpdateAutomaticUI.logHistory.Add("          > Migrando unidades");
            UpdateAutomaticUI.updateLog();
            // The subquery must return exactly one Unidades row with Unidade 'UNID'. More than one
            // raises a SQL error, and none yields NULL, which the NOT NULL column rejects.
            strSQL = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Produtos'
                        AND (COLUMN_NAME = 'Unidade_Venda__Ide'))
                        BEGIN

                        UPDATE Produtos SET Unidade_Venda__Ide = (SELECT Ide FROM Unidades WHERE Unidade = 'UNID')
                        WHERE Produtos.Unidade_Venda__Ide NOT IN (SELECT Ide FROM Unidades)
                        
                        END";
            // Unlike the add step, this guard checks Produtos alone. Products already pointing at
            // an existing Unidades row are left untouched, and every other product gets the Ide of
            // the 'UNID' row. Unidades.Ide is NOT NULL, so the NOT IN list holds no null and
            // compares normally.
            AtualizaBancoBLL.runCommandDB(strSQL);

            // The lookup and both ForEach passes run in C#, outside the SQL batches, so they see
            // the data as the UPDATE above left it. Each product's Unidade must be non-null
            // because its Codigo is read, and the result of checkPossibilidadesUNs replaces the
            // whole Unidade object.
            UpdateAutomaticUI.logHistory.Add("          > Atualizando unidades");
            // Passes Guid.Empty, the same all-zero value the column default above gives to product
            // rows that existed before Unidade_Venda__Ide was added.
            var listProdutos = Produto_UADAL.getByUnidadeIdeForUpdateAutomatic(Guid.Empty);
            // All products are remapped in memory before any is written. If checkPossibilidadesUNs
            // throws on one item, the next line never runs and no product is updated.
            listProdutos.ForEach(i => i.Unidade = UnidadeMedidaBLL.checkPossibilidadesUNs(i.Unidade.Codigo));
            // Each product is persisted separately, so a failure partway leaves the earlier
            // products updated and the later ones unchanged.
            listProdutos.ForEach(i => Produto_UADAL.upUnidade(i));

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 29");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(29);
        }
        /// <summary>
        /// Creates Classificacao_Mercadologica, adds a Classificacao_Mercadologica__Ide column to
        /// Produtos and records version 30.
        /// </summary>
        public static void upVersion30()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Atualizando campos do Movimento Financeiro");
            UpdateAutomaticUI.updateLog();

            // Only ClasseId is required. Subclass, group and family are nullable, so a row can
            // stop at any level of the classification.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Classificacao_Mercadologica')
                        BEGIN
                            CREATE TABLE [dbo].[Classificacao_Mercadologica](
                                [Ide] [uniqueidentifier] NOT NULL,
                                [ClasseId] [int] NOT NULL,
                                [SubclasseId] [int] NULL,
                                [GrupoId] [int] NULL,
                                [FamiliaId] [int] NULL,
                                [DataAlteracao] [datetime] NULL,
                             CONSTRAINT [PK_Mercadologica_Ide] PRIMARY KEY CLUSTERED 
                            (
                                [Ide] ASC
                            )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                            ) ON [PRIMARY]                            
                        END";
            // ClasseId, SubclasseId, GrupoId and FamiliaId are ints, like the codes that key
            // Classe_Foto, Subclasse_Foto, Grupo_Foto and Familia_Foto from version 23, but no
            // foreign key links them. DataAlteracao is nullable here, unlike Data_Alteracao in
            // Marca.
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo de Classificação Mercadológica na tabela de Produtos");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'Classificacao_Mercadologica__Ide')
                            BEGIN
                            ALTER TABLE Produtos ADD Classificacao_Mercadologica__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                            END";
            // Existing products get the column default, which need not match any
            // Classificacao_Mercadologica row because no foreign key is declared. The guard
            // follows the Produtos-or-Produto pattern.
            AtualizaBancoBLL.runCommandDB(strSQL);

            Version_UABLL.upLastVersion(30);
        }

        /// <summary>
        /// Adds the Venda_Por_Preco bit to products, with 0 for existing rows, and records version
        /// 31. The guard follows the same Produtos-or-Produto pattern.
        /// </summary>
        public static void upVersion31()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo Venda por preço na tabela de Produtos");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                        AND (COLUMN_NAME = 'Venda_Por_Preco'))
                        BEGIN
                        ALTER TABLE Produtos ADD Venda_Por_Preco BIT NOT NULL DEFAULT (0)
                        END";
            AtualizaBancoBLL.runCommandDB(strSQL);
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 31");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(31);
        }

        /// <summary>
        /// Makes Ordem the primary key of Carga_Tributaria and adds DespesaAcessoria to Movimento.
        /// It then creates Adicional and Adicional_Produto_Item, adds Parcelamento_Numero to
        /// Movimento_Financeiro, and records version 32.
        /// </summary>
        public static void upVersion32()
        {
            string strSQL = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Atualizando tabela de Carga");

            // Checking Ide as well means a table already keyed by Ide is left as it is rather than
            // rekeyed by Ordem.
            var hasPK_Ordem = AtualizaBancoBLL.HasPrimaryKey(tableName: "Carga_Tributaria", columnName: "Ordem");
            var hasPK_Ide = AtualizaBancoBLL.HasPrimaryKey(tableName: "Carga_Tributaria", columnName: "Ide");

            // Ordem becomes the key only when neither Ordem nor Ide is already in a primary key.
            // Ordem is not altered first, so it must already be NOT NULL and hold no duplicates.
            if (!hasPK_Ordem && !hasPK_Ide)
            {
                strSQL = @"BEGIN       
                               ALTER TABLE Carga_Tributaria
                               ADD PRIMARY KEY (Ordem)
                            END";
                // No constraint name is given, so SQL Server generates one, as in version 27. Code
                // that later drops this key must first look up that name.
                AtualizaBancoBLL.runCommandDB(strSQL);
            }

            UpdateAutomaticUI.logHistory.Add("          >  Atualizando campos em Movimento");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                      AND (COLUMN_NAME = 'DespesaAcessoria'))

                      BEGIN
                           ALTER TABLE Movimento ADD DespesaAcessoria decimal(18,2) not null default 0
                      END";
            // Existing Movimento rows get DespesaAcessoria 0 from the default, and the
            // decimal(18,2) type keeps two decimal places.
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Adicional");
            UpdateAutomaticUI.updateLog();
            // The guard also skips creation when a Produto_Adicional table already exists.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                            WHERE TABLE_NAME = 'Adicional' OR TABLE_NAME = 'Produto_Adicional')
                        BEGIN
                        CREATE TABLE [dbo].[Adicional](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Produto__Codigo] [varchar](30) NULL,
                            [C_Mercadologica__Ide] [uniqueidentifier] NULL DEFAULT ('00000000-0000-0000-0000-000000000000'),
                         CONSTRAINT [PK_Adicional_Produto] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            // In Adicional only Ide is required. C_Mercadologica__Ide is nullable with a default,
            // so an insert that omits it stores the default, while one that passes NULL explicitly
            // stores NULL. Produto__Codigo is varchar(30), like Produto_Foto.CodigoProduto.
            AtualizaBancoBLL.runCommandDB(strSQL);
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de Adicional Produto Item");
            UpdateAutomaticUI.updateLog();
            // Each item links an Adicional (Adicional__Ide) to a product code. Ordem and Tipo
            // default to 0, and the Observacao and Quantidade flags default to off.
            strSQL = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                            WHERE TABLE_NAME = 'Adicional_Produto_Item')
                        BEGIN
                        CREATE TABLE [dbo].[Adicional_Produto_Item](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Adicional__Ide] [uniqueidentifier] NOT NULL,
                            [Produto__Codigo] [varchar](30) NOT NULL,
                            [Valor] [decimal](10, 2) NULL,
                            [Observacao] [bit] NULL DEFAULT ((0)),
                            [Quantidade] [bit] NULL DEFAULT ((0)),
                            [Ordem] [int] NOT NULL DEFAULT ((0)),
                            [Tipo] [int] NOT NULL DEFAULT ((0)),
                         CONSTRAINT [PK_Adicional_Produto_Item__Ide] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            // Valor is decimal(10,2), so it holds at most 99999999.99. No foreign key ties
            // Adicional__Ide to Adicional.Ide, so items can be inserted before or after their
            // Adicional row.
            AtualizaBancoBLL.runCommandDB(strSQL);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo na tabela de Movimento_Financeiro ");
            UpdateAutomaticUI.updateLog();
            strSQL = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Financeiro'
                            AND COLUMN_NAME = 'Parcelamento_Numero')
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD Parcelamento_Numero VARCHAR(20) NOT NULL DEFAULT ('')
                        END";
            // Existing Movimento_Financeiro rows receive the column default. Because the column is
            // NOT NULL with a default, later inserts that omit it get the same default instead of
            // failing.
            AtualizaBancoBLL.runCommandDB(strSQL);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 32");
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(32);
        }        
    }
}
