/*
 * Scans assemblies and instances by reflection to turn attributes into factory entries,
 * notification interests and logical-property dependency maps, with one parser per context. A
 * class attribute applies when its ContextIdentifier is System or equals the context's identifier.
 * Types that set InvokeAfterContextInitialized get a call to their static AfterContextInitialized
 * method. The call is queued while parsing and run by AfterContextInitialized, so the parse
 * methods must run first for these hooks to fire. Delegate-interest metadata is cached per
 * instance type, while the interests themselves are rebuilt for each instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Data;
using Tordedex.Oase.Notifications;



namespace Tordedex.Oase.Reflections
{
    public class AttributeParser<TContext, TIdentifier, TComponent>
        where TContext : class, IContext<TContext, TIdentifier, TComponent>
    {
        /// <summary>
        /// Per-context registry; GetInstance creates a parser on first request and returns the same
        /// one for each later call with that context.
        /// </summary>
        private static readonly Dictionary<TContext, AttributeParser<TContext, TIdentifier, TComponent>> InstanceMap =
            new Dictionary<TContext, AttributeParser<TContext, TIdentifier, TComponent>>();

        public static AttributeParser<TContext, TIdentifier, TComponent> GetInstance(TContext context)
        {
            if( context == null )
                throw new ArgumentNullException( "context" );

            if( !InstanceMap.ContainsKey( context ) )
                InstanceMap.Add( context, new AttributeParser<TContext, TIdentifier, TComponent>( context ) );

            return InstanceMap[context];
        }

        public TContext Context { get; protected set; }

        /// <summary>
        /// Defaults to the context type's assembly. Setting it to null makes the parse methods fall
        /// back to Assembly.GetExecutingAssembly, the assembly holding this parser.
        /// </summary>
        public Assembly ExecutingAssembly { get; set; }

        public bool Verbose { get; set; }


        /// <summary>
        /// Deferred static hook calls queued by the two class-scanning parse methods.
        /// </summary>
        private readonly List<Action> _afterContextInitializedActions;
        /// <summary>
        /// Reflection results per instance type, reused by later ParseDelegateInterestAttributes
        /// calls for the same type.
        /// </summary>
        private readonly Dictionary<Type, DelegateReflectionCacheEntry> _delegateReflectionCache;

        protected AttributeParser(TContext context)
        {
            this.Context = context;

            Type contextType = Context.GetType();

            this.ExecutingAssembly = contextType.Assembly;

            this._afterContextInitializedActions = new List<Action>();

            this._delegateReflectionCache = new Dictionary<Type, DelegateReflectionCacheEntry>();

            this.Verbose = false;
        }

        public void AfterContextInitialized()
        {
            // Each queued action runs at most once: the list is cleared afterwards, so actions
            // queued after this call wait for the next call.
            if( _afterContextInitializedActions.Count <= 0 )
                return;

            foreach( var afterContextInitializedAction in _afterContextInitializedActions )
            {
                afterContextInitializedAction.Invoke();
            }

            _afterContextInitializedActions.Clear();
        }


        #region Attribute parser invokers

        /// <summary>
        /// Returns one entry per concrete class in the scanned assembly that is assignable to
        /// referenceType and carries a FactoryEntryAttribute for this context, keyed by the class
        /// type.
        /// </summary>
        public Dictionary<Type, FactoryTypeEntry> ParseFactoryEntryAttributes( Type referenceType )
        {
            var factoryEntryAttributeType = typeof( FactoryEntryAttribute );

            Assembly processedAssembly = ExecutingAssembly ?? Assembly.GetExecutingAssembly();

            var debugMessage = "\tAttributeParser.ParseFactoryEntryAttributes( " + referenceType.Name + " );\n"
                               + "\t\tscanning assambly(" + processedAssembly.FullName + ");\n"
                               + "\t\tfor Context.Identifier: '" + Context.Identifier + "';\n";

            var entries = new Dictionary<Type, FactoryTypeEntry>();

            foreach( Type targetType in processedAssembly.GetTypes() )
            {
                if( !referenceType.IsAssignableFrom( targetType ) || targetType.IsAbstract || targetType.IsInterface )
                    continue;

                debugMessage += "\t\t\tassignable type: '" + targetType.FullName + "';\n";

                int entryAttributesCount = 0;
                // inherit is false, so an attribute on a base class does not carry over to its
                // subclasses.
                foreach( FactoryEntryAttribute attrib in targetType.GetCustomAttributes( factoryEntryAttributeType,
                                                                                         false ) )
                {
                    entryAttributesCount++;

                    debugMessage += "\t\t\t\tInterest.ContextIdentifier: '" + attrib.ContextIdentifier + "';\n"
                                    + "\t\t\t\tContext.Identifier: '" + Context.Identifier + "';\n";

                    // Example: an attribute with ContextIdentifier System passes for every
                    // context, while one naming another identifier is skipped for this context.
                    if( !attrib.ContextIdentifier.Equals( ContextIdentifier.System ) &&
                        !attrib.ContextIdentifier.Equals( Context.Identifier ) )
                        continue;

                    // Example: [FactoryEntry] with no name on class Shop.Cart gives the entry name
                    // 'Shop.Cart'.
                    string entryName = !string.IsNullOrEmpty( attrib.Name )
                                           ? attrib.Name
                                           : targetType.FullName;

                    debugMessage +=
                        "\t\t\t  +\t  add " + factoryEntryAttributeType.Name.Replace( "Attribute", "" ) + ": '" +
                        targetType.Name + "';\n";
                    debugMessage += "\t\t\t\t\tEntry.Name: '" + entryName + "';\n";

                    var entry = new FactoryTypeEntry( entryName, targetType );

                    // FactoryEntryAttribute allows one use per class, so each type key is added at
                    // most once.
                    entries.Add( targetType, entry );

                    if( attrib.InvokeAfterContextInitialized )
                    {
                        // The hook is a static method named AfterContextInitialized that is
                        // invoked with the entry as its one argument. If no such method exists,
                        // nothing is queued. The lambda captures this entry, so each queued call
                        // gets its own.
                        MethodInfo m = targetType.GetMethod( "AfterContextInitialized", BindingFlags.Static | BindingFlags.Public
                                                             | BindingFlags.NonPublic | BindingFlags.InvokeMethod );
                        if( m != null )
                            _afterContextInitializedActions.Add( () => m.Invoke( null, new object[] { entry } ) );
                    }
                }

                if( entryAttributesCount <= 0 )
                    debugMessage += "\t\t\t---- no entries\n";
                else
                    debugMessage += "\t\t\t----\n";
            }
            debugMessage += "\t\t----";

            if( Verbose )
            { }

            return entries;
        }

        /// <summary>
        /// Builds one Command interest per matching CommandInterestAttribute on each concrete
        /// ICommand class in the scanned assembly. The attribute allows multiple uses, so one class
        /// can answer several note types.
        /// </summary>
        public List<IInterest<TContext>> ParseCommandInterestAttributes()
        {
            var commandInterfaceType = typeof( ICommand<TContext, TIdentifier, TComponent> );
            var attributeType = typeof( CommandInterestAttribute );

            Assembly scannedAssembly = ExecutingAssembly ?? Assembly.GetExecutingAssembly();

            var debugMessage = "\tAttributeParser.ParseCommandInterestAttributes();\n"
                               + "\t\tscanning assambly(" + scannedAssembly.FullName + ");\n"
                               + "\t\tfor Context.Identifier: '" + Context.Identifier + "';\n";

            var interests = new List<IInterest<TContext>>();

            foreach( Type targetType in scannedAssembly.GetTypes() )
                if( commandInterfaceType.IsAssignableFrom( targetType ) && !targetType.IsAbstract &&
                    !targetType.IsInterface )
                {
                    debugMessage += "\t\t\tassignable type: '" + targetType.FullName + "';\n";

                    int interestAttributesCount = 0;
                    foreach( CommandInterestAttribute attrib in targetType.GetCustomAttributes( attributeType, false )
                        )
                    {
                        debugMessage += "\t\t\t\tInterest.ContextIdentifier: '" + attrib.ContextIdentifier + "';\n"
                                        + "\t\t\t\tContext.Identifier: '" + Context.Identifier + "';\n";

                        if( !attrib.ContextIdentifier.Equals( ContextIdentifier.System ) &&
                            !attrib.ContextIdentifier.Equals( Context.Identifier ) )
                            continue;

                        interestAttributesCount++;

                        debugMessage += "\t\t\t  +\t  register for NoteType: '" + attrib.NoteType + "';\n";

                        // Target is the command Type; the notifier creates a fresh instance of it
                        // for each notification.
                        var interest = new Interest<TContext>( attrib.NoteType, Context, InterestType.Command,
                                                               targetType );
                        interests.Add( interest );

                        if( attrib.InvokeAfterContextInitialized )
                        {
                            // Same hook lookup as for factory entries, but the queued call passes
                            // the interest.
                            MethodInfo m = targetType.GetMethod( "AfterContextInitialized",
                                                                 BindingFlags.Static | BindingFlags.Public |
                                                                 BindingFlags.NonPublic );
                            if( m != null )
                                _afterContextInitializedActions.Add( () => m.Invoke( null, new object[] { interest } ) );
                        }
                    }

                    if( interestAttributesCount <= 0 )
                        debugMessage += "\t\t\t---- no interest\n";
                    else
                        debugMessage += "\t\t\t----\n";
                }
            debugMessage += "\t\t----";

            if( Verbose )
            { }

            return interests;
        }


        /// <summary>
        /// Finds instance methods marked with DelegateInterestAttribute on the instance's runtime
        /// type and binds them to this instance as Delegate interests.
        /// </summary>
        public List<IInterest<TContext>> ParseDelegateInterestAttributes(
            IInitializable<TContext, TIdentifier, TComponent> instance )
        {
            Type instanceType = instance.GetType();

            // On a cache hit the method list is reused, and only the interests are built anew for
            // this instance.
            if( _delegateReflectionCache.ContainsKey( instanceType ) )
            {
                return _delegateReflectionCache[instanceType].GetInterests( instance );
            }

            var attributeType = typeof( DelegateInterestAttribute );

            var debugMessage = "\tAttributeParser.ParseDelegateInterestAttributes( " + instanceType.Name + " );\n"
                               + "\t\tscanning DelegateInterests ...\n"
                               + "\t\tfor Context.Identifier: '" + instance.Context.Identifier + "';\n";

            // Each marked method is invoked later with the notification as its only argument, so
            // it must take one parameter that accepts an INotification.
            foreach( MethodInfo method in instanceType.GetMethods( BindingFlags.Instance | BindingFlags.Public
                                                                   | BindingFlags.NonPublic ) )
            {
                foreach( DelegateInterestAttribute attrib in method.GetCustomAttributes( attributeType, false ) )
                {
                    // The cache entry is created only when a first marked method is found; a type
                    // with none gets no entry and is scanned again on each call.
                    if( !_delegateReflectionCache.ContainsKey( instanceType ) )
                    {
                        debugMessage += "\t\t\tcreate reflection cache for: '" + instanceType.FullName + "';\n";
                        _delegateReflectionCache.Add( instanceType, new DelegateReflectionCacheEntry() );
                    }

                    debugMessage += "\t\t  +\t  add to reflection cache, Delegate: '" + instanceType.Name
                                    + "." + method.Name + "', NoteType: '" + attrib.NoteType + "';\n";
                    // A method with several attributes adds one pair per note type.
                    _delegateReflectionCache[instanceType].Methods.Add( new KeyValuePair<object, MethodInfo>( attrib.NoteType, method ) );
                }
            }

            debugMessage += "\t\t----";

            if( Verbose )
            { }

            return _delegateReflectionCache.ContainsKey( instanceType )
                       ? _delegateReflectionCache[instanceType].GetInterests( instance )
                       : new List<IInterest<TContext>>();
        }

        /// <summary>
        /// Per-type list of (note type, method) pairs, shared by all instances of that type.
        /// </summary>
        internal class DelegateReflectionCacheEntry
        {
            // Key = NoteType
            // Value =  MetaData about the use method
            internal List<KeyValuePair<object, MethodInfo>> Methods = new List<KeyValuePair<object, MethodInfo>>();

            internal List<IInterest<TContext>> GetInterests(
                IInitializable<TContext, TIdentifier, TComponent> instance )
            {
                // The weak reference keeps the interests held by the notifier from keeping the
                // instance alive.
                var weakRefToInstance = new WeakReference( instance );

                var interests = new List<IInterest<TContext>>();

                foreach( KeyValuePair<object, MethodInfo> kvp in Methods )
                {
                    MethodInfo method = kvp.Value;

                    interests.Add(
                        new Interest<TContext>( kvp.Key, instance.Context, InterestType.Delegate,
                                                (INotification note) =>
                                                    {
                                                        // Unwrap from weak ref.
                                                        // Instance needn't be alive during add/remove operations on notifier,
                                                        // but it must be alive before
                                                        // the interest is actually invoked

                                                        var inst =
                                                            weakRefToInstance.Target as
                                                            IInitializable<TContext, TIdentifier, TComponent>;

                                                        // The call is skipped without error when the
                                                        // instance was collected, is not initialized or is
                                                        // disposed.
                                                        if( !weakRefToInstance.IsAlive || inst == null ||
                                                            !inst.IsInitialized || inst.IsDisposed )
                                                            return;

                                                        method.Invoke( inst, new object[] { note } );
                                                    } ) )
                        ;
                }

                return interests;
            }
        }

        #endregion
        #region Logical Properties

        /// <summary>
        /// For each instance type, builds a map from a source property name to the properties that
        /// list it as a dependency, and stores the map in LogicalPropertyCache.
        /// </summary>
        public void ParseLogicalPropertyAttributes<TIn, TOut>( IDataModel<TIn, TOut> instance )
            where TIn : ITransferObject, new()
            where TOut : IDataModel<TIn, TOut>
        {
            Type instanceType = instance.GetType();
            var attributeType = typeof(LogicalPropertyAttribute);

            // Types already in the cache are not scanned again. Types whose map stays empty are
            // never added, so they are scanned again on each call.
            if( LogicalPropertyCache.Contains( instanceType ) )
                return;

            var sourcePropertyDictionary = new Dictionary<string, LogicalPropertyCacheEntry>();

            // Iterate over all public non-static properties of the instanceType

            foreach ( PropertyInfo pi in instanceType.GetProperties( BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty ) )
            {
                // Iterate over all LogicalPropertyAttribute attributes attached to the property

                foreach ( LogicalPropertyAttribute attrib in pi.GetCustomAttributes( attributeType, false ) )
                {
                    // Iterate over all Dependencies defined by each attribute

                    for ( var i = 0; i < attrib.Dependencies.Length; ++i )
                    {
                        string sourcePropertyName = attrib.Dependencies[i];

                        // Example: 'Address.City' splits into two parts, is only reported on the
                        // console and adds nothing to the map.
                        string[] parts = sourcePropertyName.Split( '.' );
                        if ( parts.Length > 1 )
                        {
                            Console.WriteLine( "Nested Property depencies are currently not supported.\n  sourcePropertyName: "
                                              + sourcePropertyName + "\n  parts.Length: "
                                              + parts.Length +
                                              "\n  Wrap the nested properties and dependt on them." );
                        }
                        else
                        {
                            // Collect or get the LogicalPropertyCacheEntry  for this sourceProperty within a Dictionary

                            LogicalPropertyCacheEntry sourcePropertyEntry = sourcePropertyDictionary.FirstOrDefault( kvp => kvp.Key == sourcePropertyName ).Value;
                            // Example: Total depends on Price and Count, and Tax depends on Price;
                            // the map ends with Price mapped to Total and Tax, and Count mapped to
                            // Total.
                            if ( sourcePropertyEntry == null )
                            {
                                // The source property is looked up ignoring case, while the
                                // dictionary key is the dependency string exactly as written.
                                sourcePropertyEntry = new LogicalPropertyCacheEntry( instanceType.GetProperty( sourcePropertyName,
                                                    BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty ) );
                                sourcePropertyDictionary.Add( sourcePropertyName,
                                                                  sourcePropertyEntry );
                            }

                            // Add to the list of target properties

                            sourcePropertyEntry.Targets.Add( pi );
                        }
                    }
                }
            }

            // add a LogicalPropertyCacheEntry to the LogicalPropertyCache

            if ( sourcePropertyDictionary.Count > 0 )
                LogicalPropertyCache.Add( instanceType, sourcePropertyDictionary );
        }

        #endregion
    }
}
