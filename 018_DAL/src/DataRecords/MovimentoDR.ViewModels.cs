/*
 * Maps rows of several joined movement queries onto view models or onto Movimento entities, in
 * pairs of methods. Each buildIndex method stores whatever SqlFunction.getIndex returns for a
 * field into that same field, on this record or on a nested record. The matching fill method hands
 * those stored values to the reader's conversion extensions (toGuid, toInt, toString and so on).
 * The fill methods read only those stored fields and never call Read, so a caller runs the
 * buildIndex method once for a reader, then advances the reader itself and calls the paired fill
 * method for each row. Because the record holds these stored references, one instance serves one
 * result shape at a time.
 */
using DALCore.Databases.SqlRecords;
using Entity.Models.Input.PedidoInputModels;
using Entity.Models.View.OrdemServicoViewModel;
using Entity.Models.View.ExpedicaoViewModels;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class MovimentoDR : DALCore.DataRecords.MovimentoCoreDR
    {
        /// <summary>
        /// Resolves the references for the movement search. The optional alias goes to every
        /// getIndex call, so the same fields can be resolved for a query whose columns carry a
        /// prefix. fillJoinBuscarMovimento depends on every field set here.
        /// </summary>
        public void buildIndexBuscarMovimento(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Tipo_Operacao = SqlFunction.getIndex(() => this.Tipo_Operacao, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr, alias);
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr, alias);
            this.Total_Final = SqlFunction.getIndex(() => this.Total_Final, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);

            //Fornecedor
            this.Cli_ForDR.Ide = SqlFunction.getIndex(() => this.Cli_ForDR.Ide, dr, alias);
            this.Cli_ForDR.Nome = SqlFunction.getIndex(() => this.Cli_ForDR.Nome, dr, alias);
            this.Cli_ForDR.Cidade = SqlFunction.getIndex(() => this.Cli_ForDR.Cidade, dr, alias);

            //Vendedor
            this.VendedorDR.Nome = SqlFunction.getIndex(() => this.VendedorDR.Nome, dr, alias);
        }

        /// <summary>
        /// Builds a new view model for the reader's current row. Each conversion uses the reference
        /// that buildIndexBuscarMovimento left in the field of the same name.
        /// </summary>
        public BuscaMovimentoViewModel fillJoinBuscarMovimento(SqlDataReader dr)
        {
            var viewModel = new BuscaMovimentoViewModel();
            viewModel.Ide = dr.toGuid(this.Ide);
            viewModel.TipoOperacao = dr.toString(this.Tipo_Operacao);
            viewModel.Sequencia = dr.toInt(this.Sequencia);
            viewModel.FilialCodigo = dr.toInt(this.Filial__Codigo);
            viewModel.TotalFinal = dr.toDecimal(this.Total_Final);
            viewModel.DataCriacao = dr.toDateTime(this.Data);

            //Fornecedor
            viewModel.IdeFornecedor = dr.toGuid(this.Cli_ForDR.Ide);
            viewModel.NomeFornecedor = dr.toString(this.Cli_ForDR.Nome);
            viewModel.CidadeFornecedor = dr.toString(this.Cli_ForDR.Cidade);

            //Vendedor
            viewModel.NomeVendedor = dr.toString(this.VendedorDR.Nome);

            return viewModel;
        }

        /// <summary>
        /// The order-search variant takes no alias. It resolves no Tipo_Operacao or Total_Final,
        /// and it adds the expected delivery date from the nested MovimentoProdutoEncomendaDR.
        /// </summary>
        public void buildIndexBuscarMovimentoEncomenda(SqlDataReader dr)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr);
            this.Filial__Codigo = SqlFunction.getIndex(() => this.Filial__Codigo, dr);
            this.Data = SqlFunction.getIndex(() => this.Data, dr);

            //Fornecedor
            this.Cli_ForDR.Ide = SqlFunction.getIndex(() => this.Cli_ForDR.Ide, dr);
            this.Cli_ForDR.Nome = SqlFunction.getIndex(() => this.Cli_ForDR.Nome, dr);

            //MovimentoProdutoEncomenda
            this.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega = SqlFunction.getIndex(() => this.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega, dr);

            //Fornecedor
            this.Cli_ForDR.Cidade = SqlFunction.getIndex(() => this.Cli_ForDR.Cidade, dr);

            //Vendedor
            this.VendedorDR.Nome = SqlFunction.getIndex(() => this.VendedorDR.Nome, dr);
        }

        /// <summary>
        /// Pairs with buildIndexBuscarMovimentoEncomenda. TipoOperacao and TotalFinal are never
        /// assigned here, so callers see whatever BuscaMovimentoViewModel gives them on
        /// construction.
        /// </summary>
        public BuscaMovimentoViewModel fillJoinBuscarMovimentoEncomenda(SqlDataReader dr)
        {
            var viewModel = new BuscaMovimentoViewModel();
            viewModel.Ide = dr.toGuid(this.Ide);
            viewModel.Sequencia = dr.toInt(this.Sequencia);
            viewModel.FilialCodigo = dr.toInt(this.Filial__Codigo);
            viewModel.DataCriacao = dr.toDateTime(this.Data);

            //Fornecedor
            viewModel.IdeFornecedor = dr.toGuid(this.Cli_ForDR.Ide);
            viewModel.NomeFornecedor = dr.toString(this.Cli_ForDR.Nome);

            //MovimentoProdutoEncomenda
            viewModel.PrevisaoEntrega = dr.toDateTime(this.MovimentoProdutoEncomendaDR.DataPrevisaoEntrega);

            //Fornecedor
            viewModel.CidadeFornecedor = dr.toString(this.Cli_ForDR.Cidade);

            //Vendedor
            viewModel.NomeVendedor = dr.toString(this.VendedorDR.Nome);

            return viewModel;
        }

        /// <summary>
        /// Unlike the search methods, this one stores the branch code reference in FilialDR.Codigo
        /// and not in Filial__Codigo, and the expedition dates in ExpedicaoDR. The alias applies to
        /// every field, including the nested ones.
        /// </summary>
        public void buildIndexMovimentoForExpedicao(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr, alias);
            this.Total_Final = SqlFunction.getIndex(() => this.Total_Final, dr, alias);
            this.FilialDR.Codigo = SqlFunction.getIndex(() => this.FilialDR.Codigo, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);

            //Cli_For
            this.Cli_ForDR.Nome = SqlFunction.getIndex(() => this.Cli_ForDR.Nome, dr, alias);

            //Expedicao
            this.ExpedicaoDR.DataInicio = SqlFunction.getIndex(() => this.ExpedicaoDR.DataInicio, dr, alias);
            this.ExpedicaoDR.DataFim = SqlFunction.getIndex(() => this.ExpedicaoDR.DataFim, dr, alias);
        }
        /// <summary>
        /// Pairs with buildIndexMovimentoForExpedicao despite the different name. It reads the
        /// branch code from FilialDR.Codigo for that reason. The two dates go onto
        /// viewModel.ExpedicaoRelacionada, which this method never creates, so it relies on the
        /// view model's constructor to provide that object.
        /// </summary>
        public MovimentoExpedicaoViewModel fillJoinFornecedorMovimentoForExpedicao(SqlDataReader dr)
        {
            var viewModel = new MovimentoExpedicaoViewModel();

            viewModel.Ide = dr.toGuid(this.Ide);
            viewModel.Sequencia = dr.toInt(this.Sequencia);
            viewModel.Data = dr.toDateTime(this.Data);
            viewModel.ClienteNome = dr.toString(this.Cli_ForDR.Nome);
            viewModel.FilialCodigo = dr.toInt(this.FilialDR.Codigo);
            viewModel.Total = dr.toDecimal(this.Total_Final);

            viewModel.ExpedicaoRelacionada.DataInicio = dr.toDateTime(this.ExpedicaoDR.DataInicio);
            viewModel.ExpedicaoRelacionada.DataFim = dr.toDateTime(this.ExpedicaoDR.DataFim);

            return viewModel;
        }

        /// <summary>
        /// Calls the inherited buildIndex first, so the references used by the inherited fill are
        /// in place. Then it adds one reference for the customer's CodigoCcmPedido column.
        /// </summary>
        public void buildIndexCcmEnvioStatusPedido(SqlDataReader dr)
        {
            this.buildIndex(dr);

            this.Cli_ForDR.CodigoCcmPedido = SqlFunction.getIndex(() => this.Cli_ForDR.CodigoCcmPedido, dr);
        }
        /// <summary>
        /// The inherited fill creates and fills the entity first. Only after that can the extra
        /// integer be written onto its Cli_For, which assumes fill returns an entity with Cli_For
        /// set.
        /// </summary>
        public Entity.Movimento fillForCcmEnvioStatusPedido(SqlDataReader dr)
        {
            var movimento = this.fill(dr);

            movimento.Cli_For.CodigoCcmPedido = dr.toInt(this.Cli_ForDR.CodigoCcmPedido);

            return movimento;
        }

         /// <summary>
         /// Same pattern as the CodigoCcmPedido pair: the inherited references first, then one
         /// extra customer column, CodigoTelriBex.
         /// </summary>
         public void buildIndexTelriBexEnvioStatusPedido(SqlDataReader dr)
        {
            this.buildIndex(dr);

            this.Cli_ForDR.CodigoTelriBex = SqlFunction.getIndex(() => this.Cli_ForDR.CodigoTelriBex, dr);
        }

        /// <summary>
        /// Fills the standard entity, then overwrites only Cli_For.CodigoTelriBex using the
        /// reference added by buildIndexTelriBexEnvioStatusPedido.
        /// </summary>
        public Entity.Movimento fillForTelriBexEnvioStatusPedido(SqlDataReader dr)
        {
            var movimento = this.fill(dr);

            movimento.Cli_For.CodigoTelriBex = dr.toInt(this.Cli_ForDR.CodigoTelriBex);

            return movimento;
        }

        /// <summary>
        /// Pairs with buildIndexOrdemServicoHistoricoPorCliente below. The situation comes from the
        /// Sigla of the nested situation record and the type from the Nome of the nested type
        /// record. The three dates are converted separately, so each keeps the column it was
        /// resolved from.
        /// </summary>
        public OrdemServicoHistoricoPorClienteViewModel fillJoinHistoricoPorCliente(SqlDataReader dr)
        {
            var viewModel = new OrdemServicoHistoricoPorClienteViewModel();

            viewModel.MovimentoIde = dr.toGuid(this.Ide);
            viewModel.Responsavel = dr.toString(this.Movimento_OSDR.Responsavel);
            viewModel.ClienteNome = dr.toString(this.Cli_ForDR.Nome);
            viewModel.NumeroOs = dr.toInt(this.Movimento_OSDR.Codigo_OS);
            viewModel.Situacao = dr.toString(this.Movimento_OSDR.OS_SituacaoDR.Sigla);
            viewModel.TipoOs = dr.toString(this.Movimento_OSDR.OS_TipoDR.Nome);
            viewModel.IdentificacaoEquip = dr.toString(this.Movimento_OSDR.Descricao_Equip);
            viewModel.Prioridade = dr.toInt(this.Movimento_OSDR.Prioridade);
            viewModel.DataCadastro = dr.toDateTime(this.Movimento_OSDR.Cadastro_Data);
            viewModel.DataPrevisao = dr.toDateTime(this.Movimento_OSDR.Data_Prevista_Conclusao);
            viewModel.DataConclusao = dr.toDateTime(this.Movimento_OSDR.Data_Conclusao);

            return viewModel;
        }

        /// <summary>
        /// Lambdas written without "this." still point at the same instance's Movimento_OSDR, so
        /// every field here resolves like the ones written with "this.". No alias is passed, so the
        /// query's column names must match without a prefix.
        /// </summary>
        public void buildIndexOrdemServicoHistoricoPorCliente(SqlDataReader dr)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr);
            this.Movimento_OSDR.Responsavel = SqlFunction.getIndex(() => Movimento_OSDR.Responsavel, dr);
            this.Cli_ForDR.Nome = SqlFunction.getIndex(() => this.Cli_ForDR.Nome, dr);
            this.Movimento_OSDR.Codigo_OS = SqlFunction.getIndex(() => Movimento_OSDR.Codigo_OS, dr);
            this.Movimento_OSDR.OS_SituacaoDR.Sigla = SqlFunction.getIndex(() => Movimento_OSDR.OS_SituacaoDR.Sigla, dr);
            this.Movimento_OSDR.OS_TipoDR.Nome = SqlFunction.getIndex(() => Movimento_OSDR.OS_TipoDR.Nome, dr);
            this.Movimento_OSDR.Descricao_Equip = SqlFunction.getIndex(() => Movimento_OSDR.Descricao_Equip, dr);
            this.Movimento_OSDR.Prioridade = SqlFunction.getIndex(() => Movimento_OSDR.Prioridade, dr);
            this.Movimento_OSDR.Cadastro_Data = SqlFunction.getIndex(() => Movimento_OSDR.Cadastro_Data, dr);
            this.Movimento_OSDR.Data_Prevista_Conclusao = SqlFunction.getIndex(() => Movimento_OSDR.Data_Prevista_Conclusao, dr);
            this.Movimento_OSDR.Data_Conclusao = SqlFunction.getIndex(() => Movimento_OSDR.Data_Conclusao, dr);

        }

        /// <summary>
        /// Returns a Movimento holding only the service-order fields listed here and the customer;
        /// no other Movimento property is assigned. The customer is built by Cli_ForDR.fill, which
        /// works from the references that buildIndexByCampoPersonalizado resolves on Cli_ForDR.
        /// </summary>
        public Entity.Movimento fillJoinByCampoPersonalizado(SqlDataReader dr)
        {
            var movimento = new Entity.Movimento();

            movimento.Movimento_OS.Responsavel = dr.toString(this.Movimento_OSDR.Responsavel);
            movimento.Movimento_OS.OS_Tipo__Ide = dr.toGuid(this.Movimento_OSDR.OS_Tipo__Ide);
            movimento.Movimento_OS.Prioridade = dr.toInt(this.Movimento_OSDR.Prioridade);
            movimento.Movimento_OS.Campo1 = dr.toString(this.Movimento_OSDR.Campo1);
            movimento.Movimento_OS.Campo2 = dr.toString(this.Movimento_OSDR.Campo2);
            movimento.Movimento_OS.Campo3 = dr.toString(this.Movimento_OSDR.Campo3);
            movimento.Movimento_OS.Campo4 = dr.toString(this.Movimento_OSDR.Campo4);
            movimento.Movimento_OS.Campo5 = dr.toString(this.Movimento_OSDR.Campo5);
            movimento.Movimento_OS.Campo6 = dr.toString(this.Movimento_OSDR.Campo6);
            movimento.Movimento_OS.Campo7 = dr.toString(this.Movimento_OSDR.Campo7);
            movimento.Movimento_OS.Campo8 = dr.toString(this.Movimento_OSDR.Campo8);
            movimento.Movimento_OS.Campo9 = dr.toString(this.Movimento_OSDR.Campo9);
            movimento.Movimento_OS.Campo10 = dr.toString(this.Movimento_OSDR.Campo10);
            movimento.Cli_For = this.Cli_ForDR.fill(dr);

            return movimento;
        }

        /// <summary>
        /// Resolves the responsible person, the type, the priority and the ten custom field
        /// columns, one reference each. The numbered Campo fields must keep the same numbers in the
        /// fill method, or values land in the wrong custom field.
        /// </summary>
        public void buildIndexByCampoPersonalizado(SqlDataReader dr)
        {
            this.Movimento_OSDR.Responsavel = SqlFunction.getIndex(() => this.Movimento_OSDR.Responsavel, dr);
            this.Movimento_OSDR.OS_Tipo__Ide = SqlFunction.getIndex(() => this.Movimento_OSDR.OS_Tipo__Ide, dr);
            this.Movimento_OSDR.Prioridade = SqlFunction.getIndex(() => this.Movimento_OSDR.Prioridade, dr);
            this.Movimento_OSDR.Campo1 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo1, dr);
            this.Movimento_OSDR.Campo2 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo2, dr);
            this.Movimento_OSDR.Campo3 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo3, dr);
            this.Movimento_OSDR.Campo4 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo4, dr);
            this.Movimento_OSDR.Campo5 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo5, dr);
            this.Movimento_OSDR.Campo6 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo6, dr);
            this.Movimento_OSDR.Campo7 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo7, dr);
            this.Movimento_OSDR.Campo8 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo8, dr);
            this.Movimento_OSDR.Campo9 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo9, dr);
            this.Movimento_OSDR.Campo10 = SqlFunction.getIndex(() => this.Movimento_OSDR.Campo10, dr);
            
            // The customer's own buildIndex fills the nested references that Cli_ForDR.fill reads
            // in fillJoinByCampoPersonalizado. Leaving it out would leave the customer mapping
            // without resolved columns.
            this.Cli_ForDR.buildIndex(dr);
        }

    }
}
