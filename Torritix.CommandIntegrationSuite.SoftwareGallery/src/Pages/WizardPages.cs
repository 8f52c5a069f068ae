/*
 * Numbers the wizard pages 0 to 4 in order; AutomaticTransition is -1, outside that range.
 */
using System;

namespace Torritix.CommandIntegrationSuite.SoftwareGallery.Pages
{
    internal enum WizardPages
    {
        AutomaticTransition = -1,
        Action = 0,
        Filter = 1,
        Configuration = 2,
        Summary = 3,
        Progress = 4
    }
}
