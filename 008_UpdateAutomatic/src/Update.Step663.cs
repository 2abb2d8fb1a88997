/*
 * Adds the IBS and CBS columns to the ClasseImpostoOperacao, Movimento_Produto and Operacao tables
 * of a SQL Server database. upVersion663 runs 36 steps in a fixed sequence. Each step adds a
 * progress line to UpdateAutomaticUI.logHistory, calls UpdateAutomaticUI.updateLog, and passes one
 * T-SQL batch to AtualizaBancoBLL.runCommandDB. Every batch looks the column up in
 * INFORMATION_SCHEMA.COLUMNS and issues ALTER TABLE ... ADD only when it is missing, so the method
 * can run again on a database that already has some or all of these columns. The only state shared
 * between steps is the local cmd string.
 */
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Static, takes no arguments and returns nothing; its only output besides the schema
        /// change is the progress written through UpdateAutomaticUI. It opens no transaction and
        /// catches nothing, so if a runCommandDB call throws, the exception leaves this method and
        /// nothing here undoes the earlier steps. A later rerun skips any column that already
        /// exists.
        /// </summary>
        public static void upVersion663()
        {
            // Holds one batch at a time and is overwritten before every runCommandDB call, so the
            // initial empty value is never sent.
            string cmd = string.Empty;

            // INFORMACOES DE IBS CBS
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CstIbsCbs na tabela ClasseImpostoOperacao");
            // The entry is added to logHistory before updateLog is called, so the line for this
            // step is already in the list when updateLog runs. That happens before the database
            // call, which may take time or fail.
            UpdateAutomaticUI.updateLog();
            // The guard matches on table name and column name; if a row is found, the batch does
            // nothing. VARCHAR(3) holds at most three characters. NOT NULL needs the DEFAULT here
            // because the table may already contain rows, and SQL Server fills those rows with the
            // default while adding the column.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ClasseImpostoOperacao'
                            AND COLUMN_NAME = 'CstIbsCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD CstIbsCbs VARCHAR(3) NOT NULL DEFAULT('');
                        END";
            // The existence check and the ALTER travel together as one IF ... BEGIN ... END batch,
            // so the decision is made on the server rather than split between C# and SQL.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo cClassTribIbsCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // The same name and VARCHAR(6) width are repeated for Movimento_Produto below. A
            // change of width here must be matched there, or a six-character value held in one
            // table would not fit the other.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ClasseImpostoOperacao'
                            AND COLUMN_NAME = 'cClassTribIbsCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD cClassTribIbsCbs VARCHAR(6) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo CstIbsCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Movimento_Produto receives the same two text columns as ClasseImpostoOperacao, with
            // identical names and types.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'CstIbsCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD CstIbsCbs VARCHAR(3) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo cClassTribIbsCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // The width matches the cClassTribIbsCbs column added to ClasseImpostoOperacao above.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'cClassTribIbsCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD cClassTribIbsCbs VARCHAR(6) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo vBcIbsCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // vBcIbsCbs is added to Movimento_Produto only. DECIMAL(13,2) keeps two decimal places
            // and 11 digits before the point, so the largest value is 99999999999.99, and a value
            // such as 10.005 is rounded to scale 2 when stored.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Movimento_Produto'
                            AND COLUMN_NAME = 'vBcIbsCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vBcIbsCbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            // Each ALTER is preceded by a catalogue lookup. On a database that already has every
            // column, this method performs 36 lookups and makes no schema change.
            AtualizaBancoBLL.runCommandDB(cmd);

            // The Uf, Mun and Cbs groups each add the same sequence. pX and pDifX go on both
            // tables; vDifX and vDevTribX go on Movimento_Produto only. pRedAliqX goes on both
            // tables, and pAliqEfetX and vX go on Movimento_Produto only.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIbsUf na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // Every column with a leading p in this method is DECIMAL(18,4): four decimal places
            // and up to 14 integer digits. For example, 12.3456 is stored exactly, while 12.34567
            // is rounded to 12.3457.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pIbsUf')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // The Movimento_Produto copy has the same DECIMAL(18,4) type as the
            // ClasseImpostoOperacao one, so a value moved between them keeps all four decimals.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifIbsUf na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pDifIbsUf')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pDifIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pDifIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pDifIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            // Each ADD is guarded on its own, so the order of these steps affects only the log
            // order and the position each new column takes at the end of its table.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vDifIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // Every column with a leading v in this method is DECIMAL(13,2), narrower than the p
            // columns. For example, 1234.5678 fits a p column exactly but becomes 1234.57 in a v
            // column.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vDifIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vDifIbsUf DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vDevTribIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // ClasseImpostoOperacao receives no v columns at all. Its additions are limited to the
            // two text columns and the p columns, so vDevTribIbsUf exists only on
            // Movimento_Produto.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vDevTribIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vDevTribIbsUf DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            // Running this batch a second time is harmless: the EXISTS test finds the column, the
            // ALTER is skipped, and no second default constraint is created.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedAliqIbsUf na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pRedAliqIbsUf')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pRedAliqIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedAliqIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pRedAliqIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pRedAliqIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pAliqEfetIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // pAliqEfetIbsUf goes to Movimento_Produto only, unlike pIbsUf, pDifIbsUf and
            // pRedAliqIbsUf, which are added to both tables.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pAliqEfetIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pAliqEfetIbsUf DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // vIbsUf ends the Uf group; the next step starts the Mun group with the same pattern
            // of names, tables and types.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIbsUf DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIbsMun na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // The Mun columns reuse the Uf types exactly: DECIMAL(18,4) for p columns and
            // DECIMAL(13,2) for v columns, each NOT NULL with default 0.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pIbsMun')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifIbsMun na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pDifIbsMun')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pDifIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pDifIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pDifIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vDifIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vDifIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vDifIbsMun DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            // Existing Movimento_Produto rows get 0 in vDifIbsMun, as in every numeric column
            // added here. Because all of them are NOT NULL, reads of these columns never return
            // NULL.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vDevTribIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vDevTribIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vDevTribIbsMun DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedAliqIbsMun na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pRedAliqIbsMun')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pRedAliqIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedAliqIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pRedAliqIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pRedAliqIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pAliqEfetIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pAliqEfetIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pAliqEfetIbsMun DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            // pAliqEfetIbsMun, like pAliqEfetIbsUf, is added to Movimento_Produto only.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIbsMun DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            // The Cbs group repeats the Uf and Mun sequence, with the names ending in Cbs and no
            // Uf or Mun suffix.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pDifCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pDifCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pDifCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pDifCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vDifCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vDifCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vDifCbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vDevTribCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            // vDevTribCbs follows vDevTribIbsUf and vDevTribIbsMun: Movimento_Produto only,
            // DECIMAL(13,2), default 0.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vDevTribCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vDevTribCbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedAliqCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pRedAliqCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pRedAliqCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pRedAliqCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pRedAliqCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pRedAliqCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pAliqEfetCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pAliqEfetCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pAliqEfetCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";
            // pAliqEfetCbs is the last of the three pAliqEfet columns, each of which is present
            // only on Movimento_Produto.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";
            // After vCbs, Movimento_Produto has received 24 new columns and ClasseImpostoOperacao
            // 11. The remaining step touches a third table.
            AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de CalculaIbsCbs na tabela Operacao");
            UpdateAutomaticUI.updateLog();
            // This is the only BIT column and the only default of 1. Every existing Operacao row,
            // and every later insert that omits the column, gets 1. The other defaults in this
            // method are zero for numbers and an empty string for text.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Operacao' AND COLUMN_NAME = 'CalculaIbsCbs')
                        BEGIN
                            ALTER TABLE Operacao ADD CalculaIbsCbs  BIT NOT NULL DEFAULT(1);
                        END";
            // Nothing runs after this call. No completion line is logged here, so the last entry
            // this method adds to logHistory is the Operacao message.
            AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
