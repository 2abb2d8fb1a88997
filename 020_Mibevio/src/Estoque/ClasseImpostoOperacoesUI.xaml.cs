/*
 * Edits one ClasseImpostoOperacao that belongs to a given ClasseImposto. One constructor starts
 * from an empty record through clearForm, and the other loads an existing record through fillForm.
 * Change handlers on the tax-code combos (ICMS CST or CSOSN, IPI, ISS, IBS/CBS) show or collapse
 * groups of fields and zero the values they hide. Most edits stay in the controls until saveForm
 * copies every control back into the record, rebuilds its per-UF rows from 28 checkboxes and
 * persists it through ClasseImpostoOperacaoBLL. Operation and CFOP lookups are different: they
 * write into the record as soon as they resolve, and handler errors are shown in bStatus instead
 * of being thrown.
 */
using System;
using BLL;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using Entity;
using Entity.Enumerators.EstoqueEnumerators;
using Entity.Enumerators.EstoqueEnumerators.ClasseImpostoOperacaoEnumerators;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Extensions;
using static Entity.ClasseImposto;
using static Entity.ClasseImpostoOperacao;
using MibeVio.Configuracoes.OperacaoUIs;
using static Entity.Enumerators.DfeEnumerators;

namespace MibeVio.Estoque
{
    public partial class ClasseImpostoOperacoesUI
    {
        /// <summary>
        /// Parameterless delegate that lets the instance method TextEdit.SelectAll be handed to
        /// Dispatcher.BeginInvoke in the focus handler below.
        /// </summary>
        private delegate void SimpleDelegate();

        /// <summary>
        /// Static, so every instance of the window shares it; once one window has registered the
        /// class handler, later windows skip the registration.
        /// </summary>
        private static bool selectAllHandlerRegistered;

        /// <summary>
        /// Parent record. Its Ide is shown read-only and is copied into ClasseImposto__Ide on each
        /// save.
        /// </summary>
        private ClasseImposto classeImposto;

        /// <summary>
        /// The entry being edited. Operation and CFOP lookups replace its Operacao and Cfop at
        /// once, while all other properties are written from the controls only by saveForm.
        /// </summary>
        private ClasseImpostoOperacao classeImpostoOperacao;

        /// <summary>
        /// Opens the window for a new entry. clearForm replaces the object created here with
        /// another fresh one and puts every control at its default.
        /// </summary>
        public ClasseImpostoOperacoesUI(ClasseImposto _classeImposto)
        {
            this.initializeWindow();

            this.classeImposto = _classeImposto;

            this.classeImpostoOperacao = new ClasseImpostoOperacao();

            this.clearForm();
        }

        /// <summary>
        /// Opens the window for an existing entry; fillForm copies each stored property of the
        /// given object into its control.
        /// </summary>
        public ClasseImpostoOperacoesUI(ClasseImposto _classeImposto, ClasseImpostoOperacao _classeImpostoOperacao)
        {
            this.initializeWindow();

            this.classeImposto = _classeImposto;

            this.classeImpostoOperacao = _classeImpostoOperacao;

            this.fillForm();
        }

        /// <summary>
        /// Must run first in both constructors, because InitializeComponent creates the controls
        /// that every later step touches. The enum-backed combos are filled here so that fillForm
        /// and clearForm can select entries in them by int value or index.
        /// </summary>
        private void initializeWindow()
        {
            App.valCurrentUserActive(Login.get.TipoSerial);

            InitializeComponent();

            CommonBLL.verifBlockedByModoBridge();

            // Each fillByEnum call loads the entries of the named enumerator into the combo;
            // fillForm later picks the stored entry in each of these combos with
            // selectIndexFromIntValue.
            this.cpPIS_COFINS_Tipo.fillByEnum<TipoCstPisCofinsEnumerator>(false, false, false);

            this.cbCstIbsCbs.fillByEnum<CstIbsCbsEnumerator>(false, false, false);

            this.cbTpSusp.fillByEnum<TpSuspEnumerator>(false, false, false);
            
            this.cbTipoBaseCalculoIcms.fillByEnum<BaseCalculoCreditoPresumidoEnumerator>(false, false, false);

            this.cbTribIssqn.fillByEnum<TipoIssqnMunicipalEnumerator>(false, false, false);

            this.cbTpImunidadeIssqn.fillByEnum<TipoImunidadeIssqnEnumerator>(false, false, false);

            this.cbTpRetIssqn.fillByEnum<TipoRetencaoIssqnEnumerator>(false, false, false);

            // This registers a class handler for every TextEdit in the application, not just this
            // window's, and it is registered only once per application. SelectAll is posted through BeginInvoke
            // so it runs after the focus change has finished; a direct call would leave the
            // selection to be reset by the click that gave focus.
            if (!selectAllHandlerRegistered)
            {
                EventManager.RegisterClassHandler(typeof(TextEdit), UIElement.GotFocusEvent, new RoutedEventHandler((s, e) =>
                {
                    // The cast holds because the handler is registered for TextEdit only, so the
                    // element it runs on is a TextEdit or a subclass.
                    TextEdit textEdit = (TextEdit)s;

                    textEdit.Dispatcher.BeginInvoke(new SimpleDelegate(textEdit.SelectAll));
                }));

                selectAllHandlerRegistered = true;
            }
        }

