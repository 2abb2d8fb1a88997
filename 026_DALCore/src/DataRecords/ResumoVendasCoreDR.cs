using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
	public class ResumoVendasCoreDR : DataRecord<ResumoVendas>
	{	
		/*Campos de ResumoVendas*/
        public Int32 Ide;
        /// <summary>
        /// The Int32 fields hold column ordinals in the current reader, set by buildIndex, not row
        /// values. The lambdas below use only each field's name as the column and parameter name,
        /// so renaming a field renames the column it maps to.
        /// </summary>
        public Int32 Id;
        public Int32 DataAlteracao;
        public Int32 Data;
        public Int32 Filial;
        public Int32 TotalFinalVendas;
        public Int32 TotalCustoVendas;
        public Int32 TotalVendasDia;
        public Int32 TotalItensDia;
        public Int32 Status;
        /*PK*/
		public override string PK
		{
			get
			{
				// The record is identified by Ide alone. Id and Filial are not part of this key.
				return SqlFilter.equalOnlyField(() => Ide);
			}
		}

		/*DataAlteracao*/
		public override string DataAlteracaoForSave
		{
			get
			{
				// The save filter compares DataAlteracao using the less-than form, unlike PK,
				// which uses equality.
				return SqlFilter.lessOnlyField(() => DataAlteracao);
			}
		}

        /*  Função  : GetParameters
         *  Objetivo: Retorna parametros para o insert ou update
         *  Criação : gerado pelo esqueleto
         */
		public override SqlParameter[] getParameters(ResumoVendas obj)
		{
		    // Parameter names come from SqlFilter.get on the field names, so they line up with the
		    // placeholders in allInsertValues and allUpdateValues. Ide is sent as a
		    // UniqueIdentifier, and the totals and TotalItensDia as Decimal.
		    var param = new[]
		    {		                      
			    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Id), SqlDbType.Int, obj.Id),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => Filial), SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => TotalFinalVendas), SqlDbType.Decimal, obj.TotalFinalVendas),
                SqlDbParameter.create(SqlFilter.get(() => TotalCustoVendas), SqlDbType.Decimal, obj.TotalCustoVendas),
                SqlDbParameter.create(SqlFilter.get(() => TotalVendasDia), SqlDbType.Int, obj.TotalVendasDia),
                SqlDbParameter.create(SqlFilter.get(() => TotalItensDia), SqlDbType.Decimal, obj.TotalItensDia),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status)
            };
            
            return param;
        }
        /*			 	
		 *  Função : AllInsert - include no insert(SqlField)
		 *  Objetivo: Função que retorna todos os campos do insert durante o processó de salvar
		 *  Criação : gerado pelo esqueleto
		 */
		public override string allInsert()
		{
			// Columns are listed by position, so this order must match allInsertValues exactly. A
			// column added here without its placeholder there, or in a different place, shifts
			// every value after it.
			return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Id) + @",
                    " + SqlField.onlyField(() => Data) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => Filial) + @",
                    " + SqlField.onlyField(() => TotalFinalVendas) + @",
                    " + SqlField.onlyField(() => TotalCustoVendas) + @",
                    " + SqlField.onlyField(() => TotalVendasDia) + @",
                    " + SqlField.onlyField(() => TotalItensDia) + @",
                    " + SqlField.onlyField(() => Status);			
		}
	
	
		/*			 	
		 *  Função: AllInsert - #DadosInsert# (SqlFilter)
		 *  Objetivo: Função que retorna todos os campos de valores para o insert durante o processó de salvar
		 *  Criação : gerado pelo esqueleto
		 */
		public override string allInsertValues()
		{
			// These placeholders come from the same SqlFilter.get names used in getParameters.
			// Every placeholder needs a parameter of that name, and the order must match
			// allInsert.
			return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Id) + @",
                    " + SqlFilter.get(() => Data) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => Filial) + @",
                    " + SqlFilter.get(() => TotalFinalVendas) + @",
                    " + SqlFilter.get(() => TotalCustoVendas) + @",
                    " + SqlFilter.get(() => TotalVendasDia) + @",
                    " + SqlFilter.get(() => TotalItensDia) + @",
                    " + SqlFilter.get(() => Status);
		}

	
		/*			 	
		 *  Função : AllUpdate - #DadosUpdate# (SqlFilter)
		 *  Objetivo: Função que retorna todos os campos do update durante o processó de salvar
		 *  Criação : gerado pelo esqueleto
		 */
		public override string allUpdateValues()
		{
			// Assignments are paired by name, so the order can differ from the insert lists. Ide
			// is also assigned here, and the row is keyed by Ide through PK.
			return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Id) + @",
                    " + SqlFilter.equalOnlyField(() => Data) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @",
                    " + SqlFilter.equalOnlyField(() => Filial) + @",
                    " + SqlFilter.equalOnlyField(() => TotalFinalVendas) + @",
                    " + SqlFilter.equalOnlyField(() => TotalCustoVendas) + @",
                    " + SqlFilter.equalOnlyField(() => TotalItensDia) + @",
                    " + SqlFilter.equalOnlyField(() => TotalVendasDia) + @"
                    ";			
		}
		
		/*		
		 * Função: Função que preenche e retorna o dominio no processo do data record		 
		 * Criação : gerado pelo esqueleto
		 */
		public override ResumoVendas fill(SqlDataReader dr)
		{
			// Call this only after buildIndex has run on the same reader. Before that, each field
			// is still zero and would read column 0 for every property.
			var obj = new ResumoVendas();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Data = dr.toDateTime(Data);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
			obj.Filial = dr.toInt(Filial);
			obj.TotalFinalVendas = dr.toDecimal(TotalFinalVendas);
			obj.TotalCustoVendas = dr.toDecimal(TotalCustoVendas);
            obj.TotalVendasDia = dr.toInt(TotalVendasDia);
			obj.TotalItensDia = dr.toDecimal(TotalItensDia);

			return obj;
		}

        public override ResumoVendas fillJoin(SqlDataReader dr)
		{
			// This record has no joined records of its own, so a join row reads the same columns
			// as a plain row.
			var obj = fill(dr);
			return obj;
		}
        /*
         * Função: Cria o indice do DataRecord        
         * Criação : gerado pelo esqueleto
         */
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			// Each lookup is by column name, with the alias when one is given. A column missing
			// from the select list fails here instead of in fill.
			Ide = SqlFunction.getIndex(() => Ide, dr, alias);
			Id  = SqlFunction.getIndex(() => Id, dr, alias);
			Data = SqlFunction.getIndex(() => Data, dr, alias);
			DataAlteracao  = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
			Status  = SqlFunction.getIndex(() => Status, dr, alias);
			Filial  = SqlFunction.getIndex(() => Filial, dr, alias);
			TotalFinalVendas  = SqlFunction.getIndex(() => TotalFinalVendas, dr, alias);
			TotalCustoVendas  = SqlFunction.getIndex(() => TotalCustoVendas, dr, alias);
			TotalVendasDia  = SqlFunction.getIndex(() => TotalVendasDia, dr, alias);
			TotalItensDia  = SqlFunction.getIndex(() => TotalItensDia, dr, alias);						
		}

		/*
		 * Função     : AllFields
		 * Objetivo   : Função que retorna todos os campos do select 
		 * Criação    : gerado pelo esqueleto
		 */        
		public override string allFields(string alias = null)
		{			
			// When alias is set, it qualifies every column, so buildIndex must get the same alias
			// to find them. The order here does not matter to buildIndex, since lookup is by name.
			return @"
                    " + SqlField.get(() => Ide, alias) + @",
                    " + SqlField.get(() => Id, alias) + @",
                    " + SqlField.get(() => Data, alias) + @",
                    " + SqlField.get(() => DataAlteracao, alias) + @",
                    " + SqlField.get(() => Status, alias) + @",
                    " + SqlField.get(() => Filial, alias) + @",
                    " + SqlField.get(() => TotalFinalVendas, alias) + @",
                    " + SqlField.get(() => TotalCustoVendas, alias) + @",
                    " + SqlField.get(() => TotalItensDia, alias) + @",
                    " + SqlField.get(() => TotalVendasDia, alias);
		}
		
		/*
		 * Função     : BuildIndexJoin
		 * Objetivo   : Função que atribui os indices do join do DataRecord 
		 * Criação    : gerado pelo esqueleto
		 */
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{
			// Join indexing is the same as plain indexing with the join's alias.
			this.buildIndex(dr, alias);						
		}

        /*        
         * Função: Retorna o nome da tabela       
         * Criação : gerado pelo esqueleto
         */
		public override string TABLE_NAME => "ResumoVendas";

		/*
		 * Função: Retorna o nome da tabela com apelido para join
		 * Criação : gerado pelo esqueleto
		 */
		public override string TABLE_ALIAS => "ResumoVendas AS ResumoVendasCoreDR";
	}
} 
