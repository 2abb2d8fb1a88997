/*
 * Maps Funcionario rows between SQL Server and the Funcionario entity for the DataRecord base
 * class. On the write side it builds the INSERT column and VALUES lists, the UPDATE SET list, the
 * key and DataAlteracao conditions, and a typed SqlParameter array. On the read side it works in
 * two phases. A build call first resolves column ordinals on a SqlDataReader and stores them in
 * the int fields. A fill call then reads each row through those stored ordinals. Those fields are
 * instance state shared by every method, so each build call must match the reader and the fill
 * that follows it. Joined reads hand the Caixa, Veiculo and permission-group columns to child
 * record objects, which keep their own ordinals.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Models.View.FuncionarioViewModels;
using System.Data.SqlClient;
using Entity;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Every build method overwrites some of the int fields, and every fill method trusts whatever
    /// values are there. One instance should not serve two differently shaped readers at once.
    /// After a narrow build (the view or mobile variants), the fields it skips still hold ordinals
    /// from an earlier reader, or 0 if none was ever built.
    /// </summary>
    public class FuncionarioCoreDR: DataRecord<Funcionario>
	{
		/// <summary>
		/// Bare table name handed to the base class. It differs from TABLE_ALIAS, which also
		/// carries an AS clause.
		/// </summary>
		public override string TABLE_NAME  { get; } = "Funcionario";
		/// <summary>
		/// Table reference with an AS clause whose alias is the class name. Query text built from
		/// it addresses Funcionario columns through that alias.
		/// </summary>
		public override string TABLE_ALIAS { get; } = "Funcionario AS FuncionarioCoreDR";
		/// <summary>
		/// Child record for the related Caixa row. buildIndexJoin resolves its ordinals, and
		/// fillJoin stores its result in obj.CaixaPadrao. Each FuncionarioCoreDR creates its own
		/// child instances, so their ordinal state is never shared with another Funcionario record.
		/// </summary>
		public CaixaCoreDR CaixaDR = new CaixaCoreDR();
		/// <summary>
		/// Child record whose fill result becomes obj.Veiculo in fillJoin. buildIndexJoin builds
		/// its ordinals with no alias argument.
		/// </summary>
		public VeiculoCoreDR VeiculoDR = new VeiculoCoreDR();
		/// <summary>
		/// Child record whose fill result becomes obj.Permissao_Grupo in fillJoin. Its ordinals are
		/// built without an alias, like the other join children.
		/// </summary>
		public Permissao_GrupoCoreDR Permissao_GrupoDR = new Permissao_GrupoCoreDR();
		/// <summary>
		/// Constructed eagerly with every FuncionarioCoreDR, like the child records above. Within
		/// this class, only CaixaDR, VeiculoDR and Permissao_GrupoDR take part in buildIndexJoin
		/// and fillJoin.
		/// </summary>
		public FuncionarioFuncaoCoreDR FuncionarioFuncaoDR = new FuncionarioFuncaoCoreDR();
		public FuncionarioSetorCoreDR FuncionarioSetorDR = new FuncionarioSetorCoreDR();
		public JornadaTrabalhoCoreDR JornadaTrabalhoCoreDR = new JornadaTrabalhoCoreDR();
		public FotoCoreDR FotoCoreDR = new FotoCoreDR();
		public SetorCoreDR SetorDR = new SetorCoreDR();


		/// <summary>
		/// Each int from here on holds a reader column ordinal, not data. An int field defaults to
		/// 0, so until a build method runs, every field points at the reader's first column. The
		/// SQL helpers below receive each field as a lambda expression rather than its current
		/// number, so the member itself, not its value, is what they are given.
		/// </summary>
		public int Codigo;
		public int Nome;
		public int Apelido;
		public int Senha;
		public int Endereco;
		public int Num;
		public int Comp;
		public int Bairro;
		public int Cidade;
		public int UF;
		public int CEP;
		public int CPF;
		public int RG;
		public int Telefone;
		public int Cargo;
		public int Liberado;
		public int Vendedor;
		public int Tecnico;
		public int Inativo;
		public int ComissaoVenda;
		public int ComissaoServico;
		public int DescontoMaximo;
		public int AutorizaDesconto;
		public int Caixa_Padrao;
		public int Garcom;
		public int Caixa;
		public int DataAlteracao;
		/// <summary>
		/// Fields ending in __Ide map Guid reference columns. getParameters sends them as
		/// UniqueIdentifier, and fill reads them with toGuid.
		/// </summary>
		public int Veiculo__Ide;
		public int Entregador;
		public int Ide;
		/// <summary>
		/// Id appears only on the read side: fill, buildIndex, allFields and
		/// buildForMobileViewModel. It is absent from getParameters, allInsert, allInsertValues and
		/// allUpdateValues, so no save written through this class supplies it.
		/// </summary>
		public int Id;
		public int Permissao_Grupo__Ide;
		public int Status;
		public int Linhas;
		public int Theme;
		public int DefaultShortcutData;
		public int ExibirAgendaInicial;
		public int TemplateDigital;
		public int IdMercos;
		public int UserMercos;
		public int Nascimento;
		public int Sexo;
		public int Pis;
		public int TituloEleitor;
		public int Cnh;
		public int CnhCategoria;
		public int CnhValidade;
		public int Ctps;
		public int CtpsSerie;
		public int CtpsUf;
		public int Email;
		public int FormaPagamentoSalario;
		public int BancoSalario;
		public int TipoContaSalario;
		public int AgenciaSalario;
		public int ContaSalario;
		public int CartaoPonto;
		public int FuncionarioFuncao__Ide;		
		public int FuncionarioSetor__Ide;
		public int JornadaTrabalho__Ide;
		public int PrivateTokenGalnoVia;
		public int SaveWeb;
		public int Foto__RelacionadoIde;
		public int ComissaoVendaVendedor2;
		public int ComissaoServicoVendedor2;
		public int Vendedor2Preferencial__Ide;		
		public int Caixa__Ide;
		public int Setor__Ide;


        /// <summary>
        /// Builds one typed parameter per written column from obj: 67 parameters, covering every
        /// field except Id. Each parameter's name comes from SqlFilter.get on the field. That is
        /// the same call allInsertValues and the base filters make for that field, so placeholders
        /// and parameters line up only while every list names the same fields.
        /// </summary>
        public override SqlParameter[] getParameters(Funcionario obj)
        {
			// The SqlDbType chosen per entry fixes how each value is sent. Text fields go as
			// VarChar and flags as Bit. Commissions and DescontoMaximo go as Decimal. Ide,
			// PrivateTokenGalnoVia and the __Ide references go as UniqueIdentifier. DataAlteracao,
			// Nascimento and CnhValidade go as DateTime, and the integer fields as Int. Changing a
			// property type on Funcionario needs a matching change here and in the toX call in
			// fill.
			SqlParameter[] parameters = {
			
				SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.Int  			, obj.Codigo),
				SqlDbParameter.create(SqlFilter.get(() => Nome), System.Data.SqlDbType.VarChar  			, obj.Nome),
				SqlDbParameter.create(SqlFilter.get(() => Apelido), System.Data.SqlDbType.VarChar  			, obj.Apelido),
				SqlDbParameter.create(SqlFilter.get(() => Senha), System.Data.SqlDbType.VarChar  			, obj.Senha),
				SqlDbParameter.create(SqlFilter.get(() => Endereco), System.Data.SqlDbType.VarChar  			, obj.Endereco),
				SqlDbParameter.create(SqlFilter.get(() => Num), System.Data.SqlDbType.VarChar  			, obj.Num),
				SqlDbParameter.create(SqlFilter.get(() => Comp), System.Data.SqlDbType.VarChar  			, obj.Comp),
				SqlDbParameter.create(SqlFilter.get(() => Bairro), System.Data.SqlDbType.VarChar  			, obj.Bairro),
				SqlDbParameter.create(SqlFilter.get(() => Cidade), System.Data.SqlDbType.VarChar  			, obj.Cidade),
				SqlDbParameter.create(SqlFilter.get(() => UF), System.Data.SqlDbType.VarChar  			, obj.UF),
				SqlDbParameter.create(SqlFilter.get(() => CEP), System.Data.SqlDbType.VarChar  			, obj.CEP),
				SqlDbParameter.create(SqlFilter.get(() => CPF), System.Data.SqlDbType.VarChar  			, obj.CPF),
				SqlDbParameter.create(SqlFilter.get(() => RG), System.Data.SqlDbType.VarChar  			, obj.RG),
				SqlDbParameter.create(SqlFilter.get(() => Telefone), System.Data.SqlDbType.VarChar  			, obj.Telefone),
				SqlDbParameter.create(SqlFilter.get(() => Cargo), System.Data.SqlDbType.VarChar  			, obj.Cargo),
				SqlDbParameter.create(SqlFilter.get(() => Liberado), System.Data.SqlDbType.Bit  			, obj.Liberado),
				SqlDbParameter.create(SqlFilter.get(() => Vendedor), System.Data.SqlDbType.Bit  			, obj.Vendedor),
				SqlDbParameter.create(SqlFilter.get(() => Tecnico), System.Data.SqlDbType.Bit  			, obj.Tecnico),
				SqlDbParameter.create(SqlFilter.get(() => Inativo), System.Data.SqlDbType.Bit  			, obj.Inativo),
				SqlDbParameter.create(SqlFilter.get(() => ComissaoVenda), System.Data.SqlDbType.Decimal  			, obj.ComissaoVenda),
				SqlDbParameter.create(SqlFilter.get(() => ComissaoServico), System.Data.SqlDbType.Decimal  			, obj.ComissaoServico),
				SqlDbParameter.create(SqlFilter.get(() => DescontoMaximo), System.Data.SqlDbType.Decimal  			, obj.DescontoMaximo),
				SqlDbParameter.create(SqlFilter.get(() => AutorizaDesconto), System.Data.SqlDbType.Bit  			, obj.AutorizaDesconto),
				SqlDbParameter.create(SqlFilter.get(() => Caixa_Padrao), System.Data.SqlDbType.Int  			, obj.Caixa_Padrao),
				SqlDbParameter.create(SqlFilter.get(() => Garcom), System.Data.SqlDbType.Bit  			, obj.Garcom),
				SqlDbParameter.create(SqlFilter.get(() => Caixa), System.Data.SqlDbType.Bit  			, obj.Caixa),
				SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime  			, obj.DataAlteracao),
				SqlDbParameter.create(SqlFilter.get(() => Veiculo__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.Veiculo__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Entregador), System.Data.SqlDbType.Bit  			, obj.Entregador),
				SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.Ide),
				SqlDbParameter.create(SqlFilter.get(() => Permissao_Grupo__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.Permissao_Grupo__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int  			, obj.Status),
				SqlDbParameter.create(SqlFilter.get(() => Linhas), System.Data.SqlDbType.Int  			, obj.Linhas),
				SqlDbParameter.create(SqlFilter.get(() => Theme), System.Data.SqlDbType.Int  			, obj.Theme),
				SqlDbParameter.create(SqlFilter.get(() => DefaultShortcutData), System.Data.SqlDbType.Int  			, obj.DefaultShortcutData),
				SqlDbParameter.create(SqlFilter.get(() => ExibirAgendaInicial), System.Data.SqlDbType.Bit  			, obj.ExibirAgendaInicial),
				SqlDbParameter.create(SqlFilter.get(() => TemplateDigital), System.Data.SqlDbType.VarChar  			, obj.TemplateDigital),
				SqlDbParameter.create(SqlFilter.get(() => IdMercos), System.Data.SqlDbType.Int  			, obj.IdMercos),
				SqlDbParameter.create(SqlFilter.get(() => UserMercos), System.Data.SqlDbType.VarChar  			, obj.UserMercos),
				SqlDbParameter.create(SqlFilter.get(() => Nascimento), System.Data.SqlDbType.DateTime  			, obj.Nascimento),
				SqlDbParameter.create(SqlFilter.get(() => Sexo), System.Data.SqlDbType.Int  			, obj.Sexo),
				SqlDbParameter.create(SqlFilter.get(() => Pis), System.Data.SqlDbType.VarChar  			, obj.Pis),
				SqlDbParameter.create(SqlFilter.get(() => TituloEleitor), System.Data.SqlDbType.VarChar  			, obj.TituloEleitor),
				SqlDbParameter.create(SqlFilter.get(() => Cnh), System.Data.SqlDbType.VarChar  			, obj.Cnh),
				SqlDbParameter.create(SqlFilter.get(() => CnhCategoria), System.Data.SqlDbType.VarChar  			, obj.CnhCategoria),
				SqlDbParameter.create(SqlFilter.get(() => CnhValidade), System.Data.SqlDbType.DateTime  			, obj.CnhValidade),
				SqlDbParameter.create(SqlFilter.get(() => Ctps), System.Data.SqlDbType.VarChar  			, obj.Ctps),
				SqlDbParameter.create(SqlFilter.get(() => CtpsSerie), System.Data.SqlDbType.VarChar  			, obj.CtpsSerie),
				SqlDbParameter.create(SqlFilter.get(() => CtpsUf), System.Data.SqlDbType.VarChar  			, obj.CtpsUf),
				SqlDbParameter.create(SqlFilter.get(() => Email), System.Data.SqlDbType.VarChar  			, obj.Email),
				SqlDbParameter.create(SqlFilter.get(() => FormaPagamentoSalario), System.Data.SqlDbType.Int  			, obj.FormaPagamentoSalario),
				SqlDbParameter.create(SqlFilter.get(() => TipoContaSalario), System.Data.SqlDbType.Int  			, obj.TipoContaSalario),
				SqlDbParameter.create(SqlFilter.get(() => BancoSalario), System.Data.SqlDbType.VarChar  			, obj.BancoSalario),
				SqlDbParameter.create(SqlFilter.get(() => AgenciaSalario), System.Data.SqlDbType.VarChar  			, obj.AgenciaSalario),
				SqlDbParameter.create(SqlFilter.get(() => ContaSalario), System.Data.SqlDbType.VarChar  			, obj.ContaSalario),
				SqlDbParameter.create(SqlFilter.get(() => CartaoPonto), System.Data.SqlDbType.VarChar  			, obj.CartaoPonto),
				SqlDbParameter.create(SqlFilter.get(() => FuncionarioFuncao__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.FuncionarioFuncao__Ide),
				SqlDbParameter.create(SqlFilter.get(() => FuncionarioSetor__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.FuncionarioSetor__Ide),
				SqlDbParameter.create(SqlFilter.get(() => JornadaTrabalho__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.JornadaTrabalho__Ide),
				SqlDbParameter.create(SqlFilter.get(() => PrivateTokenGalnoVia), System.Data.SqlDbType.UniqueIdentifier  			, obj.PrivateTokenGalnoVia),
				SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit  			, obj.SaveWeb),
				SqlDbParameter.create(SqlFilter.get(() => Foto__RelacionadoIde), System.Data.SqlDbType.UniqueIdentifier  			, obj.Foto__RelacionadoIde),
				SqlDbParameter.create(SqlFilter.get(() => ComissaoVendaVendedor2), System.Data.SqlDbType.Decimal  			, obj.ComissaoVendaVendedor2),
				SqlDbParameter.create(SqlFilter.get(() => ComissaoServicoVendedor2), System.Data.SqlDbType.Decimal  			, obj.ComissaoServicoVendedor2),
				SqlDbParameter.create(SqlFilter.get(() => Vendedor2Preferencial__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.Vendedor2Preferencial__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Caixa__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.Caixa__Ide),
				SqlDbParameter.create(SqlFilter.get(() => Setor__Ide), System.Data.SqlDbType.UniqueIdentifier  			, obj.Setor__Ide)

			};
			// A new array is built on every call. A SqlParameter can belong to only one command's
			// collection at a time, so callers must not reuse one array across two live commands.
			return parameters;
        }

		/// <summary>
		/// Key condition exposed to the base class: an equality on the Guid Ide column, not on the
		/// integer Id or Codigo.
		/// </summary>
		public override string PK 
		{ 
			get
			{		   			
				// equalOnlyField is the same helper allUpdateValues uses for each SET entry, so
				// the key text and the Ide SET entry come out in the same form.
				return SqlFilter.equalOnlyField(() => Ide);
			}			    
		}

		/// <summary>
		/// Condition on DataAlteracao, produced by the less-than variant of the field filter rather
		/// than PK's equality variant. Whatever compares against it uses the DataAlteracao value
		/// that getParameters sends as DateTime.
		/// </summary>
		public override string DataAlteracaoForSave 
		{ 
			get
			{		   			
				// Only DataAlteracao is compared here. Changing which column tracks the last
				// change means changing this field, getParameters and fill together.
				return SqlFilter.lessOnlyField(() => DataAlteracao);
			}			    
		}

		/// <summary>
		/// Column list for an INSERT. A column list and its VALUES list pair up by position, so
		/// entries here must stay in the same order and count as allInsertValues. Both have 67
		/// entries and both omit Id.
		/// </summary>
		public override string allInsert()
		{
			// Uses SqlField.onlyField with no alias argument, unlike allFields, which passes the
			// alias to SqlField.get for each column.
			return $@"
                    {SqlField.onlyField(() => Codigo)},
                    {SqlField.onlyField(() => Nome)},
                    {SqlField.onlyField(() => Apelido)},
                    {SqlField.onlyField(() => Senha)},
                    {SqlField.onlyField(() => Endereco)},
                    {SqlField.onlyField(() => Num)},
                    {SqlField.onlyField(() => Comp)},
                    {SqlField.onlyField(() => Bairro)},
                    {SqlField.onlyField(() => Cidade)},
                    {SqlField.onlyField(() => UF)},
                    {SqlField.onlyField(() => CEP)},
                    {SqlField.onlyField(() => CPF)},
                    {SqlField.onlyField(() => RG)},
                    {SqlField.onlyField(() => Telefone)},
                    {SqlField.onlyField(() => Cargo)},
                    {SqlField.onlyField(() => Liberado)},
                    {SqlField.onlyField(() => Vendedor)},
                    {SqlField.onlyField(() => Tecnico)},
                    {SqlField.onlyField(() => Inativo)},
                    {SqlField.onlyField(() => ComissaoVenda)},
                    {SqlField.onlyField(() => ComissaoServico)},
                    {SqlField.onlyField(() => DescontoMaximo)},
                    {SqlField.onlyField(() => AutorizaDesconto)},
                    {SqlField.onlyField(() => Caixa_Padrao)},
                    {SqlField.onlyField(() => Garcom)},
                    {SqlField.onlyField(() => Caixa)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Veiculo__Ide)},
                    {SqlField.onlyField(() => Entregador)},
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Permissao_Grupo__Ide)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Linhas)},
                    {SqlField.onlyField(() => Theme)},
                    {SqlField.onlyField(() => DefaultShortcutData)},
                    {SqlField.onlyField(() => ExibirAgendaInicial)},
                    {SqlField.onlyField(() => TemplateDigital)},
                    {SqlField.onlyField(() => IdMercos)},
                    {SqlField.onlyField(() => UserMercos)},
                    {SqlField.onlyField(() => Nascimento)},
                    {SqlField.onlyField(() => Sexo)},
                    {SqlField.onlyField(() => Pis)},
                    {SqlField.onlyField(() => TituloEleitor)},
                    {SqlField.onlyField(() => Cnh)},
                    {SqlField.onlyField(() => CnhCategoria)},
                    {SqlField.onlyField(() => CnhValidade)},
                    {SqlField.onlyField(() => Ctps)},
                    {SqlField.onlyField(() => CtpsSerie)},
                    {SqlField.onlyField(() => CtpsUf)},
                    {SqlField.onlyField(() => Email)},
                    {SqlField.onlyField(() => FormaPagamentoSalario)},
                    {SqlField.onlyField(() => BancoSalario)},
                    {SqlField.onlyField(() => TipoContaSalario)},
                    {SqlField.onlyField(() => AgenciaSalario)},
                    {SqlField.onlyField(() => ContaSalario)},
                    {SqlField.onlyField(() => CartaoPonto)},
                    {SqlField.onlyField(() => FuncionarioFuncao__Ide)},
                    {SqlField.onlyField(() => FuncionarioSetor__Ide)},
                    {SqlField.onlyField(() => JornadaTrabalho__Ide)},
                    {SqlField.onlyField(() => PrivateTokenGalnoVia)},
                    {SqlField.onlyField(() => SaveWeb)},
                    {SqlField.onlyField(() => Foto__RelacionadoIde)},
                    {SqlField.onlyField(() => ComissaoVendaVendedor2)},
                    {SqlField.onlyField(() => ComissaoServicoVendedor2)},
                    {SqlField.onlyField(() => Vendedor2Preferencial__Ide)},
                    {SqlField.onlyField(() => Caixa__Ide)},
                    {SqlField.onlyField(() => Setor__Ide)}
                    ";		
		}
		
		/// <summary>
		/// Placeholder list for the INSERT VALUES clause. Each entry comes from SqlFilter.get on a
		/// field, the same call getParameters uses to name that field's parameter. A placeholder
		/// added here without a parameter there, or the reverse, leaves a name with no value when
		/// the command runs.
		/// </summary>
		public override string allInsertValues()
		{
			// Order follows allInsert exactly, including BancoSalario before TipoContaSalario.
			// getParameters lists those two the other way round, but its entries are tied by name
			// rather than position.
			return $@"
                    {SqlFilter.get(() => Codigo)},
                    {SqlFilter.get(() => Nome)},
                    {SqlFilter.get(() => Apelido)},
                    {SqlFilter.get(() => Senha)},
                    {SqlFilter.get(() => Endereco)},
                    {SqlFilter.get(() => Num)},
                    {SqlFilter.get(() => Comp)},
                    {SqlFilter.get(() => Bairro)},
                    {SqlFilter.get(() => Cidade)},
                    {SqlFilter.get(() => UF)},
                    {SqlFilter.get(() => CEP)},
                    {SqlFilter.get(() => CPF)},
                    {SqlFilter.get(() => RG)},
                    {SqlFilter.get(() => Telefone)},
                    {SqlFilter.get(() => Cargo)},
                    {SqlFilter.get(() => Liberado)},
                    {SqlFilter.get(() => Vendedor)},
                    {SqlFilter.get(() => Tecnico)},
                    {SqlFilter.get(() => Inativo)},
                    {SqlFilter.get(() => ComissaoVenda)},
                    {SqlFilter.get(() => ComissaoServico)},
                    {SqlFilter.get(() => DescontoMaximo)},
                    {SqlFilter.get(() => AutorizaDesconto)},
                    {SqlFilter.get(() => Caixa_Padrao)},
                    {SqlFilter.get(() => Garcom)},
                    {SqlFilter.get(() => Caixa)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Veiculo__Ide)},
                    {SqlFilter.get(() => Entregador)},
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Permissao_Grupo__Ide)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Linhas)},
                    {SqlFilter.get(() => Theme)},
                    {SqlFilter.get(() => DefaultShortcutData)},
                    {SqlFilter.get(() => ExibirAgendaInicial)},
                    {SqlFilter.get(() => TemplateDigital)},
                    {SqlFilter.get(() => IdMercos)},
                    {SqlFilter.get(() => UserMercos)},
                    {SqlFilter.get(() => Nascimento)},
                    {SqlFilter.get(() => Sexo)},
                    {SqlFilter.get(() => Pis)},
                    {SqlFilter.get(() => TituloEleitor)},
                    {SqlFilter.get(() => Cnh)},
                    {SqlFilter.get(() => CnhCategoria)},
                    {SqlFilter.get(() => CnhValidade)},
                    {SqlFilter.get(() => Ctps)},
                    {SqlFilter.get(() => CtpsSerie)},
                    {SqlFilter.get(() => CtpsUf)},
                    {SqlFilter.get(() => Email)},
                    {SqlFilter.get(() => FormaPagamentoSalario)},
                    {SqlFilter.get(() => BancoSalario)},
                    {SqlFilter.get(() => TipoContaSalario)},
                    {SqlFilter.get(() => AgenciaSalario)},
                    {SqlFilter.get(() => ContaSalario)},
                    {SqlFilter.get(() => CartaoPonto)},
                    {SqlFilter.get(() => FuncionarioFuncao__Ide)},
                    {SqlFilter.get(() => FuncionarioSetor__Ide)},
                    {SqlFilter.get(() => JornadaTrabalho__Ide)},
                    {SqlFilter.get(() => PrivateTokenGalnoVia)},
                    {SqlFilter.get(() => SaveWeb)},
                    {SqlFilter.get(() => Foto__RelacionadoIde)},
                    {SqlFilter.get(() => ComissaoVendaVendedor2)},
                    {SqlFilter.get(() => ComissaoServicoVendedor2)},
                    {SqlFilter.get(() => Vendedor2Preferencial__Ide)},
                    {SqlFilter.get(() => Caixa__Ide)},
                    {SqlFilter.get(() => Setor__Ide)}
                    ";		
		}
		
		/// <summary>
		/// SET list for an UPDATE: one equalOnlyField entry per written column, 67 in all with Id
		/// excluded. Ide appears both here and in PK, so the key column is also part of the
		/// assigned set.
		/// </summary>
		public override string allUpdateValues() 
		{
			// A field added to the entity must be added here, to allInsert, allInsertValues and
			// getParameters together. A field missing from only this list would be inserted but
			// never updated.
			return $@"
                    {SqlFilter.equalOnlyField(() => Codigo)},
                    {SqlFilter.equalOnlyField(() => Nome)},
                    {SqlFilter.equalOnlyField(() => Apelido)},
                    {SqlFilter.equalOnlyField(() => Senha)},
                    {SqlFilter.equalOnlyField(() => Endereco)},
                    {SqlFilter.equalOnlyField(() => Num)},
                    {SqlFilter.equalOnlyField(() => Comp)},
                    {SqlFilter.equalOnlyField(() => Bairro)},
                    {SqlFilter.equalOnlyField(() => Cidade)},
                    {SqlFilter.equalOnlyField(() => UF)},
                    {SqlFilter.equalOnlyField(() => CEP)},
                    {SqlFilter.equalOnlyField(() => CPF)},
                    {SqlFilter.equalOnlyField(() => RG)},
                    {SqlFilter.equalOnlyField(() => Telefone)},
                    {SqlFilter.equalOnlyField(() => Cargo)},
                    {SqlFilter.equalOnlyField(() => Liberado)},
                    {SqlFilter.equalOnlyField(() => Vendedor)},
                    {SqlFilter.equalOnlyField(() => Tecnico)},
                    {SqlFilter.equalOnlyField(() => Inativo)},
                    {SqlFilter.equalOnlyField(() => ComissaoVenda)},
                    {SqlFilter.equalOnlyField(() => ComissaoServico)},
                    {SqlFilter.equalOnlyField(() => DescontoMaximo)},
                    {SqlFilter.equalOnlyField(() => AutorizaDesconto)},
                    {SqlFilter.equalOnlyField(() => Caixa_Padrao)},
                    {SqlFilter.equalOnlyField(() => Garcom)},
                    {SqlFilter.equalOnlyField(() => Caixa)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Veiculo__Ide)},
                    {SqlFilter.equalOnlyField(() => Entregador)},
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Permissao_Grupo__Ide)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Linhas)},
                    {SqlFilter.equalOnlyField(() => Theme)},
                    {SqlFilter.equalOnlyField(() => DefaultShortcutData)},
                    {SqlFilter.equalOnlyField(() => ExibirAgendaInicial)},
                    {SqlFilter.equalOnlyField(() => TemplateDigital)},
                    {SqlFilter.equalOnlyField(() => IdMercos)},
                    {SqlFilter.equalOnlyField(() => UserMercos)},
                    {SqlFilter.equalOnlyField(() => Nascimento)},
                    {SqlFilter.equalOnlyField(() => Sexo)},
                    {SqlFilter.equalOnlyField(() => Pis)},
                    {SqlFilter.equalOnlyField(() => TituloEleitor)},
                    {SqlFilter.equalOnlyField(() => Cnh)},
                    {SqlFilter.equalOnlyField(() => CnhCategoria)},
                    {SqlFilter.equalOnlyField(() => CnhValidade)},
                    {SqlFilter.equalOnlyField(() => Ctps)},
                    {SqlFilter.equalOnlyField(() => CtpsSerie)},
                    {SqlFilter.equalOnlyField(() => CtpsUf)},
                    {SqlFilter.equalOnlyField(() => Email)},
                    {SqlFilter.equalOnlyField(() => FormaPagamentoSalario)},
                    {SqlFilter.equalOnlyField(() => BancoSalario)},
                    {SqlFilter.equalOnlyField(() => TipoContaSalario)},
                    {SqlFilter.equalOnlyField(() => AgenciaSalario)},
                    {SqlFilter.equalOnlyField(() => ContaSalario)},
                    {SqlFilter.equalOnlyField(() => CartaoPonto)},
                    {SqlFilter.equalOnlyField(() => FuncionarioFuncao__Ide)},
                    {SqlFilter.equalOnlyField(() => FuncionarioSetor__Ide)},
                    {SqlFilter.equalOnlyField(() => JornadaTrabalho__Ide)},
                    {SqlFilter.equalOnlyField(() => PrivateTokenGalnoVia)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)},
                    {SqlFilter.equalOnlyField(() => Foto__RelacionadoIde)},
                    {SqlFilter.equalOnlyField(() => ComissaoVendaVendedor2)},
                    {SqlFilter.equalOnlyField(() => ComissaoServicoVendedor2)},
                    {SqlFilter.equalOnlyField(() => Vendedor2Preferencial__Ide)},
                    {SqlFilter.equalOnlyField(() => Caixa__Ide)},
                    {SqlFilter.equalOnlyField(() => Setor__Ide)}
                    ";
		}

		/// <summary>
		/// Builds a Funcionario from the current row using the ordinals left by buildIndex or
		/// buildIndexJoin. It reads all 68 mapped columns, Id included, so the reader must carry
		/// every column that allFields lists. DBNull handling is whatever the toInt, toString,
		/// toBool, toDecimal, toDateTime and toGuid extension methods do.
		/// </summary>
		public override Funcionario fill(SqlDataReader dr)
		{                                     		       
			// A fresh object per call, so each row yields its own Funcionario.
			var obj = new Funcionario();
			// For example, if buildIndex resolved Codigo to 0 and Nome to 1, these two lines read
			// column 0 as an int and column 1 as a string. A field left at its default 0 would
			// read column 0 instead.
			obj.Codigo                   = dr.toInt(Codigo);
			obj.Nome                     = dr.toString(Nome);
			obj.Apelido                  = dr.toString(Apelido);
			obj.Senha                    = dr.toString(Senha);
			obj.Endereco                 = dr.toString(Endereco);
			obj.Num                      = dr.toString(Num);
			obj.Comp                     = dr.toString(Comp);
			obj.Bairro                   = dr.toString(Bairro);
			obj.Cidade                   = dr.toString(Cidade);
			obj.UF                       = dr.toString(UF);
			obj.CEP                      = dr.toString(CEP);
			obj.CPF                      = dr.toString(CPF);
			obj.RG                       = dr.toString(RG);
			obj.Telefone                 = dr.toString(Telefone);
			obj.Cargo                    = dr.toString(Cargo);
			// The Bit columns written by getParameters come back through toBool. The flags also
			// come back this way: Liberado, Vendedor, Tecnico, Inativo, AutorizaDesconto, Garcom,
			// Caixa, Entregador, ExibirAgendaInicial and SaveWeb.
			obj.Liberado                 = dr.toBool(Liberado);
			obj.Vendedor                 = dr.toBool(Vendedor);
			obj.Tecnico                  = dr.toBool(Tecnico);
			obj.Inativo                  = dr.toBool(Inativo);
			// The Decimal columns come back through toDecimal: the four commission fields and
			// DescontoMaximo.
			obj.ComissaoVenda            = dr.toDecimal(ComissaoVenda);
			obj.ComissaoServico          = dr.toDecimal(ComissaoServico);
			obj.DescontoMaximo           = dr.toDecimal(DescontoMaximo);
			obj.AutorizaDesconto         = dr.toBool(AutorizaDesconto);
			obj.Caixa_Padrao             = dr.toInt(Caixa_Padrao);
			obj.Garcom                   = dr.toBool(Garcom);
			obj.Caixa                    = dr.toBool(Caixa);
			obj.DataAlteracao            = dr.toDateTime(DataAlteracao);
			obj.Veiculo__Ide             = dr.toGuid(Veiculo__Ide);
			obj.Entregador               = dr.toBool(Entregador);
			// Ide is read as a Guid and Id as an int. Only Ide serves as the key (see PK), and Id
			// is only ever read.
			obj.Ide                      = dr.toGuid(Ide);
			obj.Id                       = dr.toInt(Id);
			obj.Permissao_Grupo__Ide     = dr.toGuid(Permissao_Grupo__Ide);
			obj.Status                   = dr.toInt(Status);
			obj.Linhas                   = dr.toInt(Linhas);
			obj.Theme                    = dr.toInt(Theme);
			obj.DefaultShortcutData      = dr.toInt(DefaultShortcutData);
			obj.ExibirAgendaInicial      = dr.toBool(ExibirAgendaInicial);
			obj.TemplateDigital          = dr.toString(TemplateDigital);
			obj.IdMercos                 = dr.toInt(IdMercos);
			obj.UserMercos               = dr.toString(UserMercos);
			obj.Nascimento               = dr.toDateTime(Nascimento);
			obj.Sexo                     = dr.toInt(Sexo);
			obj.Pis                      = dr.toString(Pis);
			obj.TituloEleitor            = dr.toString(TituloEleitor);
			obj.Cnh                      = dr.toString(Cnh);
			obj.CnhCategoria             = dr.toString(CnhCategoria);
			obj.CnhValidade              = dr.toDateTime(CnhValidade);
			obj.Ctps                     = dr.toString(Ctps);
			obj.CtpsSerie                = dr.toString(CtpsSerie);
			obj.CtpsUf                   = dr.toString(CtpsUf);
			obj.Email                    = dr.toString(Email);
			obj.FormaPagamentoSalario    = dr.toInt(FormaPagamentoSalario);
			obj.BancoSalario             = dr.toString(BancoSalario);
			obj.TipoContaSalario         = dr.toInt(TipoContaSalario);
			obj.AgenciaSalario           = dr.toString(AgenciaSalario);
			obj.ContaSalario             = dr.toString(ContaSalario);
			obj.CartaoPonto              = dr.toString(CartaoPonto);
			obj.FuncionarioFuncao__Ide   = dr.toGuid(FuncionarioFuncao__Ide);
			obj.FuncionarioSetor__Ide    = dr.toGuid(FuncionarioSetor__Ide);
			obj.JornadaTrabalho__Ide     = dr.toGuid(JornadaTrabalho__Ide);
			obj.PrivateTokenGalnoVia    = dr.toGuid(PrivateTokenGalnoVia);
			obj.SaveWeb                  = dr.toBool(SaveWeb);
			obj.Foto__RelacionadoIde   = dr.toGuid(Foto__RelacionadoIde);
			obj.ComissaoVendaVendedor2 = dr.toDecimal(ComissaoVendaVendedor2);
			obj.ComissaoServicoVendedor2 = dr.toDecimal(ComissaoServicoVendedor2);
			obj.Vendedor2Preferencial__Ide = dr.toGuid(Vendedor2Preferencial__Ide);
			obj.Caixa__Ide = dr.toGuid(Caixa__Ide);
			obj.Setor__Ide = dr.toGuid(Setor__Ide);
			return obj;
		}

		/// <summary>
		/// Reads the Funcionario columns, then three related records from the same row. It needs
		/// buildIndexJoin, not just buildIndex, on this reader. Otherwise the child records read
		/// through their own earlier or default ordinals.
		/// </summary>
		public override Funcionario fillJoin(SqlDataReader dr)
		{
			var obj = fill(dr);
			// The Caixa child's result goes to the CaixaPadrao property, not to Caixa, which on
			// Funcionario holds the Bit flag read in fill.
			obj.CaixaPadrao = CaixaDR.fill(dr);
			obj.Veiculo = VeiculoDR.fill(dr);
			obj.Permissao_Grupo = Permissao_GrupoDR.fill(dr);
			return obj;
		}

		#region FillView
		/// <summary>
		/// Reads eight columns into the commission view model. It must follow
		/// buildIndexVendedorForComissao on a reader selected with selectVendedorForComissao. Both
		/// of those also include Inativo, which this method does not copy.
		/// </summary>
		public FuncionarioForComissaoViewModel fillVendedorForComissao(SqlDataReader dr)
		{
			var Funcionario                = new FuncionarioForComissaoViewModel();
			Funcionario.Ide                = dr.toGuid(Ide);
			Funcionario.Codigo             = dr.toInt(Codigo);
			Funcionario.Nome               = dr.toString(Nome);
			Funcionario.Apelido            = dr.toString(Apelido);
			Funcionario.ComissaoVenda      = dr.toDecimal(ComissaoVenda);
			Funcionario.ComissaoServico    = dr.toDecimal(ComissaoServico);
			Funcionario.ComissaoVendaVendedor2 = dr.toDecimal(ComissaoVendaVendedor2);
			Funcionario.ComissaoServicoVendedor2 = dr.toDecimal(ComissaoServicoVendedor2);
			return Funcionario;
		}
		
		/// <summary>
		/// Four-column counterpart for the romaneio view model. It pairs with
		/// buildIndexVendedorForRomaneio and selectVendedorForRomaneioViewModel, and all three list
		/// Ide, Codigo, Nome and Inativo.
		/// </summary>
		public FuncionarioForRomaneioViewModel fillVendedorForRomaneio(SqlDataReader dr)
		{
			var Funcionario                = new FuncionarioForRomaneioViewModel();
			Funcionario.Ide                = dr.toGuid(Ide);
			Funcionario.Codigo             = dr.toInt(Codigo);
			Funcionario.Nome               = dr.toString(Nome);
			Funcionario.Inativo            = dr.toBool(Inativo);
			return Funcionario;
		}
		#endregion FillView

		/// <summary>
		/// Resolves ordinals for all 68 mapped columns on dr, passing alias through to getIndex,
		/// and stores them in the fields. Ordinals do not change between rows of one result, so one
		/// call before the read loop serves every row. A call for a new reader replaces the
		/// previous ordinals.
		/// </summary>
		public override void buildIndex(SqlDataReader dr, string alias = null)
		{
			// Each line names a field in the lambda and assigns the result to that same field. The
			// expression and the assignment target must be the same member, or one column's
			// ordinal lands in another's field.
			Codigo                   = SqlFunction.getIndex(() => Codigo, dr, alias);
			Nome                     = SqlFunction.getIndex(() => Nome, dr, alias);
			Apelido                  = SqlFunction.getIndex(() => Apelido, dr, alias);
			Senha                    = SqlFunction.getIndex(() => Senha, dr, alias);
			Endereco                 = SqlFunction.getIndex(() => Endereco, dr, alias);
			Num                      = SqlFunction.getIndex(() => Num, dr, alias);
			Comp                     = SqlFunction.getIndex(() => Comp, dr, alias);
			Bairro                   = SqlFunction.getIndex(() => Bairro, dr, alias);
			Cidade                   = SqlFunction.getIndex(() => Cidade, dr, alias);
			UF                       = SqlFunction.getIndex(() => UF, dr, alias);
			CEP                      = SqlFunction.getIndex(() => CEP, dr, alias);
			CPF                      = SqlFunction.getIndex(() => CPF, dr, alias);
			RG                       = SqlFunction.getIndex(() => RG, dr, alias);
			Telefone                 = SqlFunction.getIndex(() => Telefone, dr, alias);
			Cargo                    = SqlFunction.getIndex(() => Cargo, dr, alias);
			Liberado                 = SqlFunction.getIndex(() => Liberado, dr, alias);
			Vendedor                 = SqlFunction.getIndex(() => Vendedor, dr, alias);
			Tecnico                  = SqlFunction.getIndex(() => Tecnico, dr, alias);
			Inativo                  = SqlFunction.getIndex(() => Inativo, dr, alias);
			ComissaoVenda            = SqlFunction.getIndex(() => ComissaoVenda, dr, alias);
			ComissaoServico          = SqlFunction.getIndex(() => ComissaoServico, dr, alias);
			DescontoMaximo           = SqlFunction.getIndex(() => DescontoMaximo, dr, alias);
			AutorizaDesconto         = SqlFunction.getIndex(() => AutorizaDesconto, dr, alias);
			Caixa_Padrao             = SqlFunction.getIndex(() => Caixa_Padrao, dr, alias);
			Garcom                   = SqlFunction.getIndex(() => Garcom, dr, alias);
			Caixa                    = SqlFunction.getIndex(() => Caixa, dr, alias);
			DataAlteracao            = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
			Veiculo__Ide             = SqlFunction.getIndex(() => Veiculo__Ide, dr, alias);
			Entregador               = SqlFunction.getIndex(() => Entregador, dr, alias);
			Ide                      = SqlFunction.getIndex(() => Ide, dr, alias);
			// Id is resolved here because fill reads it, even though nothing in this class writes
			// it.
			Id                       = SqlFunction.getIndex(() => Id, dr, alias);
			Permissao_Grupo__Ide     = SqlFunction.getIndex(() => Permissao_Grupo__Ide, dr, alias);
			Status                   = SqlFunction.getIndex(() => Status, dr, alias);
			Linhas                   = SqlFunction.getIndex(() => Linhas, dr, alias);
			Theme                    = SqlFunction.getIndex(() => Theme, dr, alias);
			DefaultShortcutData      = SqlFunction.getIndex(() => DefaultShortcutData, dr, alias);
			ExibirAgendaInicial      = SqlFunction.getIndex(() => ExibirAgendaInicial, dr, alias);
			TemplateDigital          = SqlFunction.getIndex(() => TemplateDigital, dr, alias);
			IdMercos                 = SqlFunction.getIndex(() => IdMercos, dr, alias);
			UserMercos               = SqlFunction.getIndex(() => UserMercos, dr, alias);
			Nascimento               = SqlFunction.getIndex(() => Nascimento, dr, alias);
			Sexo                     = SqlFunction.getIndex(() => Sexo, dr, alias);
			Pis                      = SqlFunction.getIndex(() => Pis, dr, alias);
			TituloEleitor            = SqlFunction.getIndex(() => TituloEleitor, dr, alias);
			Cnh                      = SqlFunction.getIndex(() => Cnh, dr, alias);
			CnhCategoria             = SqlFunction.getIndex(() => CnhCategoria, dr, alias);
			CnhValidade              = SqlFunction.getIndex(() => CnhValidade, dr, alias);
			Ctps                     = SqlFunction.getIndex(() => Ctps, dr, alias);
			CtpsSerie                = SqlFunction.getIndex(() => CtpsSerie, dr, alias);
			CtpsUf                   = SqlFunction.getIndex(() => CtpsUf, dr, alias);
			Email                    = SqlFunction.getIndex(() => Email, dr, alias);
			FormaPagamentoSalario    = SqlFunction.getIndex(() => FormaPagamentoSalario, dr, alias);
			BancoSalario             = SqlFunction.getIndex(() => BancoSalario, dr, alias);
			TipoContaSalario         = SqlFunction.getIndex(() => TipoContaSalario, dr, alias);
			AgenciaSalario           = SqlFunction.getIndex(() => AgenciaSalario, dr, alias);
			ContaSalario             = SqlFunction.getIndex(() => ContaSalario, dr, alias);
			CartaoPonto              = SqlFunction.getIndex(() => CartaoPonto, dr, alias);
			FuncionarioFuncao__Ide   = SqlFunction.getIndex(() => FuncionarioFuncao__Ide, dr, alias);
			FuncionarioSetor__Ide    = SqlFunction.getIndex(() => FuncionarioSetor__Ide, dr, alias);
			JornadaTrabalho__Ide     = SqlFunction.getIndex(() => JornadaTrabalho__Ide, dr, alias);
			PrivateTokenGalnoVia    = SqlFunction.getIndex(() => PrivateTokenGalnoVia, dr, alias);
			SaveWeb                  = SqlFunction.getIndex(() => SaveWeb, dr, alias);
			Foto__RelacionadoIde   = SqlFunction.getIndex(() => Foto__RelacionadoIde, dr, alias);
			ComissaoVendaVendedor2 = SqlFunction.getIndex(() => ComissaoVendaVendedor2, dr, alias);
			ComissaoServicoVendedor2 = SqlFunction.getIndex(() => ComissaoServicoVendedor2, dr, alias);
			Vendedor2Preferencial__Ide = SqlFunction.getIndex(() => Vendedor2Preferencial__Ide, dr, alias);
			Caixa__Ide = SqlFunction.getIndex(() => Caixa__Ide, dr, alias);
			Setor__Ide = SqlFunction.getIndex(() => Setor__Ide, dr, alias);
		}

		/// <summary>
		/// The Funcionario columns use the caller's alias. The three child records are built with
		/// alias null. Its child set matches fillJoin, so a child added there needs a build call
		/// here as well.
		/// </summary>
		public override void buildIndexJoin(SqlDataReader dr, string alias = null)
		{		
			 // This is the full buildIndex, so fill's own reads inside fillJoin see every
			 // Funcionario column.
			 buildIndex (dr, alias);
			 CaixaDR.buildIndex (dr);
			 VeiculoDR.buildIndex (dr);
			 Permissao_GrupoDR.buildIndex (dr);
		}	
		#region BuildIndexView
		/// <summary>
		/// Narrow build for the commission view: nine ordinals. The remaining fields keep their
		/// earlier values, so fill or fillJoin must not follow this call on the same reader.
		/// </summary>
		public void buildIndexVendedorForComissao(SqlDataReader dr, string alias = null)
		{
			Ide                = SqlFunction.getIndex(() => Ide, dr, alias);
			Codigo             = SqlFunction.getIndex(() => Codigo, dr, alias);
			Nome               = SqlFunction.getIndex(() => Nome, dr, alias);
			Apelido            = SqlFunction.getIndex(() => Apelido, dr, alias);
			ComissaoVenda      = SqlFunction.getIndex(() => ComissaoVenda, dr, alias);
			ComissaoServico    = SqlFunction.getIndex(() => ComissaoServico, dr, alias);
			ComissaoVendaVendedor2    = SqlFunction.getIndex(() => ComissaoVendaVendedor2, dr, alias);
			ComissaoServicoVendedor2    = SqlFunction.getIndex(() => ComissaoServicoVendedor2, dr, alias);
			// Inativo is resolved here and selected by selectVendedorForComissao, but
			// fillVendedorForComissao does not read it.
			Inativo            = SqlFunction.getIndex(() => Inativo, dr, alias);
		}
		/// <summary>
		/// One-argument overload. C# method-group conversion ignores optional parameters, so this
		/// form lets the method be passed where a delegate taking only a SqlDataReader is expected.
		/// A direct one-argument call binds here rather than to the optional-alias overload, and
		/// both end with alias null.
		/// </summary>
		public void buildIndexVendedorForComissao(SqlDataReader dr) =>
			buildIndexVendedorForComissao(dr, null);

		/// <summary>
		/// Four ordinals for the romaneio view. The same rule about skipped fields applies as for
		/// the commission build.
		/// </summary>
		public void buildIndexVendedorForRomaneio(SqlDataReader dr, string alias = null)
		{
			Ide                = SqlFunction.getIndex(() => Ide, dr, alias);
			Codigo             = SqlFunction.getIndex(() => Codigo, dr, alias);
			Nome               = SqlFunction.getIndex(() => Nome, dr, alias);
			Inativo            = SqlFunction.getIndex(() => Inativo, dr, alias);
		}
		#endregion BuildIndexView


		/// <summary>
		/// Full SELECT list of 68 columns, Id included, with alias passed to SqlField.get for each
		/// one. Its set must match buildIndex, so every ordinal that fill reads exists in the
		/// reader.
		/// </summary>
		public override string allFields(string alias = null)
		{
			// Keeping this order aligned with buildIndex is not required for correctness, since
			// buildIndex resolves each column separately. The column set, however, must stay
			// equal.
			return $@"
                {SqlField.get(() => Codigo, alias)},
                {SqlField.get(() => Nome, alias)},
                {SqlField.get(() => Apelido, alias)},
                {SqlField.get(() => Senha, alias)},
                {SqlField.get(() => Endereco, alias)},
                {SqlField.get(() => Num, alias)},
                {SqlField.get(() => Comp, alias)},
                {SqlField.get(() => Bairro, alias)},
                {SqlField.get(() => Cidade, alias)},
                {SqlField.get(() => UF, alias)},
                {SqlField.get(() => CEP, alias)},
                {SqlField.get(() => CPF, alias)},
                {SqlField.get(() => RG, alias)},
                {SqlField.get(() => Telefone, alias)},
                {SqlField.get(() => Cargo, alias)},
                {SqlField.get(() => Liberado, alias)},
                {SqlField.get(() => Vendedor, alias)},
                {SqlField.get(() => Tecnico, alias)},
                {SqlField.get(() => Inativo, alias)},
                {SqlField.get(() => ComissaoVenda, alias)},
                {SqlField.get(() => ComissaoServico, alias)},
                {SqlField.get(() => DescontoMaximo, alias)},
                {SqlField.get(() => AutorizaDesconto, alias)},
                {SqlField.get(() => Caixa_Padrao, alias)},
                {SqlField.get(() => Garcom, alias)},
                {SqlField.get(() => Caixa, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Veiculo__Ide, alias)},
                {SqlField.get(() => Entregador, alias)},
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Permissao_Grupo__Ide, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Linhas, alias)},
                {SqlField.get(() => Theme, alias)},
                {SqlField.get(() => DefaultShortcutData, alias)},
                {SqlField.get(() => ExibirAgendaInicial, alias)},
                {SqlField.get(() => TemplateDigital, alias)},
                {SqlField.get(() => IdMercos, alias)},
                {SqlField.get(() => UserMercos, alias)},
                {SqlField.get(() => Nascimento, alias)},
                {SqlField.get(() => Sexo, alias)},
                {SqlField.get(() => Pis, alias)},
                {SqlField.get(() => TituloEleitor, alias)},
                {SqlField.get(() => Cnh, alias)},
                {SqlField.get(() => CnhCategoria, alias)},
                {SqlField.get(() => CnhValidade, alias)},
                {SqlField.get(() => Ctps, alias)},
                {SqlField.get(() => CtpsSerie, alias)},
                {SqlField.get(() => CtpsUf, alias)},
                {SqlField.get(() => Email, alias)},
                {SqlField.get(() => FormaPagamentoSalario, alias)},
                {SqlField.get(() => BancoSalario, alias)},
                {SqlField.get(() => TipoContaSalario, alias)},
                {SqlField.get(() => AgenciaSalario, alias)},
                {SqlField.get(() => ContaSalario, alias)},
                {SqlField.get(() => CartaoPonto, alias)},
                {SqlField.get(() => FuncionarioFuncao__Ide, alias)},
                {SqlField.get(() => FuncionarioSetor__Ide, alias)},
                {SqlField.get(() => JornadaTrabalho__Ide, alias)},
                {SqlField.get(() => PrivateTokenGalnoVia, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => Foto__RelacionadoIde, alias)},
                {SqlField.get(() => ComissaoVendaVendedor2, alias)},
                {SqlField.get(() => ComissaoServicoVendedor2, alias)},
                {SqlField.get(() => Vendedor2Preferencial__Ide, alias)},
                {SqlField.get(() => Caixa__Ide, alias)},
                {SqlField.get(() => Setor__Ide, alias)}
                ";
		}		
		#region SelectView
		/// <summary>
		/// SELECT list for the commission view. Keep it in step with buildIndexVendedorForComissao,
		/// which resolves the same nine columns, Inativo included.
		/// </summary>
		public string selectVendedorForComissao(string alias = null)
		{
			return 
				$@"{SqlField.get(() => Ide, alias)},
                      {SqlField.get(() => Codigo, alias)},
                      {SqlField.get(() => Nome, alias)},
                      {SqlField.get(() => Apelido, alias)},
                      {SqlField.get(() => ComissaoVenda, alias)},
                      {SqlField.get(() => ComissaoServico, alias)},
                      {SqlField.get(() => ComissaoVendaVendedor2, alias)},
                      {SqlField.get(() => ComissaoServicoVendedor2, alias)},
                      {SqlField.get(() => Inativo, alias)}
                     ";
		}
		/// <summary>
		/// SELECT list for the romaneio view. It matches the four columns that
		/// buildIndexVendedorForRomaneio resolves and fillVendedorForRomaneio reads.
		/// </summary>
		public string selectVendedorForRomaneioViewModel(string alias = null)
		{
			return 
				$@"{SqlField.get(() => Ide, alias)},
                      {SqlField.get(() => Codigo, alias)},
                      {SqlField.get(() => Nome, alias)},
                      {SqlField.get(() => Inativo, alias)}
                     ";
		}
		#endregion SelectView

        /// <summary>
        /// Resolves only Ide, Codigo and Nome, and getIndex is called with no alias at all. Every
        /// other field keeps its previous ordinal, so only reads of these three members are
        /// meaningful after this call.
        /// </summary>
        public void buildForFuncionarioSearchMobileViewModel(SqlDataReader dr)
        {
			Ide = SqlFunction.getIndex(() => Ide, dr);
			Codigo = SqlFunction.getIndex(() => Codigo, dr);
			Nome = SqlFunction.getIndex(() => Nome, dr);
        }

        /// <summary>
        /// Ten ordinals for the mobile view, among them Id, Senha, DescontoMaximo, Caixa_Padrao and
        /// Permissao_Grupo__Ide. No alias is passed to getIndex. As with the other narrow builds,
        /// fill and fillJoin must not follow this call on the same reader.
        /// </summary>
        public void buildForMobileViewModel(SqlDataReader dr)
        {
			Ide = SqlFunction.getIndex(() => Ide, dr);
			Id = SqlFunction.getIndex(() => Id, dr);
			Nome = SqlFunction.getIndex(() => Nome, dr);
			Email = SqlFunction.getIndex(() => Email, dr);
			Apelido = SqlFunction.getIndex(() => Apelido, dr);
			Senha = SqlFunction.getIndex(() => Senha, dr);
			DescontoMaximo = SqlFunction.getIndex(() => DescontoMaximo, dr);
			Caixa_Padrao = SqlFunction.getIndex(() => Caixa_Padrao, dr);
			Permissao_Grupo__Ide = SqlFunction.getIndex(() => Permissao_Grupo__Ide, dr);
			Inativo = SqlFunction.getIndex(() => Inativo, dr);
        }
    }
}
