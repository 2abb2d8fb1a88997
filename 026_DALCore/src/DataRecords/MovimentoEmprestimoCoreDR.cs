/*
 * Maps MovimentoEmprestimo entities to and from SQL Server rows by supplying the column lists,
 * parameter sets, filters and row conversion that the DataRecord<MovimentoEmprestimo> base works
 * with. The int fields serve two purposes. Each is passed by lambda to the SqlField, SqlFilter and
 * SqlFunction helpers to build SQL text, and buildIndex also stores a reader column ordinal in it
 * that fill later reads from. A read therefore has to call buildIndex, or buildIndexJoin, on a
 * reader before calling fill, or fillJoin, on its rows. Joined reads go through nested
 * FuncionarioCoreDR, MovimentoCoreDR and Cli_ForCoreDR mappers, each looked up under its own
 * alias. Writes use getParameters together with allInsert, allInsertValues and allUpdateValues,
 * which cover the same 22 columns in the same order.
 */
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Data;
using Util;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Instances hold per-reader state: once buildIndex runs, the int fields describe one result
    /// set's column layout, so an instance reused on a reader with a different column set must be
    /// indexed again before fill.
    /// </summary>
    public class MovimentoEmprestimoCoreDR : DataRecord<MovimentoEmprestimo>
	{
      /// <summary>
      /// Column ordinal of Ide in the current reader, written by buildIndex. Every int field below
      /// follows the same pattern and is also handed by lambda to the SQL text helpers.
      /// </summary>
      public int Ide;
      /// <summary>
      /// Id is read by buildIndex, fill and allFields but left out of getParameters and of the
      /// insert and update lists, so these members never write it.
      /// </summary>
      public int Id;
      public int Sequencia;
      public int DataAcerto;
      public int UsuarioAcerto__Ide;
      public int MovimentoDevolvido__Ide;
      public int MovimentoVenda__Ide;
      public int Efetivado;
      /// <summary>
      /// DataAlteracao is written by inserts and updates and also feeds the less-than condition in
      /// DataAlteracaoForSave.
      /// </summary>
      public int DataAlteracao;
      public int Status;
      public int Tipo;
      public int DataInicial;
      public int DataFinal;
      public int Obra;
      public int Observacao;
      public int TotalFinal;
      public int Desconto;
      public int OutroTexto;
      public int OutroValor;
      public int AVista;
      public int DataVencimento;
      public int DataEmissao;
      public int PessoaMedicao__Ide;
      /// <summary>
      /// Taken through nameof, so the table name follows any rename of the MovimentoEmprestimo
      /// entity type.
      /// </summary>
      public override string TABLE_NAME { get; } = nameof( MovimentoEmprestimo );
      /// <summary>
      /// Table reference whose alias is this class's own name, for places that expect a FROM-style
      /// clause rather than a bare table name.
      /// </summary>
      public override string TABLE_ALIAS { get; } = "MovimentoEmprestimo AS MovimentoEmprestimoCoreDR";
      public MovimentoEmprestimoAcertoCoreDR MovimentoEmprestimoAcertoDR = new MovimentoEmprestimoAcertoCoreDR();
      /// <summary>
      /// Two separate MovimentoCoreDR instances are needed because each keeps its own column
      /// ordinals. One is indexed under Venda and the other under Devolucao; with a single shared
      /// instance, the second buildIndex would overwrite the first.
      /// </summary>
      public MovimentoCoreDR MovimentoVendaDR = new MovimentoCoreDR();
      public MovimentoCoreDR MovimentoDevolucaoDR = new MovimentoCoreDR();
      /// <summary>
      /// Indexed with no alias in buildIndexJoin, so its columns are looked up without a prefix.
      /// </summary>
      public FuncionarioCoreDR UsuarioAcertoDR = new FuncionarioCoreDR();
      public UnidadeMedidaCoreDR UnidadeMedidaDR = new UnidadeMedidaCoreDR();
      /// <summary>
      /// Indexed under the Medicao alias and filled into PessoaMedicao by fillJoin.
      /// </summary>
      public Cli_ForCoreDR PessoaMedicaoDR = new Cli_ForCoreDR();

      /// <summary>
      /// Primary-key condition built as an equality on Ide, the same Guid that getParameters sends
      /// as a UniqueIdentifier.
      /// </summary>
      public override string PK => SqlFilter.equalOnlyField( () => Ide );
      /// <summary>
      /// Condition built as a less-than comparison on DataAlteracao, which the base class receives
      /// next to PK for the save path.
      /// </summary>
      public override string DataAlteracaoForSave => SqlFilter.lessOnlyField( () => DataAlteracao );
      /// <summary>
      /// Builds one SqlParameter per written column, 22 in all, each named through SqlFilter.get.
      /// allInsertValues uses the same helper, so its placeholders and these parameter names come
      /// from one source.
      /// </summary>
      public override SqlParameter[] getParameters( MovimentoEmprestimo obj )
      {
         // Each SqlDbType follows the entity value: Guid keys as UniqueIdentifier, Efetivado and
         // AVista as Bit, text as Text, amounts as Decimal and dates as DateTime. The converter
         // each column uses in fill matches these types, so a type change has to be made in both
         // places.
         var result = new[] {
                  SqlDbParameter.create( SqlFilter.get( () => Ide ), SqlDbType.UniqueIdentifier, obj.Ide ),
                  SqlDbParameter.create( SqlFilter.get( () => Sequencia ), SqlDbType.Int, obj.Sequencia ),
                  SqlDbParameter.create( SqlFilter.get( () => DataAcerto ), SqlDbType.DateTime, obj.DataAcerto ),
                  SqlDbParameter.create( SqlFilter.get( () => UsuarioAcerto__Ide ), SqlDbType.UniqueIdentifier, obj.UsuarioAcerto__Ide ),
                  SqlDbParameter.create( SqlFilter.get( () => MovimentoDevolvido__Ide ), SqlDbType.UniqueIdentifier, obj.MovimentoDevolvido__Ide ),
                  SqlDbParameter.create( SqlFilter.get( () => MovimentoVenda__Ide ), SqlDbType.UniqueIdentifier, obj.MovimentoVenda__Ide ),
                  SqlDbParameter.create( SqlFilter.get( () => Efetivado ), SqlDbType.Bit, obj.Efetivado ),
                  SqlDbParameter.create( SqlFilter.get( () => DataAlteracao ), SqlDbType.DateTime, obj.DataAlteracao ),
                  SqlDbParameter.create( SqlFilter.get( () => Status ), SqlDbType.Int, obj.Status ),
                  SqlDbParameter.create( SqlFilter.get( () => Tipo ), SqlDbType.Int, obj.Tipo ),
                  SqlDbParameter.create( SqlFilter.get( () => DataInicial ), SqlDbType.DateTime, obj.DataInicial ),
                  SqlDbParameter.create( SqlFilter.get( () => DataFinal ), SqlDbType.DateTime, obj.DataFinal ),
                  SqlDbParameter.create( SqlFilter.get( () => Obra ), SqlDbType.Text, obj.Obra ),
                  SqlDbParameter.create( SqlFilter.get( () => Observacao ), SqlDbType.Text, obj.Observacao ),
                  SqlDbParameter.create( SqlFilter.get( () => TotalFinal ), SqlDbType.Decimal, obj.TotalFinal ),
                  SqlDbParameter.create( SqlFilter.get( () => Desconto ), SqlDbType.Decimal, obj.Desconto ),
                  SqlDbParameter.create( SqlFilter.get( () => OutroTexto ), SqlDbType.Text, obj.OutroTexto ),
                  SqlDbParameter.create( SqlFilter.get( () => OutroValor ), SqlDbType.Decimal, obj.OutroValor ),
                  SqlDbParameter.create( SqlFilter.get( () => AVista ), SqlDbType.Bit, obj.AVista ),
                  SqlDbParameter.create( SqlFilter.get( () => DataVencimento ), SqlDbType.DateTime, obj.DataVencimento ),
                  SqlDbParameter.create( SqlFilter.get( () => DataEmissao ), SqlDbType.DateTime, obj.DataEmissao ),
                  SqlDbParameter.create( SqlFilter.get( () => PessoaMedicao__Ide ), SqlDbType.UniqueIdentifier, obj.PessoaMedicao__Ide ),
         };
         return result;
      }
      /// <summary>
      /// Column list for INSERT. Its order has to match allInsertValues entry for entry, because an
      /// INSERT pairs columns and values by position.
      /// </summary>
      public override string allInsert() => 
                                 $@"
                                                {SqlField.onlyField( () => Ide )},
                                                {SqlField.onlyField( () => Sequencia )},
                                                {SqlField.onlyField( () => DataAcerto )},
                                                {SqlField.onlyField( () => UsuarioAcerto__Ide )},
                                                {SqlField.onlyField( () => MovimentoDevolvido__Ide )},
                                                {SqlField.onlyField( () => MovimentoVenda__Ide )},
                                                {SqlField.onlyField( () => Efetivado )},
                                                {SqlField.onlyField( () => DataAlteracao )},
                                                {SqlField.onlyField( () => Status )},
                                                {SqlField.onlyField( () => Tipo )},
                                                {SqlField.onlyField( () => DataInicial )},
                                                {SqlField.onlyField( () => DataFinal )},
                                                {SqlField.onlyField( () => Obra )},
                                                {SqlField.onlyField( () => Observacao )},
                                                {SqlField.onlyField( () => TotalFinal )},
                                                {SqlField.onlyField( () => Desconto )},
                                                {SqlField.onlyField( () => OutroTexto )},
                                                {SqlField.onlyField( () => OutroValor )},
                                                {SqlField.onlyField( () => AVista )},
                                                {SqlField.onlyField( () => DataVencimento )},
                                                {SqlField.onlyField( () => DataEmissao )},
                                                {SqlField.onlyField( () => PessoaMedicao__Ide )}
                                                ";
      /// <summary>
      /// Values list for INSERT. Adding a column means adding it to getParameters, to allInsert and
      /// to this list at the same position.
      /// </summary>
      public override string allInsertValues() => 
                                 $@"
                                                      {SqlFilter.get( () => Ide )},
                                                      {SqlFilter.get( () => Sequencia )},
                                                      {SqlFilter.get( () => DataAcerto )},
                                                      {SqlFilter.get( () => UsuarioAcerto__Ide )},
                                                      {SqlFilter.get( () => MovimentoDevolvido__Ide )},
                                                      {SqlFilter.get( () => MovimentoVenda__Ide )},
                                                      {SqlFilter.get( () => Efetivado )},
                                                      {SqlFilter.get( () => DataAlteracao )},
                                                      {SqlFilter.get( () => Status )},
                                                      {SqlFilter.get( () => Tipo )},
                                                      {SqlFilter.get( () => DataInicial )},
                                                      {SqlFilter.get( () => DataFinal )},
                                                      {SqlFilter.get( () => Obra )},
                                                      {SqlFilter.get( () => Observacao )},
                                                      {SqlFilter.get( () => TotalFinal )},
                                                      {SqlFilter.get( () => Desconto )},
                                                      {SqlFilter.get( () => OutroTexto )},
                                                      {SqlFilter.get( () => OutroValor )},
                                                      {SqlFilter.get( () => AVista )},
                                                      {SqlFilter.get( () => DataVencimento )},
                                                      {SqlFilter.get( () => DataEmissao )},
                                                      {SqlFilter.get( () => PessoaMedicao__Ide )}
                                                      ";
      /// <summary>
      /// SET list for UPDATE, built from equality fragments for the same 22 columns as the insert
      /// lists, with Ide included and Id absent.
      /// </summary>
      public override string allUpdateValues() => 
                                 $@"
                                                      {SqlFilter.equalOnlyField( () => Ide )},
                                                      {SqlFilter.equalOnlyField( () => Sequencia )},
                                                      {SqlFilter.equalOnlyField( () => DataAcerto )},
                                                      {SqlFilter.equalOnlyField( () => UsuarioAcerto__Ide )},
                                                      {SqlFilter.equalOnlyField( () => MovimentoDevolvido__Ide )},
                                                      {SqlFilter.equalOnlyField( () => MovimentoVenda__Ide )},
                                                      {SqlFilter.equalOnlyField( () => Efetivado )},
                                                      {SqlFilter.equalOnlyField( () => DataAlteracao )},
                                                      {SqlFilter.equalOnlyField( () => Status )},
                                                      {SqlFilter.equalOnlyField( () => Tipo )},
                                                      {SqlFilter.equalOnlyField( () => DataInicial )},
                                                      {SqlFilter.equalOnlyField( () => DataFinal )},
                                                      {SqlFilter.equalOnlyField( () => Obra )},
                                                      {SqlFilter.equalOnlyField( () => Observacao )},
                                                      {SqlFilter.equalOnlyField( () => TotalFinal )},
                                                      {SqlFilter.equalOnlyField( () => Desconto )},
                                                      {SqlFilter.equalOnlyField( () => OutroTexto )},
                                                      {SqlFilter.equalOnlyField( () => OutroValor )},
                                                      {SqlFilter.equalOnlyField( () => AVista )},
                                                      {SqlFilter.equalOnlyField( () => DataVencimento )},
                                                      {SqlFilter.equalOnlyField( () => DataEmissao )},
                                                      {SqlFilter.equalOnlyField( () => PessoaMedicao__Ide )}
                                                      ";
      /// <summary>
      /// Builds a new entity from the current reader row, reading each value at the ordinal
      /// buildIndex stored. For example, if buildIndex set Ide to 4, the Guid is read from column
      /// 4. On a fresh instance that was never indexed, every field is 0, so every read targets
      /// column 0.
      /// </summary>
      public override MovimentoEmprestimo fill( SqlDataReader dr )
      {
         var result = new MovimentoEmprestimo();
         result.Ide = dr.toGuid( Ide );
         result.Id = dr.toInt( Id );
         result.Sequencia = dr.toInt( Sequencia );
         result.DataAcerto = dr.toDateTime( DataAcerto );
         result.UsuarioAcerto__Ide = dr.toGuid( UsuarioAcerto__Ide );
         result.MovimentoDevolvido__Ide = dr.toGuid( MovimentoDevolvido__Ide );
         result.MovimentoVenda__Ide = dr.toGuid( MovimentoVenda__Ide );
         result.Efetivado = dr.toBool( Efetivado );
         result.DataAlteracao = dr.toDateTime( DataAlteracao );
         result.Status = dr.toInt( Status );
         result.Tipo = dr.toInt( Tipo );
         result.DataInicial = dr.toDateTime( DataInicial );
         result.DataFinal = dr.toDateTime( DataFinal );
         // Obra, Observacao and OutroTexto are read with toString, matching the Text type they are
         // sent with.
         result.Obra = dr.toString( Obra );
         result.Observacao = dr.toString( Observacao );
         result.TotalFinal = dr.toDecimal( TotalFinal );
         result.Desconto = dr.toDecimal( Desconto );
         result.OutroTexto = dr.toString( OutroTexto );
         result.OutroValor = dr.toDecimal( OutroValor );
         result.AVista = dr.toBool( AVista );
         result.DataVencimento = dr.toDateTime( DataVencimento );
         result.DataEmissao = dr.toDateTime( DataEmissao );
         result.PessoaMedicao__Ide = dr.toGuid( PessoaMedicao__Ide );
         return result;
      }
      /// <summary>
      /// Fills the root entity and then each joined entity from the same row. The nested mappers
      /// read with their own ordinals, so buildIndexJoin must have indexed them first.
      /// </summary>
      public override MovimentoEmprestimo fillJoin( SqlDataReader dr )
    {
       var i = fill( dr );
       i.UsuarioAcerto = UsuarioAcertoDR.fill( dr );
       // MovimentoDevolvido has to be assigned before the next two lines, because they write
       // Operacao and Cli_For into the object created here.
       i.MovimentoDevolvido = MovimentoDevolucaoDR.fill( dr );
       // Operacao and Cli_For for this movement come from the OperacaoDR and Cli_ForDR held inside
       // MovimentoDevolucaoDR, which buildIndexJoin indexed under the Devolucao alias.
       i.MovimentoDevolvido.Operacao = MovimentoDevolucaoDR.OperacaoDR.fill( dr );
       i.MovimentoDevolvido.Cli_For = MovimentoDevolucaoDR.Cli_ForDR.fill( dr );
       // The sale movement follows the same three steps, using the mappers indexed under Venda.
       i.MovimentoVenda = MovimentoVendaDR.fill( dr );
       i.MovimentoVenda.Operacao = MovimentoVendaDR.OperacaoDR.fill( dr );
       i.MovimentoVenda.Cli_For = MovimentoVendaDR.Cli_ForDR.fill( dr );
       i.PessoaMedicao = PessoaMedicaoDR.fill( dr );
      return i;
    }
    /// <summary>
    /// Looks up each column's ordinal in the reader, scoped by alias when one is given, and stores
    /// it in the matching field for fill. It only needs to run once per reader, since the ordinals
    /// stay the same for every row.
    /// </summary>
    public override void buildIndex( SqlDataReader dr, string alias = null )
    {
       Ide = SqlFunction.getIndex( () => Ide, dr, alias );
       Id = SqlFunction.getIndex( () => Id, dr, alias );
       Sequencia = SqlFunction.getIndex( () => Sequencia, dr, alias );
       DataAcerto = SqlFunction.getIndex( () => DataAcerto, dr, alias );
       UsuarioAcerto__Ide = SqlFunction.getIndex( () => UsuarioAcerto__Ide, dr, alias );
       MovimentoDevolvido__Ide = SqlFunction.getIndex( () => MovimentoDevolvido__Ide, dr, alias );
       MovimentoVenda__Ide = SqlFunction.getIndex( () => MovimentoVenda__Ide, dr, alias );
       Efetivado = SqlFunction.getIndex( () => Efetivado, dr, alias );
       DataAlteracao = SqlFunction.getIndex( () => DataAlteracao, dr, alias );
       Status = SqlFunction.getIndex( () => Status, dr, alias );
       Tipo = SqlFunction.getIndex( () => Tipo, dr, alias );
       DataInicial = SqlFunction.getIndex( () => DataInicial, dr, alias );
       DataFinal = SqlFunction.getIndex( () => DataFinal, dr, alias );
       Obra = SqlFunction.getIndex( () => Obra, dr, alias );
       Observacao = SqlFunction.getIndex( () => Observacao, dr, alias );
       TotalFinal = SqlFunction.getIndex( () => TotalFinal, dr, alias );
       Desconto = SqlFunction.getIndex( () => Desconto, dr, alias );
       OutroTexto = SqlFunction.getIndex( () => OutroTexto, dr, alias );
       OutroValor = SqlFunction.getIndex( () => OutroValor, dr, alias );
       AVista = SqlFunction.getIndex( () => AVista, dr, alias );
       DataVencimento = SqlFunction.getIndex( () => DataVencimento, dr, alias );
       DataEmissao = SqlFunction.getIndex( () => DataEmissao, dr, alias );
       PessoaMedicao__Ide = SqlFunction.getIndex( () => PessoaMedicao__Ide, dr, alias );
    }
    /// <summary>
    /// Indexes the root columns and every nested mapper that fillJoin reads, matching fillJoin's
    /// order of mappers one for one.
    /// </summary>
    public override void buildIndexJoin( SqlDataReader dr, string alias = null )
    {
       // The root uses the caller's alias while the nested mappers use fixed ones. A join query
       // must therefore expose its joined columns under Devolucao, Venda and Medicao, and
       // UsuarioAcertoDR's columns without an alias, for these lookups to resolve.
       buildIndex( dr, alias );
       UsuarioAcertoDR.buildIndex( dr, null );
       // The return movement, its Operacao and its Cli_For are all looked up with the single alias
       // Devolucao; the sale side does the same with Venda.
       MovimentoDevolucaoDR.buildIndex( dr, "Devolucao" );
       MovimentoDevolucaoDR.OperacaoDR.buildIndex( dr, "Devolucao" );
       MovimentoDevolucaoDR.Cli_ForDR.buildIndex( dr, "Devolucao" );
       MovimentoVendaDR.buildIndex( dr, "Venda" );
       MovimentoVendaDR.OperacaoDR.buildIndex( dr, "Venda" );
       MovimentoVendaDR.Cli_ForDR.buildIndex( dr, "Venda" );
       PessoaMedicaoDR.buildIndex( dr, "Medicao" );
    }
    /// <summary>
    /// Select list of all 23 columns, Id included, each qualified by alias when one is given. It
    /// covers the same 23 fields that buildIndex looks up, which is what lets buildIndex find every
    /// ordinal that fill reads.
    /// </summary>
    public override string allFields( string alias = null ) =>
                                 $@"
                                                                   {SqlField.get( () => Ide, alias )},
                                                                   {SqlField.get( () => Id, alias )},
                                                                   {SqlField.get( () => Sequencia, alias )},
                                                                   {SqlField.get( () => DataAcerto, alias )},
                                                                   {SqlField.get( () => UsuarioAcerto__Ide, alias )},
                                                                   {SqlField.get( () => MovimentoDevolvido__Ide, alias )},
                                                                   {SqlField.get( () => MovimentoVenda__Ide, alias )},
                                                                   {SqlField.get( () => Efetivado, alias )},
                                                                   {SqlField.get( () => DataAlteracao, alias )},
                                                                   {SqlField.get( () => Status, alias )},
                                                                   {SqlField.get( () => Tipo, alias )},
                                                                   {SqlField.get( () => DataInicial, alias )},
                                                                   {SqlField.get( () => DataFinal, alias )},
                                                                   {SqlField.get( () => Obra, alias )},
                                                                   {SqlField.get( () => Observacao, alias )},
                                                                   {SqlField.get( () => TotalFinal, alias )},
                                                                   {SqlField.get( () => Desconto, alias )},
                                                                   {SqlField.get( () => OutroTexto, alias )},
                                                                   {SqlField.get( () => OutroValor, alias )},
                                                                   {SqlField.get( () => AVista, alias )},
                                                                   {SqlField.get( () => DataVencimento, alias )},
                                                                   {SqlField.get( () => DataEmissao, alias )},
                                                                   {SqlField.get( () => PessoaMedicao__Ide, alias )}
                                                                   ";
	}
}
