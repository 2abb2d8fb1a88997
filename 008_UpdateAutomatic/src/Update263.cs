/*
 * Renames the Conta_Corrente, Conta_Corrente_Carteira and Conta_Corrente_Mov tables to
 * ContaBancaria names and removes underscores from many of their column names. It then gives
 * ContaBancaria and ContaBancariaMov a nonclustered primary key on Ide and a clustered identity
 * Id, and adds Status to ContaBancariaMov. Finally it indexes both link columns of
 * Financeiro_Caixa_Link. Each renameColumn call uses the table's new name, so it depends on the
 * renameTable call that precedes it.
 */
using Newtonsoft.Json;

namespace UpdateAutomatic
{
    public partial class Update
    {
        public static void upVersion263()
        {
            string cmd = string.Empty;

            UpdateAutomaticUI.logHistory.Add($"          > Renomeando tabela de Conta Corrente para Conta Bancaria");
            UpdateAutomaticUI.updateLog();
            // This must run before the renameColumn calls below, which already address the table
            // as ContaBancaria. The rename calls carry no guard in this method, so whether a
            // repeat run is harmless depends on renameTable and renameColumn.
            BLL.AtualizaBancoBLL.renameTable("Conta_Corrente", "ContaBancaria");

            UpdateAutomaticUI.logHistory.Add($"          > Renomeando campos Conta Bancaria");
            UpdateAutomaticUI.updateLog();
            // Only the underscore is removed. Banco_Digito becomes BancoDigito and the column
            // stays in ContaBancaria.
            BLL.AtualizaBancoBLL.renameColumn("ContaBancaria", "Banco_Digito", "BancoDigito");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancaria", "Agencia_Digito", "AgenciaDigito");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancaria", "Conta_Digito", "ContaDigito");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancaria", "Data_Alteracao", "DataAlteracao");

            UpdateAutomaticUI.logHistory.Add($"          > Criando index para Conta Bancaria");
            UpdateAutomaticUI.updateLog();
            // This applies the same clustered-key swap to ContaBancaria. Ide becomes the
            // nonclustered PK_Ide_ContaBancaria, and the block is skipped once no clustered
            // primary key remains.
            if (BLL.AtualizaBancoBLL.hasPrimaryKeyClustered("ContaBancaria"))
            {
                BLL.AtualizaBancoBLL.dropPrimaryKey("ContaBancaria", "Ide");
                cmd = @"ALTER TABLE ContaBancaria 
                            ADD CONSTRAINT PK_Ide_ContaBancaria
                            PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(cmd);
            }

            // Adding Id as UNIQUE CLUSTERED fails if a clustered primary key still exists, so this
            // batch depends on the block above.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ContaBancaria'
                            AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE ContaBancaria ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);


            UpdateAutomaticUI.logHistory.Add($"          > Renomeando tabela de Conta Corrente Carteira para Conta Bancaria Carteira");
            UpdateAutomaticUI.updateLog();
            // As with ContaBancaria, this table is renamed before its columns so that the
            // following calls find it under ContaBancariaCarteira.
            BLL.AtualizaBancoBLL.renameTable("Conta_Corrente_Carteira", "ContaBancariaCarteira");

