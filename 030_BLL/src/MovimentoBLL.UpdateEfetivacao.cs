/*
 * Writes a Movimento's effectuation, reversal and print-tracking state back to the database
 * through MovimentoDAL. Each method follows the same pattern. It builds a fresh MovimentoDAL and
 * puts a comma-separated list of column assignments in field. It puts a filter on Ide, plus Status
 * for the print methods, in where. It fills a SqlParameter list matching every column named in
 * those strings, then calls updateField once. updateDesefetivar can extend both the column list
 * and the parameter list before that call. It may also close the linked Movimento_Mesa through
 * Movimento_MesaBLL first.
 */
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using Newtonsoft.Json;
using DALCore.Databases;
using DAL.DataRecords;
using Util.Enumerators;


namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Persists the full effectuation state of obj. That covers the general, stock and
        /// financial flags with their dates and users, the Caixa it was posted to, and the machine
        /// name, version and MAC. Every value, including Data_Alteracao, is read from obj as it is,
        /// so the caller must fill them beforehand. The row is chosen by obj.Ide.
        /// </summary>
        public static void updateEfetivar(Entity.Movimento obj)
        {
            var db = new DAL.MovimentoDAL();
            // Each column named here gets a parameter below, built from the same column selector.
            // Adding a column to one list without the other leaves the statement and its
            // parameters out of step.
            db.field = $@"
                         {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Data)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Por)},
                         {SqlFilter.equalOnlyField(() => db.tbl.EfetivadoEstoque)},
                         {SqlFilter.equalOnlyField(() => db.tbl.EfetivadoEstoquePor)},
                         {SqlFilter.equalOnlyField(() => db.tbl.EfetivadoEstoqueData)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Caixa__Ide)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Caixa__Codigo)},
                         {SqlFilter.equalOnlyField(() => db.tbl.EfetivadoFinanceiro)},
                         {SqlFilter.equalOnlyField(() => db.tbl.EfetivadoFinanceiroPor)},
                         {SqlFilter.equalOnlyField(() => db.tbl.EfetivadoFinanceiroData)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Caixa_MovIde)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Machine_Name)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Versao)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Machine_Mac)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Por__Ide)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Estoque_Por__Ide)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Financeiro_Por__Ide)}
                         ";
            // Only the row whose Ide equals obj.Ide is targeted; its parameter is the last one
            // added below.
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";

            // The braces that follow are a plain scope block that only groups the Add calls; the
            // list lives on as db.param.
            List<SqlParameter> param = new List<SqlParameter>();
            {
                // SqlDbType sets each parameter's type: DateTime for dates, Bit for flags, Int for
                // the ...Por and ...Codigo columns, UniqueIdentifier for the ...__Ide and
                // ...MovIde keys, and VarChar for machine name, version and MAC.
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, obj.Efetivado));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Data), SqlDbType.DateTime, obj.Efetivado_Data));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Por), SqlDbType.Int, obj.Efetivado_Por));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoEstoque), SqlDbType.Bit, obj.EfetivadoEstoque));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoEstoquePor), SqlDbType.Int, obj.EfetivadoEstoquePor));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoEstoqueData), SqlDbType.DateTime, obj.EfetivadoEstoqueData));
                // Caixa__Ide and Caixa__Codigo are written together, both taken straight from obj.
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Ide), SqlDbType.UniqueIdentifier, obj.Caixa__Ide));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, obj.Caixa__Codigo));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoFinanceiro), SqlDbType.Bit, obj.EfetivadoFinanceiro));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoFinanceiroPor), SqlDbType.Int, obj.EfetivadoFinanceiroPor));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EfetivadoFinanceiroData), SqlDbType.DateTime, obj.EfetivadoFinanceiroData));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, obj.Caixa_MovIde));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Machine_Name), SqlDbType.VarChar, obj.Efetivado_Machine_Name));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Versao), SqlDbType.VarChar, obj.Efetivado_Versao));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Machine_Mac), SqlDbType.VarChar, obj.Efetivado_Machine_Mac));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Efetivado_Por__Ide));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Estoque_Por__Ide), SqlDbType.UniqueIdentifier, obj.Efetivado_Estoque_Por__Ide));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Financeiro_Por__Ide), SqlDbType.UniqueIdentifier, obj.Efetivado_Financeiro_Por__Ide));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
            }
            db.param = param;
            db.updateField();
        }

        /// <summary>
        /// Records a reversal of obj: the Desefetivado flag, date and user, the machine data,
        /// Caixa_MovIde, and the cancellation reason by key and code. Unlike updateEfetivar, it can
        /// also rewrite the effectuation columns. It changes obj itself along the way.
        /// </summary>
        public static void updateDesefetivar(Entity.Movimento obj)
        {
            var db = new DAL.MovimentoDAL();
            db.field = $@"
                         {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado_Data)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado_Por)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado_Por__Ide)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Caixa_MovIde)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado_Machine_Name)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado_Versao)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Desefetivado_Machine_Mac)},
                         {SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Ide)},
                         {SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Codigo)}
                         ";
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Ide)}";

            List<SqlParameter> param = new List<SqlParameter>();
            {
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), SqlDbType.Bit, obj.Desefetivado));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Data), SqlDbType.DateTime, obj.Desefetivado_Data));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Por), SqlDbType.Int, obj.Desefetivado_Por));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Desefetivado_Por__Ide));
                // Caixa_MovIde is written on reversal as well, with whatever value obj currently
                // holds.
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa_MovIde), SqlDbType.UniqueIdentifier, obj.Caixa_MovIde));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Machine_Name), SqlDbType.VarChar, obj.Desefetivado_Machine_Name));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Versao), SqlDbType.VarChar, obj.Desefetivado_Versao));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado_Machine_Mac), SqlDbType.VarChar, obj.Desefetivado_Machine_Mac));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Ide), SqlDbType.UniqueIdentifier, obj.MotivoCancelamento__Ide));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Codigo), SqlDbType.Int, obj.MotivoCancelamento__Codigo));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
            }

            // db.param now refers to the same list as param, so the Add calls on db.param in the
            // branch below grow this list.
            db.param = param;

            // Verificação se o movimento está com efetivado financeiro, caso contrário, deixa efetivado como true
            if (obj.isNotEfetivadoFinanceiro())
            {
                // obj is changed in place. After this call the caller sees Efetivado true, a new
                // Efetivado_Data and Funcionario_Efetivacao set to the logged-in user.
                obj.Efetivado = true;

                obj.Efetivado_Data = DateTime.Now;
                // Efetivado_Por__Ide and Efetivado_Por are read from obj further down as they
                // stand; this block assigns Funcionario_Efetivacao, not those two properties.
                obj.Funcionario_Efetivacao = Login.get.User;

                // The appended text starts with a comma because field already ends with
                // MotivoCancelamento__Codigo. Each of the four extra columns gets a parameter just
                // below.
                db.field +=
                        $@",{SqlFilter.equalOnlyField(() => db.tbl.Efetivado)},
                                {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Data)},
                                {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Por__Ide)},
                                {SqlFilter.equalOnlyField(() => db.tbl.Efetivado_Por)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Data), SqlDbType.DateTime, obj.Efetivado_Data));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), SqlDbType.Bit, obj.Efetivado));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Por__Ide), SqlDbType.UniqueIdentifier, obj.Efetivado_Por__Ide));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado_Por), SqlDbType.Int, obj.Efetivado_Por));

                // The Movimento_Mesa is closed, using the logged-in user and its print-area
                // settings, only when the movement is linked to one (Movimento_Mesa__Ide not
                // empty). This runs before updateField, so it happens before the movement row
                // itself is written.
                if(obj.Movimento_Mesa__Ide.isNotEmpty())
                    Movimento_MesaBLL.fechaMesaNaoEfetivada(obj, Login.get.User, Login.get.getAreasImpressaoSaidaConfig());
            }

            // A single update writes the reversal columns plus, when the branch ran, the four
            // effectuation columns.
            db.updateField();
        }

        /// <summary>
        /// Stores ticket print data: the print date, TicketImpressoPor__Ide and the TicketImpresso
        /// flag, with Data_Alteracao set from the clock.
        /// </summary>
        public static void updateDadosImpressao(Entity.Movimento obj)
        {
            var db = new DAL.MovimentoDAL();
            db.field = $@"
                         {SqlFilter.equalOnlyField(() => db.tbl.TicketImpressoData)},
                         {SqlFilter.equalOnlyField(() => db.tbl.TicketImpressoPor__Ide)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)},
                         {SqlFilter.equalOnlyField(() => db.tbl.TicketImpresso)}";
            // The Status condition is paired with the Excluido value below. A row already marked
            // Excluido is therefore left untouched even when its Ide matches, and the call then
            // updates nothing.
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Ide)} AND
                          {SqlFilter.notEqualOnlyField(() => db.tbl.Status)}";

            List<SqlParameter> param = new List<SqlParameter>();
            {
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TicketImpressoData), SqlDbType.DateTime, obj.TicketImpressoData));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TicketImpressoPor__Ide), SqlDbType.UniqueIdentifier, obj.TicketImpressoPor__Ide));
                // Data_Alteracao comes from DateTime.Now here rather than from obj, unlike in
                // updateEfetivar and updateDesefetivar.
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TicketImpresso), SqlDbType.Bit, obj.TicketImpresso));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
                // Registro.Status.Excluido is converted with toInt to fill the Int parameter used
                // by the not-equal Status filter.
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            }
            db.param = param;
            db.updateField();
        }

        /// <summary>
        /// Same pattern as updateDadosImpressao for the DAV print. Only DavImpressoData and a fresh
        /// Data_Alteracao are written, and rows marked Excluido are skipped by the Status filter.
        /// </summary>
        public static void updateDadosImpressaoDav(Entity.Movimento obj)
        {
            var db = new DAL.MovimentoDAL();
            db.field = $@"
                         {SqlFilter.equalOnlyField(() => db.tbl.DavImpressoData)},
                         {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";
            // The where clause matches the ticket method's: the Ide must match and Status must
            // differ from Excluido. The two parameters for it are the last two added below.
            db.where = $@"{SqlFilter.equalOnlyField(() => db.tbl.Ide)} AND
                          {SqlFilter.notEqualOnlyField(() => db.tbl.Status)}";

            List<SqlParameter> param = new List<SqlParameter>();
            {
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DavImpressoData), SqlDbType.DateTime, obj.DavImpressoData));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
                param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            }
            db.param = param;
            db.updateField();
        }
    }
}
