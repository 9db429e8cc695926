/*
 * Lists navigation outcome kinds and declares a navigator that tests whether a URI is internal and
 * maps a URI to a NavigationDest.
 */
using System;

namespace SnipeReader.Business
{
    public enum NavigationResult
    {
        Section,
        File,
        Error,
        NotYetComplete
    }

    public interface IInternalNavigator
    {
        NavigationDest Process(Uri uri);

        bool IsInternalUri(Uri uri);
    }
}
