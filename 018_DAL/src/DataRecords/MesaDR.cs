/*
 * Maps rows and their joined columns into Mesa and MesaWrapper objects for several queries. Each
 * buildIndex method stores column positions in this record's fields and in the nested record
 * fields. The matching fill method then reads one row through those positions. One MesaDR holds a
 * single set of positions, so moving to a different query means running that query's buildIndex
 * again before filling.
 */
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DALCore.Databases;
using Entity;

namespace DAL.DataRecords
{
    public class MesaDR : DALCore.DataRecords.MesaCoreDR
    {
        public FuncionarioDR FuncionarioDR = new FuncionarioDR();
        /// <summary>
        /// Has no initializer here, so it must hold an instance before the gourmet view or
        /// MovimentoMesa join methods run; MovimentoDR and CliForDR below are likewise needed by
        /// the gourmet view join.
        /// </summary>
        public Movimento_MesaDR Movimento_MesaDR;
        public MesaReservaDR MesaReservaDR = new MesaReservaDR();
        public MovimentoDR MovimentoDR;
        public Cli_ForDR CliForDR;

        /// <summary>
        /// Indexes the ten Mesa columns the gourmet view needs, every one under the alias.
        /// </summary>
        public void buildIndexMesaWrapperForMesaView(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Numero = SqlFunction.getIndex(() => Numero, dr, alias);
            Limite = SqlFunction.getIndex(() => Limite, dr, alias);
            ReservaData = SqlFunction.getIndex(() => ReservaData, dr, alias);
            GarcomNotificacaoData = SqlFunction.getIndex(() => GarcomNotificacaoData, dr, alias);
            Reserva__Ide = SqlFunction.getIndex(() => Reserva__Ide, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Lugares = SqlFunction.getIndex(() => Lugares, dr, alias);
            ApelidoComanda = SqlFunction.getIndex(() => ApelidoComanda, dr, alias);
            AbertaSemProduto = SqlFunction.getIndex(() => AbertaSemProduto, dr, alias);
        }

        /// <summary>
        /// The alias applies only to the Mesa columns; the Funcionario, Movimento_Mesa,
        /// MesaReserva, Movimento and Cli_For records index theirs without it.
        /// </summary>
        public void buildIndexJoinWrapperForGourmet_MesaView(SqlDataReader dr, string alias = null)
        {
            buildIndexMesaWrapperForMesaView(dr, alias);
            FuncionarioDR.buildIndexMesaWrapperForMesaView(dr);
            Movimento_MesaDR.buildIndexMesaWrapperForMesaView(dr);
            MesaReservaDR.buildIndexMesaWrapperForMesaView(dr);
            MovimentoDR.buildIndexDataAlteracaoAndTotal(dr);
            CliForDR.buildIndexOnlyNome(dr);
        }

        /// <summary>
        /// Reads the same ten columns into a new Mesa; other properties stay as constructed.
        /// </summary>
        public Mesa fillMesaWrapperForGourmet_MesaView(SqlDataReader dr)
        {
            Mesa o = new Mesa();
            o.Ide = dr.toGuid(Ide);
            o.Numero = dr.toInt(Numero);
            o.Limite = dr.toDecimal(Limite);
            o.ReservaData = dr.toDateTime(ReservaData);
            o.GarcomNotificacaoData = dr.toDateTime(GarcomNotificacaoData);
            o.Reserva__Ide = dr.toGuid(Reserva__Ide);
            o.Tipo = dr.toInt(Tipo);
            o.Lugares = dr.toInt(Lugares);
            o.ApelidoComanda = dr.toString(ApelidoComanda);
            o.AbertaSemProduto = dr.toBool(AbertaSemProduto);
            return o;
        }

        /// <summary>
        /// Movimento must be filled before its Cli_For is set. MovimentoMesa must be filled before
        /// its Data_Abertura_Original, Data_Fechamento, Qtde_Pessoas and StatusMesa are copied onto
        /// the wrapper next to mesaIde.
        /// </summary>
        public MesaWrapper fillJoinWrapperForGourmet_MesaView(SqlDataReader dr)
        {
            MesaWrapper mesa = new MesaWrapper();
            mesa.Mesa = fillMesaWrapperForGourmet_MesaView(dr);
            mesa.Garcom = FuncionarioDR.fillMesaWrapperForGourmet_MesaView(dr);
            mesa.MovimentoMesa = Movimento_MesaDR.fillMesaWrapperForGourmet_MesaView(dr);
            mesa.MesaReserva = MesaReservaDR.fillMesaWrapperForGourmet_MesaView(dr);
            mesa.Movimento = MovimentoDR.fillDataAlteracaoAndTotal(dr);
            mesa.Movimento.Cli_For = CliForDR.fillOnlyNome(dr);

            mesa.mesaIde = mesa.Mesa.Ide;
            mesa.Data_Abertura_Original = mesa.MovimentoMesa.Data_Abertura_Original;
            mesa.Data_Fechamento = mesa.MovimentoMesa.Data_Fechamento;
            mesa.Qtde_Pessoas = mesa.MovimentoMesa.Qtde_Pessoas;
            mesa.StatusMesa = mesa.MovimentoMesa.StatusMesa;

            return mesa;
        }

        /// <summary>
        /// Uses the full core index for both Mesa and Movimento_Mesa, with the alias only on Mesa.
        /// </summary>
        public void buildIndexJoinMovimentoMesa(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            Movimento_MesaDR.buildIndex(dr);
        }

        public MesaWrapper fillJoinMovimentoMesa(SqlDataReader dr)
        {
            MesaWrapper o = new MesaWrapper();
            o.Mesa = fill(dr);
            o.MovimentoMesa = Movimento_MesaDR.fill(dr);
            return o;
        }

        /// <summary>
        /// Indexes Mesa under the alias, and the Funcionario with its Veiculo through
        /// FuncionarioDR.buildIndexJoinVeiculo.
        /// </summary>
        public void buildIndexJoinDelivery(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            FuncionarioDR.buildIndexJoinVeiculo(dr);
        }

        /// <summary>
        /// Reads the Mesa through the core fill and attaches the Funcionario with its Veiculo, all
        /// from one row.
        /// </summary>
        public Mesa fillJoinDelivery(SqlDataReader dr)
        {
            Mesa o = new Mesa();
            o = fill(dr);
            o.Funcionario = FuncionarioDR.fillJoinVeiculo(dr);
            return o;
        }

        public MesaDR() { }
    }
}
