using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Entity.Collections;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>
    /// The product filters the stock and product report windows share (class, subclass, group,
    /// family, brand and market classification), as the report BLLs beside it add them: a zero
    /// code or an empty Ide adds no filter. Returns the conditions, each after " AND ", and adds
    /// their parameters.
    /// </summary>
    internal static class RelFiltroProduto
    {
        public static string where(ProdutoCoreDR produto, ClassificacaoCollection classificacao, Classificacao_Mercadologica mercadologica, List<SqlParameter> param)
        {
            string where = string.Empty;
            void filtro(bool escolhido, Expression<Func<int>> campo, SqlDbType tipo, object valor)
            {
                if (!escolhido) return;
                where += " AND " + SqlFilter.equal(campo);
                param.Add(SqlDbParameter.create(SqlFilter.get(campo), tipo, valor));
            }
            filtro(classificacao.Classe.Codigo.isNotZero(), () => produto.Classe, SqlDbType.Int, classificacao.Classe.Codigo);
            filtro(classificacao.Subclasse.Codigo.isNotZero(), () => produto.Subclasse, SqlDbType.Int, classificacao.Subclasse.Codigo);
            filtro(classificacao.Grupo.Codigo.isNotZero(), () => produto.Grupo, SqlDbType.Int, classificacao.Grupo.Codigo);
            filtro(classificacao.Familia.Codigo.isNotZero(), () => produto.Familia, SqlDbType.Int, classificacao.Familia.Codigo);
            filtro(classificacao.Marca.Ide.isNotEmpty(), () => produto.Marca, SqlDbType.UniqueIdentifier, classificacao.Marca.Ide);
            filtro(mercadologica.Ide.isNotEmpty(), () => produto.Classificacao_Mercadologica__Ide, SqlDbType.UniqueIdentifier, mercadologica.Ide);
            return where;
        }
    }
}
