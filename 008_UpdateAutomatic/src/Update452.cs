/*
 * Reworks the ClasseImposto tables to link by UNIQUEIDENTIFIER instead of by Codigo, after first
 * adding some Status and DataAlteracao columns. ClasseImpostoOperacaoUf and ClasseImposto each get
 * an Ide column, filled with NEWID, which becomes the primary key in place of the old one; an
 * IDENTITY Id is then added. ClasseImpostoOperacao, Cst and Produto each get a ClasseImposto__Ide
 * column, copied from ClasseImposto by matching the old code. The old code column is dropped only
 * when no row is left unmatched. The order matters, since each copy reads the ClasseImposto.Ide
 * values filled earlier in the method.
 */
using System;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion452()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add(
                 "          > Adicionando campo de IcmsStSomaTotal na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Each column added in this block is NOT NULL with a default, so rows already in the
            // table take that value and the ALTER does not fail; the IF NOT EXISTS guard makes
            // re-runs skip it.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'IcmsStSomaTotal')
                            BEGIN
                                ALTER TABLE Movimento_Produto ADD IcmsStSomaTotal BIT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql); 
            /*******************************************************************/

            UpdateAutomaticUI.logHistory.Add(
                 "          > Adicionando campo de Status na tabela ClasseImposto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'ClasseImposto' AND COLUMN_NAME = 'Status')
                            BEGIN
                                ALTER TABLE ClasseImposto ADD Status INT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            /*                             CLASSE IMPOSTO OPERACAO UF                               */

            UpdateAutomaticUI.logHistory.Add(
                 "          > Adicionando campo de DataAlteracao na tabela ClasseImpostoOperacaoUf");
            UpdateAutomaticUI.updateLog();
            // This DataAlteracao column must exist before the Ide backfill further down, because
            // that UPDATE also sets DataAlteracao = GETDATE() on ClasseImpostoOperacaoUf.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'ClasseImpostoOperacaoUf' AND COLUMN_NAME = 'DataAlteracao')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacaoUf ADD DataAlteracao DATETIME NOT NULL DEFAULT('1900-1-1');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            UpdateAutomaticUI.logHistory.Add(
                 "          > Adicionando campo de Status na tabela ClasseImpostoOperacaoUf");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'ClasseImpostoOperacaoUf' AND COLUMN_NAME = 'Status')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacaoUf ADD Status INT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            UpdateAutomaticUI.logHistory.Add(
                 "          > Renomeando os campos ClasseImpostoOperacao CFOP para Cfop__Codigo");
            UpdateAutomaticUI.updateLog();
            // These renames come before the primary key checks below, which ask HasPrimaryKey
            // about the column by its new name Uf, not UF.
            BLL.AtualizaBancoBLL.renameColumn("ClasseImpostoOperacao", "CFOP", "Cfop__Codigo");

            UpdateAutomaticUI.logHistory.Add(
                "          > Renomeando os campos ClasseImpostoOperacaoUf UF para Uf");
            UpdateAutomaticUI.updateLog();
            BLL.AtualizaBancoBLL.renameColumn("ClasseImpostoOperacaoUf", "UF", "Uf");

            UpdateAutomaticUI.logHistory.Add(
                "          > Removendo os campos ClasseImpostoOperacao ImpFiscalTipo");
            UpdateAutomaticUI.updateLog();
            // Renames and drops go through BLL.AtualizaBancoBLL helpers rather than an inline IF
            // NOT EXISTS command, so this method makes no existence check of its own for these
            // columns.
            BLL.AtualizaBancoBLL.dropColumn("ClasseImpostoOperacao", "ImpFiscalTipo");

            UpdateAutomaticUI.logHistory.Add(
                "          > Removendo os campos ClasseImpostoOperacao ImpFiscalPerc");
            UpdateAutomaticUI.updateLog();
            BLL.AtualizaBancoBLL.dropColumn("ClasseImpostoOperacao", "ImpFiscalPerc");

            UpdateAutomaticUI.logHistory.Add(
                 "          > Adicionando campo de Status na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'Status')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD Status INT NOT NULL DEFAULT(0);
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            UpdateAutomaticUI.logHistory.Add(
                 "          > Adicionando campo de DataAlteracao na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                               WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'DataAlteracao')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD DataAlteracao DATETIME NOT NULL DEFAULT('1900-1-1');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            /*******************************************************************/
            /*******************************************************************/

            UpdateAutomaticUI.logHistory.Add(
                    "          > Adicionando campo de Ide na tabela ClasseImpostoOperacaoUf");
            UpdateAutomaticUI.updateLog();
            // Every existing row receives CAST(0x0 AS UNIQUEIDENTIFIER) from the DEFAULT, so all
            // rows share one value until the next command replaces it. That is why the primary key
            // is added only after the backfill.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImpostoOperacaoUf' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacaoUf ADD Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // EXEC defers compiling the UPDATE until it runs. Written directly, SQL Server would
            // compile it with the whole batch and reject the Ide column on a table that lacks it.
            // Only rows still equal to the added default get a NEWID, so a re-run leaves existing
            // keys alone; for example, three rows get three distinct values.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImpostoOperacaoUf' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE ClasseImpostoOperacaoUf SET Ide = NEWID(), DataAlteracao = GETDATE() WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Any earlier primary key on ClasseImpostoOperacao__Ide or on Uf is dropped first,
            // since a table holds only one primary key and the new one goes on Ide.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImpostoOperacaoUf", "ClasseImpostoOperacao__Ide"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("ClasseImpostoOperacaoUf", "ClasseImpostoOperacao__Ide");

            if (BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImpostoOperacaoUf", "Uf"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("ClasseImpostoOperacaoUf", "Uf");

            // The new key is added only when none of the three columns reports a primary key, so a
            // run where PK_Ide_ClasseImpostoOperacaoUf already exists skips this ALTER. The key is
            // NONCLUSTERED because the Id added next takes the clustered index.
            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImpostoOperacaoUf", "Uf") &&
                !BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImpostoOperacaoUf", "ClasseImpostoOperacao__Ide") &&
                !BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImpostoOperacaoUf", "Ide"))
            {
                sql = @"ALTER TABLE ClasseImpostoOperacaoUf ADD CONSTRAINT PK_Ide_ClasseImpostoOperacaoUf PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);

            }

            UpdateAutomaticUI.logHistory.Add(
                    "          > Adicionando campo de Id na tabela ClasseImpostoOperacaoUf");
            UpdateAutomaticUI.updateLog();
            // Adding an IDENTITY(1,1) column numbers the existing rows 1, 2, 3 and so on. UNIQUE
            // CLUSTERED makes Id the table's single clustered index, which the NONCLUSTERED
            // primary key leaves free.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImpostoOperacaoUf' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacaoUf ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            /*                             CLASSE IMPOSTO                               */

            UpdateAutomaticUI.logHistory.Add(
                    "          > Adicionando campo de Ide na tabela ClasseImposto");
            UpdateAutomaticUI.updateLog();
            // ClasseImposto repeats the Ide steps used for ClasseImpostoOperacaoUf: add the column
            // with the DEFAULT, fill it with NEWID, move the primary key off Codigo, then add Id.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImposto' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE ClasseImposto ADD Ide UNIQUEIDENTIFIER DEFAULT CAST(0x0 AS UNIQUEIDENTIFIER) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // This backfill must finish before the ClasseImposto__Ide copies below, because they
            // read ClasseImposto.Ide.
            sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImposto' AND COLUMN_NAME = 'Ide')
                        BEGIN
                            EXEC ('UPDATE ClasseImposto SET Ide = NEWID(), DataAlteracao = GETDATE() WHERE Ide = CAST(0x0 AS UNIQUEIDENTIFIER)')
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // Only the primary key is dropped here; Codigo itself stays in this method, because
            // the copies into ClasseImpostoOperacao, Cst and Produto still join on
            // ClasseImposto.Codigo.
            if (BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImposto", "Codigo"))
                BLL.AtualizaBancoBLL.dropPrimaryKey("ClasseImposto", "Codigo");

            if (!BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImposto", "Codigo") && 
                !BLL.AtualizaBancoBLL.HasPrimaryKey("ClasseImposto", "Ide") ) 
            {
                sql = @"ALTER TABLE ClasseImposto ADD CONSTRAINT PK_Ide_ClasseImposto PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);

            }

            UpdateAutomaticUI.logHistory.Add(
                    "          > Adicionando campo de Id na tabela ClasseImposto");
            UpdateAutomaticUI.updateLog();
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImposto' AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE ClasseImposto ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);
            /*******************************************************************/

            /*                             CLASSE IMPOSTO OPERACAO                               */
            UpdateAutomaticUI.logHistory.Add(
                  "          > Adicionando campo ClasseImposto__Ide na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // The new column starts at the DEFAULT for every row and is filled below by matching
            // the old ClasseImposto__Codigo against ClasseImposto.Codigo.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'ClasseImposto__Ide')
                            BEGIN
                                ALTER TABLE ClasseImpostoOperacao ADD ClasseImposto__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            // The copy runs only when the old ClasseImposto__Codigo column is still present, so on
            // a re-run after it has been dropped the join is not attempted.
            sql = @"SELECT ISNULL(COUNT(COLUMN_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ClasseImpostoOperacao'
                            AND COLUMN_NAME = 'ClasseImposto__Codigo'";
            if (BLL.AtualizaBancoBLL.valExists(sql))
            {
                // Example: a ClasseImposto row with Codigo 5 and Ide G gives G to every
                // ClasseImpostoOperacao row whose ClasseImposto__Codigo is 5 and whose
                // ClasseImposto__Ide still equals CAST(0x0 AS UNIQUEIDENTIFIER). A row whose code
                // matches no ClasseImposto row is left unchanged.
                sql = @"UPDATE ClasseImpostoOperacao SET ClasseImposto__Ide = ClasseImposto.Ide FROM ClasseImposto, ClasseImpostoOperacao
                                    WHERE ClasseImposto.Codigo = ClasseImpostoOperacao.ClasseImposto__Codigo AND ClasseImpostoOperacao.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }


            UpdateAutomaticUI.logHistory.Add(
                "          > Removendo campo ClasseImposto__Codigo na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // This count finds the rows the copy could not fill. dropColumn removes
            // ClasseImposto__Codigo only when valExists returns false for it, so the old code is
            // kept while any row still lacks a copied Ide.
            sql = @"SELECT ISNULL(COUNT(ClasseImposto__Ide), 0) FROM ClasseImpostoOperacao WHERE ClasseImpostoOperacao.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            if (!BLL.AtualizaBancoBLL.valExists(sql))
                BLL.AtualizaBancoBLL.dropColumn("ClasseImpostoOperacao", "ClasseImposto__Codigo");
            else
            {
                // Otherwise the existence check, the copy and the count are repeated once. If
                // unmatched rows remain after that, the column is left in place and no error is
                // raised here.
                sql = @"SELECT ISNULL(COUNT(COLUMN_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ClasseImpostoOperacao'
                            AND COLUMN_NAME = 'ClasseImposto__Codigo'";
                if (BLL.AtualizaBancoBLL.valExists(sql))
                {
                    sql = @"UPDATE ClasseImpostoOperacao SET ClasseImposto__Ide = ClasseImposto.Ide FROM ClasseImposto, ClasseImpostoOperacao
                                        WHERE ClasseImposto.Codigo = ClasseImpostoOperacao.ClasseImposto__Codigo AND ClasseImpostoOperacao.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                    BLL.AtualizaBancoBLL.runCommandDB(sql);
                }

                sql = @"SELECT ISNULL(COUNT(ClasseImposto__Ide), 0) FROM ClasseImpostoOperacao WHERE ClasseImpostoOperacao.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                if (!BLL.AtualizaBancoBLL.valExists(sql))
                    BLL.AtualizaBancoBLL.dropColumn("ClasseImpostoOperacao", "ClasseImposto__Codigo");
            }

            /*******************************************************************/

            /*                             CST                                */

            UpdateAutomaticUI.logHistory.Add(
                      "          > Adicionando campo ClasseImposto__Ide na tabela Cst");
            UpdateAutomaticUI.updateLog();
            // Cst follows the same add, copy and conditional drop as ClasseImpostoOperacao, but
            // with a single count check and no repeat of the copy.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Cst' AND COLUMN_NAME = 'ClasseImposto__Ide')
                            BEGIN
                                ALTER TABLE Cst ADD ClasseImposto__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = @"SELECT ISNULL(COUNT(COLUMN_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cst'
                            AND COLUMN_NAME = 'ClasseImposto__Codigo'";
            if (BLL.AtualizaBancoBLL.valExists(sql))
            {
                // Same join as for ClasseImpostoOperacao, keyed on Cst.ClasseImposto__Codigo; for
                // example, a Cst row with code 5 receives the Ide of the ClasseImposto row whose
                // Codigo is 5.
                sql = @"UPDATE Cst SET ClasseImposto__Ide = ClasseImposto.Ide FROM ClasseImposto, Cst
                                    WHERE ClasseImposto.Codigo = Cst.ClasseImposto__Codigo AND Cst.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add(
               "          > Removendo campo ClasseImposto__Codigo na tabela Cst");
            UpdateAutomaticUI.updateLog();
            // With no second attempt here, any Cst row left unmatched keeps ClasseImposto__Codigo
            // on Cst after this method ends.
            sql = @"SELECT ISNULL(COUNT(ClasseImposto__Ide), 0) FROM Cst WHERE Cst.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            if (!BLL.AtualizaBancoBLL.valExists(sql))
                BLL.AtualizaBancoBLL.dropColumn("Cst", "ClasseImposto__Codigo");
            /*******************************************************************/

            /*                             PRODUTO                                */
            UpdateAutomaticUI.logHistory.Add(
                      "          > Adicionando campo ClasseImposto__Ide na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // Produto keeps its old code in a column named Classe_Imposto, not
            // ClasseImposto__Codigo, so the existence check and the join below use that name.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'ClasseImposto__Ide')
                            BEGIN
                                ALTER TABLE Produto ADD ClasseImposto__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000');
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(sql);

            sql = @"SELECT ISNULL(COUNT(COLUMN_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Produto'
                            AND COLUMN_NAME = 'Classe_Imposto'";
            if (BLL.AtualizaBancoBLL.valExists(sql))
            {
                sql = @"UPDATE Produto SET ClasseImposto__Ide = ClasseImposto.Ide FROM ClasseImposto, Produto
                                    WHERE ClasseImposto.Codigo = Produto.Classe_Imposto AND Produto.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                BLL.AtualizaBancoBLL.runCommandDB(sql);
            }

            UpdateAutomaticUI.logHistory.Add(
                   "          > Removendo campo Classe_Imposto na tabela Produto");
            UpdateAutomaticUI.updateLog();
            // As for ClasseImpostoOperacao, Classe_Imposto is dropped only when no Produto row
            // still holds CAST(0x0 AS UNIQUEIDENTIFIER) in ClasseImposto__Ide. Otherwise the copy
            // is tried again and the count is rechecked before dropping.
            sql = @"SELECT ISNULL(COUNT(ClasseImposto__Ide), 0) FROM Produto WHERE Produto.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
            if (!BLL.AtualizaBancoBLL.valExists(sql))
            {
                BLL.AtualizaBancoBLL.dropColumn("Produto", "Classe_Imposto");
            }
            else
            {
                sql = @"SELECT ISNULL(COUNT(COLUMN_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Produto' AND COLUMN_NAME = 'Classe_Imposto'";
                if (BLL.AtualizaBancoBLL.valExists(sql))
                {
                    sql = @"UPDATE Produto SET ClasseImposto__Ide = ClasseImposto.Ide FROM ClasseImposto, Produto
                                        WHERE ClasseImposto.Codigo = Produto.Classe_Imposto AND Produto.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                    BLL.AtualizaBancoBLL.runCommandDB(sql);
                }

                // If this second count still finds rows, Classe_Imposto stays and the method ends
                // with both columns present on Produto.
                sql = @"SELECT ISNULL(COUNT(ClasseImposto__Ide), 0) FROM Produto WHERE Produto.ClasseImposto__Ide = CAST(0x0 AS UNIQUEIDENTIFIER)";
                if (!BLL.AtualizaBancoBLL.valExists(sql))
                    BLL.AtualizaBancoBLL.dropColumn("Produto", "Classe_Imposto");
            }
        }
    }
}
