/*
 * Runs four database upgrade steps, 555 to 558, that move SQL Server tables from integer codes
 * toward GUID keys, sending each T-SQL batch through AtualizaBancoBLL.runCommandDB and logging
 * progress through UpdateAutomaticUI. Steps 556 to 558 each handle one lookup table (Classes,
 * Subclasses, Familias) in the same way. Each adds an Ide GUID column and fills it from a hash of
 * the table name plus Codigo. It then copies that GUID into the matching columns of Produto and
 * Classificacao_Mercadologica by joining on the old code. Finally it gives the table an identity
 * Id as its clustered index and makes Ide a nonclustered primary key. Step 555 does the same kind
 * of link for operators on Movimento and then drops the old code column. Most batches check
 * INFORMATION_SCHEMA, an existing key, or rows still holding the zero GUID, so a rerun skips work
 * that is already done.
 */
using BLL;
using System.Windows;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Familias gets the same sequence as Classes and Subclasses: add the GUID, fill it, link
        /// the referencing tables, change the keys, plus a SaveWeb flag in between.
        /// </summary>
        public static void upVersion558()
        {
            string strUpdate = string.Empty;

            // Each log line is added to the shared history and then shown by updateLog, so the
            // user sees the step before its SQL runs.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela Familias");
            UpdateAutomaticUI.updateLog();

            // Because the new column is NOT NULL with a default, existing rows are filled with the
            // all-zero GUID. The later updates treat that value as "not yet assigned".
            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Familias' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Familias ADD Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The UPDATE is wrapped in EXEC, so SQL Server compiles it only when the IF passes. A
            // direct UPDATE naming Ide would fail to compile in a batch where the column did not
            // exist. HASHBYTES MD5 returns 16 bytes, exactly the size of a uniqueidentifier. The
            // same Codigo therefore always yields the same Ide. The 'familias' prefix keeps
            // Familias code 7 and Classes code 7 from hashing to the same value.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Familias' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Familias SET Ide = CAST(HASHBYTES(''MD5'', ''familias'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo SaveWeb na tabela Familias");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Familias' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Familias ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Familia__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Familia__Ide')
                        BEGIN
                            ALTER TABLE Produto ADD Familia__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // Each product takes the Ide of the family whose Codigo equals its Familia column.
            // Products with no matching family keep the zero GUID. Rows already linked are left
            // alone.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Familia__Ide')
                        BEGIN
                            EXEC ('UPDATE Produto SET Familia__Ide = Familias.Ide FROM Familias
                                   WHERE Familias.Codigo = Produto.Familia
                                   AND Familia__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Familia__Ide na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'Familia__Ide')
                        BEGIN
                            ALTER TABLE Classificacao_Mercadologica ADD Familia__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // Here the join column on Classificacao_Mercadologica is FamiliaId, not Familia as on
            // Produto.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'Familia__Ide')
                        BEGIN
                            EXEC ('UPDATE Classificacao_Mercadologica SET Familia__Ide = Familias.Ide FROM Familias
                                   WHERE Familias.Codigo = Classificacao_Mercadologica.FamiliaId
                                   AND Familia__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // A table can hold only one clustered index, so any existing one is removed before the
            // UNIQUE CLUSTERED Id below is added.
            AtualizaBancoBLL.verifyAndDropClusteredKey("Familias");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Id na tabela Familias");
            UpdateAutomaticUI.updateLog();

            // IDENTITY(1,1) numbers the existing rows from 1 upward when the column is added. The
            // UNIQUE CLUSTERED constraint takes the clustered slot freed just above.
            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Familias' AND COLUMN_NAME = 'Id')
                        BEGIN
                            ALTER TABLE Familias ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela Familias");
            // A table can have only one primary key, so the key on Codigo must go before one on
            // Ide can be created.
            if (AtualizaBancoBLL.HasPrimaryKey("Familias", "Codigo")) AtualizaBancoBLL.dropPrimaryKey("Familias", "Codigo");

            // The key is NONCLUSTERED because Id now holds the clustered index. Ide values must
            // already be distinct and non-null, which the hash fill above provides per Codigo.
            if (!AtualizaBancoBLL.HasPrimaryKey("Familias", "Ide"))
            {
                strUpdate = @"ALTER TABLE Familias ADD CONSTRAINT PK_Ide_Familias PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(strUpdate);
            }

        }

        /// <summary>
        /// Subclasses gets the GUID, link and key sequence, and then the SaveWeb flag is added
        /// after the key change.
        /// </summary>
        public static void upVersion557()
        {
            string strUpdate = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Ide na tabela Subclasses");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Subclasses ADD Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The 'subclasses' prefix keeps these hashes apart from those of Familias and Classes
            // rows that share a Codigo.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Subclasses SET Ide = CAST(HASHBYTES(''MD5'', ''subclasses'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Subclasse__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto'
                            AND COLUMN_NAME = 'Subclasse__Ide')
                        BEGIN
                            ALTER TABLE Produto ADD Subclasse__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // Products are linked through their Subclasse column. Only rows still holding the zero
            // GUID are updated, so a rerun does not overwrite links that are already set.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Subclasse__Ide')
                        BEGIN
                            EXEC ('UPDATE Produto SET Subclasse__Ide = Subclasses.Ide FROM Subclasses
                                   WHERE Subclasses.Codigo = Produto.Subclasse
                                   AND Subclasse__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Subclasse__Ide na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Classificacao_Mercadologica'
                            AND COLUMN_NAME = 'Subclasse__Ide')
                        BEGIN
                            ALTER TABLE Classificacao_Mercadologica ADD Subclasse__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // Classificacao_Mercadologica joins through SubclasseId, unlike Produto, which uses
            // Subclasse.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica'
                            AND COLUMN_NAME = 'Subclasse__Ide')
                        BEGIN
                            EXEC ('UPDATE Classificacao_Mercadologica SET Subclasse__Ide = Subclasses.Ide FROM Subclasses
                                   WHERE Subclasses.Codigo = Classificacao_Mercadologica.SubclasseId
                                   AND Subclasse__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // Dropping the current clustered index first leaves room for the clustered Id column
            // added next.
            AtualizaBancoBLL.verifyAndDropClusteredKey("Subclasses");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Id na tabela Subclasses");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                                          WHERE TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'Id')
                        BEGIN
                            ALTER TABLE Subclasses ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);


            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela Subclasses");
            // The Codigo key is dropped before the Ide key is added, because each table allows a
            // single primary key.
            if (AtualizaBancoBLL.HasPrimaryKey("Subclasses", "Codigo")) AtualizaBancoBLL.dropPrimaryKey("Subclasses", "Codigo");

            if (!AtualizaBancoBLL.HasPrimaryKey("Subclasses", "Ide"))
            {
                strUpdate = @"ALTER TABLE Subclasses ADD CONSTRAINT PK_Ide_Subclasses PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(strUpdate);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Subclasses");
            UpdateAutomaticUI.updateLog();

            // Existing rows get SaveWeb = 0 through the NOT NULL default. The IF NOT EXISTS guard
            // makes a rerun add nothing.
            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Subclasses' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Subclasses ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

        }

        /// <summary>
        /// Classes follows the same GUID, link and key sequence. It differs in skipping code 0 when
        /// linking and in finishing by deleting the code-zero rows from four lookup tables.
        /// </summary>
        public static void upVersion556()
        {
            string strUpdate = string.Empty;

            UpdateAutomaticUI.logHistory.Add("      > Adicionando o campo Ide na tabela Classes");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classes' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE Classes ADD Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The 'classes' prefix keeps these hashes apart from those of the other lookup tables.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classes' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE Classes SET Ide = CAST(HASHBYTES(''MD5'', ''classes'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);


            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Classe__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Classe__Ide')
                        BEGIN
                            ALTER TABLE Produto ADD Classe__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The Codigo <> 0 filter means products that point to class 0 are never linked, so
            // their Classe__Ide stays at the zero GUID.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Classe__Ide')
                        BEGIN
                            EXEC ('UPDATE Produto SET Classe__Ide = Classes.Ide FROM Classes
                                   WHERE Classes.Codigo = Produto.Classe
                                   AND Classes.Codigo <> 0
                                   AND CLasse__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Classe__Ide na tabela Classificacao_Mercadologica");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'Classe__Ide')
                        BEGIN
                            ALTER TABLE Classificacao_Mercadologica ADD Classe__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The join goes through ClasseId and also skips class 0, matching the Produto update.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classificacao_Mercadologica' AND COLUMN_NAME = 'Classe__Ide')
                        BEGIN
                            EXEC ('UPDATE Classificacao_Mercadologica SET Classe__Ide = Classes.Ide FROM Classes
                                   WHERE Classes.Codigo = Classificacao_Mercadologica.ClasseId
                                   AND Classes.Codigo <> 0
                                   AND CLasse__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The clustered index is removed before the clustered Id is added, as in the Familias
            // and Subclasses steps.
            AtualizaBancoBLL.verifyAndDropClusteredKey("Classes");

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo Id na tabela Classes");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                                          WHERE TABLE_NAME = 'Classes' AND COLUMN_NAME = 'Id')
                        BEGIN
                            ALTER TABLE Classes ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Setando primary key Ide para a tabela Classes");
            // Replacing the Codigo key with an Ide key needs the old key dropped first, since only
            // one primary key is allowed.
            if (AtualizaBancoBLL.HasPrimaryKey("Classes", "Codigo")) AtualizaBancoBLL.dropPrimaryKey("Classes", "Codigo");

            if (!AtualizaBancoBLL.HasPrimaryKey("Classes", "Ide"))
            {
                strUpdate = @"ALTER TABLE Classes ADD CONSTRAINT PK_Ide_Classes PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(strUpdate);
            }

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de SaveWeb na tabela Classes");
            UpdateAutomaticUI.updateLog();

            // The SaveWeb flag defaults to 0 for every existing Classes row.
            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Classes' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE Classes ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // These deletes run after the linking updates above. The linking updates skip the
            // code-zero class, so rows that point to it keep the zero value.
            UpdateAutomaticUI.logHistory.Add("          > Removendo registro com código 0 na tabela Classes");
            UpdateAutomaticUI.updateLog();

            // These DELETEs have no guard. On a rerun they match no rows, so repeating them does
            // nothing.
            strUpdate = @"DELETE FROM Classes WHERE Codigo = 0";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Removendo registro com código 0 na tabela Subclasses");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"DELETE FROM Subclasses WHERE Codigo = 0";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Removendo registro com código 0 na tabela Grupo");
            UpdateAutomaticUI.updateLog();

            // Grupo is touched only by this delete among the four steps; its schema is not changed
            // here.
            strUpdate = @"DELETE FROM Grupo WHERE Codigo = 0";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Removendo registro com código 0 na tabela Familias");
            UpdateAutomaticUI.updateLog();

            strUpdate = @"DELETE FROM Familias WHERE Codigo = 0";
            AtualizaBancoBLL.runCommandDB(strUpdate);

        }

        /// <summary>
        /// Movimento rows are linked to Funcionario by GUID, and then the integer operator column
        /// is removed.
        /// </summary>
        public static void upVersion555()
        {
            string strUpdate = string.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de Operador__Ide na tabela Movimento");
            UpdateAutomaticUI.updateLog();

            // Existing Movimento rows start with the zero GUID as the "unlinked" marker.
            strUpdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Operador__Ide')
                        BEGIN
                            ALTER TABLE Movimento ADD Operador__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT (CAST(0x0 AS UNIQUEIDENTIFIER));
                        END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            // The batch requires both columns. Once Operador__Codigo has been dropped below, a
            // rerun skips this update. Rows with operator code 0, or with a code that matches no
            // Funcionario, keep the zero GUID.
            strUpdate = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Operador__Ide')
                            AND EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Movimento' AND COLUMN_NAME = 'Operador__Codigo')
						BEGIN
							EXEC ('UPDATE Movimento SET Operador__Ide = Funcionario.Ide 
                                  FROM Movimento JOIN Funcionario ON Movimento.Operador__Codigo = Funcionario.Codigo
                                  WHERE Movimento.Operador__Ide = CAST (0x0 AS UNIQUEIDENTIFIER) AND Movimento.Operador__Codigo <> 0')
						END";
            AtualizaBancoBLL.runCommandDB(strUpdate);

            UpdateAutomaticUI.logHistory.Add("          > Removendo o campo Operador__Codigo na tabela Movimento");
            UpdateAutomaticUI.updateLog();
            // The drop must come after the copy above, because Operador__Codigo is the only link
            // used to find each row's Funcionario.Ide.
            AtualizaBancoBLL.dropColumn("Movimento", "Operador__Codigo");

        }
    }
}
