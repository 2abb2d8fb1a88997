/*
 * Maps reader rows that carry both quotation and Movimento columns into HeaderCotacaoInputModel
 * objects. buildIndexProdutosCotacao must run once per reader before fillProdutosCotacao runs for
 * each row. The fill reads columns by the positions that the build step stored in this record's
 * fields and in the nested MovimentoDR.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using Entity.Models.Input.ClubCotacaoInputModels;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;
using static Util.Extensions.StringExtension;

namespace DAL.DataRecords
{
    public class ClubCotacaoDR : ClubCotacaoCoreDR
    {
		#region Move
        //Outros
        public MovimentoDR MovimentoDR = new MovimentoDR();
		#endregion Move

        #region JoinProdutosCotacao

        public void buildIndexProdutosCotacao(SqlDataReader dr)
        {
            Ide = getIndex(() => Ide, dr);
            Movimento__Ide = getIndex(() => Movimento__Ide, dr);
            MovimentoDR.Sequencia = getIndex(() => MovimentoDR.Sequencia, dr);
            MovimentoDR.Pedido_Previsao = getIndex(() => MovimentoDR.Pedido_Previsao, dr);
            MovimentoDR.Observacao = getIndex(() => MovimentoDR.Observacao, dr);
            TermoPagamento = getIndex(() => TermoPagamento, dr);
            MovimentoDR.Observacao = getIndex(() => MovimentoDR.Observacao, dr);
            CotacaoPublica = getIndex(() => CotacaoPublica, dr);
        }
        public HeaderCotacaoInputModel fillProdutosCotacao(SqlDataReader dr)
        {
            
            var obj = new HeaderCotacaoInputModel();

            //ClubCotacao
            obj.Ide = dr.toGuid(Ide);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);

            // Sequencia is read as an int and turned into text, so a row with 42 yields id "42".
            obj.id = dr.toInt(MovimentoDR.Sequencia).ToString();
            // The CNPJ comes from the logged-in branch, not from the row, after passing through
            // removeCaracteresEspeciais. Every header built under one login therefore carries the
            // same store.
            obj.store = new StoreClubCotacaoInputModel()
            {
                cnpj = Entity.Login.get.Filial.CNPJ.removeCaracteresEspeciais(),
            };
            obj.due_date = dr.toDateTime(MovimentoDR.Pedido_Previsao);
            obj.name = dr.toString(MovimentoDR.Observacao);
            obj.payment_term = dr.toString(TermoPagamento);
            obj.obs = dr.toString(MovimentoDR.Observacao);
            obj.is_public = dr.toBool(CotacaoPublica);

            return obj;
        }
        #endregion JoinProdutosCotacao
    }
}
