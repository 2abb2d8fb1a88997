/*
 * Runs the schema and data upgrades for database versions 7 through 15, one public static method
 * per version, and records each with Version_UABLL.upLastVersion. Each method builds T-SQL text in
 * msgEval, runs it with AtualizaBancoBLL.runCommandDB, and reports progress by adding lines to
 * UpdateAutomaticUI.logHistory and calling UpdateAutomaticUI.updateLog. Most statements are
 * wrapped in IF EXISTS / IF NOT EXISTS checks against INFORMATION_SCHEMA, so they only act when
 * the schema is in the expected state. Versions 8, 11 and 12 also move data through the
 * data-access classes, and version 8 delegates the copy of each legacy price column to
 * checkTabelaExisteAndImport. Long loops show per-item progress in
 * UpdateAutomaticUI.strStatusRodape and clear it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Util;
using Util.Extensions;
using DAL;
using Entity;
using Entity.Configs;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Changes Movimento.Observacao to varchar(max) NOT NULL when that column exists. If the
        /// column is missing, nothing changes, but version 7 is still recorded.
        /// </summary>
        public static void upVersion7()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Ajustando campo de observações tela de vendas");
            UpdateAutomaticUI.updateLog();

            // The INFORMATION_SCHEMA check keeps the ALTER from running against a database without
            // the column. Running it again only repeats the same change.
            msgEval = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Observacao')
                        BEGIN
                        ALTER TABLE Movimento ALTER COLUMN Observacao [varchar](max) NOT NULL
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 7");
            UpdateAutomaticUI.updateLog();

            // The version number is written only after the command above has been issued. Later
            // versions rely on this number to know where to resume.
            Version_UABLL.upLastVersion(7);
        }

        #region versão 8

        /// <summary>
        /// Creates the price-table header (Tabela_Precos) and the per-product price table
        /// (Produtos_Preco). It then copies the fixed price columns of Produtos into them, one
        /// price table per column.
        /// </summary>
        public static void upVersion8()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela para Tabela de Preços");
            UpdateAutomaticUI.updateLog();
            // The guard also accepts a table named TabelaPreco. If that name already exists,
            // Tabela_Precos is not created.
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                             WHERE TABLE_NAME = 'Tabela_Precos' OR TABLE_NAME = 'TabelaPreco' )
                        BEGIN
                        CREATE TABLE [dbo].[Tabela_Precos](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Nome] [varchar](30) NOT NULL,
                            [Custo] [bit] NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                         CONSTRAINT [PK_Tabela_Precos] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);


            #region Tabela preço produto
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela para Tabela de Preços dos produtos");
            UpdateAutomaticUI.updateLog();
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                             WHERE (TABLE_NAME = 'Produtos_Preco' OR TABLE_NAME = 'ProdutoPreco'))
                        BEGIN
                        CREATE TABLE [dbo].[Produtos_Preco](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Produto] [varchar](30) NOT NULL,
                            [Tabela] [uniqueidentifier] NOT NULL,
                            [Preco] [decimal](18, 5) NOT NULL,
                            [Margem] [decimal](18, 2) NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                         CONSTRAINT [PK_Produtos_Preco] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // ISNULL(COUNT(...), 0) always returns a number, which is 0 when Produtos_Preco has no
            // columns. The import below runs only when valExists accepts this result.
            msgEval = @"SELECT ISNULL(COUNT(TABLE_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produtos_Preco'";

            if (AtualizaBancoBLL.valExists(msgEval))
            {
                // The columns are imported in this order, starting with Custo1. Each call creates
                // or updates its own TabelaPreco row, named after the column it copies.
                checkTabelaExisteAndImport("Custo1");
                checkTabelaExisteAndImport("Preco1");
                checkTabelaExisteAndImport("Preco2");
                checkTabelaExisteAndImport("Preco3");
                checkTabelaExisteAndImport("Preco4");
                checkTabelaExisteAndImport("Preco5");
                checkTabelaExisteAndImport("Preco6");
            }

            #endregion

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 8");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(8);
        }

        /// <summary>
        /// Copies one legacy column of Produtos (tabela, such as "Preco3") into the new price
        /// tables. It first counts products with a positive value in that column. If the count is
        /// not "0", it finds or creates the TabelaPreco named after the column, then writes a
        /// ProdutoPreco for each product returned by listByTabela. The column name is placed
        /// directly into the SQL text, so callers pass only the fixed literals used in upVersion8.
        /// </summary>
        private static void checkTabelaExisteAndImport(string tabela)
        {
            UpdateAutomaticUI.logHistory.Add("          > Importando " + tabela);
            UpdateAutomaticUI.updateLog();

            string msgEval = string.Empty;
            string total = "0";

            // "[tabela]" is a placeholder, not a bracketed identifier. It appears twice: once as
            // the COLUMN_NAME literal and once in the WHERE clause. The existence check keeps the
            // SELECT from running against a column that is not there.
            msgEval = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produtos' 
                            AND COLUMN_NAME = '[tabela]')
                        BEGIN
                        SELECT ISNULL(COUNT(Codigo), 0) AS Total
                            FROM Produtos
                            WHERE ([tabela] > 0)
                        END";

            // Replace substitutes every occurrence of the placeholder. For "Preco3" the text
            // becomes COLUMN_NAME = 'Preco3' and WHERE (Preco3 > 0).
            msgEval = msgEval.Replace("[tabela]", tabela);
            total = AtualizaBancoBLL.runReturnString(msgEval);

            // The comparison is with the exact text "0". Any other returned string lets the import
            // go ahead.
            if (!total.Equals("0"))
            {
                // get looks the table up by name. An Ide equal to Guid.Empty means no stored row
                // was found, so the name and the Custo flag are filled in. Only "Custo1" is marked
                // as a cost table.
                TabelaPreco tabelaEdit = TabelaPreco_UADAL.get(tabela);
                if (tabelaEdit.Ide.Equals(Guid.Empty))
                {
                    tabelaEdit.Nome = tabela;
                    tabelaEdit.Custo = (tabela.Equals("Custo1") ? true : false);
                }

                if (tabelaEdit.Ide.Equals(Guid.Empty))
                {
                    tabelaEdit.Ide = System.Guid.NewGuid();
                    TabelaPreco_UADAL.set(tabelaEdit);
                }
                else
                    TabelaPreco_UADAL.up(tabelaEdit);



                // Only the products returned by listByTabela for this column are visited. The
                // count above only decides whether this step is reached at all.
                List<Produto> listProdutos = Produto_UADAL.listByTabela(tabela);
                foreach (Produto p in listProdutos)
                {
                    // The footer text shows the column and the product code being processed, and
                    // it is refreshed for every product.
                    UpdateAutomaticUI.strStatusRodape = @"Importando Tabela: " + tabela + ". Produto: " + p.Codigo;
                    UpdateAutomaticUI.updateLog();

                    // The price record is looked up by product code together with the Ide of the
                    // price table just saved.
                    ProdutoPreco produtoPrecoEdit = Produto_Preco_UADAL.get(p.Codigo, tabelaEdit.Ide);

                    // Only a record whose DataAlteracao equals 1900-01-01 is written. A record
                    // with any other date is skipped, such as one stamped with DateTime.Now by an
                    // earlier run. So running the import again does not overwrite prices that
                    // already have a real date.
                    if (produtoPrecoEdit.DataAlteracao == new DateTime(1900, 01, 01))
                    {
                        // The product and table links are set only for a record that has no Ide
                        // yet. An existing record keeps its links.
                        if (produtoPrecoEdit.Ide.Equals(Guid.Empty))
                        {
                            produtoPrecoEdit.Produto__Codigo = p.Codigo;
                            produtoPrecoEdit.TabelaPreco = tabelaEdit;
                        }

                        produtoPrecoEdit.DataAlteracao = DateTime.Now;

                        // Each column name maps to the Produto property of the same name. Margem
                        // is copied only for Preco1; for the other columns it keeps whatever get
                        // returned.
                        if (tabela.Equals("Custo1"))
                            produtoPrecoEdit.Preco = p.Custo1;
                        else if (tabela.Equals("Preco1"))
                        {
                            produtoPrecoEdit.Preco = p.Preco1;
                            produtoPrecoEdit.Margem = p.Margem;
                        }
                        else if (tabela.Equals("Preco2"))
                            produtoPrecoEdit.Preco = p.Preco2;
                        else if (tabela.Equals("Preco3"))
                            produtoPrecoEdit.Preco = p.Preco3;
                        else if (tabela.Equals("Preco4"))
                            produtoPrecoEdit.Preco = p.Preco4;
                        else if (tabela.Equals("Preco5"))
                            produtoPrecoEdit.Preco = p.Preco5;
                        else if (tabela.Equals("Preco6"))
                            produtoPrecoEdit.Preco = p.Preco6;


                        // Same insert-or-update rule as for the price table: an empty Ide gets a
                        // new Guid and is inserted with set, otherwise the record is updated with
                        // up.
                        if (produtoPrecoEdit.Ide.Equals(Guid.Empty))
                        {
                            produtoPrecoEdit.Ide = Guid.NewGuid();
                            Produto_Preco_UADAL.set(produtoPrecoEdit);
                        }
                        else
                            Produto_Preco_UADAL.up(produtoPrecoEdit);
                    }
                }
                // The footer is cleared only after all products of this column have been
                // processed.
                UpdateAutomaticUI.strStatusRodape = string.Empty;
            }
        }
        #endregion

        #region versão 9

        /// <summary>
        /// Deletes Financeiro_Caixa_Link rows whose identifiers do not look like GUIDs. It then
        /// converts both identifier columns to uniqueidentifier and renames them: Identificador_Pai
        /// becomes Ide_Filho and Identificador_Filho becomes Ide_Pai. It also adds a Filial column
        /// to Keys, widens Configuracao.Valor, and creates the mailing-group tables along with the
        /// Cli_For opt-out flag.
        /// </summary>
        public static void upVersion9()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Removendos históricos incompatíveis");
            UpdateAutomaticUI.updateLog();

            // REPLACE turns each '0' of the template into the class [0-9a-fA-F], which gives a
            // LIKE pattern for the 8-4-4-4-12 hex layout. A row with an empty Identificador_Filho
            // (DATALENGTH 0) is kept. The DELETE runs inside EXEC so the batch still compiles when
            // the columns are absent.
            msgEval = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Financeiro_Caixa_Link' 
                            AND COLUMN_NAME = 'Identificador_Pai')
                        AND EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Financeiro_Caixa_Link' 
                            AND COLUMN_NAME = 'Identificador_Filho')
                        BEGIN
                            EXEC ('DELETE FROM Financeiro_Caixa_Link
                            WHERE (Identificador_Pai NOT LIKE REPLACE(''00000000-0000-0000-0000-000000000000'', ''0'', ''[0-9a-fA-F]'')) OR
                            (DATALENGTH(Identificador_Filho) > 0 AND Identificador_Filho NOT LIKE REPLACE(''00000000-0000-0000-0000-000000000000'', ''0'', ''[0-9a-fA-F]''));')
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando tabelas de histórico de contas");
            UpdateAutomaticUI.updateLog();

            // The ALTER runs before the rename because it uses the old column name. After the
            // rename, the IF finds no Identificador_Pai, so running this again does nothing.
            msgEval = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Financeiro_Caixa_Link' 
                            AND COLUMN_NAME = 'Identificador_Pai')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Link ALTER COLUMN Identificador_Pai [uniqueidentifier] NOT NULL;
                            EXEC sp_RENAME 'Financeiro_Caixa_Link.Identificador_Pai', 'Ide_Filho', 'COLUMN';
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // Empty strings are first replaced with the GUID literal in the statement. An empty
            // string cannot be converted to uniqueidentifier, and NOT NULL does not allow leaving
            // the value empty. The UPDATE runs inside EXEC so the batch compiles even when the
            // column is missing.
            msgEval = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Financeiro_Caixa_Link' 
                            AND COLUMN_NAME = 'Identificador_Filho')
                        BEGIN
                            EXEC ('UPDATE Financeiro_Caixa_Link SET Identificador_Filho = ''00000000-0000-0000-0000-000000000000'' WHERE DATALENGTH(Identificador_Filho) = 0')
                            ALTER TABLE Financeiro_Caixa_Link ALTER COLUMN Identificador_Filho [uniqueidentifier] NOT NULL
                            EXEC sp_RENAME 'Financeiro_Caixa_Link.Identificador_Filho', 'Ide_Pai', 'COLUMN'
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Filial nos Seriais");
            UpdateAutomaticUI.updateLog();

            // In SQL Server, adding a nullable column with a DEFAULT leaves existing rows NULL.
            // Only rows inserted later receive 1, which is why the next statement fills in the
            // NULLs.
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Keys' 
                            AND COLUMN_NAME = 'Filial')
                        BEGIN
                        ALTER TABLE Keys ADD Filial [int] NULL DEFAULT('1')
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);


            // This statement has no guard, so it runs on every pass through version 9. Rows still
            // NULL get 1 before the column becomes NOT NULL, because the ALTER would fail while
            // any NULL remains.
            msgEval = @"UPDATE Keys SET 
                            Filial = (CASE WHEN (Filial IS NULL) THEN 1 ELSE Filial END);

                        ALTER TABLE Keys ALTER COLUMN Filial [int] NOT NULL;";

            AtualizaBancoBLL.runCommandDB(msgEval);

            //aumentando tamanho do campo de valor na configuração
            msgEval = @"IF (COL_LENGTH('Configuracao', 'Valor') != -1 AND COL_LENGTH('Configuracao', 'Valor') < 300)
                        BEGIN
                            ALTER TABLE Configuracao ALTER COLUMN Valor [varchar](300) NOT NULL
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            #region Grupo Malas Diretas
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de grupo de mala direta");
            UpdateAutomaticUI.updateLog();

            // Mailing groups are keyed by an int Codigo. The code does not create an IDENTITY on
            // it, so whoever inserts rows must supply the value.
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                             WHERE TABLE_NAME = 'Grupo_Mala_Direta')
                        BEGIN
                        CREATE TABLE [dbo].[Grupo_Mala_Direta](
                            [Codigo] [int] NOT NULL,
                            [Nome] [varchar](30) NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                         CONSTRAINT [PK_Grupo_Mala_Direta] PRIMARY KEY CLUSTERED 
                        (
                            [Codigo] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // This link table pairs a Cli_For id (bigint) with a group Codigo, using a Guid as its
            // key. No foreign keys or unique constraint on the pair are declared.
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                             WHERE TABLE_NAME = 'Cli_For_Grupo_Mala_Direta')
                        BEGIN
                        CREATE TABLE [dbo].[Cli_For_Grupo_Mala_Direta](
                        [Ide] [uniqueidentifier] NOT NULL,
                        [Cli_For] [bigint] NOT NULL,
                        [Grupo_Mala_Direta] [int] NOT NULL,
                        CONSTRAINT [PK_Cli_For_Grupo_Mala_Direta] PRIMARY KEY CLUSTERED 
                        (
                        [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // The default 'False' is a string that SQL Server converts to bit 0. As with
            // Keys.Filial, existing rows start as NULL.
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Cli_For' 
                            AND COLUMN_NAME = 'Nao_Mala_Direta')
                        BEGIN
                        ALTER TABLE Cli_For ADD Nao_Mala_Direta [bit] NULL DEFAULT('False')
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // NULL flags are set to 'False' (bit 0) before the column is made NOT NULL. This
            // statement is unguarded and runs every time version 9 runs.
            msgEval = @"UPDATE Cli_For SET 
                            Nao_Mala_Direta = (CASE WHEN (Nao_Mala_Direta IS NULL) THEN 'False' ELSE Nao_Mala_Direta END);

                        ALTER TABLE Cli_For ALTER COLUMN Nao_Mala_Direta [bit] NOT NULL;
                        ";

            AtualizaBancoBLL.runCommandDB(msgEval);

            #endregion

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 9");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(9);
        }
        #endregion

        #region versão 10

        /// <summary>
        /// Adds Movimento_Produto.Complemento as varchar(max), fills existing rows with an empty
        /// string, then makes the column NOT NULL.
        /// </summary>
        public static void upVersion10()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando campo de complemento para produtos");
            UpdateAutomaticUI.updateLog();

            msgEval = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Complemento')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Complemento VARCHAR(MAX) NULL DEFAULT('')
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // The UPDATE and the ALTER are sent in one batch; the column already exists from the
            // previous command. The fill must come first, because NOT NULL cannot be applied while
            // NULLs remain.
            msgEval = @"update Movimento_Produto set Complemento = '' WHERE (Complemento IS NULL)

                        ALTER TABLE Movimento_Produto ALTER COLUMN Complemento VARCHAR(MAX) NOT NULL";

            AtualizaBancoBLL.runCommandDB(msgEval);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 10");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(10);
        }
        #endregion

        #region versão 11

        /// <summary>
        /// Makes sure at least one cost price table exists, creating one named "Custo1" when none
        /// does. It then writes, for every Filial, the TABELA_PRECO_CONFIG setting for the default
        /// cost table, keeping any value already stored.
        /// </summary>
        public static void upVersion11()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Ajustando tabela de custo padrão");
            UpdateAutomaticUI.updateLog();

            List<TabelaPreco> listaTabelaCustos = TabelaPreco_UADAL.listCustos();
            // This block runs only when listCustos returns nothing. A freshly built TabelaPreco
            // goes through the same insert-or-update choice, based on whether its Ide is empty.
            if (listaTabelaCustos.Count == 0)
            {
                TabelaPreco tabelaEdit = new TabelaPreco
                                            {
                                                Nome = "Custo1",
                                                Custo = true
                                            };

                if (tabelaEdit.Ide.isEmpty())
                {
                    tabelaEdit.Ide = System.Guid.NewGuid();
                    TabelaPreco_UADAL.set(tabelaEdit);
                }
                else
                    TabelaPreco_UADAL.up(tabelaEdit);

                // Adding the new table guarantees that listaTabelaCustos[0] below has an element,
                // even when no cost table existed before.
                listaTabelaCustos.Add(tabelaEdit);
            }

            List<Filial> listaFiliais = Filial_UADAL.listAll();
            foreach (Filial item in listaFiliais)
            {

                // getValor is queried with the literal "Tabela_Padrao_Custo". The key saved below
                // comes from Tool.GETNAME on the Tabela_Padrao_Custo property, so the two must
                // stay in step if the property is renamed.
                string custoPadraoConfig = Configuracao_UADAL.getValor(item.Codigo, "Tabela_Padrao_Custo", "TABELA_PRECO_CONFIG");
                Tabela_Preco_Config tabPrecConfig = new Tabela_Preco_Config();
                // A value already stored for the filial is written back unchanged. An empty value
                // is replaced by the Ide of the first cost table in the list.
                Configuracao configuracaoSave = new Configuracao
                {
                    Filial = item.Codigo,
                    Tela = "TABELA_PRECO_CONFIG",
                    Config = Tool.GETNAME((Expression<Func<Guid, Guid>>)(x => tabPrecConfig.Tabela_Padrao_Custo)),
                    Valor = (custoPadraoConfig.isEmpty() ? listaTabelaCustos[0].Ide.ToString() : custoPadraoConfig)
                };

                // When val returns true the record is inserted with set; otherwise the existing
                // record is updated with up.
                if (Configuracao_UADAL.val(configuracaoSave))
                    Configuracao_UADAL.set(configuracaoSave);
                else
                    Configuracao_UADAL.up(configuracaoSave);
            }

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 11");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(11);
        }
        #endregion

        #region versão 12

        /// <summary>
        /// Creates the ICMS_UFs table of rates by origin and destination state. It adds eight
        /// ICMS-sharing columns to Movimento_Produto, backfills them with 0 and makes them NOT
        /// NULL, then imports the rate rows from the CSV returned by ICMS_UFsBLL.
        /// </summary>
        public static void upVersion12()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela de aliquotas de ICMS estaduais");
            UpdateAutomaticUI.updateLog();
            msgEval = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                             WHERE TABLE_NAME = 'ICMS_UFs')
                        BEGIN
                        CREATE TABLE [dbo].[ICMS_UFs](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Origem] [varchar](2) NOT NULL,
                            [Destino] [varchar](2) NOT NULL,
                            [Aliquota] [decimal](18, 2) NOT NULL,
                            [FundoCombatePobreza] [decimal](18, 2) NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                        CONSTRAINT [PK_ICMS_UFs] PRIMARY KEY CLUSTERED 
                        (
                        [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            UpdateAutomaticUI.logHistory.Add("          > Criando campo de Partilha do ICMS nas Movimentações");
            UpdateAutomaticUI.updateLog();
            // The eight columns are added together only when none of them exist. If even one is
            // already present, the IF is false and none are added.
            msgEval = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND (COLUMN_NAME = 'vBCUFDest' OR COLUMN_NAME = 'pFCPUFDest'
                            OR COLUMN_NAME = 'pICMSUFDest' OR COLUMN_NAME = 'pICMSInter'
                            OR COLUMN_NAME = 'pICMSInterPart' OR COLUMN_NAME = 'vFCPUFDest'
                            OR COLUMN_NAME = 'vICMSUFDest' OR COLUMN_NAME = 'vICMSUFRemet'))
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD vBCUFDest [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD pFCPUFDest [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD pICMSUFDest [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD pICMSInter [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD pICMSInterPart [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD vFCPUFDest [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD vICMSUFDest [decimal](18, 2) NULL DEFAULT('0');
                        ALTER TABLE Movimento_Produto ADD vICMSUFRemet [decimal](18, 2) NULL DEFAULT('0');
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // This statement is unguarded. Every NULL among the eight columns becomes 0, and then
            // each column is made NOT NULL; the ALTERs would fail if any NULL remained.
            msgEval = @"UPDATE Movimento_Produto SET 
                            vBCUFDest = (CASE WHEN (vBCUFDest IS NULL) THEN 0 ELSE vBCUFDest END),
                            pFCPUFDest = (CASE WHEN (pFCPUFDest IS NULL) THEN 0 ELSE pFCPUFDest END),
                            pICMSUFDest = (CASE WHEN (pICMSUFDest IS NULL) THEN 0 ELSE pICMSUFDest END),
                            pICMSInter = (CASE WHEN (pICMSInter IS NULL) THEN 0 ELSE pICMSInter END),
                            pICMSInterPart = (CASE WHEN (pICMSInterPart IS NULL) THEN 0 ELSE pICMSInterPart END),
                            vFCPUFDest = (CASE WHEN (vFCPUFDest IS NULL) THEN 0 ELSE vFCPUFDest END),
                            vICMSUFDest = (CASE WHEN (vICMSUFDest IS NULL) THEN 0 ELSE vICMSUFDest END),
                            vICMSUFRemet = (CASE WHEN (vICMSUFRemet IS NULL) THEN 0 ELSE vICMSUFRemet END);

                        ALTER TABLE Movimento_Produto ALTER COLUMN vBCUFDest [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN pFCPUFDest [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN pICMSUFDest [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN pICMSInter [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN pICMSInterPart [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN vFCPUFDest [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN vICMSUFDest [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN vICMSUFRemet [decimal](18, 2) NOT NULL;";

            AtualizaBancoBLL.runCommandDB(msgEval);




            UpdateAutomaticUI.logHistory.Add("          > Importando ICMS");
            UpdateAutomaticUI.updateLog();

            // GetCSV supplies the lines, and each line is passed in turn to importICMS. aux counts
            // from 1, so the first line is shown in the footer as "Importando linha 1".
            string[] tabelaICMS = ICMS_UFsBLL.GetCSV();

            int aux = 0;
            foreach (string item in tabelaICMS)
            {
                aux++;
                UpdateAutomaticUI.strStatusRodape = "Importando linha " + aux.ToString();
                UpdateAutomaticUI.updateLog();
                ICMS_UFsBLL.importICMS(item);
            }
            // The footer is cleared once all lines have been passed to importICMS.
            UpdateAutomaticUI.strStatusRodape = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 12");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(12);
        }
        #endregion

        /// <summary>
        /// Adds separate stock and financial "effective" flags, dates and users to Movimento. For
        /// rows where the new columns are NULL, both sets are filled from the existing Efetivado,
        /// Efetivado_Data and Efetivado_Por values; then all six columns become NOT NULL.
        /// </summary>
        public static void upVersion13()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando campo de efetivação de estoque e financeiro");
            UpdateAutomaticUI.updateLog();

            // The columns are added only when none of the names listed in the IF exist in
            // Movimento.
            msgEval = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND (COLUMN_NAME = 'EfetivadoEstoque' OR COLUMN_NAME = 'EfetivadoEstoque_Data'
                            OR COLUMN_NAME = 'EfetivadoEstoquePor' OR COLUMN_NAME = 'EfetivadoFinanceiro' 
                            OR COLUMN_NAME = 'EfetivadoFinanceiroData' OR COLUMN_NAME = 'EfetivadoFinanceiroPor'))
                        BEGIN
                        ALTER TABLE Movimento ADD EfetivadoEstoque [bit] NULL DEFAULT('0');
                        ALTER TABLE Movimento ADD EfetivadoEstoqueData [datetime] NULL DEFAULT(((1900)-(1))-(1));
                        ALTER TABLE Movimento ADD EfetivadoEstoquePor [int] NULL DEFAULT((0));
                        
                        ALTER TABLE Movimento ADD EfetivadoFinanceiro [bit] NULL DEFAULT('0');
                        ALTER TABLE Movimento ADD EfetivadoFinanceiroData [datetime] NULL DEFAULT(((1900)-(1))-(1));
                        ALTER TABLE Movimento ADD EfetivadoFinanceiroPor [int] NULL DEFAULT((0));
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);

            // Existing movements keep their single effective state in both the stock and the
            // financial fields. Values that are already non-NULL are left as they are. The update
            // must run before the NOT NULL changes below.
            msgEval = @"update Movimento set 
                            EfetivadoEstoque = (CASE WHEN (EfetivadoEstoque IS NULL) THEN Efetivado ELSE EfetivadoEstoque END),
                            EfetivadoEstoqueData = (CASE WHEN (EfetivadoEstoqueData IS NULL) THEN Efetivado_Data ELSE EfetivadoEstoqueData END),
                            EfetivadoEstoquePor = (CASE WHEN (EfetivadoEstoquePor IS NULL) THEN Efetivado_Por ELSE EfetivadoEstoquePor END),

                            EfetivadoFinanceiro = (CASE WHEN (EfetivadoFinanceiro IS NULL) THEN Efetivado ELSE EfetivadoFinanceiro END),
                            EfetivadoFinanceiroData = (CASE WHEN (EfetivadoFinanceiroData IS NULL) THEN Efetivado_Data ELSE EfetivadoFinanceiroData END),
                            EfetivadoFinanceiroPor = (CASE WHEN (EfetivadoFinanceiroPor IS NULL) THEN Efetivado_Por ELSE EfetivadoFinanceiroPor END);


                        ALTER TABLE Movimento ALTER COLUMN EfetivadoEstoque [bit] NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN EfetivadoEstoqueData [datetime] NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN EfetivadoEstoquePor [int] NOT NULL;
                        
                        ALTER TABLE Movimento ALTER COLUMN EfetivadoFinanceiro [bit] NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN EfetivadoFinanceiroData [datetime] NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN EfetivadoFinanceiroPor [int] NOT NULL;";

            AtualizaBancoBLL.runCommandDB(msgEval);





            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 13");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(13);
        }


        /// <summary>
        /// Changes Log.Descricao to varchar(max) NOT NULL without checking that the column exists.
        /// Here the log line is added without a separate updateLog call before the command runs.
        /// </summary>
        public static void upVersion14()
        {
            string msgEval = string.Empty;
            
            UpdateAutomaticUI.logHistory.Add("          > Melhoramento registros de Log");
            msgEval = @"ALTER TABLE Log ALTER COLUMN Descricao VARCHAR(MAX) NOT NULL";
            AtualizaBancoBLL.runCommandDB(msgEval);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 14");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(14);
        }


        /// <summary>
        /// Adds the Insumo and Fabricado bit columns to Produtos, sets existing NULLs to 0, and
        /// makes both columns NOT NULL.
        /// </summary>
        public static void upVersion15()
        {
            string msgEval = string.Empty;
            UpdateAutomaticUI.logHistory.Add("          > Criando campos de produtos fabricados e insumo");
            UpdateAutomaticUI.updateLog();

            // The guard looks at both Produtos and Produto, but the ADD statements target only
            // Produtos. The columns are added only when neither name exists in either table.
            msgEval = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND (COLUMN_NAME = 'Insumo' OR COLUMN_NAME = 'Fabricado'))
                        BEGIN
                        ALTER TABLE Produtos ADD Insumo [bit] NULL DEFAULT(0);
                        ALTER TABLE Produtos ADD Fabricado [bit] NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);


            UpdateAutomaticUI.logHistory.Add("          > Atualizando campos de produtos fabricados e insumo");
            UpdateAutomaticUI.updateLog();

            // This step runs when at least one of the two columns exists in Produtos. NULLs are
            // set to 0 before each ALTER to NOT NULL, because the ALTER would fail while NULLs
            // remain.
            msgEval = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produtos' 
                            AND (COLUMN_NAME = 'Insumo' OR COLUMN_NAME = 'Fabricado'))
                        BEGIN

                            UPDATE Produtos SET Insumo = 0 WHERE (Insumo IS NULL);
                            UPDATE Produtos SET Fabricado = 0 WHERE (Fabricado IS NULL);

                            ALTER TABLE Produtos ALTER COLUMN Insumo [bit] NOT NULL;
                            ALTER TABLE Produtos ALTER COLUMN Fabricado [bit] NOT NULL;
                        END";

            AtualizaBancoBLL.runCommandDB(msgEval);


            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 15");
            UpdateAutomaticUI.updateLog();

            Version_UABLL.upLastVersion(15);
        }
    }
}
