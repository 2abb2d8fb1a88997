/*
 * Adds nine columns to ContaBancariaMov: eight named with an Ofx prefix, plus the BIT flag
 * Importado. It then widens Descricao, Referencia and TransactionID to VARCHAR(255). New columns
 * are guarded by IF NOT EXISTS, while the widenings are guarded by IF EXISTS on the column's exact
 * current length. A second run therefore finds columns already added or already 255 long and
 * changes nothing.
 */
using Newtonsoft.Json;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion264()
        {
            string cmd = string.Empty;
            // All messages in this method go to the same logHistory and are shown through
            // updateLog before the SQL runs.
            UpdateAutomaticUI.logHistory.Add($" > Adicionando campos na table de Conta Bancaria");
            UpdateAutomaticUI.updateLog();

            // Existing movements get OfxData 1900-01-01 00:00:00 because the column is NOT NULL
            // and needs a value for rows that already exist.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxData')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxData DATETIME NOT NULL DEFAULT('1900-01-01 00:00:00');
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // Two decimal places, with 0 for existing rows.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxValor')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxValor DECIMAL(18,2) NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // This and the following Ofx text columns are all VARCHAR(255) NOT NULL with a default
            // of '', so existing rows hold empty strings, not NULL.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxMemo')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxMemo VARCHAR(255) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxCheckNum')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxCheckNum VARCHAR(255) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxTransactionId')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxTransactionId VARCHAR(255) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxReferenceNumber')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxReferenceNumber VARCHAR(255) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxSic')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxSic VARCHAR(255) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'OfxPayeeId')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD OfxPayeeId VARCHAR(255) NOT NULL DEFAULT '';
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // As a NOT NULL BIT with DEFAULT 0, every existing movement starts with Importado = 0.
            cmd = @"IF NOT EXISTS ( SELECT * 
                            FROM INFORMATION_SCHEMA.COLUMNS 
                            WHERE TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'Importado')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD Importado BIT NOT NULL DEFAULT 0;
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // The ALTER runs only when Descricao currently has a maximum length of exactly 100.
            // With length 100 it is widened to 255. With length 120 or 255 the condition is false
            // and nothing changes. NOT NULL is repeated because ALTER COLUMN without a nullability
            // clause would apply the session default nullability instead.
            cmd = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'ContaBancariaMov' AND COLUMN_NAME = 'Descricao' AND CHARACTER_MAXIMUM_LENGTH = 100)
                        BEGIN
                            ALTER TABLE ContaBancariaMov ALTER COLUMN Descricao VARCHAR(255) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // This is the same exact-length test, matching only a current length of 30 before
            // widening to 255.
            cmd = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'ContaBancariaMov' AND COLUMN_NAME = 'Referencia' AND CHARACTER_MAXIMUM_LENGTH = 30)
                        BEGIN
                            ALTER TABLE ContaBancariaMov ALTER COLUMN Referencia VARCHAR(255) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // Widening runs only from a current length of 50. Widening a VARCHAR keeps the
            // existing values unchanged.
            cmd = @"IF EXISTS(SELECT *    
                            FROM INFORMATION_SCHEMA.COLUMNS  
                            WHERE TABLE_NAME = 'ContaBancariaMov' AND COLUMN_NAME = 'TransactionID' AND CHARACTER_MAXIMUM_LENGTH = 50)
                        BEGIN
                            ALTER TABLE ContaBancariaMov ALTER COLUMN TransactionID VARCHAR(255) NOT NULL
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
