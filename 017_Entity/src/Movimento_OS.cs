/*
 * Models a service order record with a default for every field. Its Guid foreign keys live inside
 * the referenced OS_Situacao, OS_Tipo and Funcionario objects, and read-only properties turn its
 * dates, priority and open state into display text. fillCamposOrdemServicoParaSalvar copies the
 * editable fields from a parameter object and, while Ide is still empty, records the logged-in
 * user as creator. setSaveProperties stamps machine, version and change time from Login.get unless
 * that session is a sync bridge. Strings start empty and referenced objects are created on demand,
 * so readers rarely meet null.
 */
using Entity.Parameter;
using System;
using System.ComponentModel;
using Util;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Movimento_OS
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }

        public Int32 Codigo_OS { get; set; }

        /// <summary>
        /// Stores nothing itself: both get and set go to OS_Situacao.Ide, first creating an
        /// OS_Situacao if it is null. Replacing OS_Situacao therefore changes what this returns,
        /// and setting it writes into whatever instance OS_Situacao currently references.
        /// OS_Tipo__Ide below works the same way.
        /// </summary>
        public Guid OS_Situacao__Ide { get { if (this.OS_Situacao == null) this.OS_Situacao = new OS_Situacao(); return this.OS_Situacao.Ide; } set { if (this.OS_Situacao == null) this.OS_Situacao = new OS_Situacao(); this.OS_Situacao.Ide = value; } }
        public Guid OS_Tipo__Ide { get { if (this.OS_Tipo == null) this.OS_Tipo = new OS_Tipo(); return this.OS_Tipo.Ide; } set { if (this.OS_Tipo == null) this.OS_Tipo = new OS_Tipo(); this.OS_Tipo.Ide = value; } }

        /// <summary>
        /// PRIORIDADE defines 1 to 3, but the constructor sets 0, which is none of them.
        /// </summary>
        public Int32 Prioridade { get; set; }

        public DateTime Data_Prevista_Conclusao { get; set; }

        public DateTime Data_Conclusao { get; set; }

        public DateTime Cadastro_Data { get; set; }

        /// <summary>
        /// Same pattern over Cadastro_Funcionario: even a read on a null reference creates an empty
        /// Funcionario as a side effect.
        /// </summary>
        public Guid Cadastro_Funcionario__Ide
        {
            get
            {
                if (Cadastro_Funcionario == null)
                    Cadastro_Funcionario = new Funcionario();
                return Cadastro_Funcionario.Ide;
            }
            set
            {
                if (Cadastro_Funcionario == null)
                    Cadastro_Funcionario = new Funcionario();
                Cadastro_Funcionario.Ide = value;
            }
        }

        public Guid Alteracao_Funcionario__Ide
        {
            get
            {
                if (Alteracao_Funcionario == null)
                    Alteracao_Funcionario = new Funcionario();
                return Alteracao_Funcionario.Ide;
            }
            set
            {
                if (Alteracao_Funcionario == null)
                    Alteracao_Funcionario = new Funcionario();
                Alteracao_Funcionario.Ide = value;
            }
        }

        public String Problema_Relatado { get; set; }

        public String Problema_Encontrado { get; set; }

        public String Campo2 { get; set; }

        public String Descricao_Equip { get; set; }

        public String Campo1 { get; set; }

        public String Save_Machine_Name { get; set; }

        public String Save_Versao { get; set; }

        public String Save_Machine_Mac { get; set; }

        public String Responsavel { get; set; }

        public DateTime Data_Alteracao { get; set; }

        public int Status { get; set; }

        public OS_Situacao OS_Situacao { get; set; }
        public OS_Tipo OS_Tipo { get; set; }

        public Funcionario Cadastro_Funcionario { get; set; }
        public Funcionario Alteracao_Funcionario { get; set; }
        public bool Fechada { get; set; }
        public System.DateTime Data_Retirada { get; set; }
        public string Retirado_Por { get; set; }

        public System.Guid TokenBridge { get; set; }
        public string Campo3 { get; set; }

        public string Campo4 { get; set; }

        public string Campo5 { get; set; }

        public string Campo6 { get; set; }

        public string Campo7 { get; set; }

        public string Campo8 { get; set; }

        public string Campo9 { get; set; }

        public string Campo10 { get; set; }

        public bool SaveWeb { get; set; }

        public Movimento_OS()
        {
            Ide = Guid.Empty;
            Id = 0;
            // These two setters create OS_Situacao and OS_Tipo through the lazy path, and the
            // assignments at the end of the constructor then replace those instances with new
            // ones.
            OS_Situacao__Ide = Guid.Empty;
            OS_Tipo__Ide = Guid.Empty;
            Prioridade = 0;
            Data_Prevista_Conclusao = Tool.getDefaultDateTime();
            Data_Conclusao = Tool.getDefaultDateTime();
            Cadastro_Data = Tool.getDefaultDateTime();
            // No other constructor line sets Cadastro_Funcionario or Alteracao_Funcionario, so
            // these two setters leave each holding a new Funcionario whose Ide is Guid.Empty.
            Cadastro_Funcionario__Ide = Guid.Empty;
            Alteracao_Funcionario__Ide = Guid.Empty;
            Problema_Relatado = string.Empty;
            Problema_Encontrado = string.Empty;
            Campo2 = string.Empty;
            Descricao_Equip = string.Empty;
            Campo1 = string.Empty;
            Save_Machine_Name = string.Empty;
            Save_Versao = string.Empty;
            Save_Machine_Mac = string.Empty;
            Responsavel = string.Empty;
            Data_Alteracao = Tool.getDefaultDateTime();
            Status = 0;
            Fechada = false;
            Data_Retirada = Tool.getDefaultDateTime();
            Retirado_Por = string.Empty;
            Campo3 = string.Empty;
            Campo4 = string.Empty;
            Campo5 = string.Empty;
            Campo6 = string.Empty;
            Campo7 = string.Empty;
            Campo8 = string.Empty;
            Campo9 = string.Empty;
            Campo10 = string.Empty;
            TokenBridge = Guid.Empty;
            this.OS_Situacao = new OS_Situacao();
            this.OS_Tipo = new OS_Tipo();
            this.SaveWeb = false;
        }

        /// <summary>
        /// Makes no change when Login.get.IsSyncBridge is true. Otherwise machine name, MAC and
        /// TokenBridge are filled only while still empty, so the first values written stay.
        /// Data_Alteracao, Save_Versao and SaveWeb are overwritten on every call.
        /// </summary>
        public void setSaveProperties()
        {
            if (!Login.get.IsSyncBridge)
            {
                if (Save_Machine_Name.isEmpty())
                    Save_Machine_Name = Login.get.Machine_Name;
                if (Save_Machine_Mac.isEmpty())
                    Save_Machine_Mac = Login.get.Machine_Mac;
                if (TokenBridge.isEmpty())
                    TokenBridge = Login.get.TokenBridge;
                Data_Alteracao = DateTime.Now;
                Save_Versao = Login.get.AppVersion;
                this.SaveWeb = false;
            }
        }

        public enum PRIORIDADE
        {
            [Description("Baixa")]
            BAIXA = 1,
            [Description("Normal")]
            NORMAL = 2,
            [Description("Alta")]
            ALTA = 3
        }
        public String getSigla_Prioridade
        {
            get { return getFirstCaracterPrioridade(Prioridade); }
        }

        /// <summary>
        /// Enum.IsDefined guards the cast. Prioridade 3 gives "Alta" and returns "A", while 0 (the
        /// constructor default) or 4 returns an empty string without reading any description.
        /// Substring(0, 1) needs every PRIORIDADE Description to be non-empty.
        /// </summary>
        public static string getFirstCaracterPrioridade(int prioridade)
        {
            return Enum.IsDefined(typeof(PRIORIDADE), prioridade) ? ((PRIORIDADE)prioridade).toStringDescription().Substring(0, 1) : string.Empty;
        }

        /// <summary>
        /// Unlike getFirstCaracterPrioridade, this casts without an IsDefined check, so the default
        /// Prioridade 0 reaches toStringDescription as an undefined PRIORIDADE value.
        /// </summary>
        public Object getStr_Prioridade
        {
            get
            {
                return ((PRIORIDADE)Prioridade).toStringDescription();
            }
        }

        /// <summary>
        /// Returns an empty string when isNotDefaultDate is false, otherwise two-digit day and
        /// month and four-digit year. In a .NET custom format, "/" is the current culture's date
        /// separator, so the text can differ between cultures. The private setter discards anything
        /// assigned, and the three date properties below follow the same rules.
        /// </summary>
        public String getStr_DataCadastro
        {
            get
            {
                return Cadastro_Data.isNotDefaultDate() ? Cadastro_Data.ToString("dd/MM/yyyy") : string.Empty;
            }
            private set
            {
            }
        }

        public String getStr_DataPrevisao
        {
            get
            {
                return Data_Prevista_Conclusao.isNotDefaultDate() ? Data_Prevista_Conclusao.ToString("dd/MM/yyyy") : string.Empty;
            }
            private set
            {
            }
        }

        public String getStr_DataConclusao
        {
            get
            {
                return Data_Conclusao.isNotDefaultDate() ? Data_Conclusao.ToString("dd/MM/yyyy") : string.Empty;
            }
            private set
            {
            }
        }
        public String getStr_DataRetirada
        {
            get
            {
                return Data_Retirada.isNotDefaultDate() ? Data_Retirada.ToString("dd/MM/yyyy") : string.Empty;
            }
            private set
            {
            }
        }
        /// <summary>
        /// True gives "Fechada" and false gives "Aberta"; the private setter ignores any value.
        /// </summary>
        public String getStrFechada
        {
            get
            {
                return Fechada ? "Fechada" : "Aberta";
            }
            private set
            {
            }
        }

        /// <summary>
        /// Converter.Clone's result is cast back to Movimento_OS, so a result of any other type
        /// throws InvalidCastException. The copy is still returned typed as object.
        /// </summary>
        public object Clone()
        {
            Entity.Movimento_OS c = (Entity.Movimento_OS)Converter.Clone(this);
            return c;
        }

        /// <summary>
        /// Copies the editable fields but leaves Ide, Status, Fechada, Alteracao_Funcionario and
        /// the save stamps untouched. OS_Tipo and OS_Situacao take the caller's instances by
        /// reference, so later writes to OS_Tipo__Ide or OS_Situacao__Ide change those same
        /// objects. A null one is replaced by a new instance.
        /// </summary>
        public void fillCamposOrdemServicoParaSalvar(CamposOrdemServicoParaSalvarParameter campoOs)
        {
            this.Prioridade = campoOs.Prioridade;
            this.Responsavel = campoOs.Responsavel;
            this.Problema_Relatado = campoOs.ProblemaRelatado;
            this.Problema_Encontrado = campoOs.ProblemaEncontrado;
            this.Descricao_Equip = campoOs.DescricaoEquip;
            this.OS_Tipo = campoOs.OsTipo ?? new OS_Tipo();
            this.OS_Situacao = campoOs.OsSituacao ?? new OS_Situacao();
            this.Data_Prevista_Conclusao = campoOs.DataPrevisaoConclusao;
            this.Data_Conclusao = campoOs.DataConclusao;
            this.Data_Retirada = campoOs.DataRetirada;
            this.Cadastro_Data = campoOs.DataCadastro;
            this.Retirado_Por = campoOs.RetiradoPor;
            this.Campo1 = campoOs.Campo1;
            this.Campo2 = campoOs.Campo2;
            this.Campo3 = campoOs.Campo3;
            this.Campo4 = campoOs.Campo4;
            this.Campo5 = campoOs.Campo5;
            this.Campo6 = campoOs.Campo6;
            this.Campo7 = campoOs.Campo7;
            this.Campo8 = campoOs.Campo8;
            this.Campo9 = campoOs.Campo9;
            this.Campo10 = campoOs.Campo10;
            // Only a record whose Ide is still empty gets the logged-in user as creator, so
            // refilling an existing record keeps its Cadastro_Funcionario.
            if (Ide.isEmpty())
                Cadastro_Funcionario__Ide = Login.get.User.Ide;
        }

        public enum TIPO_DATA_OS
        {
            [Description("Cadastro")]
            CADASTRO = 1,
            [Description("Conclusão")]
            CONCLUSAO = 2,
            [Description("Previsão")]
            PREVISAO = 3,
            [Description("Retirada")]
            Retirada = 4
        }
    }
}