            UpdateAutomaticUI.logHistory.Add($"          > Renomeando campos Conta Bancaria Carteira");
            UpdateAutomaticUI.updateLog();
            // Besides removing underscores, the reference column's prefix changes from
            // Conta_Corrente to ContaBancaria to match the renamed table. The same change is made
            // in ContaBancariaMov below.
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Conta_Corrente__Ide", "ContaBancaria__Ide");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Carteira_Variacao", "CarteiraVariacao");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Carteira_Remessa", "CarteiraRemessa");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Cod_Transmissao", "CodTransmissao");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Convenio_Digito", "ConvenioDigito");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Ultima_Remessa", "UltimaRemessa");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Nosso_Numero", "NossoNumero");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Mensagem_Boleto1", "MensagemBoleto1");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Mensagem_Boleto2", "MensagemBoleto2");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Mensagem_Boleto3", "MensagemBoleto3");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaCarteira", "Data_Alteracao", "DataAlteracao");

            UpdateAutomaticUI.logHistory.Add($"          > Renomeando tabela de Conta Corrente Mov para Conta Bancaria Mov");
            UpdateAutomaticUI.updateLog();
            // Renamed before its columns, for the same reason as the two tables above.
            BLL.AtualizaBancoBLL.renameTable("Conta_Corrente_Mov", "ContaBancariaMov");

            UpdateAutomaticUI.logHistory.Add($"          > Renomeando campos Conta Bancaria Carteira");
            UpdateAutomaticUI.updateLog();
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaMov", "Data_Alteracao", "DataAlteracao");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaMov", "Conta_Gerada_Vencimento", "ContaGeradaVencimento");
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaMov", "Conta_Gerada_Valor", "ContaGeradaValor");
            // This column follows the same Conta_Corrente__Ide to ContaBancaria__Ide change as the
            // carteira table.
            BLL.AtualizaBancoBLL.renameColumn("ContaBancariaMov", "Conta_Corrente__Ide", "ContaBancaria__Ide");

            UpdateAutomaticUI.logHistory.Add($"          > Criando index para Conta Bancaria Mov");
            UpdateAutomaticUI.updateLog();
            // This is the third clustered-key swap, producing PK_Ide_ContaBancariaMov. It runs
            // only while hasPrimaryKeyClustered reports true.
            if (BLL.AtualizaBancoBLL.hasPrimaryKeyClustered("ContaBancariaMov"))
            {
                BLL.AtualizaBancoBLL.dropPrimaryKey("ContaBancariaMov", "Ide");
                cmd = @"ALTER TABLE ContaBancariaMov 
                            ADD CONSTRAINT PK_Ide_ContaBancariaMov
                            PRIMARY KEY NONCLUSTERED (Ide)";
                BLL.AtualizaBancoBLL.runCommandDB(cmd);
            }

            // The clustered identity Id requires the swap above to have already removed any
            // clustered primary key.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'Id') 
                            BEGIN
                                ALTER TABLE ContaBancariaMov ADD Id INT NOT NULL IDENTITY(1,1) UNIQUE CLUSTERED
                            END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            // Existing movement rows receive Status 0.
            cmd = @"IF NOT EXISTS(SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE
                            TABLE_NAME = 'ContaBancariaMov'
                            AND COLUMN_NAME = 'Status')
                        BEGIN
                            ALTER TABLE ContaBancariaMov ADD Status INT NOT NULL DEFAULT 0
                        END";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            UpdateAutomaticUI.logHistory.Add($"          > Otimizando Financeiro_Caixa_Link");
            UpdateAutomaticUI.updateLog();
            // Ide_Filho and Ide_Pai get separate single-column indexes rather than one composite
            // index. This lets a lookup on either column alone seek an index. Each index is
            // skipped if sys.indexes already has one with that name on the table.
            cmd = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_IdeFilho__FinanceiroCaixaLink' AND object_id = OBJECT_ID('Financeiro_Caixa_Link'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_IdeFilho__FinanceiroCaixaLink ON Financeiro_Caixa_Link (Ide_Filho)
                        END;";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);

            cmd = @"IF NOT EXISTS( SELECT *
                                   FROM sys.indexes 
                                   WHERE name='idx_IdePai__FinanceiroCaixaLink' AND object_id = OBJECT_ID('Financeiro_Caixa_Link'))
                        BEGIN
                            CREATE NONCLUSTERED INDEX idx_IdePai__FinanceiroCaixaLink ON Financeiro_Caixa_Link (Ide_Pai)
                        END;";
            BLL.AtualizaBancoBLL.runCommandDB(cmd);
        }
    }
}
