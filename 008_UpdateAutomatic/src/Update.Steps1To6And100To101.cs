/*
 * Applies the schema steps for database versions 1 to 6, 100 and 101 on SQL Server, adding
 * columns, tables and keys and importing Cest rows. Each upVersion method writes progress lines to
 * the shared UpdateAutomaticUI.logHistory list and calls updateLog, then sends T-SQL strings one
 * after another through BLL.AtualizaBancoBLL.runCommandDB, and ends by writing its version through
 * BLL.Version_UABLL.upLastVersion. Most schema changes sit inside INFORMATION_SCHEMA existence
 * checks, so a step stopped part-way can run again. Many steps add a column as nullable with a
 * default, fill the NULLs, then alter it to NOT NULL. Steps 100 and 101 take their version number
 * from the shared UpdateAutomaticUI.stepVersion instead of a literal.
 */
using System;
using _src = UpdateAutomatic;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// The version recorded comes from stepVersion, not a fixed number, unlike versions 1–6. It
        /// relies on stepVersion having been set by the caller first.
        /// </summary>
        public static void upVersion101()
        {
            // strCommand is assigned before it is first sent, so its starting empty value is never
            // run.
            String strCommand = String.Empty;

            // The log line is added and updateLog is called before the ALTER is sent, so the
            // message is on screen while the command runs.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Produtos Couvert na tabela de Produtos");
            UpdateAutomaticUI.updateLog();

            /* TABLE Produtos */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'Produto_Couvert')
                        BEGIN
                            ALTER TABLE Produtos ADD Produto_Couvert BIT NOT NULL DEFAULT(0)
                        END";

            // A NOT NULL column with DEFAULT(0) is filled with 0 on existing rows when SQL Server
            // adds it, so this step needs no backfill and no later ALTER COLUMN, unlike the
            // nullable columns in steps 1 to 6.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // The completion text is built from stepVersion when this line runs. For example, with
            // stepVersion set to 101 the log reads "Concluída atualização versão 101".
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + _src.UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();

            // The version is recorded only after every command above has returned. A failure
            // part-way leaves the version unchanged, so the step runs again, and the existence
            // guards keep that rerun harmless.
            BLL.Version_UABLL.upLastVersion(_src.UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// Adds four integer columns to Usuarios_Ativos_Log, each in its own guarded command with
        /// its own log line, and then records stepVersion. Each column is NOT NULL DEFAULT(0), so
        /// rows that already exist get 0 and no backfill step follows.
        /// </summary>
        public static void upVersion100()
        {
            String strCommand = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo NFe Número na tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();

            //  Usuário
            /* TABLE Usuarios_Ativos_Log */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log' 
                            AND COLUMN_NAME = 'NFe_Numero')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NFe_Numero INT NOT NULL DEFAULT(0)
                        END";

            // Each guard checks one column name only. If an earlier run added NFe_Numero and then
            // stopped, a rerun skips this ADD and carries on with the next column.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo NFe Série na tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();

            //  Usuário
            /* TABLE Usuarios_Ativos_Log */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log' 
                            AND COLUMN_NAME = 'NFe_Serie')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NFe_Serie INT NOT NULL DEFAULT(0)
                        END";

            // Same pattern as above for NFe_Serie. The column is INT, not text.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo NFCe Número na tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();

            //  Usuário
            /* TABLE Usuarios_Ativos_Log */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log' 
                            AND COLUMN_NAME = 'NFCe_Numero')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NFCe_Numero INT NOT NULL DEFAULT(0)
                        END";

            // The NFCe pair below repeats the NFe pair with the same INT NOT NULL DEFAULT(0)
            // definition.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo NFCe Série na tabela Usuarios Ativos Log");
            UpdateAutomaticUI.updateLog();

            //  Usuário
            /* TABLE Usuarios_Ativos_Log */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Usuarios_Ativos_Log' 
                            AND COLUMN_NAME = 'NFCe_Serie')
                        BEGIN
                            ALTER TABLE Usuarios_Ativos_Log ADD NFCe_Serie INT NOT NULL DEFAULT(0)
                        END";

            // This is the last schema command of the step. A failure here leaves stepVersion
            // unrecorded, and the guards skip the three columns already added when the step runs
            // again.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + _src.UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();

            // stepVersion is read at this point, so it must still hold this step's number when the
            // step finishes.
            BLL.Version_UABLL.upLastVersion(_src.UpdateAutomaticUI.stepVersion);
        }

        /// <summary>
        /// Adds the Identificador column to Log, then makes it NOT NULL. The constraint and keys
        /// are dropped before the column is altered, NULLs are filled with an empty string, and
        /// only then is the column redefined. The order of the calls below matters.
        /// </summary>
        public static void upVersion1()
        {
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos na tabela de Log");
            UpdateAutomaticUI.updateLog();

            /* TABLE Log */
            string strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Log' 
                            AND COLUMN_NAME = 'Identificador')
                        BEGIN
                        ALTER TABLE Log ADD Identificador VARCHAR(50) NULL DEFAULT('')
                        END";

            // Added as NULL with DEFAULT(''). When SQL Server adds a nullable column with a
            // default and no WITH VALUES, existing rows keep NULL, which is why the backfill
            // further down is needed.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // The constraint on Identificador is dropped before the column is made NOT NULL below.
            // The clustered and non-unique nonclustered keys on Log are dropped here as well,
            // before the column type is changed.
            BLL.AtualizaBancoBLL.dropConstraint("Log", "Identificador");
            BLL.AtualizaBancoBLL.verifyAndDropClusteredKey("Log");
            BLL.AtualizaBancoBLL.dropNonUniqueNonClusteredKey("Log");

            // updateLog runs again here without a new line in logHistory, after the three key and
            // constraint calls have returned.
            UpdateAutomaticUI.updateLog();

            // NULLs must be filled with '' before the ALTER to NOT NULL on the next statement, or
            // that ALTER fails on old rows. Both statements check that the column exists, so the
            // step can run again safely.
            strCommand = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Log' 
                            AND COLUMN_NAME = 'Identificador')
                            BEGIN
                                UPDATE Log SET Identificador = '' WHERE (Identificador IS NULL)
                            END";

            // On a rerun where no row is NULL, the UPDATE matches nothing and the step moves on to
            // the ALTER.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // Only safe after the backfill above, because any row still holding NULL makes this
            // ALTER fail.
            strCommand = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Log' 
                            AND COLUMN_NAME = 'Identificador')
                            BEGIN
                                ALTER TABLE Log ALTER COLUMN Identificador VARCHAR(50) NOT NULL
                            END";

            // The ALTER restates VARCHAR(50), the length used in the ADD, so only the nullability
            // changes. On a rerun where the column is already NOT NULL, the same definition is
            // applied again.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // Steps 1 to 6 write a literal version number in their completion message, not
            // stepVersion.
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 1");
            UpdateAutomaticUI.updateLog();

            // The version is written last, so an exception above leaves version 1 unrecorded and
            // the step runs again on the next start.
            BLL.Version_UABLL.upLastVersion(1);
        }

        /// <summary>
        /// Adds Localizacao to Produtos as a nullable VARCHAR(15) with default '', then fills NULLs
        /// and makes it NOT NULL in one batch.
        /// </summary>
        public static void upVersion2()
        {
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de localização nos produtos");
            UpdateAutomaticUI.updateLog();

            /* TABLE Produtos */
            string strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'Localizacao')
                        BEGIN
                        ALTER TABLE Produtos ADD Localizacao VARCHAR(15) NULL DEFAULT('')
                        END";

            // The ADD guard matches either the Produtos or the Produto table name, while the next
            // guard matches only Produtos.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produtos'
                            AND COLUMN_NAME = 'Localizacao')
                        BEGIN

                        update Produtos set Localizacao = '' WHERE (Localizacao IS NULL);

                        ALTER TABLE Produtos ALTER COLUMN Localizacao VARCHAR(15) NOT NULL

                        END";

            // The UPDATE and the ALTER run in order inside the same IF block, so the ALTER sees
            // the rows after their NULLs are replaced by ''. The length stays 15 in both
            // statements.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 2");
            UpdateAutomaticUI.updateLog();

            // Written only after both commands above have returned, so a failing ALTER leaves
            // version 2 unrecorded.
            BLL.Version_UABLL.upLastVersion(2);
        }

        /// <summary>
        /// Adds six decimal(18, 2) money and tax-base columns first to Movimento_Produto and then
        /// to Movimento. Each column is added as nullable in its own guarded command, then one
        /// batch per table fills NULLs with 0 and makes all six NOT NULL.
        /// </summary>
        public static void upVersion3()
        {
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos na tabela Movimento Produtos");
            UpdateAutomaticUI.updateLog();

            //  Produto
            /* TABLE Movimento_Produto */
            string strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Valor_Seguro')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Valor_Seguro [decimal](18, 2) NULL DEFAULT('0')
                        END";

            // DEFAULT('0') is a string literal that SQL Server converts to the column type, so the
            // default value is 0.00 in decimal(18, 2).
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Valor_Outro')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Valor_Outro [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Base_IPI')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Base_IPI [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Valor_IPI')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Valor_IPI [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Base_PIS')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Base_PIS [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Base_COFINS')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Base_COFINS [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // The CASE expressions keep existing values and turn only NULLs into 0. The update
            // runs on every row, even when nothing is NULL, and there is no existence guard, so
            // the six ADD steps above must have succeeded first.
            strCommand = @"UPDATE Movimento_Produto SET 
                            Valor_Seguro = (CASE WHEN (Valor_Seguro IS NULL) THEN 0 ELSE Valor_Seguro END),
                            Valor_Outro = (CASE WHEN (Valor_Outro IS NULL) THEN 0 ELSE Valor_Outro END),
                            Base_IPI = (CASE WHEN (Base_IPI IS NULL) THEN 0 ELSE Base_IPI END),
                            Valor_IPI = (CASE WHEN (Valor_IPI IS NULL) THEN 0 ELSE Valor_IPI END),
                            Base_PIS = (CASE WHEN (Base_PIS IS NULL) THEN 0 ELSE Base_PIS END),
                            Base_COFINS = (CASE WHEN (Base_COFINS IS NULL) THEN 0 ELSE Base_COFINS END);

                        ALTER TABLE Movimento_Produto ALTER COLUMN 
                            Valor_Seguro [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN 
                            Valor_Outro [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN  
                            Base_IPI [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN   
                            Valor_IPI [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN  
                            Base_PIS [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN   
                            Base_COFINS [decimal](18, 2) NOT NULL ";

            // On a rerun after success, the CASE leaves every value as it is and each ALTER
            // restates the existing decimal(18, 2) NOT NULL definition, so the batch can run
            // again.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // The second half of the step repeats the same six columns on the Movimento table.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            //  Cabeçalho
            /* TABLE Movimento */
            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Valor_Seguro')
                        BEGIN
                        ALTER TABLE Movimento ADD Valor_Seguro [decimal](18, 2) NULL DEFAULT('0')
                        END";

            // Guards and ADDs match the Movimento_Produto ones above, with only the table name
            // changed.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Valor_Outro')
                        BEGIN
                        ALTER TABLE Movimento ADD Valor_Outro [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Base_IPI')
                        BEGIN
                        ALTER TABLE Movimento ADD Base_IPI [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Valor_IPI')
                        BEGIN
                        ALTER TABLE Movimento ADD Valor_IPI [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Base_PIS')
                        BEGIN
                        ALTER TABLE Movimento ADD Base_PIS [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"
                        IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' 
                            AND COLUMN_NAME = 'Base_COFINS')
                        BEGIN
                        ALTER TABLE Movimento ADD Base_COFINS [decimal](18, 2) NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // This is the same backfill-then-NOT NULL sequence used for Movimento_Produto, applied
            // here to the header table Movimento.
            strCommand = @"UPDATE Movimento SET 
                            Valor_Seguro = (CASE WHEN (Valor_Seguro IS NULL) THEN 0 ELSE Valor_Seguro END),
                            Valor_Outro = (CASE WHEN (Valor_Outro IS NULL) THEN 0 ELSE Valor_Outro END),
                            Base_IPI = (CASE WHEN (Base_IPI IS NULL) THEN 0 ELSE Base_IPI END),
                            Valor_IPI = (CASE WHEN (Valor_IPI IS NULL) THEN 0 ELSE Valor_IPI END),
                            Base_PIS = (CASE WHEN (Base_PIS IS NULL) THEN 0 ELSE Base_PIS END),
                            Base_COFINS = (CASE WHEN (Base_COFINS IS NULL) THEN 0 ELSE Base_COFINS END);

                        ALTER TABLE Movimento ALTER COLUMN 
                            Valor_Seguro [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN 
                            Valor_Outro [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN  
                            Base_IPI [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN   
                            Valor_IPI [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN  
                            Base_PIS [decimal](18, 2) NOT NULL;
                        ALTER TABLE Movimento ALTER COLUMN   
                            Base_COFINS [decimal](18, 2) NOT NULL ";

            // If any of the six ADDs above did not run, this unguarded batch refers to a missing
            // column and runCommandDB gets an error before upLastVersion is reached.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 3");
            UpdateAutomaticUI.updateLog();

            // Version 3 is recorded only after both tables have all six columns as NOT NULL.
            BLL.Version_UABLL.upLastVersion(3);
        }

        /// <summary>
        /// Adds product grade support. It creates Produtos_Grade, adds four grade columns to
        /// Movimento_Produto, rebuilds the Estoque_Atual primary key on ID, and adds three grade
        /// columns to Estoque_Atual. Each nullable column is backfilled and then altered to NOT
        /// NULL.
        /// </summary>
        public static void upVersion4()
        {
            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos para Grade de Produtos");
            UpdateAutomaticUI.updateLog();

            /* TABLE Produtos_Grade*/
            string strCommand = @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES 
                               WHERE (TABLE_NAME = 'Produtos_Grade' OR TABLE_NAME = 'ProdutoGrade'))
                        BEGIN
                        CREATE TABLE [dbo].[Produtos_Grade](
                            [Ordem] [int] IDENTITY(1,1) NOT NULL,
                            [Ide] [varchar](50) NOT NULL,
                            [Produto] [varchar](30) NOT NULL,
                            [Tamanho] [int] NOT NULL,
                            [Cor] [int] NOT NULL,
                            [Codigo] [varchar](36) NOT NULL,
                            [Alteracao_Data] [datetime] NOT NULL,
                            [Alteracao_Funcionario] [int] NOT NULL,
                         CONSTRAINT [PK_Produtos_Grade] PRIMARY KEY CLUSTERED 
                        (
                            [Ordem] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        ) ON [PRIMARY]
                        END";

            // The CREATE runs only when neither Produtos_Grade nor ProdutoGrade exists. Ordem is
            // IDENTITY(1,1), so the first row gets 1 and each new row the next number, and Ordem
            // is the clustered primary key.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos na tabela Movimento Produtos");
            UpdateAutomaticUI.updateLog();

            //  Produto
            /* TABLE Movimento_Produto */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Produto__Tipo')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Produto__Tipo [varchar](1) NULL DEFAULT('')
                        END";

            // Produto__Tipo is varchar(1), so it holds at most one character. Its default '' is an
            // empty string, not NULL.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Produto__Codigo_Grade')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Produto__Codigo_Grade [varchar](40) NULL DEFAULT('')
                        END";

            // Produto__Codigo_Grade is varchar(40), and the later ALTER restates the same length.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Produto__Tamanho')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Produto__Tamanho [int] NULL DEFAULT('0')
                        END";

            // DEFAULT('0') on an int column is converted to the integer 0.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Produto__Cor')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Produto__Cor [int] NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // Text columns are filled with '' and int columns with 0 before becoming NOT NULL. The
            // varchar lengths here must match the ADD statements above, or the ALTER changes the
            // column type.
            strCommand = @"UPDATE Movimento_Produto SET 
                            Produto__Tipo = (CASE WHEN (Produto__Tipo IS NULL) THEN '' ELSE Produto__Tipo END),
                            Produto__Codigo_Grade = (CASE WHEN (Produto__Codigo_Grade IS NULL) THEN '' ELSE Produto__Codigo_Grade END),
                            Produto__Tamanho = (CASE WHEN (Produto__Tamanho IS NULL) THEN 0 ELSE Produto__Tamanho END),
                            Produto__Cor = (CASE WHEN (Produto__Cor IS NULL) THEN 0 ELSE Produto__Cor END);

                        ALTER TABLE Movimento_Produto ALTER COLUMN 
                            Produto__Tipo [varchar](1) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN 
                            Produto__Codigo_Grade [varchar](40) NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN  
                            Produto__Tamanho [int] NOT NULL;
                        ALTER TABLE Movimento_Produto ALTER COLUMN   
                            Produto__Cor [int] NOT NULL;";

            // The text columns get '' and the int columns get 0, matching their defaults. After
            // this batch all four columns are NOT NULL.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campos na tabela Estoque Atual");
            UpdateAutomaticUI.updateLog();

            //  Estoque
            /* TABLE Estoque_Atual */
            // Drops the key tied to Ide before the key is rebuilt on ID further down. The later
            // DROP only runs while a primary key still shows in TABLE_CONSTRAINTS.
            BLL.AtualizaBancoBLL.dropPrimaryKey("Estoque_Atual", "Ide");

            // The query returns the name of the Estoque_Atual primary key, if one is still present
            // after dropPrimaryKey.
            strCommand = @"SELECT CONSTRAINT_NAME 
                          FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS 
                         WHERE TABLE_NAME = 'Estoque_Atual' AND CONSTRAINT_TYPE = 'PRIMARY KEY'";

            // Read the primary key name after dropPrimaryKey runs, because the name can differ
            // between databases and the command below has to name it explicitly.
            String strSQLConstraint = BLL.AtualizaBancoBLL.runReturnString(strCommand);

            // Runs as one batch: it drops the current key and adds a primary key on ID. If ID
            // holds duplicates or NULLs, the ADD fails after the DROP has already run, and the
            // table is left with no key.
            strCommand = @"IF EXISTS(SELECT CONSTRAINT_NAME 
                            FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS 
                            WHERE TABLE_NAME = 'Estoque_Atual' AND CONSTRAINT_TYPE = 'PRIMARY KEY')
                        BEGIN
                        ALTER TABLE Estoque_Atual DROP CONSTRAINT PK_Estoque_Atual_1;
                        END
                        ALTER TABLE Estoque_Atual ADD CONSTRAINT PK_Estoque_Atual_1 PRIMARY KEY (ID);";

            // Swaps the hard-coded key name in the DROP above for the primary key name read back
            // from INFORMATION_SCHEMA, so the DROP hits whatever key the database still has. A
            // table has at most one primary key, so a single name is enough.
            if (!String.IsNullOrEmpty(strSQLConstraint))
                strCommand = strCommand.Replace("DROP CONSTRAINT PK_Estoque_Atual_1", "DROP CONSTRAINT " + strSQLConstraint);

            // The ADD sits outside the IF block, so it runs on every call. On a rerun where the
            // key on ID already exists, the IF drops that key and the ADD creates it again under
            // the name PK_Estoque_Atual_1.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Estoque_Atual' 
                            AND COLUMN_NAME = 'Produto__Codigo_Grade')
                        BEGIN
                        ALTER TABLE Estoque_Atual ADD Produto__Codigo_Grade [varchar](40) NULL DEFAULT('')
                        END";

            // Tamanho and Cor below are int columns. Produto__Codigo_Grade here has the same
            // varchar(40) definition as in Movimento_Produto.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Estoque_Atual' 
                            AND COLUMN_NAME = 'Tamanho')
                        BEGIN
                        ALTER TABLE Estoque_Atual ADD Tamanho [int] NULL DEFAULT('0')
                        END";

            // As with the other int columns, the string default '0' becomes the integer 0.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Estoque_Atual' 
                            AND COLUMN_NAME = 'Cor')
                        BEGIN
                        ALTER TABLE Estoque_Atual ADD Cor [int] NULL DEFAULT('0')
                        END";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // The grade columns are backfilled and made required in one batch. This runs after the
            // key was rebuilt on ID.
            strCommand = @"UPDATE Estoque_Atual SET 
                            Produto__Codigo_Grade = (CASE WHEN (Produto__Codigo_Grade IS NULL) THEN '' ELSE Produto__Codigo_Grade END),
                            Tamanho = (CASE WHEN (Tamanho IS NULL) THEN 0 ELSE Tamanho END),
                            Cor = (CASE WHEN (Cor IS NULL) THEN 0 ELSE Cor END);

                        ALTER TABLE Estoque_Atual ALTER COLUMN 
                            Produto__Codigo_Grade [varchar](40) NOT NULL;
                        ALTER TABLE Estoque_Atual ALTER COLUMN  
                            Tamanho [int] NOT NULL;
                        ALTER TABLE Estoque_Atual ALTER COLUMN   
                            Cor [int] NOT NULL;";

            // The CASE expressions keep existing values and replace only NULLs, so rerunning the
            // batch after success changes no data.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 4");
            UpdateAutomaticUI.updateLog();

            // Version 4 is written only after the key rebuild and the three column changes have
            // all returned.
            BLL.Version_UABLL.upLastVersion(4);
        }

        /// <summary>
        /// Adds the Comissao decimal(18, 2) column to Movimento_Produto as nullable, then fills
        /// NULLs with 0 and makes it NOT NULL.
        /// </summary>
        public static void upVersion5()
        {
            string strCommand = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Comissão");
            UpdateAutomaticUI.updateLog();

            /* TABLE Movimento_Produto */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento_Produto' 
                            AND COLUMN_NAME = 'Comissao')
                        BEGIN
                        ALTER TABLE Movimento_Produto ADD Comissao [decimal](18, 2) NULL DEFAULT('0')
                        END";

            // The guard skips the ADD if Comissao already exists, so a rerun goes straight to the
            // backfill.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // No existence guard here, so the Comissao ADD above must have succeeded before this
            // runs.
            strCommand = @"UPDATE Movimento_Produto SET 
                            Comissao = (CASE WHEN (Comissao IS NULL) THEN 0 ELSE Comissao END);

                        ALTER TABLE Movimento_Produto ALTER COLUMN 
                            Comissao [decimal](18, 2) NOT NULL;
                        ";

            // The ALTER restates decimal(18, 2), the type from the ADD, so only nullability
            // changes, and a rerun after success applies the same definition again.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 5");
            UpdateAutomaticUI.updateLog();

            // Recorded after the ALTER returns, so a failed ALTER leaves version 5 to run again.
            BLL.Version_UABLL.upLastVersion(5);
        }

        /// <summary>
        /// Creates the Cest table, adds a Cest column to Produtos and makes it NOT NULL, then
        /// imports Cest rows from a CSV source, but only on databases where Produtos_Preco already
        /// has a DataAlteracao column. The footer text is reset whether or not the import ran.
        /// </summary>
        public static void upVersion6()
        {
            string strCommand = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando tabela de Cest");
            UpdateAutomaticUI.updateLog();
            /* TABLE Cest */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.TABLES 
                             WHERE TABLE_NAME = 'Cest')
                        BEGIN
                        CREATE TABLE [dbo].[Cest](
                                [Ide] [uniqueidentifier] NOT NULL,
                                [Codigo] [varchar](50) NOT NULL,
                                [NCM] [varchar](max) NOT NULL,
                                [Nome] [varchar](max) NOT NULL,
                                [Inativo] [bit] NOT NULL,
                                [Data_Alteracao] [datetime] NOT NULL,
                             CONSTRAINT [PK_Cest] PRIMARY KEY CLUSTERED 
                            (
                                [Ide] ASC
                            )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                            ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]

                        END";

            // TEXTIMAGE_ON is accepted because NCM and Nome are varchar(max), which SQL Server
            // stores as large-value data. The clustered primary key is Ide, a uniqueidentifier.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Cest nos Produtos");
            UpdateAutomaticUI.updateLog();

            /* TABLE Produtos */
            strCommand = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            (TABLE_NAME = 'Produtos' OR TABLE_NAME = 'Produto')
                            AND COLUMN_NAME = 'Cest')
                        BEGIN
                        ALTER TABLE Produtos ADD Cest uniqueidentifier NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";

            // The Cest column in Produtos is uniqueidentifier, the same type as Cest.Ide. No
            // foreign key is declared between them here.
            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            // This checks only the Produtos name, so a table named Produto gets no backfill and no
            // NOT NULL.
            strCommand = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produtos'
                            AND COLUMN_NAME = 'Cest')
                        BEGIN

                            UPDATE Produtos SET 
                            Cest = (CASE WHEN (Cest IS NULL) THEN '00000000-0000-0000-0000-000000000000' ELSE Cest END);

                            ALTER TABLE Produtos ALTER COLUMN 
                                Cest uniqueidentifier NOT NULL;
                        END
                        ";

            BLL.AtualizaBancoBLL.runCommandDB(strCommand);

            UpdateAutomaticUI.logHistory.Add("          > Importando Cests");
            UpdateAutomaticUI.updateLog();

            // The count is, for example, 1 when the DataAlteracao column is found on
            // Produtos_Preco and 0 when it is not.
            strCommand = @"SELECT ISNULL(COUNT(TABLE_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produtos_Preco' AND COLUMN_NAME = 'DataAlteracao'";

            // The Cest import only runs when Produtos_Preco already has DataAlteracao. valExists
            // is fed a COUNT; ISNULL forces that count to 0 so the check gets a number even when
            // nothing matches. On other databases the table is created but stays empty.
            if (BLL.AtualizaBancoBLL.valExists(strCommand))
            {
                // Each CSV line is passed to importCEST one at a time. An empty file imports
                // nothing and the version is still recorded.
                string[] csv = BLL.CestUABLL.GetCSV();
                // linhas counts lines read so far, so the footer for the first line reads
                // "Importando linha 1".
                int linhas = 0;
                foreach (string linha in csv)
                {
                    linhas++;
                    // Updates the footer for every line so the user can see progress on long
                    // imports. It is cleared after the loop whether or not the import ran.
                    UpdateAutomaticUI.strStatusRodape = "Importando linha " + linhas;
                    UpdateAutomaticUI.updateLog();

                    // The footer is updated before importCEST runs, so it shows the line currently
                    // being imported. An exception from importCEST ends the step before the footer
                    // is cleared and before the version is written.
                    BLL.CestUABLL.importCEST(linha);
                }
            }

            // Clear the footer before logging completion, so no stale line counter is left on
            // screen.
            UpdateAutomaticUI.strStatusRodape = String.Empty;
            // Reached after the import loop finishes or is skipped, so the completion message
            // appears in both cases.
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão 6");
            UpdateAutomaticUI.updateLog();

            // Version 6 is recorded after the import, so an import stopped by an error leaves the
            // step to run again. The guarded schema commands above are then skipped.
            BLL.Version_UABLL.upLastVersion(6);
        }
    }
}
