/*
 * Plain data holder describing a package: title, location, image path and loaded image, version
 * and publisher. ToString returns the title.
 */
using System.Windows.Media;

namespace CalsaLix.Common.Model
{
    public class PackageSummary
    {
        public string Title { get; set; }

        public string Location { get; set; }

        public string ImagePath { get; set; }

        public ImageSource Image { get; set; }

        public string Version { get; set; }
        public string Publisher { get; set; }

        public override string ToString()
        {
            return Title;
        }
    }
}
