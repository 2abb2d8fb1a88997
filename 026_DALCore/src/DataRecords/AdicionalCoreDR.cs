/*
 * Maps Adicional entities to and from the Adicional table by producing SQL fragments, SqlParameter
 * arrays and entity instances for the DataRecord<Adicional> base. Each int field holds the reader
 * ordinal of one column. buildIndex or buildIndexJoin sets those ordinals from an open
 * SqlDataReader, and fill or fillJoin then reads rows through them, so the build call has to come
 * first for a given reader. The same fields are passed as lambdas to SqlField, SqlFilter and
 * SqlFunction to build the select list, the insert columns and values, the update assignments and
 * the key filter. The join variants add a nested Classificacao_MercadologicaCoreDR on top of the
 * plain ones.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Instances carry per-reader state: the ordinals from buildIndex describe the reader they were
    /// built from, so a reader with a different column layout needs buildIndex to run again before
    /// fill.
    /// </summary>
    public class AdicionalCoreDR : DataRecord<Adicional>
    {
        /// <summary>
        /// Column ordinal of Ide. Like every int field here it starts at 0, so calling fill before
        /// buildIndex would read column 0 for every property.
        /// </summary>
        public int Ide;
        public int Adicional__Ide;
        public int Adicional__Codigo;
        public int SolicitarObservacao;
        public int SolicitarQtde;
        public int Ordem;
        public int Tipo;
        /// <summary>
        /// Id appears in getParameters, allFields, buildIndex and fill, but not in allInsert,
        /// allInsertValues or allUpdateValues, so the insert and update fragments built here never
        /// write it.
        /// </summary>
        public int Id;
        public int Produto__Codigo;
        public int ClassificacaoMercadologica__Ide;
        public int TipoAdc;
        public int QtdeMax;
        /// <summary>
        /// Ordinal of Valor, which is sent as SqlDbType.Decimal and read back with toDecimal.
        /// </summary>
        public int Valor;
        public int DataAlteracao;
        public int Status;
        public int Produto__Ide;
        public int AutoIncluir;
        public int PermiteRemover;
        public int QtdeMin;
        public int SaveWeb;
        /// <summary>
        /// Nested record that fillJoin and buildIndexJoin use to read the joined classification
        /// columns from the same row as the Adicional columns.
        /// </summary>
        public Classificacao_MercadologicaCoreDR ClassificacaoMercadologicaDR = new Classificacao_MercadologicaCoreDR();
        public ProdutoCoreDR ProdutoAdicionalDR = new ProdutoCoreDR();
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
            
        /// <summary>
        /// Key condition on Ide, built with the same equality helper that allUpdateValues applies
        /// to every column.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        // Retorna um array com os parametros para o commando SQL
        public override SqlParameter[] getParameters(Adicional obj)
        {
            // Each SqlDbType has to agree with the reader conversion fill uses for that column:
            // UniqueIdentifier with toGuid, Bit with toBool, Decimal with toDecimal, DateTime with
            // toDateTime, VarChar with toString and Int with toInt. The array holds 20 parameters,
            // one per column field including Id, and each name comes from SqlFilter.get, the same
            // call that produces the insert placeholders.
            SqlParameter[] arr = new SqlParameter[]{                                        
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Adicional__Ide), SqlDbType.UniqueIdentifier, obj.Adicional__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Adicional__Codigo), SqlDbType.VarChar, obj.Adicional__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => SolicitarObservacao), SqlDbType.Bit, obj.SolicitarObservacao),
            SqlDbParameter.create(SqlFilter.get(() => SolicitarQtde), SqlDbType.Bit, obj.SolicitarQtde),
            SqlDbParameter.create(SqlFilter.get(() => Ordem), SqlDbType.Int, obj.Ordem),
            SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
            SqlDbParameter.create(SqlFilter.get(() => Id), SqlDbType.Int, obj.Id),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Codigo), SqlDbType.VarChar, obj.Produto__Codigo),
            SqlDbParameter.create(SqlFilter.get(() => ClassificacaoMercadologica__Ide), SqlDbType.UniqueIdentifier, obj.ClassificacaoMercadologica__Ide),
            SqlDbParameter.create(SqlFilter.get(() => TipoAdc), SqlDbType.Int, obj.TipoAdc),
            SqlDbParameter.create(SqlFilter.get(() => QtdeMax), SqlDbType.Int, obj.QtdeMax),
            SqlDbParameter.create(SqlFilter.get(() => Valor), SqlDbType.Decimal, obj.Valor),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => AutoIncluir), SqlDbType.Bit, obj.AutoIncluir),
            SqlDbParameter.create(SqlFilter.get(() => PermiteRemover), SqlDbType.Bit, obj.PermiteRemover),
            SqlDbParameter.create(SqlFilter.get(() => QtdeMin), SqlDbType.Int, obj.QtdeMin),
            SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
            };
            return arr;
        }

        // Retorna os campos do insert. Ex.: campo1, campo2, campo3
        public override string allInsert()
        {
            // Column list for INSERT. SQL pairs it with allInsertValues by position, so both must
            // keep the same 19 columns in the same order. For example, Produto__Codigo is eighth
            // in each list, and a column added to only one list would shift every value after it.
            return $@"
                    {SqlField.onlyField(() => Ide)},                    
                    {SqlField.onlyField(() => Adicional__Ide)},
                    {SqlField.onlyField(() => Adicional__Codigo)},
                    {SqlField.onlyField(() => SolicitarObservacao)},
                    {SqlField.onlyField(() => SolicitarQtde)},
                    {SqlField.onlyField(() => Ordem)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Produto__Codigo)},
                    {SqlField.onlyField(() => ClassificacaoMercadologica__Ide)},
                    {SqlField.onlyField(() => TipoAdc)},
                    {SqlField.onlyField(() => QtdeMax)},
                    {SqlField.onlyField(() => Valor)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => AutoIncluir)},
                    {SqlField.onlyField(() => PermiteRemover)},
                    {SqlField.onlyField(() => QtdeMin)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        // Retorna os valores usados na operacao insert 
        public override string allInsertValues()
        {
            // Placeholders come from SqlFilter.get, the same call getParameters uses to name each
            // parameter, so every placeholder here has a parameter in that array.
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Adicional__Ide)},
                    {SqlFilter.get(() => Adicional__Codigo)},
                    {SqlFilter.get(() => SolicitarObservacao)},
                    {SqlFilter.get(() => SolicitarQtde)},
                    {SqlFilter.get(() => Ordem)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Produto__Codigo)},
                    {SqlFilter.get(() => ClassificacaoMercadologica__Ide)},
                    {SqlFilter.get(() => TipoAdc)},
                    {SqlFilter.get(() => QtdeMax)},
                    {SqlFilter.get(() => Valor)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => AutoIncluir)},
                    {SqlFilter.get(() => PermiteRemover)},
                    {SqlFilter.get(() => QtdeMin)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }

        // Retorna os valores usados na operacao update
        public override string allUpdateValues()
        {
            // SET list for UPDATE. It assigns all 19 insert columns, Ide included, using the same
            // fragment that PK returns for Ide.
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Adicional__Ide)},
                    {SqlFilter.equalOnlyField(() => Adicional__Codigo)},
                    {SqlFilter.equalOnlyField(() => SolicitarObservacao)},
                    {SqlFilter.equalOnlyField(() => SolicitarQtde)},
                    {SqlFilter.equalOnlyField(() => Ordem)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Produto__Codigo)},
                    {SqlFilter.equalOnlyField(() => ClassificacaoMercadologica__Ide)},
                    {SqlFilter.equalOnlyField(() => TipoAdc)},
                    {SqlFilter.equalOnlyField(() => QtdeMax)},
                    {SqlFilter.equalOnlyField(() => Valor)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => AutoIncluir)},
                    {SqlFilter.equalOnlyField(() => PermiteRemover)},
                    {SqlFilter.equalOnlyField(() => QtdeMin)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
            
        // Cria um objeto de acordo com os campos do DataReader.
        // Considera que o datareader possui todos os campos de uma tabela.
        public override Adicional fill(SqlDataReader dr)
        {
            // A new entity is built on each call. Each read goes through an ordinal set by
            // buildIndex, and the extension chosen per column matches the type declared for it in
            // getParameters.
            Adicional obj = new Adicional();
            obj.Ide = dr.toGuid(Ide);
            obj.Adicional__Ide = dr.toGuid(Adicional__Ide);
            obj.Adicional__Codigo = dr.toString(Adicional__Codigo);
            obj.SolicitarObservacao = dr.toBool(SolicitarObservacao);
            obj.SolicitarQtde = dr.toBool(SolicitarQtde);
            obj.Ordem = dr.toInt(Ordem);
            obj.Tipo = dr.toInt(Tipo);
            obj.Id = dr.toInt(Id);
            obj.Produto__Codigo = dr.toString(Produto__Codigo);
            obj.ClassificacaoMercadologica__Ide = dr.toGuid(ClassificacaoMercadologica__Ide);
            obj.TipoAdc = dr.toInt(TipoAdc);
            obj.QtdeMax = dr.toInt(QtdeMax);
            obj.Valor = dr.toDecimal(Valor);
            // DataAlteracao is read from the reader like any other column; nothing in this class
            // sets it to the current time.
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.AutoIncluir = dr.toBool(AutoIncluir);
            obj.PermiteRemover = dr.toBool(PermiteRemover);
            obj.QtdeMin = dr.toInt(QtdeMin);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }

        // Cria um objeto de acordo com os campos do DataReader.
        // Considera que o datareader possui todos os campos de uma tabela.
        public override Adicional fillJoin(SqlDataReader dr)
        {
            // Reads the Adicional columns first, then the classification columns from the same
            // row. Both sets of ordinals must already exist, which buildIndexJoin provides. Only
            // ClassificacaoMercadologica is attached to the entity here.
            Adicional obj = fill(dr);
            obj.ClassificacaoMercadologica=ClassificacaoMercadologicaDR.fillJoin(dr);
            return obj;
        }

        // Contrói os campos de index a partir de um DataReader
        public override void buildIndex(SqlDataReader dr,string alias=null)
        {
            // Each getIndex call resolves one column in dr and overwrites the ordinal kept from
            // any earlier reader. alias is forwarded unchanged to every lookup, and allFields
            // takes the same optional alias when it builds the select list.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Adicional__Ide = SqlFunction.getIndex(() => Adicional__Ide, dr, alias);
            Adicional__Codigo = SqlFunction.getIndex(() => Adicional__Codigo, dr, alias);
            SolicitarObservacao = SqlFunction.getIndex(() => SolicitarObservacao, dr, alias);
            SolicitarQtde = SqlFunction.getIndex(() => SolicitarQtde, dr, alias);
            Ordem = SqlFunction.getIndex(() => Ordem, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Produto__Codigo = SqlFunction.getIndex(() => Produto__Codigo, dr, alias);
            ClassificacaoMercadologica__Ide = SqlFunction.getIndex(() => ClassificacaoMercadologica__Ide, dr, alias);
            TipoAdc = SqlFunction.getIndex(() => TipoAdc, dr, alias);
            QtdeMax = SqlFunction.getIndex(() => QtdeMax, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            AutoIncluir = SqlFunction.getIndex(() => AutoIncluir, dr, alias);
            PermiteRemover = SqlFunction.getIndex(() => PermiteRemover, dr, alias);
            QtdeMin = SqlFunction.getIndex(() => QtdeMin, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }

        // Contrói os campos de index a partir de um DataReader
        public override void buildIndexJoin(SqlDataReader dr,string alias=null)
        {
            // Sets this record's ordinals before the classification record's, mirroring the order
            // in which fillJoin reads them.
            buildIndex(dr, alias);
            // No alias is forwarded here, so the alias argument affects only the Adicional
            // columns, not the joined ones.
            ClassificacaoMercadologicaDR.buildIndexJoin(dr);
        }

        // Retorna os campos do select no formato campo1, campo2, campo3
        public override string allFields(string alias = null)
        {
            // Select list of all 20 column fields, each built with the optional alias. Unlike the
            // insert and update lists it includes Id, so fill has a column for every property it
            // sets.
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Adicional__Ide, alias)},
                {SqlField.get(() => Adicional__Codigo, alias)},
                {SqlField.get(() => SolicitarObservacao, alias)},
                {SqlField.get(() => SolicitarQtde, alias)},
                {SqlField.get(() => Ordem, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Produto__Codigo, alias)},
                {SqlField.get(() => ClassificacaoMercadologica__Ide, alias)},
                {SqlField.get(() => TipoAdc, alias)},
                {SqlField.get(() => QtdeMax, alias)},
                {SqlField.get(() => Valor, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => AutoIncluir, alias)},
                {SqlField.get(() => PermiteRemover, alias)},
                {SqlField.get(() => QtdeMin, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }

        /// <summary>
        /// Bare table name, kept apart from TABLE_ALIAS, which adds an alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Adicional";

        /// <summary>
        /// Table reference in FROM-clause form, aliasing Adicional as AdicionalCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Adicional AS AdicionalCoreDR";
    }

}