        /// <summary>
        /// Copies every stored property into its control. Where a change handler below resets other
        /// fields, the combo is set before the fields it resets: the CST comes before the ICMS
        /// percentages, the IPI type before the IPI rate, the deduction code before the deduction
        /// text and the IBS/CBS CST before its rates. That way the stored values are the ones that
        /// remain on screen.
        /// </summary>
        private void fillForm()
        {
            this.txtClasseImposto__Ide.EditValue = this.classeImposto.Ide.ToString();

            this.txtIde.EditValue = this.classeImpostoOperacao.Ide.ToString();

            // cbTipo_Operacao_SelectedIndexChanged clears the operation code and name, so they are
            // written after the type is selected.
            this.cbTipo_Operacao.selectIndexFromStringValue(this.classeImpostoOperacao.Operacao.Entrada_Saida);

            // emptyIfZero leaves the box blank for an entry without an operation instead of
            // showing 0.
            this.txtOperacao.EditValue = this.classeImpostoOperacao.Operacao.Codigo.emptyIfZero();

            this.lyiOperacao__Nome.Label = this.classeImpostoOperacao.Operacao.Nome;

            this.txtCFOP.EditValue = this.classeImpostoOperacao.Cfop.Codigo.emptyIfZero();

            this.lyiCfop__Nome.Label = this.classeImpostoOperacao.Cfop.Nome;

            // In the Simples regime the code lives in the cpICMS_CSO combo; otherwise it lives in
            // cpICMS_CST. Both are fed from the same IcmsCst property. Only the matching panel is
            // visible, and fillForm_ICMS_CST and saveForm pick the combo with the same
            // isRegimeSimples test, so the three must stay consistent.
            if (Login.get.Filial.isRegimeSimples())
            {
                // Setting index 0 first gives the combo a known selection before the stored code
                // is applied.
                this.cpICMS_CSO.SelectedIndex = 0;

                this.pnLayoutCST.Visibility = Visibility.Collapsed;

                this.pnLayoutCSO.Visibility = Visibility.Visible;

                this.cpICMS_CSO.selectIndexFromStringValue(this.classeImpostoOperacao.IcmsCst);
            }
            else
            {
                this.cpICMS_CST.SelectedIndex = 0;

                this.pnLayoutCSO.Visibility = Visibility.Collapsed;

                this.pnLayoutCST.Visibility = Visibility.Visible;

                this.cpICMS_CST.selectIndexFromStringValue(this.classeImpostoOperacao.IcmsCst);
            }

            // Written after the CST selection, because fillForm_ICMS_CST zeroes the percentages of
            // hidden groups whenever the CST changes.
            this.cbTipoBaseICMS.selectIndexFromStringValue(this.classeImpostoOperacao.TipoBC.ToString());

            this.txtICMS_BC_MVA.EditValue = this.classeImpostoOperacao.IcmsBcMva;

            this.txtICMS_Perc.EditValue = this.classeImpostoOperacao.IcmsPerc;

            this.cbTipoBaseICMSST.selectIndexFromStringValue(this.classeImpostoOperacao.TipoBcSt.ToString());

            this.txtICMS_Perc_ST.EditValue = this.classeImpostoOperacao.IcmsPercSt;

            this.txtICMS_Perc_ST_Ret.EditValue = this.classeImpostoOperacao.IcmsPercStRet;

            this.txtICMS_Perc_ST_Ret_UF_Dest.EditValue = this.classeImpostoOperacao.IcmsPercStRetUfDest;

            this.txtICMS_BCST_MVA.EditValue = this.classeImpostoOperacao.IcmsBcstMva;

            this.txtPerc_Cred_ICMS.EditValue = this.classeImpostoOperacao.PercCredIcms;

            this.txtPerc_Red_BC.EditValue = this.classeImpostoOperacao.IcmsPercRedBc;

            this.txtPerc_Red_BCST.EditValue = this.classeImpostoOperacao.IcmsPercRedBcSt;

            this.txtPerc_Deson.EditValue = this.classeImpostoOperacao.IcmsPercDeson;

            // Reason code for desoneração is stored as an int and matched here through its string
            // form.
            this.cbMotDeson.selectIndexFromStringValue(this.classeImpostoOperacao.MotivoDesonerado.ToString());

            this.txtPerc_ICMS_Dif.EditValue = this.classeImpostoOperacao.IcmsPercDiferido;

            this.txtFCP_Perc.EditValue = this.classeImpostoOperacao.FcpPerc;

            this.txtFCP_Perc_ST.EditValue = this.classeImpostoOperacao.FcpPercSt;

            this.chkFcpStCalculoDifBase.IsChecked = this.classeImpostoOperacao.FcpStCalculoDifBase;

            this.txtFCP_Perc_ST_Ret.EditValue = this.classeImpostoOperacao.FcpPercStRet;

            this.txtIcmsEfetivoRedBc.EditValue = this.classeImpostoOperacao.IcmsEfetivoRedBc;

            this.txtIcmsEfetivoPerc.EditValue = this.classeImpostoOperacao.IcmsEfetivoPerc;

            //ICMS MONOFASICO
            this.txtAdRem.EditValue = this.classeImpostoOperacao.AdRemIcmsMonofasico;

            this.txtAdRemRetencao.EditValue = this.classeImpostoOperacao.PercentualDestinoAdRemIcmsMonofasicoRetencao;

            this.txtDiferimentoMonofasico.EditValue = this.classeImpostoOperacao.PercentualDiferimentoMonofasico;

            this.txtAdRemMonofasicoRetido.EditValue = this.classeImpostoOperacao.AdRemIcmsMonofasicoRetido;

            this.txtAdRemReducao.EditValue = this.classeImpostoOperacao.AdRemIcmsMonofasicoReducao;

            //PIS e COFINS

            this.txtDctfNatRecPIS.EditValue = this.classeImpostoOperacao.DctfNatRecPIS;

            this.txtDctfNatRecCofins.EditValue = this.classeImpostoOperacao.DctfNatRecCofins;

            // PisCofinsTipo is stored as text and converted with toInt to find the entry. saveForm
            // writes it back as blank for 0, or through formatString(2, …) otherwise.
            this.cpPIS_COFINS_Tipo.selectIndexFromIntValue(this.classeImpostoOperacao.PisCofinsTipo.toInt());

            this.txtPIS_Perc.EditValue = this.classeImpostoOperacao.PisPerc;

            this.txtPIS_Perc_ST.EditValue = this.classeImpostoOperacao.PisPercSt;

            this.txtCOFINS_Perc.EditValue = this.classeImpostoOperacao.CofinsPerc;

            this.txtCOFINS_Perc_ST.EditValue = this.classeImpostoOperacao.CofinsPercSt;

            //IPI

            this.cbIPI_Tipo.selectIndexFromStringValue(this.classeImpostoOperacao.IpiCst);

            // Set after cbIPI_Tipo, because cbIPI_Tipo_SelectedIndexChanged resets the IPI rate to
            // "0".
            this.txtIPI_Perc.EditValue = this.classeImpostoOperacao.IpiPerc;

            //Código enquadramento

            this.txtCodEnq.EditValue = this.classeImpostoOperacao.CodEnq;

            //CHECKS

            this.chkBcIcmsSomaFrete.IsChecked = this.classeImpostoOperacao.BcIcmsSomaFrete;

            // The flags below are plain copies, but chkImpostoIntegraBc further down must come
            // after the CST selection, since fillForm_ICMS_CST unchecks it on every run.
            this.chkBcIcmsSomaIPI.IsChecked = this.classeImpostoOperacao.BcIcmsSomaIpi;

            this.chkBcIcmsStSomaFrete.IsChecked = this.classeImpostoOperacao.BcIcmsStSomaFrete;

            this.chkBcIcmsStSomaIPI.IsChecked = this.classeImpostoOperacao.BcIcmsStSomaIpi;

            this.chkBcIpiSomaFrete.IsChecked = this.classeImpostoOperacao.BcIpiSomaFrete;

            this.chkIcmsStSomaTotal.IsChecked = this.classeImpostoOperacao.IcmsStSomaTotal;

            this.chkIcmsDesoneradoDiminuirTotal.IsChecked = this.classeImpostoOperacao.DiminuirIcmsDesonerado;

            this.chkBcIcmsSomaDespAces.IsChecked = this.classeImpostoOperacao.BcIcmsSomaDespesasAcessorias;

            this.chkBcIcmsStSomaDespAces.IsChecked = this.classeImpostoOperacao.BcIcmsStSomaDespesasAcessorias;

            this.chkImpostoIntegraBc.IsChecked = this.classeImpostoOperacao.ImpostoIntegraBc;

            // Operation type and code are editable only while the record has no operation (Codigo
            // zero). An entry loaded with an operation keeps both locked until clearForm
            // re-enables them.
            this.cbTipo_Operacao.IsEnabled = this.classeImpostoOperacao.Operacao.Codigo.isZero();

            this.txtOperacao.IsEnabled = this.classeImpostoOperacao.Operacao.Codigo.isZero();

            // Called directly so that the IPI group's visibility follows the loaded code whether
            // or not a change event fires.
            this.verificaCstIPI(this.cbIPI_Tipo.getStringValue());

            // Only checks boxes for active UFs; boxes for inactive or absent UFs are left in
            // whatever state they already have.
            this.fillUFs();

            //ISS
            this.cbTipoIss.selectIndexFromIntValue(this.classeImpostoOperacao.IssCst);
            this.cbExigibilidadeIss.selectIndexFromIntValue(this.classeImpostoOperacao.IssExigibilidade);
            // Set before the ISS rate, because chkCalculoAutomaticoIssPerc_EditValueChanged zeroes
            // txtIssPerc whenever this box changes.
            this.chkCalculoAutomaticoIssPerc.IsChecked = this.classeImpostoOperacao.CalculoAutomaticoIssPerc;
            this.txtIssProcessoSuspensao.EditValue = this.classeImpostoOperacao.IssProcessoSuspensao;
            this.txtIssPerc.EditValue = this.classeImpostoOperacao.IssAliquota;
            // Loaded before txtIssDeducao, because cbDeducaoIss_SelectedIndexChanged overwrites
            // the deduction text with part of the combo's text.
            this.cbDeducaoIss.selectIndexFromIntValue(this.classeImpostoOperacao.IssCodigoDeducao);
            this.txtIssDeducao.EditValue = this.classeImpostoOperacao.IssDeducao;
            this.chkIssRetido.IsChecked = this.classeImpostoOperacao.IssRetido;
            this.txtIssPis.EditValue = this.classeImpostoOperacao.IssPis;
            this.txtIssCofins.EditValue = this.classeImpostoOperacao.IssCofins;
            this.txtIssInss.EditValue = this.classeImpostoOperacao.IssInss;
            this.txtIssIr.EditValue = this.classeImpostoOperacao.IssIr;
            this.txtIssCsll.EditValue = this.classeImpostoOperacao.IssCsll;
            this.txtIssCpp.EditValue = this.classeImpostoOperacao.IssCpp;
            this.txtIssOutras.EditValue = this.classeImpostoOperacao.IssOutras;
            this.cbTribIssqn.selectIndexFromIntValue(this.classeImpostoOperacao.TribIssqn);
            this.cbTpImunidadeIssqn.selectIndexFromIntValue(this.classeImpostoOperacao.TpImunidade);
            this.cbTpRetIssqn.selectIndexFromIntValue(this.classeImpostoOperacao.TpRetIssqn);
            this.txtcIndOpIss.EditValue = this.classeImpostoOperacao.cIndOpIss;
            this.txtnBM.EditValue = this.classeImpostoOperacao.nBM;
            this.txtpRedBCBM.EditValue = this.classeImpostoOperacao.pRedBCBM;
            this.cbTpSusp.selectIndexFromIntValue(this.classeImpostoOperacao.tpSusp);
            this.txtvRedBCBM.EditValue = this.classeImpostoOperacao.vRedBCBM;

            // ST desoneração values are loaded after the CST, since fillForm_ICMS_CST can zero
            // them through clearDesonST.
            this.txtIcmsSTPercDeson.EditValue = this.classeImpostoOperacao.IcmsStPercDesonerado;
            this.cbMotivoIcmsStDesonerado.selectIndexFromIntValue(this.classeImpostoOperacao.MotivoIcmsStDesonerado);
            this.chkIcmsSTDesoneradoInformarTotal.EditValue = this.classeImpostoOperacao.InformarIcmsStDesonerado;

            this.chkSomaPisST.EditValue = this.classeImpostoOperacao.SomaPisSt;
            this.chkSomaCofinsST.EditValue = this.classeImpostoOperacao.SomaCofinsSt;
            this.txtFCPPercDif.EditValue = this.classeImpostoOperacao.FcpDiferimentoPerc;

            this.chkDeduzirIcmsPis.EditValue = this.classeImpostoOperacao.DeduzirIcmsPis;
            this.chkDeduzirIcmsCofins.EditValue = this.classeImpostoOperacao.DeduzirIcmsCofins;

            this.txtCreditoPresumidoCodigoBenef.EditValue = this.classeImpostoOperacao.CreditoPresumidoCodigoBenef;
            this.txtCreditoPresumidoPerc.EditValue = this.classeImpostoOperacao.CreditoPresumidoPerc;

            this.txtCodBenefRbc.EditValue = this.classeImpostoOperacao.CodigoBenefRbc;
            this.txtCodBenefUf.EditValue = this.classeImpostoOperacao.CodigoBenefUf;

            this.txtCsllPerc.EditValue = this.classeImpostoOperacao.CsllPerc;
            this.txtIrrfPerc.EditValue = this.classeImpostoOperacao.IrrfPerc;

            this.cbTipoBaseCalculoIcms.selectIndexFromIntValue(this.classeImpostoOperacao.ComportamentoBaseCalculoCreditoPresumido);

            this.cbCstIs.selectIndexFromStringValue(this.classeImpostoOperacao.CstIs);
            this.txtcClassTribIs.EditValue = this.classeImpostoOperacao.cClassTribIs;
            this.txtpIs.EditValue = this.classeImpostoOperacao.pIs;
            this.txtpIsEspec.EditValue = this.classeImpostoOperacao.pIsEspec;


            // An empty stored code selects the first entry. Otherwise the stored text is converted
            // with toInt to locate the matching entry.
            if (this.classeImpostoOperacao.CstIbsCbs.isNotEmpty()) this.cbCstIbsCbs.selectIndexFromIntValue(this.classeImpostoOperacao.CstIbsCbs.toInt());
            else this.cbCstIbsCbs.SelectedIndex = 0;

            // changeVisibilityIbsCbs zeroes every IBS/CBS rate, so it must run before the stored
            // rates below are written. Reversing the order would load every rate as 0.
            this.changeVisibilityIbsCbs();

            this.txtcClassTribIbsCbs.EditValue = this.classeImpostoOperacao.cClassTribIbsCbs;
            this.txtpIbsUf.EditValue = this.classeImpostoOperacao.pIbsUf;
            this.txtpDifIbsUf.EditValue = this.classeImpostoOperacao.pDifIbsUf;
            this.txtpRedAliqIbsUf.EditValue = this.classeImpostoOperacao.pRedAliqIbsUf;
            this.txtpIbsMun.EditValue = this.classeImpostoOperacao.pIbsMun;
            this.txtpDifIbsMun.EditValue = this.classeImpostoOperacao.pDifIbsMun;
            this.txtpRedAliqIbsMun.EditValue = this.classeImpostoOperacao.pRedAliqIbsMun;
            this.txtpCbs.EditValue = this.classeImpostoOperacao.pCbs;
            this.txtpDifCbs.EditValue = this.classeImpostoOperacao.pDifCbs;
            this.txtpRedAliqCbs.EditValue = this.classeImpostoOperacao.pRedAliqCbs;
            this.txtadRemIbsPadrao.EditValue = this.classeImpostoOperacao.adRemIbs;
            this.txtadRemCbsPadrao.EditValue = this.classeImpostoOperacao.adRemCbs;
            this.txtadRemIbsReten.EditValue = this.classeImpostoOperacao.adRemIbsReten;
            this.txtadRemCbsReten.EditValue = this.classeImpostoOperacao.adRemCbsReten;
            this.txtadRemIbsRet.EditValue = this.classeImpostoOperacao.adRemIbsRet;
            this.txtadRemCbsRet.EditValue = this.classeImpostoOperacao.adRemCbsRet;
            this.txtpDifMonoIbs.EditValue = this.classeImpostoOperacao.pDifMonoIbs;
            this.txtpDifMonoCbs.EditValue = this.classeImpostoOperacao.pDifMonoCbs;
            this.txtcCredPres.EditValue = this.classeImpostoOperacao.cCredPres;
            this.txtpCredPresIbs.EditValue = this.classeImpostoOperacao.pCredPresIbs;
            this.txtpCredPresCbs.EditValue = this.classeImpostoOperacao.pCredPresCbs;
        }

