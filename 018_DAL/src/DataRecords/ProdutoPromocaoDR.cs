/*
 * Reads price promotions in two shapes, each with an index method that caches column ordinals and
 * a fill method that reads one row with them. The PDV lookup pair includes Ide and Descricao. The
 * campaign header pair adds the campaign id, Status, promotion identifier and closed flag. Both
 * paths read the price table's name through TabelaPrecoDR's cached ordinal, so the query must
 * select it. The ordinals are instance state: each fill needs its own index call on the same
 * instance, against the same result shape, before it.
 */
using DALCore.DataRecords;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ProdutoPromocaoDR : ProdutoPromocaoCoreDR
    {
        public ProdutoDR produtoDR;

        /// <summary>
        /// Writes the price table's name into tmp.Tabela, which must already exist on a new
        /// ProdutoPromocao or this line fails.
        /// </summary>
        public ProdutoPromocao fillJoinForConsultaPdv(SqlDataReader dr)
        {
            ProdutoPromocao tmp = new ProdutoPromocao();
            tmp.Ide = dr.toGuid(Ide);
            tmp.Tipo = dr.toInt(Tipo);
            tmp.DataIn = dr.toDateTime(DataIn);
            tmp.DataFn = dr.toDateTime(DataFn);
            tmp.HoraIn = dr.toDateTime(HoraIn);
            tmp.HoraFn = dr.toDateTime(HoraFn);
            tmp.DiaSemana = dr.toInt(DiaSemana);
            tmp.Qtde = dr.toDecimal(Qtde);
            tmp.Perc = dr.toDecimal(Perc);
            tmp.Valor = dr.toDecimal(Valor);
            tmp.QtdeMaxima = dr.toInt(QtdeMaxima);
            tmp.Descricao = dr.toString(Descricao);
            tmp.QtdeAPagar = dr.toDecimal(QtdeAPagar);
            tmp.Tabela__Ide = dr.toGuid(Tabela__Ide);
            tmp.Tabela.Nome = dr.toString(TabelaPrecoDR.Nome);
            return tmp;
        }

        /// <summary>
        /// Must run before fillJoinForConsultaPdv on the same instance. It indexes exactly the
        /// fifteen columns that method reads, the last one being the price table's Nome.
        /// </summary>
        public void buildIndexForConsultaPdv(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
            Tabela__Ide = SqlFunction.getIndex(() => Tabela__Ide, dr);
            DataIn = SqlFunction.getIndex(() => DataIn, dr);
            DataFn = SqlFunction.getIndex(() => DataFn, dr);
            HoraIn = SqlFunction.getIndex(() => HoraIn, dr);
            HoraFn = SqlFunction.getIndex(() => HoraFn, dr);
            DiaSemana = SqlFunction.getIndex(() => DiaSemana, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Perc = SqlFunction.getIndex(() => Perc, dr);
            Valor = SqlFunction.getIndex(() => Valor, dr);
            QtdeMaxima = SqlFunction.getIndex(() => QtdeMaxima, dr);
            Descricao = SqlFunction.getIndex(() => Descricao, dr);
            QtdeAPagar = SqlFunction.getIndex(() => QtdeAPagar, dr);
            TabelaPrecoDR.Nome = SqlFunction.getIndex(() => TabelaPrecoDR.Nome, dr);
        }

        /// <summary>
        /// Header variant: it skips Ide and Descricao and adds CampanhaPromocional__Ide, Status,
        /// IdentificadorDaPromocaoParaCampanhaPromocional and EncerradoCampanhaPromocional,
        /// seventeen columns in all. It pairs with fillForHeaderCampanhaPromocional.
        /// </summary>
        public void buildIndexForHeaderCampanhaPromocional(SqlDataReader dr)
        {
            Tabela__Ide = SqlFunction.getIndex(() => Tabela__Ide, dr);
            Tipo = SqlFunction.getIndex(() => Tipo, dr);
            DataIn = SqlFunction.getIndex(() => DataIn, dr);
            DataFn = SqlFunction.getIndex(() => DataFn, dr);
            HoraIn = SqlFunction.getIndex(() => HoraIn, dr);
            HoraFn = SqlFunction.getIndex(() => HoraFn, dr);
            DiaSemana = SqlFunction.getIndex(() => DiaSemana, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            Perc = SqlFunction.getIndex(() => Perc, dr);
            Valor = SqlFunction.getIndex(() => Valor, dr);
            QtdeMaxima = SqlFunction.getIndex(() => QtdeMaxima, dr);
            QtdeAPagar = SqlFunction.getIndex(() => QtdeAPagar, dr);
            CampanhaPromocional__Ide = SqlFunction.getIndex(() => CampanhaPromocional__Ide, dr);
            Status = SqlFunction.getIndex(() => Status, dr);
            TabelaPrecoDR.Nome = SqlFunction.getIndex(() => TabelaPrecoDR.Nome, dr);
            IdentificadorDaPromocaoParaCampanhaPromocional = SqlFunction.getIndex(() => IdentificadorDaPromocaoParaCampanhaPromocional, dr);
            EncerradoCampanhaPromocional = SqlFunction.getIndex(() => EncerradoCampanhaPromocional, dr);
        }

        /// <summary>
        /// Ide and Descricao keep their defaults, since the header index never sets their ordinals.
        /// The promotion identifier is read as a Guid and the closed flag as a bool.
        /// </summary>
        public ProdutoPromocao fillForHeaderCampanhaPromocional(SqlDataReader dr)
        {
            ProdutoPromocao tmp = new ProdutoPromocao();
            tmp.Tabela__Ide = dr.toGuid(Tabela__Ide);
            tmp.Tipo = dr.toInt(Tipo);
            tmp.DataIn = dr.toDateTime(DataIn);
            tmp.DataFn = dr.toDateTime(DataFn);
            tmp.HoraIn = dr.toDateTime(HoraIn);
            tmp.HoraFn = dr.toDateTime(HoraFn);
            tmp.DiaSemana = dr.toInt(DiaSemana);
            tmp.Qtde = dr.toDecimal(Qtde);
            tmp.Perc = dr.toDecimal(Perc);
            tmp.Valor = dr.toDecimal(Valor);
            tmp.QtdeMaxima = dr.toInt(QtdeMaxima);
            tmp.QtdeAPagar = dr.toDecimal(QtdeAPagar);
            tmp.CampanhaPromocional__Ide = dr.toGuid(CampanhaPromocional__Ide);
            tmp.Status = dr.toInt(Status);
            tmp.Tabela.Nome = dr.toString(TabelaPrecoDR.Nome);
            tmp.IdentificadorDaPromocaoParaCampanhaPromocional = dr.toGuid(IdentificadorDaPromocaoParaCampanhaPromocional);
            tmp.EncerradoCampanhaPromocional = dr.toBool(EncerradoCampanhaPromocional);
            return tmp;
        }

        /// <summary>
        /// Refreshes only the Status and EncerradoCampanhaPromocional ordinals. Every other cached
        /// ordinal keeps whatever an earlier index call set.
        /// </summary>
        public void buildIndexForCampanhaPromocional(SqlDataReader dr, string alias = null) {
            Status = SqlFunction.getIndex(() => Status, dr);
            EncerradoCampanhaPromocional = SqlFunction.getIndex(() => EncerradoCampanhaPromocional, dr);
        }
    }
}
