/*
 * Sets up a Woopsa web server whose root adapter exposes a given object with HMI-specific rules,
 * adds GET routes for embedded resources and, optionally, a file directory, and attaches a
 * "Serialize" method to the root. WoopsaObjectAdapterHmi decides each object's exposed type by
 * reading its TypeModelFullName property, if the type has one, and resolving that string through
 * WoopsaHmiUtils.GetType across the loaded assemblies. Properties whose names start with
 * "ResourceUrl" are published as ResourceUrl values. WoopsaSerializationHandler answers the
 * "Serialize" call by turning a whole subtree into one JSON object of property values and nested
 * items. Two static caches, one of type-to-property lookups and one of name-to-type lookups, are
 * shared by every adapter and guarded by locks.
 */
using System;
using System.Text;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Woopsa;
using System.Diagnostics;

namespace WoopsaHmi
{
    //Woopsa server with a more clever default WoopsaObjectAdapter
    // manage item serializer
    // route "files"
    // route "resources"
    public class WoopsaServerHmi : WoopsaServer
    {
        #region constructors

        /// <summary>
        /// Passes typeof(ExposedType), the compile-time type argument, rather than root.GetType(),
        /// so a root held in a base-typed variable is exposed as that base type.
        /// </summary>
        public static WoopsaServerHmi Create<ExposedType>(ExposedType root, string baseFilesDirectory = null, WoopsaConverters customValueTypeConverters = null, int port = 80)
        {
            return Create(root, typeof(ExposedType), baseFilesDirectory, customValueTypeConverters, port);
        }

        public static WoopsaServerHmi Create(object root, Type exposedType, string baseFilesDirectory = null, WoopsaConverters customValueTypeConverters = null, int port = 80)
        {
            return new WoopsaServerHmi(root, exposedType, baseFilesDirectory, customValueTypeConverters, port);
        }

        public static WoopsaServerHmi Create(object root, string baseFilesDirectory = null, WoopsaConverters customValueTypeConverters = null, int port = 80)
        {
            // Passes a null exposed type, leaving the choice of exposed type to the adapter's base
            // constructor.
            return Create(root, null, baseFilesDirectory, customValueTypeConverters, port);
        }

        /// <summary>
        /// Routes are added only after the base server exists, because they go into
        /// base.WebServer.Routes; the base constructor places the Woopsa protocol under "/woopsa/".
        /// </summary>
        protected WoopsaServerHmi(WoopsaObjectAdapterHmi rootAdapter, Type exposedType, string baseFilesDirectory = null, WoopsaConverters customValueTypeConverters = null, int port = 80)
            : base(rootAdapter, port, "/woopsa/")
        {
            // Add route to access embedded resources
            RouteHandlerEmbeddedResources = new RouteHandlerEmbeddedResources("", null);
            // Embedded resources are served for GET requests only, under the "resources" route.
            base.WebServer.Routes.Add(WoopsaHmiConst.ResourceRoute, HTTPMethod.GET, RouteHandlerEmbeddedResources);

            // Add route to access files
            if (baseFilesDirectory != null)
            {
                // Without a base directory no file route is registered and RouteHandlerFileSystem
                // stays null.
                RouteHandlerFileSystem = new RouteHandlerFileSystem(baseFilesDirectory);
                base.WebServer.Routes.Add(WoopsaHmiConst.FileRoute, HTTPMethod.GET, RouteHandlerFileSystem);
            }

            // Special handler to fetch partial tree
            // based on rootAdapter exposed type
            new WoopsaSerializationHandler(rootAdapter, this);

        }

