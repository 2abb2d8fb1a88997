/*
 * Adds a narrow SPED read path for operations. selectForSped supplies six columns,
 * buildIndexForSped must then run once on the resulting reader, and fillForSped uses the positions
 * it stored to copy the current row into an OperacaoSpedViewModel.
 */
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class OperacaoDR : DALCore.DataRecords.OperacaoCoreDR
    {
        public void buildIndexForSped(SqlDataReader dr)
        {
            // Each field is overwritten with what getIndex returns for that member and reader, so
            // afterwards these fields hold column positions, not row data.
            Codigo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Codigo, dr);
            Nome = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Nome, dr);
            Tipo = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Tipo, dr);
            Entrada_Saida = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => Entrada_Saida, dr);
            ObsNFCe = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ObsNFCe, dr);
            ObsFiscais = DALCore.Databases.SqlRecords.SqlFunction.getIndex(() => ObsFiscais, dr);
        }

        public OperacaoSpedViewModel fillForSped(SqlDataReader dr)
        {
            OperacaoSpedViewModel entityViewModel = new OperacaoSpedViewModel();

            // Reads only the current row, through the positions set by buildIndexForSped, so that
            // call must come first.
            entityViewModel.Codigo = dr.toInt(Codigo);
            entityViewModel.Nome = dr.toString(Nome);
            entityViewModel.Tipo = dr.toString(Tipo);
            entityViewModel.EntradaSaida = dr.toString(Entrada_Saida);
            entityViewModel.ObsNFCe = dr.toString(ObsNFCe);
            entityViewModel.ObsFiscais = dr.toString(ObsFiscais);

            return entityViewModel;
        }

        public string selectForSped()
        {
            // The same six columns that buildIndexForSped looks up, so each lookup finds its
            // column.
            return $@"{DALCore.Databases.SqlRecords.SqlField.get(() => Codigo)},
                      {DALCore.Databases.SqlRecords.SqlField.get(() => Nome)},
                      {DALCore.Databases.SqlRecords.SqlField.get(() => Tipo)},
                      {DALCore.Databases.SqlRecords.SqlField.get(() => Entrada_Saida)},
                      {DALCore.Databases.SqlRecords.SqlField.get(() => ObsNFCe)},
                      {DALCore.Databases.SqlRecords.SqlField.get(() => ObsFiscais)}";
        }
    }
}
