/*
 * Applies the database schema changes for versions 86 to 91, one static method per version on the
 * partial class Update. Each method writes T-SQL into a local cmdDB and runs it through
 * AtualizaBancoBLL.runCommandDB. Most statements are wrapped in INFORMATION_SCHEMA existence
 * checks, or gated by AtualizaBancoBLL key checks, so a rerun skips work that is already done.
 * Every step first adds a message to UpdateAutomaticUI.logHistory and calls updateLog, and each
 * method ends by passing UpdateAutomaticUI.stepVersion to Version_UABLL.upLastVersion. Version 86
 * moves Movimento and several related tables to a uniqueidentifier Ide primary key, then fills new
 * Movimento__Ide link columns by matching branch and sequence numbers.
 */
using BLL;
using Entity;

namespace UpdateAutomatic {
    public partial class Update {
        /*==============================================================
                                    Versão 86
        ================================================================*/
        public static void upVersion86() {
            // The same string is reused for every statement in this method, and each step
            // overwrites it before passing it to runCommandDB, so no statement text carries over
            // from one step to the next.
            string cmdDB = string.Empty;

            #region > Tabela MOVIMENTO
            #region > Campo ID

            // Every step follows the same pattern: add an indented message to logHistory, call
            // updateLog, then run the statement, so each log entry is recorded before its
            // statement executes.
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID do Movimento");
            UpdateAutomaticUI.updateLog();
            // The ID column is dropped only when hasPrimaryKeyClustered returns true for
            // Movimento. The inner IF EXISTS also turns the ALTER into a no-op once ID is gone, so
            // rerunning version 86 does nothing here.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Movimento")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Movimento DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo Identificador
            UpdateAutomaticUI.logHistory.Add("          > Renomeando campo de Identificação do Movimento");
            UpdateAutomaticUI.updateLog();
            // sp_rename renames Identificador to Ide in place and keeps the existing values. Once
            // the rename is done the old name no longer exists, so the IF EXISTS check stops the
            // rename from running again on a rerun.
            cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento' 
                        AND (COLUMN_NAME = 'Identificador'))
                        BEGIN
                            EXEC sp_rename 'Movimento.Identificador', 'Ide';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            
            UpdateAutomaticUI.logHistory.Add("          > Ajustando os Identificadores do Movimento");
            UpdateAutomaticUI.updateLog();
            // Every row that still holds the same GUID literal the ADD statements use as their
            // DEFAULT gets its own NEWID(). This must happen before the primary key is added at
            // 53, because a PRIMARY KEY constraint cannot be created over duplicate values. It
            // must also run before the link updates below, which copy Movimento.Ide into child
            // tables.
            cmdDB = @"UPDATE Movimento SET Ide = NEWID() WHERE (Ide = '00000000-0000-0000-0000-000000000000');";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            #region > Campo IDE -> Chave primária
            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária Filial e Sequencia do Movimento");
            UpdateAutomaticUI.updateLog();
            // SQL Server allows only one primary key per table, so the old key is removed before
            // PK_Ide is added. dropPrimaryKey is called once for each of the two column names.
            AtualizaBancoBLL.dropPrimaryKey("Movimento", "Filial");
            AtualizaBancoBLL.dropPrimaryKey("Movimento", "Sequencia");
            // The ADD CONSTRAINT is skipped when Ide is already the key, so a rerun does not fail
            // on an existing PK_Ide. The inner IF EXISTS also skips it if the Ide column is
            // missing.
            if (AtualizaBancoBLL.HasPrimaryKey("Movimento", "Ide") == false) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Movimento ADD CONSTRAINT
                            PK_Ide PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo de relacionamento com a troca
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide para Troca no Movimento");
            UpdateAutomaticUI.updateLog();
            // The column is added as NOT NULL with a DEFAULT. SQL Server then fills existing rows
            // with the default, so the ADD succeeds on a table that already holds data.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento' 
                        AND (COLUMN_NAME = 'Troca__Ide'))
                        BEGIN
                            ALTER TABLE Movimento ADD Troca__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // This is a self-join: Movimento is aliased as both Mov and Troca. For each row with a
            // nonzero Troca_Sequencia and an unset Troca__Ide, it copies the Ide of the row in the
            // same Filial__Codigo whose Sequencia equals that Troca_Sequencia. For example, a row
            // in branch 1 with Troca_Sequencia 40 gets the Ide of row (1, 40). Rows with
            // Troca_Sequencia 0, or with no matching row, keep the default value.
            cmdDB = @"UPDATE Troca SET 
                        Troca.Troca__Ide = Mov.Ide
                        FROM Movimento as Mov, Movimento as Troca
                        WHERE Mov.Filial__Codigo = Troca.Filial__Codigo AND 
                              Mov.Sequencia = Troca.Troca_Sequencia AND 
                              Troca.Troca__Ide = '00000000-0000-0000-0000-000000000000' AND 
                              Troca.Troca_Sequencia <> 0";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion
            #endregion