        /// <summary>
        /// Builds the root adapter with no parent container, named from
        /// WoopsaHmiConst.ServerRootName as that field stands at construction time, with method
        /// invocation always visible.
        /// </summary>
        protected WoopsaServerHmi(object root, Type exposedType, string baseFilesDirectory = null, WoopsaConverters customValueTypeConverters = null, int port = 80)
            : this(new WoopsaObjectAdapterHmi(
                null,
                WoopsaHmiConst.ServerRootName,
                root,
                exposedType,
                customValueTypeConverters,
                WoopsaObjectAdapterOptions.None,
                WoopsaVisibility.SerializeToJSON | WoopsaVisibility.ShowThroughGetAttributes | WoopsaVisibility.Property | WoopsaVisibility.ShowThroughMethodInvoke),
                  exposedType, baseFilesDirectory, customValueTypeConverters, port)
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Assigned only by the constructor and never null afterwards.
        /// </summary>
        public RouteHandlerEmbeddedResources RouteHandlerEmbeddedResources
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when the server was created without a base files directory.
        /// </summary>
        public RouteHandlerFileSystem RouteHandlerFileSystem
        {
            get;
            private set;
        }
        #endregion
    }
    //Woopsa interface for HMi
    public interface IWoopsaHmiPolymorphicObject
    {
        /// <summary>
        /// Marks the property as visible so Woopsa publishes it even where default visibility would
        /// hide it.
        /// </summary>
        [WoopsaVisibleAttribute(true)]
        string TypeModelFullName { get; }
    }
    /// <summary>
    /// Reports the runtime type's full name, so a subclass such as Demo.PumpView held through a
    /// WoopsaHmiObject reference returns "Demo.PumpView". WoopsaObjectAdapterHmi.ExposedType then
    /// resolves that name back to the subclass and exposes its members.
    /// </summary>
    public class WoopsaHmiObject : IWoopsaHmiPolymorphicObject
    {
        #region properties
        [WoopsaVisibleAttribute(true)]
        public string TypeModelFullName
        {
            get
            {
                return GetType().FullName;
            }
        }
        #endregion
    }

    public class WoopsaObjectAdapterHmi : WoopsaObjectAdapter
    {
        #region fields
        /// <summary>
        /// Maps each base-resolved exposed type to its TypeModelFullName PropertyInfo, or to null
        /// when the type has none; caching the null result means each type's description is
        /// searched only once.
        /// </summary>
        private static readonly Dictionary<Type, PropertyInfo> _typeModelFullNamePropertyByType;
        #endregion

        #region static constructors
        static WoopsaObjectAdapterHmi()
        {
            _typeModelFullNamePropertyByType = new Dictionary<Type, PropertyInfo>();
        }
        #endregion

        #region constructors
        /// <summary>
        /// ShowThroughMethodInvoke is ORed into whatever visibility the caller passes, so callers
        /// cannot remove it.
        /// </summary>
        public WoopsaObjectAdapterHmi(
            WoopsaContainer container,
           string name,
           object targetObject,
           Type exposedType,
           WoopsaConverters customValueTypeConverters = null,
           WoopsaObjectAdapterOptions options = WoopsaObjectAdapterOptions.None,
           WoopsaVisibility defaultVisibility = WoopsaVisibility.SerializeToJSON | WoopsaVisibility.ShowThroughGetAttributes | WoopsaVisibility.Property)

            : base(container, name, targetObject, exposedType, customValueTypeConverters, options, defaultVisibility | WoopsaVisibility.ShowThroughMethodInvoke)
        {
        }

        //Constructor to handle items
        protected internal WoopsaObjectAdapterHmi(WoopsaContainer container, string name, Func<object> targetObjectGetter, Type exposedType,
                                                TypeDescriptions typeDescriptions,
                                               WoopsaObjectAdapterOptions options = WoopsaObjectAdapterOptions.None,
                                                WoopsaVisibility defaultVisibility = WoopsaVisibility.SerializeToJSON | WoopsaVisibility.ShowThroughGetAttributes | WoopsaVisibility.Property)
            : base(container, name, targetObjectGetter, exposedType, typeDescriptions, options, defaultVisibility | WoopsaVisibility.ShowThroughMethodInvoke)
        {
        }
        #endregion

