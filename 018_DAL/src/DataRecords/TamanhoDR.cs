/*
 * Gives the size record two read paths. The selection methods simply reuse the base buildIndex and
 * fill. The SPED methods use only the Nome column: selectForSped gives its select field, and
 * buildIndexForSped and fillForSped read it.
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
    public class TamanhoDR : TamanhoCoreDR
    {
        public void buildIndexForTamanhoSelecao(SqlDataReader dr)
        {
            buildIndex(dr);
        }

        public Tamanho fillForSelecaoGrade(SqlDataReader dr)
        {
            return fill(dr);
        }

        #region SPED

        public void buildIndexForSped(SqlDataReader dr)
        {
            Nome = SqlFunction.getIndex(() => Nome, dr);
        }

        public TamanhoSpedViewModel fillForSped(SqlDataReader dr)
        {
            TamanhoSpedViewModel entity = new TamanhoSpedViewModel();

            entity.Nome = dr.toString(Nome);

            return entity;
        }

        public String selectForSped()
        {
            // A null field yields an empty string instead.
            return SqlField.get(() => Nome) ?? "";
        }

        #endregion
    }
}