        /// <summary>
        /// Tests the current ICMS code against listAllCstMonofasico. It uses the CST combo's value,
        /// or the CSOSN combo's value when the CST combo's value is empty.
        /// </summary>
        private Boolean isCstCsosnMonofasico() => listAllCstMonofasico().Contains(this.cpICMS_CST.getStringValue().isEmpty() ? this.cpICMS_CSO.getStringValue() : this.cpICMS_CST.getStringValue());

        private void fillUFs()
        {
            // UfsOnlyAtivo yields the rows to mark; fillCheckBox turns each UF code into a checked
            // box.
            foreach (ClasseImpostoOperacaoUf uf in this.classeImpostoOperacao.UfsOnlyAtivo())
            {
                this.fillCheckBox(uf.Uf);
            }
        }

        /// <summary>
        /// Maps a UF code to its checkbox; a code matching no case is ignored. This case list,
        /// clearUFs, listUFs and both chkTodos handlers all name the same 28 boxes and must be
        /// changed together.
        /// </summary>
        private void fillCheckBox(String uf)
        {
            switch (uf)
            {
                case "AC":
                    this.chkAC.IsChecked = true;
                    break;
                case "AL":
                    this.chkAL.IsChecked = true;
                    break;
                case "AM":
                    this.chkAM.IsChecked = true;
                    break;
                case "AP":
                    this.chkAP.IsChecked = true;
                    break;
                case "BA":
                    this.chkBA.IsChecked = true;
                    break;
                case "CE":
                    this.chkCE.IsChecked = true;
                    break;
                case "DF":
                    this.chkDF.IsChecked = true;
                    break;
                case "ES":
                    this.chkES.IsChecked = true;
                    break;
                case "GO":
                    this.chkGO.IsChecked = true;
                    break;
                case "MA":
                    this.chkMA.IsChecked = true;
                    break;
                case "MG":
                    this.chkMG.IsChecked = true;
                    break;
                case "MS":
                    this.chkMS.IsChecked = true;
                    break;
                case "MT":
                    this.chkMT.IsChecked = true;
                    break;
                case "PA":
                    this.chkPA.IsChecked = true;
                    break;
                case "PB":
                    this.chkPB.IsChecked = true;
                    break;
                case "PE":
                    this.chkPE.IsChecked = true;
                    break;
                case "PI":
                    this.chkPI.IsChecked = true;
                    break;
                case "PR":
                    this.chkPR.IsChecked = true;
                    break;
                case "RJ":
                    this.chkRJ.IsChecked = true;
                    break;
                case "RN":
                    this.chkRN.IsChecked = true;
                    break;
                case "RO":
                    this.chkRO.IsChecked = true;
                    break;
                case "RR":
                    this.chkRR.IsChecked = true;
                    break;
                case "RS":
                    this.chkRS.IsChecked = true;
                    break;
                case "SC":
                    this.chkSC.IsChecked = true;
                    break;
                case "SE":
                    this.chkSE.IsChecked = true;
                    break;
                case "SP":
                    this.chkSP.IsChecked = true;
                    break;
                case "TO":
                    this.chkTO.IsChecked = true;
                    break;
                case "EX":
                    this.chkEX.IsChecked = true;
                    break;
            }//switch
        }

        /// <summary>
        /// Resets the window to a new, unsaved entry. A fresh ClasseImpostoOperacao replaces the
        /// current one, so the next save works on a new object, and txtIde shows Guid.Empty. Most
        /// flags default to unchecked; the desonerado-total flag and both despesas-acessórias flags
        /// default to checked.
        /// </summary>
        private void clearForm()
        {
            this.classeImpostoOperacao = new ClasseImpostoOperacao();

            this.txtClasseImposto__Ide.EditValue = this.classeImposto.Ide.ToString();

            this.txtIde.EditValue = Guid.Empty.ToString();

            this.cbTipo_Operacao.SelectedIndex = 0;

            this.txtOperacao.EditValue = String.Empty;

            this.lyiOperacao__Nome.Label = String.Empty;

            this.txtCFOP.EditValue = String.Empty;

            this.lyiCfop__Nome.Label = String.Empty;

            // Same regime test as fillForm and saveForm, so the panel shown is the one whose combo
            // will be saved.
            if (Login.get.Filial.isRegimeSimples())
            {
                this.cpICMS_CSO.SelectedIndex = 0;
                this.pnLayoutCST.Visibility = Visibility.Collapsed;
                this.pnLayoutCSO.Visibility = Visibility.Visible;
            }
            else
            {
                this.cpICMS_CST.SelectedIndex = 0;
                this.pnLayoutCSO.Visibility = Visibility.Collapsed;
                this.pnLayoutCST.Visibility = Visibility.Visible;
            }

            this.chkFcpStCalculoDifBase.IsChecked = false;

            this.cpPIS_COFINS_Tipo.SelectedIndex = 0;

            this.cbIPI_Tipo.SelectedIndex = 0;

            this.txtPIS_Perc.EditValue = this.txtPIS_Perc_ST.EditValue = this.txtCOFINS_Perc.EditValue = this.txtCOFINS_Perc_ST.EditValue = this.txtIPI_Perc.EditValue = decimal.Zero;

            this.txtIcmsEfetivoRedBc.EditValue = this.txtIcmsEfetivoPerc.EditValue = this.txtFCP_Perc_ST_Ret.EditValue = this.txtFCP_Perc_ST.EditValue =
            this.txtFCP_Perc.EditValue = this.txtICMS_Perc_ST_Ret.EditValue = this.txtICMS_BCST_MVA.EditValue =
            this.txtICMS_Perc_ST.EditValue = this.txtICMS_Perc.EditValue = this.txtICMS_BC_MVA.EditValue = decimal.Zero;

            // The enquadramento code box takes an int, so it is cleared with 0 rather than an
            // empty string.
            this.txtCodEnq.EditValue = 0;

            this.chkBcIcmsSomaFrete.IsChecked = false;

            this.chkBcIcmsSomaIPI.IsChecked = false;

            this.chkBcIcmsStSomaFrete.IsChecked = false;

            this.chkBcIcmsStSomaIPI.IsChecked = false;

            this.chkBcIpiSomaFrete.IsChecked = false;

            this.chkIcmsStSomaTotal.IsChecked = false;

            // Unlike the surrounding flags, this one and the two despesas-acessórias flags below
            // start checked for a new entry.
            this.chkIcmsDesoneradoDiminuirTotal.IsChecked = true;

            this.chkBcIcmsSomaDespAces.IsChecked = true;

            this.chkBcIcmsStSomaDespAces.IsChecked = true;

            this.chkImpostoIntegraBc.IsChecked = false;

            this.chkFcpStCalculoDifBase.IsChecked = false;

            // Re-enables the operation fields that fillForm locks for an entry that already has an
            // operation.
            this.cbTipo_Operacao.IsEnabled = true;

            this.txtOperacao.IsEnabled = true;

            // Runs after the CST combo is set to index 0, so the visible ICMS groups and the
            // zeroed fields match that first code.
            this.fillForm_ICMS_CST();

            // Unchecks all 28 UF boxes so that no UF chosen for the previous entry carries into
            // the new one.
            this.clearUFs();

            this.bStatus.Content = String.Empty;

            //ISS
            this.cbTipoIss.SelectedIndex = 0;
            this.cbExigibilidadeIss.SelectedIndex = 0;
            this.chkCalculoAutomaticoIssPerc.IsChecked = false;
            this.txtIssProcessoSuspensao.EditValue = String.Empty;
            this.txtIssPerc.EditValue = 0.00m;
            this.txtIssDeducao.EditValue = String.Empty;
            this.cbDeducaoIss.SelectedIndex = 0;
            this.chkIssRetido.IsChecked = false;
            // Zeroes the withheld amounts explicitly instead of relying on
            // chkIssRetido_EditValueChanged.
            this.clearIssRetido();
            // Chained assignment: all four ISSQN-related combos go to their first entry.
            this.cbTribIssqn.SelectedIndex = this.cbTpImunidadeIssqn.SelectedIndex = this.cbTpRetIssqn.SelectedIndex = this.cbTpSusp.SelectedIndex = 0;
            this.txtnBM.EditValue = this.txtcIndOpIss.EditValue = String.Empty;
            this.txtpRedBCBM.EditValue = this.txtvRedBCBM.EditValue = decimal.Zero;

            //Desoneração
            this.txtIcmsSTPercDeson.EditValue = 0.00m;
            this.cbMotivoIcmsStDesonerado.EditValue = 0.00m;
            this.chkIcmsSTDesoneradoInformarTotal.EditValue = false;

            this.chkSomaPisST.EditValue = false;
            this.chkSomaCofinsST.EditValue = false;

            this.chkDeduzirIcmsPis.EditValue = false;
            this.chkDeduzirIcmsCofins.EditValue = false;

            // Benefit codes and presumed-credit fields are reset here because no ICMS branch in
            // fillForm_ICMS_CST clears them.
            this.txtCodBenefRbc.EditValue = this.txtCodBenefUf.EditValue = String.Empty;
            this.txtCreditoPresumidoCodigoBenef.EditValue = String.Empty;
            this.txtCreditoPresumidoPerc.EditValue = 0.0000m;

            this.txtCsllPerc.EditValue = this.txtIrrfPerc.EditValue = this.txtpIs.EditValue = this.txtpIsEspec.EditValue = 0.00m;
            this.cbCstIs.EditValue = null;
            this.txtcClassTribIs.EditValue = String.Empty;
            this.txtDctfNatRecPIS.EditValue = this.txtDctfNatRecCofins.EditValue = String.Empty;
            this.txtFCPPercDif.EditValue = 0.00m;

            // The rates are zeroed, then index 0 is selected; changeVisibilityIbsCbs shows the
            // IBS/CBS area only for an index above zero, so the area collapses.
            this.clearIbsCbsAliquotas();
            this.cbCstIbsCbs.SelectedIndex = 0;
            this.changeVisibilityIbsCbs();
        }


