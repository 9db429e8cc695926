/*
 * Declares a store that accepts batches of document images and can be cleared.
 */
using System.Collections.Generic;
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
    public interface IImageRepository
    {
        void AddImages(IEnumerable<DocImage> images);

        void Clear();
    }
}
