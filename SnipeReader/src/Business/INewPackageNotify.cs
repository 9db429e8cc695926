/*
 * Declares two callbacks that take a new package, named for the points before and after style
 * handling.
 */
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
    public interface INewPackageNotify
    {
        void OnNewPackage_PreStyles(Package package);

        void OnNewPackage_PostStyles(Package package);
    }
}