        /// <summary>
        /// Sets every IBS/CBS rate to 0.00 and both text codes to empty. changeVisibilityIbsCbs
        /// calls this on each IBS/CBS CST change, so switching the CST always discards the rates
        /// typed for the previous one.
        /// </summary>
        private void clearIbsCbsAliquotas()
        {
            this.txtpIbsUf.EditValue = this.txtpDifIbsUf.EditValue = this.txtpRedAliqIbsUf.EditValue = this.txtpIbsMun.EditValue =
            this.txtpDifIbsMun.EditValue = this.txtpRedAliqIbsMun.EditValue = this.txtpCbs.EditValue = this.txtpDifCbs.EditValue = this.txtpRedAliqCbs.EditValue =
            this.txtadRemIbsPadrao.EditValue = this.txtadRemCbsPadrao.EditValue = this.txtadRemIbsReten.EditValue = this.txtadRemCbsReten.EditValue = this.txtadRemIbsRet.EditValue =
            this.txtadRemCbsRet.EditValue = this.txtpDifMonoIbs.EditValue = this.txtpDifMonoCbs.EditValue = this.txtpCredPresIbs.EditValue = this.txtpCredPresCbs.EditValue = 0.00m;

            this.txtcClassTribIbsCbs.EditValue = this.txtcCredPres.EditValue = String.Empty;
        }

        /// <summary>
        /// Unchecks every UF box. In this window clearForm is the one caller; chkTodos_Unchecked
        /// does the same work in its own body.
        /// </summary>
        private void clearUFs()
        {
            this.chkAC.IsChecked = false;

            this.chkAL.IsChecked = false;

            this.chkAM.IsChecked = false;

            this.chkAP.IsChecked = false;

            this.chkBA.IsChecked = false;

            this.chkCE.IsChecked = false;

            this.chkDF.IsChecked = false;

            this.chkES.IsChecked = false;

            this.chkGO.IsChecked = false;

            this.chkMA.IsChecked = false;

            this.chkMG.IsChecked = false;

            this.chkMS.IsChecked = false;

            this.chkMT.IsChecked = false;

            this.chkPA.IsChecked = false;

            this.chkPB.IsChecked = false;

            this.chkPE.IsChecked = false;

            this.chkPI.IsChecked = false;

            this.chkPR.IsChecked = false;

            this.chkRJ.IsChecked = false;

            this.chkRN.IsChecked = false;

            this.chkRO.IsChecked = false;

            this.chkRR.IsChecked = false;

            this.chkRS.IsChecked = false;

            this.chkSC.IsChecked = false;

            this.chkSE.IsChecked = false;

            this.chkSP.IsChecked = false;

            this.chkTO.IsChecked = false;

            this.chkEX.IsChecked = false;
        }

        /// <summary>
        /// F2 saves and then closes, F3 saves and stays, F5 starts a new entry and Escape closes
        /// without saving. saveForm runs inside the try, so a failed save skips the Close after it
        /// and puts the message in bStatus, leaving the window open with its data.
        /// </summary>
        private void MetroWindow_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key.Equals(Key.F2))
                {
                    this.saveForm();

                    this.Close();
                }

                if (e.Key.Equals(Key.F3)) this.saveForm();

                if (e.Key.Equals(Key.F5)) this.clearForm();

                if (e.Key.Equals(Key.Escape)) this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// A code is looked up together with its type (see txtOperacao_LostFocus), so changing the
        /// type clears the code and name on screen. classeImpostoOperacao.Operacao itself keeps its
        /// value until the next lookup or save.
        /// </summary>
        private void cbTipo_Operacao_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtOperacao.EditValue = String.Empty;

