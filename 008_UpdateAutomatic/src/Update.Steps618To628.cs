/*
 * Applies the schema changes for versions 618 through 628 to a SQL Server database, with one
 * static method per version. Every method follows the same cycle: it adds a progress line to
 * UpdateAutomaticUI.logHistory, calls updateLog, builds one T-SQL batch in cmdSql and passes it to
 * AtualizaBancoBLL.runCommandDB. Most batches are wrapped in IF EXISTS or IF NOT EXISTS checks
 * against INFORMATION_SCHEMA.COLUMNS or sys.indexes, so running a version again skips work that is
 * already done. Version 627 is the exception to the add-only pattern: before each column type
 * change it calls AtualizaBancoBLL.dropConstraint, and afterwards it re-creates a named default.
 * The methods do not call one another and share no fields.
 */
using BLL;
using System.Data.SqlClient;
using System.Security.Policy;
using UpdateAutomatic;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Adds nonclustered indexes on the document-identifier and table-service columns of
        /// Movimento and Movimento_Mesa. Each step is independent and guarded, so a partial earlier
        /// run can be repeated safely.
        /// </summary>
        public static void upVersion628()
        {
            // cmdSql is overwritten before every command, so each runCommandDB call sends exactly
            // one statement batch.
            string cmdSql = string.Empty;

            // The progress line is written before the command runs, so the last visible line names
            // the step that was in progress.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de CFe na tabela de Movimento");
            // updateLog is called after every Add so the screen shows each step as it starts, not
            // only at the end.
            UpdateAutomaticUI.updateLog();
            // Each index is guarded by name and scoped with OBJECT_ID to its table, so rerunning
            // this version skips indexes that already exist instead of failing on a duplicate
            // name.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_CFe' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_CFe ON Movimento (CFeIdentificador)
                        END;";
            // The existence test travels in the same string as the CREATE, so the server decides
            // whether to create the index when it runs the batch, not the C# code.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // The next three blocks repeat the same guarded pattern on Movimento for
            // MDFeIdentificador, NFSeIdentificador and Movimento_Mesa__Ide. Only the index name
            // and the column change from one block to the next.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de MDFe na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // The name in the WHERE clause must match the name in CREATE. If only the CREATE name
            // were changed, a rerun would not see the index, would try to create it again and
            // would fail on the duplicate name.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_MDFe' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_MDFe ON Movimento (MDFeIdentificador)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de NFSe na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // The NFSe index uses the same guard shape, so adding a fourth document type means
            // copying the block and changing both names consistently.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_NFSe' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_NFSe ON Movimento (NFSeIdentificador)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de Mesa na tabela de Movimento");
            UpdateAutomaticUI.updateLog();
            // Movimento_Mesa__Ide is indexed on Movimento itself. The three indexes that follow
            // are built on the Movimento_Mesa table instead.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_Mesa' AND object_id = OBJECT_ID('Movimento'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_Mesa ON Movimento (Movimento_Mesa__Ide)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de Mesa na tabela de Movimento_Mesa");
            UpdateAutomaticUI.updateLog();
            // idx_Mov_Mesa_Mesa belongs to Movimento_Mesa, not Movimento. The OBJECT_ID check must
            // name the same table as the CREATE, or the guard would look at the wrong table.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_Mesa_Mesa' AND object_id = OBJECT_ID('Movimento_Mesa'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_Mesa_Mesa ON Movimento_Mesa (Mesa__Ide)
                        END;";
            // If Movimento_Mesa does not exist, OBJECT_ID returns NULL, the object_id comparison
            // matches no row and the guard passes, so the CREATE is then attempted and fails on
            // the server.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de StatusMesa na tabela de Movimento_Mesa");
            UpdateAutomaticUI.updateLog();
            // StatusMesa gets its own single-column index, separate from the Mesa__Ide index, so
            // each one can serve a filter on its column alone.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_Mesa_StatusMesa' AND object_id = OBJECT_ID('Movimento_Mesa'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_Mesa_StatusMesa ON Movimento_Mesa (StatusMesa)
                        END;";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o índice de DataFechamento na tabela de Movimento_Mesa");
            UpdateAutomaticUI.updateLog();
            // The index name spells DataFechamento while the indexed column is Data_Fechamento.
            // The guard looks only at the index name, so these two spellings do not need to agree.
            cmdSql = @"IF NOT EXISTS( SELECT * FROM sys.indexes 
                                   WHERE name='idx_Mov_Mesa_DataFechamento' AND object_id = OBJECT_ID('Movimento_Mesa'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_Mov_Mesa_DataFechamento ON Movimento_Mesa (Data_Fechamento)
                        END;";
            // This is the last index of the version. Nothing after it depends on the earlier
            // indexes, so the order of the seven blocks is free.
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Widens the identifier columns used for the e-commerce links to BIGINT. The IF EXISTS
        /// guard skips the type change on databases that lack the column.
        /// </summary>
        public static void upVersion627()
        {
            // cmdSql is reassigned for each of the two statements per column, so no batch carries
            // text left over from the previous one.
            string cmdSql = string.Empty;

            // The same three steps (drop the default, widen the column to BIGINT NOT NULL, re-add
            // a default of 0) are repeated below for each table that stores these identifiers.
            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // SQL Server refuses ALTER COLUMN while a default constraint is bound to the column,
            // so the existing default is dropped first and a new one is added only after the type
            // change. Reordering these three steps makes the ALTER fail.
            AtualizaBancoBLL.dropConstraint("Movimento", "IdNuvemShop");
            // INFORMATION_SCHEMA.COLUMNS is filtered by table and column name only, without a
            // schema name, so a table of the same name in any schema satisfies the check.
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Movimento ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            // The column becomes NOT NULL, so this ALTER fails if any existing row still holds
            // NULL in IdNuvemShop.
            AtualizaBancoBLL.runCommandDB(cmdSql);
            // The default is re-created with an explicit name, so inserts that omit the column
            // still get 0 and later steps can find the constraint by a known name. Like the
            // ALTER above, this statement is skipped when the column is not present.
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Movimento ADD CONSTRAINT DF__Movimento__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            // This batch has no BEGIN/END. The IF controls only the single ALTER TABLE statement
            // that follows it, which is all the batch contains.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            // MovimentoNuvemShopStatus stores the identifier under the name NuvemShopOrderId. The
            // table name, the column name and the constraint name must all change together in the
            // three calls below.
            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de NuvemShopOrderId na tabela MovimentoNuvemShopStatus");
            UpdateAutomaticUI.updateLog();
            // dropConstraint takes the table first and the column second, the same order used for
            // Movimento above.
            AtualizaBancoBLL.dropConstraint("MovimentoNuvemShopStatus", "NuvemShopOrderId");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'MovimentoNuvemShopStatus' AND COLUMN_NAME = 'NuvemShopOrderId')
                            BEGIN
                                ALTER TABLE MovimentoNuvemShopStatus ALTER COLUMN NuvemShopOrderId BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            // Constraint names must be unique within a schema. Each default name here embeds both
            // the table and the column, so no two steps in this method produce the same name.
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'MovimentoNuvemShopStatus' AND COLUMN_NAME = 'NuvemShopOrderId')
                            ALTER TABLE MovimentoNuvemShopStatus ADD CONSTRAINT DF__MovimentoNuvemShopStatus__NuvemShopOrderId DEFAULT 0 FOR NuvemShopOrderId";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Cli_For");
            UpdateAutomaticUI.updateLog();
            // Cli_For repeats the drop, alter and re-add sequence for its IdNuvemShop column.
            AtualizaBancoBLL.dropConstraint("Cli_For", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Cli_For ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Cli_For' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Cli_For ADD CONSTRAINT DF__Cli_For__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // Produto has two columns to change. Each goes through its own complete drop, alter
            // and add sequence, and the constraint names differ by column.
            AtualizaBancoBLL.dropConstraint("Produto", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Produto ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Produto ADD CONSTRAINT DF__Produto__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdVariantNuvemShop na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // IdVariantNuvemShop on Produto follows the IdNuvemShop block. The two blocks touch
            // different columns and different constraints, so their relative order does not
            // matter.
            AtualizaBancoBLL.dropConstraint("Produto", "IdVariantNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdVariantNuvemShop')
                            BEGIN
                                ALTER TABLE Produto ALTER COLUMN IdVariantNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdVariantNuvemShop')
                            ALTER TABLE Produto ADD CONSTRAINT DF__Produto__IdVariantNuvemShop DEFAULT 0 FOR IdVariantNuvemShop";
            // If a default with this name already exists on Produto, ADD CONSTRAINT fails on the
            // duplicate name. The column guard does not check for the constraint.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Classes");
            UpdateAutomaticUI.updateLog();
            // The remaining tables (Classes, Subclasses, Grupo, Familias,
            // Classificacao_Mercadologica and Foto) each receive the same three-step sequence for
            // IdNuvemShop.
            AtualizaBancoBLL.dropConstraint("Classes", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Classes' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Classes ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Classes' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Classes ADD CONSTRAINT DF__Classes__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Subclasses");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.dropConstraint("Subclasses", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Subclasses ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Subclasses ADD CONSTRAINT DF__Subclasses__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Grupo");
            UpdateAutomaticUI.updateLog();
            // Grupo follows the same sequence, and its constraint name is again built from the
            // table and column names.
            AtualizaBancoBLL.dropConstraint("Grupo", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Grupo ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Grupo' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Grupo ADD CONSTRAINT DF__Grupo__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Familias");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.dropConstraint("Familias", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Familias' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Familias ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Familias' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Familias ADD CONSTRAINT DF__Familias__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();
            // For Classificacao_Mercadologica the generated constraint name is long, but it stays
            // within the identifier length that SQL Server allows.
            AtualizaBancoBLL.dropConstraint("Classificacao_Mercadologica", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Classificacao_Mercadologica ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Classificacao_Mercadologica ADD CONSTRAINT DF__Classificacao_Mercadologica__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Alterando o campo de IdNuvemShop na tabela Foto");
            UpdateAutomaticUI.updateLog();
            AtualizaBancoBLL.dropConstraint("Foto", "IdNuvemShop");
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Foto' AND COLUMN_NAME = 'IdNuvemShop')
                            BEGIN
                                ALTER TABLE Foto ALTER COLUMN IdNuvemShop BIGINT NOT NULL
                            END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
            cmdSql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'Foto' AND COLUMN_NAME = 'IdNuvemShop')
                            ALTER TABLE Foto ADD CONSTRAINT DF__Foto__IdNuvemShop DEFAULT 0 FOR IdNuvemShop";
            // After this call, the Foto default uses the same named pattern as the other tables
            // changed by this version.
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds a SaveWeb flag to Adicional. Because the new column is NOT NULL with a DEFAULT, SQL
        /// Server fills every existing row with the default when the column is added, so tables
        /// that already hold data accept the change.
        /// </summary>
        public static void upVersion626()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Adicional");
            UpdateAutomaticUI.updateLog();
            // The guard tests the pair of table and column names, so running this step again does
            // nothing once SaveWeb exists on Adicional.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Adicional' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Adicional ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds IdTelriBex to Produto as VARCHAR(50) NOT NULL. The inline DEFAULT supplies the
        /// value for rows that already exist, which NOT NULL requires.
        /// </summary>
        public static void upVersion625()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de IdTelriBex na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // The DEFAULT here is inline and unnamed, so SQL Server generates the constraint name
            // itself.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'IdTelriBex')
                        BEGIN 
                            ALTER TABLE Produto ADD IdTelriBex VARCHAR(50) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds the Situacao integer to MedicaoItem. Existing rows receive 0 from the default at
        /// the moment the column is created.
        /// </summary>
        public static void upVersion624()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Situacao na tabela MedicaoItem");
            UpdateAutomaticUI.updateLog();
            // The semicolon inside BEGIN/END ends the ALTER statement. The IF still covers it
            // because the whole statement sits inside the block.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'MedicaoItem' AND COLUMN_NAME = 'Situacao')
                        BEGIN 
                            ALTER TABLE MedicaoItem ADD Situacao INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds CodigoBenefUf with the same type, VARCHAR(10) NOT NULL, to ClasseImpostoOperacao
        /// and Movimento_Produto, so values copied from one table to the other fit without
        /// truncation.
        /// </summary>
        public static void upVersion623()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CodigoBenefUf na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // Each table has its own guard, so a database that has the column in one table but not
            // the other still gets only the missing one.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'CodigoBenefUf')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD CodigoBenefUf VARCHAR(10) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CodigoBenefUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // If the second table gains the column while the first already had it, the two guards
            // together still leave both tables with the column.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'CodigoBenefUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD CodigoBenefUf VARCHAR(10) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Creates the per-item delivery table in one statement. Every column is NOT NULL with no
        /// defaults, so inserts must supply every value.
        /// </summary>
        public static void upVersion622()
        {
            // cmdSql is initialised before use, although it is assigned the CREATE batch before it
            // is first sent.
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando a tabela MovimentoProdutoEntrega");
            // The progress line names the table even on reruns where the guard skips the CREATE,
            // so the log shows that the step was reached, not that the table was created.
            UpdateAutomaticUI.updateLog();
            // This query filters INFORMATION_SCHEMA.COLUMNS by table name only. It returns rows
            // whenever the table has any column, so in practice it tests whether the table exists
            // and makes the CREATE rerunnable.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'MovimentoProdutoEntrega')
                        BEGIN
                            CREATE TABLE MovimentoProdutoEntrega (
                                    Ide UNIQUEIDENTIFIER NOT NULL,
                                    Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED,
                                    DataAlteracao DATETIME NOT NULL,
                                    Status INT NOT NULL,
                                    SaveWeb BIT NOT NULL,
                                    Movimento__Ide UNIQUEIDENTIFIER NOT NULL,
                                    MovimentoProduto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    Produto__Ide UNIQUEIDENTIFIER NOT NULL,
                                    ProdutoGrade__Ide UNIQUEIDENTIFIER NOT NULL,
                                    DataEntrega DATETIME NOT NULL,
                                    Qtde DECIMAL(18,5) NOT NULL,
                                    QtdeEntregue DECIMAL(18,5) NOT NULL,
                                    QtdePendenteReservar DECIMAL(18,5) NOT NULL,
                                    QtdeSaldoFinal DECIMAL(18,5) NOT NULL,
                                    TipoEntrega INT NOT NULL,
                                    AlteradoManual BIT NOT NULL,
                                    Localizacao VARCHAR(15) NOT NULL,
                                    Obs VARCHAR(MAX) NOT NULL,
                                    
                                    CONSTRAINT [PK_Ide_MovimentoProdutoEntrega] PRIMARY KEY NONCLUSTERED ([Ide] ASC)
                                        WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY])
                                    ON [PRIMARY]
                        END";
            // Id is an IDENTITY(1,1) column: the first row gets 1, the next 2, and so on. Inserts
            // must leave it out unless IDENTITY_INSERT is on. Id also carries the UNIQUE CLUSTERED
            // index, so rows are stored in Id order, while the primary key on Ide is NONCLUSTERED
            // and finds rows through a separate index. The DECIMAL(18,5) quantities hold 13 digits
            // before the point and 5 after, for example up to 9999999999999.99999.
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds SaveWeb to three tables. Each table is checked and altered on its own, so a failure
        /// on one table leaves the earlier ones already changed.
        /// </summary>
        public static void upVersion621()
        {
            string cmdSql = string.Empty;

            // The same SaveWeb flag, defaulting to 0, is added to three service-order tables, each
            // with its own existence check.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela OS_Tipo");
            UpdateAutomaticUI.updateLog();
            // OS_Tipo is handled first. Its guard and its ALTER both name OS_Tipo, so the check
            // and the change apply to the same table.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'OS_Tipo' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE OS_Tipo ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela OS_Situacao");
            UpdateAutomaticUI.updateLog();
            // OS_Situacao gets the same BIT NOT NULL column, and existing rows take 0 from the
            // default.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'OS_Situacao' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE OS_Situacao ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Movimento_OS");
            UpdateAutomaticUI.updateLog();
            // Movimento_OS is the third table. Once this runs, all three tables share the same
            // flag definition.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_OS' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN 
                            ALTER TABLE Movimento_OS ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds Setor__Ide to Classificacao_Mercadologica as a NOT NULL UNIQUEIDENTIFIER. Existing
        /// rows take the value of the DEFAULT expression when the column is created.
        /// </summary>
        public static void upVersion620()
        {
            string cmdSql = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Setor__Ide na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();
            // The column name is checked together with the table name because Setor__Ide might
            // exist in other tables.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Classificacao_Mercadologica'
                            AND COLUMN_NAME = 'Setor__Ide')
                        BEGIN
                            ALTER TABLE Classificacao_Mercadologica ADD Setor__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            // The default is an unnamed inline constraint, so changing this column later would
            // require finding its generated name first.
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds three columns to Favorito_Produto in separate guarded batches. If a run stops
        /// partway, the next run adds only the columns that are still missing.
        /// </summary>
        public static void upVersion619()
        {
            // An empty literal is used here in place of string.Empty. Either way, the value is
            // replaced before the first use.
            string cmdSql = "";

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Favorito_Produto");
            UpdateAutomaticUI.updateLog();
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Favorito_Produto' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Favorito_Produto ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            // SaveWeb is added first. None of the three columns depends on another, so their order
            // only affects the log sequence.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Status na tabela Favorito_Produto");
            UpdateAutomaticUI.updateLog();
            // Status is added with default 0, so existing favourites all start with the same
            // status value.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Favorito_Produto' AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE Favorito_Produto ADD Status INT NOT NULL DEFAULT(0);
                        END";
            // With each column in its own batch, an error while adding Status does not undo the
            // SaveWeb column that was already added.
            AtualizaBancoBLL.runCommandDB(cmdSql);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de DataAlteracao na tabela Favorito_Produto");
            UpdateAutomaticUI.updateLog();
            // DataAlteracao is NOT NULL with a fixed literal default. Every row that existed
            // before this step receives that same literal value.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Favorito_Produto' AND COLUMN_NAME = 'DataAlteracao')
                        BEGIN
                            ALTER TABLE Favorito_Produto ADD DataAlteracao DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');
                        END";
            // Because all of those earlier rows share one DataAlteracao value, their real change
            // times cannot be told apart from this column.
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }

        /// <summary>
        /// Adds the branch code to Mesa. Like every step in this class, it only adds objects and
        /// never drops data.
        /// </summary>
        public static void upVersion618()
        {
            // cmdSql is assigned an empty literal, although it is replaced by the batch before it
            // is sent.
            string cmdSql = "";

            UpdateAutomaticUI.logHistory.Add("          > Adicionando campo de Filial__Codigo na tabela de Mesa");
            UpdateAutomaticUI.updateLog();
            // The guard checks Mesa and Filial__Codigo together, so a Filial__Codigo column on
            // another table does not stop this one from being added.
            cmdSql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Mesa'
                            AND COLUMN_NAME = 'Filial__Codigo')
                        BEGIN
                            ALTER TABLE Mesa ADD 
                                Filial__Codigo INT NOT NULL DEFAULT(0)
                        END";
            // Rows already in Mesa receive Filial__Codigo 0 from the default. Rows inserted later
            // that omit the column get 0 as well.
            AtualizaBancoBLL.runCommandDB(cmdSql);
        }
    }
}
