/*
 * Maps rows of a SqlDataReader into cash-register movement entities and view models, pairing each
 * buildIndex method with a matching fill method. A buildIndex call stores column ordinals in
 * fields of this record and of the nested records it holds (filial, caixa, opening and closing
 * user). The matching fill call then reads the current row through those ordinals, so the build
 * step must run on the same result set before any fill. The variants differ in which joined
 * records take part, so each query must return the columns its chosen pair expects.
 */
namespace DAL.DataRecords
{
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Util.Extensions;
    public class Financeiro_Caixa_MovDR : DALCore.DataRecords.Financeiro_Caixa_MovCoreDR
    {
        /// <summary>
        /// Fills the movement's own columns first, then lets each nested record read its joined
        /// columns from the same row, using the ordinals set by buildIndexJoin.
        /// </summary>
        public override Entity.Financeiro_Caixa_Mov fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Caixa_Mov entity = this.fill(dr);
            entity.FilialObj = FilialObjDR.fill(dr);
            entity.CaixaObj = this.CaixaDR.fill(dr);
            entity.Abertura_UsuarioObj = Abertura_UsuarioObjDR.fill(dr);
            entity.Fechamento_UsuarioObj = Fechamento_UsuarioObjDR.fill(dr);


            return entity;
        }
        
        /// <summary>
        /// The alias applies only to this record's own columns, while the two user records are
        /// indexed under the aliases abertura and fechamento, which the query's column naming has
        /// to match.
        /// </summary>
        public override void buildIndexJoin(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr,alias);
            FilialObjDR.buildIndex(dr);
            this.CaixaDR.buildIndex(dr);
            Abertura_UsuarioObjDR.buildIndex(dr,"abertura");
            Fechamento_UsuarioObjDR.buildIndex(dr,"fechamento");
        }

        /// <summary>
        /// Reads an aggregate row by fixed position rather than through indexed ordinals, so no
        /// buildIndex call is needed and the query must return count, total and value in columns 0,
        /// 1 and 2.
        /// </summary>
        public Entity.Financeiro_Caixa_Mov fillItensCancelados(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            Entity.Financeiro_Caixa_Mov row = new Entity.Financeiro_Caixa_Mov();


            row.QtdeItensCancelados = dr.toInt(0);
            row.TotalItensCancelados = dr.toDecimal(1);
            row.ValorItensCancelados = dr.toDecimal(2);
            return row;
        }
        
        /// <summary>
        /// Indexes only this record, the caixa and the opening user, with no alias for the user,
        /// and pairs with fillJoinNF.
        /// </summary>
        public void buildIndexJoinNF(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.CaixaDR.buildIndex(dr);
            Abertura_UsuarioObjDR.buildIndex(dr);
        }

        public Entity.Financeiro_Caixa_Mov fillJoinNF(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Caixa_Mov entity = this.fill(dr);
            entity.CaixaObj = this.CaixaDR.fill(dr);
            entity.Abertura_UsuarioObj = Abertura_UsuarioObjDR.fill(dr);
            return entity;
        }

        /// <summary>
        /// Adds the opening user's permission group, indexed through the user record's own nested
        /// record.
        /// </summary>
        public void buildIndexJoinCaixaAndFuncionario(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.CaixaDR.buildIndex(dr);
            Abertura_UsuarioObjDR.buildIndex(dr);
            Abertura_UsuarioObjDR.Permissao_GrupoDR.buildIndex(dr);
        }

        public Entity.Financeiro_Caixa_Mov fillJoinCaixaAndFuncionario(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Caixa_Mov entity = this.fill(dr);
            entity.CaixaObj = this.CaixaDR.fill(dr);
            entity.Abertura_UsuarioObj = Abertura_UsuarioObjDR.fill(dr);
            // The group is attached to the user object filled on the line above, so these two
            // steps must stay in this order.
            entity.Abertura_UsuarioObj.Permissao_Grupo = Abertura_UsuarioObjDR.Permissao_GrupoDR.fill(dr);
            return entity;
        }

        /// <summary>
        /// Overwrites the Caixa, Abertura_Usuario__Ide and Filial ordinal fields that
        /// fillForCaixaAberto then reads, so any ordinals those fields held before are replaced for
        /// later fills on this record.
        /// </summary>
        public void buildIndexForCaixaAberto(System.Data.SqlClient.SqlDataReader dr)
        {
            Caixa = SqlFunction.getIndex(() => Caixa, dr);
            Abertura_Usuario__Ide = SqlFunction.getIndex(() => Abertura_Usuario__Ide, dr);
            Filial = SqlFunction.getIndex(() => Filial, dr);
        }

        public Entity.Models.View.CaixaViewModels.CaixaAbertoViewModel fillForCaixaAberto(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Models.View.CaixaViewModels.CaixaAbertoViewModel entity = new Entity.Models.View.CaixaViewModels.CaixaAbertoViewModel();

            entity.Caixa = dr.toInt(Caixa);
            entity.AberturaUsuario__Ide = dr.toGuid(Abertura_Usuario__Ide);
            entity.Filial__Codigo = dr.toInt(Filial);
            return entity;
        }

        /// <summary>
        /// Writes ordinals into the Nome and Codigo fields of the nested caixa and user records as
        /// well as this record's fields, so a later fill on those nested records also sees these
        /// ordinals.
        /// </summary>
        public void buildIndexForCaixaPdvViewModel(System.Data.SqlClient.SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Mov_Caixa = SqlFunction.getIndex(() => Mov_Caixa, dr);
            this.CaixaDR.Nome = SqlFunction.getIndex(() => this.CaixaDR.Nome, dr);
            Abertura = SqlFunction.getIndex(() => Abertura, dr);
            Fechamento = SqlFunction.getIndex(() => Fechamento, dr);
            Abertura_UsuarioObjDR.Nome = SqlFunction.getIndex(() => Abertura_UsuarioObjDR.Nome,dr);
            MachineName = SqlFunction.getIndex(() => MachineName, dr);
            this.CaixaDR.Codigo = SqlFunction.getIndex(() => this.CaixaDR.Codigo, dr);
        }

        /// <summary>
        /// Reads only the columns indexed by buildIndexForCaixaPdvViewModel, including the nested
        /// caixa and user fields that method set.
        /// </summary>
        public Entity.Models.View.FinanceiroCaixaMovViewModels.FinanceiroCaixaMovForCaixaPdvViewModel fillForCaixaPdvViewModel(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Models.View.FinanceiroCaixaMovViewModels.FinanceiroCaixaMovForCaixaPdvViewModel entity = new Entity.Models.View.FinanceiroCaixaMovViewModels.FinanceiroCaixaMovForCaixaPdvViewModel();
            entity.Ide = dr.toGuid(Ide);
            entity.MovCaixa = dr.toInt(Mov_Caixa);
            entity.Caixa__Nome = dr.toString(CaixaDR.Nome);
            entity.Abertura = dr.toDateTime(Abertura);
            entity.Fechamento = dr.toDateTime(Fechamento);
            entity.AberturaUsuario__Nome = dr.toString(Abertura_UsuarioObjDR.Nome);
            entity.MachineName = dr.toString(MachineName);
            entity.Caixa__Codigo = dr.toInt(CaixaDR.Codigo);
            return entity;
        }
    }
	
}
