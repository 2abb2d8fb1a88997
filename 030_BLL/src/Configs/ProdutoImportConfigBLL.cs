/*
 * Persists the product import layout, a branch code plus thirty column settings Coluna0 to
 * Coluna29, as configuration rows under the entity's TELA screen. Unlike the other configuration
 * classes in this namespace, the branch comes from the object's CodigoFilial on save and from the
 * filial argument on get, not from the logged-in user. Column keys come from the entity's
 * getNomeColunaN methods on both sides. Column values are stored and read back as plain strings
 * with no conversion; only CodigoFilial is parsed, with toInt.
 */
using Entity.Configs;
using static Entity.Login;
using System;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL.Configs
{
    public class ProdutoImportConfigBLL
    {
        #region save
        /// <summary>
        /// save writes thirty-one rows, one call each, with no transaction opened here: first the
        /// branch code, then the columns in index order.
        /// </summary>
        public static void save(Entity.Configs.ProdutoImportConfig obj)
        {
            Entity.Configuracao config = new Entity.Configuracao();

            config = new Entity.Configuracao();
            // The branch code both scopes every row and is stored as a value. For example,
            // CodigoFilial 3 writes all thirty-one rows under branch 3, including a CodigoFilial
            // row with Valor "3".
            config.Filial = obj.CodigoFilial;
            config.Tela = obj.TELA;
            config.Config = Util.Tool.GETNAME<int>(x => obj.CodigoFilial);
            config.Valor = obj.CodigoFilial.ToString();
            ConfiguracaoBLL.save(config);

            // Each column value must be non-null, since ToString on null throws and stops save at
            // that column, after the earlier rows have already been handed to
            // ConfiguracaoBLL.save.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna0()), Valor = obj.Coluna0.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna1()), Valor = obj.Coluna1.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna2()), Valor = obj.Coluna2.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna3()), Valor = obj.Coluna3.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna4()), Valor = obj.Coluna4.ToString()});
            // Column values round-trip as text; for example, a Coluna5 of "Preco" is written with
            // Valor "Preco" and comes back unchanged from get.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna5()), Valor = obj.Coluna5.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna6()), Valor = obj.Coluna6.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna7()), Valor = obj.Coluna7.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna8()), Valor = obj.Coluna8.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna9()), Valor = obj.Coluna9.ToString()});
            // The key for each column is whatever the entity's getNomeColuna method returns. If
            // that result changes, get no longer matches rows written under the old key.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna10()), Valor = obj.Coluna10.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna11()), Valor = obj.Coluna11.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna12()), Valor = obj.Coluna12.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna13()), Valor = obj.Coluna13.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna14()), Valor = obj.Coluna14.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna15()), Valor = obj.Coluna15.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna16()), Valor = obj.Coluna16.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna17()), Valor = obj.Coluna17.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna18()), Valor = obj.Coluna18.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna19()), Valor = obj.Coluna19.ToString()});
            // The getNomeColuna names must all differ: get uses separate ifs, so a row whose key
            // matched two columns would be copied into both.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna20()), Valor = obj.Coluna20.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna21()), Valor = obj.Coluna21.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna22()), Valor = obj.Coluna22.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna23()), Valor = obj.Coluna23.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna24()), Valor = obj.Coluna24.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna25()), Valor = obj.Coluna25.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna26()), Valor = obj.Coluna26.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna27()), Valor = obj.Coluna27.ToString()});
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna28()), Valor = obj.Coluna28.ToString()});
            // Coluna29 is the last column handled; an added column needs its own line here and its
            // own if in get.
            ConfiguracaoBLL.save(new Entity.Configuracao { Filial = obj.CodigoFilial, Tela = obj.TELA, Config = (obj.getNomeColuna29()), Valor = obj.Coluna29.ToString()});
        }
        #endregion

        #region get
        /// <summary>
        /// With the default filial of 0, rows are requested for branch 0, not for the logged-in
        /// branch, so callers wanting a branch's layout must pass its code.
        /// </summary>
        public static Entity.Configs.ProdutoImportConfig get(int filial = 0)
        {
            Entity.Configs.ProdutoImportConfig retorno = new Entity.Configs.ProdutoImportConfig();

            var list = BLL.ConfiguracaoBLL.listByTelaFilialPadrao(filial, retorno.TELA);

            foreach (var item in list)
            {
                // CodigoFilial is taken from the stored row, not from the filial argument; without
                // such a row it keeps the constructor default.
                if (item.Config.Equals(Util.Tool.GETNAME<int>(i => retorno.CodigoFilial))) retorno.CodigoFilial = item.Valor.toInt();
                // Column values are copied as the stored strings with no conversion, matching the
                // ToString text that save wrote.
                if (item.Config.Equals(retorno.getNomeColuna0())) retorno.Coluna0 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna1())) retorno.Coluna1 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna2())) retorno.Coluna2 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna3())) retorno.Coluna3 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna4())) retorno.Coluna4 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna5())) retorno.Coluna5 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna6())) retorno.Coluna6 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna7())) retorno.Coluna7 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna8())) retorno.Coluna8 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna9())) retorno.Coluna9 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna10())) retorno.Coluna10 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna11())) retorno.Coluna11 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna12())) retorno.Coluna12 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna13())) retorno.Coluna13 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna14())) retorno.Coluna14 = item.Valor;
                // Every row is tested against all thirty-one keys, so reading n rows makes about
                // 31 times n comparisons, each calling getNomeColuna again.
                if (item.Config.Equals(retorno.getNomeColuna15())) retorno.Coluna15 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna16())) retorno.Coluna16 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna17())) retorno.Coluna17 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna18())) retorno.Coluna18 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna19())) retorno.Coluna19 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna20())) retorno.Coluna20 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna21())) retorno.Coluna21 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna22())) retorno.Coluna22 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna23())) retorno.Coluna23 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna24())) retorno.Coluna24 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna25())) retorno.Coluna25 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna26())) retorno.Coluna26 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna27())) retorno.Coluna27 = item.Valor;
                if (item.Config.Equals(retorno.getNomeColuna28())) retorno.Coluna28 = item.Valor;
                // A duplicated key lets the later row in the list overwrite the earlier one.
                if (item.Config.Equals(retorno.getNomeColuna29())) retorno.Coluna29 = item.Valor;
            }

            // Columns with no stored row keep their constructor defaults.
            return retorno;
        }
        #endregion
    }
}
