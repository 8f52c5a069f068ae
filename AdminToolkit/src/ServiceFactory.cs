/*
 * Builds the services the toolkit uses and wires each one with its dependencies and the shared
 * logger. Every Create call constructs new instances, so two calls return independent objects, and
 * only the logger is shared. The logger comes from the static s_logger field and is read when a
 * service is constructed, so replacing that field affects only services created afterwards.
 */
using AdServices;
using CertServices;
using FirewallServices;
using RcsServices;
using SccmServices;
using ServiceContracts.Ad;
using ServiceContracts.Cert;
using ServiceContracts.Firewall;
using ServiceContracts.Logging;
using ServiceContracts.Rcs;
using ServiceContracts.Sccm;
using ServiceContracts.Security;

namespace AdminToolkit
{
    public sealed class ServiceFactory
    {
        /// <summary>
        /// Public and mutable so that every service's sink can be swapped, for example for
        /// NullLogger or ConsoleLogger, before the services are built.
        /// </summary>
        public static IProvisioningLogger s_logger = new TorritixCommonFrameworkLogger();

        public IProvisioningLogger CreateLogger()
        {
            return ServiceFactory.s_logger;
        }

        public IAdService CreateAdService()
        {
            return new AdService
            (
                logger: ServiceFactory.s_logger
            );
        }

        public ICertificateService CreateCertificateService()
        {
            // Each call gets its own validator, security service and signature checker, because
            // the private helpers also return new objects.
            return new CertificateService
            (
                certificateValidator: CreateCertificateValidatorService(),
                securityService: CreateSecurityService(),
                logger: CreateLogger(),
                signedBinaryChecker: new SignedBinaryChecker()
            );
        }

        private ICertificateValidator CreateCertificateValidatorService()
        {
            return new CertificateValidator();
        }

        private ISecurityService CreateSecurityService()
        {
            return new SecurityService();
        }

        public ICertService CreateCertService()
        {
            return new CertService
            (
                logger: CreateLogger()
            );
        }

        public IFirewallService CreateFirewallService()
        {
            return new FirewallService();
        }

        public IRcsService CreateRcsService()
        {
            // Builds its own complete certificate service chain and a separate SignedBinaryChecker
            // for the installer, so nothing is shared with objects from other Create calls.
            return new RcsService
            (
                certificateService: CreateCertificateService(),
                tlsProfileService: CreateTlsProfileService(),
                scsInstaller: new IntelSCSInstaller
                (
                    databaseToolOutputParser: new DatabaseToolOutputParser(),
                    logger: CreateLogger(),
                    signedBinaryChecker: new SignedBinaryChecker()
                ),
                logger: CreateLogger()
            );
        }

        private ITlsProfileService CreateTlsProfileService()
        {
            return new TlsProfileService
            (
                logger: CreateLogger()
            );
        }

        public ISccmService CreateSccmService()
        {
            return new SccmService
            (
                logger: CreateLogger()
            );
        }
    }
}