            #region > Tabela MOVIMENTO_PRODUTO
            #region > Campo ID
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID do Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // This is the same gated ID removal as for Movimento. Movimento_Produto gets no new
            // primary key in this method; only the link column below is added.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Movimento_Produto")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Produto' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Movimento_Produto DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo de relacionamento com a tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide do Movimento no Movimento Produto");
            UpdateAutomaticUI.updateLog();
            // This is the NOT NULL plus DEFAULT pattern again, so existing product rows get the
            // default until the UPDATE below fills them.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Produto' 
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD Movimento__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // Copies the parent Ide by matching Filial__Codigo and Sequencia. For example, product
            // row (2, 15) receives the Ide of Movimento row (2, 15). The filter on the default
            // value means a rerun leaves rows that are already linked unchanged. Rows with no
            // matching parent keep the default.
            cmdDB = @"UPDATE Movimento_Produto SET 
                        Movimento__Ide = Movimento.Ide
                        FROM Movimento, Movimento_Produto
                        WHERE Movimento.Filial__Codigo = Movimento_Produto.Filial__Codigo AND 
                              Movimento.Sequencia = Movimento_Produto.Sequencia AND 
                              Movimento__Ide = '00000000-0000-0000-0000-000000000000'";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion
            #endregion

            #region > Tabela MOVIMENTO_FINANCEIRO
            #region > Campo Identificador
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide no Movimento Financeiro");
            UpdateAutomaticUI.updateLog();
            // Movimento_Financeiro has no Identificador column to rename, so Ide is added as a new
            // column. Every existing row starts with the default value, which the next UPDATE
            // replaces.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Financeiro' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando os Identificadores do Movimento Financeiro");
            UpdateAutomaticUI.updateLog();
            // Gives each row its own value so the clustered primary key on Ide, added at 172, can
            // be created without duplicates.
            cmdDB = @"UPDATE Movimento_Financeiro SET Ide = NEWID() WHERE (Ide = '00000000-0000-0000-0000-000000000000');";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            #region > Campo de relacionamento com a tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide do Movimento no Movimento Financeiro");
            UpdateAutomaticUI.updateLog();
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Financeiro' 
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD Movimento__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // This table stores the branch in a column named Filial, not Filial__Codigo, so the
            // join pairs Movimento.Filial__Codigo with Movimento_Financeiro.Filial, together with
            // the Sequencia values.
            cmdDB = @"UPDATE Movimento_Financeiro SET 
                        Movimento__Ide = Movimento.Ide
                        FROM Movimento, Movimento_Financeiro
                        WHERE Movimento.Filial__Codigo = Movimento_Financeiro.Filial AND 
                              Movimento.Sequencia = Movimento_Financeiro.Sequencia AND 
                              Movimento__Ide = '00000000-0000-0000-0000-000000000000'";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            #region > Campo ID -> Chave primária
            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária ID Movimento Financeiro");
            UpdateAutomaticUI.updateLog();
            // Here the key moves off ID before ID is dropped. SQL Server refuses to drop a column
            // that is part of the primary key, so this removal and the new key on Ide come before
            // the column drop at 189.
            AtualizaBancoBLL.dropPrimaryKey("Movimento_Financeiro", "ID");
            // This is skipped when Ide is already the primary key, so rerunning the method does
            // not try to create PK_Movimento_Financeiro_Ide twice.
            if (AtualizaBancoBLL.HasPrimaryKey("Movimento_Financeiro", "Ide") == false) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Financeiro' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Movimento_Financeiro ADD CONSTRAINT
                            PK_Movimento_Financeiro_Ide PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo ID
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID do Movimento Financeiro");
            UpdateAutomaticUI.updateLog();
            // This runs only after the key was switched to Ide above. It is still gated by
            // hasPrimaryKeyClustered, and the IF EXISTS makes it a no-op once ID is gone.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Movimento_Financeiro")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Financeiro' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Movimento_Financeiro DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion
            #endregion

