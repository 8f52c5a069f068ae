using System;
using ServiceContracts.Cert;

namespace Torritix.Command.vProOutOfBand.RemoteProvisioning.API.ProvisioningCommands.Cert
{
    // sealed: There shouldn't be a need for someone to inherit from this class since in the
    //         RemoteProvisioning.API, it is instantiated via the ProvisioningCommandSequenceBuilder
    //         and added as a provisioning command to be executed. Making the class sealed shows
    //         this intent.
    public sealed class CreateWebServerCertificateTemplateCommand : IProvisioningCommand
    {
        /// <summary>
        /// Creates the web server certificate template through the cert service. Only
        /// CertReturnCodes.Success counts as success.
        /// </summary>
        private ICertService _certService;
        private WebServerCertificateData _certWebServerData;

        public CreateWebServerCertificateTemplateCommand(ICertService certService, WebServerCertificateData certWebServerData)
        {
            _certService = certService;
            _certWebServerData = certWebServerData;
        }

        // Return false to signify that this command cannot be undone.
        public bool CanUndo()
        {
            // Because this returns false, any sequence that contains this command never rolls
            // back.
            return false;
        }

        public bool Execute()
        {
            bool isSuccess = true;
            // Any return code other than Success, including a partial result, is treated as a
            // failure and retried by the sequence.
            if (_certService.CreateWebServerCertificateTemplate(_certWebServerData) != CertReturnCodes.Success)
            {
                isSuccess = false;
            }
            return isSuccess;
        }

        public bool Undo()
        {
            throw new NotSupportedException();
        }
    }
}
