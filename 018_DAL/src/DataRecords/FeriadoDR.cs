/*
 * Maps holiday rows in two shapes, each an index step followed by a fill for each row. The grid
 * pair reads Ide, branch code, date, name and recurrence into a Feriado. The data pair reads only
 * branch code, date and recurrence into a FeriadoViewModel. Both pairs write the same inherited
 * index fields, so the last build call decides which positions a later fill uses.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using Entity;
using Entity.Models.View.FeriadosViewModels;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class FeriadoDR : FeriadoCoreDR
    {
        #region FeriadoGrid
        public void buildIndexFeriadoGrid(SqlDataReader dr)
        {
            Ide = getIndex(() => Ide, dr);
            Filial__Codigo = getIndex(() => Filial__Codigo, dr);
            Data = getIndex(() => Data, dr);
            Nome = getIndex(() => Nome, dr);
            Recorrencia = getIndex(() => Recorrencia, dr);
        }

        public Feriado fillFeriadoGrid(SqlDataReader dr)
        {
            var obj = new Feriado();

            //Feriado
            obj.Ide = dr.toGuid(Ide);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Data = dr.toDateTime(Data);
            obj.Nome = dr.toString(Nome);
            obj.Recorrencia = dr.toBool(Recorrencia);

            return obj;
        }
        #endregion FeriadoGrid

        #region FeriadoData
        /// <summary>
        /// Leaves Ide and Nome untouched, so they keep whatever positions an earlier build call
        /// stored.
        /// </summary>
        public void buildIndexForFeriadoData(SqlDataReader dr)
        {
            Filial__Codigo = getIndex(() => Filial__Codigo, dr);
            Data = getIndex(() => Data, dr);
            Recorrencia = getIndex(() => Recorrencia, dr);
        }

        public FeriadoViewModel fillForFeriadoData(SqlDataReader dr)
        {
            var obj = new FeriadoViewModel()
            {
                Filial__Codigo = dr.toInt(Filial__Codigo),
                Data = dr.toDateTime(Data),
                Recorrencia = dr.toBool(Recorrencia),
            };

            return obj;
        }
        #endregion FeriadoData
    }
}
