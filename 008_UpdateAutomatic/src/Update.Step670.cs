/*
 * Adds columns to ClasseImpostoOperacao and Movimento_Produto, one guarded ALTER TABLE per column,
 * so columns that already exist are skipped and the method can be rerun. Every
 * ClasseImpostoOperacao column here has a Movimento_Produto twin of identical type, added right
 * after it, so a value fits both without rounding. Columns whose names start with v are
 * DECIMAL(13,2). The adRem and pDifMono columns are DECIMAL(18,4), pAliq and pCredPres are
 * DECIMAL(13,4), and cCredPres is VARCHAR(2). All are NOT NULL with a default, so existing rows
 * receive 0 or an empty string.
 */
using BLL;
using System.Windows;

namespace UpdateAutomatic
{
    public partial class Update
    {
        /// <summary>
        /// Runs 39 guarded ALTER TABLE steps in sequence. No step reads another's result, so the
        /// order only shapes the log and where each new column lands in its table.
        /// </summary>
        public static void upVersion670()
        {
            string sqlupdate = string.Empty;

            // First of a ClasseImpostoOperacao/Movimento_Produto pair. DECIMAL(18,4) keeps four
            // fractional digits, so SQL Server stores 0.12345 as 0.1235.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemIbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'adRemIbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD adRemIbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Twin of the column just added to ClasseImpostoOperacao, with the same DECIMAL(18,4)
            // type, so copying a value across keeps every digit.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemIbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'adRemIbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD adRemIbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // The guard matches on table and column name only. If adRemCbs already exists with
            // some other type, it is kept as it is and this ALTER is skipped.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'adRemCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD adRemCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Each ALTER goes through its own runCommandDB call, so the two columns of a pair are
            // not sent as one SQL batch.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'adRemCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD adRemCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // First Movimento_Produto-only column. DECIMAL(13,2) allows 11 digits before the point
            // and 2 after, so the largest magnitude is 99999999999.99.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIbsMono na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIbsMono')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIbsMono DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Same type as vIbsMono. A value with three decimals, such as 10.005, is rounded to
            // 10.01 when stored.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCbsMono na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCbsMono')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCbsMono DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // The Reten group begins here and mirrors adRemIbs in type and in its
            // ClasseImpostoOperacao-first order.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemIbsReten na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'adRemIbsReten')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD adRemIbsReten DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // NOT NULL with DEFAULT(0) makes SQL Server write 0 into every existing
            // Movimento_Produto row as the column is added, so old rows read 0 rather than NULL.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemIbsReten na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'adRemIbsReten')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD adRemIbsReten DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // The log line is added and shown before the SQL runs, so if this step stalls, the
            // last visible entry names adRemCbsReten.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemCbsReten na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'adRemCbsReten')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD adRemCbsReten DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Movimento_Produto twin of adRemCbsReten. DECIMAL(18,4) caps the integer part at 14
            // digits, so 100000000000000 would overflow.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemCbsReten na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'adRemCbsReten')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD adRemCbsReten DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Value columns for the Reten group go only to Movimento_Produto, using the
            // two-decimal type of vIbsMono and vCbsMono.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIbsMonoReten na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIbsMonoReten')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIbsMonoReten DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Completes the Reten group; vCbsMonoReten has the same DECIMAL(13,2) range as
            // vIbsMonoReten.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCbsMonoReten na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCbsMonoReten')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCbsMonoReten DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // COLUMN_NAME is compared with equality, so the existing adRemIbsReten does not
            // satisfy the check for adRemIbsRet, and this separate column is still added.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemIbsRet na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'adRemIbsRet')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD adRemIbsRet DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Movimento_Produto twin of adRemIbsRet, typed DECIMAL(18,4) like its
            // ClasseImpostoOperacao counterpart.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemIbsRet na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'adRemIbsRet')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD adRemIbsRet DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // ClasseImpostoOperacao side of the adRemCbsRet pair; reruns skip it once the column
            // exists.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemCbsRet na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'adRemCbsRet')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD adRemCbsRet DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Movimento_Produto side of adRemCbsRet, matching the four-decimal scale of the column
            // just added.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de adRemCbsRet na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'adRemCbsRet')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD adRemCbsRet DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Two-decimal value column for the Ret group. Like vIbsMonoReten, it exists only in
            // Movimento_Produto.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIbsMonoRet na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIbsMonoRet')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIbsMonoRet DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Last column of the Ret group. DECIMAL(13,2) accepts negatives too, so its range is
            // -99999999999.99 to 99999999999.99.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCbsMonoRet na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCbsMonoRet')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCbsMonoRet DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // pDifMonoIbs uses DECIMAL(18,4) like the adRem columns, not the DECIMAL(13,4) of the
            // pAliq columns further down.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifMonoIbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pDifMonoIbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pDifMonoIbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Movimento_Produto copy of pDifMonoIbs. With a scale of 4, a stored 12.5 reads back
            // as 12.5000.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifMonoIbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pDifMonoIbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pDifMonoIbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // ClasseImpostoOperacao column pDifMonoCbs, added before its Movimento_Produto twin in
            // the usual order.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifMonoCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pDifMonoCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pDifMonoCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Twin of pDifMonoCbs; its guard and type repeat the ClasseImpostoOperacao version
            // exactly.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pDifMonoCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pDifMonoCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pDifMonoCbs DECIMAL(18,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Two-decimal value column added only to Movimento_Produto, like every other v column
            // in this method.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vIbsMonoDif na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vIbsMonoDif')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vIbsMonoDif DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Completes the Dif columns; existing rows receive 0 through DEFAULT(0).
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCbsMonoDif na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCbsMonoDif')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCbsMonoDif DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // pAliq columns are DECIMAL(13,4), with 9 digits before the point and 4 after. So 17.5
            // fits as 17.5000, but 1000000000 overflows.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pAliqIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pAliqIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pAliqIbsUf DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // pAliqIbsUf keeps four decimals while vTribIbsUf keeps two, so 3.14159 would be
            // stored here as 3.14.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vTribIbsUf na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vTribIbsUf')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vTribIbsUf DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // The Mun columns repeat the Uf pair's types: DECIMAL(13,4) for pAliqIbsMun and
            // DECIMAL(13,2) for vTribIbsMun below.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pAliqIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pAliqIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pAliqIbsMun DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Value partner of pAliqIbsMun, added only to Movimento_Produto.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vTribIbsMun na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vTribIbsMun')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vTribIbsMun DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // pAliqCbs has no Uf or Mun split; a single DECIMAL(13,4) column is added.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pAliqCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pAliqCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pAliqCbs DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // vTribCbs pairs with pAliqCbs the same way vTribIbsUf pairs with pAliqIbsUf, with two
            // decimals against four.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vTribCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vTribCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vTribCbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // vBcCredPres has no ClasseImpostoOperacao twin, unlike the cCredPres and pCredPres
            // columns that follow.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vBcCredPres na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vBcCredPres')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vBcCredPres DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // The only text column in this method is VARCHAR(2) NOT NULL with DEFAULT('').
            // Existing rows get an empty string rather than NULL, and a value longer than two
            // characters is rejected under SQL Server's default settings.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de cCredPres na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'cCredPres')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD cCredPres VARCHAR(2) NOT NULL DEFAULT('');
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Movimento_Produto copy of cCredPres with the same VARCHAR(2) limit, so any value
            // held in the ClasseImpostoOperacao column fits here.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de cCredPres na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'cCredPres')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD cCredPres VARCHAR(2) NOT NULL DEFAULT('');
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // pCredPres columns are DECIMAL(13,4), not the DECIMAL(18,4) of the adRem and pDifMono
            // pairs. A magnitude above 999999999.9999 fits those columns but overflows this one.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pCredPresIbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pCredPresIbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pCredPresIbs DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Twin of pCredPresIbs with the identical DECIMAL(13,4) type.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pCredPresIbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pCredPresIbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pCredPresIbs DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // The pCredPresCbs pair begins, with ClasseImpostoOperacao first as in every pair
            // above.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pCredPresCbs na tabela ClasseImpostoOperacao");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'ClasseImpostoOperacao' AND COLUMN_NAME = 'pCredPresCbs')
                        BEGIN
                            ALTER TABLE ClasseImpostoOperacao ADD pCredPresCbs DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Movimento_Produto side of pCredPresCbs, same precision and scale.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de pCredPresCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'pCredPresCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD pCredPresCbs DECIMAL(13,4) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // vCredPresIbs and vCredPresCbs close the method as Movimento_Produto-only
            // DECIMAL(13,2) columns.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCredPresIbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCredPresIbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCredPresIbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);

            // Last step. Once its runCommandDB call returns, the method ends without adding a
            // closing log entry of its own.
            UpdateAutomaticUI.logHistory.Add("          > Adicionando o campo de vCredPresCbs na tabela Movimento_Produto");
            UpdateAutomaticUI.updateLog();
            sqlupdate = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS
                            WHERE TABLE_NAME = 'Movimento_Produto' AND COLUMN_NAME = 'vCredPresCbs')
                        BEGIN
                            ALTER TABLE Movimento_Produto ADD vCredPresCbs DECIMAL(13,2) NOT NULL DEFAULT(0);
                        END";

            AtualizaBancoBLL.runCommandDB(sqlupdate);
        }
    }
}
