/*
 * Partial record class for Movimento_Produto that supplies the table name and aliased table text
 * required by DataRecord, and holds a pre-built record object for each related entity.
 */
using Entity;
using DALCore.Databases;
using DALCore.DataRecords;

namespace DALCore.DataRecords
{
    public partial class Movimento_ProdutoCoreDR : DataRecord<Movimento_Produto>
    {
        #region // TABLE ALIAS & NAME

        public override string TABLE_NAME { get; } = "Movimento_Produto";
        /// <summary>
        /// In SQL, the AS clause lets queries refer to this table by the class name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Movimento_Produto AS Movimento_ProdutoCoreDR";
        #endregion

        #region Foreign DataRecords
        /// <summary>
        /// Each field is created with the record, so every instance builds twelve related records;
        /// fields of the same type, such as the three employee ones, get separate instances.
        /// </summary>
        public FilialCoreDR FilialDR = new FilialCoreDR();
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
        public FuncionarioCoreDR VendedorDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR  Cancelado_FuncionarioObjDR = new FuncionarioCoreDR();
        public DeliveryCoreDR  DeliveryDR = new DeliveryCoreDR();
        public MovimentoCoreDR  Movimento_OrigemDR = new MovimentoCoreDR();
        public MovimentoCoreDR  MovimentoDR = new MovimentoCoreDR();
        public TransferenciaCoreDR  TransferenciaDR = new TransferenciaCoreDR();
        public FuncionarioCoreDR  Vendedor2DR = new FuncionarioCoreDR();
        public ProdutoGradeCoreDR  ProdutoGradeDR = new ProdutoGradeCoreDR();
        public ProdutoComposicaoCoreDR  ProdutoComposicaoDR = new ProdutoComposicaoCoreDR();
        public TabelaPrecoCoreDR  TabelaPrecoDR = new TabelaPrecoCoreDR();
        #endregion
	}
}
