/*
 * Shows, exports and imports the PFX certificate stored for one branch. The constructor keeps the
 * branch, checks the access permission and the bridge-mode block, then fills the form from the
 * stored certificate. Export writes the stored certificate bytes to a chosen file, and import
 * reads a file and saves it with the typed password. Both handlers reload the certificate with
 * CertificadoBLL.get by branch code and never use an object held by the window. All errors go to
 * the bStatus label instead of propagating.
 */
using BLL;
using DevExpress.Xpf.WindowsUI;
using Entity;
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Util.Extensions;
using Util.Exceptions;
using Microsoft.Win32;
using Entity.Enumerators.PermissionValidatorEnumerators;


namespace MibeVio.Configuracoes.CertificadoUIs
{
    public partial class CertificadoUI : DevExpress.Xpf.Core.ThemedWindow
    {
        /// <summary>
        /// Branch whose certificate is shown; its Codigo is the key for every CertificadoBLL.get
        /// call in this window.
        /// </summary>
        Entity.Filial filial;

        public CertificadoUI(Entity.Filial filial)
        {
            this.filial = filial;
            InitializeComponent();
            // The permission and bridge-mode checks run before fillForm, so a check that throws
            // stops construction before any certificate is loaded.
            PermissionValidatorBLL.valPermissao(Tela.Certificado, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar);
            CommonBLL.verifBlockedByModoBridge();
            this.fillForm(this.filial);
        }

        private void fillForm(Entity.Filial filial)
        {
            try
            {
                txtFilialCodigo.EditValue = filial.Codigo;
                txtFilialNome.EditValue = filial.Nome;
                // Code and name only identify the branch here, so both boxes are made read-only.
                this.txtFilialCodigo.IsEnabled = this.txtFilialNome.IsEnabled = false;
                Entity.Certificado cert = CertificadoBLL.get(filial.Codigo);
                // An empty Ide means no certificate is stored yet. The label group is hidden, and
                // btnImportar_Click shows it again after a successful import.
                if (cert.Ide.isEmpty())
                {
                    this.lycLabels.Visibility = System.Windows.Visibility.Collapsed;
                    lblCertNome.Content = lblCertSerial.Content = string.Empty;
                }
                else
                {
                    // The stored bytes are opened with the stored password to read expiry,
                    // friendly name and serial. A failure here ends up in the catch and is shown
                    // in bStatus.
                    X509Certificate2 X509 = new X509Certificate2(cert.CertificadoFile, cert.Senha);
                    this.lblCertValidade.Content = X509.GetExpirationDateString().toDateTime();
                    this.lblCertNome.Content = X509.FriendlyName;
                    this.lblCertSerial.Content = X509.SerialNumber.ToString();
                }
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(bStatus, ex);
            }
        }

        private void btnExportar_Click(object sender, EventArgs e)
        {
            try
            {
                Entity.Certificado cert = CertificadoBLL.get(filial.Codigo);

                CertificadoBLL.isValidExport(cert, this.lblCertNome.Content.toString(), this.lblCertValidade.toString());

                var openFile = new SaveFileDialog()
                {
                    Title = "Selecione o certificado",
                    Filter = "Arquivo PFX|*.pfx",
                    InitialDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    CheckPathExists = true
                };

                // The file is written only when the user confirms the save dialog.
                if ((bool)openFile.ShowDialog())
                {
                    // The raw stored bytes are written unchanged, so the exported .pfx keeps the
                    // same password it was imported with.
                    File.WriteAllBytes(Path.GetFullPath(openFile.FileName), cert.CertificadoFile);
                    this.bStatus.Content = "Gerado com sucesso!";
                    // Explorer's /select switch opens the target folder with the new file
                    // highlighted.
                    Process.Start("explorer.exe", $"/select,\"{Path.GetFullPath(openFile.FileName)}\"");
                }

                LogBLL.save(TipoPermissionEnumerator.Permitir,
                    Tela.Certificado.logPermitiu($"Exportado {this.lblCertNome.Content} validade {this.lblCertValidade.Content}"),
                    Tela.Certificado,
                    false);
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(bStatus, ex);
            }
        }

        private void btnImportar_Click(object sender, EventArgs e)
        {
            try
            {
                // The password is checked before any dialog opens, so an invalid password stops
                // the import without asking for a file.
                CertificadoBLL.isValidImport(this.txtSenha.getStringValue());

                var openFile = new OpenFileDialog()
                {
                    Title = "Selecione o certificado",
                    Filter = "Arquivo PFX|*.pfx",
                    InitialDirectory = AppDomain.CurrentDomain.BaseDirectory,
                    CheckFileExists = true,
                    CheckPathExists = true,
                    Multiselect = false
                };

                if ((bool)openFile.ShowDialog())
                {
                    Entity.Certificado cert = CertificadoBLL.get(filial.Codigo);

                    // The file bytes and password are placed on the entity first. The
                    // X509Certificate2 built from them on the next step is what proves they match.
                    cert.setArquivoCertificado(File.ReadAllBytes(openFile.FileName), this.txtSenha.getStringValue());

                    // If the password does not open the file, this line throws before
                    // CertificadoBLL.save, so nothing is persisted.
                    X509Certificate2 X509 = new X509Certificate2(cert.CertificadoFile, cert.Senha);

                    this.lblCertValidade.Content = X509.GetExpirationDateString().toDateTime().toStringDataHoraWithoutSegundosOrEmpty();
                    this.lblCertNome.Content = X509.FriendlyName;
                    this.lblCertSerial.Content = X509.SerialNumber.ToString();

                    CertificadoBLL.save(cert);
                    this.bStatus.Content = "Importado com sucesso";

                    LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.Certificado.logPermitiu($"Importado {this.lblCertNome.Content} validade {this.lblCertValidade.Content}"), Tela.Certificado, false);
                    
                    this.lycLabels.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (System.Security.Cryptography.CryptographicException exc)
            {
                // Only this error code in the low 16 bits of HResult gets the specific
                // wrong-password message. Any other cryptographic error goes through the generic
                // handler.
                if ((exc.HResult & 0xFFFF).Equals(0x56))
                    bStatus.Content = "A senha do certificado está incorreta";
                else
                    Entity.Extensions.setExceptionMessage(bStatus, exc);
            }
            catch (Exception ex)
            {
                Entity.Extensions.setExceptionMessage(bStatus, ex);
            }
        }
    }
}
