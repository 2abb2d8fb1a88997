/*
 * Extends InformacaoNutricional with seven columns in seven separate steps. Each step is logged
 * through UpdateAutomaticUI before its batch goes to AtualizaBancoBLL.runCommandDB. Every batch
 * checks INFORMATION_SCHEMA for its own column, so the steps are independent: a run that stopped
 * partway can be repeated, and only the missing columns are added. All seven columns are NOT NULL
 * with a default, which fills existing rows at the moment each column is created.
 */
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion574()
        {
            string nomeFuncao = string.Empty, sql = string.Empty;

            //574.1 - OK
            nomeFuncao = "          > Adicionando o campo de PorcaoPorEmbalagem na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // PorcaoPorEmbalagem is a whole-number INT, and existing rows get 0.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'PorcaoPorEmbalagem')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD PorcaoPorEmbalagem INT NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //574.2 - OK
            nomeFuncao = "          > Adicionando o campo de AcucarTotal na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // NUMERIC(5,1) holds four digits before the decimal point and one after, so the
            // largest value is 9999.9. Storing 10000 would fail with an arithmetic overflow.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'AcucarTotal')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD AcucarTotal NUMERIC(5,1) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //574.3 - OK
            nomeFuncao = "          > Adicionando o campo de AcucarAdicionado na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // AcucarAdicionado uses the same NUMERIC(5,1) range as AcucarTotal. A value with two
            // decimals, such as 2.35, is rounded to one decimal (2.4) on conversion.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'AcucarAdicionado')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD AcucarAdicionado NUMERIC(5,1) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //574.4 - OK
            nomeFuncao = "          > Adicionando o campo de Lactose na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Lactose uses the same type and default as the two sugar columns.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'Lactose')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD Lactose NUMERIC(5,1) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //574.5 - OK
            nomeFuncao = "          > Adicionando o campo de Galactose na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Galactose is the last of the four NUMERIC(5,1) columns added by this method.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'Galactose')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD Galactose NUMERIC(5,1) NOT NULL DEFAULT(0);
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //574.6 - OK
            nomeFuncao = "          > Adicionando o campo de ObservacaoInformacaoExtra na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // VARCHAR(100) limits this column to 100 characters, far less than the 2000 allowed
            // for LinhaInformacaoExtra in 574.7.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'ObservacaoInformacaoExtra')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD ObservacaoInformacaoExtra VARCHAR(100) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
            //574.7 - OK
            nomeFuncao = "          > Adicionando o campo de LinhaInformacaoExtra na tabela de InformacaoNutricional"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // This is the widest column in the method. It is added last, and the method returns
            // after it with no further steps.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'InformacaoNutricional' AND COLUMN_NAME = 'LinhaInformacaoExtra')
                        BEGIN
                            ALTER TABLE InformacaoNutricional ADD LinhaInformacaoExtra VARCHAR(2000) NOT NULL DEFAULT('');
                        END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