            this.lyiOperacao__Nome.Label = String.Empty;
        }

        /// <summary>
        /// Opens the operation search modally, seeded with the typed code and the selected type.
        /// Whatever selectedObject holds when the dialog closes becomes the entry's operation. The
        /// using block disposes the dialog before fillOperacao reads the record.
        /// </summary>
        private void callOperacaoSearch()
        {
            try
            {
                using (OperacaoSearchUI operacaoSearchUI = new OperacaoSearchUI(this.txtOperacao.getStringValue(), this.cbTipo_Operacao.getStringValue()))
                {
                    operacaoSearchUI.ShowDialog();

                    this.classeImpostoOperacao.Operacao = operacaoSearchUI.selectedObject;
                }

                this.fillOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Echoes the record's current operation back to the screen; shared by the search, the
        /// new-operation button and the lost-focus lookup.
        /// </summary>
        private void fillOperacao()
        {
            this.txtOperacao.EditValue = this.classeImpostoOperacao.Operacao.Codigo.emptyIfZero();

            this.lyiOperacao__Nome.Label = this.classeImpostoOperacao.Operacao.Nome;
        }

        private void searchOperacao_Click(object sender, RoutedEventArgs e) => this.callOperacaoSearch();

        /// <summary>
        /// Down arrow in the code box opens the same search as the search button.
        /// </summary>
        private void txtOperacao_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.callOperacaoSearch();
        }

        /// <summary>
        /// Opens the operation editor modally and adopts its selObject, so an operation created
        /// there becomes this entry's operation without a separate search.
        /// </summary>
        private void newOperacao_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OperacaoUI operacaoUI = new OperacaoUI();

                operacaoUI.ShowDialog();

                this.classeImpostoOperacao.Operacao = operacaoUI.selObject;

                this.fillOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// Resolves the typed code when the box loses focus. The type is the first character of the
        /// type combo's string value, cast to OperacaoTipoEntradaSaidaEnumerator, so that enum's
        /// values must equal those character codes. An empty type string makes First throw
        /// InvalidOperationException, which the catch shows in bStatus.
        /// </summary>
        private void txtOperacao_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.classeImpostoOperacao.Operacao = OperacaoBLL.get(this.txtOperacao.getIntValue(), (OperacaoTipoEntradaSaidaEnumerator)this.cbTipo_Operacao.getStringValue().First<char>());

                this.fillOperacao();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        /// <summary>
        /// The CFOP is looked up by its int code alone. The result replaces the record's Cfop, and
        /// fillCfop rewrites the box, blank if the code is zero.
        /// </summary>
        private void txtCFOP_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                this.classeImpostoOperacao.Cfop = CfopBLL.get(this.txtCFOP.getIntValue());

                this.fillCfop();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void fillCfop()
        {
            this.txtCFOP.EditValue = this.classeImpostoOperacao.Cfop.Codigo.emptyIfZero();

            this.lyiCfop__Nome.Label = this.classeImpostoOperacao.Cfop.Nome;
        }

        /// <summary>
        /// Modal CFOP search seeded with the typed code. Its selectedObject replaces the record's
        /// Cfop and is shown while the dialog is still inside the using block.
        /// </summary>
        private void cfopSearch()
        {
            using (CfopSearchUI cfopSearchUI = new CfopSearchUI(this.txtCFOP.getStringValue()))
            {
                cfopSearchUI.ShowDialog();

                this.classeImpostoOperacao.Cfop = cfopSearchUI.selectedObject;

                this.fillCfop();
            }
        }

        private void txtCFOP_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Down)) this.cfopSearch();
        }

        /// <summary>
        /// Opens the CFOP editor modally and adopts its cfop field as the entry's CFOP.
        /// </summary>
        private void newCfop_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                CfopUI cfopUI = new CfopUI();

                cfopUI.ShowDialog();

                this.classeImpostoOperacao.Cfop = cfopUI.cfop;

                this.fillCfop();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getCompleteExceptionMessage();
            }
        }

        private void searchCFOP_Click(object sender, RoutedEventArgs e) => this.cfopSearch();

        //Reset Form ICMS

        private void resetFormICMS()
        {
            // Collapses every ICMS-related group and layout item. fillForm_ICMS_CST calls this
            // first and then re-shows only what the selected code needs, so an item left out of
            // this list would stay visible for every code.
            this.gbICMS.Visibility = this.gbICMS_ST.Visibility = this.gbFCP.Visibility = this.lygFCP.Visibility = this.lygFCP_ST.Visibility =
            this.lygFCP_ST_Ret.Visibility = this.lygFCPDif.Visibility =
            this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC.Visibility = this.lygPerc_Red_BC_ST.Visibility =
            this.gbICMS_Diferimento.Visibility = this.gbDesoneracao.Visibility = this.gbPerc_ICMS_ST_Ret.Visibility = this.gbPerc_Cred_ICMS.Visibility = this.gbEfetivo.Visibility = this.llcImpostoIntegraBc.Visibility = this.gbIcmsSTDesonerado.Visibility = this.gbMonofasico.Visibility = this.gbRetencaoMonofasico.Visibility = this.gbDiferimentoMonofasico.Visibility = this.gbRetidoMonofasico.Visibility = Visibility.Collapsed;
        }
    
        //Limpar campos ICMS

        private void clearNormal()
        {
            // Like the other clear helpers below, this resets only controls; the record receives
            // the zeros when saveForm next reads them.
            this.cbTipoBaseICMS.SelectedIndex = 0;

            this.txtICMS_BC_MVA.EditValue = 0.00m;

            this.txtICMS_Perc.EditValue = 0.00m;
        }

        private void clearST()
        {
            this.txtICMS_Perc_ST.EditValue = 0.00m;

            this.cbTipoBaseICMSST.SelectedIndex = 0;

            this.txtICMS_BCST_MVA.EditValue = 0.00m;
        }

        private void clearFCP() => this.txtFCP_Perc.EditValue = 0.00m;

        private void clearFCPST()
        {
            this.txtFCP_Perc_ST.EditValue = 0.00m;

            // Clearing FCP ST also unchecks the difference-of-base option that belongs to it.
            this.chkFcpStCalculoDifBase.IsChecked = false;
        }

        private void clearFCPSTRet() => this.txtFCP_Perc_ST_Ret.EditValue = 0.00m;

        private void clearIcmsEfetivo() => this.txtIcmsEfetivoRedBc.EditValue = this.txtIcmsEfetivoPerc.EditValue = 0.0000m;

        private void clearIcmsMonofasico()
        {
            // All five monophasic inputs go to zero together; every monophasic branch of
            // fillForm_ICMS_CST calls this on entry.
            this.txtAdRem.EditValue = this.txtAdRemRetencao.EditValue = this.txtDiferimentoMonofasico.EditValue = this.txtAdRemMonofasicoRetido.EditValue = this.txtAdRemReducao.EditValue = 0.0000m;
        }

        private void clearRedBC() => this.txtPerc_Red_BC.EditValue = 0.00m;

        private void clearRedBCST() => this.txtPerc_Red_BCST.EditValue = 0.00m;

        private void clearDiferimento() => this.txtPerc_ICMS_Dif.EditValue = 0.00m;

        private void clearDeson()
        {
            this.cbMotDeson.SelectedIndex = 0;

            this.txtPerc_Deson.EditValue = 0.00m;
        }

        private void clearDesonST()
        {
            this.cbMotivoIcmsStDesonerado.SelectedIndex = 0;
            this.txtIcmsSTPercDeson.EditValue = 0.00m;
        }

        private void clearICMS_ST_Ret() => this.txtICMS_Perc_ST_Ret.EditValue = 0.00m;
    
        private void clearCred_ICMS() => this.txtPerc_Cred_ICMS.EditValue = 0.00m;
        

        /// <summary>
        /// Rebuilds the IBS/CBS layout from the selected CST after discarding every rate. Later
        /// assignments override earlier ones. For example, a code in the indicator list but absent
        /// from listCstIbsCbsDiferimento shows the CBS box but hides its deferral field.
        /// </summary>
        private void changeVisibilityIbsCbs()
        {
            this.clearIbsCbsAliquotas();

            this.gbCbs.Header = "CBS";

            // Only entries after the first make the IBS/CBS area visible; fillForm and clearForm
            // use index 0 for an entry without a code.
            this.lygIbsCbs.Visibility = this.cbCstIbsCbs.SelectedIndex.isGreaterThanZero().toVisibility();

            // This list is checked against the code run through formatString(3, '0'), while the
            // three lists below are checked against the raw string value.
            this.gbIbsUf.Visibility = this.gbIbsMun.Visibility = this.lipCbs.Visibility = this.lipDifCbs.Visibility = this.lipRedAliqCbs.Visibility = this.gbCbs.Visibility = listCstComIndicadorgIbsCbs().Contains(this.cbCstIbsCbs.getStringValue().formatString(3, '0')).toVisibility();
             
            this.lipDifIbsUf.Visibility = this.lipDifIbsMun.Visibility = this.lipDifCbs.Visibility = listCstIbsCbsDiferimento().Contains(this.cbCstIbsCbs.getStringValue()).toVisibility();

            this.lipRedAliqIbsUf.Visibility = this.lipRedAliqIbsMun.Visibility = this.lipRedAliqCbs.Visibility = listCstIbsCbsReducaoAliquota().Contains(this.cbCstIbsCbs.getStringValue()).toVisibility();

            this.liadRemIbsPadrao.Visibility = this.liadRemCbsPadrao.Visibility = this.liadRemIbsReten.Visibility = this.liadRemCbsReten.Visibility = this.liadRemIbsRet.Visibility = this.liadRemCbsRet.Visibility = this.lipDifMonoIbs.Visibility = this.lipDifMonoCbs.Visibility = this.gIbsMono.Visibility = listCstIbsCbsMonofasico().Contains(this.cbCstIbsCbs.getStringValue()).toVisibility();
            
            // For a monophasic code the CBS box is shown whatever the indicator list decided
            // above, with the header "CBS mono". The assignment at the top of the method restores
            // "CBS" on the next call.
            if (listCstIbsCbsMonofasico().Contains(this.cbCstIbsCbs.getStringValue()))
            {
                this.gbCbs.Header = "CBS mono";
                this.gbCbs.Visibility = listCstIbsCbsMonofasico().Contains(this.cbCstIbsCbs.getStringValue()).toVisibility();
            }
        }

        /// <summary>
        /// Shows the ICMS groups the selected code uses and zeroes the inputs of those it hides.
        /// Branches are tried in order and the first list containing the code wins, so a code in
        /// two lists gets only the first branch's layout. A code found in no list leaves everything
        /// collapsed and zeroes nothing. The credit-percentage group is decided separately after
        /// the chain, for every code.
        /// </summary>
        private void fillForm_ICMS_CST()
        {
            string cst = string.Empty;

            // Unchecked on every run, so any CST change drops this option; fillForm restores the
            // stored value after selecting the CST.
            this.chkImpostoIntegraBc.IsChecked = false;

            // Same regime test as saveForm, so the code examined here is the one that will be
            // stored.
            if (Entity.Login.get.Filial.isRegimeSimples())
                cst = this.cpICMS_CSO.getStringValue();
            else
                cst = this.cpICMS_CST.getStringValue();
            this.resetFormICMS();
            if (listCST_Normal.Contains(cst))
            {
                this.gbICMS.Visibility = this.gbFCP.Visibility = this.lygFCP.Visibility = this.llcImpostoIntegraBc.Visibility = Visibility.Visible;

                // saveForm reads every control whether visible or not, so zeroing the hidden
                // groups keeps stale rates out of the record.
                this.clearRedBC();
                this.clearST();

                this.clearFCPST();
                this.clearRedBCST();
                this.clearDiferimento();
                this.clearDeson();

                this.clearDesonST();
                this.clearFCPSTRet();
                this.clearICMS_ST_Ret();

                this.clearIcmsEfetivo();
            }
            else if (listCST_10.Contains(cst))
            {
                // Adds ST, FCP ST, the ST base reduction and ST desoneração to the normal ICMS and
                // FCP layout. Deferral, desoneração, retained ST and FCP, the plain base reduction
                // and the effective values are cleared.
                this.gbICMS.Visibility = this.gbICMS_ST.Visibility = this.gbFCP.Visibility = this.lygFCP_ST.Visibility = this.lygFCP.Visibility =
                this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC_ST.Visibility = 
                this.llcImpostoIntegraBc.Visibility = this.gbIcmsSTDesonerado.Visibility = Visibility.Visible;

                this.clearDiferimento();
                this.clearDeson();
                this.clearFCPSTRet();
                this.clearICMS_ST_Ret();
                this.clearRedBC();

                this.clearIcmsEfetivo();
            }
            else if (listCST_ST.Contains(cst))
            {
                // Same layout as the previous branch but without the plain FCP item and the ST
                // desoneração group, whose values are zeroed.
                this.gbICMS.Visibility = this.gbICMS_ST.Visibility = this.gbFCP.Visibility = this.lygFCP_ST.Visibility = this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC_ST.Visibility =
                 this.llcImpostoIntegraBc.Visibility = Visibility.Visible;

                this.clearDiferimento();
                this.clearDeson();
                this.clearDesonST();
                this.clearFCP();
                this.clearFCPSTRet();
                this.clearICMS_ST_Ret();
                this.clearRedBC();

                this.clearIcmsEfetivo();
            }
            else if (listCST_ICMS_10_And_Outros.Contains(cst) || listCST_70.Contains(cst))
            {
                // Shared by listCST_ICMS_10_And_Outros and listCST_70: ST, retained FCP ST and
                // both base reductions are shown. isNotIcms900 then decides whether desoneração
                // and plain FCP are added or zeroed.
                this.gbICMS.Visibility = this.gbICMS_ST.Visibility = this.gbFCP.Visibility = this.lygFCP_ST.Visibility = this.lygFCP_ST_Ret.Visibility =
                this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC.Visibility = this.lygPerc_Red_BC_ST.Visibility =
                this.llcImpostoIntegraBc.Visibility = this.gbIcmsSTDesonerado.Visibility = Visibility.Visible;

                this.clearDiferimento();
                this.clearICMS_ST_Ret();
                this.clearIcmsEfetivo();

                if (isNotIcms900(cst))
                {
                    this.gbDesoneracao.Visibility = this.lygFCP.Visibility = Visibility.Visible;
                }
                else
                {
                    this.clearDeson();
                    this.clearFCP();
                }
            }
            else if (listCST_Red.Contains(cst))
            {
                // Reduced base without ST: normal ICMS, FCP, the plain reduction and desoneração
                // are shown, and every ST-side value is zeroed.
                this.gbICMS.Visibility = this.gbFCP.Visibility = this.lygFCP.Visibility = this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC.Visibility = this.gbDesoneracao.Visibility = this.llcImpostoIntegraBc.Visibility = Visibility.Visible;

                this.clearST();
                this.clearFCPST();
                this.clearRedBCST();
                this.clearDiferimento();
                this.clearFCPSTRet();

                this.clearICMS_ST_Ret();

                this.clearIcmsEfetivo();

                this.clearDesonST();
            }
            else if (listCST_Isenta_Com_ST.Contains(cst))
            {
                // ST side only, plus desoneração. The normal ICMS, plain FCP and plain reduction
                // are zeroed even though the FCP box stays visible for its ST item.
                this.gbICMS_ST.Visibility = this.gbFCP.Visibility = this.lygFCP_ST.Visibility = this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC_ST.Visibility = this.gbDesoneracao.Visibility = this.llcImpostoIntegraBc.Visibility = Visibility.Visible;

                this.clearNormal();
                this.clearFCP();
                this.clearRedBC();
                this.clearDiferimento();
                this.clearFCPSTRet();

                this.clearICMS_ST_Ret();

                this.clearIcmsEfetivo();

                this.clearDesonST();
            }
            else if (listCST_Isento.Contains(cst))
            {
                // Only desoneração and the integra-BC option remain visible; every rate input is
                // zeroed.
                this.gbDesoneracao.Visibility = this.llcImpostoIntegraBc.Visibility = Visibility.Visible;

                this.clearNormal();
                this.clearFCP();
                this.clearRedBC();
                this.clearST();
                this.clearFCPST();
                this.clearRedBCST();
                this.clearDiferimento();
                this.clearFCPSTRet();

                this.clearICMS_ST_Ret();

                this.clearIcmsEfetivo();

                this.clearDesonST();
            }
            else if (listCST_Diferido.Contains(cst))
            {
                // Normal ICMS with base reduction, the deferral percentage and the FCP deferral
                // item; ST, desoneração and retained values are zeroed.
                this.gbICMS.Visibility = this.gbFCP.Visibility = this.lygFCP.Visibility = this.gbPerc_Red_BC.Visibility = this.lygPerc_Red_BC.Visibility = this.gbICMS_Diferimento.Visibility = this.llcImpostoIntegraBc.Visibility = this.lygFCPDif.Visibility = Visibility.Visible;

                this.clearST();
                this.clearFCPST();
                this.clearRedBCST();
                this.clearDeson();
                this.clearDesonST();
                this.clearFCPSTRet();
                this.clearICMS_ST_Ret();
                this.clearIcmsEfetivo();
            }
            else if (listCST_ST_Ret.Contains(cst))
            {
                // Retained-ST groups plus the effective-ICMS group. Every normal and ST input and
                // both desoneração groups are zeroed.
                this.gbICMS_ST.Visibility = this.gbPerc_ICMS_ST_Ret.Visibility =
                this.gbFCP.Visibility = this.lygFCP_ST_Ret.Visibility = this.gbEfetivo.Visibility = this.lygFCP.Visibility = this.llcImpostoIntegraBc.Visibility = Visibility.Visible;

                this.clearNormal();
                this.clearFCP();
                this.clearRedBC();
                this.clearST();
                this.clearFCPST();
                this.clearRedBCST();
                this.clearDiferimento();
                this.clearDeson();
                this.clearDesonST();
            }
            else if (listCstMonofasico().Contains(cst))
            {
                // Which extra groups appear depends on the exact code: the retention group only
                // for "15" and the deferral group only for "53".
                this.gbMonofasico.Visibility = Visibility.Visible;

                this.gbRetencaoMonofasico.Visibility = cst.Equals("15") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                this.gbDiferimentoMonofasico.Visibility = cst.Equals("53") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;

                this.clearIcmsMonofasico();
            }
            else if (listCstMonofasicoDiferimento().Contains(cst))
            {
                // Deferral codes from their own list always show the deferral group, unlike the
                // "53" test in the branch above.
                this.gbMonofasico.Visibility = Visibility.Visible;

                this.gbDiferimentoMonofasico.Visibility = Visibility.Visible;

                this.clearIcmsMonofasico();
            }
            else if (listCstMonofasicoRetidoAnteriormente().Contains(cst))
            {
                // Only the previously-retained group is shown; the monophasic inputs are still
                // zeroed on entry.
                this.gbRetidoMonofasico.Visibility = Visibility.Visible;

                this.clearIcmsMonofasico();
            }
            else if (listCSOSN_Normal.Contains(cst))
            {
                // Nothing is shown and every ICMS input is zeroed.
                this.clearNormal();
                this.clearST();
                this.clearFCP();
                this.clearFCPST();
                this.clearFCPSTRet();
                this.clearRedBC();
                this.clearRedBCST();
                this.clearDiferimento();
                this.clearDeson();
                this.clearDesonST();
                this.clearICMS_ST_Ret();
                this.clearIcmsEfetivo();
            }


            // Runs after the chain for any code, including ones that matched no branch.
            if (listCST_Perc_Cred.Contains(cst)) this.gbPerc_Cred_ICMS.Visibility = Visibility.Visible;
            else this.clearCred_ICMS();
        }

        private void cpICMS_CST_SelectedIndexChanged(object sender, RoutedEventArgs e) => this.fillForm_ICMS_CST();

        /// <summary>
        /// Copies every control into classeImpostoOperacao and persists it with its parent. It has
        /// no catch of its own, so its callers report exceptions. Because the record is changed
        /// before saveTransaction, a failed save leaves the new values and any UF rows added by
        /// listUFs in memory. On a retry fillUfInObject finds those rows by code and adds no
        /// duplicates.
        /// </summary>
        private void saveForm()
        {
            // Cleared first, so an earlier "Salvo com sucesso!" does not stay on screen if this
            // save throws.
            this.bStatus.Content = "";

            classeImpostoOperacao.ClasseImposto__Ide = this.classeImposto.Ide;

            // The combo read matches the one fillForm and fillForm_ICMS_CST use for the current
            // regime.
            if (Entity.Login.get.Filial.isRegimeSimples())
                this.classeImpostoOperacao.IcmsCst = this.cpICMS_CSO.getStringValue();
            else
                this.classeImpostoOperacao.IcmsCst = this.cpICMS_CST.getStringValue();

            this.classeImpostoOperacao.IcmsPerc = this.txtICMS_Perc.getDecimalValue();

            this.classeImpostoOperacao.IcmsBcMva = this.txtICMS_BC_MVA.getDecimalValue();

            this.classeImpostoOperacao.IcmsPercSt = this.txtICMS_Perc_ST.getDecimalValue();
            
            this.classeImpostoOperacao.IcmsPercStRet = this.txtICMS_Perc_ST_Ret.getDecimalValue();

            this.classeImpostoOperacao.IcmsPercStRetUfDest = this.txtICMS_Perc_ST_Ret_UF_Dest.getDecimalValue();

            this.classeImpostoOperacao.IcmsBcstMva = this.txtICMS_BCST_MVA.getDecimalValue();

            this.classeImpostoOperacao.FcpPerc = this.txtFCP_Perc.getDecimalValue();

            this.classeImpostoOperacao.FcpPercSt = this.txtFCP_Perc_ST.getDecimalValue();

            // IsChecked is a nullable bool, and .Value throws InvalidOperationException for a box
            // in the indeterminate state; the callers' catch shows that message.
            this.classeImpostoOperacao.FcpStCalculoDifBase = this.chkFcpStCalculoDifBase.IsChecked.Value;

            this.classeImpostoOperacao.FcpPercStRet = this.txtFCP_Perc_ST_Ret.getDecimalValue();

            this.classeImpostoOperacao.IcmsEfetivoRedBc = this.txtIcmsEfetivoRedBc.getDecimalValue();

            this.classeImpostoOperacao.IcmsEfetivoPerc = this.txtIcmsEfetivoPerc.getDecimalValue();

            this.classeImpostoOperacao.TipoBC = this.cbTipoBaseICMS.getIntValue(false);

            this.classeImpostoOperacao.TipoBcSt = this.cbTipoBaseICMSST.getIntValue(false);

            this.classeImpostoOperacao.IcmsPercRedBc = this.txtPerc_Red_BC.getDecimalValue();

            this.classeImpostoOperacao.IcmsPercRedBcSt = this.txtPerc_Red_BCST.getDecimalValue();

            this.classeImpostoOperacao.IcmsPercDeson = this.txtPerc_Deson.getDecimalValue();

            this.classeImpostoOperacao.MotivoDesonerado = this.cbMotDeson.getIntValue(false);

            this.classeImpostoOperacao.IcmsPercDiferido = this.txtPerc_ICMS_Dif.getDecimalValue();

            // DisplayText is the text as shown in the box, not its EditValue.
            this.classeImpostoOperacao.DctfNatRecPIS = this.txtDctfNatRecPIS.DisplayText;

            this.classeImpostoOperacao.DctfNatRecCofins = this.txtDctfNatRecCofins.DisplayText;
            

            // A selected value of 0 is stored as an empty string; any other value goes through
            // formatString(2, 0.toChar()), the form fillForm turns back into an int with toInt.
            this.classeImpostoOperacao.PisCofinsTipo = this.cpPIS_COFINS_Tipo.getIntValue(false).isZero() ? String.Empty : this.cpPIS_COFINS_Tipo.getIntValue(false).ToString().formatString(2, 0.toChar());

            this.classeImpostoOperacao.PisPerc = this.txtPIS_Perc.getDecimalValue();

            this.classeImpostoOperacao.PisPercSt = this.txtPIS_Perc_ST.getDecimalValue();

            this.classeImpostoOperacao.CofinsPerc = this.txtCOFINS_Perc.getDecimalValue();

            this.classeImpostoOperacao.CofinsPercSt = this.txtCOFINS_Perc_ST.getDecimalValue();
            
            // Stored for every code; fillForm_ICMS_CST has already zeroed the box when the credit
            // group is hidden.
            this.classeImpostoOperacao.PercCredIcms = this.txtPerc_Cred_ICMS.getDecimalValue();
            
            //IPI

            this.classeImpostoOperacao.IpiCst = this.cbIPI_Tipo.getStringValue();

            this.classeImpostoOperacao.IpiPerc = this.txtIPI_Perc.getDecimalValue();

            //Código enquadramento Ipi

            this.classeImpostoOperacao.CodEnq = this.txtCodEnq.getIntValue();

            //CHECKS

            this.classeImpostoOperacao.BcIcmsSomaFrete = this.chkBcIcmsSomaFrete.IsChecked.Value;

            this.classeImpostoOperacao.BcIcmsSomaIpi = this.chkBcIcmsSomaIPI.IsChecked.Value;

            this.classeImpostoOperacao.BcIcmsStSomaFrete = this.chkBcIcmsStSomaFrete.IsChecked.Value;

            this.classeImpostoOperacao.BcIcmsStSomaIpi = this.chkBcIcmsStSomaIPI.IsChecked.Value;

            this.classeImpostoOperacao.BcIpiSomaFrete = this.chkBcIpiSomaFrete.IsChecked.Value;

            this.classeImpostoOperacao.IcmsStSomaTotal = this.chkIcmsStSomaTotal.IsChecked.Value;

            this.classeImpostoOperacao.DiminuirIcmsDesonerado = this.chkIcmsDesoneradoDiminuirTotal.IsChecked.Value;

            this.classeImpostoOperacao.ImpostoIntegraBc = this.chkImpostoIntegraBc.IsChecked.Value;

            this.classeImpostoOperacao.BcIcmsSomaDespesasAcessorias = this.chkBcIcmsSomaDespAces.IsChecked.Value;

            this.classeImpostoOperacao.BcIcmsStSomaDespesasAcessorias = this.chkBcIcmsStSomaDespAces.IsChecked.Value;

            //UFs
            this.listUFs();

            //ISS
            this.classeImpostoOperacao.IssCst = this.cbTipoIss.getIntValue(false);
            // The ISS values are read whether or not the ISS groups are visible;
            // cbTipoIss_SelectedIndexChanged only hides them and zeroes nothing.
            this.classeImpostoOperacao.IssExigibilidade = this.cbExigibilidadeIss.getIntValue(false);
            this.classeImpostoOperacao.CalculoAutomaticoIssPerc = this.chkCalculoAutomaticoIssPerc.IsChecked.Value;
            this.classeImpostoOperacao.IssProcessoSuspensao = this.txtIssProcessoSuspensao.DisplayText;
            this.classeImpostoOperacao.IssAliquota = this.txtIssPerc.getDecimalValue();
            this.classeImpostoOperacao.IssCodigoDeducao = this.cbDeducaoIss.getIntValue(false);
            // When the deduction box is empty, the deduction combo's text from its sixth character
            // on is stored instead; a text such as "12 - X" would give "X". A text shorter than
            // five characters makes Substring throw ArgumentOutOfRangeException, which reaches the
            // caller's catch.
            this.classeImpostoOperacao.IssDeducao = this.txtIssDeducao.DisplayText.isEmpty() ? this.cbDeducaoIss.Text.Substring(5) : this.txtIssDeducao.DisplayText;
            this.classeImpostoOperacao.IssRetido = this.chkIssRetido.IsChecked.Value;
            this.classeImpostoOperacao.IssPis = this.txtIssPis.getDecimalValue();
            this.classeImpostoOperacao.IssCofins = this.txtIssCofins.getDecimalValue();
            this.classeImpostoOperacao.IssInss = this.txtIssInss.getDecimalValue();
            this.classeImpostoOperacao.IssIr = this.txtIssIr.getDecimalValue();
            this.classeImpostoOperacao.IssCsll = this.txtIssCsll.getDecimalValue();
            this.classeImpostoOperacao.IssCpp = this.txtIssCpp.getDecimalValue();
            this.classeImpostoOperacao.IssOutras = this.txtIssOutras.getDecimalValue();
            this.classeImpostoOperacao.TribIssqn = this.cbTribIssqn.getIntValue(false);
            this.classeImpostoOperacao.TpImunidade = this.cbTpImunidadeIssqn.getIntValue(false);
            this.classeImpostoOperacao.TpRetIssqn = this.cbTpRetIssqn.getIntValue(false);
            this.classeImpostoOperacao.cIndOpIss = this.txtcIndOpIss.getStringValue();
            this.classeImpostoOperacao.nBM = this.txtnBM.getStringValue();
            this.classeImpostoOperacao.pRedBCBM = this.txtpRedBCBM.getDecimalValue();
            this.classeImpostoOperacao.tpSusp = this.cbTpSusp.getIntValue(false);
            this.classeImpostoOperacao.vRedBCBM = this.txtvRedBCBM.getDecimalValue();

            //Desoneração
            this.classeImpostoOperacao.IcmsStPercDesonerado = this.txtIcmsSTPercDeson.getDecimalValue();
            // The ST desoneração values may have been zeroed by clearDesonST when the selected CST
            // hides that group.
            this.classeImpostoOperacao.MotivoIcmsStDesonerado = this.cbMotivoIcmsStDesonerado.getIntValue(false);
            this.classeImpostoOperacao.InformarIcmsStDesonerado = this.chkIcmsSTDesoneradoInformarTotal.IsChecked.Value;

            this.classeImpostoOperacao.FcpDiferimentoPerc = this.txtFCPPercDif.getDecimalValue();

            this.classeImpostoOperacao.SomaPisSt = this.chkSomaPisST.IsChecked.Value;
            this.classeImpostoOperacao.SomaCofinsSt = this.chkSomaCofinsST.IsChecked.Value;

            this.classeImpostoOperacao.DeduzirIcmsPis = this.chkDeduzirIcmsPis.IsChecked.Value;
            this.classeImpostoOperacao.DeduzirIcmsCofins = this.chkDeduzirIcmsCofins.IsChecked.Value;

            // Monophasic values are zeroed on each switch into a monophasic branch, so what is
            // saved is what was typed after the last CST change.
            this.classeImpostoOperacao.AdRemIcmsMonofasico = this.txtAdRem.getDecimalValue();
            this.classeImpostoOperacao.PercentualDestinoAdRemIcmsMonofasicoRetencao = this.txtAdRemRetencao.getDecimalValue();
            this.classeImpostoOperacao.PercentualDiferimentoMonofasico = this.txtDiferimentoMonofasico.getDecimalValue();
            this.classeImpostoOperacao.AdRemIcmsMonofasicoRetido = this.txtAdRemMonofasicoRetido.getDecimalValue();
            this.classeImpostoOperacao.AdRemIcmsMonofasicoReducao = this.txtAdRemReducao.getDecimalValue();

            this.classeImpostoOperacao.CreditoPresumidoCodigoBenef = this.txtCreditoPresumidoCodigoBenef.getStringValue();
            this.classeImpostoOperacao.CreditoPresumidoPerc = this.txtCreditoPresumidoPerc.getDecimalValue();

            this.classeImpostoOperacao.CodigoBenefRbc = this.txtCodBenefRbc.getStringValue();
            this.classeImpostoOperacao.CodigoBenefUf = this.txtCodBenefUf.getStringValue();

            this.classeImpostoOperacao.CsllPerc = this.txtCsllPerc.getDecimalValue();
            this.classeImpostoOperacao.IrrfPerc = this.txtIrrfPerc.getDecimalValue();

            this.classeImpostoOperacao.ComportamentoBaseCalculoCreditoPresumido = this.cbTipoBaseCalculoIcms.getIntValue(false);


            this.classeImpostoOperacao.CstIs = this.cbCstIs.getStringValue();
            this.classeImpostoOperacao.cClassTribIs = this.txtcClassTribIs.getStringValue();
            this.classeImpostoOperacao.pIs = this.txtpIs.getDecimalValue();
            this.classeImpostoOperacao.pIsEspec = this.txtpIsEspec.getDecimalValue();
            // A null selection or the nenhum entry stores an empty string. Any other value is run
            // through formatString(3, '0'), the same formatting changeVisibilityIbsCbs uses for
            // the indicator-list lookup.
            this.classeImpostoOperacao.CstIbsCbs = this.cbCstIbsCbs.EditValue is not null && this.cbCstIbsCbs.getIntValue(false).isNotEquals(CstIbsCbsEnumerator.nenhum.toInt()) ? this.cbCstIbsCbs.getStringValue().formatString(3, '0') : String.Empty;
            this.classeImpostoOperacao.cClassTribIbsCbs = this.txtcClassTribIbsCbs.getStringValue();
            this.classeImpostoOperacao.pIbsUf = this.txtpIbsUf.getDecimalValue();
            this.classeImpostoOperacao.pDifIbsUf = this.txtpDifIbsUf.getDecimalValue();
            this.classeImpostoOperacao.pRedAliqIbsUf = this.txtpRedAliqIbsUf.getDecimalValue();
            this.classeImpostoOperacao.pIbsMun = this.txtpIbsMun.getDecimalValue();
            this.classeImpostoOperacao.pDifIbsMun = this.txtpDifIbsMun.getDecimalValue();
            this.classeImpostoOperacao.pRedAliqIbsMun = this.txtpRedAliqIbsMun.getDecimalValue();
            this.classeImpostoOperacao.pCbs = this.txtpCbs.getDecimalValue();
            this.classeImpostoOperacao.pDifCbs = this.txtpDifCbs.getDecimalValue();
            this.classeImpostoOperacao.pRedAliqCbs = this.txtpRedAliqCbs.getDecimalValue();
            this.classeImpostoOperacao.adRemIbs = this.txtadRemIbsPadrao.getDecimalValue();
            this.classeImpostoOperacao.adRemCbs = this.txtadRemCbsPadrao.getDecimalValue();
            this.classeImpostoOperacao.adRemIbsReten = this.txtadRemIbsReten.getDecimalValue();
            this.classeImpostoOperacao.adRemCbsReten = this.txtadRemCbsReten.getDecimalValue();
            this.classeImpostoOperacao.adRemIbsRet = this.txtadRemIbsRet.getDecimalValue();
            this.classeImpostoOperacao.adRemCbsRet = this.txtadRemCbsRet.getDecimalValue();
            this.classeImpostoOperacao.pDifMonoIbs = this.txtpDifMonoIbs.getDecimalValue();
            this.classeImpostoOperacao.pDifMonoCbs = this.txtpDifMonoCbs.getDecimalValue();

            // A zero, negative or blank value is stored as an empty string; a positive one goes
            // through formatString(2, '0').
            this.classeImpostoOperacao.cCredPres = this.txtcCredPres.getIntValue().isGreaterThanZero() ? this.txtcCredPres.getStringValue().formatString(2, '0') : String.Empty;
            this.classeImpostoOperacao.pCredPresIbs = this.txtpCredPresIbs.getDecimalValue();
            this.classeImpostoOperacao.pCredPresCbs = this.txtpCredPresCbs.getDecimalValue();

            // Persists the parent and the entry together; every step before this changed only the
            // in-memory object.
            ClasseImpostoOperacaoBLL.saveTransaction(this.classeImposto, this.classeImpostoOperacao);

            // The pending-billing flag on the login is recomputed after every save.
            // TabelaSimplesNacionalFaturamentoBLL is asked only when existsOperacaoIssAutomatico
            // returns true; otherwise the flag becomes false.
            Login.get.FaturamentoPendente = ClasseImpostoOperacaoBLL.existsOperacaoIssAutomatico() 
                                                ? TabelaSimplesNacionalFaturamentoBLL.verifyFaturamentoPendente() 
                                                : false;

            // Reached only when nothing above threw.
            this.bStatus.Content = "Salvo com sucesso!";
        }

        /// <summary>
        /// Reconciles one checkbox with the entry's Ufs list, keyed by the checkbox's Content text,
        /// which therefore has to be exactly the UF code. The add branch runs when the looked-up
        /// row has an empty Uf and the box is checked: the row gets a new Guid, the entry's Ide and
        /// the code, and is appended. Any other case sets Status to ATIVO or INATIVO, so unchecking
        /// deactivates a stored row instead of removing it. An unchecked box with no stored row
        /// only sets Status on the object from the ?? fallback, which is never added.
        /// </summary>
        private void fillUfInObject(CheckEdit checkEdit)
        {
            ClasseImpostoOperacaoUf ufObject = this.classeImpostoOperacao.Ufs.FirstOrDefault(i => i.Uf.Equals(checkEdit.Content.ToString())) ?? new ClasseImpostoOperacaoUf();

            if (ufObject.Uf.isEmpty() && checkEdit.IsChecked.Value)
            {
                ufObject.Ide = Guid.NewGuid();

                ufObject.ClasseImpostoOperacao__Ide = this.classeImpostoOperacao.Ide;

                ufObject.Uf = checkEdit.Content.ToString();

                this.classeImpostoOperacao.Ufs.Add(ufObject);
            }
            else ufObject.Status = checkEdit.IsChecked.Value ? Registro.Status.ATIVO.toInt() : Registro.Status.INATIVO.toInt();
        }

        /// <summary>
        /// Runs fillUfInObject for all 28 boxes in a fixed order; saveForm calls it after the ICMS,
        /// PIS/COFINS and IPI fields and before the ISS fields.
        /// </summary>
        private void listUFs()
        {
            this.fillUfInObject(this.chkAC);

            this.fillUfInObject(this.chkAL);

            this.fillUfInObject(this.chkAM);

            this.fillUfInObject(this.chkAP);

            this.fillUfInObject(this.chkBA);

            this.fillUfInObject(this.chkCE);

            this.fillUfInObject(this.chkDF);

            this.fillUfInObject(this.chkES);

            this.fillUfInObject(this.chkGO);

            this.fillUfInObject(this.chkMA);

            this.fillUfInObject(this.chkMG);

            this.fillUfInObject(this.chkMS);

            this.fillUfInObject(this.chkMT);

            this.fillUfInObject(this.chkPA);

            this.fillUfInObject(this.chkPB);

            this.fillUfInObject(this.chkPE);

            this.fillUfInObject(this.chkPI);

            this.fillUfInObject(this.chkPR);

            this.fillUfInObject(this.chkRJ);

            this.fillUfInObject(this.chkRN);

            this.fillUfInObject(this.chkRO);

            this.fillUfInObject(this.chkRR);

            this.fillUfInObject(this.chkRS);

            this.fillUfInObject(this.chkSC);

            this.fillUfInObject(this.chkSE);

            this.fillUfInObject(this.chkSP);

            this.fillUfInObject(this.chkTO);

            this.fillUfInObject(this.chkEX);
        }

        private void chkTodos_Checked(object sender, RoutedEventArgs e)
        {
            this.chkAC.IsChecked = true;

            this.chkAL.IsChecked = true;

            this.chkAM.IsChecked = true;

            this.chkAP.IsChecked = true;

            this.chkBA.IsChecked = true;

            this.chkCE.IsChecked = true;

            this.chkDF.IsChecked = true;

            this.chkES.IsChecked = true;

            this.chkGO.IsChecked = true;

            this.chkMA.IsChecked = true;

            this.chkMG.IsChecked = true;

            this.chkMS.IsChecked = true;

            this.chkMT.IsChecked = true;

            this.chkPA.IsChecked = true;

            this.chkPB.IsChecked = true;

            this.chkPE.IsChecked = true;

            this.chkPI.IsChecked = true;

            this.chkPR.IsChecked = true;

            this.chkRJ.IsChecked = true;

            this.chkRN.IsChecked = true;

            this.chkRO.IsChecked = true;

            this.chkRR.IsChecked = true;

            this.chkRS.IsChecked = true;

            this.chkSC.IsChecked = true;

            this.chkSE.IsChecked = true;

            this.chkSP.IsChecked = true;

            this.chkTO.IsChecked = true;

            this.chkEX.IsChecked = true;
        }

        /// <summary>
        /// Mirror of the handler above; only the IsChecked values change, and the Ufs rows are
        /// updated at the next save.
        /// </summary>
        private void chkTodos_Unchecked(object sender, RoutedEventArgs e)
        {
            this.chkAC.IsChecked = false;

            this.chkAL.IsChecked = false;

            this.chkAM.IsChecked = false;

            this.chkAP.IsChecked = false;

            this.chkBA.IsChecked = false;

            this.chkCE.IsChecked = false;

            this.chkDF.IsChecked = false;

            this.chkES.IsChecked = false;

            this.chkGO.IsChecked = false;

            this.chkMA.IsChecked = false;

            this.chkMG.IsChecked = false;

            this.chkMS.IsChecked = false;

            this.chkMT.IsChecked = false;

            this.chkPA.IsChecked = false;

            this.chkPB.IsChecked = false;

            this.chkPE.IsChecked = false;

            this.chkPI.IsChecked = false;

            this.chkPR.IsChecked = false;

            this.chkRJ.IsChecked = false;

            this.chkRN.IsChecked = false;

            this.chkRO.IsChecked = false;

            this.chkRR.IsChecked = false;

            this.chkRS.IsChecked = false;

            this.chkSC.IsChecked = false;

            this.chkSE.IsChecked = false;

            this.chkSP.IsChecked = false;

            this.chkTO.IsChecked = false;

            this.chkEX.IsChecked = false;
        }

        /// <summary>
        /// Any IPI code change recomputes the IPI group's visibility and resets the rate to the
        /// text "0", even when the group stays visible.
        /// </summary>
        private void cbIPI_Tipo_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.verificaCstIPI(this.cbIPI_Tipo.getStringValue());

            this.txtIPI_Perc.EditValue = 0.ToString();
        }

        /// <summary>
        /// The IPI group is hidden for an empty code and for any code in ipiCstNt, and shown for
        /// every other code.
        /// </summary>
        private void verificaCstIPI(string tag) => this.gpxIPI.Visibility = ipiCstNt().Contains(tag) || tag.isEmpty() ? Visibility.Collapsed : Visibility.Visible;

        /// <summary>
        /// Every change recomputes the visibility of the process-suspension item.
        /// </summary>
        private void cbExigibilidadeIss_SelectedIndexChanged(object sender, RoutedEventArgs e) => changeProcessoVisibility();

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the item is visible when the exigibilidade item is
        /// shown with suspEnsinoSuperior or suspDecisaoJudicial selected, or when the
        /// suspension-type item is shown with a value above zero. It reads the visibility of other
        /// items, so it must run after they are updated; changeTribIssqn calls it last for that
        /// reason.
        /// </summary>
        private void changeProcessoVisibility() =>
            this.lliProcSuspensao.Visibility = (this.llyExibilidade.Visibility.Equals(Visibility.Visible) && new int[] { 
                ExigibilidadeIss.suspEnsinoSuperior.toInt(),
                ExigibilidadeIss.suspDecisaoJudicial.toInt()}.Contains(this.cbExigibilidadeIss.getIntValue(false)) || this.llyTpSusp.Visibility.Equals(Visibility.Visible) && this.cbTpSusp.getIntValue(false).isGreaterThanZero()).toVisibility();

        /// <summary>
        /// Copies the combo text from its sixth character into the deduction box, the same cut
        /// saveForm uses when that box is empty.
        /// </summary>
        private void cbDeducaoIss_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.txtIssDeducao.EditValue = this.cbDeducaoIss.Text.Substring(5);
        }

        /// <summary>
        /// The ISS groups are hidden for type 0 and shown for any other type. Type value 8 shows
        /// the ISSQN tributação, retenção, nBM, reduction and IndOp items and hides exigibilidade
        /// and deduction; every other type does the reverse. changeTribIssqn then recomputes the
        /// items that depend on these.
        /// </summary>
        private void cbTipoIss_SelectedIndexChanged(object sender, RoutedEventArgs e)
        {
            this.gbIss.Visibility = this.gbIssRetido.Visibility = Visibility.Collapsed;

            if (this.cbTipoIss.getIntValue(false).isNotZero())
            {
                this.gbIss.Visibility = Visibility.Visible;
                this.gbIssRetido.Visibility = Visibility.Visible;
            }

            // toVisibility here and toVisibilityInverse on the next statement take the same test,
            // so the two item sets are always opposite.
            this.llyTribIssqn.Visibility = this.llyTpRetIssqn.Visibility = this.llynBM.Visibility = this.llypRedBCBM.Visibility = this.llyvRedBCBM.Visibility = this.grpIndOpIss.Visibility = this.cbTipoIss.getIntValue(false).Equals(8).toVisibility();

            this.llyExibilidade.Visibility = this.grpDeducaoIss.Visibility = this.cbTipoIss.getIntValue(false).Equals(8).toVisibilityInverse();

            this.changeTribIssqn();
        }

        /// <summary>
        /// The withheld-tax group is editable only while the box is checked; unchecking it also
        /// zeroes every withheld amount.
        /// </summary>
        private void chkIssRetido_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            if (this.chkIssRetido.IsChecked.Value) this.lgIssRetido.IsEnabled = true;
            else
            {
                this.lgIssRetido.IsEnabled = false;
                this.clearIssRetido();
            }
        }

        private void clearIssRetido()
        {
            this.txtIssPis.EditValue =
            this.txtIssCofins.EditValue =
            this.txtIssInss.EditValue =
            this.txtIssIr.EditValue =
            this.txtIssCsll.EditValue =
            this.txtIssCpp.EditValue =
            this.txtIssOutras.EditValue = 0.00m;
        }

        /// <summary>
        /// The manual ISS rate is disabled while the automatic-rate box is checked, and every
        /// toggle, on or off, zeroes the rate.
        /// </summary>
        private void chkCalculoAutomaticoIssPerc_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            this.txtIssPerc.IsEnabled = !this.chkCalculoAutomaticoIssPerc.IsChecked.Value;

            this.txtIssPerc.EditValue = 0;
        }

        /// <summary>
        /// Saves and keeps the window open with the same classeImpostoOperacao loaded, so a later
        /// save sends that same object again.
        /// </summary>
        private void biSalvarContinue_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                this.saveForm();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Close runs only if saveForm returned without throwing; otherwise the error appears in
        /// bStatus and the window stays open.
        /// </summary>
        private void biSalvar_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e)
        {
            try
            {
                this.bStatus.Content = string.Empty;

                this.saveForm();

                this.Close();
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Starts a new entry without saving the current one.
        /// </summary>
        private void biNovo_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => this.clearForm();

        /// <summary>
        /// Relabels the ST base-value field as "Preço tabela" when the chosen ST modality is in
        /// modalidadeBcStPorValor, and as "MVA ST" otherwise; the value in the field is left as it
        /// is.
        /// </summary>
        private void cbTipoBaseICMSST_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                this.llyMvaSt.Label = modalidadeBcStPorValor().Contains(this.cbTipoBaseICMSST.getIntValue(false)) ? "Preço tabela" : "MVA ST";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Same relabeling for the normal ICMS base, using modalidadeBcPorValor.
        /// </summary>
        private void cbTipoBaseICMS_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            try
            {
                this.lyiIcmsBcMva.Label = modalidadeBcPorValor().Contains(this.cbTipoBaseICMS.getIntValue(false)) ? "Preço tabela" : "MVA";
            }
            catch (Exception ex)
            {
                this.bStatus.Content = ex.getExceptionMessage();
            }
        }

        /// <summary>
        /// Opens the help page for this screen through AbrirNavegador.padrao.
        /// </summary>
        private void biAjuda_ItemClick(object sender, DevExpress.Xpf.Bars.ItemClickEventArgs e) => AbrirNavegador.padrao("https://ajuda.example/publico/post/classe-de-imposto-operacao/3ce98b81-d1df-4358-9e85-76f706126844");

        /// <summary>
        /// Every IBS/CBS CST change discards the rates entered so far, because
        /// changeVisibilityIbsCbs clears them first.
        /// </summary>
        private void cbCstIbsCbs_SelectedIndexChanged(object sender, RoutedEventArgs e) => this.changeVisibilityIbsCbs();

        private void cbTribIssqn_SelectedIndexChanged(object sender, RoutedEventArgs e) => this.changeTribIssqn();

        /// <summary>
        /// The suspension-type item is shown only for exigibilidadeSuspensa and the immunity item
        /// only for imunidade. The process-suspension item is recomputed afterwards, because its
        /// test reads the suspension-type item's new visibility.
        /// </summary>
        private void changeTribIssqn()
        {
            this.llyTpSusp.Visibility = this.cbTribIssqn.getIntValue(false).Equals((int)TipoIssqnMunicipalEnumerator.exigibilidadeSuspensa).toVisibility(false);

            this.llyTpImunidadeIssqn.Visibility = this.cbTribIssqn.getIntValue(false).Equals((int)TipoIssqnMunicipalEnumerator.imunidade).toVisibility(false);

            this.changeProcessoVisibility();
        }
    }
}
