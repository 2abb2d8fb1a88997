/*
 * Reads and writes the layout values of Etiqueta_MalaDireta_Config as key/value rows kept by
 * ConfiguracaoBLL under the entity's TELA. The values are margins, pitches, height and width, size
 * and bar-code values, and paper type. get reads every row for that TELA and parses each known key
 * into its int or float property. save writes one row per property under the Filial code from
 * Login.get. Both methods build keys from the same Tool.GETNAME expressions, so the two must be
 * changed together.
 */
using Entity;
using Entity.Configs;
using System;
using Util.Extensions;
using Util;

namespace BLL.Configs
{
    /// <summary>
    /// Has no fields: all state lives in the Etiqueta_MalaDireta_Config instance and the stored
    /// rows.
    /// </summary>
    public class Etiqueta_MalaDireta_ConfigBLL
    {
        /// <summary>
        /// A property with no stored row keeps its constructor default. Unknown keys are skipped,
        /// and when a key repeats, the last row read wins.
        /// </summary>
        public static Etiqueta_MalaDireta_Config get()
        {
            Etiqueta_MalaDireta_Config obj = new Etiqueta_MalaDireta_Config();

            // The new instance supplies the TELA for the lookup and the defaults that are returned
            // when nothing is stored.
            var configs = ConfiguracaoBLL.listByTela(obj.TELA);

            foreach (Configuracao config in configs)
            {
                // Parsing is strict: int.Parse and float.Parse throw on text they cannot read,
                // which aborts the whole read. float.Parse here and float.ToString in save both
                // use the current culture's number format, so a round trip depends on reading and
                // writing under the same culture.
                if (config.Config.Equals(Tool.GETNAME<int>(x => obj.Margem_Superior)))
                    obj.Margem_Superior = int.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.Margem_Esquerda)))
                    obj.Margem_Esquerda = int.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.Horizonttal_Pitch)))
                    obj.Horizonttal_Pitch = int.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.Vertical_Pitch)))
                    obj.Vertical_Pitch = int.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.Altura)))
                    obj.Altura = int.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.Largura)))
                    obj.Largura = int.Parse(config.Valor);

                else if (config.Config.Equals(Tool.GETNAME<float>(x => obj.SizeNome)))
                    obj.SizeNome = float.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<float>(x => obj.SizeCodigo)))
                    obj.SizeCodigo = float.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<float>(x => obj.SizePreco)))
                    obj.SizePreco = float.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<float>(x => obj.AlturaBarCode)))
                    obj.AlturaBarCode = float.Parse(config.Valor);
                else if (config.Config.Equals(Tool.GETNAME<float>(x => obj.ModuleBarCode)))
                    obj.ModuleBarCode = float.Parse(config.Valor);

                else if (config.Config.Equals(Tool.GETNAME<int>(x => obj.TipoPapel)))
                    obj.TipoPapel = int.Parse(config.Valor);
            }

            // If no rows are found, an object holding only defaults is returned.
            return obj;
        }

        /// <summary>
        /// Makes one ConfiguracaoBLL.save call per property, in the same order as the branches in
        /// get; if a call throws, the rows after it are not written. Each row carries the Filial
        /// code from Login.get, the TELA, the key and the value's text.
        /// </summary>
        public static void save(Etiqueta_MalaDireta_Config obj)
        {
            Configuracao config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.Margem_Superior);
            config.Valor = obj.Margem_Superior.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.Margem_Esquerda);
            config.Valor = obj.Margem_Esquerda.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.Horizonttal_Pitch);
            config.Valor = obj.Horizonttal_Pitch.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.Vertical_Pitch);
            config.Valor = obj.Vertical_Pitch.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.Altura);
            config.Valor = obj.Altura.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.Largura);
            config.Valor = obj.Largura.ToString();
            ConfiguracaoBLL.save(config, true);

            // The float values are written with float.ToString, giving the text that float.Parse
            // in get reads back under the same culture.
            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<float>(x => obj.SizeNome);
            config.Valor = obj.SizeNome.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<float>(x => obj.SizeCodigo);
            config.Valor = obj.SizeCodigo.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<float>(x => obj.SizePreco);
            config.Valor = obj.SizePreco.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<float>(x => obj.AlturaBarCode);
            config.Valor = obj.AlturaBarCode.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<float>(x => obj.ModuleBarCode);
            config.Valor = obj.ModuleBarCode.ToString();
            ConfiguracaoBLL.save(config, true);

            config = new Configuracao();
            config.Filial = Login.get.Filial.Codigo;
            config.Tela = obj.TELA;
            config.Config = Tool.GETNAME<int>(x => obj.TipoPapel);
            config.Valor = obj.TipoPapel.ToString();
            // TipoPapel is written last. A new layout setting needs a row here and a matching
            // branch in get.
            ConfiguracaoBLL.save(config, true);
        }
    }
}
