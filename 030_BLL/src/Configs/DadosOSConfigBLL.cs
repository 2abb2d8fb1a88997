/*
 * Persists up to ten custom OS fields, each as four key/value Configuracao rows keyed
 * "Campo{n}.{property}" under the screen name taken from a static MovimentoOsConfig. The same rows
 * are read back by scanning that screen's rows, and get assembles all ten fields into a
 * MovimentoOsConfig. The two customize methods then apply one field's settings to a DevExpress
 * layout item and its editor: they show the item, label it, set the mask, and convert the stored
 * string to a date, a decimal or plain text. saveCampo and getCampo both build their keys from the
 * same static TELA, which keeps writes and reads aligned.
 */
using DevExpress.Xpf.LayoutControl;
using System;
using System.Collections.Generic;
using System.Windows;
using Util;
using Util.Extensions;

namespace BLL.Configs
{
    public class DadosOSConfigBLL
    {        
        /// <summary>
        /// Held only for its TELA value, which gives the screen key for every row this class writes
        /// or reads.
        /// </summary>
        static Entity.MovimentoOsConfig config = new Entity.MovimentoOsConfig();        

        /// <summary>
        /// Writes four rows for one field number. For campo 3 the keys are "Campo3." followed by
        /// the name Tool.GETNAME yields for CampoNome, CampoObrigatorio and Tipo, plus the literal
        /// Campo3.ApiPlacasTipo. getCampo rebuilds exactly these keys, so the two formats must
        /// change together.
        /// </summary>
        public static void saveCampo(Entity.CampoConfigOs obj, int campo) {
            Entity.Configuracao config = new Entity.Configuracao();
            // The local variable named config hides the static field, so the class name is needed
            // to reach TELA.
            config.Tela = DadosOSConfigBLL.config.TELA;
            config.Config = string.Format("Campo{0}.{1}", campo, Tool.GETNAME((string x) => obj.CampoNome));
            config.Valor = obj.CampoNome;
            ConfiguracaoBLL.save(config, true);

            config = new Entity.Configuracao();
            config.Tela = DadosOSConfigBLL.config.TELA;
            config.Config = string.Format("Campo{0}.{1}", campo, Tool.GETNAME((bool x) => obj.CampoObrigatorio));
            // bool.ToString stores "True" or "False", which getCampo turns back into a bool with
            // toBool.
            config.Valor = obj.CampoObrigatorio.ToString();            
            ConfiguracaoBLL.save(config, true);

            config = new Entity.Configuracao();
            config.Tela = DadosOSConfigBLL.config.TELA;
            config.Config = string.Format("Campo{0}.{1}", campo, Tool.GETNAME((string x) => obj.Tipo));
            config.Valor = obj.Tipo;     
            ConfiguracaoBLL.save(config, true);

            // Unlike the other three keys, this one uses a literal property name, and getCampo
            // matches the same literal.
            ConfiguracaoBLL.save(new Entity.Configuracao() { Tela = DadosOSConfigBLL.config.TELA, Config = string.Format("Campo{0}.{1}", campo, "ApiPlacasTipo"), Valor = obj.ApiPlacasTipo.ToString() }, true);
        }        

        /// <summary>
        /// Fills a fresh CampoConfigOs by comparing each row's key against the four keys for this
        /// field number, so rows of other field numbers fall through every branch. A property with
        /// no stored row keeps its CampoConfigOs default, and a key that appears twice ends with
        /// the value of the last row.
        /// </summary>
        public static Entity.CampoConfigOs getCampo(int campo)
        {
            Entity.CampoConfigOs obj = new Entity.CampoConfigOs();
            List<Entity.Configuracao> configs = ConfiguracaoBLL.listByTelaFilialPadrao(0, DadosOSConfigBLL.config.TELA);
            // ApiPlacasTipo is loaded only when the logged-in branch has a non-empty
            // TokenApiPlacas; otherwise it keeps its default even when a row exists.
            foreach (Entity.Configuracao item in configs)
            {
                if (item.Config.Equals(string.Format("Campo{0}.{1}", campo, Tool.GETNAME((string x) => obj.CampoNome))))
                    obj.CampoNome = item.Valor.ToString();
                else if (item.Config.Equals(string.Format("Campo{0}.{1}", campo, Tool.GETNAME((bool x) => obj.CampoObrigatorio))))
                    obj.CampoObrigatorio = item.Valor.toBool();
                else if (item.Config.Equals(string.Format("Campo{0}.{1}", campo, Tool.GETNAME((string x) => obj.Tipo))))
                    obj.Tipo = item.Valor.ToString();
                else if (item.Config.Equals(string.Format("Campo{0}.{1}", campo, "ApiPlacasTipo")) && Entity.Login.get.Filial.TokenApiPlacas.isNotEmpty())
                    obj.ApiPlacasTipo = item.Valor.toInt();
            }
            return obj;
        }        

