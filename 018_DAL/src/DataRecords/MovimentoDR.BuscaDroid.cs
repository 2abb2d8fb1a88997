/*
 * Maps SQL Server result rows for movement (Movimento) queries into entity and view-model objects,
 * in pairs of methods. Each buildIndex* method resolves column ordinals from a reader once and
 * stores them in ordinal fields shared by this record and its child records. The matching fill*
 * method then reads the current row through those stored ordinals, so the buildIndex* call must
 * run against the same result set before any fill. Several buildIndex* methods overwrite the same
 * fields with different ordinals, so the fields only describe the reader most recently indexed.
 * Two helpers build matching SELECT and GROUP BY column lists for the stock-count search.
 */
using Entity;
using Entity.Models.View.DroidViewModels;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class MovimentoDR : MovimentoCoreDR
    {
        /// <summary>
        /// Indexes the movement together with its operation, client, tables, items, products,
        /// salesperson, tax class and branch columns. The two commissioned-client records are the
        /// same kind of record joined twice, so each gets its own alias to find its own columns.
        /// The associated-table path also uses aliases, for the same reason.
        /// </summary>
        public void buildIndexJoinAddItemDroid(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            OperacaoDR.buildIndex(dr);
            Cli_ForDR.buildIndex(dr);
            ClienteComissionado1DR.buildIndex(dr, aliasCliComissao1);
            ClienteComissionado2DR.buildIndex(dr, aliasCliComissao2);
            Movimento_MesaDR.buildIndex(dr);
            Movimento_MesaDR.MesaDR.buildIndex(dr);
            Movimento_MesaDR.Mesa_AssociadaDR.buildIndex(dr,Movimento_MesaDR.aliasMovMesaAssoc);
            Movimento_MesaDR.Mesa_AssociadaDR.MesaDR.buildIndex(dr, Movimento_MesaDR.aliasMesaMovMesaAssoc);
            Movimento_ProdutoDR.buildIndex(dr);
            Movimento_ProdutoDR.ProdutoDR.buildIndex(dr);
            Movimento_ProdutoDR.VendedorDR.buildIndex(dr);
            Movimento_ProdutoDR.ProdutoDR.ClasseImpostoDR.buildIndex(dr);
            FilialDR.buildIndex(dr);
        }

        /// <summary>
        /// Reads one row into the mobile sales-search view model using the ordinals set by
        /// buildIndexBuscaVendasDroid. Nfce and Cfe are written field by field, so the view model's
        /// constructor must already have created both objects.
        /// </summary>
        public MovimentoBuscaVendaDroidViewModel fillBuscaVendasDroid(SqlDataReader dr)
        {
            var obj = new MovimentoBuscaVendaDroidViewModel();

            obj.Ide = dr.toGuid(Ide);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.Data = dr.toDateTime(Data);
            obj.Efetivado = dr.toBool(Efetivado);
            obj.Desefetivado = dr.toBool(Desefetivado);
            obj.TotalFinal = dr.toDecimal(Total_Final);
            obj.IdeCliente = dr.toGuid(Cli_For__Ide);
            obj.NomeCliente = dr.toString(Cli_ForDR.Nome);

            obj.Nfce.Serie = dr.toInt(NFCeDR.Serie);
            obj.Nfce.NumeroNota = dr.toInt(NFCeDR.Numero_Nota);
            obj.Nfce.Modelo = dr.toInt(NFCeDR.Modelo);
            obj.Nfce.Cancelado = dr.toBool(NFCeDR.Cancelado);
            obj.Nfce.Inutilizada = dr.toBool(NFCeDR.Inutilizada);
            obj.Nfce.Tipo_Emissao = dr.toInt(NFCeDR.Tipo_Emissao);
            obj.Nfce.Codigo_Status = dr.toInt(NFCeDR.Codigo_Status);

            obj.Cfe.Serie = dr.toInt(CFeDR.Serie);
            obj.Cfe.NumeroNota = dr.toInt(CFeDR.Numero_Nota);
            obj.Cfe.Modelo = dr.toInt(CFeDR.Modelo);
            obj.Cfe.Cancelado = dr.toBool(CFeDR.Cancelado);
            obj.Cfe.Inutilizada = dr.toBool(CFeDR.Inutilizada);
            obj.Cfe.Tipo_Emissao = dr.toInt(CFeDR.Tipo_Emissao);
            obj.Cfe.Codigo_Status = dr.toInt(CFeDR.Codigo_Status);

            return obj;
        }

        /// <summary>
        /// The lambda names the member whose column is looked up, and the ordinal found replaces
        /// that same field. The main movement and client columns are looked up without an alias.
        /// </summary>
        public void buildIndexBuscaVendasDroid(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr);
            Data = SqlFunction.getIndex(() => Data, dr);
            Efetivado = SqlFunction.getIndex(() => Efetivado, dr);
            Desefetivado = SqlFunction.getIndex(() => Desefetivado, dr);
            Total_Final = SqlFunction.getIndex(() => Total_Final, dr);
            Cli_For__Ide = SqlFunction.getIndex(() => Cli_For__Ide, dr);
            Cli_ForDR.Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr);

            // NFCe and CFe share column names such as Serie and Numero_Nota, so each group passes
            // its own alias to reach the right joined copy.
            NFCeDR.Serie = SqlFunction.getIndex(() => NFCeDR.Serie, dr, aliasNFCe);
            NFCeDR.Numero_Nota = SqlFunction.getIndex(() => NFCeDR.Numero_Nota, dr, aliasNFCe);
            NFCeDR.Modelo = SqlFunction.getIndex(() => NFCeDR.Modelo, dr, aliasNFCe);
            NFCeDR.Cancelado = SqlFunction.getIndex(() => NFCeDR.Cancelado, dr, aliasNFCe);
            NFCeDR.Inutilizada = SqlFunction.getIndex(() => NFCeDR.Inutilizada, dr, aliasNFCe);
            NFCeDR.Tipo_Emissao = SqlFunction.getIndex(() => NFCeDR.Tipo_Emissao, dr, aliasNFCe);
            NFCeDR.Codigo_Status = SqlFunction.getIndex(() => NFCeDR.Codigo_Status, dr, aliasNFCe);

            CFeDR.Serie = SqlFunction.getIndex(() => CFeDR.Serie, dr, aliasCFe);
            CFeDR.Numero_Nota = SqlFunction.getIndex(() => CFeDR.Numero_Nota, dr, aliasCFe);
            CFeDR.Modelo = SqlFunction.getIndex(() => CFeDR.Modelo, dr, aliasCFe);
            CFeDR.Cancelado = SqlFunction.getIndex(() => CFeDR.Cancelado, dr, aliasCFe);
            CFeDR.Inutilizada = SqlFunction.getIndex(() => CFeDR.Inutilizada, dr, aliasCFe);
            CFeDR.Tipo_Emissao = SqlFunction.getIndex(() => CFeDR.Tipo_Emissao, dr, aliasCFe);
            CFeDR.Codigo_Status = SqlFunction.getIndex(() => CFeDR.Codigo_Status, dr, aliasCFe);
        }

        /// <summary>
        /// Call before fillJoinListMDFe on the same reader; it sets the movement, vehicle and MDFe
        /// ordinals that fill reads.
        /// </summary>
        public void buildIndexListMDFe(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            VeiculoDR.buildIndex(dr);
            MDFeDR.buildIndex(dr);
        }

        /// <summary>
        /// Fills the movement first and then attaches vehicle and MDFe objects read from the same
        /// row, so each row gives one movement with both filled.
        /// </summary>
        public Movimento fillJoinListMDFe(SqlDataReader dr)
        {
            var mov = this.fill(dr);
            mov.Veiculo = VeiculoDR.fill(dr);
            mov.MDFe = MDFeDR.fill(dr);

            return mov;
        }

        /// <summary>
        /// Call before fillJoinListContigencia on the same reader, so the movement, client and NFCe
        /// ordinals are set.
        /// </summary>
        public void buildIndexListContigencia(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            NFeDR.buildIndex(dr);
            Cli_ForDR.buildIndex(dr);
            NFCeDR.buildIndex(dr);
        }

        /// <summary>
        /// Marks the movement's fiscal model as NFCe, then fills its NFCe and client objects from
        /// the same row.
        /// </summary>
        public Movimento fillJoinListContigencia(SqlDataReader dr)
        {
            var mov = this.fill(dr);
            mov.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            mov.NFCe = NFCeDR.fill(dr);
            mov.Cli_For = Cli_ForDR.fill(dr);
            return mov;
        }

        /// <summary>
        /// Lists the same nine columns, in the same order, as selectForSearchContagem, each
        /// qualified by the optional alias. SQL requires every selected column that is not
        /// aggregated to appear in GROUP BY, so a column added to one list must be added to the
        /// other.
        /// </summary>
        public string groupByForSearchContagem(string alias = null) => 
            $@"
                {SqlField.tableAndField(() => Ide, alias)},
                {SqlField.tableAndField(() => Filial__Codigo, alias)},
                {SqlField.tableAndField(() => Sequencia, alias)},
                {SqlField.tableAndField(() => Data, alias)},
                {SqlField.tableAndField(() => Efetivado, alias)},
                {SqlField.tableAndField(() => Desefetivado, alias)},
                {SqlField.tableAndField(() => Data_Alteracao, alias)},
                {SqlField.tableAndField(() => VendedorDR.Apelido, alias)},
                {SqlField.tableAndField(() => Observacao, alias)}
                ";


        /// <summary>
        /// Unqualified select list for the count search; the two extra count columns that
        /// fillContagens reads are not part of this list.
        /// </summary>
        public string selectForSearchContagem() => 
          $@"
                {SqlField.get(()=> Ide)},
                {SqlField.get(()=> Filial__Codigo)},
                {SqlField.get(()=> Sequencia)},
                {SqlField.get(()=> Data)},
                {SqlField.get(()=> Efetivado)},
                {SqlField.get(()=> Desefetivado)},
                {SqlField.get(()=> Data_Alteracao)},
                {SqlField.get(()=> VendedorDR.Apelido)},
                {SqlField.get(()=> Observacao)}
                ";
        /// <summary>
        /// Sets the ordinals read by fillContagens. The reader must hold every column named here
        /// under the given alias.
        /// </summary>
        public void buildIndexContagens(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Efetivado = SqlFunction.getIndex(() => Efetivado, dr, alias);
            Desefetivado = SqlFunction.getIndex(() => Desefetivado, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            VendedorDR.Apelido = SqlFunction.getIndex(() => VendedorDR.Apelido, dr, alias);
            Observacao = SqlFunction.getIndex(() => Observacao, dr, alias);
            //Campos dependentes do alias passado por parametro
            ProdutosContados = SqlFunction.getIndex(() => Movimento_ProdutoDR.Ide, dr, alias);
            // The count totals have no columns of their own on the movement. They are found under
            // the names of the item Ide and Contagem_Digitado columns, so the query must alias its
            // aggregates to those names.
            UnidadesContadas = SqlFunction.getIndex(() => Movimento_ProdutoDR.Contagem_Digitado, dr, alias);
        }

        /// <summary>
        /// Builds a new Movimento holding only the count-search columns; mov.Vendedor must already
        /// exist on a new Movimento, since only its Apelido is set.
        /// </summary>
        public Movimento fillContagens(SqlDataReader dr)
        {
            var mov = new Movimento();

            mov.Ide = dr.toGuid(Ide);
            mov.Filial__Codigo = dr.toInt(Filial__Codigo);
            mov.Sequencia = dr.toInt(Sequencia);
            mov.Data = dr.toDateTime(Data);
            mov.Efetivado = dr.toBool(Efetivado);
            mov.Desefetivado = dr.toBool(Desefetivado);
            mov.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            mov.Vendedor.Apelido = dr.toString(VendedorDR.Apelido);
            mov.Observacao = dr.toString(Observacao);
            mov.ProdutosContados = dr.toInt(ProdutosContados);
            mov.UnidadesContadas = dr.toDecimal(UnidadesContadas);

            return mov;
        }

        /// <summary>
        /// Indexes the PDV search joins. CFe, NFCe and NFSe each get their own alias so their
        /// columns, which share names, resolve separately.
        /// </summary>
        public void buildIndexForBuscaPdv(SqlDataReader dr)
        {
            this.buildIndex(dr);
            VendedorDR.buildIndex(dr);
            Cli_ForDR.buildIndex(dr);
            Movimento_MesaDR.buildIndex(dr);
            Movimento_MesaDR.MesaDR.buildIndex(dr);
            CFeDR.buildIndex(dr, aliasCFe);
            NFCeDR.buildIndex(dr, aliasNFCe);
            NFSeDR.buildIndex(dr, aliasNFSe);
        }

        /// <summary>
        /// Reads by position, not by name: column 0 becomes "Desconto" and column 1 becomes
        /// "Promocao". The query must return those two totals in that order.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, decimal> fillTotalDescontoMaisPromocao(SqlDataReader dr)
        {
            var dict = new System.Collections.Generic.Dictionary<string, decimal>();
            dict.Add("Desconto", dr.toDecimal(0));
            dict.Add("Promocao", dr.toDecimal(1));
            return dict;
        }

        /// <summary>
        /// Reads column 0 with SqlDataReader.GetDecimal, which needs a non-null decimal value
        /// there; a NULL raises an exception.
        /// </summary>
        internal Movimento fillTotalComissao(SqlDataReader dr)
        {
            var mov = new Movimento();

            mov.Total_Comissao = dr.GetDecimal(0);

            return mov;
        }

        /// <summary>
        /// Indexes the per-salesperson summary. The summed sale and commission totals are found
        /// under the names of the item Valor_Final and Comissao columns, and their ordinals are
        /// kept in ValorTotalVenda and ValorTotalComissao.
        /// </summary>
        public void buildIndexResumoVendedorByCaixaMov(SqlDataReader dr, string alias = null)
        {
            VendedorDR.Ide = SqlFunction.getIndex(() => VendedorDR.Ide, dr, alias);
            VendedorDR.Apelido = SqlFunction.getIndex(() => VendedorDR.Apelido, dr, alias);

            ValorTotalVenda = SqlFunction.getIndex(() => Movimento_ProdutoDR.Valor_Final, dr, alias);
            ValorTotalComissao = SqlFunction.getIndex(() => Movimento_ProdutoDR.Comissao, dr, alias);
        }

        /// <summary>
        /// Stores the ordinal of the table Ide column in Mesa__Ide. Calling this replaces the
        /// ordinals for Delivery_Status, Total_Final and Total_Comissao.
        /// </summary>
        public void buildIndexResumoModoConsumoByCaixaMov(SqlDataReader dr, string alias = null)
        {
            Mesa__Ide = SqlFunction.getIndex(() => mesaDr.Ide, dr, alias);
            Delivery_Status = SqlFunction.getIndex(() => Delivery_Status, dr, alias);
            Total_Final = SqlFunction.getIndex(() => Total_Final, dr, alias);
            Total_Comissao = SqlFunction.getIndex(() => Total_Comissao, dr, alias);
        }

        /// <summary>
        /// Indexes canceled movements: table id and number, sequence, cancellation date, the
        /// canceling employee's nickname, and the final total. The shared table ordinal fields are
        /// overwritten here, so reindex before reusing another reader.
        /// </summary>
        public void buildIndexResumoMovCanceladosByCaixaMov(SqlDataReader dr, string alias = null)
        {
            Movimento_MesaDR.MesaDR.Ide = SqlFunction.getIndex(() => Movimento_MesaDR.MesaDR.Ide, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            Movimento_MesaDR.MesaDR.Numero = SqlFunction.getIndex(() => Movimento_MesaDR.MesaDR.Numero, dr, alias);
            Desefetivado_Data = SqlFunction.getIndex(() => Desefetivado_Data, dr,alias);
            Funcionario_DesefetivacaoDR.Apelido = SqlFunction.getIndex(() => Funcionario_DesefetivacaoDR.Apelido, dr, alias);
            Total_Final = SqlFunction.getIndex(() => Total_Final, dr, alias);
        }

        /// <summary>
        /// Indexes canceled items with their movement, table, cancel date and employee, quantity,
        /// unit and final values, product details and cancellation reason. Every lookup uses the
        /// same alias, so all these columns must come from one aliased source in the query.
        /// </summary>
        public void buildIndexResumoItensCanceladosByCaixaMov(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias); 
            Movimento_MesaDR.MesaDR.Ide = SqlFunction.getIndex(()=> Movimento_MesaDR.MesaDR.Ide, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            Movimento_MesaDR.MesaDR.Numero = SqlFunction.getIndex(()=> Movimento_MesaDR.MesaDR.Numero, dr, alias);
            Movimento_ProdutoDR.Cancelado_Data = SqlFunction.getIndex(()=> Movimento_ProdutoDR.Cancelado_Data, dr, alias);
            Movimento_ProdutoDR.Cancelado_FuncionarioObjDR.Apelido = SqlFunction.getIndex(()=> Movimento_ProdutoDR.Cancelado_FuncionarioObjDR.Apelido, dr, alias);
            Movimento_ProdutoDR.Qtde = SqlFunction.getIndex(() => Movimento_ProdutoDR.Qtde, dr, alias);
            Movimento_ProdutoDR.Valor_Unit = SqlFunction.getIndex(() => Movimento_ProdutoDR.Valor_Unit, dr, alias);
            Movimento_ProdutoDR.Valor_Final = SqlFunction.getIndex(() => Movimento_ProdutoDR.Valor_Final, dr, alias);
            Movimento_ProdutoDR.ProdutoDR.Codigo = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoDR.Codigo, dr,alias);
            Movimento_ProdutoDR.ProdutoDR.Nome = SqlFunction.getIndex(()=> Movimento_ProdutoDR.ProdutoDR.Nome, dr, alias);
            Movimento_ProdutoDR.ProdutoDR.Fracionado = SqlFunction.getIndex(()=>Movimento_ProdutoDR.ProdutoDR.Fracionado, dr, alias);
            Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal = SqlFunction.getIndex(()=> Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal, dr, alias);
            Movimento_ProdutoDR.MotivoCancelamento = SqlFunction.getIndex(()=> Movimento_ProdutoDR.MotivoCancelamento, dr, alias);
            Movimento_ProdutoDR.MotivoCancelamentoDR.Nome = SqlFunction.getIndex(() => Movimento_ProdutoDR.MotivoCancelamentoDR.Nome, dr, alias);
        }

        /// <summary>
        /// Indexes service-fee exemptions at both levels: the movement totals and the item
        /// commission and type. That lets each row be read at either level.
        /// </summary>
        public void buildIndexResumoIsencaoTaxaServicoByCaixaMov(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Movimento_MesaDR.MesaDR.Numero = SqlFunction.getIndex(() => Movimento_MesaDR.MesaDR.Numero, dr, alias);
            Total_Final = SqlFunction.getIndex(() => Total_Final, dr, alias);
            Total_Comissao = SqlFunction.getIndex(() => Total_Comissao, dr, alias);
            Movimento_ProdutoDR.Comissao = SqlFunction.getIndex(()=> Movimento_ProdutoDR.Comissao, dr, alias);
            Movimento_ProdutoDR.Tipo = SqlFunction.getIndex(() => Movimento_ProdutoDR.Tipo, dr, alias);
        }
        
        /// <summary>
        /// Reads the salesperson summary using the ordinals from
        /// buildIndexResumoVendedorByCaixaMov; only the nickname and the two totals are copied, and
        /// the indexed salesperson Ide is not read.
        /// </summary>
        internal Movimento fillResumoVendedorByCaixaMov(SqlDataReader dr)
        {
            var mov = new Movimento();
            mov.Vendedor.Apelido = dr.toString(VendedorDR.Apelido);
            mov.ValorTotalVenda = dr.toDecimal(ValorTotalVenda);
            mov.ValorTotalComissao = dr.toDecimal(ValorTotalComissao);
            return mov;
        }
    }
}
