/*
 * Caches whether the license is valid. A BelreLiaLicenseSetup is created once per instance. Its
 * check runs at construction and again only when RefreshLicenseStatus is called.
 */
using System.Linq.Expressions;
using Torritix.Clarity.MVVM;
using Torritix.Command.vProOutOfBand.RemoteProvisioning.API.Licensing;

namespace Torritix.Command.vProOutOfBand.GUI.ViewModels
{
    /// <summary>
    /// Base view model that surfaces BelreLia license state for UI gating.
    /// </summary>
    public abstract class RpLicensedViewModel : ViewModel
    {
        public bool IsLicensed { get; private set; }

        public bool IsNotLicensed => !IsLicensed;

        public virtual void RefreshLicenseStatus()
        {
            IsLicensed = LicenseSetup.IsLicenseValid();
            // Notifies bindings, since the value can change after construction.
            RaisePropertyChanged(() => IsLicensed);
        }

        protected RpLicensedViewModel()
        {
            // This must be assigned before the check below, which calls through it.
            LicenseSetup = new BelreLiaLicenseSetup();
            IsLicensed = LicenseSetup.IsLicenseValid();
        }

        public BelreLiaLicenseSetup LicenseSetup { get; }
        
    }
}
