/*
 * Holds the current package's styles and answers style lookups by numeric id or by target type.
 * OnStylesLoaded must run before either lookup, since both read the state it sets. It rebuilds the
 * id dictionary from those package styles that are SniperStyle instances, or uses an empty
 * dictionary when the package has no styles.
 */
using System;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    [Export(typeof(IStyleService))]
    [Export(typeof(IReaderStyleService))]
    public class StyleService : IReaderStyleService
    {
        private Package _package;
        private Dictionary<int, SniperStyle> _stylesById;
        
        public SniperStyle GetStyle(int id)
        {
            SniperStyle style;
            // TryGetValue leaves style null for a missing id, so an unknown id returns null
            // instead of throwing.
            _stylesById.TryGetValue(id, out style);
            return style;
        }

        public SniperStyle GetStyle(Type targetType)
        {
            // check for null styles first
            if (_package.Styles == null)
            {
                return null;
            }
            // The as cast returns null when the entry is not a SniperStyle.
            return _package.Styles[targetType] as SniperStyle;
        }

        public void OnStylesLoaded(Package package)
        {
            _package = package;
            SetStylesById();
        }

        private void SetStylesById()
        {
            if (_package.Styles != null)
            {
                // ToDictionary throws if two styles share the same Id.
                _stylesById = _package.Styles.Values.CastOrDrop<SniperStyle>()
                                             .ToDictionary(style => style.Id);
            }
            else
            {
                _stylesById = new Dictionary<int, SniperStyle>();
            }
        }
    }
}
