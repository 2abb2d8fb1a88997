/*
 * Builds SQL fragments and row readers for FormaPagamento queries. The default select and join
 * left-join Banco, AdministradoraCartao, ContaBancaria and ContaBancariaCarteira, and the full
 * variants add the administradora's CliFor and BandeiraCartao tables. Each read path pairs a
 * buildIndex method, which records column indexes in this record and its nested records, with a
 * fill method that builds objects from the current row. The index call must come first. Smaller
 * paths read only Ide for SPED, Ide and Descricao for combo boxes, or a movement id with the
 * description.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Sped.ViewModel;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.CustomClasses;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class FormaPagamentoDR : DALCore.DataRecords.FormaPagamentoCoreDR
    {       
        #region
        /// <summary>
        /// Typed as the DAL-layer AdministradoraCartaoDR so the full-join methods can call its
        /// buildIndexJoinFull and fillJoinFull. This single instance keeps the administradora
        /// column indexes between the index and fill steps.
        /// </summary>
        AdministradoraCartaoDR AdministradoraCartaoDR = new AdministradoraCartaoDR();
        #endregion


        #region CONSULTAS

        /// <summary>
        /// Lists the fields of all five tables that joinDefault joins, so the two are used
        /// together.
        /// </summary>
        public string selectDefault() =>
                allFields() + @", " +
                BancoDR.allFields() + @", " +
                AdministradoraCartaoDR.allFields() + @", " +
                ContaBancariaDR.allFields() + @", " +
                ContaBancariaCarteiraDR.allFields();
        
        /// <summary>
        /// All four joins are LEFT JOINs, so a payment method with no bank, card administrator,
        /// account or wallet still returns a row, with nulls in those columns.
        /// </summary>
        public string joinDefault() => 
                        SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, BancoDR.TABLE_ALIAS, () => Banco__Codigo, () => BancoDR.Codigo, TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, AdministradoraCartaoDR.TABLE_ALIAS, () => AdministradoraCartao__Ide, () => AdministradoraCartaoDR.Ide) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, ContaBancariaDR.TABLE_ALIAS, () => ContaBancaria__Ide, () => ContaBancariaDR.Ide) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, ContaBancariaCarteiraDR.TABLE_ALIAS, () => ContaBancariaCarteira__Ide, () => ContaBancariaCarteiraDR.Ide);    
        #endregion


        #region JOIN_CCM_PEDIDO

        /// <summary>
        /// Indexes only this record and the plain administradora columns, exactly what
        /// fillJoinCcmPedido reads; the alias applies to this record only.
        /// </summary>
        public void buildIndexJoinCcmPedido(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);

            AdministradoraCartaoDR.buildIndex(dr);
        }

        public FormaPagamento fillJoinCcmPedido(SqlDataReader dr)
        {
            var formaPagto = fill(dr);

            formaPagto.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);

            return formaPagto;
        }
        #endregion

        #region JOIN_FULL_ADMINISTRADORA
        
        //Select JoinFull
        public string selectDefaultFull() =>
                AdministradoraCartaoDR.CliForDR.allFields() + @",
                                                " + AdministradoraCartaoDR.BandeiraCartaoDR.allFields() + @",
                                                " + selectDefault();
        
        //JoinDefault
        public string joinDefaultFull() => joinDefault() + @" 
                                              " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, AdministradoraCartaoDR.CliForDR.TABLE_ALIAS, () => AdministradoraCartaoDR.Cli_For__Ide, () => AdministradoraCartaoDR.CliForDR.Ide) + @"
                                              " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, AdministradoraCartaoDR.BandeiraCartaoDR.TABLE_ALIAS, () => AdministradoraCartaoDR.Bandeira__Ide, () => AdministradoraCartaoDR.BandeiraCartaoDR.Ide);


        /// <summary>
        /// Indexes exactly the records that fillJoinAdministradoraFull reads, including the
        /// administradora's bandeira and cli/for columns. It must be used instead of
        /// buildIndexJoinCcmPedido before the full fill.
        /// </summary>
        public void buildIndexJoinAdministradoraFull (SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);

            AdministradoraCartaoDR.buildIndexJoinFull(dr);

            BancoDR.buildIndex(dr);

            ContaBancariaCarteiraDR.buildIndex(dr);

            ContaBancariaDR.buildIndex(dr);
        }

        /// <summary>
        /// Each nested fill reads the indexes its record stored during
        /// buildIndexJoinAdministradoraFull. Because of the left joins, those columns may be null
        /// when no related row exists.
        /// </summary>
        public FormaPagamento fillJoinAdministradoraFull (SqlDataReader dr)
        {
            FormaPagamento formaPagamento = fill(dr);

            formaPagamento.AdministradoraCartao = AdministradoraCartaoDR.fillJoinFull(dr);

            formaPagamento.Banco = BancoDR.fill(dr);

            formaPagamento.ContaBancariaCarteira = ContaBancariaCarteiraDR.fill(dr);

            formaPagamento.ContaBancaria = ContaBancariaDR.fill(dr);
            
            return formaPagamento;
        }
        #endregion
        
        #region SPED
        /// <summary>
        /// Indexes only Ide, the one column fillForSped reads.
        /// </summary>
        public void buildIndexForSped(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<int>(()=>Ide, dr);
        }

        public FormaPagamentoSpedViewModel fillForSped(SqlDataReader dr)
        {
            FormaPagamentoSpedViewModel formaPgto = new FormaPagamentoSpedViewModel();

            formaPgto.Ide = dr.toGuid(Ide);       

            return formaPgto ;
        }
        #endregion

        public void buildIndexFormaPagamentoDescricaoMovimento(SqlDataReader dr)
        {
            // The movement id index is stored on Movimento_FinanceiroDR rather than on this
            // record, and fillJoinFormaPagamentoDescricaoMovimento reads it from there.
            Movimento_FinanceiroDR.Movimento__Ide = SqlFunction.getIndex<int>(() => Movimento_FinanceiroDR.Movimento__Ide, dr);
            Descricao = SqlFunction.getIndex<int>(() => Descricao, dr);
        }

        public Entity.Models.View.MovimentoViewModels.FormaPagamentoDescricaoForBuscaVendaViewModel fillJoinFormaPagamentoDescricaoMovimento(SqlDataReader dr)
        {
            var ItemPedido = new Entity.Models.View.MovimentoViewModels.FormaPagamentoDescricaoForBuscaVendaViewModel();

            ItemPedido.MovimentoIde = dr.toGuid(Movimento_FinanceiroDR.Movimento__Ide);
            ItemPedido.FormaPagamentoDescricao = dr.toString(Descricao);

            return ItemPedido;
        }



        #region CONSULTAS COMBOBOX
        /// <summary>
        /// Indexes only Ide and Descricao, so the query behind it needs just those two columns.
        /// </summary>
        public void buildIndexComboBox(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr);
            Descricao = SqlFunction.getIndex<int>(() => Descricao, dr);
        }

        public ItemCombobox fillComboBox(SqlDataReader dr)
        {
            ItemCombobox ItemCombobox = new ItemCombobox();

            // The Ide is read as a Guid and converted to text, because the item value is a string.
            ItemCombobox.Value = dr.toGuid(Ide).ToString();

            ItemCombobox.Text = dr.toString(Descricao);

            return ItemCombobox;
        }
        #endregion
    }
}
