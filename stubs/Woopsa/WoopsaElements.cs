// Stand-in for the Woopsa library, which the package registry here does not serve:
// the published tree (containers, objects, properties, methods), only what WoopsaHmi and this
// stand-in's server use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Woopsa
{
    public interface IWoopsaElement
    {
        string Name { get; }
    }

    public interface IWoopsaContainer : IWoopsaElement
    {
        IEnumerable<IWoopsaContainer> Items { get; }
    }

    public interface IWoopsaObject : IWoopsaContainer
    {
        IEnumerable<IWoopsaProperty> Properties { get; }

        IEnumerable<WoopsaMethod> Methods { get; }
    }

    public interface IWoopsaProperty : IWoopsaElement
    {
        IWoopsaValue Value { get; }
    }

    public class WoopsaContainer : IWoopsaContainer
    {
        private readonly List<IWoopsaContainer> _items = new List<IWoopsaContainer>();

        /// <summary>
        /// The new container adds itself to the items of its container, if it has one.
        /// </summary>
        public WoopsaContainer(WoopsaContainer container, string name)
        {
            Name = name;
            container?._items.Add(this);
        }

        public string Name { get; }

        public IEnumerable<IWoopsaContainer> Items
        {
            get
            {
                PopulateObject();
                return _items;
            }
        }

        /// <summary>
        /// Called before the members are read, for a subclass that publishes them when first needed.
        /// </summary>
        protected virtual void PopulateObject()
        {
        }
    }

    public class WoopsaObject : WoopsaContainer, IWoopsaObject
    {
        internal readonly List<IWoopsaProperty> PropertyList = new List<IWoopsaProperty>();
        internal readonly List<WoopsaMethod> MethodList = new List<WoopsaMethod>();

        public WoopsaObject(WoopsaContainer container, string name)
            : base(container, name)
        {
        }

        public IEnumerable<IWoopsaProperty> Properties
        {
            get
            {
                PopulateObject();
                return PropertyList;
            }
        }

        public IEnumerable<WoopsaMethod> Methods
        {
            get
            {
                PopulateObject();
                return MethodList;
            }
        }
    }

    public class WoopsaProperty : IWoopsaProperty
    {
        private readonly Func<IWoopsaValue> _read;
        private readonly Action<IWoopsaValue> _write;

        /// <summary>
        /// Adds itself to its container; without a write action the property is read-only.
        /// </summary>
        public WoopsaProperty(WoopsaObject container, string name, WoopsaValueType type, Func<IWoopsaValue> read, Action<IWoopsaValue> write)
        {
            Name = name;
            Type = type;
            _read = read;
            _write = write;
            container.PropertyList.Add(this);
        }

        public string Name { get; }

        public WoopsaValueType Type { get; }

        public bool IsReadOnly => _write == null;

        public IWoopsaValue Value => _read();

        public void Write(IWoopsaValue value)
        {
            if (IsReadOnly)
                throw new InvalidOperationException("Property " + Name + " is read-only");
            _write(value);
        }
    }

    public class WoopsaMethodArgumentInfo
    {
        public WoopsaMethodArgumentInfo(string name, WoopsaValueType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public WoopsaValueType Type { get; }
    }

    public class WoopsaMethod : IWoopsaElement
    {
        private readonly Func<IEnumerable<IWoopsaValue>, WoopsaValue> _invoke;

        /// <summary>
        /// Adds itself to the methods of its container.
        /// </summary>
        public WoopsaMethod(WoopsaObject container, string name, WoopsaValueType returnType, IEnumerable<WoopsaMethodArgumentInfo> arguments, Func<IEnumerable<IWoopsaValue>, WoopsaValue> invoke)
        {
            Name = name;
            ReturnType = returnType;
            ArgumentInfos = arguments.ToList();
            _invoke = invoke;
            container.MethodList.Add(this);
        }

        public string Name { get; }

        public WoopsaValueType ReturnType { get; }

        public IReadOnlyList<WoopsaMethodArgumentInfo> ArgumentInfos { get; }

        public WoopsaValue Invoke(IEnumerable<IWoopsaValue> arguments)
        {
            return _invoke(arguments);
        }
    }

    public static class WoopsaExtensions
    {
        /// <summary>
        /// The element at a '/'-separated path below the container: an item, or a property or
        /// method of the last object; "" or "/" is the container itself, null where nothing is.
        /// </summary>
        public static IWoopsaElement ByPath(this IWoopsaContainer container, string path)
        {
            IWoopsaElement element = container;
            foreach (string name in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                container = element as IWoopsaContainer;
                if (container == null)
                    return null;
                IWoopsaObject woopsaObject = container as IWoopsaObject;
                element = container.Items.FirstOrDefault(item => item.Name == name)
                    ?? (IWoopsaElement)woopsaObject?.Properties.FirstOrDefault(property => property.Name == name)
                    ?? woopsaObject?.Methods.FirstOrDefault(method => method.Name == name);
                if (element == null)
                    return null;
            }
            return element;
        }

        /// <summary>
        /// The path, relative to the root, that a local link names.
        /// </summary>
        public static string DecodeWoopsaLocalLink(this IWoopsaValue value)
        {
            return value.AsText;
        }
    }
}