        #region methods
        /// <summary>
        /// Child items get HMI adapters too, sharing the parent's TypeDescriptions, Options and
        /// DefaultVisibility, so TypeModelFullName and ResourceUrl handling reach every level of
        /// the tree.
        /// </summary>
        protected override WoopsaObjectAdapter CreateItemWoopsaAdapter(string name, Func<object> itemGetter, Type exposedType)
        {
            return new WoopsaObjectAdapterHmi(this, name, itemGetter, exposedType,
                            TypeDescriptions,
                            Options,
                            DefaultVisibility);
        }

        /// <summary>
        /// Starts from the base exposed type and swaps it for the type named by TypeModelFullName
        /// when that name resolves. For example, base type WoopsaHmiObject with value
        /// "Demo.PumpView" yields Demo.PumpView if that type is loaded; an unknown name, a null
        /// value or a missing property keeps the base type.
        /// </summary>
        protected override Type ExposedType(object targetObject)
        {
            PropertyInfo property;
            Type exposedType = base.ExposedType(targetObject);

            //cache exposed types with custom TypeModelFullName property
            lock (_typeModelFullNamePropertyByType)
            {
                // The cache key is the base exposed type, not the resolved one, so every object of
                // one class shares a single lookup.
                if (!_typeModelFullNamePropertyByType.TryGetValue(exposedType, out property))
                {
                    TypeDescription description = GetTypeDescription(exposedType);
                    PropertyDescription propertyDescription;
                    if (description.Properties.TryGetValue(WoopsaHmiConst.TypeModelFullNamePropertyName, out propertyDescription))
                        property = propertyDescription.PropertyInfo;

                    // Stores null as well as found properties, so types without the property are
                    // not described again.
                    _typeModelFullNamePropertyByType[exposedType] = property;
                }
            }

            //TypeModelFullName support
            if (property != null)
            {
                // Read on every call and outside the lock, so each object can name a different
                // type; a non-string value becomes null through the cast.
                string typeModelFullName = property.GetValue(targetObject) as string;

                if (typeModelFullName != null)
                {
                    //auto adaptation for ViewModel
                    Type type = WoopsaHmiUtils.GetType(typeModelFullName);

                    if (type != null)
                        exposedType = type;
                }
            }
            return exposedType;
        }

        protected override WoopsaValueType PublishedWoopsaPropertyType(PropertyDescription property)
        {
            WoopsaValueType type = base.PublishedWoopsaPropertyType(property);

            // Any property whose name begins with "ResourceUrl", such as ResourceUrlLogo, is
            // published as ResourceUrl whatever type the base chose.
            if (property.Name.StartsWith(WoopsaHmiConst.ResourceUrlPropertyNamePrefix))
                type = WoopsaValueType.ResourceUrl;

            return type;
        }

        #endregion
    }


    /// <summary>
    /// Item serializer
    /// </summary>
    public class WoopsaSerializationHandler
    {
        #region constructors
        WoopsaServer _server;

        /// <summary>
        /// Creates a JsonData-returning method named "Serialize" with root as its container and a
        /// single WoopsaLink argument named "Path"; each call forwards the first argument to
        /// HandleCall.
        /// </summary>
        public WoopsaSerializationHandler(WoopsaObject root, WoopsaServer server)
        {
            _server = server;

            //woopsa method to serialize subset of tree
            WoopsaMethod method = new WoopsaMethod(root,
                                        WoopsaSerializationConst.WoopsaSerializationMethodName,
                                        WoopsaValueType.JsonData,
                                        new List<WoopsaMethodArgumentInfo>() { new WoopsaMethodArgumentInfo(WoopsaSerializationConst.WoopsaSerializationArgumentName, WoopsaValueType.WoopsaLink) },
                                        arguments => HandleCall(root, arguments.ElementAt(0)));
        }
        #endregion

        #region custom value serialization

