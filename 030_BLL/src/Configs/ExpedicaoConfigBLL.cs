/*
 * Reads and saves the shipping settings as one JSON configuration; get and save both use filial
 * -1, so they address the same entry.
 */
using DAL;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class ExpedicaoConfigBLL
    {
        public static ExpedicaoConfig get()
        {
            return ConfiguracaoBLL.getJson<ExpedicaoConfig>(-1, "");
        }

        public static void save(ExpedicaoConfig obj)
        {
            ConfiguracaoBLL.saveJson(obj, -1);
        }
    }
}
