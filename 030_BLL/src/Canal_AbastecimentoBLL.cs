using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The pump channels of the branch (Canal_Abastecimento), as the PDV's fuel screen shows them
    /// as tiles, in their code order.
    /// </summary>
    public class Canal_AbastecimentoBLL
    {
        public static List<Canal_Abastecimento> listCanaisToPDV()
        {
            var list = new List<Canal_Abastecimento>();
            using (SqlDataReader dr = DataWorker.db.executeQuery(
                "SELECT Ide, Id, Codigo, Filial__Codigo, Data_Alteracao, Status FROM Canal_Abastecimento WHERE Filial__Codigo = @Filial AND Status <> @Status ORDER BY Codigo",
                new[]
                {
                    SqlDbParameter.create("@Filial", SqlDbType.Int, Login.get.Filial.Codigo),
                    SqlDbParameter.create("@Status", SqlDbType.Int, Registro.Status.Apagado.toInt())
                }))
                while (dr.Read())
                    list.Add(new Canal_Abastecimento
                    {
                        Ide = dr.toGuid(0),
                        Id = dr.toInt(1),
                        Codigo = dr.toInt(2),
                        Filial__Codigo = dr.toInt(3),
                        Data_Alteracao = dr.toDateTime(4),
                        Status = dr.toInt(5)
                    });
            return list;
        }
    }

    /// <summary>
    /// The nozzles of the branch's pump channels (Canal_Abastecimento_Bico), each with the product
    /// it sells and its price table.
    /// </summary>
    public class Canal_Abastecimento_BicoBLL
    {
        /// <summary>
        /// The branch's nozzle of that code (a fuelling names its nozzle by it), or an empty one.
        /// </summary>
        public static Canal_Abastecimento_Bico get(string codigo)
        {
            using (SqlDataReader dr = DataWorker.db.executeQuery(
                @"SELECT B.Ide, B.Id, B.Codigo, B.Produto__Codigo, B.Tabela_Preco__Ide, B.Canal__Ide, B.Encerramento_Litro, B.Encerramento_Valor, B.Status, B.Data_Alteracao
                  FROM Canal_Abastecimento_Bico B INNER JOIN Canal_Abastecimento C ON C.Ide = B.Canal__Ide
                  WHERE B.Codigo = @Codigo AND C.Filial__Codigo = @Filial",
                new[]
                {
                    SqlDbParameter.create("@Codigo", SqlDbType.VarChar, codigo),
                    SqlDbParameter.create("@Filial", SqlDbType.Int, Login.get.Filial.Codigo)
                }))
                return !dr.Read() ? new Canal_Abastecimento_Bico() : new Canal_Abastecimento_Bico
                {
                    Ide = dr.toGuid(0),
                    Id = dr.toInt(1),
                    Codigo = dr.toString(2),
                    Produto__Codigo = dr.toString(3),
                    Tabela_Preco__Ide = dr.toGuid(4),
                    Canal__Ide = dr.toGuid(5),
                    Encerramento_Litro = dr.toDecimal(6),
                    Encerramento_Valor = dr.toDecimal(7),
                    Status = dr.toInt(8),
                    Data_Alteracao = dr.toDateTime(9)
                };
        }
    }
}
