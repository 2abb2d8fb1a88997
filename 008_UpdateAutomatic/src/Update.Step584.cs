/*
 * Changes the primary key of the three PlanoConta tables from Codigo to a UNIQUEIDENTIFIER Ide and
 * links the tables by Ide. For each of PlanoConta1, PlanoConta2 and PlanoConta3, the method adds
 * SaveWeb and Ide, fills Ide from a hash of the table name and Codigo, and swaps the primary key.
 * PlanoConta1 and PlanoConta2 also get an Ide column for the table they point to. Steps 3.5 and
 * 3.6 copy those Ide values across only after all three tables have their own. Every step checks
 * the schema or the key first, so the method can run again on a partly updated database.
 */
using System;
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion584()
        {
            string nomeFuncao = String.Empty, sql = String.Empty;

            // 1.1
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela PlanoConta1"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // SaveWeb BIT defaults to 0 for existing rows and is skipped if already present.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta1' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE PlanoConta1 ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 1.2
            nomeFuncao = "          > Adicionando o campo de Ide na tabela PlanoConta1"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Every existing row starts with the default from the cast. Step 1.3 uses that value
            // to find rows that still need an Ide.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta1' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE PlanoConta1 ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 1.3
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'PlanoConta1' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE PlanoConta1 SET Ide = CAST(HASHBYTES(''MD5'', ''planoconta1'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            // HASHBYTES('MD5', ...) returns 16 bytes, the size of a UNIQUEIDENTIFIER, so Ide is
            // derived from 'planoconta1' joined to Codigo; for example, Codigo 12 hashes
            // 'planoconta112'. The same Codigo always gives the same Ide. Only rows still holding
            // the default are changed, so a rerun keeps Ides already set. EXEC lets the batch
            // compile even when Ide is absent, and this step adds no log message.
            AtualizaBancoBLL.runCommandDB(sql);
            // 1.4
            nomeFuncao = "          > Setando primary key Ide para a tabela PlanoConta1"; UpdateAutomaticUI.logHistory.Add(nomeFuncao);
            // SQL Server allows one primary key per table, so the Codigo key is dropped when
            // HasPrimaryKey reports it, before the Ide key is added. This step's message is only
            // added to logHistory.
            if (AtualizaBancoBLL.HasPrimaryKey("PlanoConta1", "Codigo")) AtualizaBancoBLL.dropPrimaryKey("PlanoConta1", "Codigo");
            // The key needs Ide to be unique and non-null, which is why 1.3 must fill it first; if
            // two rows still shared the default, the ALTER would fail on a duplicate key. The
            // check skips the ALTER when Ide is already the key.
            if (!AtualizaBancoBLL.HasPrimaryKey("PlanoConta1", "Ide"))
            {
                sql = @"ALTER TABLE PlanoConta1 ADD CONSTRAINT PK_Ide_PlanoConta1 PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(sql);
            }
            // 1.5
            nomeFuncao = "          > Adicionando o campo de PlanoConta2__Ide na tabela PlanoConta1"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // PlanoConta2__Ide will hold the Ide of the PlanoConta2 row that a PlanoConta1 row
            // points to. It starts at the default and is filled in 3.5, once PlanoConta2 has its
            // own Ide values.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta1' AND COLUMN_NAME = 'PlanoConta2__Ide')
                        BEGIN
                            ALTER TABLE PlanoConta1 ADD PlanoConta2__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 2.1
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela PlanoConta2"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Steps 2.1 to 2.4 repeat 1.1 to 1.4 for PlanoConta2.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta2' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE PlanoConta2 ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 2.2
            nomeFuncao = "          > Adicionando o campo de Ide na tabela PlanoConta2"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta2' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE PlanoConta2 ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 2.3
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'PlanoConta2' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE PlanoConta2 SET Ide = CAST(HASHBYTES(''MD5'', ''planoconta2'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            // The 'planoconta2' prefix keeps this table's hash input apart from PlanoConta1's, so
            // Codigo 12 here hashes 'planoconta212', not 'planoconta112'.
            AtualizaBancoBLL.runCommandDB(sql);
            // 2.4
            nomeFuncao = "          > Setando primary key Ide para a tabela PlanoConta2"; UpdateAutomaticUI.logHistory.Add(nomeFuncao);
            // This uses the same drop-then-add order as 1.4, because only one primary key may
            // exist on PlanoConta2.
            if (AtualizaBancoBLL.HasPrimaryKey("PlanoConta2", "Codigo")) AtualizaBancoBLL.dropPrimaryKey("PlanoConta2", "Codigo");
            if (!AtualizaBancoBLL.HasPrimaryKey("PlanoConta2", "Ide"))
            {
                sql = @"ALTER TABLE PlanoConta2 ADD CONSTRAINT PK_Ide_PlanoConta2 PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(sql);
            }
            // 2.5
            nomeFuncao = "          > Adicionando o campo de PlanoConta3__Ide na tabela PlanoConta2"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // PlanoConta3__Ide is filled in 3.6 from PlanoConta3.Ide, which only exists after 3.2
            // and 3.3 run.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta2' AND COLUMN_NAME = 'PlanoConta3__Ide')
                        BEGIN
                            ALTER TABLE PlanoConta2 ADD PlanoConta3__Ide UniqueIdentifier NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 3.1
            nomeFuncao = "          > Adicionando o campo de SaveWeb na tabela PlanoConta3"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Steps 3.1 to 3.4 prepare PlanoConta3 the same way; this method adds no link column
            // to PlanoConta3.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta3' AND COLUMN_NAME = 'SaveWeb')
                        BEGIN
                            ALTER TABLE PlanoConta3 ADD SaveWeb BIT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 3.2
            nomeFuncao = "          > Adicionando o campo de Ide na tabela PlanoConta3"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta3' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE PlanoConta3 ADD Ide UNIQUEIDENTIFIER NOT NULL DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            // 3.3
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'PlanoConta3' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE PlanoConta3 SET Ide = CAST(HASHBYTES(''MD5'', ''planoconta3'' + CAST(Codigo AS varchar(50))) AS UNIQUEIDENTIFIER)
                                   WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            // Codigo 12 in PlanoConta3 hashes 'planoconta312', and rows that already have an Ide
            // are skipped by the WHERE clause.
            AtualizaBancoBLL.runCommandDB(sql);
            // 3.4
            nomeFuncao = "          > Setando primary key Ide para a tabela PlanoConta3"; UpdateAutomaticUI.logHistory.Add(nomeFuncao);
            // After this swap, all three tables have filled Ide values, which 3.5 and 3.6 copy
            // into the link columns.
            if (AtualizaBancoBLL.HasPrimaryKey("PlanoConta3", "Codigo")) AtualizaBancoBLL.dropPrimaryKey("PlanoConta3", "Codigo");
            if (!AtualizaBancoBLL.HasPrimaryKey("PlanoConta3", "Ide"))
            {
                sql = @"ALTER TABLE PlanoConta3 ADD CONSTRAINT PK_Ide_PlanoConta3 PRIMARY KEY NONCLUSTERED (Ide)";
                AtualizaBancoBLL.runCommandDB(sql);
            }
            // 3.5
            nomeFuncao = "          > Atualizando PlanoConta2__Ide da tabela PlanoConta1"; UpdateAutomaticUI.logHistory.Add(nomeFuncao);
            // Joins PlanoConta1 to PlanoConta2 on PlanoConta2.Codigo =
            // PlanoConta1.PlanoConta2__Codigo and copies the matched Ide. For example, a
            // PlanoConta1 row with PlanoConta2__Codigo 5 receives the Ide of the PlanoConta2 row
            // with Codigo 5. Rows with no match keep the default, and links already set are not
            // overwritten.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta1' AND COLUMN_NAME = 'PlanoConta2__Ide')
                        BEGIN
                            EXEC('UPDATE PlanoConta1 SET PlanoConta2__Ide = PlanoConta2.Ide FROM PlanoConta2
                                   WHERE PlanoConta2.Codigo = PlanoConta1.PlanoConta2__Codigo
                                   AND PlanoConta2__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            // This must run after 2.3; otherwise every copied value would be PlanoConta2's default
            // instead of its hashed Ide.
            AtualizaBancoBLL.runCommandDB(sql);
            // 3.6
            nomeFuncao = "          > Atualizando PlanoConta3__Ide da tabela PlanoConta2"; UpdateAutomaticUI.logHistory.Add(nomeFuncao);
            // Makes the same copy from PlanoConta3 into PlanoConta2, matching PlanoConta3.Codigo
            // with PlanoConta3__Codigo. It depends on 3.3 having filled PlanoConta3.Ide.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'PlanoConta2' AND COLUMN_NAME = 'PlanoConta3__Ide')
                        BEGIN
                            EXEC('UPDATE PlanoConta2 SET PlanoConta3__Ide = PlanoConta3.Ide FROM PlanoConta3
                                   WHERE PlanoConta3.Codigo = PlanoConta2.PlanoConta3__Codigo
                                   AND PlanoConta3__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
