using System;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using DWLManager.Logging;
using DWLManager.Startup.Resources;
using DWLManager.Configuration;
using DWLManager.DownloadManager.Configuration;
using DWLManager.DownloadManager.Network.ObjectModel;

namespace DWLManager.DownloadManager.Network
{

    /// <summary>
    /// Handles certificate validation operations.
    /// </summary>
    public sealed class CertificateManager : IServicePointHandler
    {
        /// <summary>
        /// Performs any initialization required. This method is called
        /// before the request has been generated.
        /// </summary>
        /// <param name="log">The process log.</param>
        public void Subscribe(ILog log)
        {
            // Called before each request; clearing Certificate makes the first certificate of this
            // request get logged again.
            Log = log;
            Certificate = null;
            // The callback is process-wide on ServicePointManager, so every HTTPS request in the
            // process is checked by this handler until Unsubscribe runs.
            ServicePointManager.ServerCertificateValidationCallback += CertificateValidation;
        }

        /// <summary>
        /// Performs any cleanups required. This method is called after the request
        /// has been completed.
        /// </summary>
        public void Unsubscribe()
        {
            // Must pair with Subscribe; a missing call leaves this instance attached to the global
            // callback and holding the log.
            ServicePointManager.ServerCertificateValidationCallback -= CertificateValidation;
        }

        /// <summary>
        /// Validates the certificate.
        /// </summary>
        /// <param name="sender">The validation source.</param>
        /// <param name="cert">The certificate.</param>
        /// <param name="chain">The chain.</param>
        /// <param name="error">The error.</param>
        /// <returns>
        /// Returns true if the certificate validates otherwise false.
        /// </returns>
        private bool CertificateValidation(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
        {
            // With no policy errors the certificate is accepted, whether or not it was seen
            // before.
            var validated = true;

            // has this class seen a certificate before?
            if(Certificate == null)
            {
                // remember the certificate
                Certificate = cert;

                // if we have a valid certificate log certificate information
                if(cert != null)
                {
                    // Only the first certificate per Subscribe is logged; later ones are only
                    // checked for errors.
                    Log.AddEntry(LogEntryType.Information, "Downloads.CertificateInformation");

                    // build a string with certificate information
                    var info = new StringBuilder();
                    // Each line of the info text comes from a localized format string with the
                    // value and a new line as its single argument.
                    info.AppendFormat(StringTable.GetString("Downloads.CertificateType"), cert.GetFormat() + Environment.NewLine);
                    info.AppendFormat(StringTable.GetString("Downloads.CertificateSubject"), cert.Subject + Environment.NewLine);
                    info.AppendFormat(StringTable.GetString("Downloads.CertificateIssuer"), cert.Issuer + Environment.NewLine);
                    info.AppendFormat(StringTable.GetString("Downloads.CertificateSerial"), cert.GetSerialNumberString() + Environment.NewLine);
                    info.AppendFormat(StringTable.GetString("Downloads.CertificateEffective"), cert.GetEffectiveDateString() + Environment.NewLine);
                    info.AppendFormat(StringTable.GetString("Downloads.CertificateExpires"), cert.GetExpirationDateString() + Environment.NewLine);

                    Log.AddEntry(new LogEntry(LogEntryType.Information, info.ToString(), "Downloads.CertificateLogCategory"));
                }

                // if we have a certificate error validate if we should continue...
                if(error != SslPolicyErrors.None)
                {
                    // log the generated certificate error
                    Log.AddEntry(LogEntryType.Error, "Downloads.CertificateError", error.ToString());

                    // IsAccepted fails only when a flag is both configured in
                    // FailOnCertificateErrors and present in the error. For example, configured
                    // ChainErrors|NameMismatch with error NameMismatch gives false, while
                    // configured ChainErrors alone with the same error gives true.
                    validated = IsAccepted(error);
                }
                else
                {
                    Log.AddEntry(LogEntryType.Success, "Downloads.CertificateValidationSuccess");
                }
            }
            else if(error != SslPolicyErrors.None)
            {
                // certificates seen later in the same request are checked as well
                validated = IsAccepted(error);
            }

            // Returning false makes the framework abort the TLS handshake for this request.
            return validated;
        }

        /// <summary>
        /// Checks the certificate errors against the configured options.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <returns>True if the process may continue otherwise false.</returns>
        private static bool IsAccepted(SslPolicyErrors error)
        {
            // get the current options...
            var options = Config.Query<QueueManagerOptions>();

            // evaluate specified certificate errors and check if we have to continue...
            return new Func<CertificateErrors, bool>(e => (options.FailOnCertificateErrors & e) != e 
                        || ((Int32)error & (Int32)e) != (Int32)e).Invoke(CertificateErrors.RemoteCertificateChainErrors)
                        && new Func<CertificateErrors, bool>(e => (options.FailOnCertificateErrors & e) != e
                        || ((Int32)error & (Int32)e) != (Int32)e).Invoke(CertificateErrors.RemoteCertificateNameMismatch)
                        && new Func<CertificateErrors, bool>(e => (options.FailOnCertificateErrors & e) != e 
                        || ((Int32)error & (Int32)e) != (Int32)e).Invoke(CertificateErrors.RemoteCertificateNotAvailable); 
        }

        /// <summary>
        /// Gets the certificate manager's log .
        /// </summary>
        public ILog Log { get; private set; }

        /// <summary>
        /// Gets the certificate of the server. 
        /// </summary>
        internal X509Certificate Certificate { get; private set; }
    }
}