        //serialize items with a dictionary only based on names
        //call only once item.Items
        void SerializeItems(StringBuilder stringBuilder, IWoopsaContainer container, bool hasProperties)
        {
            // When properties were already written, the first item needs a leading comma, so the
            // flag starts false.
            bool first = !hasProperties;

            // Items is enumerated only once per container, following the file's note about calling
            // it once.
            foreach (IWoopsaContainer item in container.Items)
            {
                if (first)
                    first = false;
                else
                    stringBuilder.Append(',');

                //json format
                stringBuilder.Append("\"" + item.Name + "\" : ");

                // Recurses into the child, so the output nests as deep as the Woopsa tree.
                Serialize(stringBuilder, item);
            }
            //end json format
        }

        /// <summary>
        /// Returns true when at least one property was written, which SerializeItems needs to
        /// decide the comma before its first item.
        /// </summary>
        bool SerializeProperties(StringBuilder stringBuilder, IWoopsaObject woopsaObject)
        {
            bool hasProperties = false;
            bool first = true;
            foreach (var property in woopsaObject.Properties)
            {
                if (first)
                {
                    first = false;
                    hasProperties = true;
                }
                else
                    stringBuilder.Append(',');

                bool quote = MustQuote(property.Value.Type);

                // The MustQuote flag controls quoting, so an Integer property with text 5 is
                // written bare while a Text property is written quoted.
                WoopsaFormat.SerializeKeyValue(stringBuilder, property.Name, property.Value.AsText, quote, quote);
            }
            return hasProperties;
        }

        /// <summary>
        /// Writes one JSON object: properties first if the container is an IWoopsaObject, then each
        /// child item keyed by name. An empty container yields "{}"; a plain container without
        /// properties contributes only its items.
        /// </summary>
        void Serialize(StringBuilder stringBuilder, IWoopsaContainer container)
        {
            bool hasProperties = false;
            //append properties and items in a Dictionary
            // json format
            stringBuilder.Append('{');

            var woopsaObject = container as IWoopsaObject;
            if (woopsaObject != null)
                hasProperties = SerializeProperties(stringBuilder, woopsaObject);

            SerializeItems(stringBuilder, container, hasProperties);

            stringBuilder.Append('}');
            //end json format
        }

        #endregion

        #region woopsa method

        /// <summary>
        /// Decodes the link argument into a local path, looks it up from the root and serializes
        /// the result. The elapsed milliseconds, measured from lookup through serialization, are
        /// written to the console before returning.
        /// </summary>
        WoopsaValue HandleCall(IWoopsaObject root, IWoopsaValue path)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            // The "as" cast gives null both when the path is not found and when it names something
            // that is not a container.
            IWoopsaContainer woopsaObject = root.ByPath(path.DecodeWoopsaLocalLink()) as IWoopsaContainer;

            if (woopsaObject != null)
            {
                StringBuilder stringBuilder = new StringBuilder();

                Serialize(stringBuilder, woopsaObject);

                WoopsaValue result = WoopsaValue.ToWoopsaValue(stringBuilder.ToString(), WoopsaValueType.JsonData);
                Console.WriteLine("WoopsaHmi.Serialize " + path + " : " + stopwatch.ElapsedMilliseconds);
                return result;
            }
            // Reached for a missing path or a non-container target, so callers receive a failure
            // instead of an empty object.
            throw new NotSupportedException("Item not found " + path);
        }
        #endregion

