/*
 * Extends the shared style service with a callback that receives a package once its styles are
 * loaded.
 */
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
    public interface IReaderStyleService : IStyleService
    {
        void OnStylesLoaded(Package package);
    }
}