            #region > Tabela MOVIMENTO_NFE
            #region > Campo Identificador
            // Same rename as for Movimento: Identificador becomes Ide, and the existence check
            // makes it run only once.
            UpdateAutomaticUI.logHistory.Add("          > Renomeando campo de Identificação do Movimento NFe");
            UpdateAutomaticUI.updateLog();
            cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_NFe' 
                        AND (COLUMN_NAME = 'Identificador'))
                        BEGIN
                            EXEC sp_rename 'Movimento_NFe.Identificador', 'Ide';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando os Identificadores do Movimento NFe");
            UpdateAutomaticUI.updateLog();
            // Each row still holding the default literal gets a fresh NEWID(), so
            // PK_Movimento_NFe_Ide at 225 can be created over distinct values.
            cmdDB = @"UPDATE Movimento_NFe SET Ide = NEWID() WHERE (Ide = '00000000-0000-0000-0000-000000000000');";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            #region > Campo ID -> Chave primária
            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária ID do Movimento NFe");
            UpdateAutomaticUI.updateLog();
            // The old key on ID is removed before the Ide key is added and before the ID column is
            // dropped at 242. The column cannot be dropped while the key still uses it.
            AtualizaBancoBLL.dropPrimaryKey("Movimento_NFe", "ID");
            // The ADD is skipped if Ide is already the key or if the Ide column is missing, so the
            // step can be repeated.
            if (AtualizaBancoBLL.HasPrimaryKey("Movimento_NFe", "Ide") == false) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_NFe' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Movimento_NFe ADD CONSTRAINT
                            PK_Movimento_NFe_Ide PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo ID
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID do Movimento NFe");
            UpdateAutomaticUI.updateLog();
            // The column is dropped only when hasPrimaryKeyClustered returns true and ID still
            // exists. Because the key moved to Ide at 224, no key constraint references ID at this
            // point.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Movimento_NFe")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_NFe' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Movimento_NFe DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo de relacionamento com a tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide do Movimento no Movimento NFe");
            UpdateAutomaticUI.updateLog();
            // Adds the link column as NOT NULL with a DEFAULT, so existing NFe rows receive the
            // default value until the following UPDATE fills them.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_NFe' 
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            ALTER TABLE Movimento_NFe ADD Movimento__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // Like Movimento_Financeiro, this table's branch column is Filial. Rows are matched to
            // Movimento on Filial and Sequencia, and only rows still at the default are updated.
            cmdDB = @"UPDATE Movimento_NFe SET 
                        Movimento__Ide = Movimento.Ide
                        FROM Movimento, Movimento_NFe
                        WHERE Movimento.Filial__Codigo = Movimento_NFe.Filial AND 
                              Movimento.Sequencia = Movimento_NFe.Sequencia AND 
                              Movimento__Ide = '00000000-0000-0000-0000-000000000000'";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion
            #endregion 

            #region > Tabela FINANCEIRO_CAIXA
            #region > Campo Identificador
            UpdateAutomaticUI.logHistory.Add("          > Renomeando campo de Identificação do Financeiro Caixa");
            UpdateAutomaticUI.updateLog();
            // Renames Identificador to Ide if it is still present, and does nothing on a rerun.
            cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Caixa' 
                        AND (COLUMN_NAME = 'Identificador'))
                        BEGIN
                            EXEC sp_rename 'Financeiro_Caixa.Identificador', 'Ide';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando os Identificadores do Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // Assigns a fresh NEWID() to every row still at the default literal. Unlike the other
            // tables, Financeiro_Caixa gets no new primary key in this method.
            cmdDB = @"UPDATE Financeiro_Caixa SET Ide = NEWID() WHERE (Ide = '00000000-0000-0000-0000-000000000000');";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            #region > Campo ID
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID do Financeiro_Caixa");
            UpdateAutomaticUI.updateLog();
            // The ID column is dropped only when hasPrimaryKeyClustered is true for
            // Financeiro_Caixa and the column still exists.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Financeiro_Caixa")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Caixa' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Financeiro_Caixa DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo de relacionamento com a tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide do Movimento no Financeiro Caixa");
            UpdateAutomaticUI.updateLog();
            // Adds Movimento__Ide as NOT NULL with a DEFAULT, so the ADD works on existing rows.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Caixa' 
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            ALTER TABLE Financeiro_Caixa ADD Movimento__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // Financeiro_Caixa refers to its movement through Movimento_Filial and
            // Movimento_Sequencia, so those are the columns matched against
            // Movimento.Filial__Codigo and Movimento.Sequencia. For example, a cash row with
            // Movimento_Filial 3 and Movimento_Sequencia 8 receives the Ide of Movimento row (3,
            // 8).
            cmdDB = @"UPDATE Financeiro_Caixa SET 
                        Movimento__Ide = Movimento.Ide
                        FROM Movimento, Financeiro_Caixa
                        WHERE Movimento.Filial__Codigo = Financeiro_Caixa.Movimento_Filial AND 
                              Movimento.Sequencia = Financeiro_Caixa.Movimento_Sequencia AND 
                              Movimento__Ide = '00000000-0000-0000-0000-000000000000'";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion 
            #endregion

            #region > Tabela FINANCEIRO_CONTA
            #region > Campo Identificador
            UpdateAutomaticUI.logHistory.Add("          > Renomeando campo de Identificação do Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            // Renames Identificador to Ide with the same once-only existence guard used for the
            // other tables.
            cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Conta' 
                        AND (COLUMN_NAME = 'Identificador'))
                        BEGIN
                            EXEC sp_rename 'Financeiro_Conta.Identificador', 'Ide';
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            UpdateAutomaticUI.logHistory.Add("          > Ajustando os Identificadores do Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // Gives each row a distinct Ide before PK_Financeiro_Conta_Ide is created at 355,
            // where duplicates would make the ADD CONSTRAINT fail.
            cmdDB = @"UPDATE Financeiro_Conta SET Ide = NEWID() WHERE (Ide = '00000000-0000-0000-0000-000000000000');";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            #region > Campo ID -> Chave primária
            UpdateAutomaticUI.logHistory.Add("          > Removendo chave primária ID do Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            // The old key on ID must go first: a table can have only one primary key, and ID
            // cannot be dropped at 372 while the key still uses it.
            AtualizaBancoBLL.dropPrimaryKey("Financeiro_Conta", "ID");
            // The ADD is skipped when Ide is already the primary key or the Ide column is absent,
            // so repeated runs succeed.
            if (AtualizaBancoBLL.HasPrimaryKey("Financeiro_Conta", "Ide") == false) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Conta' 
                        AND (COLUMN_NAME = 'Ide'))
                        BEGIN
                            ALTER TABLE dbo.Financeiro_Conta ADD CONSTRAINT
                            PK_Financeiro_Conta_Ide PRIMARY KEY CLUSTERED (Ide) 
                            WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo ID
            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID do Financeiro_Conta");
            UpdateAutomaticUI.updateLog();
            // Runs after the key was moved to Ide. It is gated by hasPrimaryKeyClustered and by
            // the column existence check.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Financeiro_Conta")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Conta' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Financeiro_Conta DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            #region > Campo de relacionamento com a tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide do Movimento no Financeiro Conta");
            UpdateAutomaticUI.updateLog();
            // Adds the link column as NOT NULL with a DEFAULT, so existing account rows receive
            // the default until matched below.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Conta' 
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            ALTER TABLE Financeiro_Conta ADD Movimento__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // Matches on Filial__Codigo and Sequencia, the same column names Movimento uses. Only
            // rows still at the default are touched, so a rerun does not rewrite links that are
            // already set.
            cmdDB = @"UPDATE Financeiro_Conta SET 
                        Movimento__Ide = Movimento.Ide
                        FROM Movimento, Financeiro_Conta
                        WHERE Movimento.Filial__Codigo = Financeiro_Conta.Filial__Codigo AND 
                              Movimento.Sequencia = Financeiro_Conta.Sequencia AND 
                              Movimento__Ide = '00000000-0000-0000-0000-000000000000'";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion 
            #endregion

            #region > Tabela FABRICACAO
            #region > Campo de relacionamento com a tabela Movimento
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Ide do Movimento no Fabricacao");
            UpdateAutomaticUI.updateLog();
            // The existence check looks at both Fabricacao and Producao, so the ADD is skipped
            // when either table already has Movimento__Ide. The ALTER itself only targets
            // Fabricacao.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Fabricacao' OR TABLE_NAME = 'Producao')
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            ALTER TABLE Fabricacao ADD Movimento__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            // The UPDATE is wrapped in its own check on Fabricacao alone, so it runs only when
            // that table has the column. Fabricacao.FilialIde is paired with
            // Movimento.Filial__Codigo, and Sequencia with Sequencia.
            cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Fabricacao')
                        AND (COLUMN_NAME = 'Movimento__Ide'))
                        BEGIN
                            UPDATE Fabricacao SET 
                            Movimento__Ide = Movimento.Ide
                            FROM Movimento, Fabricacao
                            WHERE Movimento.Filial__Codigo = Fabricacao.FilialIde AND 
                                  Movimento.Sequencia = Fabricacao.Sequencia AND 
                                  Movimento__Ide = '00000000-0000-0000-0000-000000000000'
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion 
            #endregion

            #region > Ajustando campo de Descrição do Financeiro Conta
            UpdateAutomaticUI.logHistory.Add("          > Aumentando tamanho da descrição no Financeiro Conta");
            // This statement has no INFORMATION_SCHEMA guard, so it runs on every pass and
            // re-applies the same definition. Under SQL Server rules the ALTER fails if any
            // existing Descricao is NULL, because the column is declared NOT NULL.
            cmdDB = @"ALTER TABLE Financeiro_Conta ALTER COLUMN Descricao VARCHAR(255) NOT NULL";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            // Closing sequence: log the finished stepVersion, refresh the log, then pass
            // stepVersion to upLastVersion. Because this comes after every statement above, it is
            // reached only after all of them have returned without throwing.
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        } // FIM DA VERSAO 86

        /*==============================================================
                                    Versão 87
        ================================================================*/
        public static void upVersion87() {
            // The local command string is reused for the single statement of version 87.
            string cmdDB = string.Empty;

            #region > Tabela FINANCEIRO_CAIXA_MOV
            #region > Campo de Data_Alteracao
            UpdateAutomaticUI.logHistory.Add("          > Adicionando data alteração no Financeiro Caixa Mov");
            UpdateAutomaticUI.updateLog();
            // Adds Data_Alteracao only if it is missing. Being NOT NULL with the fixed default
            // '1900-01-01 00:00:00', it gives every existing row that date.
            cmdDB = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Financeiro_Caixa_Mov' 
                            AND COLUMN_NAME = 'Data_Alteracao')
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Mov ADD Data_Alteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            // Records stepVersion as the last applied version once the column step has returned.
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
            #endregion
        }// FIM DA VERSAO 87

        /*==============================================================
                                    Versão 88
        ================================================================*/
        public static void upVersion88() {
            // The local command string is reused for the single statement of version 88.
            string cmdDB = string.Empty;

            #region > Tabela FINANCEIRO_CAIXA_LINK
            #region > Campo ID
            UpdateAutomaticUI.logHistory.Add(" > Removendo coluna ID do Financeiro Caixa Link");
            UpdateAutomaticUI.updateLog();
            // Drops ID only when hasPrimaryKeyClustered is true for Financeiro_Caixa_Link. The IF
            // EXISTS makes a repeat run a no-op. No new key is added in this method.
            if (AtualizaBancoBLL.hasPrimaryKeyClustered("Financeiro_Caixa_Link")) {
                cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Financeiro_Caixa_Link' 
                        AND (COLUMN_NAME = 'ID'))
                        BEGIN
                            ALTER TABLE Financeiro_Caixa_Link DROP COLUMN ID
                        END";
                AtualizaBancoBLL.runCommandDB(cmdDB);
            }
            #endregion

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            // Stores stepVersion through upLastVersion after the ID step has returned.
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
            #endregion
        }// FIM DA VERSAO 88

        /*==============================================================
                                    Versão 89
        ================================================================*/
        public static void upVersion89() {
            // Version 89 first creates the bank movement table, then adds a link column to
            // Movimento_Financeiro.
            string cmdDB = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Conta Corrente Movimentacao");
            UpdateAutomaticUI.updateLog();
            // The table is created only when neither Conta_Corrente_Mov nor ContaBancariaMov
            // exists, so finding either name skips creation. The table has a clustered primary key
            // on Ide and no column defaults, so every insert must supply all eight NOT NULL
            // values.
            cmdDB = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                        WHERE TABLE_NAME = 'Conta_Corrente_Mov' OR TABLE_NAME = 'ContaBancariaMov')
                        BEGIN
                        CREATE TABLE [dbo].[Conta_Corrente_Mov](
                            [Ide] [uniqueidentifier] NOT NULL,
                            [Conta_Corrente__Ide] [uniqueidentifier] NOT NULL,
                            [Data] [datetime] NOT NULL,
                            [Valor] [decimal](18, 2) NOT NULL,
                            [Descricao] [varchar](100) NOT NULL,
                            [Referencia] [varchar](30) NOT NULL,
                            [TransactionID] [varchar](50) NOT NULL,
                            [Data_Alteracao] [datetime] NOT NULL,
                         CONSTRAINT [PK_Conta_Corrente_Mov] PRIMARY KEY CLUSTERED 
                        (
                            [Ide] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);

            #region > Tablea Movimento_Financeiro
            #region > Campo Conta_Corrente
            UpdateAutomaticUI.logHistory.Add("          > Adicionando Conta Corrente no Movimento Financeiro");
            UpdateAutomaticUI.updateLog();
            // Conta_Corrente__Ide is added as NOT NULL with a DEFAULT, so existing financial rows
            // get the default GUID literal. This method does not fill it from Conta_Corrente_Mov.
            cmdDB = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Financeiro' 
                            AND COLUMN_NAME = 'Conta_Corrente__Ide')
                        BEGIN
                            ALTER TABLE Movimento_Financeiro ADD Conta_Corrente__Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
            #endregion

            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }// FIM DA VERSAO 89

        /*==============================================================
                                    Versão 90
        ================================================================*/
        public static void upVersion90() {
            // Version 90 creates the print area table and adds a reference to it on products.
            string cmdDB = string.Empty;

            #region > Tabelas de Area_Impressao
            #region > Criação da tabela de Area_Impressao
            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Area Impressao");
            UpdateAutomaticUI.updateLog();
            // Area_Impressao is created only if absent. Its Ide is the clustered primary key, and
            // Codigo, Nome and Data_Alteracao are all NOT NULL with no defaults.
            cmdDB = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Area_Impressao')
                        BEGIN
                            CREATE TABLE Area_Impressao(
                                Ide UNIQUEIDENTIFIER NOT NULL,
                                Codigo INT NOT NULL,
                                Nome VARCHAR(50) NOT NULL,
                                Data_Alteracao DATETIME NOT NULL,

                                CONSTRAINT PK_Area_Impressao PRIMARY KEY CLUSTERED(Ide ASC)
                                    WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                ) ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion 

            #region > CAmpo area_impressao_ide na tabela Produtos
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo Ide de Area Impressao na tabela Produtos");
            UpdateAutomaticUI.updateLog();
            // The check accepts either Produtos or Produto as the table holding
            // Area_Impressao__Ide, but the ALTER targets Produtos. The column is NOT NULL with a
            // DEFAULT, so existing product rows get the default value when it is added.
            cmdDB = @"IF NOT EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                        AND (COLUMN_NAME = 'Area_Impressao__Ide'))
                        BEGIN
                            ALTER TABLE Produtos ADD 
                                Area_Impressao__Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion 

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            // Stores stepVersion once both version 90 steps have returned.
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
            #endregion
        }// FIM DA VERSAO 90

        /// <summary>
        /// Version 91 removes the Cancelado column from Movimento_Produto, then records the
        /// version.
        /// </summary>
        public static void upVersion91() {
            string cmdDB = string.Empty;

            #region > Removendo campo Cancelado na tabela Movimento_Produto
            UpdateAutomaticUI.logHistory.Add("          > Removento campo de cancelamento na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // SQL Server refuses to drop a column while a constraint such as a DEFAULT is bound to
            // it, so dropConstraint runs before the DROP COLUMN below.
            AtualizaBancoBLL.dropConstraint("Movimento_Produto", "Cancelado");
            // The IF EXISTS guard makes the drop a no-op once Cancelado has been removed, so a
            // rerun of version 91 does not fail here.
            cmdDB = @"IF EXISTS(
                        SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                        TABLE_NAME = 'Movimento_Produto' 
                        AND (COLUMN_NAME = 'Cancelado'))
                        BEGIN
                            ALTER TABLE Movimento_Produto DROP COLUMN Cancelado;
                        END";
            AtualizaBancoBLL.runCommandDB(cmdDB);
            #endregion

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            // Records stepVersion as the last applied version after the column removal has
            // returned.
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }// FIM VERSÃO 91
    }
}
