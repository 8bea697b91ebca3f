/*
 * Registers the extension as an asynchronous Visual Studio package that may load in the
 * background; its initialization only moves to the main thread and sets up nothing else.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualStudio.Shell;

namespace DtoWizard
{
    [PackageRegistration(UseManagedResourcesOnly = true, AllowsBackgroundLoading = true)]
    [Guid(DtoWizardPackage.PackageGuidString)]
    public sealed class DtoWizardPackage : AsyncPackage
    {
        // Le GUID du package public.
        public const string PackageGuidString = "9eff19f7-2597-4dce-910f-b4c257c2019a";

        protected override async Task InitializeAsync(CancellationToken cancellationToken, IProgress<ServiceProgressData> progress)
        {
            // Changer le thread principal
            await this.JoinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        }
    }
}