        #region private utilities
        /// <summary>
        /// Types listed here are written as bare JSON literals; every other value type, including
        /// Text and WoopsaLink, is written as a quoted string.
        /// </summary>
        private bool MustQuote(WoopsaValueType type)
        {
            switch (type) {
                case WoopsaValueType.JsonData:
                case WoopsaValueType.Real:
                case WoopsaValueType.Integer:
                case WoopsaValueType.Logical:
                case WoopsaValueType.TimeSpan:
                    return false;
            }
            return true;
        }
        #endregion
    }

    //definitions helpers
    public static class WoopsaSerializationConst
    {
        /// <summary>
        /// These two names form the remote interface: clients invoke "Serialize" on the root with a
        /// "Path" argument.
        /// </summary>
        public const string WoopsaSerializationMethodName = "Serialize";
        public const string WoopsaSerializationArgumentName = "Path";
        public const string ConceptListItemPrefix = "Item";
    }


    //adapter helpers
    internal class ItemAdapter
    {
        public long Id { get; set; }
        public WoopsaObjectAdapterHmi Adapter { get; set; }
        public int Index { get; set; }
    }


    //Serialization helpers

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Interface, Inherited = true)]
    public class PreloadAttribute : Attribute
    {
        #region constructors
        /// <summary>
        /// Carries no data; only its presence on a class, property or interface matters, and
        /// derived classes inherit it.
        /// </summary>
        public PreloadAttribute()
        {
        }
        #endregion

    }

    //utilities
    public static class WoopsaHmiUtils
    {
        #region fields
        /// <summary>
        /// Holds only successful lookups, so a name that never resolves triggers a fresh scan of
        /// all assemblies on every call.
        /// </summary>
        private static readonly Dictionary<string, Type> _types;
        #endregion


        #region static constructors
        static WoopsaHmiUtils()
        {
            _types = new Dictionary<string, Type>();
        }
        #endregion

        #region methods
        /// <summary>
        /// Returns false only for members declared directly on a closed List&lt;&gt;,
        /// Collection&lt;&gt; or ObservableCollection&lt;&gt;. For example, List&lt;int&gt;.Count
        /// is excluded, and so is Count inherited by a custom subclass of List&lt;T&gt;, since its
        /// DeclaringType is still List&lt;T&gt;; the subclass's own members stay published.
        /// </summary>
        public static bool IsWoopsaHmiPublishedProperty(MemberInfo memberInfo)
        {
            bool published = true;

            //exclude collections
            if (memberInfo.DeclaringType.IsGenericType &&
               (memberInfo.DeclaringType.GetGenericTypeDefinition() == typeof(List<>) ||
               memberInfo.DeclaringType.GetGenericTypeDefinition() == typeof(Collection<>) ||
               memberInfo.DeclaringType.GetGenericTypeDefinition() == typeof(ObservableCollection<>)))
                published = false;

            return published;
        }

        /// <summary>
        /// Looks in the cache, then scans assemblies in AppDomain order and keeps the first match;
        /// returns null when no loaded assembly defines the name.
        /// </summary>
        public static Type GetType(string fullName)
        {
            // The lock is held during the whole scan, so concurrent callers wait rather than
            // scanning in parallel.
            lock (_types)
            {
                Type type;
                if (!_types.TryGetValue(fullName, out type))
                {
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        // Assembly.GetType returns null instead of throwing when the name is
                        // absent, letting the loop move on; the name must be namespace-qualified,
                        // with '+' for nested types.
                        type = assembly.GetType(fullName);

                        if (type != null)
                        {
                            _types[fullName] = type;
                            break;
                        }
                    }
                }
                return type;
            }
        }
        #endregion
    }

    public static class WoopsaHmiConst
    {
        #region fields
        public const string TypeModelFullNamePropertyName = "TypeModelFullName";
        public const string ItemPrefix = "Item";
        public const string ResourceUrlPropertyNamePrefix = "ResourceUrl";
        public const string ResourceRoute = "resources";
        public const string FileRoute = "files";
        public const string MemoryRoute = "memory";
        /// <summary>
        /// Built from the route constants: MemoryBasePath is "memory/" without a leading slash,
        /// while FilesBasePath and ResourceBasePath are "/files/" and "/resources/".
        /// </summary>
        public static readonly string MemoryBasePath = MemoryRoute + "/";
        public static readonly string FilesBasePath = "/" + FileRoute + "/";
        public static readonly string ResourceBasePath = "/" + ResourceRoute + "/";
        public static readonly TimeSpan DefaultPublishInterval = TimeSpan.FromMilliseconds(20);
        public static readonly TimeSpan ListPublishInterval = TimeSpan.FromMilliseconds(20);

        /// <summary>
        /// A mutable static field, not a const, so changing it before a server is constructed
        /// renames that server's root object.
        /// </summary>
        public static string ServerRootName = "hmi";
        #endregion
    }
}
