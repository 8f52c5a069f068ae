namespace RcsServices
{
    using ServiceContracts.Rcs;

    /// <summary>
    /// Provides methods used for managing RCS TLS profiles.
    /// </summary>
    public interface ITlsProfileService
    {
        /// <summary>
        /// Gets the RCS/device TLS profile thumbprint.
        /// </summary>
        /// <param name="tlsProfileData">The TLS profile information.</param>
        /// <returns>TLS profile thumbprint.</returns>
        string GetProfile(BaseTlsProfileData tlsProfileData);

        /// <summary>
        /// Adds a given profile to the device or RCS specified by the profile data.
        /// The profile parameters are copied from the existing profiles for device or rcs respectfully.
        /// </summary>
        /// <param name="profileData">Provides the information operation information</param>
        /// <returns>Result code for the operation</returns>
        RcsReturnCodes AddProfile(AddTlsProfileData profileData);

        /// <summary>
        /// Deletes the profile by its thumbprint.
        /// </summary>
        /// <param name="tlsProfileData">The TLS profile information.</param>
        void DeleteProfile(BaseTlsProfileData tlsProfileData);
    }
}
