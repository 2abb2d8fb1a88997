/*
 * Remembers, per logged-in branch, the last folder and the last carteira used when exporting
 * remessa files. Each getter reads one value through ConfiguracaoBLL.getValor. saveConfiguracoes
 * writes both values as two rows under the same screen.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class Exportar_Remessa_ConfigBLL
    {
        /// <summary>
        /// Obter o caminho salvo default
        /// </summary>
        /// <returns></returns>
        public static string getUltimoCaminho()
        {
            Exportar_Remessa_Config obj = new Exportar_Remessa_Config();
            // A new Exportar_Remessa_Config instance only supplies the TELA and the property name
            // used as the key.
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME<string>(i => obj.UltimoCaminhoSalvo), obj.TELA);
        }

        public static string getUltimaCarteira()
        {
            Exportar_Remessa_Config obj = new Exportar_Remessa_Config();
            return ConfiguracaoBLL.getValor(Login.get.Filial.Codigo, Tool.GETNAME<string>(i => obj.UltimaCarteiraUsada), obj.TELA);
        }

        public static void saveConfiguracoes(Exportar_Remessa_Config obj)
        {
            Configuracao config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(i => obj.UltimoCaminhoSalvo),
                Valor = obj.UltimoCaminhoSalvo
            };
            ConfiguracaoBLL.save(config, true);

            // The variable is reused for the second row. Neither save is wrapped in a transaction,
            // so the first row stays written if the second save throws.
            config = new Configuracao
            {
                Filial = Login.get.Filial.Codigo,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(i => obj.UltimaCarteiraUsada),
                Valor = obj.UltimaCarteiraUsada
            };
            ConfiguracaoBLL.save(config, true);
        }
    }
}
