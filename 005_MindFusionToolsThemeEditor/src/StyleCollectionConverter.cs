using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace MindFusion.Tools.ThemeEditor
{
    /// <summary>
    /// Lets a property grid expand a StyleCollection into its browsable style groups, and each group
    /// into the properties of its style.
    /// </summary>
    public class StyleCollectionConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Only the groups not marked [Browsable(false)]; each one expands in turn.
            var groups = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(value, new Attribute[] { BrowsableAttribute.Yes }))
                groups.Add(new StyleGroupDescriptor(property));
            return new PropertyDescriptorCollection(groups.ToArray());
        }

        /// <summary>A style group of the collection: read-only itself, its style expands into its properties.</summary>
        private class StyleGroupDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor property;

            public StyleGroupDescriptor(PropertyDescriptor property) : base(property)
            {
                this.property = property;
            }

            public override Type ComponentType => property.ComponentType;
            public override Type PropertyType => property.PropertyType;
            public override bool IsReadOnly => true;
            public override TypeConverter Converter => new StyleConverter();
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => property.GetValue(component);
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { }
            public override bool ShouldSerializeValue(object component) => false;
        }

        /// <summary>Shows a style by its type name and expands it into its properties.</summary>
        private class StyleConverter : ExpandableObjectConverter
        {
            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                    return value == null ? "(none)" : value.GetType().Name;
                return base.ConvertTo(context, culture, value, destinationType);
            }
        }
    }
}
