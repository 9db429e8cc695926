/*
 * Declares opening of an external hyperlink by URI and of an embedded package file.
 */
using System;
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
    public interface IExternalNavigator
    {
        void OpenExternalHyperlink(Uri uri);

        void OpenEmbeddedFile(EmbeddedFile file);
    }
}
