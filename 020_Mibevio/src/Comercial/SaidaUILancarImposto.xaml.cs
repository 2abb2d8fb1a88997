/*
 * A dialog that lets a user hand-edit the tax figures of one movement item: ICMS and ST, FCP,
 * PIS/COFINS, IPI, ISS and its withholdings, interstate ICMS, presumed credit, and IS, IBS and
 * CBS. The constructor checks permission, stores the item and its movement, and resolves the
 * tax-class operation settings. It then fills the ISSQN combos, and fillForm copies the item into
 * the editors. Between load and save, buttons and the Enter key recompute dependent value editors
 * through a few shared helpers; these read the item and movement but write only editors, except
 * the CFOP handlers, which also set the item's CFOP. saveForm copies the editors back, flags the
 * item as manually altered and closes with DialogResult true. changeVisibilityIbsCbs ties the
 * IBS/CBS layout and its zeroed fields to the current IBS/CBS CST.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Entity;
using Entity.Enumerators;
using BLL;
using Util.Extensions;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Util.Enumerators;
using EstoqueEnumerators = Entity.Enumerators.EstoqueEnumerators;

namespace MibeVio.Comercial {

    public partial class SaidaUILancarImposto : DevExpress.Xpf.Core.ThemedWindow {

        #region START FORM

        /// <summary>
        /// The item being edited. The constructor replaces this initial instance with the one
        /// passed in, fillForm reads it and saveForm writes the edited values back into it. It is
        /// public so the caller can read the result after the dialog closes with DialogResult true.
        /// The CFOP handlers also write its CFOP directly, outside saveForm.
        /// </summary>
        public Movimento_Produto movimentoProduto = new Movimento_Produto();
        /// <summary>
        /// The movement header for the item. It decides the return-specific IPI caption, supplies
        /// the operation code and the customer or supplier UF for the tax-class lookup, and
        /// provides pRedutor to the three IBS/CBS rate-reduction calculations.
        /// </summary>
        private Movimento movimento = new Movimento();
        /// <summary>
        /// Tax-class operation settings, resolved once in the constructor. calculateSt and
        /// calculateBcMvaSt pass its three BcIcmsSt settings to TotalBaseIcmsSt, calculateSt also
        /// passes its three BcIcms settings to TotalBaseIcms, and btnCredPresumido_Click reads its
        /// presumed-credit base behaviour. Later edits to CFOP or CST on the form do not reload it.
        /// </summary>
        private ClasseImpostoOperacao classeImpostoOperacaoItem = new ClasseImpostoOperacao();

        /// <summary>
        /// The order of steps matters. Components must exist before anything touches them, and the
        /// permission check runs before any data is loaded. The item and movement are stored before
        /// the lookup that dereferences them, and the combos are filled before fillForm selects
        /// their items.
        /// </summary>
        public SaidaUILancarImposto(Movimento_Produto movProd, Movimento _movimento) {

            InitializeComponent();

            PermissionValidatorBLL.valPermissao(Entity.Tela.LancarImpostoManualmente, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar,null);

            movimentoProduto = movProd;
            movimento = _movimento;

            // The lookup uses the product's tax class Ide, the movement's operation code and the
            // customer or supplier UF. The item's Produto.ClasseImposto and the movement's
            // Operacao and Cli_For must therefore already be populated when the dialog is created.
            classeImpostoOperacaoItem = ClasseImpostoOperacaoBLL.get(movimentoProduto.Produto.ClasseImposto.Ide, movimento.Operacao.Codigo, movimento.Cli_For.UF);

            // For customer or supplier returns only the IPI caption changes; the editor and the
            // item field it maps to stay the same.
            if (_movimento.isDevolucaoCliente() || _movimento.isDevolucaoFornecedor()) lblIPI.Label = "IPI Devolução (%)";

            // These combos get their items here, before fillForm, because fillForm positions them
            // by integer value and needs the items to exist first. cbTribIssqn and cbTpRetIssqn
            // pass true as the first flag to fillByEnum, and the other two pass false.
            cbTribIssqn.fillByEnum<DfeEnumerators.TipoIssqnMunicipalEnumerator>(true,false,false);
            cbTpImunidadeIssqn.fillByEnum<DfeEnumerators.TipoImunidadeIssqnEnumerator>(false, false, false);
            cbTpRetIssqn.fillByEnum<DfeEnumerators.TipoRetencaoIssqnEnumerator>(true, false, false);
            cbTpSusp.fillByEnum<DfeEnumerators.TpSuspEnumerator>(false, false, false);

            fillForm();

        }

        /// <summary>
        /// Copies the item's stored values into the editors one by one, with no calculation. Most
        /// editors here have a matching assignment in saveForm, so a new tax field needs a line in
        /// both methods to survive a round trip. Only the CFOP name and the ISSQN combo positions
        /// involve a lookup.
        /// </summary>
        private void fillForm() {

            txtCFOP.EditValue = movimentoProduto.CFOP;
            // Only the name label is resolved through CfopBLL; the code editor shows the raw
            // stored value.
            this.dxliCFOP__Nome.Label = CfopBLL.get(movimentoProduto.CFOP).Nome;
            txtFrete.EditValue = movimentoProduto.Valor_Frete;
            txtValorSeguro.EditValue = movimentoProduto.Valor_Seguro;
            txtValorOutro.EditValue = movimentoProduto.Valor_Outro;
            txtvFinal.EditValue = movimentoProduto.Valor_Final;
            txtTotalImpostos.EditValue = movimentoProduto.Valor_Aprox_Trib;
            txtTotalImpostosEstadual.EditValue = movimentoProduto.ValorAproximadoTributosEstadual;
            txtTotalImpostosMunicipal.EditValue = movimentoProduto.ValorAproximadoTributosMunicipal;
            txtCsosn.EditValue = movimentoProduto.CSOSN;
            txtCst.EditValue = movimentoProduto.ICMS_CST;
            txtpCredSN.EditValue = movimentoProduto.Perc_Cred_ICMS;
            txtCredICMSSN.EditValue = movimentoProduto.Valor_Cred_ICMS;
            txtvBC.EditValue = movimentoProduto.Base_ICMS;
            txtpICMS.EditValue = movimentoProduto.ICMS_Perc;
            txtvICMS.EditValue = movimentoProduto.Valor_ICMS;
            txtvBCFCP.EditValue = movimentoProduto.vBCFCP;
            txtpFCP.EditValue = movimentoProduto.pFCP;
            txtvFCP.EditValue = movimentoProduto.vFCP;
            txtModBCST.EditValue = movimentoProduto.modBCST;
            txtpMVAST.EditValue = movimentoProduto.ICMS_BCST_MVA;
            txtpRedBCST.EditValue = movimentoProduto.pRedBCST;
            txtvBCST.EditValue = movimentoProduto.Base_ICMS_ST;
            txtpICMSST.EditValue = movimentoProduto.ICMS_Perc_ST;
            txtvICMSST.EditValue = movimentoProduto.Valor_ICMS_ST;
            txtvBCFCPST.EditValue = movimentoProduto.vBCFCPST;
            txtpFCPST.EditValue = movimentoProduto.pFCPST;
            txtvFCPST.EditValue = movimentoProduto.vFCPST;
            txtpRedBC.EditValue = movimentoProduto.pRedBC;
            txtvICMSDeson.EditValue = movimentoProduto.vICMSDeson;
            txtmotDesICMS.EditValue = movimentoProduto.motDesICMS;
            txtvBCSTRet.EditValue = movimentoProduto.Base_ICMS_ST_Ret;
            txtvICMSSTRet.EditValue = movimentoProduto.Valor_ICMS_ST_Ret;
            txtvIcmsSubstituto.EditValue = movimentoProduto.ValorIcmsSubstituto;
            txtvBCSTDest.EditValue = movimentoProduto.Base_ICMS_ST_Ret_UF_Dest;
            txtvICMSSTDest.EditValue = movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest;
            txtvBCFCPSTRet.EditValue = movimentoProduto.vBCFCPSTRet;
            txtpFCPSTRet.EditValue = movimentoProduto.pFCPSTRet;
            txtvFCPSTRet.EditValue = movimentoProduto.vFCPSTRet;
            txtpRedBCEfet.EditValue = movimentoProduto.IcmsEfetivoPercRedBc;
            txtvBCEfet.EditValue = movimentoProduto.IcmsEfetivoBc;
            txtpICMSEfet.EditValue = movimentoProduto.IcmsEfetivoPerc;
            txtvICMSEfet.EditValue = movimentoProduto.IcmsEfetivoValor;
            txtvICMSOp.EditValue = movimentoProduto.vICMSOp;
            txtpDif.EditValue = movimentoProduto.pDif;
            txtvICMSDif.EditValue = movimentoProduto.vICMSDif;
            txtmotDesICMSST.EditValue = movimentoProduto.MotDesIcmsSt;
            txtvICMSDesonST.EditValue = movimentoProduto.ValorIcmsStDesonerado;
            txtvBCFCPEfetivo.EditValue = movimentoProduto.ValorFcpEfet;
            txtpFCPDif.EditValue = movimentoProduto.PercFcpDif;
            txtvFCPDif.EditValue = movimentoProduto.ValorFcpDif;
            txtAdRemIcmsMonofasico.EditValue = movimentoProduto.AdRemIcmsMonofasico;
            txtAdRemIcmsMonofasicoRetencao.EditValue = movimentoProduto.PercentualDestinoAdRemIcmsMonofasicoRetencao;
            txtAdRemIcmsMonofasicoRetido.EditValue = movimentoProduto.AdRemIcmsMonofasicoRetido;
            txtAdRemIcmsMonofasicoReducao.EditValue = movimentoProduto.AdRemIcmsMonofasicoReducao;
            txtPercentualDiferimentoMonofasico.EditValue = movimentoProduto.PercentualDiferimentoMonofasico; 
            txtCodBenefRbc.EditValue = movimentoProduto.CodigoBenefRbc;
            txtPisCst.EditValue = movimentoProduto.PIS_CST;
            txtPisBc.EditValue = movimentoProduto.Base_PIS;
            txtPisPerc.EditValue = movimentoProduto.PIS_Perc;
            txtPisValor.EditValue = movimentoProduto.Valor_PIS;
            txtCofinsCst.EditValue = movimentoProduto.COFINS_CST;
            txtCofinsBc.EditValue = movimentoProduto.Base_COFINS;
            txtCofinsPerc.EditValue = movimentoProduto.COFINS_Perc;
            txtCofinsValor.EditValue = movimentoProduto.Valor_COFINS;
            txtPisStCst.EditValue = movimentoProduto.PIS_CST;
            txtPisStBc.EditValue = movimentoProduto.BasePisSt;
            txtPisStPerc.EditValue = movimentoProduto.PisPercSt;
            txtPisStValor.EditValue = movimentoProduto.ValorPisSt;
            txtCofinsStCst.EditValue = movimentoProduto.COFINS_CST;
            txtCofinsStBc.EditValue = movimentoProduto.BaseCofinsSt;
            txtCofinsStPerc.EditValue = movimentoProduto.CofinsPercSt;
            txtCofinsStValor.EditValue = movimentoProduto.ValorCofinsSt;
            txtIpiCst.EditValue = movimentoProduto.IPI_CST;
            txtCodEnqIpi.EditValue = movimentoProduto.CodEnqIPI;
            txtIpiBc.EditValue = movimentoProduto.Base_IPI;
            txtIpiPerc.EditValue = movimentoProduto.Perc_IPI;
            txtIpiValor.EditValue = movimentoProduto.Valor_IPI;
            txtTipoIss.EditValue = movimentoProduto.IssCst;
            txtExigibilidadeIss.EditValue = movimentoProduto.IssExigibilidade;
            txtIssProcessoSuspensao.EditValue = movimentoProduto.IssProcessoSuspensao;
            txtIssPerc.EditValue = movimentoProduto.IssPerc;
            txtIssValor.EditValue = movimentoProduto.IssValor;
            txtDeducaoIss.EditValue = movimentoProduto.IssCodigoDeducao;
            txtIssDeducao.EditValue = movimentoProduto.IssDeducao;
            // The ISS retained flag is a check box rather than an editor; saveForm reads it back
            // through IsChecked.Value.
            chkIssRetido.IsChecked = movimentoProduto.IssRetido;
            txtIssPis.EditValue = movimentoProduto.IssPisPerc;
            txtIssPisValor.EditValue = movimentoProduto.IssPisValor;
            txtIssCofins.EditValue = movimentoProduto.IssCofinsPerc;
            txtIssCofinsValor.EditValue = movimentoProduto.IssCofinsValor;
            txtIssInss.EditValue = movimentoProduto.IssInssPerc;
            txtIssInssValor.EditValue = movimentoProduto.IssInssValor;
            txtIssIr.EditValue = movimentoProduto.IssIrPerc;
            txtIssIrValor.EditValue = movimentoProduto.IssIrValor;
            txtIssCsll.EditValue = movimentoProduto.IssCsllPerc;
            txtIssCsllValor.EditValue = movimentoProduto.IssCsllValor;
            txtIssCpp.EditValue = movimentoProduto.IssCppPerc;
            txtIssCppValor.EditValue = movimentoProduto.IssCppValor;
            txtIssOutras.EditValue = movimentoProduto.IssOutrasPerc;
            txtIssOutrasValor.EditValue = movimentoProduto.IssOutrasValor;
            // The four ISSQN combos are positioned from the stored integer codes, using the items
            // the constructor added before this call.
            cbTribIssqn.selectIndexFromIntValue(movimentoProduto.TribIssqn);
            cbTpSusp.selectIndexFromIntValue(movimentoProduto.tpSusp);
            cbTpImunidadeIssqn.selectIndexFromIntValue(movimentoProduto.TpImunidade);
            cbTpRetIssqn.selectIndexFromIntValue(movimentoProduto.TpRetIssqn);
            txtnBM.EditValue = movimentoProduto.nBM;
            txtpRedBCBM.EditValue = movimentoProduto.pRedBCBM;
            txtvRedBCBM.EditValue = movimentoProduto.vRedBCBM;
            txtcIndOpIss.EditValue = movimentoProduto.cIndOpIss;
            txtBCUFDest.EditValue = movimentoProduto.vBCUFDest;
            txtpICMSUFDest.EditValue = movimentoProduto.pICMSUFDest;
            txtvICMSUFDest.EditValue = movimentoProduto.vICMSUFDest;
            txtBCFCPUFDest.EditValue = movimentoProduto.vBCFCPUFDest;
            txtpFCPUFDest.EditValue = movimentoProduto.pFCPUFDest;
            txtvFCPUFDest.EditValue = movimentoProduto.vFCPUFDest;
            txtICMSInter.EditValue = movimentoProduto.pICMSInter;
            txtICMSInterPart.EditValue = movimentoProduto.pICMSInterPart;
            txtICMSUFRemet.EditValue = movimentoProduto.vICMSUFRemet;
            txtCodCredPresumido.EditValue = movimentoProduto.CreditoPresumidoCodigoBenef;
            txtCredPresumidoPerc.EditValue = movimentoProduto.CreditoPresumidoPerc;
            txtCredPresumidoValor.EditValue = movimentoProduto.CreditoPresumidoValor;
            txtCodBenefUf.EditValue = movimentoProduto.CodigoBenefUf;
            txtCsll.EditValue = movimentoProduto.CsllPerc;
            txtCsllValor.EditValue = movimentoProduto.CsllValor;
            txtIrrfPerc.EditValue = movimentoProduto.IrrfPerc;
            txtIrrfValor.EditValue = movimentoProduto.IrrfValor;
            //IBS CBS
            #region "IBS CBS"
            txtCstIs.EditValue = movimentoProduto.CstIs;
            txtcClassTribIs.EditValue = movimentoProduto.cClassTribIs;
            txtBcIs.EditValue = movimentoProduto.vBcIs;
            txtpIs.EditValue = movimentoProduto.pIs;
            txtpIsEspec.EditValue = movimentoProduto.pIsEspec;
            txtvIs.EditValue = movimentoProduto.vIs;
            txtCstIbsCbs.EditValue = movimentoProduto.CstIbsCbs;
            txtcClassTribIbsCbs.EditValue = movimentoProduto.cClassTribIbsCbs;
            txtvBcIbsCbs.EditValue = movimentoProduto.vBcIbsCbs;
            txtpIbsUf.EditValue = movimentoProduto.pIbsUf;
            // This call runs after the CST and the UF rate are loaded but before the deferral and
            // reduction editors below are filled. The stored values loaded next replace any zeros
            // it writes, so at load only the visibility and headers it sets take effect.
            changeVisibilityIbsCbs();
            txtpDifIbsUf.EditValue = movimentoProduto.pDifIbsUf;
            txtvDifIbsUf.EditValue = movimentoProduto.vDifIbsUf;
            txtvDevTribIbsUf.EditValue = movimentoProduto.vDevTribIbsUf;
            txtpRedAliqIbsUf.EditValue = movimentoProduto.pRedAliqIbsUf;
            txtpAliqEfetIbsUf.EditValue = movimentoProduto.pAliqEfetIbsUf;
            txtvIbsUf.EditValue = movimentoProduto.vIbsUf;
            txtpIbsMun.EditValue = movimentoProduto.pIbsMun;
            txtpDifIbsMun.EditValue = movimentoProduto.pDifIbsMun;
            txtvDifIbsMun.EditValue = movimentoProduto.vDifIbsMun;
            txtvDevTribIbsMun.EditValue = movimentoProduto.vDevTribIbsMun;
            txtpRedAliqIbsMun.EditValue = movimentoProduto.pRedAliqIbsMun;
            txtpAliqEfetIbsMun.EditValue = movimentoProduto.pAliqEfetIbsMun;
            txtvIbsMun.EditValue = movimentoProduto.vIbsMun;
            txtpCbs.EditValue = movimentoProduto.pCbs;
            txtpDifCbs.EditValue = movimentoProduto.pDifCbs;
            txtvDifCbs.EditValue = movimentoProduto.vDifCbs;
            txtvDevTribCbs.EditValue = movimentoProduto.vDevTribCbs;
            txtpRedAliqCbs.EditValue = movimentoProduto.pRedAliqCbs;
            txtpAliqEfetCbs.EditValue = movimentoProduto.pAliqEfetCbs;
            txtvCbs.EditValue = movimentoProduto.vCbs;
            txtadRemIbsPadrao.EditValue = movimentoProduto.adRemIbs;
            txtadRemCbsPadrao.EditValue = movimentoProduto.adRemCbs;
            txtvIbsMono.EditValue = movimentoProduto.vIbsMono;
            txtvCbsMono.EditValue = movimentoProduto.vCbsMono;
            txtadRemIbsReten.EditValue = movimentoProduto.adRemIbsReten;
            txtadRemCbsReten.EditValue = movimentoProduto.adRemCbsReten;
            txtvIbsMonoReten.EditValue = movimentoProduto.vIbsMonoReten;
            txtvCbsMonoReten.EditValue = movimentoProduto.vCbsMonoReten;
            txtadRemIbsRet.EditValue = movimentoProduto.adRemIbsRet;
            txtadRemCbsRet.EditValue = movimentoProduto.adRemCbsRet;
            txtvIbsMonoRet.EditValue = movimentoProduto.vIbsMonoRet;
            txtvCbsMonoRet.EditValue = movimentoProduto.vCbsMonoRet;
            txtpMonoDifIbs.EditValue = movimentoProduto.pDifMonoIbs;
            txtpMonoDifCbs.EditValue = movimentoProduto.pDifMonoCbs;
            txtvIbsMonoDif.EditValue = movimentoProduto.vIbsMonoDif;
            txtvCbsMonoDif.EditValue = movimentoProduto.vCbsMonoDif;
            txtcCredPres.EditValue = movimentoProduto.cCredPres;
            txtpCredPresIbs.EditValue = movimentoProduto.pCredPresIbs;
            txtpCredPresCbs.EditValue = movimentoProduto.pCredPresCbs;
            txtvCredPresIbs.EditValue = movimentoProduto.vCredPresIbs;
            txtvCredPresCbs.EditValue = movimentoProduto.vCredPresCbs;
            #endregion

        }

        /// <summary>
        /// Shapes the IBS/CBS section from the CST in txtCstIbsCbs. Four ClasseImposto CST lists
        /// decide which groups and items are shown, the deferral and rate-reduction fields are
        /// zeroed when the CST is outside their list, and the group headers switch to monophasic
        /// captions. It runs at load and whenever the CST editor loses focus. The calculation
        /// helpers check the same lists, so the visible fields and the computed values follow the
        /// same CST.
        /// </summary>
        private void changeVisibilityIbsCbs() {
            // The headers are reset first so that leaving a monophasic CST restores the plain
            // captions; the monophasic check at the end overrides them when it applies.
            this.gbIbs.Header = @"IBS";
            this.gbCbs.Header = @"CBS";
            // In these chained assignments the last statement to run wins for an item named more
            // than once. The CBS deferral items and the CBS reduction and effective-rate items
            // appear again on the next two lines, so their final visibility follows the deferral
            // and reduction lists rather than this one.
            gbIbsUf.Visibility = gbIbsMun.Visibility = lblpCbs.Visibility = lipDifCbs.Visibility = livDifCbs.Visibility = livDevTribCbs.Visibility = lipRedAliqCbs.Visibility = lipAliqEfetCbs.Visibility = livCbs.Visibility = ClasseImposto.listCstComIndicadorgIbsCbs().Contains(txtCstIbsCbs.getStringValue()).toVisibility(false);
            lipDifIbsUf.Visibility = livDifIbsUf.Visibility = lipDifIbsMun.Visibility = livDifIbsMun.Visibility = lipDifCbs.Visibility = livDifCbs.Visibility = ClasseImposto.listCstIbsCbsDiferimento().Contains(txtCstIbsCbs.getStringValue()).toVisibility(false);
            lipRedAliqIbsUf.Visibility = lipAliqEfetIbsUf.Visibility = lipRedAliqIbsMun.Visibility = lipAliqEfetIbsMun.Visibility = lipRedAliqCbs.Visibility = lipAliqEfetCbs.Visibility = ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(txtCstIbsCbs.getStringValue()).toVisibility(false);
            // Every monophasic ad rem and value item, for both IBS and CBS, follows membership of
            // the CST in the monophasic list.
            liadRemIbsPadrao.Visibility = livIbsMono.Visibility = liadRemIbsReten.Visibility = livIbsMonoReten.Visibility = liadRemIbsRet.Visibility = livIbsMonoRet.Visibility = lipMonoDifIbs.Visibility = livIbsMonoDif.Visibility = liadRemCbsPadrao.Visibility = livCbsMono.Visibility = liadRemCbsReten.Visibility = livCbsMonoReten.Visibility = liadRemCbsRet.Visibility = livCbsMonoRet.Visibility = lipMonoDifCbs.Visibility = livCbsMonoDif.Visibility = ClasseImposto.listCstIbsCbsMonofasico().Contains(txtCstIbsCbs.getStringValue()).toVisibility(false);
            // The deferral fields are zeroed when the CST is outside the deferral list.
            // calculoIbsUf, calculoIbsMun and calculoCbs subtract the deferred values whether or
            // not they are visible, and saveForm stores these editors either way.
            if (!ClasseImposto.listCstIbsCbsDiferimento().Contains(txtCstIbsCbs.getStringValue())) {
                txtpDifIbsUf.EditValue = txtvDifIbsUf.EditValue = txtpDifIbsMun.EditValue = txtvDifIbsMun.EditValue = txtpDifCbs.EditValue = txtvDifCbs.EditValue = 0;
            }
            // The reduction and effective-rate fields are zeroed in the same way. The value
            // calculations read them only for reduction CSTs, but saveForm stores them regardless.
            if (!ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(txtCstIbsCbs.getStringValue())) {
                txtpRedAliqIbsUf.EditValue = txtpAliqEfetIbsUf.EditValue = txtpRedAliqIbsMun.EditValue = txtpAliqEfetIbsMun.EditValue = txtpRedAliqCbs.EditValue = txtpAliqEfetCbs.EditValue = 0;
            }
            if (ClasseImposto.listCstIbsCbsMonofasico().Contains(txtCstIbsCbs.getStringValue())) {
                this.gbIbs.Header = @"IBS mono";
                this.gbCbs.Header = @"CBS mono";
            }
        }

        #endregion

        #region FUNCTIONS

        /// <summary>
        /// Writes the editors back onto the item in one pass, converting each through getIntValue,
        /// getDecimalValue or getStringValue. It then marks the item as manually changed by the
        /// logged-in user and closes with DialogResult true. No value is recomputed here, so
        /// figures are stored exactly as shown even if a base was changed without pressing its
        /// calculate button. If any step throws, the message goes to the status bar and the window
        /// stays open, while assignments made before the failing line remain on the item.
        /// </summary>
        private void saveForm() {
            try {
                movimentoProduto.CFOP = txtCFOP.getIntValue();
                movimentoProduto.Valor_Frete = txtFrete.getDecimalValue();
                movimentoProduto.Valor_Seguro = txtValorSeguro.getDecimalValue();
                movimentoProduto.Valor_Outro = txtValorOutro.getDecimalValue();
                movimentoProduto.Valor_Final = txtvFinal.getDecimalValue();
                movimentoProduto.Valor_Aprox_Trib = txtTotalImpostos.getDecimalValue();
                movimentoProduto.ValorAproximadoTributosEstadual = txtTotalImpostosEstadual.getDecimalValue();
                movimentoProduto.ValorAproximadoTributosMunicipal = txtTotalImpostosMunicipal.getDecimalValue();
                movimentoProduto.CSOSN = txtCsosn.getStringValue();
                movimentoProduto.ICMS_CST =  txtCst.getStringValue();
                movimentoProduto.Perc_Cred_ICMS = txtpCredSN.getDecimalValue();
                movimentoProduto.Valor_Cred_ICMS = txtCredICMSSN.getDecimalValue();
                movimentoProduto.Base_ICMS = txtvBC.getDecimalValue();
                movimentoProduto.ICMS_Perc = txtpICMS.getDecimalValue();
                movimentoProduto.Valor_ICMS = txtvICMS.getDecimalValue();
                movimentoProduto.vBCFCP = txtvBCFCP.getDecimalValue();
                movimentoProduto.pFCP = txtpFCP.getDecimalValue();
                movimentoProduto.vFCP = txtvFCP.getDecimalValue();
                movimentoProduto.modBCST = txtModBCST.getIntValue();
                movimentoProduto.ICMS_BCST_MVA = txtpMVAST.getDecimalValue();
                movimentoProduto.pRedBCST = txtpRedBCST.getDecimalValue();
                movimentoProduto.Base_ICMS_ST = txtvBCST.getDecimalValue();
                movimentoProduto.ICMS_Perc_ST = txtpICMSST.getDecimalValue();
                movimentoProduto.Valor_ICMS_ST = txtvICMSST.getDecimalValue();
                movimentoProduto.vBCFCPST = txtvBCFCPST.getDecimalValue();
                movimentoProduto.pFCPST = txtpFCPST.getDecimalValue();
                movimentoProduto.vFCPST = txtvFCPST.getDecimalValue();
                movimentoProduto.pRedBC = txtpRedBC.getDecimalValue();
                movimentoProduto.vICMSDeson = txtvICMSDeson.getDecimalValue();
                movimentoProduto.motDesICMS = txtmotDesICMS.getIntValue();
                movimentoProduto.Base_ICMS_ST_Ret = txtvBCSTRet.getDecimalValue();
                movimentoProduto.Valor_ICMS_ST_Ret = txtvICMSSTRet.getDecimalValue();
                movimentoProduto.ValorIcmsSubstituto = txtvIcmsSubstituto.getDecimalValue();
                movimentoProduto.Base_ICMS_ST_Ret_UF_Dest = txtvBCSTDest.getDecimalValue();
                movimentoProduto.Valor_ICMS_ST_Ret_UF_Dest = txtvICMSSTDest.getDecimalValue();
                movimentoProduto.vBCFCPSTRet = txtvBCFCPSTRet.getDecimalValue();
                movimentoProduto.pFCPSTRet = txtpFCPSTRet.getDecimalValue();
                movimentoProduto.vFCPSTRet = txtvFCPSTRet.getDecimalValue();
                movimentoProduto.IcmsEfetivoPercRedBc = txtpRedBCEfet.getDecimalValue();
                movimentoProduto.IcmsEfetivoBc = txtvBCEfet.getDecimalValue();
                movimentoProduto.IcmsEfetivoPerc = txtpICMSEfet.getDecimalValue();
                movimentoProduto.IcmsEfetivoValor = txtvICMSEfet.getDecimalValue();
                movimentoProduto.vICMSOp = txtvICMSOp.getDecimalValue();
                movimentoProduto.pDif = txtpDif.getDecimalValue();
                movimentoProduto.vICMSDif = txtvICMSDif.getDecimalValue();
                movimentoProduto.MotDesIcmsSt = txtmotDesICMSST.getIntValue();
                movimentoProduto.ValorIcmsStDesonerado = txtvICMSDesonST.getDecimalValue();
                movimentoProduto.ValorFcpEfet = txtvBCFCPEfetivo.getDecimalValue();
                movimentoProduto.PercFcpDif = txtpFCPDif.getDecimalValue();
                movimentoProduto.ValorFcpDif = txtvFCPDif.getDecimalValue();
                movimentoProduto.AdRemIcmsMonofasico = txtAdRemIcmsMonofasico.getDecimalValue();
                movimentoProduto.PercentualDestinoAdRemIcmsMonofasicoRetencao = txtAdRemIcmsMonofasicoRetencao.getDecimalValue();
                movimentoProduto.AdRemIcmsMonofasicoRetido = txtAdRemIcmsMonofasicoRetido.getDecimalValue();
                movimentoProduto.AdRemIcmsMonofasicoReducao = txtAdRemIcmsMonofasicoReducao.getDecimalValue();
                movimentoProduto.PercentualDiferimentoMonofasico = txtPercentualDiferimentoMonofasico.getDecimalValue(); 
                movimentoProduto.CodigoBenefRbc = txtCodBenefRbc.getStringValue();
                movimentoProduto.PIS_CST = txtPisCst.getStringValue();
                movimentoProduto.Base_PIS = txtPisBc.getDecimalValue();
                movimentoProduto.PIS_Perc = txtPisPerc.getDecimalValue();
                movimentoProduto.Valor_PIS = txtPisValor.getDecimalValue();
                movimentoProduto.COFINS_CST = txtCofinsCst.getStringValue();
                movimentoProduto.Base_COFINS = txtCofinsBc.getDecimalValue();
                movimentoProduto.COFINS_Perc = txtCofinsPerc.getDecimalValue();
                movimentoProduto.Valor_COFINS = txtCofinsValor.getDecimalValue();
                movimentoProduto.PIS_CST = txtPisCst.getStringValue();
                movimentoProduto.BasePisSt = txtPisStBc.getDecimalValue();
                movimentoProduto.PisPercSt = txtPisStPerc.getDecimalValue();
                movimentoProduto.ValorPisSt = txtPisStValor.getDecimalValue();
                movimentoProduto.COFINS_CST = txtCofinsCst.getStringValue();
                movimentoProduto.BaseCofinsSt = txtCofinsStBc.getDecimalValue();
                movimentoProduto.CofinsPercSt = txtCofinsStPerc.getDecimalValue();
                movimentoProduto.ValorCofinsSt = txtCofinsStValor.getDecimalValue();
                movimentoProduto.IPI_CST = txtIpiCst.getStringValue();
                movimentoProduto.CodEnqIPI = txtCodEnqIpi.getIntValue();
                movimentoProduto.Base_IPI = txtIpiBc.getDecimalValue();
                movimentoProduto.Perc_IPI = txtIpiPerc.getDecimalValue();
                movimentoProduto.Valor_IPI = txtIpiValor.getDecimalValue();
                movimentoProduto.IssCst = txtTipoIss.getIntValue();
                movimentoProduto.IssExigibilidade = txtExigibilidadeIss.getIntValue();
                movimentoProduto.IssProcessoSuspensao = txtIssProcessoSuspensao.getStringValue();
                movimentoProduto.IssPerc = txtIssPerc.getDecimalValue();
                movimentoProduto.IssValor = txtIssValor.getDecimalValue();
                movimentoProduto.IssCodigoDeducao = txtDeducaoIss.getIntValue();
                movimentoProduto.IssDeducao = txtIssDeducao.getStringValue();
                // IsChecked is a nullable bool, and .Value throws when it is null; that exception
                // reaches the catch below like any other.
                movimentoProduto.IssRetido = chkIssRetido.IsChecked.Value;
                movimentoProduto.IssPisPerc = txtIssPis.getDecimalValue();
                movimentoProduto.IssPisValor = txtIssPisValor.getDecimalValue();
                movimentoProduto.IssCofinsPerc = txtIssCofins.getDecimalValue();
                movimentoProduto.IssCofinsValor = txtIssCofinsValor.getDecimalValue();
                movimentoProduto.IssInssPerc = txtIssInss.getDecimalValue();
                movimentoProduto.IssInssValor = txtIssInssValor.getDecimalValue();
                movimentoProduto.IssIrPerc = txtIssIr.getDecimalValue();
                movimentoProduto.IssIrValor = txtIssIrValor.getDecimalValue();
                movimentoProduto.IssCsllPerc = txtIssCsll.getDecimalValue();
                movimentoProduto.IssCsllValor = txtIssCsllValor.getDecimalValue();
                movimentoProduto.IssCppPerc = txtIssCpp.getDecimalValue();
                movimentoProduto.IssCppValor = txtIssCppValor.getDecimalValue();
                movimentoProduto.IssOutrasPerc = txtIssOutras.getDecimalValue();
                movimentoProduto.IssOutrasValor = txtIssOutrasValor.getDecimalValue();
                // The ISSQN combos are read back as integers, mirroring selectIndexFromIntValue in
                // fillForm.
                movimentoProduto.TribIssqn = cbTribIssqn.getIntValue(false);
                movimentoProduto.tpSusp = cbTpSusp.getIntValue(false);
                movimentoProduto.TpImunidade = cbTpImunidadeIssqn.getIntValue(false);
                movimentoProduto.TpRetIssqn = cbTpRetIssqn.getIntValue(false);
                movimentoProduto.nBM = txtnBM.getStringValue();
                movimentoProduto.pRedBCBM = txtpRedBCBM.getDecimalValue();
                movimentoProduto.vRedBCBM = txtvRedBCBM.getDecimalValue();
                movimentoProduto.cIndOpIss = txtcIndOpIss.getStringValue();
                movimentoProduto.vBCUFDest = txtBCUFDest.getDecimalValue();
                movimentoProduto.pICMSUFDest = txtpICMSUFDest.getDecimalValue();
                movimentoProduto.vICMSUFDest = txtvICMSUFDest.getDecimalValue();
                movimentoProduto.vBCFCPUFDest = txtBCFCPUFDest.getDecimalValue();
                movimentoProduto.pFCPUFDest = txtpFCPUFDest.getDecimalValue();
                movimentoProduto.vFCPUFDest = txtvFCPUFDest.getDecimalValue();
                movimentoProduto.pICMSInter = txtICMSInter.getDecimalValue();
                movimentoProduto.pICMSInterPart = txtICMSInterPart.getDecimalValue();
                movimentoProduto.vICMSUFRemet = txtICMSUFRemet.getDecimalValue();
                movimentoProduto.CreditoPresumidoCodigoBenef = txtCodCredPresumido.getStringValue();
                movimentoProduto.CreditoPresumidoPerc = txtCredPresumidoPerc.getDecimalValue();
                movimentoProduto.CreditoPresumidoValor = txtCredPresumidoValor.getDecimalValue();
                movimentoProduto.CodigoBenefUf = txtCodBenefUf.getStringValue();
                movimentoProduto.CsllPerc = txtCsll.getDecimalValue();
                movimentoProduto.CsllValor = txtCsllValor.getDecimalValue();
                movimentoProduto.IrrfPerc = txtIrrfPerc.getDecimalValue();
                movimentoProduto.IrrfValor = txtIrrfValor.getDecimalValue();
                //IBS CBS
                #region "IBS CBS"
                movimentoProduto.CstIs = txtCstIs.getStringValue();
                movimentoProduto.cClassTribIs = txtcClassTribIs.getStringValue();
                movimentoProduto.vBcIs = txtBcIs.getDecimalValue();
                movimentoProduto.pIs = txtpIs.getDecimalValue();
                movimentoProduto.pIsEspec = txtpIsEspec.getDecimalValue();
                movimentoProduto.vIs = txtvIs.getDecimalValue();

                movimentoProduto.CstIbsCbs = txtCstIbsCbs.getStringValue();
                movimentoProduto.cClassTribIbsCbs = txtcClassTribIbsCbs.getStringValue();
                movimentoProduto.vBcIbsCbs = txtvBcIbsCbs.getDecimalValue();

                movimentoProduto.pIbsUf = txtpIbsUf.getDecimalValue();
                movimentoProduto.pDifIbsUf = txtpDifIbsUf.getDecimalValue();
                movimentoProduto.vDifIbsUf = txtvDifIbsUf.getDecimalValue();
                movimentoProduto.vDevTribIbsUf = txtvDevTribIbsUf.getDecimalValue();
                movimentoProduto.pRedAliqIbsUf = txtpRedAliqIbsUf.getDecimalValue();
                movimentoProduto.pAliqEfetIbsUf = txtpAliqEfetIbsUf.getDecimalValue();
                movimentoProduto.vIbsUf = txtvIbsUf.getDecimalValue();

                movimentoProduto.pIbsMun = txtpIbsMun.getDecimalValue();
                movimentoProduto.pDifIbsMun = txtpDifIbsMun.getDecimalValue();
                movimentoProduto.vDifIbsMun = txtvDifIbsMun.getDecimalValue();
                movimentoProduto.vDevTribIbsMun = txtvDevTribIbsMun.getDecimalValue();
                movimentoProduto.pRedAliqIbsMun = txtpRedAliqIbsMun.getDecimalValue();
                movimentoProduto.pAliqEfetIbsMun = txtpAliqEfetIbsMun.getDecimalValue();
                movimentoProduto.vIbsMun = txtvIbsMun.getDecimalValue();

                movimentoProduto.pCbs = txtpCbs.getDecimalValue();
                movimentoProduto.pDifCbs = txtpDifCbs.getDecimalValue();
                movimentoProduto.vDifCbs = txtvDifCbs.getDecimalValue();
                movimentoProduto.vDevTribCbs = txtvDevTribCbs.getDecimalValue();
                movimentoProduto.pRedAliqCbs = txtpRedAliqCbs.getDecimalValue();
                movimentoProduto.pAliqEfetCbs = txtpAliqEfetCbs.getDecimalValue();
                movimentoProduto.vCbs = txtvCbs.getDecimalValue();

                movimentoProduto.adRemIbs = txtadRemIbsPadrao.getDecimalValue();
                movimentoProduto.adRemCbs = txtadRemCbsPadrao.getDecimalValue();
                movimentoProduto.vIbsMono = txtvIbsMono.getDecimalValue();
                movimentoProduto.vCbsMono = txtvCbsMono.getDecimalValue();
                movimentoProduto.adRemIbsReten = txtadRemIbsReten.getDecimalValue();
                movimentoProduto.adRemCbsReten = txtadRemCbsReten.getDecimalValue();
                movimentoProduto.vIbsMonoReten = txtvIbsMonoReten.getDecimalValue();
                movimentoProduto.vCbsMonoReten = txtvCbsMonoReten.getDecimalValue();
                movimentoProduto.adRemIbsRet = txtadRemIbsRet.getDecimalValue();
                movimentoProduto.adRemCbsRet = txtadRemCbsRet.getDecimalValue();
                movimentoProduto.vIbsMonoRet = txtvIbsMonoRet.getDecimalValue();
                movimentoProduto.vCbsMonoRet = txtvCbsMonoRet.getDecimalValue();
                movimentoProduto.pDifMonoIbs = txtpMonoDifIbs.getDecimalValue();
                movimentoProduto.pDifMonoCbs = txtpMonoDifCbs.getDecimalValue();
                movimentoProduto.vIbsMonoDif = txtvIbsMonoDif.getDecimalValue();
                movimentoProduto.vCbsMonoDif = txtvCbsMonoDif.getDecimalValue();

                // Among the text fields, only cCredPres is passed through formatString before it
                // is stored.
                movimentoProduto.cCredPres = txtcCredPres.getStringValue().formatString(2, '0', false, true);
                movimentoProduto.pCredPresIbs = txtpCredPresIbs.getDecimalValue();
                movimentoProduto.pCredPresCbs = txtpCredPresCbs.getDecimalValue();
                movimentoProduto.vCredPresIbs = txtvCredPresIbs.getDecimalValue();
                movimentoProduto.vCredPresCbs = txtvCredPresCbs.getDecimalValue();
                #endregion

                // These two fields record that the item's tax values were edited by hand and by
                // which user. They are set only on this successful path, after every copy above
                // has completed.
                movimentoProduto.AlteradoXml = true;
                movimentoProduto.AlteradoXmlPor = Login.get.User.Ide;

                // The caller knows the edit was accepted only from DialogResult true. Closing any
                // other way, such as btnVoltar_Click, leaves it unset, and saveForm has not
                // written the tax fields.
                this.DialogResult = true;
                this.Close();
            } catch (Exception e) {
                // Showing the message in bStatus keeps the dialog open, so the user can correct
                // the offending editor and save again.
                this.bStatus.Content = e.getExceptionMessage();
            }
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Saving goes straight to saveForm; no calculation helper runs first.
        /// </summary>
        private void btnSalvar_Click(object sender, RoutedEventArgs e) => saveForm();

        /// <summary>
        /// Closing without DialogResult true discards the editor contents. A CFOP already chosen
        /// through the CFOP handlers has, however, been written to the item.
        /// </summary>
        private void btnVoltar_Click(object sender, RoutedEventArgs e) => this.Close();

        /// <summary>
        /// Resolves the typed code through CfopBLL, immediately writes the code it returns (not the
        /// typed text) into the item, and shows the matching name in the label.
        /// </summary>
        private void txtCFOP_LostFocus(object sender, RoutedEventArgs e) {
            var cfop = CfopBLL.get(txtCFOP.getIntValue());
            movimentoProduto.CFOP = cfop.Codigo;
            this.dxliCFOP__Nome.Label = cfop.Nome;
        }

        /// <summary>
        /// Opens the CFOP search dialog modally, pre-filtered with start_filtro. After it closes,
        /// the selected CFOP's code goes into both the item and the editor, and its name into the
        /// label. The editor receives the code through emptyIfZero.
        /// </summary>
        private void callCFOP_Search(string start_filtro = "") {
            using (MibeVio.Estoque.CfopSearchUI frm = new Estoque.CfopSearchUI(start_filtro)) {
                frm.ShowDialog();
                movimentoProduto.CFOP = frm.selectedObject.Codigo;
                txtCFOP.EditValue = movimentoProduto.CFOP.emptyIfZero();
                this.dxliCFOP__Nome.Label = frm.selectedObject.Nome;
            }
        }

        private void txtCFOP_PreviewKeyDown(object sender, KeyEventArgs e) {
            // Pressing Down in the CFOP editor opens the search with the displayed text as the
            // initial filter; the search button opens it unfiltered.
            if (e.Key.Equals(Key.Down)) callCFOP_Search(txtCFOP.DisplayText);
        }

        private void searchCFOP_Click(object sender, RoutedEventArgs e) => callCFOP_Search();

        /// <summary>
        /// The shared helper behind most calculate buttons. It reads the base and percentage
        /// editors as decimals, derives the value with calcSomaPercValor, and overwrites the value
        /// editor, replacing any figure typed there by hand.
        /// </summary>
        private void calculatePercentualValor(PopupCalcEdit txtBase, PopupCalcEdit txtPerc, PopupCalcEdit txtValor) => txtValor.EditValue = txtBase.getDecimalValue().calcSomaPercValor(txtPerc.getDecimalValue());

        /// <summary>
        /// A variant for IS that also takes a specific rate and the item quantity, and passes all
        /// four to ClasseImpostoOperacao.calcSomaPercEspecValor.
        /// </summary>
        private void calculatePercentualEspecificoValorIs(PopupCalcEdit txtBase, PopupCalcEdit txtPerc, PopupCalcEdit txtPercEspec, PopupCalcEdit txtValor, decimal qtde) => txtValor.EditValue = ClasseImpostoOperacao.calcSomaPercEspecValor(txtBase.getDecimalValue(), txtPerc.getDecimalValue(), txtPercEspec.getDecimalValue(), qtde);
        
        /// <summary>
        /// Derives the ICMS ST value as the ST amount on the ST base minus the item's own ICMS,
        /// floored at zero. If either the ST rate or the ST base is zero or less, it does nothing
        /// and the editor keeps its value. For example, an ST amount of 18 and an own-ICMS amount
        /// of 12 give 6; with an own-ICMS amount of 20 the result is 0.
        /// </summary>
        private void calculateSt() {
            if (txtpICMSST.getDecimalValue().isGreaterThanZero() && txtvBCST.getDecimalValue().isGreaterThanZero()) {
                var bc = txtvBCST.getDecimalValue();
                // When both MVA and an ST base reduction are set, the item's total ST base inside
                // vBCST is swapped for its reduced form: bc = vBCST - total + total reduced by
                // pRedBCST, then passed through toPositiveValue. With vBCST 140 and a total of
                // 100, bc is 40 plus the reduced 100. When either percentage is zero, vBCST is
                // used as entered.
                if (txtpMVAST.getDecimalValue().isGreaterThanZero() && txtpRedBCST.getDecimalValue().isGreaterThanZero()) bc = (bc - movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias) + movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).applyDescontoPerc(txtpRedBCST.getDecimalValue())).toPositiveValue();
                var vIcmsSt = bc.calcSomaPercValor(txtpICMSST.getDecimalValue());
                // The own-ICMS amount comes from the item's ICMS base, built with the class's
                // BcIcms settings, and the rate in txtpICMS. It does not read txtvICMS, so a
                // hand-typed ICMS value has no effect here.
                var vIcms = (movimentoProduto.TotalBaseIcms(classeImpostoOperacaoItem.BcIcmsSomaFrete, classeImpostoOperacaoItem.BcIcmsSomaIpi, classeImpostoOperacaoItem.BcIcmsSomaDespesasAcessorias).calcSomaPercValor(txtpICMS.getDecimalValue()));
                txtvICMSST.EditValue = vIcmsSt > vIcms ? vIcmsSt - vIcms : 0;
            }
        }
        
        /// <summary>
        /// Only Return triggers the calculation. Other keys, including the digits typed into the
        /// percentage field, leave the value editor as it is.
        /// </summary>
        private void keyUpAndCalculateValor(KeyEventArgs e, PopupCalcEdit txtBase, PopupCalcEdit txtPerc, PopupCalcEdit txtValor) {
            if (e.Key.Equals(Key.Return)) calculatePercentualValor(txtBase, txtPerc, txtValor);
        }

        private void keyUpAndCalculateValorIs(KeyEventArgs e, PopupCalcEdit txtBase, PopupCalcEdit txtPerc, PopupCalcEdit txtPercEspec, PopupCalcEdit txtValor, decimal qtde) {
            if (e.Key.Equals(Key.Return)) calculatePercentualEspecificoValorIs(txtBase, txtPerc, txtPercEspec, txtValor, qtde);
        }

        /// <summary>
        /// Each pair below, a button and Enter in the percentage field, calls the same helper with
        /// the same three editors. When changing the base or the target of one member of a pair,
        /// change the other as well.
        /// </summary>
        private void btnPercIcms_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBC, txtpICMS, txtvICMS);
        private void txtpICMS_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e,txtvBC, txtpICMS, txtvICMS);

        /// <summary>
        /// The credit in txtpCredSN is valued on the ICMS base editor txtvBC.
        /// </summary>
        private void btnCredSn_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBC, txtpCredSN, txtCredICMSSN);
        private void txtpCredSN_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtvBC, txtpCredSN, txtCredICMSSN);

        private void btnFcp_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBCFCP, txtpFCP, txtvFCP);
        private void txtpFCP_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtvBCFCP, txtpFCP, txtvFCP);

        /// <summary>
        /// ICMS ST has no generic triple; both the button and Enter in the ST rate field go through
        /// calculateSt.
        /// </summary>
        private void btnIcmsSt_Click(object sender, RoutedEventArgs e) => calculateSt();

        private void txtpICMSST_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculateSt();
        }

        private void btnFcpStRet_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBCFCPSTRet, txtpFCPSTRet, txtvFCPSTRet);
        private void txtpFCPSTRet_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtvBCFCPSTRet, txtpFCPSTRet, txtvFCPSTRet);

        private void btnFcpSt_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBCFCPST, txtpFCPST, txtvFCPST);
        private void txtpFCPST_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtvBCFCPST, txtpFCPST, txtvFCPST);

        private void btnIcmsEfet_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBCEfet, txtpICMSEfet, txtvICMSEfet);
        private void txtpICMSEfet_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtvBCEfet, txtpICMSEfet, txtvICMSEfet);

        private void btnPis_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtPisBc, txtPisPerc, txtPisValor);
        private void txtPisPerc_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtPisBc, txtPisPerc, txtPisValor);

        private void btnCofins_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtCofinsBc, txtCofinsPerc, txtCofinsValor);
        private void txtCofinsPerc_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtCofinsBc, txtCofinsPerc, txtCofinsValor);

        private void btnPisSt_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtPisStBc, txtPisStPerc, txtPisStValor);
        private void txtPisStPerc_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtPisStBc, txtPisStPerc, txtPisStValor);

        private void btnCofinsSt_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtCofinsStBc, txtCofinsStPerc, txtCofinsStValor);
        private void txtCofinsStPerc_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtCofinsStBc, txtCofinsStPerc, txtCofinsStValor);

        private void btnIpi_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtIpiBc, txtIpiPerc, txtIpiValor);
        private void txtIpiPerc_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtIpiBc, txtIpiPerc, txtIpiValor);
        
        /// <summary>
        /// Both IS pairs write txtvIs. This one uses only the base and percentage; the next one
        /// also uses the specific rate and the item quantity. Whichever ran last decides the value
        /// shown.
        /// </summary>
        private void btnpIs_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtBcIs, txtpIs, txtvIs);
        private void txtpIs_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValor(e, txtBcIs, txtpIs, txtvIs);
        
        private void btnpIsEspec_Click(object sender, RoutedEventArgs e) => calculatePercentualEspecificoValorIs(txtBcIs, txtpIs, txtpIsEspec, txtvIs, movimentoProduto.Qtde);
        private void txtpIsEspec_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorIs(e, txtBcIs, txtpIs, txtpIsEspec, txtvIs, movimentoProduto.Qtde);

        /// <summary>
        /// The ISS-family values use the item's TotalBaseImposto as their base rather than any
        /// editor. Edits to freight, insurance or other amounts on this form therefore do not
        /// change it. The call passes 2 and TipoArredondamento.MidpointAwayFromZero to
        /// calcSomaPercValor.
        /// </summary>
        private void calculatePercentualValorOnlyForIss(PopupCalcEdit txtPerc, PopupCalcEdit txtValor) => txtValor.EditValue = movimentoProduto.TotalBaseImposto.calcSomaPercValor(txtPerc.getDecimalValue(), 2, TipoArredondamento.MidpointAwayFromZero);
        private void keyUpAndCalculateValorOnlyForIss(KeyEventArgs e, PopupCalcEdit txtPerc, PopupCalcEdit txtValor) {
            if (e.Key.Equals(Key.Return)) calculatePercentualValorOnlyForIss(txtPerc, txtValor);
        }

        /// <summary>
        /// All eight ISS-related pairs (ISS, PIS, COFINS, INSS, IR, CSLL, CPP and others) share
        /// that base; only the percentage and value editors differ.
        /// </summary>
        private void btnIss_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssPerc, txtIssValor);
        private void txtIssPerc_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssPerc, txtIssValor);

        private void btnIssPis_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssPis, txtIssPisValor);
        private void txtIssPis_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssPis, txtIssPisValor);

        private void btnIssCofins_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssCofins, txtIssCofinsValor);
        private void txtIssCofins_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssCofins, txtIssCofinsValor);

        private void btnIssInss_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssInss, txtIssInssValor);
        private void txtIssInss_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssInss, txtIssInssValor);

        private void btnIssIr_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssIr, txtIssIrValor);
        private void txtIssIr_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssIr, txtIssIrValor);

        private void btnIssCsll_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssCsll, txtIssCsllValor);
        private void txtIssCsll_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssCsll, txtIssCsllValor);

        private void btnIssCpp_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssCpp, txtIssCppValor);
        private void txtIssCpp_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssCpp, txtIssCppValor);

        private void btnIssOutras_Click(object sender, RoutedEventArgs e) => calculatePercentualValorOnlyForIss(txtIssOutras, txtIssOutrasValor);
        private void txtIssOutras_KeyUp(object sender, KeyEventArgs e) => keyUpAndCalculateValorOnlyForIss(e, txtIssOutras, txtIssOutrasValor);

        /// <summary>
        /// Final value = item TotalBaseImposto - exempted ICMS + ICMS ST + FCP ST + freight +
        /// insurance + other + IPI + PIS ST + COFINS ST, all read from editors except the base. For
        /// example, base 100, exempted 5, ST 10, FCP ST 2, freight 3, insurance 1 and IPI 4, with
        /// the rest 0, give 115. ICMS, PIS, COFINS, ISS and IBS/CBS are not part of the sum.
        /// </summary>
        private void calculateValorFinal() => txtvFinal.EditValue = movimentoProduto.TotalBaseImposto - txtvICMSDeson.getDecimalValue() + txtvICMSST.getDecimalValue() + txtvFCPST.getDecimalValue() + txtFrete.getDecimalValue() + txtValorSeguro.getDecimalValue() + txtValorOutro.getDecimalValue() + txtIpiValor.getDecimalValue() + txtPisStValor.getDecimalValue() + txtCofinsStValor.getDecimalValue();
        private void btnValorFinal_Click(object sender, RoutedEventArgs e) => calculateValorFinal();
        /// <summary>
        /// Pressing Enter in the final value field recomputes it, replacing whatever was typed.
        /// </summary>
        private void txtvFinal_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculateValorFinal(); 
        }

        /// <summary>
        /// Rebuilds the ST base from the item's total ST base (built with the class's BcIcmsSt
        /// settings), marked up by the MVA in txtpMVAST through calcPrecoByMarkup. If that total is
        /// zero or less, the ST base editor is left unchanged. calculateSt does not call this, so
        /// the ST value needs its own trigger afterwards.
        /// </summary>
        private void calculateBcMvaSt() {
            if (movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).isGreaterThanZero()) txtvBCST.EditValue = movimentoProduto.TotalBaseIcmsSt(classeImpostoOperacaoItem.BcIcmsStSomaFrete, classeImpostoOperacaoItem.BcIcmsStSomaIpi, classeImpostoOperacaoItem.BcIcmsStSomaDespesasAcessorias).calcPrecoByMarkup(txtpMVAST.getDecimalValue());
        }
        private void btnCalcularBcSt_Click(object sender, RoutedEventArgs e) => calculateBcMvaSt();
        /// <summary>
        /// Enter in the MVA field recomputes the ST base only; the ST value stays as it was until
        /// calculateSt runs.
        /// </summary>
        private void txtpMVAST_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculateBcMvaSt();
        }

        private void btnCredPresumido_Click(object sender, RoutedEventArgs e) {
            // The base field for presumed credit follows the tax class's presumed-credit base
            // setting: the ICMS base for BaseIcms, the ICMS value otherwise (as CreditoPresumido in DFe).
            if (classeImpostoOperacaoItem.ComportamentoBaseCalculoCreditoPresumido.Equals(EstoqueEnumerators.ClasseImpostoOperacaoEnumerators.BaseCalculoCreditoPresumidoEnumerator.BaseIcms.toInt())) calculatePercentualValor(txtvBC, txtCredPresumidoPerc, txtCredPresumidoValor);
            else calculatePercentualValor(txtvICMS, txtCredPresumidoPerc, txtCredPresumidoValor);
        }

        private void txtCredPresumidoPerc_KeyUp(object sender, KeyEventArgs e) {
            // The Enter key uses the same base field as the presumed credit button.
            if (e.Key.Equals(Key.Return)) btnCredPresumido_Click(sender, e);
        }

        /// <summary>
        /// CSLL and IRRF are valued on the ICMS base editor txtvBC through the generic helper.
        /// </summary>
        private void btnCsll_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBC, txtCsll, txtCsllValor);
        private void txtCsll_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculatePercentualValor(txtvBC, txtCsll, txtCsllValor);
        }

        private void txtIrrfPerc_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculatePercentualValor(txtvBC, txtIrrfPerc, txtIrrfValor);
        }
        private void btnIrrf_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBC, txtIrrfPerc, txtIrrfValor);

        /// <summary>
        /// Enter in the UF deferral rate recomputes the deferred amount and then the UF IBS value,
        /// which subtracts it.
        /// </summary>
        private void txtpDifIbsUf_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculaDiferimentoIbsUf();
        }
        /// <summary>
        /// The deferred amount must be written before calculoIbsUf runs, because calculoIbsUf
        /// subtracts the deferral editor; in the reverse order it would subtract the old amount.
        /// The effective-rate editor is read as it stands, before calculoIbsUf refreshes it for
        /// reduction CSTs.
        /// </summary>
        private void calculaDiferimentoIbsUf() {
            txtvDifIbsUf.EditValue = ClasseImpostoOperacaoBLL.calcDiferimento(txtvBcIbsCbs.getDecimalValue(), txtpIbsUf.getDecimalValue(), txtpAliqEfetIbsUf.getDecimalValue(), txtpDifIbsUf.getDecimalValue());
            calculoIbsUf();
        }
        private void btnpDifIbsUf_Click(object sender, RoutedEventArgs e) => calculaDiferimentoIbsUf();

        /// <summary>
        /// The rate, reduction and returned-tax triggers for UF IBS all end in calculoIbsUf, which
        /// re-reads every related editor on each call.
        /// </summary>
        private void txtpIbsUf_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculoIbsUf();
        }
        private void btnpIbsUf_Click(object sender, RoutedEventArgs e) => calculoIbsUf();

        private void btnpRedAliqIbsUf_Click(object sender, RoutedEventArgs e) => calculoIbsUf();

        private void txtpRedAliqIbsUf_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculoIbsUf();
        }
        /// <summary>
        /// The municipal IBS triggers mirror the UF ones and all end in calculoIbsMun.
        /// </summary>
        private void txtpIbsMun_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculoIbsMun();
        }

        private void btnpIbsMun_Click(object sender, RoutedEventArgs e) => calculoIbsMun();

        private void txtpDifIbsMun_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculaDiferimentoIbsMun();
        }
        private void btnpDifIbsMun_Click(object sender, RoutedEventArgs e) => calculaDiferimentoIbsMun();

        /// <summary>
        /// Same sequence as the UF version, using the municipal rate, effective-rate and deferral
        /// editors. The IBS/CBS base editor is shared by all three taxes.
        /// </summary>
        private void calculaDiferimentoIbsMun() {
            txtvDifIbsMun.EditValue = ClasseImpostoOperacaoBLL.calcDiferimento(txtvBcIbsCbs.getDecimalValue(), txtpIbsMun.getDecimalValue(), txtpAliqEfetIbsMun.getDecimalValue(), txtpDifIbsMun.getDecimalValue());
            calculoIbsMun();
        }
        private void txtpRedAliqIbsMun_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculoIbsMun();
        }

        private void btnpRedAliqIbsMun_Click(object sender, RoutedEventArgs e) => calculoIbsMun();

        /// <summary>
        /// The CBS triggers mirror the IBS ones and all end in calculoCbs.
        /// </summary>
        private void txtpCbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculoCbs();
        }
        private void btnpCbs_Click(object sender, RoutedEventArgs e) => calculoCbs();

        private void txtpDifCbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculaDiferimentoCbs();
        }
        private void btnpDifCbs_Click(object sender, RoutedEventArgs e) => calculaDiferimentoCbs();

        /// <summary>
        /// Same sequence as the IBS versions: the deferred CBS is written first, then calculoCbs
        /// subtracts it.
        /// </summary>
        private void calculaDiferimentoCbs() {
            txtvDifCbs.EditValue = ClasseImpostoOperacaoBLL.calcDiferimento(txtvBcIbsCbs.getDecimalValue(), txtpCbs.getDecimalValue(), txtpAliqEfetCbs.getDecimalValue(), txtpDifCbs.getDecimalValue());
            calculoCbs();
        }
        private void txtpRedAliqCbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculoCbs();
        }

        private void btnpRedAliqCbs_Click(object sender, RoutedEventArgs e) => calculoCbs();

        /// <summary>
        /// Leaving the CST editor re-applies the layout and zeroing rules, so deferral or reduction
        /// values computed under the previous CST can be zeroed here.
        /// </summary>
        private void txtCstIbsCbs_LostFocus(object sender, RoutedEventArgs e) => changeVisibilityIbsCbs();

        /// <summary>
        /// After the shared base changes, recomputes everything that depends on it. For deferral
        /// CSTs it first recomputes the three deferred amounts, and otherwise leaves them as the
        /// editors hold them. It then recomputes the UF IBS, municipal IBS and CBS values, which
        /// come after the deferrals because each subtracts its own deferral.
        /// </summary>
        private void btnvBcIbsCbs_Click(object sender, RoutedEventArgs e) {
            if (ClasseImposto.listCstIbsCbsDiferimento().Contains(txtCstIbsCbs.getStringValue())) {
                txtvDifIbsUf.EditValue = ClasseImpostoOperacaoBLL.calcDiferimento(txtvBcIbsCbs.getDecimalValue(), txtpIbsUf.getDecimalValue(), txtpAliqEfetIbsUf.getDecimalValue(), txtpDifIbsUf.getDecimalValue());
                txtvDifIbsMun.EditValue = ClasseImpostoOperacaoBLL.calcDiferimento(txtvBcIbsCbs.getDecimalValue(), txtpIbsMun.getDecimalValue(), txtpAliqEfetIbsMun.getDecimalValue(), txtpDifIbsMun.getDecimalValue());
                txtvDifCbs.EditValue = ClasseImpostoOperacaoBLL.calcDiferimento(txtvBcIbsCbs.getDecimalValue(), txtpCbs.getDecimalValue(), txtpAliqEfetCbs.getDecimalValue(), txtpDifCbs.getDecimalValue());
            }
            calculoIbsUf();
            calculoIbsMun();
            calculoCbs();
        }

        /// <summary>
        /// The returned-tax buttons only rerun the value calculation, which subtracts the matching
        /// vDevTrib editor.
        /// </summary>
        private void btnvDevTribIbsUf_Click(object sender, RoutedEventArgs e) => calculoIbsUf();
        private void btnvDevTribIbsMun_Click(object sender, RoutedEventArgs e) => calculoIbsMun();
        private void btnvDevTribCbs_Click(object sender, RoutedEventArgs e) => calculoCbs();
        /// <summary>
        /// Computes the gross value first, then subtracts the deferred and returned tax. For
        /// reduction CSTs the gross uses the reduced effective rate, otherwise pIbsUf directly. For
        /// example, gross 10, deferred 3 and returned 1 give 6. The first step always rewrites
        /// txtvIbsUf from base and rate, so a repeat call with unchanged inputs gives the same 6
        /// rather than subtracting twice. Nothing floors the result: gross 5, deferred 4 and
        /// returned 2 give -1.
        /// </summary>
        private void calculoIbsUf() {
            if (ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(txtCstIbsCbs.getStringValue())) calculoReducaoAliquotaIbsUf();
            else calculatePercentualValor(txtvBcIbsCbs, txtpIbsUf, txtvIbsUf);
            txtvIbsUf.EditValue = txtvIbsUf.getDecimalValue() - txtvDifIbsUf.getDecimalValue() - txtvDevTribIbsUf.getDecimalValue();
        }
        /// <summary>
        /// Same three steps as calculoIbsUf, using the municipal rate, reduction, deferral and
        /// returned-tax editors.
        /// </summary>
        private void calculoIbsMun() {
            if (ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(txtCstIbsCbs.getStringValue())) calculoReducaoAliquotaIbsMun();
            else calculatePercentualValor(txtvBcIbsCbs, txtpIbsMun, txtvIbsMun);
            txtvIbsMun.EditValue = txtvIbsMun.getDecimalValue() - txtvDifIbsMun.getDecimalValue() - txtvDevTribIbsMun.getDecimalValue();
        }
        /// <summary>
        /// Same three steps as calculoIbsUf, using the CBS rate, reduction, deferral and
        /// returned-tax editors.
        /// </summary>
        private void calculoCbs() {
            if (ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(txtCstIbsCbs.getStringValue())) calculoReducaoAliquotaCbs();
            else calculatePercentualValor(txtvBcIbsCbs, txtpCbs, txtvCbs);
            txtvCbs.EditValue = txtvCbs.getDecimalValue() - txtvDifCbs.getDecimalValue() - txtvDevTribCbs.getDecimalValue();
        }

        /// <summary>
        /// Derives the effective UF rate from the full rate, the item's reduction percentage and
        /// the movement's pRedutor through calcReducaoAliquota, and stores it in the effective-rate
        /// editor. The base is then valued at that rate. Because the effective-rate editor is
        /// overwritten, a hand-typed effective rate does not survive.
        /// </summary>
        private void calculoReducaoAliquotaIbsUf() {
            txtpAliqEfetIbsUf.EditValue = ClasseImpostoOperacaoBLL.calcReducaoAliquota(txtpIbsUf.getDecimalValue(), txtpRedAliqIbsUf.getDecimalValue(), movimento.pRedutor);
            calculatePercentualValor(txtvBcIbsCbs, txtpAliqEfetIbsUf, txtvIbsUf);
        }

        /// <summary>
        /// The municipal counterpart, using the same movement pRedutor.
        /// </summary>
        private void calculoReducaoAliquotaIbsMun() {
            txtpAliqEfetIbsMun.EditValue = ClasseImpostoOperacaoBLL.calcReducaoAliquota(txtpIbsMun.getDecimalValue(), txtpRedAliqIbsMun.getDecimalValue(), movimento.pRedutor);
            calculatePercentualValor(txtvBcIbsCbs, txtpAliqEfetIbsMun, txtvIbsMun);
        }

        /// <summary>
        /// The CBS counterpart, using the same movement pRedutor.
        /// </summary>
        private void calculoReducaoAliquotaCbs() {
            txtpAliqEfetCbs.EditValue = ClasseImpostoOperacaoBLL.calcReducaoAliquota(txtpCbs.getDecimalValue(), txtpRedAliqCbs.getDecimalValue(), movimento.pRedutor);
            calculatePercentualValor(txtvBcIbsCbs, txtpAliqEfetCbs, txtvCbs);
        }

        /// <summary>
        /// Monophasic values pass the item quantity and the ad rem rate to calcSomaPercValor; the
        /// IBS/CBS monetary base is not used. Every button and Enter pair below follows this
        /// pattern for its own target editor.
        /// </summary>
        private void txtadRemIbsPadrao_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvIbsMono.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemIbsPadrao.getDecimalValue());
        }
        private void btnadRemIbsPadrao_Click(object sender, RoutedEventArgs e) => txtvIbsMono.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemIbsPadrao.getDecimalValue());

        private void txtadRemIbsReten_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvIbsMonoReten.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemIbsReten.getDecimalValue());
        }
        private void btnadRemIbsReten_Click(object sender, RoutedEventArgs e) => txtvIbsMonoReten.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemIbsReten.getDecimalValue());

        private void txtadRemIbsRet_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvIbsMonoRet.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemIbsRet.getDecimalValue());
        }
        private void btnadRemIbsRet_Click(object sender, RoutedEventArgs e) => txtvIbsMonoRet.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemIbsRet.getDecimalValue());

        private void txtpMonoDifIbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvIbsMonoDif.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtpMonoDifIbs.getDecimalValue());
        }
        /// <summary>
        /// Writes txtvIbsMonoDif; the CBS counterpart is btnpMonoDifCbs.
        /// </summary>
        private void btnpMonoDif_Click(object sender, RoutedEventArgs e) => txtvIbsMonoDif.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtpMonoDifIbs.getDecimalValue());

        private void txtadRemCbsPadrao_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvCbsMono.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemCbsPadrao.getDecimalValue());
        }
        private void btnadRemCbsPadrao_Click(object sender, RoutedEventArgs e) => txtvCbsMono.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemCbsPadrao.getDecimalValue());


        private void txtadRemCbsReten_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvCbsMonoReten.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemCbsReten.getDecimalValue());
        }
        private void btnadRemCbsReten_Click(object sender, RoutedEventArgs e) => txtvCbsMonoReten.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemCbsReten.getDecimalValue());


        private void txtadRemCbsRet_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvCbsMonoRet.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemCbsRet.getDecimalValue());
        }
        private void btnadRemCbsRet_Click(object sender, RoutedEventArgs e) => txtvCbsMonoRet.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtadRemCbsRet.getDecimalValue());


        private void txtpMonoDifCbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) txtvCbsMonoDif.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtpMonoDifCbs.getDecimalValue());
        }
        private void btnpMonoDifCbs_Click(object sender, RoutedEventArgs e) => txtvCbsMonoDif.EditValue = movimentoProduto.Qtde.calcSomaPercValor(txtpMonoDifCbs.getDecimalValue());

        /// <summary>
        /// Presumed credit for IBS and CBS is valued on the shared IBS/CBS base editor, not on the
        /// ICMS-based editors that btnCredPresumido_Click uses.
        /// </summary>
        private void txtpCredPresIbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculatePercentualValor(txtvBcIbsCbs, txtpCredPresIbs, txtvCredPresIbs);
        }
        private void btnpCredPresIbs_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBcIbsCbs, txtpCredPresIbs, txtvCredPresIbs);

        private void txtpCredPresCbs_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key.Equals(Key.Return)) calculatePercentualValor(txtvBcIbsCbs, txtpCredPresCbs, txtvCredPresCbs);
        }
        private void btnpCredPresCbs_Click(object sender, RoutedEventArgs e) => calculatePercentualValor(txtvBcIbsCbs, txtpCredPresCbs, txtvCredPresCbs);

        #endregion
    }
}
