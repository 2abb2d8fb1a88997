/*
 * Adds PlanoConta1__Codigo to AdministradoraCartao as an INT defaulting to 0, after logging the
 * step.
 */
using BLL;
using DAL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion575()
        {
            string nomeFuncao = string.Empty, sql = string.Empty;

            //575.9
            nomeFuncao = "          > Adicionando campo PlanoConta1__Codigo na tabela AdministradoraCartao"; UpdateAutomaticUI.logHistory.Add(nomeFuncao); UpdateAutomaticUI.updateLog();
            // Existing rows receive 0 through the NOT NULL default. The existence check keeps a
            // rerun from failing on a duplicate column.
            sql = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                                    TABLE_NAME = 'AdministradoraCartao' AND COLUMN_NAME = 'PlanoConta1__Codigo')
                                BEGIN
                                    ALTER TABLE AdministradoraCartao ADD PlanoConta1__Codigo INT NOT NULL DEFAULT 0
                                END";
            AtualizaBancoBLL.runCommandDB(sql);
        }
    }
}
