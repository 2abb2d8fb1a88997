/*
 * Maps service-order movement rows between SQL and the Movimento_OS entity in two ways. For joined
 * queries, buildIndexJoin finds column positions for this record and four related records in one
 * reader. For the web path, selectForWeb supplies a column list and buildIndexForWeb stores each
 * column's position in the matching member. fillForWeb then reads those positions from a row into
 * a new entity. The three web methods must name the same members, and buildIndexForWeb must run on
 * a reader before fillForWeb uses it.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    /// <summary>
    /// On the web path, the members hold column positions read from a reader, not row values, so
    /// one indexed instance can build an entity for each row of that reader.
    /// </summary>
    public class Movimento_OSDR : DALCore.DataRecords.Movimento_OSCoreDR
    {
        /// <summary>
        /// Two different aliases let the registering and the altering employee records find their
        /// columns separately within the same joined row.
        /// </summary>
        private const string aliasFunCadOS = "FunCadOS";
        private const String aliasFunAltOS = "FunAltOS";

        /// <summary>
        /// Positions for the main record use the caller's alias, which is null when none is passed.
        /// The situation and type records use no alias, and the two employee records use the fixed
        /// aliases. A query read through this method has to expose its columns under those aliases.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, String alias = null)
        {
            buildIndex(dr, alias);

            OS_SituacaoDR.buildIndex(dr);
            OS_TipoDR.buildIndex(dr);

            Cadastro_FuncionarioDR.buildIndex(dr, aliasFunCadOS);
            Alteracao_FuncionarioDR.buildIndex(dr, aliasFunAltOS);
        }
            /// <summary>
            /// Returns only a comma-separated column list, with no SELECT or FROM, so callers embed
            /// it in their own query text. Each entry comes from a lambda naming the same member
            /// that buildIndexForWeb indexes. A column added or removed here needs the same change
            /// in buildIndexForWeb and fillForWeb.
            /// </summary>
            public string selectForWeb()
            {
                // The newlines and indentation in the verbatim strings are plain whitespace to
                // SQL. Only the final SaveWeb entry has no comma after it, so a new column goes
                // before it, or SaveWeb gains a comma.
                return @"
                    " + SqlField.get<int>(() => Ide) + @",
                    " + SqlField.get<int>(() => Codigo_OS) + @",
                    " + SqlField.get<int>(() => OS_Situacao__Ide) + @",
                    " + SqlField.get<int>(() => OS_Tipo__Ide) + @",
                    " + SqlField.get<int>(() => Prioridade) + @",
                    " + SqlField.get<int>(() => Data_Prevista_Conclusao) + @",
                    " + SqlField.get<int>(() => Data_Conclusao) + @",
                    " + SqlField.get<int>(() => Cadastro_Data) + @",
                    " + SqlField.get<int>(() => Cadastro_Funcionario__Ide) + @",
                    " + SqlField.get<int>(() => Alteracao_Funcionario__Ide) + @",
                    " + SqlField.get<int>(() => Problema_Relatado) + @",
                    " + SqlField.get<int>(() => Problema_Encontrado) + @",
                    " + SqlField.get<int>(() => Descricao_Equip) + @",
                    " + SqlField.get<int>(() => Save_Machine_Name) + @",
                    " + SqlField.get<int>(() => Save_Versao) + @",
                    " + SqlField.get<int>(() => Save_Machine_Mac) + @",
                    " + SqlField.get<int>(() => Responsavel) + @",
                    " + SqlField.get<int>(() => Data_Alteracao) + @",
                    " + SqlField.get<int>(() => Status) + @",
                    " + SqlField.get<int>(() => Fechada) + @",
                    " + SqlField.get<int>(() => Data_Retirada) + @",
                    " + SqlField.get<int>(() => Retirado_Por) + @",
                    " + SqlField.get<int>(() => TokenBridge) + @",
                    " + SqlField.get<int>(() => Campo1) + @",
                    " + SqlField.get<int>(() => Campo2) + @",
                    " + SqlField.get<int>(() => Campo3) + @",
                    " + SqlField.get<int>(() => Campo4) + @",
                    " + SqlField.get<int>(() => Campo5) + @",
                    " + SqlField.get<int>(() => Campo6) + @",
                    " + SqlField.get<int>(() => Campo7) + @",
                    " + SqlField.get<int>(() => Campo8) + @",
                    " + SqlField.get<int>(() => Campo9) + @",
                    " + SqlField.get<int>(() => Campo10) + @",
                    " + SqlField.get<int>(() => SaveWeb) + @"
                    ";
            }

            /// <summary>
            /// Must run on a reader before fillForWeb, because fillForWeb reads every value at the
            /// positions stored here. No alias is passed, so it pairs with selectForWeb's columns
            /// rather than with the aliased query used by buildIndexJoin.
            /// </summary>
            public void buildIndexForWeb(SqlDataReader dr)
            {
                // Each assignment overwrites the member with the position SqlFunction.getIndex
                // returns for this reader, so indexing a new reader replaces the old positions.
                Ide = SqlFunction.getIndex(() => this.Ide, dr);
                Codigo_OS = SqlFunction.getIndex(() => this.Codigo_OS, dr);
                OS_Situacao__Ide = SqlFunction.getIndex(() => this.OS_Situacao__Ide, dr);
                OS_Tipo__Ide = SqlFunction.getIndex(() => this.OS_Tipo__Ide, dr);
                Prioridade = SqlFunction.getIndex(() => this.Prioridade, dr);
                Data_Prevista_Conclusao = SqlFunction.getIndex(() => this.Data_Prevista_Conclusao, dr);
                Data_Conclusao = SqlFunction.getIndex(() => this.Data_Conclusao, dr);
                Cadastro_Data = SqlFunction.getIndex(() => this.Cadastro_Data, dr);
                Cadastro_Funcionario__Ide = SqlFunction.getIndex(() => this.Cadastro_Funcionario__Ide, dr);
                Alteracao_Funcionario__Ide = SqlFunction.getIndex(() => this.Alteracao_Funcionario__Ide, dr);
                Problema_Relatado = SqlFunction.getIndex(() => this.Problema_Relatado, dr);
                Problema_Encontrado = SqlFunction.getIndex(() => this.Problema_Encontrado, dr);
                Descricao_Equip = SqlFunction.getIndex(() => this.Descricao_Equip, dr);
                Save_Machine_Name = SqlFunction.getIndex(() => this.Save_Machine_Name, dr);
                Save_Versao = SqlFunction.getIndex(() => this.Save_Versao, dr);
                Save_Machine_Mac = SqlFunction.getIndex(() => this.Save_Machine_Mac, dr);
                Responsavel = SqlFunction.getIndex(() => this.Responsavel, dr);
                Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr);
                Status = SqlFunction.getIndex(() => this.Status, dr);
                Fechada = SqlFunction.getIndex(() => this.Fechada, dr);
                Data_Retirada = SqlFunction.getIndex(() => this.Data_Retirada, dr);
                Retirado_Por = SqlFunction.getIndex(() => this.Retirado_Por, dr);
                TokenBridge = SqlFunction.getIndex(() => this.TokenBridge, dr);
                Campo1 = SqlFunction.getIndex(() => this.Campo1, dr);
                Campo2 = SqlFunction.getIndex(() => this.Campo2, dr);
                Campo3 = SqlFunction.getIndex(() => this.Campo3, dr);
                Campo4 = SqlFunction.getIndex(() => this.Campo4, dr);
                Campo5 = SqlFunction.getIndex(() => this.Campo5, dr);
                Campo6 = SqlFunction.getIndex(() => this.Campo6, dr);
                Campo7 = SqlFunction.getIndex(() => this.Campo7, dr);
                Campo8 = SqlFunction.getIndex(() => this.Campo8, dr);
                Campo9 = SqlFunction.getIndex(() => this.Campo9, dr);
                Campo10 = SqlFunction.getIndex(() => this.Campo10, dr);
                SaveWeb = SqlFunction.getIndex(() => this.SaveWeb, dr);
            }

            /// <summary>
            /// Builds a fresh entity from the reader's current row, so the caller must already have
            /// advanced the reader to a row. Each column uses the reader helper that matches the
            /// entity property's type.
            /// </summary>
            public Movimento_OS fillForWeb(SqlDataReader dr)
            {
                Movimento_OS reg = new Movimento_OS();
                // For example, if buildIndexForWeb stored 0 in Ide, this reads column 0 of the
                // current row as a Guid.
                reg.Ide = dr.toGuid(Ide);
                reg.Codigo_OS = dr.toInt(Codigo_OS);
                reg.OS_Situacao__Ide = dr.toGuid(OS_Situacao__Ide);
                reg.OS_Tipo__Ide = dr.toGuid(OS_Tipo__Ide);
                reg.Prioridade = dr.toInt(Prioridade);
                reg.Data_Prevista_Conclusao = dr.toDateTime(Data_Prevista_Conclusao);
                reg.Data_Conclusao = dr.toDateTime(Data_Conclusao);
                reg.Cadastro_Data = dr.toDateTime(Cadastro_Data);
                reg.Cadastro_Funcionario__Ide = dr.toGuid(Cadastro_Funcionario__Ide);
                reg.Alteracao_Funcionario__Ide = dr.toGuid(Alteracao_Funcionario__Ide);
                reg.Problema_Relatado = dr.toString(Problema_Relatado);
                reg.Problema_Encontrado = dr.toString(Problema_Encontrado);
                reg.Descricao_Equip = dr.toString(Descricao_Equip);
                reg.Save_Machine_Name = dr.toString(Save_Machine_Name);
                reg.Save_Versao = dr.toString(Save_Versao);
                reg.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
                reg.Responsavel = dr.toString(Responsavel);
                reg.Data_Alteracao = dr.toDateTime(Data_Alteracao);
                reg.Status = dr.toInt(Status);
                reg.Fechada = dr.toBool(Fechada);
                reg.Data_Retirada = dr.toDateTime(Data_Retirada);
                reg.Retirado_Por = dr.toString(Retirado_Por);
                reg.TokenBridge = dr.toGuid(TokenBridge);
                reg.Campo1 = dr.toString(Campo1);
                reg.Campo2 = dr.toString(Campo2);
                reg.Campo3 = dr.toString(Campo3);
                reg.Campo4 = dr.toString(Campo4);
                reg.Campo5 = dr.toString(Campo5);
                reg.Campo6 = dr.toString(Campo6);
                reg.Campo7 = dr.toString(Campo7);
                reg.Campo8 = dr.toString(Campo8);
                reg.Campo9 = dr.toString(Campo9);
                reg.Campo10 = dr.toString(Campo10);
                reg.SaveWeb = dr.toBool(SaveWeb);
                
                // A new entity is returned on each call, so the caller can keep it while this
                // record goes on reading later rows.
                return reg;
            }
        
    }
}
