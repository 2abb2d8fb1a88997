/*
 * Applies three database update steps, each of which adds a line to UpdateAutomaticUI.logHistory,
 * refreshes the log display with updateLog, then sends T-SQL through AtualizaBancoBLL. The schema
 * steps check INFORMATION_SCHEMA before altering anything, so running them again skips columns
 * that already exist.
 */
using BLL;
using UpdateAutomatic;

namespace UpdateAutomatic
{
    public partial class Update
    {
     

        public static void upVersion191()
        {
            var sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add($"          > Adicionando a coluna Inativo na tabela Forma de Pagamento");
            UpdateAutomaticUI.updateLog();

            // NOT NULL with DEFAULT(0) fills every existing row with 0, which lets the column be
            // added to a table that already holds rows.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            (TABLE_NAME = 'Formas_Pagamento' OR TABLE_NAME = 'FormaPagamento')
                            AND COLUMN_NAME = 'Inativo')
                        BEGIN
                            ALTER TABLE Formas_Pagamento ADD Inativo BIT NOT NULL DEFAULT(0)
                        END";

            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion190()
        {
            var sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add($"          > Adicionando a coluna de vendendor obrigatório na tabela de Clientes");
            UpdateAutomaticUI.updateLog();

            // The NOT NULL column carries a default value, so rows already in Cli_For receive it
            // when the column is added.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Cli_For'
                            AND COLUMN_NAME = 'Vendedor_Obrigatorio__Ide')
                        BEGIN
                            ALTER TABLE Cli_For ADD Vendedor_Obrigatorio__Ide UNIQUEIDENTIFIER NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";

            AtualizaBancoBLL.runCommandDB(sql);
        }

        public static void upVersion189()
        {
            var sql = string.Empty;

            UpdateAutomaticUI.logHistory.Add($"          > Atualizando data de alteração dos funcionários");
            UpdateAutomaticUI.updateLog();

            // This query counts matching columns, and the update below runs only when valExists
            // accepts that count.
            sql = @"SELECT ISNULL(COUNT(COLUMN_NAME), 0) FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'Funcionario'
                            AND COLUMN_NAME = 'Data_Alteracao'";
            
            if (AtualizaBancoBLL.valExists(sql))
            {
                // The UPDATE has no WHERE clause, so every Funcionario row gets the current server
                // time on each run of this step.
                sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'Funcionario' AND COLUMN_NAME = 'Data_Alteracao') 
                            BEGIN
                                UPDATE Funcionario
                                SET Data_Alteracao = SYSDATETIME()
                            END";

                AtualizaBancoBLL.runCommandDB(sql);
            }
        }
    }
}
