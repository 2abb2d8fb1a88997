/*
 * Stores the filial, operation and selected states for the tax-class text import as three
 * key/value rows under filial 0, shared by all filiais. get restores the codes and the states text
 * from those rows, then fill replaces the bare codes with the full Filial and Operacao records.
 * Keys come from Tool.GETNAME on the same member expressions in save and get, so the two must stay
 * matched.
 */
using DALCore.Databases;
using Entity;
using Entity.Configs;
using System.Web;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL.Configs
{
    public class ImportTxtClasseImpostoConfigBLL
    {
        public static ImportTxtClasseImpostoConfig get()
        {
            var obj = new ImportTxtClasseImpostoConfig();
            var listConfig = ConfiguracaoBLL.listByTelaFilialPadrao(0, obj.TELA);

            foreach (var config in listConfig)
            {
                // Only the Codigo of the nested Filial and Operacao is set here, on the instances
                // the new object already holds. fill turns those codes into full records
                // afterwards.
                if (config.Config.Equals(Tool.GETNAME<object>(x => obj.Filial)))
                    obj.Filial.Codigo = config.Valor.toInt();

                else if (config.Config.Equals(Tool.GETNAME<object>(x => obj.Operacao)))
                    obj.Operacao.Codigo = config.Valor.toInt();

                else if (config.Config.Equals(Tool.GETNAME<string>(x => obj.EstadosSelecionados)))
                    obj.EstadosSelecionados = config.Valor.toString();
            }

            return fill(obj);
        }

        private static ImportTxtClasseImpostoConfig fill(ImportTxtClasseImpostoConfig obj)
        {
            // A zero code means nothing was stored, so the lookup is skipped and the placeholder
            // object is kept.
            if (obj.Filial__Codigo.isNotZero())
                obj.Filial = FilialBLL.get(obj.Filial__Codigo);
            if (obj.Operacao__Codigo.isNotZero())
                obj.Operacao = OperacaoBLL.get(obj.Operacao__Codigo);
            return obj;
        }

        public static void save(ImportTxtClasseImpostoConfig obj)
        {
            // Filial is fixed at 0 for every row, matching the 0 that get passes to
            // listByTelaFilialPadrao. Only the codes of Filial and Operacao are stored, not the
            // records.
            var conf = new Configuracao()
            {
                Filial = 0,
                Tela = obj.TELA,
                Config = Tool.GETNAME<object>(x => obj.Filial),
                Valor = obj.Filial.Codigo.toString(),
            };
            ConfiguracaoBLL.save(conf, true);

            conf = new Configuracao()
            {
                Filial = 0,
                Tela = obj.TELA,
                Config = Tool.GETNAME<object>(x => obj.Operacao),
                Valor = obj.Operacao.Codigo.toString(),
            };
            ConfiguracaoBLL.save(conf, true);

            conf = new Configuracao()
            {
                Filial = 0,
                Tela = obj.TELA,
                Config = Tool.GETNAME<string>(x => obj.EstadosSelecionados),
                Valor = obj.EstadosSelecionados.toString(),
            };
            ConfiguracaoBLL.save(conf, true);
        }
    }
}
