/*
 * Remembers, per logged-in branch, the last folder and last operation used by the SPED Prosoft
 * entry screen. Each getter reads one value with ConfiguracaoBLL.getValor, and saveConfiguracoes
 * writes both as separate rows.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class SPED_Prosoft_Entrada_ConfigBLL
    {
        /// <summary>
        /// Obter o caminho salvo default
        /// </summary>
        /// <returns></returns>
        public static string getUltimoCaminho()
        {
            SPED_Prosoft_Entrada_Config obj = new SPED_Prosoft_Entrada_Config();
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME<string>(i => obj.UltimoCaminhoSalvo), obj.TELA);
        }

        /// <summary>
        /// Obter a última OperacaoPadrao salva
        /// </summary>
        /// <returns></returns>
        public static string getUltimaOperacao()
        {
            SPED_Prosoft_Entrada_Config obj = new SPED_Prosoft_Entrada_Config();
            // The key comes from the UltimaOperacao property and is returned as a string, so
            // callers that need a number must convert it themselves.
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME<string>(i => obj.UltimaOperacao), obj.TELA);
        }

        /// <summary>
        /// Salvar as configurações
        /// </summary>
        /// <param name="obj"></param>
        public static void saveConfiguracoes(SPED_Prosoft_Entrada_Config obj)
        {
            // Both values are assigned as they are, with no ToString, so a null path or operation
            // is passed straight to ConfiguracaoBLL.save.
            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(i => obj.UltimoCaminhoSalvo),
                Valor = obj.UltimoCaminhoSalvo
            };
            ConfiguracaoBLL.save(config, true);

            // The second row reuses the variable and is saved outside any transaction opened here.
            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(i => obj.UltimaOperacao),
                Valor = obj.UltimaOperacao
            };
            ConfiguracaoBLL.save(config, true);
        }
    }
}
