/*
 * Maps rows of the Movimento_OS table to Entity.Movimento_OS objects and back, through the shared
 * DataRecord base. Each int field holds a column ordinal in the current SqlDataReader rather than
 * a data value. buildIndex, or buildIndexJoin for joined queries, fills those ordinals, and fill
 * or fillJoin then reads one row by them, so a reader must be indexed before any row from it is
 * filled. For writes, getParameters turns an entity into SqlParameters, while allInsert,
 * allInsertValues and allUpdateValues build comma-separated SQL fragments over the same 34 members
 * in the same order. Four nested mappers hold the ordinals for the joined status, type and two
 * employee rows.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;
namespace DALCore.DataRecords{
    /// <summary>
    /// The generic argument ties this mapper to Entity.Movimento_OS, so every override below takes
    /// or returns that entity type.
    /// </summary>
    public class Movimento_OSCoreDR : Databases.DataRecord<Entity.Movimento_OS>{
        /// <summary>
        /// Every helper below receives a field through a lambda such as () =&gt; this.Ide rather
        /// than as a column string. The field itself is therefore how each method refers to its
        /// column, and the int stored in it is the reader ordinal that buildIndex assigns.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is indexed, listed by allFields and read by fill. It appears in none of
        /// getParameters, allInsert, allInsertValues or allUpdateValues, so this mapper only reads
        /// it.
        /// </summary>
        public int Id;
        public int Codigo_OS;
        public int OS_Situacao__Ide;
        public int OS_Tipo__Ide;
        public int Prioridade;
        /// <summary>
        /// Data_Prevista_Conclusao, Data_Conclusao, Cadastro_Data, Data_Alteracao and Data_Retirada
        /// are all sent as DateTime and read with toDateTime. A type change to any of these columns
        /// has to be made in both getParameters and fill.
        /// </summary>
        public int Data_Prevista_Conclusao;
        public int Data_Conclusao;
        public int Cadastro_Data;
        public int Cadastro_Funcionario__Ide;
        public int Alteracao_Funcionario__Ide;
        public int Problema_Relatado;
        public int Problema_Encontrado;
        public int Campo2;
        public int Descricao_Equip;
        public int Campo1;
        public int Save_Machine_Name;
        public int Save_Versao;
        public int Save_Machine_Mac;
        public int Responsavel;
        public int Data_Alteracao;
        public int Status;
        /// <summary>
        /// Fechada and SaveWeb are the two Bit columns; both are written as Bit and read back with
        /// toBool.
        /// </summary>
        public int Fechada;
        public int Data_Retirada;
        public int Retirado_Por;
        /// <summary>
        /// TokenBridge is one of six UniqueIdentifier columns, together with Ide and the four __Ide
        /// columns, and like them it is read back with toGuid.
        /// </summary>
        public int TokenBridge;
        public int Campo3;
        public int Campo4;
        public int Campo5;
        public int Campo6;
        public int Campo7;
        public int Campo8;
        public int Campo9;
        public int Campo10;
        public int SaveWeb;
        
        /// <summary>
        /// PK gives the base class the equalOnlyField fragment for Ide. Ide is the same member that
        /// getParameters sends as a UniqueIdentifier and that fill reads with toGuid.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }
        /// <summary>
        /// DataAlteracaoForSave gives the base class a fragment for Data_Alteracao built with
        /// lessOnlyField, not with the equalOnlyField that PK uses. Data_Alteracao is also among
        /// the parameters that getParameters sends, typed as DateTime.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => Data_Alteracao); }
        /// <summary>
        /// Builds one parameter for each written column, 34 in all. Each value comes from obj, and
        /// each name comes from SqlFilter.get on the matching field, which is the same string that
        /// allInsertValues writes for that field. This keeps the names in the SQL text and the
        /// names in this array in step.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Movimento_OS obj){
            SqlParameter[] par = new SqlParameter[] { 
                SqlDbParameter.create(SqlFilter.get(() => this.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.Codigo_OS), System.Data.SqlDbType.Int, obj.Codigo_OS)
                , SqlDbParameter.create(SqlFilter.get(() => this.OS_Situacao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.OS_Situacao__Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.OS_Tipo__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.OS_Tipo__Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.Prioridade), System.Data.SqlDbType.Int, obj.Prioridade)
                , SqlDbParameter.create(SqlFilter.get(() => this.Data_Prevista_Conclusao), System.Data.SqlDbType.DateTime, obj.Data_Prevista_Conclusao)
                , SqlDbParameter.create(SqlFilter.get(() => this.Data_Conclusao), System.Data.SqlDbType.DateTime, obj.Data_Conclusao)
                , SqlDbParameter.create(SqlFilter.get(() => this.Cadastro_Data), System.Data.SqlDbType.DateTime, obj.Cadastro_Data)
                , SqlDbParameter.create(SqlFilter.get(() => this.Cadastro_Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Cadastro_Funcionario__Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.Alteracao_Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Alteracao_Funcionario__Ide)
                , SqlDbParameter.create(SqlFilter.get(() => this.Problema_Relatado), System.Data.SqlDbType.VarChar, obj.Problema_Relatado)
                , SqlDbParameter.create(SqlFilter.get(() => this.Problema_Encontrado), System.Data.SqlDbType.VarChar, obj.Problema_Encontrado)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo2), System.Data.SqlDbType.VarChar, obj.Campo2)
                , SqlDbParameter.create(SqlFilter.get(() => this.Descricao_Equip), System.Data.SqlDbType.VarChar, obj.Descricao_Equip)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo1), System.Data.SqlDbType.VarChar, obj.Campo1)
                , SqlDbParameter.create(SqlFilter.get(() => this.Save_Machine_Name), System.Data.SqlDbType.VarChar, obj.Save_Machine_Name)
                , SqlDbParameter.create(SqlFilter.get(() => this.Save_Versao), System.Data.SqlDbType.VarChar, obj.Save_Versao)
                , SqlDbParameter.create(SqlFilter.get(() => this.Save_Machine_Mac), System.Data.SqlDbType.VarChar, obj.Save_Machine_Mac)
                , SqlDbParameter.create(SqlFilter.get(() => this.Responsavel), System.Data.SqlDbType.VarChar, obj.Responsavel)
                , SqlDbParameter.create(SqlFilter.get(() => this.Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao)
                , SqlDbParameter.create(SqlFilter.get(() => this.Status), System.Data.SqlDbType.Int, obj.Status)
                , SqlDbParameter.create(SqlFilter.get(() => this.Fechada), System.Data.SqlDbType.Bit, obj.Fechada)
                , SqlDbParameter.create(SqlFilter.get(() => this.Data_Retirada), System.Data.SqlDbType.DateTime, obj.Data_Retirada)
                , SqlDbParameter.create(SqlFilter.get(() => this.Retirado_Por), System.Data.SqlDbType.VarChar, obj.Retirado_Por)
                , SqlDbParameter.create(SqlFilter.get(() => this.TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo3), System.Data.SqlDbType.VarChar, obj.Campo3)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo4), System.Data.SqlDbType.VarChar, obj.Campo4)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo5), System.Data.SqlDbType.VarChar, obj.Campo5)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo6), System.Data.SqlDbType.VarChar, obj.Campo6)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo7), System.Data.SqlDbType.VarChar, obj.Campo7)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo8), System.Data.SqlDbType.VarChar, obj.Campo8)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo9), System.Data.SqlDbType.VarChar, obj.Campo9)
                , SqlDbParameter.create(SqlFilter.get(() => this.Campo10), System.Data.SqlDbType.VarChar, obj.Campo10)
                , SqlDbParameter.create(SqlFilter.get(() => this.SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
                 }; 
                // The array is returned as built. Nothing here checks obj, so a null entity throws
                // a NullReferenceException at the first obj.Ide access.
                return par;
        }
        /// <summary>
        /// Builds the column list for an INSERT with SqlField.onlyField. It covers the same 34
        /// members as allInsertValues in the same order, so the nth name here pairs with the nth
        /// entry there. Adding or moving a line in only one of the two methods shifts every later
        /// column against its value.
        /// </summary>
        public override string allInsert(){
            return $@"
                    {SqlField.onlyField(() => this.Ide)},
                    {SqlField.onlyField(() => this.Codigo_OS)},
                    {SqlField.onlyField(() => this.OS_Situacao__Ide)},
                    {SqlField.onlyField(() => this.OS_Tipo__Ide)},
                    {SqlField.onlyField(() => this.Prioridade)},
                    {SqlField.onlyField(() => this.Data_Prevista_Conclusao)},
                    {SqlField.onlyField(() => this.Data_Conclusao)},
                    {SqlField.onlyField(() => this.Cadastro_Data)},
                    {SqlField.onlyField(() => this.Cadastro_Funcionario__Ide)},
                    {SqlField.onlyField(() => this.Alteracao_Funcionario__Ide)},
                    {SqlField.onlyField(() => this.Problema_Relatado)},
                    {SqlField.onlyField(() => this.Problema_Encontrado)},
                    {SqlField.onlyField(() => this.Campo2)},
                    {SqlField.onlyField(() => this.Descricao_Equip)},
                    {SqlField.onlyField(() => this.Campo1)},
                    {SqlField.onlyField(() => this.Save_Machine_Name)},
                    {SqlField.onlyField(() => this.Save_Versao)},
                    {SqlField.onlyField(() => this.Save_Machine_Mac)},
                    {SqlField.onlyField(() => this.Responsavel)},
                    {SqlField.onlyField(() => this.Data_Alteracao)},
                    {SqlField.onlyField(() => this.Status)},
                    {SqlField.onlyField(() => this.Fechada)},
                    {SqlField.onlyField(() => this.Data_Retirada)},
                    {SqlField.onlyField(() => this.Retirado_Por)},
                    {SqlField.onlyField(() => this.TokenBridge)},
                    {SqlField.onlyField(() => this.Campo3)},
                    {SqlField.onlyField(() => this.Campo4)},
                    {SqlField.onlyField(() => this.Campo5)},
                    {SqlField.onlyField(() => this.Campo6)},
                    {SqlField.onlyField(() => this.Campo7)},
                    {SqlField.onlyField(() => this.Campo8)},
                    {SqlField.onlyField(() => this.Campo9)},
                    {SqlField.onlyField(() => this.Campo10)},
                    {SqlField.onlyField(() => this.SaveWeb)}
                    ";
        }

        /// <summary>
        /// Builds the value list that pairs with allInsert, using SqlFilter.get, so each entry is
        /// the same string that getParameters uses as that field's parameter name. For example, the
        /// 21st entry is Status: it pairs with the 21st column in allInsert and with the Int
        /// parameter built from obj.Status.
        /// </summary>
        public override string allInsertValues(){
            return $@"
                    {SqlFilter.get(() => this.Ide)},
                    {SqlFilter.get(() => this.Codigo_OS)},
                    {SqlFilter.get(() => this.OS_Situacao__Ide)},
                    {SqlFilter.get(() => this.OS_Tipo__Ide)},
                    {SqlFilter.get(() => this.Prioridade)},
                    {SqlFilter.get(() => this.Data_Prevista_Conclusao)},
                    {SqlFilter.get(() => this.Data_Conclusao)},
                    {SqlFilter.get(() => this.Cadastro_Data)},
                    {SqlFilter.get(() => this.Cadastro_Funcionario__Ide)},
                    {SqlFilter.get(() => this.Alteracao_Funcionario__Ide)},
                    {SqlFilter.get(() => this.Problema_Relatado)},
                    {SqlFilter.get(() => this.Problema_Encontrado)},
                    {SqlFilter.get(() => this.Campo2)},
                    {SqlFilter.get(() => this.Descricao_Equip)},
                    {SqlFilter.get(() => this.Campo1)},
                    {SqlFilter.get(() => this.Save_Machine_Name)},
                    {SqlFilter.get(() => this.Save_Versao)},
                    {SqlFilter.get(() => this.Save_Machine_Mac)},
                    {SqlFilter.get(() => this.Responsavel)},
                    {SqlFilter.get(() => this.Data_Alteracao)},
                    {SqlFilter.get(() => this.Status)},
                    {SqlFilter.get(() => this.Fechada)},
                    {SqlFilter.get(() => this.Data_Retirada)},
                    {SqlFilter.get(() => this.Retirado_Por)},
                    {SqlFilter.get(() => this.TokenBridge)},
                    {SqlFilter.get(() => this.Campo3)},
                    {SqlFilter.get(() => this.Campo4)},
                    {SqlFilter.get(() => this.Campo5)},
                    {SqlFilter.get(() => this.Campo6)},
                    {SqlFilter.get(() => this.Campo7)},
                    {SqlFilter.get(() => this.Campo8)},
                    {SqlFilter.get(() => this.Campo9)},
                    {SqlFilter.get(() => this.Campo10)},
                    {SqlFilter.get(() => this.SaveWeb)}
                    ";
        }

        /// <summary>
        /// Emits one equalOnlyField fragment for each written member, separated by commas, over the
        /// same 34 members as the insert lists. Ide is included here, and PK applies the same
        /// helper to Ide.
        /// </summary>
        public override string allUpdateValues(){
            return $@"
                    {SqlFilter.equalOnlyField(() => this.Ide)},
                    {SqlFilter.equalOnlyField(() => this.Codigo_OS)},
                    {SqlFilter.equalOnlyField(() => this.OS_Situacao__Ide)},
                    {SqlFilter.equalOnlyField(() => this.OS_Tipo__Ide)},
                    {SqlFilter.equalOnlyField(() => this.Prioridade)},
                    {SqlFilter.equalOnlyField(() => this.Data_Prevista_Conclusao)},
                    {SqlFilter.equalOnlyField(() => this.Data_Conclusao)},
                    {SqlFilter.equalOnlyField(() => this.Cadastro_Data)},
                    {SqlFilter.equalOnlyField(() => this.Cadastro_Funcionario__Ide)},
                    {SqlFilter.equalOnlyField(() => this.Alteracao_Funcionario__Ide)},
                    {SqlFilter.equalOnlyField(() => this.Problema_Relatado)},
                    {SqlFilter.equalOnlyField(() => this.Problema_Encontrado)},
                    {SqlFilter.equalOnlyField(() => this.Campo2)},
                    {SqlFilter.equalOnlyField(() => this.Descricao_Equip)},
                    {SqlFilter.equalOnlyField(() => this.Campo1)},
                    {SqlFilter.equalOnlyField(() => this.Save_Machine_Name)},
                    {SqlFilter.equalOnlyField(() => this.Save_Versao)},
                    {SqlFilter.equalOnlyField(() => this.Save_Machine_Mac)},
                    {SqlFilter.equalOnlyField(() => this.Responsavel)},
                    {SqlFilter.equalOnlyField(() => this.Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => this.Status)},
                    {SqlFilter.equalOnlyField(() => this.Fechada)},
                    {SqlFilter.equalOnlyField(() => this.Data_Retirada)},
                    {SqlFilter.equalOnlyField(() => this.Retirado_Por)},
                    {SqlFilter.equalOnlyField(() => this.TokenBridge)},
                    {SqlFilter.equalOnlyField(() => this.Campo3)},
                    {SqlFilter.equalOnlyField(() => this.Campo4)},
                    {SqlFilter.equalOnlyField(() => this.Campo5)},
                    {SqlFilter.equalOnlyField(() => this.Campo6)},
                    {SqlFilter.equalOnlyField(() => this.Campo7)},
                    {SqlFilter.equalOnlyField(() => this.Campo8)},
                    {SqlFilter.equalOnlyField(() => this.Campo9)},
                    {SqlFilter.equalOnlyField(() => this.Campo10)},
                    {SqlFilter.equalOnlyField(() => this.SaveWeb)}
                    ";
        }

        /// <summary>
        /// Reads one row using the ordinals stored in this mapper's fields, so buildIndex must
        /// already have run against a reader with the same column layout. Each value passes through
        /// a typed extension (toGuid, toInt, toDateTime, toString or toBool) that matches the
        /// SqlDbType given to that column in getParameters.
        /// </summary>
        public override Entity.Movimento_OS fill(SqlDataReader dr){
            // A new entity is created on each call. Its OS_Situacao, OS_Tipo and employee
            // properties are set only by fillJoin.
            Entity.Movimento_OS obj=new Entity.Movimento_OS();
            obj.Ide=dr.toGuid(this.Ide);
            // Id is read as an int here even though none of the write methods include it.
            obj.Id=dr.toInt(this.Id);
            obj.Codigo_OS=dr.toInt(this.Codigo_OS);
            obj.OS_Situacao__Ide=dr.toGuid(this.OS_Situacao__Ide);
            obj.OS_Tipo__Ide=dr.toGuid(this.OS_Tipo__Ide);
            obj.Prioridade=dr.toInt(this.Prioridade);
            obj.Data_Prevista_Conclusao=dr.toDateTime(this.Data_Prevista_Conclusao);
            obj.Data_Conclusao=dr.toDateTime(this.Data_Conclusao);
            obj.Cadastro_Data=dr.toDateTime(this.Cadastro_Data);
            obj.Cadastro_Funcionario__Ide=dr.toGuid(this.Cadastro_Funcionario__Ide);
            obj.Alteracao_Funcionario__Ide=dr.toGuid(this.Alteracao_Funcionario__Ide);
            obj.Problema_Relatado=dr.toString(this.Problema_Relatado);
            obj.Problema_Encontrado=dr.toString(this.Problema_Encontrado);
            obj.Campo2=dr.toString(this.Campo2);
            obj.Descricao_Equip=dr.toString(this.Descricao_Equip);
            obj.Campo1=dr.toString(this.Campo1);
            obj.Save_Machine_Name=dr.toString(this.Save_Machine_Name);
            obj.Save_Versao=dr.toString(this.Save_Versao);
            obj.Save_Machine_Mac=dr.toString(this.Save_Machine_Mac);
            obj.Responsavel=dr.toString(this.Responsavel);
            obj.Data_Alteracao=dr.toDateTime(this.Data_Alteracao);
            obj.Status=dr.toInt(this.Status);
            obj.Fechada=dr.toBool(this.Fechada);
            obj.Data_Retirada=dr.toDateTime(this.Data_Retirada);
            obj.Retirado_Por=dr.toString(this.Retirado_Por);
            obj.TokenBridge=dr.toGuid(this.TokenBridge);
            obj.Campo3=dr.toString(this.Campo3);
            obj.Campo4=dr.toString(this.Campo4);
            obj.Campo5=dr.toString(this.Campo5);
            obj.Campo6=dr.toString(this.Campo6);
            obj.Campo7=dr.toString(this.Campo7);
            obj.Campo8=dr.toString(this.Campo8);
            obj.Campo9=dr.toString(this.Campo9);
            obj.Campo10=dr.toString(this.Campo10);
            obj.SaveWeb=dr.toBool(this.SaveWeb);
            return obj;
        }
        /// <summary>
        /// TABLE_NAME is the bare table name. TABLE_ALIAS adds the alias Movimento_OSCoreDR, which
        /// matches the class name, for queries that reach this table through that alias.
        /// </summary>
        public override string TABLE_NAME { get;} = "Movimento_OS";
        public override string TABLE_ALIAS { get;} = "Movimento_OS AS Movimento_OSCoreDR";
        /// <summary>
        /// The four related mappers are created together with this one and store their own
        /// ordinals. The employee table gets two separate FuncionarioCoreDR instances, so each
        /// keeps the ordinals from its own buildIndex call in buildIndexJoin.
        /// </summary>
        public OS_SituacaoCoreDR OS_SituacaoDR = new OS_SituacaoCoreDR();
        public OS_TipoCoreDR OS_TipoDR = new OS_TipoCoreDR();
        public FuncionarioCoreDR Cadastro_FuncionarioDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR Alteracao_FuncionarioDR = new FuncionarioCoreDR();
        /// <summary>
        /// Fills the Movimento_OS row first, then each related entity from the same reader row,
        /// using the ordinals that buildIndexJoin gave each mapper. If only buildIndex ran on this
        /// reader, the related mappers read with whatever ordinals they last held.
        /// </summary>
        public override Entity.Movimento_OS fillJoin(SqlDataReader dr){
            var obj=this.fill(dr);
            obj.OS_Situacao=OS_SituacaoDR.fill(dr);
            obj.OS_Tipo=OS_TipoDR.fill(dr);
            obj.Cadastro_Funcionario=Cadastro_FuncionarioDR.fill(dr);
            obj.Alteracao_Funcionario=Alteracao_FuncionarioDR.fill(dr);
            return obj;
        }
        /// <summary>
        /// Looks up each column's ordinal in dr through SqlFunction.getIndex and passes alias
        /// through unchanged. buildIndexJoin passes its caller's alias for this table, nothing for
        /// the status and type mappers, and FunCadOS or FunAltOS for the employee mappers. The
        /// stored ordinals stay as they are until the next call, so the mapper must be indexed
        /// again before it reads from a reader with a different column order.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias=null){
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Codigo_OS = SqlFunction.getIndex(() => this.Codigo_OS, dr, alias);
            this.OS_Situacao__Ide = SqlFunction.getIndex(() => this.OS_Situacao__Ide, dr, alias);
            this.OS_Tipo__Ide = SqlFunction.getIndex(() => this.OS_Tipo__Ide, dr, alias);
            this.Prioridade = SqlFunction.getIndex(() => this.Prioridade, dr, alias);
            this.Data_Prevista_Conclusao = SqlFunction.getIndex(() => this.Data_Prevista_Conclusao, dr, alias);
            this.Data_Conclusao = SqlFunction.getIndex(() => this.Data_Conclusao, dr, alias);
            this.Cadastro_Data = SqlFunction.getIndex(() => this.Cadastro_Data, dr, alias);
            this.Cadastro_Funcionario__Ide = SqlFunction.getIndex(() => this.Cadastro_Funcionario__Ide, dr, alias);
            this.Alteracao_Funcionario__Ide = SqlFunction.getIndex(() => this.Alteracao_Funcionario__Ide, dr, alias);
            this.Problema_Relatado = SqlFunction.getIndex(() => this.Problema_Relatado, dr, alias);
            this.Problema_Encontrado = SqlFunction.getIndex(() => this.Problema_Encontrado, dr, alias);
            this.Campo2 = SqlFunction.getIndex(() => this.Campo2, dr, alias);
            this.Descricao_Equip = SqlFunction.getIndex(() => this.Descricao_Equip, dr, alias);
            this.Campo1 = SqlFunction.getIndex(() => this.Campo1, dr, alias);
            this.Save_Machine_Name = SqlFunction.getIndex(() => this.Save_Machine_Name, dr, alias);
            this.Save_Versao = SqlFunction.getIndex(() => this.Save_Versao, dr, alias);
            this.Save_Machine_Mac = SqlFunction.getIndex(() => this.Save_Machine_Mac, dr, alias);
            this.Responsavel = SqlFunction.getIndex(() => this.Responsavel, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.Fechada = SqlFunction.getIndex(() => this.Fechada, dr, alias);
            this.Data_Retirada = SqlFunction.getIndex(() => this.Data_Retirada, dr, alias);
            this.Retirado_Por = SqlFunction.getIndex(() => this.Retirado_Por, dr, alias);
            this.TokenBridge = SqlFunction.getIndex(() => this.TokenBridge, dr, alias);
            this.Campo3 = SqlFunction.getIndex(() => this.Campo3, dr, alias);
            this.Campo4 = SqlFunction.getIndex(() => this.Campo4, dr, alias);
            this.Campo5 = SqlFunction.getIndex(() => this.Campo5, dr, alias);
            this.Campo6 = SqlFunction.getIndex(() => this.Campo6, dr, alias);
            this.Campo7 = SqlFunction.getIndex(() => this.Campo7, dr, alias);
            this.Campo8 = SqlFunction.getIndex(() => this.Campo8, dr, alias);
            this.Campo9 = SqlFunction.getIndex(() => this.Campo9, dr, alias);
            this.Campo10 = SqlFunction.getIndex(() => this.Campo10, dr, alias);
            // SaveWeb is the last column indexed. This method, fill, getParameters, allFields and
            // the three SQL list methods each list the columns separately, so a new column needs
            // an entry in each of them.
            this.SaveWeb = SqlFunction.getIndex(() => this.SaveWeb, dr, alias);
        }
        /// <summary>
        /// Indexes this table with the given alias first, then each related mapper. Status and type
        /// are located by their own names; the two employees share column names, so each takes its
        /// own alias (FunCadOS, FunAltOS).
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias=null){
            this.buildIndex(dr,alias);
            OS_SituacaoDR.buildIndex(dr);
            OS_TipoDR.buildIndex(dr);
            Cadastro_FuncionarioDR.buildIndex(dr, "FunCadOS");
            Alteracao_FuncionarioDR.buildIndex(dr, "FunAltOS");
        }
        /// <summary>
        /// Builds the select list for this table: 35 entries, including Id, unlike the insert and
        /// update lists. Each entry is built through SqlField.get with the optional alias.
        /// buildIndex asks the reader for each ordinal through getIndex instead of counting
        /// positions in this list.
        /// </summary>
        public override string allFields(string alias = null){
            return $@"
                {SqlField.get(() => this.Ide, alias)},
                {SqlField.get(() => this.Id, alias)},
                {SqlField.get(() => this.Codigo_OS, alias)},
                {SqlField.get(() => this.OS_Situacao__Ide, alias)},
                {SqlField.get(() => this.OS_Tipo__Ide, alias)},
                {SqlField.get(() => this.Prioridade, alias)},
                {SqlField.get(() => this.Data_Prevista_Conclusao, alias)},
                {SqlField.get(() => this.Data_Conclusao, alias)},
                {SqlField.get(() => this.Cadastro_Data, alias)},
                {SqlField.get(() => this.Cadastro_Funcionario__Ide, alias)},
                {SqlField.get(() => this.Alteracao_Funcionario__Ide, alias)},
                {SqlField.get(() => this.Problema_Relatado, alias)},
                {SqlField.get(() => this.Problema_Encontrado, alias)},
                {SqlField.get(() => this.Campo2, alias)},
                {SqlField.get(() => this.Descricao_Equip, alias)},
                {SqlField.get(() => this.Campo1, alias)},
                {SqlField.get(() => this.Save_Machine_Name, alias)},
                {SqlField.get(() => this.Save_Versao, alias)},
                {SqlField.get(() => this.Save_Machine_Mac, alias)},
                {SqlField.get(() => this.Responsavel, alias)},
                {SqlField.get(() => this.Data_Alteracao, alias)},
                {SqlField.get(() => this.Status, alias)},
                {SqlField.get(() => this.Fechada, alias)},
                {SqlField.get(() => this.Data_Retirada, alias)},
                {SqlField.get(() => this.Retirado_Por, alias)},
                {SqlField.get(() => this.TokenBridge, alias)},
                {SqlField.get(() => this.Campo3, alias)},
                {SqlField.get(() => this.Campo4, alias)},
                {SqlField.get(() => this.Campo5, alias)},
                {SqlField.get(() => this.Campo6, alias)},
                {SqlField.get(() => this.Campo7, alias)},
                {SqlField.get(() => this.Campo8, alias)},
                {SqlField.get(() => this.Campo9, alias)},
                {SqlField.get(() => this.Campo10, alias)},
                {SqlField.get(() => this.SaveWeb, alias)}
                ";
        }
    }
}
