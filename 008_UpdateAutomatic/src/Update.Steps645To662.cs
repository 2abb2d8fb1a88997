/*
 * Applies the database and settings upgrades for versions 645 to 662 as static methods of the
 * partial Update class, one method per version number. Each step appends a progress line to the
 * shared UpdateAutomaticUI.logHistory list and calls updateLog. It then does one of three things:
 * sends a guarded SQL batch to AtualizaBancoBLL.runCommandDB, asks
 * AtualizaBancoBLL.createIndexNonclustered for an index, or counts rows in Configuracao with
 * valExists and calls a config class's ajuste when none are found. Column additions are guarded by
 * IF NOT EXISTS and type changes by IF EXISTS against INFORMATION_SCHEMA.COLUMNS, so a rerun skips
 * work already done. Within a method the steps run in written order, and an exception from one
 * call stops the rest of that method.
 */
using BLL;
using Entity;
using System;
using System.ServiceProcess;
using Util;
using Configuracao = Entity.Configuracao;
using UpdateAutomatic.BLL.Config;
using Entity.Configs;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Every step follows the same rule. A progress line is logged, then a guarded ALTER runs,
        /// so the step can be repeated on a database that already has some or all of the columns.
        /// </summary>
        public static void upVersion662()
        {
            // The empty starting value is never sent to the database. Every runCommandDB call
            // below receives the string assigned just before it, so each batch runs on its own.
            string sql = String.Empty;

            // The message is logged and shown before the command runs. If runCommandDB throws, the
            // last visible line names the step that was being attempted.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CstIs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // The IF NOT EXISTS guard makes the step idempotent. NOT NULL with a DEFAULT lets the
            // ADD succeed on a populated table, because every existing row is filled with the
            // default.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'CstIs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD CstIs VARCHAR(3) NOT NULL DEFAULT('');
                        END";
            // The guard looks up the column only by table name and column name. If the
            // ClasseImpostoOperacao table itself is missing, NOT EXISTS is true and the ALTER
            // fails when it runs rather than being skipped.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CstIs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // Movimento_Produto gets CstIs with the same VARCHAR(3) width, so a value of up to
            // three characters fits in both tables alike.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CstIs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD CstIs VARCHAR(3) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de cClassTribIs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // cClassTribIs holds at most six characters. By default SQL Server rejects a longer
            // value written to it rather than cutting it short.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'cClassTribIs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD cClassTribIs VARCHAR(6) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de cClassTribIs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // The Movimento_Produto copy uses the same VARCHAR(6) width, so the two cClassTribIs
            // columns accept the same values.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'cClassTribIs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD cClassTribIs VARCHAR(6) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // DECIMAL(18,4) keeps 14 digits before the point and 4 after. A rate of 12.3456 is
            // stored exactly, while 12.34567 is rounded to 12.3457 when written.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pIs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pIs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // The rate is mirrored on Movimento_Produto with the same precision, so copying a
            // value between the two tables loses no digits.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pIs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pIs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIsEspec na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // pIsEspec also defaults to 0, so every existing tax class row reads 0 for it until a
            // value is written.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pIsEspec')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pIsEspec DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIsEspec na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // This is the last of the three columns added to both tables. The remaining steps of
            // this method touch Movimento_Produto, Movimento and Operacao only.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pIsEspec')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pIsEspec DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // From this point on, ClasseImpostoOperacao receives nothing more. The base and value
            // columns exist only on the movement tables.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vBcIs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // The base and value columns are DECIMAL(13,2), holding amounts up to 99999999999.99
            // with two decimals.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vBcIs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vBcIs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // With scale 2, a vIs of 123.456 is stored as 123.46. Existing rows start at 0.00.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // The header table Movimento gets only the value column, while the per-product table
            // also gets the base and the rates.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIs na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'vIs')
                        BEGIN
                            ALTER TABLE Movimento ADD vIs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CalculaIs na tabela Operacao");
            UpdateAutomaticUI.updateLog();

            // CalculaIs is a BIT with NOT NULL, so it holds only 0 or 1. Every existing Operacao
            // row starts at 0 until it is changed.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'CalculaIs')
                        BEGIN
                            ALTER TABLE Operacao ADD CalculaIs  BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion661()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Tipo na tabela ContaBancariaMov");
            UpdateAutomaticUI.updateLog();

            // Existing bank movements all get Tipo 0.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'Tipo')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD Tipo INT NOT NULL DEFAULT(0);
                        END";
            // Only the column is created here. No existing ContaBancariaMov row is given any Tipo
            // other than the default.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion660()
        {
            string sql = String.Empty;

            // The four new columns are spread over four tables, each added by its own guarded
            // batch. A table that already has its column does not stop the others from being
            // created.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ShipayAccessKey na tabela Filial");
            UpdateAutomaticUI.updateLog();

            // Both keys default to an empty string on every branch until they are filled in.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'ShipayAccessKey')
                        BEGIN
                            ALTER TABLE Filial ADD ShipayAccessKey VARCHAR(100) NOT NULL DEFAULT('');
                        END";
            // VARCHAR(100) limits the access key to 100 characters.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ShipaySecretKey na tabela Filial");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'ShipaySecretKey')
                        BEGIN
                            ALTER TABLE Filial ADD ShipaySecretKey VARCHAR(100) NOT NULL DEFAULT('');
                        END";
            // The secret key gets the same 100-character limit and empty default as the access
            // key.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ShipayClientId na tabela Caixas");
            UpdateAutomaticUI.updateLog();

            // Stored per cash register (Caixas), while the access and secret keys above are stored
            // per branch (Filial).
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Caixas' AND COLUMN_NAME = 'ShipayClientId')
                        BEGIN
                            ALTER TABLE Caixas ADD ShipayClientId VARCHAR(300) NOT NULL DEFAULT('');
                        END";
            // The client id column is wider, at 300 characters, than the 100-character key columns
            // on Filial.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de ShipayPixDict na tabela AdministradoraCartao");
            UpdateAutomaticUI.updateLog();

            // AdministradoraCartao receives the last column of this version, again VARCHAR(100)
            // with an empty default.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'ShipayPixDict')
                        BEGIN
                            ALTER TABLE AdministradoraCartao ADD ShipayPixDict VARCHAR(100) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion659()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Permissao_Grupo_Filial");
            UpdateAutomaticUI.updateLog();

            // Existing rows start with SaveWeb 0 (false).
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Permissao_Grupo_Filial' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Permissao_Grupo_Filial ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            // Because of the DEFAULT, SQL Server creates a constraint with a generated name.
            // Dropping this column later requires dropping that constraint first.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion658()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando padrões de configuração da expedição");
            UpdateAutomaticUI.updateLog();

            // A fresh ExpedicaoConfig supplies its default Tela, so the lookup matches the key the
            // settings are saved under.
            Entity.Configs.ExpedicaoConfig cfg = new Entity.Configs.ExpedicaoConfig();
            // Default settings are written only when no row exists for this screen and config
            // name. Settings a user already saved are never overwritten, and rerunning the step
            // writes nothing new.
            sql = $@"SELECT COUNT(*) FROM Configuracao WHERE Tela = '{cfg.Tela}' AND Config = 'ExpedicaoConfig'";
            // The Config text 'ExpedicaoConfig' is a literal and does not follow the class name.
            // If the saved rows use a different Tela or Config text, this count never sees them,
            // and ajuste is called again on a rerun.
            if (!AtualizaBancoBLL.valExists(sql))
                ExpedicaoConfigBLL.ajuste();
        }

        public static void upVersion657()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo tpEnteGov na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // All three columns default to 0 on existing movements. pRedutor uses DECIMAL(18,4)
            // like the other percentage fields.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'tpEnteGov')
                        BEGIN
                            ALTER TABLE Movimento ADD tpEnteGov INT NOT NULL DEFAULT(0);
                        END";
            // tpEnteGov is the first of three independent batches on Movimento. If it fails,
            // pRedutor and tpOperGov are not attempted in this run.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo pRedutor na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'pRedutor')
                        BEGIN
                            ALTER TABLE Movimento ADD pRedutor DECIMAL (18,4) NOT NULL DEFAULT(0);
                        END";
            // DECIMAL (18,4) keeps four decimals, so a value of 12.5 is stored as 12.5000. The
            // space before the parenthesis is accepted by SQL Server.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo tpOperGov na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento'
                            AND COLUMN_NAME = 'tpOperGov')
                        BEGIN
                            ALTER TABLE Movimento ADD tpOperGov INT NOT NULL DEFAULT(0);
                        END";
            // tpOperGov is an INT defaulting to 0, like tpEnteGov. A rerun skips whichever of the
            // three columns already exist.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion656()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de QtdePromocaoCresceVendas na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();

            // Five decimals match the widened quantity columns elsewhere, for example 3.12345.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'QtdePromocaoCresceVendas')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD QtdePromocaoCresceVendas DECIMAL(18,5) NOT NULL DEFAULT(0);
                        END";
            // DECIMAL(18,5) leaves 13 digits before the point. A value needing more integer digits
            // than that cannot be stored in this column.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion655()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo de Autoatendimento na tabela FormaPagamento");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'FormaPagamento' 
                            AND COLUMN_NAME = 'UtilizarAutoatendimento')
                        BEGIN
                            ALTER TABLE FormaPagamento ADD UtilizarAutoatendimento BIT NOT NULL DEFAULT(0)
                        END";
            // Existing rows get 0, so no existing FormaPagamento row has UtilizarAutoatendimento
            // set until it is changed.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion654()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo ComportamentoBaseCalculoCreditoPresumido na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();

            // The default is 1 rather than 0, so existing tax classes start with behaviour 1 once
            // the column is created.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'ComportamentoBaseCalculoCreditoPresumido')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD ComportamentoBaseCalculoCreditoPresumido INT NOT NULL DEFAULT(1);
                        END";
            // Rows inserted later without a value for this column also receive 1 from the same
            // default.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion653()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo NaoRecalcularPreco da tabela Operacao");
            UpdateAutomaticUI.updateLog();

            // Existing operations get 0 (false).
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'Operacao'
                                    AND COLUMN_NAME = 'NaoRecalcularPreco')
                                BEGIN
                                    ALTER TABLE Operacao ADD NaoRecalcularPreco BIT NOT NULL DEFAULT (0)
                                END";
            // The statement has no trailing semicolon. SQL Server accepts that inside BEGIN and
            // END, and the batch behaves like the other ADD steps.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion652()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de UltimoMovimentoImportado__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'UltimoMovimentoImportado__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD UltimoMovimentoImportado__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            // The default is a CAST expression, so every existing Movimento row receives the same
            // identifier value and none is left NULL.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion651()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Produto_Fornecedores");
            UpdateAutomaticUI.updateLog();

            // The same SaveWeb column is added to four tables. Each table is checked on its own,
            // so a table that already has the column does not stop the others.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Fornecedores' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Produto_Fornecedores ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela ManifestoDestinatario");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ManifestoDestinatario' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE ManifestoDestinatario ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento_NFe_Evento");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_NFe_Evento' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Movimento_NFe_Evento ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Cst");
            UpdateAutomaticUI.updateLog();

            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Cst' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Cst ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            // Cst is the last of the four tables. None of the four batches depends on another, so
            // their order here carries no rule.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion650()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando padrões de configuração da contagem de estoque");
            UpdateAutomaticUI.updateLog();

            // Same pattern as the shipping settings: the default instance provides Tela, and
            // ajuste runs only when nothing is stored yet.
            Entity.Configs.Contagem_Config cfg = new Entity.Configs.Contagem_Config();
            sql = $@"SELECT COUNT(*) FROM Configuracao WHERE Tela = '{cfg.Tela}' AND Config = 'Contagem_Config'";
            // Both Tela and Config must match for a row to be counted. Settings stored under
            // another Tela do not stop ajuste from running.
            if (!AtualizaBancoBLL.valExists(sql))
                ContagemEstoqueConfigBLL.ajuste();
        }

        public static void upVersion649()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando o campo DadoIntegracao da tabela ManifestoDestinatario");
            UpdateAutomaticUI.updateLog();

            // VARCHAR(MAX) has no length limit, and existing rows get an empty string.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'ManifestoDestinatario'
                                    AND COLUMN_NAME = 'DadoIntegracao')
                                BEGIN
                                    ALTER TABLE ManifestoDestinatario ADD DadoIntegracao VARCHAR(MAX) NOT NULL DEFAULT ('')
                                END";
            // The length limit is removed, but existing rows start with an empty string, not NULL,
            // because of the NOT NULL default.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion648()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando padrões de configuração do cliente");
            UpdateAutomaticUI.updateLog();

            // The client settings and the bridge settings are checked separately. One of them
            // being present does not stop defaults from being written for the other.
            Entity.Configs.CliForConfig cfg = new Entity.Configs.CliForConfig();
            sql = $@"SELECT COUNT(*) FROM Configuracao WHERE Tela = '{cfg.Tela}' AND Config = 'CliForConfig'";
            // CliForConfigBLL.ajuste runs only when valExists reports no matching client row. Its
            // result does not affect the bridge check that follows.
            if (!AtualizaBancoBLL.valExists(sql))
                CliForConfigBLL.ajuste();

            UpdateAutomaticUI.logHistory.Add("          > Alterando padrões de configuração do bridge");
            UpdateAutomaticUI.updateLog();

            // A separate instance and query keep the bridge check independent of the client
            // settings above.
            Entity.Configs.Bridge_Config bridge = new Entity.Configs.Bridge_Config();
            sql = $@"SELECT COUNT(*) FROM Configuracao WHERE Tela = '{bridge.Tela}' AND Config = 'Bridge_Config'";
            // sql is reassigned before this second valExists call, so the bridge query never
            // carries the client filter.
            if (!AtualizaBancoBLL.valExists(sql))
                BridgeConfigBLL.ajuste();
        }

        public static void upVersion647()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo QuantidadeExpedida na tabela ExpedicaoProduto");
            UpdateAutomaticUI.updateLog();

            // Unlike the ADD steps, this checks IF EXISTS. A database without the column is
            // skipped rather than given a new one.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ExpedicaoProduto' AND COLUMN_NAME = 'QuantidadeExpedida')
                        BEGIN
                            ALTER TABLE ExpedicaoProduto ALTER COLUMN QuantidadeExpedida DECIMAL(18,5) NOT NULL;
                        END";
            // ALTER COLUMN with NOT NULL fails if any row holds NULL in QuantidadeExpedida. With
            // 13 integer digits, a stored value of 10000000000000 or more cannot be converted, and
            // the statement fails.
            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion646()
        {
            string sql = String.Empty;

            // The index is created through createIndexNonclustered, not a raw ALTER, and this step
            // adds no column.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando Index no Produto__Ide da tabela ProdutoCodigoAdicional");
            // No existence check is made here. Whether repeating this step creates a second index
            // depends on createIndexNonclustered.
            UpdateAutomaticUI.updateLog();

            // A nonclustered index on Produto__Ide supports lookups of additional codes by
            // product.
            AtualizaBancoBLL.createIndexNonclustered("ProdutoCodigoAdicional", "Produto__Ide");

        }

        public static void upVersion645()
        {
            string sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo Comissao_Perc na tabela Produto");
            UpdateAutomaticUI.updateLog();

            // The column is retyped only when it already exists. Running this step again is
            // harmless because altering to the same type changes nothing.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Comissao_Perc')
                        BEGIN
                            ALTER TABLE Produto ALTER COLUMN Comissao_Perc DECIMAL(18,5) NOT NULL;
                        END";
            // The NOT NULL clause applies to every row, so a single NULL in Produto.Comissao_Perc
            // makes this statement fail and stops the later retypings.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo ComissaoPercVendedor2 na tabela Produto");
            UpdateAutomaticUI.updateLog();

            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'ComissaoPercVendedor2')
                        BEGIN
                            ALTER TABLE Produto ALTER COLUMN ComissaoPercVendedor2 DECIMAL(18,5) NOT NULL;
                        END";
            // At scale 5, a stored percentage such as 2.5 becomes 2.50000. No existing value loses
            // digits unless it needs more than 13 integer digits.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo Margem_Inicial na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();

            // Margem_Inicial and Margem_Final get the same scale so range comparisons between them
            // need no rounding.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' AND COLUMN_NAME = 'Margem_Inicial')
                        BEGIN
                            ALTER TABLE Produto_Comissao ALTER COLUMN Margem_Inicial DECIMAL(18,5) NOT NULL;
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo Margem_Final na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();

            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' AND COLUMN_NAME = 'Margem_Final')
                        BEGIN
                            ALTER TABLE Produto_Comissao ALTER COLUMN Margem_Final DECIMAL(18,5) NOT NULL;
                        END";
            // Margem_Final is retyped in a separate batch after Margem_Inicial. If the first
            // fails, the second is not attempted, and the two columns can end up with different
            // scales.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo Comissao_Perc na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();

            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' AND COLUMN_NAME = 'Comissao_Perc')
                        BEGIN
                            ALTER TABLE Produto_Comissao ALTER COLUMN Comissao_Perc DECIMAL(18,5) NOT NULL;
                        END";
            // Produto_Comissao's Comissao_Perc is a separate column from the one on Produto. The
            // IF EXISTS checks are per table, so each is retyped only where it exists.
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando quantidade de casas decimais do campo ComissaoPercVendedor2 na tabela Produto_Comissao");
            UpdateAutomaticUI.updateLog();

            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto_Comissao' AND COLUMN_NAME = 'ComissaoPercVendedor2')
                        BEGIN
                            ALTER TABLE Produto_Comissao ALTER COLUMN ComissaoPercVendedor2 DECIMAL(18,5) NOT NULL;
                        END";
            // This is the last step of the method. A later value written with six decimals, such
            // as 2.123456, is rounded to 2.12346 at this scale.
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
