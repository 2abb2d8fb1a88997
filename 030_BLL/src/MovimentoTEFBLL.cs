using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using ApiStonePos.Request;
using ApiStonePos.Response;
using DAL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.Tef;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.ShipayViewModels;
using Muxx.Lib.Entities;
using Muxx.Lib.ValueObjects.Enums;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The TEF record of a card or Pix payment (Movimento_TEF): its request, answer and
    /// confirmation files, kept beside the Movimento_Financeiro it belongs to.
    /// </summary>
    public class MovimentoTEFBLL
    {
        private static readonly Movimento_TEFRepository repository = new Movimento_TEFRepository();

        public static Movimento_TEF get(Guid ide)
        {
            if (ide.isEmpty()) return new Movimento_TEF();

            var db = new Movimento_TEFDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// Inserts the record or, when it exists, updates it; a record without Ide gets one.
        /// updateMachine marks the change with this machine's data.
        /// </summary>
        public static void save(Movimento_TEF obj, bool updateMachine = false)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            setSaveProperties(obj, updateMachine);

            var db = new Movimento_TEFDAL();
            if (get(obj.Ide).Ide.isEmpty())
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// The machine that first saved the record is kept; the one changing it is written when
        /// updateMachine is set (as on every first save). A bridge sync keeps the stamps received.
        /// </summary>
        private static void setSaveProperties(Movimento_TEF obj, bool updateMachine)
        {
            if (Login.get.IsSyncBridge) return;
            if (obj.Save_Machine_Name.isEmpty()) obj.Save_Machine_Name = Login.get.Machine_Name;
            if (obj.Save_Machine_Mac.isEmpty()) obj.Save_Machine_Mac = Login.get.Machine_Mac;
            if (obj.TokenBridge.isEmpty()) obj.TokenBridge = Login.get.TokenBridge;
            if (updateMachine || obj.Machine_Name_Alteracao.isEmpty())
            {
                obj.Machine_Name_Alteracao = Login.get.Machine_Name;
                obj.Machine_Mac_Alteracao = Login.get.Machine_Mac;
            }
            obj.Data_Alteracao = DateTime.Now;
            obj.Versao_MibeVio = Login.get.AppVersion;
        }

        /// <summary>The same save inside the caller's unit of work.</summary>
        public static void old_save(Movimento_TEF obj, UnitOfWork unitOfWork = null)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();
            setSaveProperties(obj, true);

            var context = unitOfWork?.Context;
            if (repository.Find(context, obj.Ide) == null)
                repository.Add(obj, context);
            else
                repository.Update(obj, context);

            if (unitOfWork == null) repository.Commit();
        }

        /// <summary>Marks deleted the TEF records of one payment.</summary>
        public static void delByMovimentoFinanceiro(Guid ideMovimentoFinanceiro)
        {
            var db = new Movimento_TEFDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Movimento_Financeiro__Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_Financeiro__Ide), SqlDbType.UniqueIdentifier, ideMovimentoFinanceiro)
            };
            db.updateField();
        }

        /// <summary>Marks deleted the TEF records of every payment of a movement.</summary>
        public static void delByMovimento(Guid ideMovimento)
        {
            foreach (var ideFinanceiro in Movimento_FinanceiroBLL.listIdesByMovimento(ideMovimento))
                delByMovimentoFinanceiro(ideFinanceiro);
        }

        /// <summary>
        /// The record of a Pix charged through Shipay: the order id is the control code the
        /// status and refund calls use; the request body and the order answer are kept.
        /// </summary>
        public static Movimento_TEF createMovimentoTefForPixShipay(Movimento_Financeiro financeiro, string arqSolicitacaoVenda, OrderViewModel response)
        {
            return new Movimento_TEF
            {
                Ide = financeiro.Movimento_TEF.Ide.genGuidIfEmpty(),
                Movimento_Financeiro__Ide = financeiro.Ide,
                ModeloTEF = ModeloTef.PixShipay.toInt(),
                Codigo_Controle = response.order_id,
                Status_TEF = response.status,
                Rede_Adquirente = response.pix_psp,
                Arq_Solicitacao_Venda = arqSolicitacaoVenda,
                Arq_Resposta_Venda = response.toJson(),
                Data_Comprovante = DateTime.Now,
                Qtd_Parcelas = 1
            };
        }

        /// <summary>The record of an order sent to a Stone POS: the order id the POS answers with.</summary>
        public static Movimento_TEF createMovimentoTefForPos(CriaPedidoRequest request, CriaPedidoResponse response, Movimento_Financeiro financeiro)
        {
            return new Movimento_TEF
            {
                Ide = financeiro.Movimento_TEF.Ide.genGuidIfEmpty(),
                Movimento_Financeiro__Ide = financeiro.Ide,
                ModeloTEF = ModeloTef.StonePosAndroid.toInt(),
                PosIdOrder = response.id,
                Status_TEF = response.status,
                Arq_Solicitacao_Venda = request.toJson(),
                Arq_Resposta_Venda = response.toJson(),
                Data_Comprovante = DateTime.Now,
                Qtd_Parcelas = financeiro.Cartao_Qtde.atLeastOne()
            };
        }

        /// <summary>The record of a payment sent to SmartTef: the order id(s) it created.</summary>
        public static Movimento_TEF createMovimentoTefForSmartTef(Movimento_Financeiro financeiro, List<Guid> orderIds, string arqSolicitacaoVenda)
        {
            return new Movimento_TEF
            {
                Ide = financeiro.Movimento_TEF.Ide.genGuidIfEmpty(),
                Movimento_Financeiro__Ide = financeiro.Ide,
                ModeloTEF = ModeloTef.SmartTef.toInt(),
                PosIdOrder = string.Join(",", orderIds ?? new List<Guid>()),
                Arq_Solicitacao_Venda = arqSolicitacaoVenda,
                Data_Comprovante = DateTime.Now,
                Qtd_Parcelas = financeiro.Cartao_Qtde.atLeastOne()
            };
        }

        /// <summary>
        /// Writes the cancellation the Android POS reports onto the payment's TEF record.
        /// </summary>
        public static void updateFieldsCancelamentoPosDroid(MovimentoFinanceiroDroidInputModel financeiroInputModel)
        {
            var tefInput = financeiroInputModel.Movimento_TEF;
            if (tefInput == null) return;

            var tef = get(tefInput.Ide);
            if (tef.Ide.isEmpty()) return;

            tef.Arq_Solicitacao_Cancelamento = tefInput.Arq_Solicitacao_Cancelamento;
            tef.Arq_Resposta_Cancelamento = tefInput.Arq_Resposta_Cancelamento;
            tef.Arq_Confirmacao_Cancelamento = tefInput.Arq_Confirmacao_Cancelamento;
            if (tefInput.Status_TEF.isNotEmpty()) tef.Status_TEF = tefInput.Status_TEF;
            save(tef, true);
        }

        /// <summary>
        /// The stored record of a PayGo transaction the answer reports: by its CTF control code,
        /// else by its NSU; an empty record when none is stored.
        /// </summary>
        public static Movimento_TEF findByRetornoTef(List<Info> lstInfos)
        {
            string codigoControle = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.CodigoControleCTF)).FirstOrDefault()?.Value ?? string.Empty;
            string nsu = lstInfos.Where(i => i.PwInfo.Equals(PWINFO.NSU)).FirstOrDefault()?.Value ?? string.Empty;

            var db = new Movimento_TEFDAL();
            if (codigoControle.isNotEmpty())
            {
                db.where = $"{SqlFilter.equal(() => db.tbl.Codigo_Controle)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_Controle), SqlDbType.VarChar, codigoControle) };
            }
            else if (nsu.isNotEmpty())
            {
                db.where = $"{SqlFilter.equal(() => db.tbl.NSU)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.NSU), SqlDbType.VarChar, nsu) };
            }
            else
                return new Movimento_TEF();

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()));
            return db.get();
        }
    }
}
