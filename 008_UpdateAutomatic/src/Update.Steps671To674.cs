/*
 * Applies the database schema upgrades for versions 671 to 674, one static method per version on
 * the partial Update class. Each step follows the same pattern: append a message to
 * UpdateAutomaticUI.logHistory, call updateLog, then pass a T-SQL batch to
 * AtualizaBancoBLL.runCommandDB. Almost every batch first checks INFORMATION_SCHEMA, so rerunning
 * a version skips any table or column that is already in place. Version 671 is the exception: it
 * runs a count query through AtualizaBancoBLL.valExists and calls
 * ReajustePrecoEntradaConfigBLL.ajuste only when valExists returns false. The methods share
 * nothing but the UI log, and within each method the steps run top to bottom.
 */
using BLL;
using Entity;
using Entity.Configs;
using System.Data.SqlClient;

namespace UpdateAutomatic
{
    public partial class Update
    {
        #region UpVersion 674
        /// <summary>
        /// Adds the tax and service-invoice columns to Filial, Movimento_Produto, Produto,
        /// Usuarios_Ativos_Log, Movimento_NFe and ClasseImpostoOperacao, then makes
        /// IssProcessoSuspensao NOT NULL. Every ADD pairs NOT NULL with a DEFAULT. SQL Server fills
        /// existing rows with that default; without it, adding a NOT NULL column to a table that
        /// already has rows would fail.
        /// </summary>
        public static void upVersion674()
        {
            // A single local variable is reused for every batch; its initial empty value is never
            // executed.
            string sqlCmd = string.Empty;

            #region Filial
            // The message is logged and the display refreshed before the command runs. If
            // runCommandDB throws, the last line in the log names the step that was in progress.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de RegEspTrib na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // The guard matches on table and column name only, whatever the schema. On a second
            // run the SELECT finds the column and the ALTER is skipped, so this step is harmless
            // to repeat.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'RegEspTrib')
                        BEGIN
                            ALTER TABLE Filial ADD RegEspTrib INT NOT NULL DEFAULT(0);
                        END";
            // The whole IF/BEGIN/END text goes to the server as one batch, so the existence check
            // and the ALTER run together.
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region MovimentoProduto - ISSQN
            // The first of three integer columns added to Movimento_Produto. ClasseImpostoOperacao
            // receives the same three further down, with the same defaults.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TribIssqn na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'TribIssqn')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD TribIssqn INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TpImunidade na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'TpImunidade')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD TpImunidade INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TpRetIssqn na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Unlike its neighbours, TpRetIssqn defaults to 1, so rows that existed before the
            // upgrade read 1 here, not 0.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'TpRetIssqn')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD TpRetIssqn INT NOT NULL DEFAULT(1);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region Produto - ISSQN
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CodigoNbs na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // Existing Produto rows get the empty string rather than NULL, so readers of CodigoNbs
            // never see NULL for older rows.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'CodigoNbs')
                        BEGIN
                            ALTER TABLE Produto ADD CodigoNbs VARCHAR(20) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region Filial - NFSe
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseAmbiente na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // Filial rows present before the upgrade get NfseAmbiente = 2. This is the only
            // default of 2 in the method.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'NfseAmbiente')
                        BEGIN
                            ALTER TABLE Filial ADD NfseAmbiente INT NOT NULL DEFAULT(2);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseSerie na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // NfseSerie, NfseNumero and NfseDps are added to Filial with defaults 1, 0 and 0.
            // Usuarios_Ativos_Log receives the same three columns with the same defaults next.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'NfseSerie')
                        BEGIN
                            ALTER TABLE Filial ADD NfseSerie INT NOT NULL DEFAULT(1);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseNumero na tabela Filial");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'NfseNumero')
                        BEGIN
                            ALTER TABLE Filial ADD NfseNumero INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseDps na tabela Filial");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'NfseDps')
                        BEGIN
                            ALTER TABLE Filial ADD NfseDps INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region Usuario - NFSe
            // The same three NFSe columns, now on Usuarios_Ativos_Log, with defaults matching the
            // Filial columns above: NfseSerie 1, NfseNumero 0, NfseDps 0.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseSerie na tabela Usuarios_Ativos_Log");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Usuarios_Ativos_Log' AND COLUMN_NAME = 'NfseSerie')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NfseSerie INT NOT NULL DEFAULT(1);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseNumero na tabela Usuarios_Ativos_Log");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Usuarios_Ativos_Log' AND COLUMN_NAME = 'NfseNumero')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NfseNumero INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseDps na tabela Usuarios_Ativos_Log");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Usuarios_Ativos_Log' AND COLUMN_NAME = 'NfseDps')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NfseDps INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de NfseDps na tabela Movimento_NFe");
            UpdateAutomaticUI.updateLog();
            // Movimento_NFe receives only NfseDps, not the series or number columns.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_NFe' AND COLUMN_NAME = 'NfseDps')
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD NfseDps INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region ClasseImpostoOperação - ISSQN
            // These three columns mirror those added to Movimento_Produto earlier, with identical
            // types and defaults, including TpRetIssqn defaulting to 1.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TribIssqn na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'TribIssqn')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD TribIssqn INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TpImunidade na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'TpImunidade')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD TpImunidade INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de TpRetIssqn na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'TpRetIssqn')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD TpRetIssqn INT NOT NULL DEFAULT(1);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region Filial - SN Apuração
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de RegApTribSN na tabela Filial");
            UpdateAutomaticUI.updateLog();
            // A single integer column on Filial, defaulting to 0 for existing rows.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Filial' AND COLUMN_NAME = 'RegApTribSN')
                        BEGIN
                            ALTER TABLE Filial ADD RegApTribSN INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region NFSe - Complemento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de cIndOpIss na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // cIndOpIss is text, not INT, and is added to both Movimento_Produto and
            // ClasseImpostoOperacao as VARCHAR(10) with an empty-string default.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'cIndOpIss')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD cIndOpIss VARCHAR(10) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de cIndOpIss na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'cIndOpIss')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD cIndOpIss VARCHAR(10) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region Planilha - Complemento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de nBM na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // nBM is VARCHAR(14) on both tables, so a value longer than 14 characters is rejected
            // on insert or update.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'nBM')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD nBM VARCHAR(14) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedBCBM na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // DECIMAL(18,2) holds 16 digits before the point and 2 after. A value of 12.345 is
            // stored as 12.35, and existing rows start at 0.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pRedBCBM')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pRedBCBM DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de nBM na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'nBM')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD nBM VARCHAR(14) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedBCBM na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pRedBCBM')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pRedBCBM DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            // vRedBCBM is added to Movimento_Produto here. ClasseImpostoOperacao gets the same
            // column at the end of this method, so both tables end up with nBM, pRedBCBM and
            // vRedBCBM.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vRedBCBM na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vRedBCBM')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vRedBCBM DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion

            #region Movimento - Ajuste 
            // tpSusp is added to both Movimento_Produto and ClasseImpostoOperacao as INT with
            // default 0.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de tpSusp na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'tpSusp')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD tpSusp INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de tpSusp na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'tpSusp')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD tpSusp INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IssProcessoSuspensao na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // IF EXISTS checks only that the column is there, not what it holds. NULL values are set
            // to '' first; ALTER COLUMN ... NOT NULL still fails if any row holds a value longer than
            // 30 characters. The same applies to the next step.
            sqlCmd = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'IssProcessoSuspensao')
                        BEGIN
                            EXEC('UPDATE ClasseImpostoOperacao SET IssProcessoSuspensao = '''' WHERE IssProcessoSuspensao IS NULL');
                            ALTER TABLE ClasseImpostoOperacao ALTER COLUMN IssProcessoSuspensao VARCHAR(30) NOT NULL
                        END";
            // The UPDATE is wrapped in EXEC so it is compiled only when the branch runs. A direct
            // UPDATE naming a column that does not exist would fail when SQL Server compiles the
            // batch, even inside the IF. In the C# verbatim string, '''' reaches SQL as two
            // escaped quotes, so the statement inside EXEC assigns the empty literal ''.
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            // The same NULL cleanup and VARCHAR(30) NOT NULL change, applied to
            // Movimento_Produto's copy of the column.
            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IssProcessoSuspensao na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlCmd = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'IssProcessoSuspensao')
                        BEGIN
                            EXEC('UPDATE Movimento_Produto SET IssProcessoSuspensao = '''' WHERE IssProcessoSuspensao IS NULL');
                            ALTER TABLE Movimento_Produto ALTER COLUMN IssProcessoSuspensao VARCHAR(30) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de vRedBCBM na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // Although the log line says "Alterando", the batch only adds vRedBCBM when it is
            // missing, using the same DECIMAL(18,2) type and 0 default as the Movimento_Produto
            // column.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'vRedBCBM')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD vRedBCBM DECIMAL(18,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion
        }
        #endregion

        #region UpVersion 673
        /// <summary>
        /// Creates one table. Being guarded, it is safe to repeat once the table exists.
        /// </summary>
        public static void upVersion673()
        {
            string sqlCmd = string.Empty;

            #region PermissaoGrupoTabelaPreco
            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de PermissaoGrupoTabelaPreco");
            UpdateAutomaticUI.updateLog();
            // The primary key on Ide is NONCLUSTERED, so this statement gives the table no
            // clustered index. Grupo__Ide and TabelaPreco__Ide get no foreign-key constraints
            // here. No column has a default, so every insert must supply all six values.
            sqlCmd = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                        WHERE TABLE_NAME = 'PermissaoGrupoTabelaPreco')
                        BEGIN
                        CREATE TABLE PermissaoGrupoTabelaPreco(
                            Ide UNIQUEIDENTIFIER NOT NULL,
                            Grupo__Ide UNIQUEIDENTIFIER NOT NULL,
                            TabelaPreco__Ide UNIQUEIDENTIFIER NOT NULL,
                            DataAlteracao DATETIME NOT NULL,
                            Status INT NOT NULL,
                            SaveWeb BIT NOT NULL,
                            CONSTRAINT PK_Ide_PermissaoGrupoTabelaPreco PRIMARY KEY NONCLUSTERED (Ide)) 
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion
        }
        #endregion

        #region UpVersion 672
        /// <summary>
        /// Adds one reference column to Movimento_Produto.
        /// </summary>
        public static void upVersion672()
        {
            string sqlCmd = string.Empty;

            #region Movimento - Ajuste
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de MovimentoDevolvido__Ide na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Existing rows are filled with the constant CAST(0x0 AS UNIQUEIDENTIFIER), not NULL.
            // Code reading MovimentoDevolvido__Ide for older rows must compare against that
            // constant rather than test for NULL.
            sqlCmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'MovimentoDevolvido__Ide')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD MovimentoDevolvido__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sqlCmd);
            #endregion
        }
        #endregion

        #region UpVersion 671
        /// <summary>
        /// Unlike the other versions, this step changes no schema. It decides from existing
        /// Configuracao data whether to call ReajustePrecoEntradaConfigBLL.ajuste.
        /// </summary>
        public static void upVersion671()
        {
            // Initialised empty, then replaced by the count query below before any use.
            string sqlCmd = string.Empty;

            #region Configs
            UpdateAutomaticUI.logHistory.Add("          > Alterando padrões de configuração da expedição");
            UpdateAutomaticUI.updateLog();
            // The instance is created only to read its Tela value for the query.
            ReajustePrecoEntradaConfig reajuste = new ReajustePrecoEntradaConfig();
            // Tela is placed into the SQL text by string interpolation, not as a parameter, and
            // the config name is fixed. The query counts rows whose Tela and Config both match.
            sqlCmd = $"SELECT COUNT(*) FROM Configuracao WHERE Tela = '{reajuste.Tela}' AND Config = 'ReajustePrecoEntradaConfig'";

            // ajuste is called only when valExists returns false for this count query. When
            // valExists reports a match, a rerun leaves the existing configuration unchanged.
            if (!AtualizaBancoBLL.valExists(sqlCmd))
                UpdateAutomatic.BLL.Config.ReajustePrecoEntradaConfigBLL.ajuste();
            #endregion
        }
        #endregion
    }
}
