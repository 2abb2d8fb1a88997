/*
 * Maps SQL Server result rows for Movimento_Mesa and Movimento_NFe records onto entity and
 * view-model objects. Each fill method reads columns by the indexes that its matching build method
 * stored in this record's fields. A build call must therefore run against the reader before any
 * fill call on its rows. These index fields are instance state shared by every build/fill pair,
 * nested records included, so mixing pairs on one instance overwrites earlier lookups. Join
 * variants pass aliases down so that a table joined twice resolves to distinct columns.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class Movimento_MesaDR : DALCore.DataRecords.Movimento_MesaCoreDR
    {
        /// <summary>
        /// Resolves indexes for the full join. This record uses the caller's alias, Mesa and its
        /// Setor are unaliased, and the associated movement and its Mesa use their own aliases;
        /// Garcom is unaliased. Mesa appears twice in this join, so the second copy must keep its
        /// distinct alias, or both records would resolve to the same columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);

            MesaDR.buildIndex(dr, null);
            MesaDR.SetorDR.buildIndex(dr,null);

            Mesa_AssociadaDR.buildIndex(dr, aliasMovMesaAssoc);
            Mesa_AssociadaDR.MesaDR.buildIndex(dr, aliasMesaMovMesaAssoc);

            GarcomDR.buildIndex(dr,null);
        }

        public void buildIndexMesaWrapperForMesaView(SqlDataReader dr,string alias = null)
        {
            // Resolves only the six columns the Mesa view query needs; every other index field
            // keeps whatever an earlier build set.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Data_Abertura_Original = SqlFunction.getIndex(() => Data_Abertura_Original, dr, alias);
            Data_Fechamento = SqlFunction.getIndex(() => Data_Fechamento, dr, alias);
            Qtde_Pessoas = SqlFunction.getIndex(() => Qtde_Pessoas, dr, alias);
            StatusMesa = SqlFunction.getIndex(() => StatusMesa, dr, alias);
            Mesa_Associada__Ide = SqlFunction.getIndex(() => Mesa_Associada__Ide, dr, alias);
        }

        public Entity.Movimento_Mesa fillMesaWrapperForGourmet_MesaView(SqlDataReader dr)
        {
            // Reads just the six columns indexed by buildIndexMesaWrapperForMesaView, and all
            // other properties of the new entity keep their defaults. No alias is taken here
            // because the stored indexes already reflect it.
            var movimento_mesa = new Entity.Movimento_Mesa();
            movimento_mesa.Ide = dr.toGuid(Ide);
            movimento_mesa.Data_Abertura_Original = dr.toDateTime(Data_Abertura_Original);
            movimento_mesa.Data_Fechamento = dr.toDateTime(Data_Fechamento);
            movimento_mesa.Qtde_Pessoas = dr.toInt(Qtde_Pessoas);
            movimento_mesa.StatusMesa = dr.toInt(StatusMesa);
            movimento_mesa.Mesa_Associada__Ide = dr.toGuid(Mesa_Associada__Ide);


            return movimento_mesa;
        }

        public void buildIndexJoinWithMesa(SqlDataReader dr, string alias = null)
        {
            // Resolves this record plus an unaliased Mesa, for queries that join only that one
            // table.
            this.buildIndex(dr, alias);
            MesaDR.buildIndex(dr, null);
        }

        public Entity.Movimento_Mesa fillJoinWithMesa(SqlDataReader dr)
        {
            // Fills the movement through the base mapping, then attaches the Mesa read from the
            // same row; buildIndexJoinWithMesa must have run on this reader first.
            Entity.Movimento_Mesa ret = this.fill(dr);
            ret.Mesa = MesaDR.fill(dr);
            return ret;
        }

        public void buildIndexConsultaCatraca(SqlDataReader dr)
        {
            // Unaliased lookups for the turnstile check. The code's index is stored on the nested
            // MesaDR, so it replaces any Mesa index set by another build.
            Ide                         = SqlFunction.getIndex(() => Ide, dr);
            MesaDR.CodigoCatraca    = SqlFunction.getIndex(() => MesaDR.CodigoCatraca, dr);
            StatusMesa                  = SqlFunction.getIndex(() => StatusMesa, dr);
        }

        public Entity.Models.View.CatracaViewModels.MovimentoValidaCatracaViewModel fillJoinConsultaCatraca(SqlDataReader dr)
        {
            // Builds a flat view model rather than an entity, and reads the code through the
            // nested MesaDR index set in buildIndexConsultaCatraca.
            var ret = new Entity.Models.View.CatracaViewModels.MovimentoValidaCatracaViewModel();
            ret.MovimentoIde    =   dr.toGuid(Ide);
            ret.CodigoCatraca   =   dr.toString(MesaDR.CodigoCatraca);
            ret.StatusMesa      =   dr.toInt(StatusMesa);

            return ret;
        }
    }

    public partial class Movimento_NFeDR: DALCore.DataRecords.Movimento_NFeCoreDR
    {
        public MovimentoDR movimentoDR;

        public String selectForSped(String alias = null)
        {
            // Produces a comma-separated select list of 21 columns, each passed through
            // SqlField.get with the optional alias. Adding a column means updating this list,
            // buildIndexForSped and fillForSped together.
            var fields = $@"{SqlField.get( () => Ide, alias)},
                            {SqlField.get( () => Chave_Acesso, alias)},
                            {SqlField.get( () => Movimento__Ide, alias)},
                            {SqlField.get( () => Tipo_Documento, alias)},
                            {SqlField.get( () => Tipo_Emissao, alias)},
                            {SqlField.get( () => Serie, alias)},
                            {SqlField.get( () => Tipo_Ambiente, alias)},
                            {SqlField.get( () => Data_Emissao, alias)},
                            {SqlField.get( () => Modelo, alias)},
                            {SqlField.get( () => Finalidade, alias)},
                            {SqlField.get( () => Numero_Nota, alias)},
                            {SqlField.get( () => Data_Autorizacao, alias)},
                            {SqlField.get( () => NfseId, alias)},
                            {SqlField.get( () => Protocolo_Autorizacao, alias)},
                            {SqlField.get( () => Cancelado, alias)},
                            {SqlField.get( () => Codigo_Status, alias)},
                            {SqlField.get( () => Inutilizada, alias)},
                            {SqlField.get( () => Encerrado, alias)},
                            {SqlField.get( () => NumeroSerieSatEmissao, alias)},
                            {SqlField.get( () => Data_Saida, alias)},
                            {SqlField.get( () => Descricao_Status, alias)}";
            return fields;
        }

        public void buildIndexForSped(SqlDataReader dr, string alias = null)
        {
            // Resolves indexes for the same 21 columns that selectForSped lists.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Chave_Acesso = SqlFunction.getIndex(() => Chave_Acesso, dr, alias);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            Tipo_Documento = SqlFunction.getIndex(() => Tipo_Documento, dr, alias);
            Tipo_Emissao = SqlFunction.getIndex(() => Tipo_Emissao, dr, alias);
            Serie = SqlFunction.getIndex(() => Serie, dr, alias);
            Tipo_Ambiente = SqlFunction.getIndex(() => Tipo_Ambiente, dr, alias);
            Data_Emissao = SqlFunction.getIndex(() => Data_Emissao, dr, alias);
            Modelo = SqlFunction.getIndex(() => Modelo, dr, alias);
            Finalidade = SqlFunction.getIndex(() => Finalidade, dr, alias);
            Numero_Nota = SqlFunction.getIndex(() => Numero_Nota, dr, alias);
            Data_Autorizacao = SqlFunction.getIndex(() => Data_Autorizacao, dr, alias);
            NfseId = SqlFunction.getIndex(() => NfseId, dr, alias);
            Protocolo_Autorizacao = SqlFunction.getIndex(() => Protocolo_Autorizacao, dr, alias);
            Cancelado = SqlFunction.getIndex(() => Cancelado, dr, alias);
            Codigo_Status = SqlFunction.getIndex(() => Codigo_Status, dr, alias);
            Inutilizada = SqlFunction.getIndex(() => Inutilizada, dr, alias);
            Encerrado = SqlFunction.getIndex(() => Encerrado, dr, alias);
            NumeroSerieSatEmissao = SqlFunction.getIndex(() => NumeroSerieSatEmissao, dr, alias);
            Data_Saida = SqlFunction.getIndex(() => Data_Saida, dr, alias);
            Descricao_Status = SqlFunction.getIndex(() => Descricao_Status, dr, alias);
        }
        public Entity.Sped.ViewModel.MovimentoNFeSpedViewModel fillForSped(SqlDataReader dr)
        {
            // Each column goes through its own conversion: flags via toBool, codes, series and
            // numbers via toInt, dates via toDateTime, keys via toGuid and text via toString.
            var entity = new Entity.Sped.ViewModel.MovimentoNFeSpedViewModel()
            {
                Ide = dr.toGuid(Ide),
                ChaveAcesso = dr.toString(Chave_Acesso),
                Movimento__Ide = dr.toGuid(Movimento__Ide),
                TipoDocumento = dr.toInt(Tipo_Documento),
                TipoEmissao = dr.toInt(Tipo_Emissao),
                Serie = dr.toInt(Serie),
                TipoAmbiente = dr.toInt(Tipo_Ambiente),
                DataEmissao = dr.toDateTime(Data_Emissao),
                Modelo = dr.toInt(Modelo),
                Finalidade = dr.toInt(Finalidade),
                NumeroNota = dr.toInt(Numero_Nota),
                DataAutorizacao = dr.toDateTime(Data_Autorizacao),
                NfseId = dr.toString(NfseId),
                ProtocoloAutorizacao = dr.toString(Protocolo_Autorizacao),
                Cancelado = dr.toBool(Cancelado),
                CodigoStatus = dr.toInt(Codigo_Status),
                Inutilizada = dr.toBool(Inutilizada),
                Encerrado = dr.toBool(Encerrado),
                NumeroSerieSatEmissao = dr.toInt(NumeroSerieSatEmissao),
                Data_Saida = dr.toDateTime(Data_Saida),
                Descricao_Status = dr.toString(Descricao_Status),

            };
            return entity;
        }
    }
}
