using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace Tests
{
    /// <summary>
    /// The codes the tests give what they save: drawn in their range, each taken only when
    /// no earlier draw of the run took it and no row of the named columns holds it ("Tabela" for its
    /// Codigo, "Tabela.Coluna" for another), so that a run meets no code an earlier one saved.
    /// </summary>
    static class Livre
    {
        /// <summary>The registers the shared draws (MovimentoDados.codigo, FinDados.codigo) go to.</summary>
        public const string Cadastros = "Operacao,Produto,Cli_For,Funcionario,Caixas,ClasseImposto,Classes,Subclasses,TipoVariacao,MotivoCancelamento,PlanoConta1,ContaBancaria,ContaBancariaCarteira,BandeiraCartao,AdministradoraCartao,Movimento.Sequencia";

        static readonly Random sorteio = new Random();
        static readonly HashSet<string> tirados = new HashSet<string>();

        /// <summary>A code from de to de + quantos - 1, free with the codes after it (seguidos in all) and the prefix a text code carries.</summary>
        public static int codigo(string colunas, int de, int quantos, string prefixo = "", int seguidos = 1)
        {
            lock (tirados)
                using (var con = new SqlConnection(SqlServer.SqlServerFixture.Con))
                {
                    con.Open();
                    bool livre(string c) => !tirados.Contains(c) && colunas.Split(',').All(t =>
                    {
                        var cmd = new SqlCommand($"SELECT COUNT(*) FROM {t.Split('.')[0]} WHERE CAST({t.Split('.').Skip(1).DefaultIfEmpty("Codigo").First()} AS VARCHAR(60)) = @c", con);
                        cmd.Parameters.AddWithValue("@c", c);
                        return Convert.ToInt32(cmd.ExecuteScalar()) == 0;
                    });
                    while (true)
                    {
                        int codigo = de + sorteio.Next(quantos);
                        var codigos = Enumerable.Range(codigo, seguidos).Select(i => prefixo + i).ToList();
                        if (codigos.All(livre))
                        {
                            codigos.ForEach(i => tirados.Add(i));
                            return codigo;
                        }
                    }
                }
        }
    }
}
