using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The customer register reports and the mailing labels: the people of one type (or all),
    /// narrowed by city, mailing group, birthday month (a date whose year is 1900 means no month)
    /// and, when asked, active ones only, in the chosen order.
    /// </summary>
    public class RelCadastroClienteBLL
    {
        public static List<Cli_For> list(ClienteRelatorioParameter parameter) =>
            list(parameter.TipoCliente, parameter.DataNascimento, parameter.Grupo, parameter.Cidade, parameter.ShowOnlyAtivos, parameter.Ordem);

        public static List<Cli_For> list(Cli_For.TIPO tipo, DateTime mesNascimento, Grupo_Mala_Direta grupo, Cidades cidade, bool somenteAtivos, ClienteRelatorioParameter.ORDEM ordem)
        {
            var db = new Cli_ForDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };
            if (!tipo.Equals(Cli_For.TIPO.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo.toStringDescription()));
            }
            if (somenteAtivos)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }
            if (cidade != null && cidade.Cidade.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cidade);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cidade), SqlDbType.VarChar, cidade.Cidade));
            }

            IEnumerable<Cli_For> lista = db.list();
            if (grupo != null && grupo.Codigo.isNotZero())
            {
                var dbGrupo = new Cli_For_Grupo_Mala_DiretaDAL();
                dbGrupo.where = SqlFilter.notEqual(() => dbGrupo.tbl.Status) + " AND " + SqlFilter.equal(() => dbGrupo.tbl.Grupo_Mala_Direta);
                dbGrupo.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => dbGrupo.tbl.Status), SqlDbType.Int, Registro.Status.DELETADO.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => dbGrupo.tbl.Grupo_Mala_Direta), SqlDbType.Int, grupo.Codigo),
                };
                var ides = new HashSet<Guid>(dbGrupo.list().Select(i => i.Cli_For__Ide));
                lista = lista.Where(i => ides.Contains(i.Ide));
            }
            if (mesNascimento.Year > 1900)
                lista = lista.Where(i => i.Nascimento.Month == mesNascimento.Month && i.Nascimento.Year > 1900);

            switch (ordem)
            {
                case ClienteRelatorioParameter.ORDEM.NOME: return lista.OrderBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.DIA_NASCIMENTO: return lista.OrderBy(i => i.Nascimento.Day).ThenBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.BAIRRO: return lista.OrderBy(i => i.Bairro).ThenBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.CIDADE: return lista.OrderBy(i => i.Cidade).ThenBy(i => i.Nome).ToList();
                default: return lista.OrderBy(i => i.Codigo).ToList();
            }
        }
    }
}
