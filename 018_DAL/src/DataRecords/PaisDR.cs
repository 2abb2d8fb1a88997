/*
 * Reads country rows for SPED output as three columns: Ide, Codigo and Codigo__Pais. selectForSped
 * writes the select list, buildIndexForSped stores each column's ordinal in the matching field,
 * and fillForSped reads a row by those ordinals. The index step must therefore run on the reader
 * before any fill.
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
    public class PaisDR : PaisCoreDR
    {
        public String selectForSped(string alias = null)
        {
            return SqlField.get(() => Ide, alias) + @", 
                      " + SqlField.get(() => Codigo, alias) + @",
                      " + SqlField.get(() => Codigo__Pais, alias);
        }

        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Codigo__Pais = SqlFunction.getIndex(() => Codigo__Pais, dr);
        }

        public PaisSpedViewModel fillForSped(SqlDataReader dr)
        {
            PaisSpedViewModel entity = new PaisSpedViewModel();

            entity.Ide = dr.toGuid(Ide);
            entity.Codigo = dr.toInt(Codigo);
            entity.Codigo__Pais = dr.toString(Codigo__Pais);

            return entity;
        }
    }
}
