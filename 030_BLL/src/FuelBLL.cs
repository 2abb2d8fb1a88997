using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The fuellings the pump controller's program records in Fuel_Abastecimento, as the PDV's
    /// fuel screen lists and sells them: those of the branch, not yet sold (Efetivado) unless
    /// asked, by nozzle or channel.
    /// </summary>
    public class Fuel_AbastecimentoBLL
    {
        static Fuel_Abastecimento fill(SqlDataReader dr) => new Fuel_Abastecimento
        {
            Ide = dr.toGuid(dr.GetOrdinal("Ide")),
            Id = dr.toInt(dr.GetOrdinal("Id")),
            Data = dr.toDateTime(dr.GetOrdinal("Data")),
            Canal = dr.toInt(dr.GetOrdinal("Canal")),
            Canal__Ide = dr.toGuid(dr.GetOrdinal("Canal__Ide")),
            Bico = dr.toString(dr.GetOrdinal("Bico")),
            Volume = dr.toDecimal(dr.GetOrdinal("Volume")),
            Valor = dr.toDecimal(dr.GetOrdinal("Valor")),
            Filial__Codigo = dr.toInt(dr.GetOrdinal("Filial__Codigo")),
            Data_Alteracao = dr.toDateTime(dr.GetOrdinal("Data_Alteracao")),
            Status = dr.toInt(dr.GetOrdinal("Status")),
            Efetivado = dr.toBool(dr.GetOrdinal("Efetivado"))
        };

        static List<Fuel_Abastecimento> list(string where, List<SqlParameter> param, string orderBy = "")
        {
            var list = new List<Fuel_Abastecimento>();
            using (SqlDataReader dr = DataWorker.db.executeQuery("SELECT * FROM Fuel_Abastecimento WHERE " + where + orderBy, param.ToArray()))
                while (dr.Read())
                    list.Add(fill(dr));
            return list;
        }

        /// <summary>
        /// Marks the fuelling as sold (Efetivado), once a movement that sells it is saved.
        /// </summary>
        public static void efetivar(Fuel_Abastecimento abastecimento)
        {
            DataWorker.db.executeNonQuery("UPDATE Fuel_Abastecimento SET Efetivado = @Efetivado WHERE Ide = @Ide", new[]
            {
                SqlDbParameter.create("@Efetivado", SqlDbType.Bit, true),
                SqlDbParameter.create("@Ide", SqlDbType.UniqueIdentifier, abastecimento.Ide)
            });
            abastecimento.Efetivado = true;
        }

        public static Fuel_Abastecimento get(Guid ide)
        {
            return list("Ide = @Ide", new List<SqlParameter> { SqlDbParameter.create("@Ide", SqlDbType.UniqueIdentifier, ide) }).FirstOrDefault() ?? new Fuel_Abastecimento();
        }

        /// <summary>
        /// The branch's fuellings with Efetivado as asked, newest first when ordenar. criterio is
        /// the channel's code when porCanal, else the start of the nozzle or the channel's code;
        /// empty lists them all.
        /// </summary>
        public static IQueryable<Fuel_Abastecimento> list(string criterio, bool ordenar, bool efetivado = false, bool porCanal = false)
        {
            string where = "Filial__Codigo = @Filial AND Efetivado = @Efetivado AND Status <> @Status";
            var param = new List<SqlParameter>
            {
                SqlDbParameter.create("@Filial", SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create("@Efetivado", SqlDbType.Bit, efetivado),
                SqlDbParameter.create("@Status", SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            if (porCanal)
            {
                where += " AND Canal = @Canal";
                param.Add(SqlDbParameter.create("@Canal", SqlDbType.Int, criterio.toInt()));
            }
            else if (criterio.isNotEmpty())
            {
                where += " AND (Bico LIKE @Bico OR CAST(Canal AS VARCHAR(10)) = @Criterio)";
                param.Add(SqlDbParameter.create("@Bico", SqlDbType.VarChar, criterio + "%"));
                param.Add(SqlDbParameter.create("@Criterio", SqlDbType.VarChar, criterio));
            }
            return list(where, param, ordenar ? " ORDER BY Data DESC" : "").AsQueryable();
        }
    }

    /// <summary>
    /// The fuellings under way, as the pump controller's program keeps them in
    /// Fuel_Abastecimento_Online while the nozzles run.
    /// </summary>
    public class Fuel_Abastecimento_OnlineBLL
    {
        public static List<Fuel_Abastecimento_Online> list()
        {
            var list = new List<Fuel_Abastecimento_Online>();
            using (SqlDataReader dr = DataWorker.db.executeQuery("SELECT Ide, Id, Bico, Volume, Valor FROM Fuel_Abastecimento_Online ORDER BY Bico"))
                while (dr.Read())
                    list.Add(new Fuel_Abastecimento_Online
                    {
                        Ide = dr.toGuid(0),
                        Id = dr.toInt(1),
                        Bico = dr.toString(2),
                        Volume = dr.toDecimal(3),
                        Valor = dr.toDecimal(4)
                    });
            return list;
        }
    }

    /// <summary>
    /// The channels' states as the pump controller's program writes them to Fuel_Status, one row
    /// a channel in its order (Id), one letter a side.
    /// </summary>
    public class Fuel_StatusBLL
    {
        public static List<string> getListStatusBicos()
        {
            var list = new List<string>();
            using (SqlDataReader dr = DataWorker.db.executeQuery("SELECT Status FROM Fuel_Status ORDER BY Id"))
                while (dr.Read())
                    list.Add(dr.toString(0));
            return list;
        }
    }
}
