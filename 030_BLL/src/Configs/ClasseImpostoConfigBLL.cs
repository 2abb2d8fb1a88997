/*
 * Saves and reloads a ClasseImpostoImportConfig as key/value Configuracao rows, one row per
 * setting, all tagged with the object's filial code and its TELA value. save writes one row for
 * CodigoFilial and one for each of Coluna0 through Coluna30, using the getNomeColunaN() results as
 * keys and each value's text as Valor. get asks ConfiguracaoBLL for the rows of that TELA and
 * filial, then maps each row back onto a fresh object by matching its key against the same names.
 * Both methods work only while the key names used for writing and for reading stay identical.
 */
using Entity;
using Entity.Configs;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class ClasseImpostoConfigBLL
    {
        /// <summary>
        /// Makes 32 separate ConfiguracaoBLL.save calls, each with the same Filial and Tela and the
        /// flag true. Unlike the saveTransaction methods elsewhere in this folder, this method
        /// opens no DbHelper.instance transaction of its own. Every value is stored through
        /// ToString(), so each column is written as text.
        /// </summary>
        public static void save(ClasseImpostoImportConfig obj)
        {
            // The filial code goes in twice: as the row's Filial and as the value under the key
            // Tool.GETNAME builds from the CodigoFilial expression. For example, filial 3 is
            // written as Valor "3", and get reads it back with toInt() as 3.
            var conf = new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = Tool.GETNAME<int>(x => obj.CodigoFilial),
                Valor = obj.CodigoFilial.ToString(),
            };
            ConfiguracaoBLL.save(conf, true);

            // The column rows start here. Each key comes from the matching getNomeColunaN() on the
            // same object, and get must call that same method to find the row again. Renaming what
            // a getNomeColunaN() returns leaves rows saved under the old name unreadable.
            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna0(),
                Valor = obj.Coluna0.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna1(),
                Valor = obj.Coluna1.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna2(),
                Valor = obj.Coluna2.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna3(),
                Valor = obj.Coluna3.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna4(),
                Valor = obj.Coluna4.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna5(),
                Valor = obj.Coluna5.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna6(),
                Valor = obj.Coluna6.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna7(),
                Valor = obj.Coluna7.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna8(),
                Valor = obj.Coluna8.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna9(),
                Valor = obj.Coluna9.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna10(),
                Valor = obj.Coluna10.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna11(),
                Valor = obj.Coluna11.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna12(),
                Valor = obj.Coluna12.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna13(),
                Valor = obj.Coluna13.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna14(),
                Valor = obj.Coluna14.ToString(),
            }, true);

            // The blocks differ only in the column index. Dropping one would not stop get from
            // loading that column's older row; it would just never be rewritten.
            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna15(),
                Valor = obj.Coluna15.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna16(),
                Valor = obj.Coluna16.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna17(),
                Valor = obj.Coluna17.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna18(),
                Valor = obj.Coluna18.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna19(),
                Valor = obj.Coluna19.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna20(),
                Valor = obj.Coluna20.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna21(),
                Valor = obj.Coluna21.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna22(),
                Valor = obj.Coluna22.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna23(),
                Valor = obj.Coluna23.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna24(),
                Valor = obj.Coluna24.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna25(),
                Valor = obj.Coluna25.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna26(),
                Valor = obj.Coluna26.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna27(),
                Valor = obj.Coluna27.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna28(),
                Valor = obj.Coluna28.ToString(),
            }, true);

            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna29(),
                Valor = obj.Coluna29.ToString(),
            }, true);

            // Coluna30 is the last column written. Adding a column needs a block here and an
            // else-if branch in get that uses the same name method.
            ConfiguracaoBLL.save(new Configuracao()
            {
                Filial = obj.CodigoFilial,
                Tela = obj.TELA,
                Config = obj.getNomeColuna30(),
                Valor = obj.Coluna30.ToString(),
            }, true);
        }

        /// <summary>
        /// Loads the configuration for the given filial, with 0 as the default argument. Which rows
        /// listByTelaFilialPadrao returns for that filial is decided inside ConfiguracaoBLL. Any
        /// setting with no matching row keeps the value a new ClasseImpostoImportConfig starts
        /// with.
        /// </summary>
        public static ClasseImpostoImportConfig get(int filial = 0)
        {
            // The instance is built before the lookup because its TELA selects the rows and its
            // getNomeColunaN() methods supply the keys they are matched against.
            var conf = new ClasseImpostoImportConfig();
            var listConfig = ConfiguracaoBLL.listByTelaFilialPadrao(filial, conf.TELA);

            // Rows are applied in list order, so if two rows share a key, the later one overwrites
            // the earlier. Rows whose key matches none of the names are skipped without error.
            foreach (var config in listConfig)
            {
                // The chain stops at the first equal name, and string Equals compares ordinally
                // and case-sensitively. For a row with Config equal to getNomeColuna5() and Valor
                // "12", the CodigoFilial test and the Coluna0 to Coluna4 tests fail, then Coluna5
                // becomes "12". Only CodigoFilial is converted with toInt(); column values are
                // copied as the stored text.
                if (config.Config.Equals(Tool.GETNAME<int>(i => conf.CodigoFilial)))
                    conf.CodigoFilial = config.Valor.toInt();

                else if (config.Config.Equals(conf.getNomeColuna0()))
                    conf.Coluna0 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna1()))
                    conf.Coluna1 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna2()))
                    conf.Coluna2 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna3()))
                    conf.Coluna3 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna4()))
                    conf.Coluna4 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna5()))
                    conf.Coluna5 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna6()))
                    conf.Coluna6 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna7()))
                    conf.Coluna7 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna8()))
                    conf.Coluna8 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna9()))
                    conf.Coluna9 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna10()))
                    conf.Coluna10 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna11()))
                    conf.Coluna11 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna12()))
                    conf.Coluna12 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna13()))
                    conf.Coluna13 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna14()))
                    conf.Coluna14 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna15()))
                    conf.Coluna15 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna16()))
                    conf.Coluna16 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna17()))
                    conf.Coluna17 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna18()))
                    conf.Coluna18 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna19()))
                    conf.Coluna19 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna20()))
                    conf.Coluna20 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna21()))
                    conf.Coluna21 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna22()))
                    conf.Coluna22 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna23()))
                    conf.Coluna23 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna24()))
                    conf.Coluna24 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna25()))
                    conf.Coluna25 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna26()))
                    conf.Coluna26 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna27()))
                    conf.Coluna27 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna28()))
                    conf.Coluna28 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna29()))
                    conf.Coluna29 = config.Valor;

                else if (config.Config.Equals(conf.getNomeColuna30()))
                    conf.Coluna30 = config.Valor;

            }

            // The filial argument only selects rows. conf.CodigoFilial comes from the stored row,
            // or from the constructor default if there is none.
            return conf;
        }
    }
}
