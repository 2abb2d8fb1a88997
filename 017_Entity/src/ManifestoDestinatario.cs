/*
 * Holds one fiscal document (NF-e) listed for the recipient's manifestation. It stores the access
 * key, issuer data, value, XML texts, authorisation state and manifestation state. Its events are
 * kept as ManifestoDestinatarioEvento rows, and the Movimento generated from it is attached.
 * Read-only properties turn the stored int codes into description text through the nested enums.
 * ManifestoDocumentoNsu pairs an NSU string with a document string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Entity.Enumerators.ManifestoDestinatarioEnumarators;
using Util;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class ManifestoDestinatario
    {
        public System.Guid Ide { get; set; }
        public int Id { get; set; 	}
        public int TipoAmbiente { get; set; 	}
        public string Nsu { get; set; 	}
        public string ChaveAcesso { get; set; 	}
        public string Cnpj { get; set; 	}
        public string Nome { get; set; 	}
        public string Inscricao { get; set; 	}
        public System.DateTime DataEmissao { get; set; 	}
        public int TipoOperacao { get; set; 	}
        public decimal ValorNf { get; set; 	}
        public string DigestValue { get; set; 	}
        public System.DateTime DataAutorizacao { get; set; 	}
        public System.DateTime DataCancelamento { get; set; 	}
        public int Situacao { get; set; 	}
        public int SituacaoManifesto { get; set; 	}
        public string XmlAutorizacao { get; set; 	}
        public string XmlCancelamento { get; set; 	}
        public System.DateTime DataAlteracao { get; set; 	}
        public int Status { get; set; 	}
        public int Filial__Codigo { get; set; 	}
        public string XmlDocumento { get; set; 	}
        public bool GeradoEntrada { get; set; 	}
        public string DadoIntegracao { get; set; 	}
        public bool SaveWeb { get; set; 	}
        public Movimento Movimento { get; set; 	}
        public List<ManifestoDestinatarioEvento> Eventos { get; set; 	}

		public ManifestoDestinatario()
		{
			// new Guid() is Guid.Empty.
			Ide = new Guid();
            Id = 0;
            TipoAmbiente = 0;
            Nsu = string.Empty;
            ChaveAcesso = string.Empty;
            Cnpj = string.Empty;
            Nome = string.Empty;
            Inscricao = string.Empty;
            DataEmissao = Tool.getDefaultDateTime();
            TipoOperacao = 0;
            ValorNf = 0;
            DigestValue = string.Empty;
            DataAutorizacao = Tool.getDefaultDateTime();
            DataCancelamento = Tool.getDefaultDateTime();
            // SITUACAO_NFE has no member 0, so the default is AUTORIZADO (1). SituacaoManifesto
            // starts at SEM_MANIFESTO (0).
            Situacao = (int)SITUACAO_NFE.AUTORIZADO;
            SituacaoManifesto = (int)SITUACAO_MANIFESTO.SEM_MANIFESTO;
            XmlAutorizacao = string.Empty;
            XmlCancelamento = string.Empty;
            DataAlteracao = Tool.getDefaultDateTime();
            Status = 0;
            Filial__Codigo = 0;
            XmlDocumento = string.Empty;
            GeradoEntrada = false;
            DadoIntegracao = string.Empty;
            SaveWeb = false;
            // A Movimento is always present after construction, so GeradoEntradaEfetivada can be
            // read on a fresh instance.
            this.Movimento = new Movimento();
            Eventos = new List<ManifestoDestinatarioEvento>();
		}


        public string getSituacaoNFe => ((SITUACAO_NFE)Situacao).toStringDescription();
        public string getSituacaoManifesto => ((SITUACAO_MANIFESTO)SituacaoManifesto).toStringDescription();
        /// <summary>
        /// Reads the 9 characters at index 25 of the 44-character NF-e access key, which is the
        /// invoice number. "n0" groups thousands in the current culture: "000012345" becomes 12345,
        /// printed for example as "12,345". A key shorter than 34 characters, such as the default
        /// empty string, makes Substring throw.
        /// </summary>
        public string getNumeroNfe => this.ChaveAcesso.Substring(25, 9).toLong().ToString("n0");
        /// <summary>
        /// Uses TipoOperacaoMDeEnumerator for the text, not an enum nested here.
        /// </summary>
        public string getTipoOperacao => TipoOperacao.toStringDescriptionByEnumerator<TipoOperacaoMDeEnumerator>();
        /// <summary>
        /// Depends on Movimento being non-null.
        /// </summary>
        public bool GeradoEntradaEfetivada => this.Movimento.isEfetivado();

        /// <summary>
        /// Base codes run from SEM_MANIFESTO 0 to Outros 6. Each alias carries its target's
        /// Description; for example, Cancelado shows "Outros".
        /// </summary>
        public enum SITUACAO_MANIFESTO
        {
            // The names callers also use for these values.
            [Description("Prazo perdido")]
            Expirado = PrazoPerdido,
            [Description("Sem Manifesto")]
            PendenteManifestacao = SEM_MANIFESTO,
            [Description("Sem Manifesto")]
            SEM_MANIFESTO = 0,
            [Description("Confirmada")]
            CONFIRMADA,
            [Description("Desconhecida")]
            DESCONHECIDA,
            [Description("Não Realizada")]
            NAO_REALIZADA,
            [Description("Ciência")]
            CIENCIA,
            [Description("Prazo perdido")]
            PrazoPerdido,
            [Description("Outros")]
            Outros,
            [System.ComponentModel.Description("Ciência")] Ciencia = CIENCIA,
            [System.ComponentModel.Description("Ciência")] CienciaEmitido = CIENCIA,
            [System.ComponentModel.Description("Confirmada")] Confirmado = CONFIRMADA,
            [System.ComponentModel.Description("Desconhecida")] Desconhecido = DESCONHECIDA,
            [System.ComponentModel.Description("Desconhecida")] NaoConhecido = DESCONHECIDA,
            [System.ComponentModel.Description("Não Realizada")] OperacaoNaoRealizada = NAO_REALIZADA,
            [System.ComponentModel.Description("Outros")] Cancelado = Outros
        }
        
        /// <summary>
        /// Numbering starts at 1, so a Situacao of 0 has no named member.
        /// </summary>
        public enum SITUACAO_NFE
        {
            [Description("Autorizada")]
            AUTORIZADO = 1,
            [Description("Denegada")]
            DENEGADO = 2,
            [Description("Cancelada")]
            CANCELADO = 3,
            [System.ComponentModel.Description("Autorizada")] Autorizado = AUTORIZADO,
            [System.ComponentModel.Description("Cancelada")] Cancelado = CANCELADO
        }
    }
    
    /// <summary>
    /// One event of a manifest row, linked to it through ManifestoDestinatario__Ide matching the
    /// parent's Ide.
    /// </summary>
    [Serializable]
    public class ManifestoDestinatarioEvento
    {
        public System.Guid Ide { get; set; 	}
		public int Id { get; set; 	}
		public System.Guid ManifestoDestinatario__Ide { get; set; 	}
		public string Nsu { get; set; 	}
		public string ChaveAcesso { get; set; 	}
		public System.DateTime DataEvento { get; set; 	}
		public string TipoEvento { get; set; 	}
		public int Sequencia { get; set; 	}
		public string NomeEvento { get; set; 	}
		public System.DateTime DataAutorizacao { get; set; 	}
		public string XmlEvento { get; set; 	}
		public System.DateTime DataAlteracao { get; set; 	}
		public int Status { get; set; 	}
		public bool SaveWeb { get; set; }

		public ManifestoDestinatarioEvento()
		{
			Ide = new Guid(); 
			Id = 0; 
			ManifestoDestinatario__Ide = new Guid(); 
			Nsu = string.Empty; 
			ChaveAcesso = string.Empty; 
			DataEvento = Tool.getDefaultDateTime(); 
			TipoEvento = string.Empty; 
			Sequencia = 0; 
			NomeEvento = string.Empty; 
			DataAutorizacao = Tool.getDefaultDateTime(); 
			XmlEvento = string.Empty; 
			DataAlteracao = Tool.getDefaultDateTime(); 
			Status = 0; 
			SaveWeb = false; 
		}
    }

    /// <summary>
    /// Unlike the two classes above, this class carries no Serializable attribute.
    /// </summary>
    public class ManifestoDocumentoNsu
    {
        public string Nsu { get; set; }
        public string Documento { get; set; }

        public ManifestoDocumentoNsu()
        {
            this.Nsu = string.Empty;
            this.Documento = string.Empty;
        }
    }
}
