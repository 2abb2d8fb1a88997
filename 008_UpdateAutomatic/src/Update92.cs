/*
 * Creates the Produto_Fornecedores table when no table of that name exists, then logs completion
 * and records the current step version as applied. The existence check makes the step harmless to
 * repeat, and the version is recorded only after runCommandDB returns, so the schema change comes
 * before the version bump.
 */
using System;
using BLL;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion92()
        {
            String sql = String.Empty;

            UpdateAutomaticUI.logHistory.Add("          > Criando tabela Produto Fornecedores");
            // Ide is a uniqueidentifier primary key with no default, so every insert into this
            // table must supply its own value.
            sql =   @"IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Produto_Fornecedores')
                        BEGIN
                            CREATE TABLE [dbo].[Produto_Fornecedores](
                                [Ide] [uniqueidentifier] NOT NULL,
                                [Produto__Codigo] [varchar](40) NOT NULL,
                                [Cli_For__Codigo] [bigint] NOT NULL,
                                [Codigo_Fornecedor] [varchar](30) NOT NULL,
                                CONSTRAINT [PK_Ide_Produto_Fornecedores] PRIMARY KEY CLUSTERED	([Ide] ASC)
                                WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                            ) ON [PRIMARY]
                        END";
            AtualizaBancoBLL.runCommandDB(sql);

            UpdateAutomaticUI.logHistory.Add("          > Concluída atualização para a versão " + UpdateAutomaticUI.stepVersion.ToString());
            UpdateAutomaticUI.updateLog();
            Version_UABLL.upLastVersion(UpdateAutomaticUI.stepVersion);
        }
    }
}
