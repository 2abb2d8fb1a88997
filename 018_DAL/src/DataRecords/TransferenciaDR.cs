/*
 * Turns transfer rows into grid rows. buildIndexWrapper finds every column ordinal once, storing
 * the employee and branch ordinals in the nested FuncionarioDR, OrigemDR and DestinoDR.
 * fillListWrapper then reads each row by those ordinals, joining codes and names into display
 * text. The index step must run before any fill on the reader.
 */
using DALCore.Databases.SqlRecords;
using Entity.Models.View.TransferenciaViewModels;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class TransferenciaDR : TransferenciaCoreDR
    {
        public void buildIndexWrapper(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Data = SqlFunction.getIndex(() => Data, dr);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr);
            FuncionarioDR.Ide = SqlFunction.getIndex(() => FuncionarioDR.Ide, dr);
            FuncionarioDR.Codigo = SqlFunction.getIndex(() => FuncionarioDR.Codigo, dr);
            FuncionarioDR.Nome = SqlFunction.getIndex(() => FuncionarioDR.Nome, dr);
            Descricao = SqlFunction.getIndex(() => Descricao, dr);
            // Origin and destination read the same Codigo and Nome columns, so the aliases origem
            // and destino tell the two apart; the query must use those aliases.
            OrigemDR.Codigo = SqlFunction.getIndex(() => OrigemDR.Codigo, dr, "origem");
            OrigemDR.Nome = SqlFunction.getIndex(() => OrigemDR.Nome, dr, "origem");
            DestinoDR.Codigo = SqlFunction.getIndex(() => DestinoDR.Codigo, dr, "destino");
            DestinoDR.Nome = SqlFunction.getIndex(() => DestinoDR.Nome, dr, "destino");
            Efetivado = SqlFunction.getIndex(() => Efetivado, dr);
            Desefetivado = SqlFunction.getIndex(() => Desefetivado, dr);
            Recebido = SqlFunction.getIndex(() => Recebido, dr);
            Situacao = SqlFunction.getIndex(() => Situacao, dr);
        }

        public TransferenciaGridViewModel fillListWrapper(SqlDataReader dr)
        {
            var entity = new TransferenciaGridViewModel();

            entity.Ide = dr.toGuid(Ide);
            entity.Data = dr.toDateTime(Data);
            entity.Sequencia = dr.toInt(Sequencia);
            // An empty employee Ide gives an empty string; otherwise code and name are joined, for
            // example code 7 and name Caixa give "7 - Caixa".
            entity.Funcionario = (dr.toGuid(FuncionarioDR.Ide).isEmpty() ? string.Empty : string.Format("{0} - {1}", dr.toInt(FuncionarioDR.Codigo), dr.toString(FuncionarioDR.Nome)));
            entity.Descricao = dr.toString(Descricao);
            // Branches are always formatted this way, so code 3 and name Centro give "3 - Centro".
            entity.FilialOrigem = string.Format("{0} - {1}", dr.toInt(OrigemDR.Codigo), dr.toString(OrigemDR.Nome));
            entity.FilialDestino = string.Format("{0} - {1}", dr.toInt(DestinoDR.Codigo), dr.toString(DestinoDR.Nome));
            entity.Efetivado = dr.toBool(Efetivado);
            entity.Desefetivado = dr.toBool(Desefetivado);
            entity.Recebido = dr.toBool(Recebido);
            entity.Situacao = dr.toInt(Situacao);

            return entity;
        }
    }
}
