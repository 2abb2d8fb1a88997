/*
 * Maps rows from a SqlDataReader for branch (Filial) records into entities and view models. Each
 * use has a buildIndex method that looks up column indexes in the reader and stores them in fields
 * inherited from the base record, and a matching fill method that reads the current row through
 * those indexes. The build call must run on a reader before the matching fill, and every build
 * overwrites the shared index fields it touches. selectForSped supplies the column list whose
 * indexes buildIndexForSped then resolves.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq.Expressions;

using Util.Extensions;
using Entity;
using DALCore.Databases.SqlRecords;
using Entity.Models.View.FilialViewModels;
using Entity.Sped.ViewModel;

namespace DAL.DataRecords
{
    public class FilialDR : DALCore.DataRecords.FilialCoreDR
    {
        /// <summary>
        /// Resolves the base join indexes under the given alias, then the photo record's indexes on
        /// the same reader without that alias. Call it before fillJoinFull on that reader.
        /// </summary>
        public void buildIndexJoinFull(SqlDataReader dr, string alias = null)
        {
            buildIndexJoin(dr, alias);
            Filial_FotoDR.buildIndex(dr);
        }

        public Filial fillJoinFull(SqlDataReader dr)
        {
            var entity = fillJoin(dr);

            // Only the Foto value of the photo record read from the same row is kept, as the
            // branch's Logo.
            entity.Logo = Filial_FotoDR.fill(dr).Foto;

            return entity;
        }

        /// <summary>
        /// Resets only the Nome and Codigo indexes, without an alias; any other index field keeps
        /// the value from an earlier build.
        /// </summary>
        public void buildIndexForComponent(SqlDataReader dr)
        {
            Nome = SqlFunction.getIndex(() => Nome, dr);
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
        }

        public Filial fillOnlyForComponent(SqlDataReader dr)
        {
            Filial filial = new Filial
            {
                Nome = dr.toString(Nome),
                Codigo = dr.toInt(Codigo)
            };
            return filial;
        }

        public void buildIndexOnlyCodigo(SqlDataReader dr)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
        }

        /// <summary>
        /// Depends on a Codigo index already set, for example by buildIndexOnlyCodigo or
        /// buildIndexForComponent, on this reader.
        /// </summary>
        public int fillOnlyCodigo(SqlDataReader dr)
        {
            return dr.toInt(Codigo);
        }

        /// <summary>
        /// Reads the same two columns as fillOnlyForComponent, so indexes from
        /// buildIndexForComponent serve here as well.
        /// </summary>
        public FilialBaseViewModel fillOnlyForBase(SqlDataReader dr)
        {
            return new FilialBaseViewModel
            {
                Nome = dr.toString(Nome),
                Codigo = dr.toInt(Codigo)
            };
        }

        /// <summary>
        /// Returns only a comma-separated column list, with no SELECT keyword and no trailing
        /// comma, for the caller to place in a query. Keep it in step with buildIndexForSped and
        /// fillForSped when adding columns.
        /// </summary>
        public string selectForSped()
        {
            return $@"{SqlField.get(() => Codigo)},
                      {SqlField.get(() => Nome)},
                      {SqlField.get(() => NFe_Serie)},
                      {SqlField.get(() => NFe_Modelo)},
                      {SqlField.get(() => NFe_Ambiente)},
                      {SqlField.get(() => NFCe_Serie)},
                      {SqlField.get(() => NFCe_Modelo)},
                      {SqlField.get(() => NFCe_Ambiente)},
                      {SqlField.get(() => MDFe_Serie)},
                      {SqlField.get(() => MDFe_Ambiente)},
                      {SqlField.get(() => MDFe_Modelo)},
                      {SqlField.get(() => Simples_Perc_Aprov)},
                      {SqlField.get(() => RegimeTributario)}";
        }

        /// <summary>
        /// The alias goes to every lookup, so columns from an aliased table in a joined query can
        /// be resolved.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr, string alias = null)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);
            Nome = SqlFunction.getIndex(() => Nome, dr, alias);
            NFe_Serie = SqlFunction.getIndex(() => NFe_Serie, dr, alias);
            NFe_Modelo = SqlFunction.getIndex(() => NFe_Modelo, dr, alias);
            NFe_Ambiente = SqlFunction.getIndex(() => NFe_Ambiente, dr, alias);
            NFCe_Serie = SqlFunction.getIndex(() => NFCe_Serie, dr, alias);
            NFCe_Modelo = SqlFunction.getIndex(() => NFCe_Modelo, dr, alias);
            NFCe_Ambiente = SqlFunction.getIndex(() => NFCe_Ambiente, dr, alias);
            MDFe_Serie = SqlFunction.getIndex(() => MDFe_Serie, dr, alias);
            MDFe_Ambiente = SqlFunction.getIndex(() => MDFe_Ambiente, dr, alias);
            MDFe_Modelo = SqlFunction.getIndex(() => MDFe_Modelo, dr, alias);
            Simples_Perc_Aprov = SqlFunction.getIndex(() => Simples_Perc_Aprov, dr, alias);
            RegimeTributario = SqlFunction.getIndex(() => RegimeTributario, dr, alias);
        }

        /// <summary>
        /// SimplesPercAprov is read as a decimal; every other numeric column here is read as an
        /// int.
        /// </summary>
        public FilialSpedViewModel fillForSped(SqlDataReader dr)
        {
            return new FilialSpedViewModel
            {
                Codigo = dr.toInt(Codigo),
                Nome = dr.toString(Nome),
                NFeSerie = dr.toInt(NFe_Serie),
                NFeModelo = dr.toInt(NFe_Modelo),
                NFeAmbiente = dr.toInt(NFe_Ambiente),
                NFCeSerie = dr.toInt(NFCe_Serie),
                NFCeModelo = dr.toInt(NFCe_Modelo),
                NFCeAmbiente = dr.toInt(NFCe_Ambiente),
                MDFeSerie = dr.toInt(MDFe_Serie),
                MDFeAmbiente = dr.toInt(MDFe_Ambiente),
                MDFeModelo = dr.toInt(MDFe_Modelo),
                SimplesPercAprov = dr.toDecimal(Simples_Perc_Aprov),
                RegimeTributario = dr.toInt(RegimeTributario)
            };
        }

        /// <summary>
        /// Resolves unprefixed indexes for priority, city, state, tax regime, the three environment
        /// columns and the grid axis, in addition to Codigo and Nome.
        /// </summary>
        public void buildParaSelecionarFilial(SqlDataReader dr)
        {
            Codigo = SqlFunction.getIndex(() => Codigo, dr);
            Nome = SqlFunction.getIndex(() => Nome, dr);
            PriorizarCodigo = SqlFunction.getIndex(() => PriorizarCodigo, dr);
            Cidade = SqlFunction.getIndex(() => Cidade, dr);
            UF = SqlFunction.getIndex(() => UF, dr);
            RegimeTributario = SqlFunction.getIndex(() => RegimeTributario, dr);
            NFe_Ambiente = SqlFunction.getIndex(() => NFe_Ambiente, dr);
            NFCe_Ambiente = SqlFunction.getIndex(() => NFCe_Ambiente, dr);
            MDFe_Ambiente = SqlFunction.getIndex(() => MDFe_Ambiente, dr);
            EixoHorizontalGrade = SqlFunction.getIndex(() => EixoHorizontalGrade, dr);
        }
    }
}
