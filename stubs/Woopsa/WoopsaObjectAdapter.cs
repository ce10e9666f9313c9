// Stand-in for the Woopsa library, which the package registry here does not serve:
// publishes a .NET object by reflection, only what WoopsaHmi uses.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Woopsa
{
    /// <summary>
    /// Custom value type converters; WoopsaHmi only passes them on.
    /// </summary>
    public class WoopsaConverters
    {
    }

    public enum WoopsaObjectAdapterOptions
    {
        None
    }

    [Flags]
    public enum WoopsaVisibility
    {
        SerializeToJSON = 1,
        ShowThroughGetAttributes = 2,
        // Publishes the properties, values and items.
        Property = 4,
        // Publishes the public methods.
        ShowThroughMethodInvoke = 8
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Interface)]
    public class WoopsaVisibleAttribute : Attribute
    {
        /// <summary>
        /// This stand-in publishes by DefaultVisibility only and does not read the attribute.
        /// </summary>
        public WoopsaVisibleAttribute(bool visible)
        {
        }
    }

    public class PropertyDescription
    {
        public PropertyDescription(PropertyInfo propertyInfo)
        {
            PropertyInfo = propertyInfo;
        }

        public string Name => PropertyInfo.Name;

        public PropertyInfo PropertyInfo { get; }
    }

    public class TypeDescription
    {
        /// <summary>
        /// The public instance properties (indexers left out) and methods of the type; an
        /// interface also holds those of the interfaces it extends.
        /// </summary>
        public TypeDescription(Type type)
        {
            Type[] types = type.IsInterface ? new[] { type }.Concat(type.GetInterfaces()).ToArray() : new[] { type };
            Properties = new Dictionary<string, PropertyDescription>();
            foreach (PropertyInfo property in types.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)))
                if (property.GetIndexParameters().Length == 0 && !Properties.ContainsKey(property.Name))
                    Properties.Add(property.Name, new PropertyDescription(property));
            Methods = types.SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                .Where(method => !method.IsSpecialName && method.DeclaringType != typeof(object) && !method.ContainsGenericParameters)
                .ToList();
        }

        public Dictionary<string, PropertyDescription> Properties { get; }

        public IReadOnlyList<MethodInfo> Methods { get; }
    }

    /// <summary>
    /// Type descriptions shared by an adapter and its items, each type described once.
    /// </summary>
    public class TypeDescriptions
    {
        private readonly Dictionary<Type, TypeDescription> _descriptions = new Dictionary<Type, TypeDescription>();

        public TypeDescription GetTypeDescription(Type type)
        {
            lock (_descriptions)
            {
                TypeDescription description;
                if (!_descriptions.TryGetValue(type, out description))
                    _descriptions[type] = description = new TypeDescription(type);
                return description;
            }
        }
    }

    public class WoopsaObjectAdapter : WoopsaObject
    {
        private readonly Func<object> _targetObjectGetter;
        private readonly Type _exposedType;
        private bool _populated;

        /// <summary>
        /// The customValueTypeConverters argument is dropped here, so this stub always uses its own
        /// fixed type mapping, whereas the Woopsa library applies custom converters to the values
        /// it publishes.
        /// </summary>
        public WoopsaObjectAdapter(WoopsaContainer container, string name, object targetObject, Type exposedType,
            WoopsaConverters customValueTypeConverters, WoopsaObjectAdapterOptions options, WoopsaVisibility defaultVisibility)
            : this(container, name, () => targetObject, exposedType, new TypeDescriptions(), options, defaultVisibility)
        {
        }

        /// <summary>
        /// The target is read through the getter each time a value is needed.
        /// </summary>
        public WoopsaObjectAdapter(WoopsaContainer container, string name, Func<object> targetObjectGetter, Type exposedType,
            TypeDescriptions typeDescriptions, WoopsaObjectAdapterOptions options, WoopsaVisibility defaultVisibility)
            : base(container, name)
        {
            _targetObjectGetter = targetObjectGetter;
            _exposedType = exposedType;
            TypeDescriptions = typeDescriptions;
            Options = options;
            DefaultVisibility = defaultVisibility;
        }

        public TypeDescriptions TypeDescriptions { get; }

        public WoopsaObjectAdapterOptions Options { get; }

        public WoopsaVisibility DefaultVisibility { get; }

        /// <summary>
        /// The exposed type given to the constructor, else the target's runtime type.
        /// </summary>
        protected virtual Type ExposedType(object targetObject)
        {
            return _exposedType ?? targetObject.GetType();
        }

        protected virtual WoopsaValueType PublishedWoopsaPropertyType(PropertyDescription property)
        {
            return ToWoopsaValueType(property.PropertyInfo.PropertyType).Value;
        }

        protected virtual WoopsaObjectAdapter CreateItemWoopsaAdapter(string name, Func<object> itemGetter, Type exposedType)
        {
            return new WoopsaObjectAdapter(this, name, itemGetter, exposedType, TypeDescriptions, Options, DefaultVisibility);
        }

        protected TypeDescription GetTypeDescription(Type type)
        {
            return TypeDescriptions.GetTypeDescription(type);
        }

        /// <summary>
        /// Publishes the members of the exposed type the first time they are read while the target
        /// is not null: value-typed properties as properties, delegates left out, other
        /// reference-typed ones as items, and the public methods.
        /// </summary>
        protected override void PopulateObject()
        {
            object target = _targetObjectGetter();
            if (_populated || target == null)
                return;
            _populated = true;
            TypeDescription description = GetTypeDescription(ExposedType(target));
            if (DefaultVisibility.HasFlag(WoopsaVisibility.Property))
                foreach (PropertyDescription property in description.Properties.Values)
                {
                    PropertyInfo info = property.PropertyInfo;
                    if (ToWoopsaValueType(info.PropertyType) != null)
                    {
                        WoopsaValueType type = PublishedWoopsaPropertyType(property);
                        new WoopsaProperty(this, property.Name, type,
                            () => WoopsaValue.ToWoopsaValue(ToText(info.GetValue(_targetObjectGetter())), type),
                            info.GetSetMethod() == null ? (Action<IWoopsaValue>)null
                                : value => info.SetValue(_targetObjectGetter(), FromText(value.AsText, info.PropertyType)));
                    }
                    else if (!info.PropertyType.IsValueType && !typeof(Delegate).IsAssignableFrom(info.PropertyType))
                        CreateItemWoopsaAdapter(property.Name, () => info.GetValue(_targetObjectGetter()), info.PropertyType);
                }
            if (DefaultVisibility.HasFlag(WoopsaVisibility.ShowThroughMethodInvoke))
                foreach (MethodInfo method in description.Methods)
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    WoopsaValueType returnType = method.ReturnType == typeof(void) ? WoopsaValueType.Null
                        : ToWoopsaValueType(method.ReturnType) ?? WoopsaValueType.Text;
                    new WoopsaMethod(this, method.Name, returnType,
                        parameters.Select(parameter => new WoopsaMethodArgumentInfo(parameter.Name, ToWoopsaValueType(parameter.ParameterType) ?? WoopsaValueType.Text)),
                        arguments => WoopsaValue.ToWoopsaValue(ToText(method.Invoke(_targetObjectGetter(),
                            arguments.Zip(parameters, (argument, parameter) => FromText(argument.AsText, parameter.ParameterType)).ToArray())), returnType));
                }
        }

        /// <summary>
        /// The Woopsa type of a property published as a value, or null for one that is not.
        /// </summary>
        private static WoopsaValueType? ToWoopsaValueType(Type type)
        {
            if (type.IsEnum || type == typeof(object))
                return WoopsaValueType.Text;
            if (type == typeof(TimeSpan))
                return WoopsaValueType.TimeSpan;
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return WoopsaValueType.Logical;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return WoopsaValueType.Integer;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return WoopsaValueType.Real;
                case TypeCode.DateTime:
                    return WoopsaValueType.DateTime;
                case TypeCode.String:
                    return WoopsaValueType.Text;
            }
            return null;
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case null:
                    return "";
                case bool logical:
                    return logical ? "true" : "false";
                case TimeSpan timeSpan:
                    return timeSpan.TotalSeconds.ToString(CultureInfo.InvariantCulture);
                case DateTime dateTime:
                    return dateTime.ToString("o", CultureInfo.InvariantCulture);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
            }
            return value.ToString();
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(string) || type == typeof(object))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text);
            if (type == typeof(TimeSpan))
                return TimeSpan.FromSeconds(double.Parse(text, CultureInfo.InvariantCulture));
            if (type == typeof(DateTime))
                return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