        /// <summary>
        /// Calls getCampo once per CAMPOS value, so the screen's rows are listed ten separate
        /// times.
        /// </summary>
        public static Entity.MovimentoOsConfig get()
        {
            Entity.MovimentoOsConfig obj = new Entity.MovimentoOsConfig();
            obj.Campo1 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO1.toInt());
            obj.Campo2 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO2.toInt());
            obj.Campo3 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO3.toInt());
            obj.Campo4 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO4.toInt());
            obj.Campo5 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO5.toInt());
            obj.Campo6 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO6.toInt());
            obj.Campo7 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO7.toInt());
            obj.Campo8 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO8.toInt());
            obj.Campo9 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO9.toInt());
            obj.Campo10 = getCampo(Entity.MovimentoOsConfig.CAMPOS.CAMPO10.toInt());
            return obj;
        }

        /// <summary>
        /// When the field has no name, nothing is touched and the layout item keeps whatever
        /// visibility the caller gave it. Both parameters are passed by ref, but only their members
        /// are changed.
        /// </summary>
        public static void customizeControlePersonalizadoTextEditOS(ref LayoutItem lly, ref DevExpress.Xpf.Editors.TextEdit txt, Entity.CampoConfigOs configOs, string valueField)
        {
            if (configOs.CampoNome.isNotEmpty())
            {
                lly.Visibility = Visibility.Visible;
                lly.Label = configOs.CampoNome;
                txt.Mask = configOs.getMask();
                txt.MaskType = configOs.getMaskType();
                txt.AllowNullInput = true;
                // An empty stored value clears the editor. Date and datetime types go through
                // toDateTime, while int and decimal types both become decimal, so "12" is shown as
                // the decimal 12. Any other type shows the raw string.
                if (valueField.isEmpty()) txt.EditValue = string.Empty; 
                else if (configOs.tipoIsDate() || configOs.tipoIsDateTime())
                {                    
                    txt.EditValue = valueField.toDateTime();
                }                
                else if (configOs.tipoIsInt() || configOs.tipoIsDecimal()) txt.EditValue = valueField.toDecimal();
                else txt.EditValue = valueField;
            }
        }

        /// <summary>
        /// Performs the same steps as the TextEdit version on a ButtonEdit, so a change to one
        /// conversion rule should be mirrored in the other.
        /// </summary>
        public static void customizeControlePersonalizadoButtonEditOS(ref LayoutItem lly, ref DevExpress.Xpf.Editors.ButtonEdit btnEdit, Entity.CampoConfigOs configOs, string valueField)
        {
            if (configOs.CampoNome.isNotEmpty())
            {
                lly.Visibility = Visibility.Visible;
                lly.Label = configOs.CampoNome;
                btnEdit.Mask = configOs.getMask();
                btnEdit.MaskType = configOs.getMaskType();
                btnEdit.AllowNullInput = true;
                if (valueField.isEmpty()) btnEdit.EditValue = string.Empty;
                else if (configOs.tipoIsDate() || configOs.tipoIsDateTime())
                {                    
                    btnEdit.EditValue = valueField.toDateTime();
                }                
                else if (configOs.tipoIsInt() || configOs.tipoIsDecimal()) btnEdit.EditValue = valueField.toDecimal();
                else btnEdit.EditValue = valueField;
            }
        }
    }
}
