/*
 * Replaces the ID column of FuncionariosPermissoes with a uniqueidentifier column Ide that becomes
 * the clustered primary key, then records the step version. The steps depend on their order: the
 * old key goes before its column, Ide is added before rows are filled, and rows get distinct
 * values before the key is created.
 */
using System;
using System.Data.SqlClient;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion94()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Removendo campo ID na tabela Funcionarios Permissões");
            UpdateAutomaticUI.updateLog();
            // dropPrimaryKey runs first because SQL Server refuses to drop a column that a primary
            // key constraint still uses.
            AtualizaBancoBLL.dropPrimaryKey("FuncionariosPermissoes", "ID");
            sql =   @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'FuncionariosPermissoes') AND
                        EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'FuncionariosPermissoes' 
                            AND COLUMN_NAME = 'ID')
                        BEGIN
                            ALTER TABLE FuncionariosPermissoes DROP COLUMN ID
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Incluindo campo Ide na tabela Funcionarios Permissões");
            UpdateAutomaticUI.updateLog();
            // Adding a NOT NULL column with a default fills every existing row with that same
            // default value.
            sql =   @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'FuncionariosPermissoes') AND
                        NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'FuncionariosPermissoes' 
                            AND COLUMN_NAME = 'Ide')
                        BEGIN
                            ALTER TABLE FuncionariosPermissoes ADD Ide uniqueidentifier NOT NULL DEFAULT('00000000-0000-0000-0000-000000000000')
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            // Checking for the key skips the fill and constraint on a repeat run, where adding
            // PK_FuncionarioPermissao a second time would fail.
            if (!AtualizaBancoBLL.HasPrimaryKey("FuncionariosPermissoes", "Ide"))
            {
                // Ide was added by an earlier batch, so this one can name it directly. Example:
                // with three rows all holding the default, each gets its own NEWID() and the key
                // builds; left alone, the three equal values would make the primary key fail.
                sql = @"IF EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'FuncionariosPermissoes') AND
                            EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE 
                            TABLE_NAME = 'FuncionariosPermissoes' 
                            AND COLUMN_NAME = 'Ide')
                        BEGIN
                            UPDATE FuncionariosPermissoes SET Ide = NEWID() WHERE (Ide = '00000000-0000-0000-0000-000000000000')
                            ALTER TABLE FuncionariosPermissoes ADD CONSTRAINT PK_FuncionarioPermissao PRIMARY KEY CLUSTERED ( Ide ASC ) WITH( STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
                AtualizaBancoBLL.runCommandDB(sql);
            }
           
            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
