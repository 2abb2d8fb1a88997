using Entity;
using Util.Extensions;
using DAL = UpdateAutomatic.DAL;

namespace UpdateAutomatic.BLL
{
    /// <summary>
    /// The database version: Valor of the Configuracao row of Filial 0, Tela GERAL, Config
    /// Version.
    /// </summary>
    public class Version_UABLL
    {
        /// <summary>
        /// True when the database is older than the program's version.
        /// </summary>
        public static bool checkVersionDbUpdate(int versao_app) => getLastVersionDB < versao_app;

        /// <summary>
        /// A missing or non-numeric value reads as 0.
        /// </summary>
        public static int getLastVersionDB => DAL.Configuracao_UADAL.getValor(0, "Version", "GERAL").toInt();

        public static void upLastVersion(int versao) =>
            Configuracao_UABLL.save(new Configuracao { Filial = 0, Tela = "GERAL", Config = "Version", Valor = versao.ToString() });
    }
}
