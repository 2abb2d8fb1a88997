/*
 * Adds two read paths to the unit-of-measure record. The Mercos pair reads Ide and Codigo into a
 * UnidadeMedida. The SPED pair also reads Nome into a UnidadeMedidaSpedViewModel, and
 * selectForSped writes a select list of the same three columns. Each buildIndex method must run on
 * the reader before its fill, and the alias given to it should match the one used in the select
 * list.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Sped.ViewModel;
using System;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class UnidadeMedidaDR : UnidadeMedidaCoreDR
    {
        #region Mercos

        public void buildIndexUnidadeForMercos(SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
        }

        public UnidadeMedida fillUnidadeForMercos(SqlDataReader dr)
        {
            UnidadeMedida entity = new UnidadeMedida();

            entity.Ide = dr.toGuid(Ide);
            // Codigo holds text for units, so it is read with toString.
            entity.Codigo = dr.toString(Codigo);

            return entity;
        }

        #endregion

        #region SPED

        public void buildIndexForSped(SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
        }

        public UnidadeMedidaSpedViewModel fillForSped(SqlDataReader dr)
        {
            UnidadeMedidaSpedViewModel entity = new UnidadeMedidaSpedViewModel();

            entity.Ide = dr.toGuid(Ide);
            entity.Codigo = dr.toString(Codigo);
            entity.Nome = dr.toString(Nome);

            return entity;
        }

        public String selectForSped(string alias = null)
        {
            return SqlField.get(() => Ide, alias) + @",
                      " + SqlField.get(() => Codigo, alias) + @",
                      " + SqlField.get(() => Nome, alias);
        }

        #endregion
    }
}
