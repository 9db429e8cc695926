/*
 * WPF Style subclass that names each style by an integer id and a StyleTarget. The target chooses
 * TargetType: sections use FlowDocument, paragraphs and headings use Paragraph, and text uses Run.
 * Name and IsDefault raise PropertyChanged. SniperStyleExtensions.Add puts a default style into a
 * ResourceDictionary under its TargetType, which makes it the implicit style for that type, and
 * any other style under its string Key.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Documents;

namespace CalsaLix.Common.Model
{
    public enum StyleTarget { Section, Paragraph, Heading, Text }

    public class SniperStyle : Style, INotifyPropertyChanged, IHasId
    {
        private static Type GetTargetType(StyleTarget target)
        {
            switch (target)
            {
                case StyleTarget.Section:
                    return typeof(FlowDocument);

                case StyleTarget.Paragraph:
                case StyleTarget.Heading:
                    return typeof(Paragraph);

                case StyleTarget.Text:
                    return typeof(Run);
            }

            // Reached only for values outside the four enum members, such as a cast integer.
            throw new NotSupportedException("StyleTarget " + target);
        }

        /// <summary>
        /// Leaves Target at Section, the enum's zero value, and TargetType unset.
        /// </summary>
        public SniperStyle()
        { }

        public SniperStyle(StyleTarget target, string name, int id, bool isWorkingCopy)
            : base(GetTargetType(target))
        {
            _name = name;
            Id = id;
            Target = target;
            IsWorkingCopy = isWorkingCopy;

            // A Text style starts non-default. _isDefault is already false, so the setter neither
            // throws nor raises an event.
            if (Target == StyleTarget.Text)
                IsDefault = false;
        }

        public StyleTarget Target
        { get; set; }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                // Only Text styles refuse default status; setting false is always allowed.
                if (Target == StyleTarget.Text && value)
                    throw new InvalidOperationException("Cannot set default Text style");

                if (_isDefault != value)
                {
                    _isDefault = value;
                    RaisePropertyChanged("IsDefault");
                }
            }
        }

        // IHasId
        public int Id
        { get; set; }

        /// <summary>
        /// Built from Id on every read, so id 12 gives "Style_12" and changing Id changes the key.
        /// </summary>
        public string Key
        { get { return GetKey(Id); } }


        /// <summary>
        /// Set only by the constructor, and shown as [work] in ToString.
        /// </summary>
        public bool IsWorkingCopy
        { get; private set; }

        private string _name;
        private bool _isDefault;

        private void RaisePropertyChanged(string property)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public static string GetKey(int id)
        {
            return "Style_" + id;
        }

        public override string ToString()
        {
            return string.Format("Style {0} {1}{2}", Id, Name, IsWorkingCopy ? "[work]" : string.Empty);
        }
    }

    public static class SniperStyleExtensions
    {
        public static void Add(this ResourceDictionary resources, SniperStyle style)
        {
            // ResourceDictionary.Add throws on a duplicate key, so two default styles for one type
            // cannot both be added. A default Heading style and a default Paragraph style collide,
            // because both use the Paragraph key.
            if (style.IsDefault)
                resources.Add(style.TargetType, style);
            else
                resources.Add(style.Key, style);
        }
    }
}
