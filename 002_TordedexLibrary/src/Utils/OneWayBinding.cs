/*
 * Copies a value from a source to a target once when bound, and again whenever the source raises a
 * property change for the bound name. The source is either an INotifyPropertyChanged object read
 * through a reflected property or a parameterless Func<object>. The target is either an object
 * written through a reflected property or an Action<object>. Constructors only check and store
 * their arguments. Bind resolves the reflection, subscribes to the source's change event and
 * performs the first copy, and Clear removes that subscription and drops the object references.
 */
using System;
using System.Reflection;

using Tordedex.Library.Data;

namespace Tordedex.Library.Utils
{
	public class OneWayBinding
	{		
		#region Static Interface
		
		/// <summary>
		/// Builds a property-to-property binding and copies the current value right away; the
		/// generic parameters only type the wrappers, since the binding itself stores plain
		/// objects.
		/// </summary>
		public static OneWayBinding Bind<TSource,TTarget>(BindingProperties<TSource> source, BindingProperties<TTarget> target)
		{			
			OneWayBinding binding = new OneWayBinding(source.Object, source.PropertyName, target.Object, target.PropertyName);
			return binding.Bind();
		}
		
		public static OneWayBinding Bind<TSource>(BindingProperties<TSource> source, Action<object> target)
		{
			OneWayBinding binding = new OneWayBinding(source.Object, source.PropertyName, target);
			return binding.Bind();
		}
		
		#endregion
		
		#region Wrapper
		
		/// <summary>
		/// Pairs an object with the name of one of its properties, so each static Bind overload can
		/// take source and target as single arguments.
		/// </summary>
		public class BindingProperties<T>
		{
			public T Object;
			public string PropertyName;
			
			public BindingProperties(){}
			public BindingProperties(T obj, string propName)
			{
				Object = obj;
				PropertyName = propName;
			}
		}
		
		#endregion
		
		#region Fileds
		
		private object _source;
		/// <summary>
		/// Bind reads and writes only through the delegate and PropertyInfo fields; once a side has
		/// a delegate, Bind skips reflection for that side.
		/// </summary>
		private Func<object> _sourceDelegate;
		private PropertyInfo _sourcePropertyInfo;
		private string _sourcePropertyName;
		
		private object _target;
		private Action<object> _targetDelegate;
		private PropertyInfo _targetPropertyInfo;
		private string _targetPropertyName;
		
		#endregion
		
		#region Properies
		
		public object Source
		{
			get { return _source; }
			private set
			{
				// Any other source type is rejected here, so the property constructors fail before
				// Bind casts the source to INotifyPropertyChanged; a Func<object> source is also
				// stored as the read delegate, so its property name is not used for reading.
				if (!(value is INotifyPropertyChanged) && !(value is Func<object>)) throw new InvalidOperationException("The source for a Binding must be an instance of INotifyPropertyChanged or a Func<object> callback without any parameters.");
				_source = value;
				_sourceDelegate = value as Func<object>;
			}
		}
		
		public string SourcePropertyName
		{
			get { return _sourcePropertyName; }
			private set { _sourcePropertyName = value; }
		}
		
		public object Target
		{
			get { return _target; }
			private set { _target = value; }
		}
		
		public string TargetPropertyName
		{
			get { return _targetPropertyName; }
			private set { _targetPropertyName = value; }
		}
		
		#endregion
		
		#region Constructors
			
		public OneWayBinding(object source, string sourcePropertyName, object target, string targetPropertyName)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (String.IsNullOrEmpty(sourcePropertyName)) throw new ArgumentNullException("sourcePropertyName");
			if (target == null) throw new ArgumentNullException("target");
			if (String.IsNullOrEmpty(targetPropertyName)) throw new ArgumentNullException("targetPropertyName");
			
			Source = source;
			SourcePropertyName = sourcePropertyName;
			
			Target = target;
			TargetPropertyName = targetPropertyName;
		}
		
		/// <summary>
		/// Leaves Source and Target null, so Bind never uses reflection and Clear finds nothing to
		/// unsubscribe.
		/// </summary>
		public OneWayBinding(Func<object> source, Action<object> target)
		{
			if (source == null) throw new ArgumentNullException("source"); 
			if (target == null) throw new ArgumentNullException("target");
			
			_sourceDelegate = source;
			_targetDelegate = target;
		}
		
		public OneWayBinding(object source, string sourcePropertyName, Action<object> target)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (String.IsNullOrEmpty(sourcePropertyName)) throw new ArgumentNullException("sourcePropertyName");
			if (target == null) throw new ArgumentNullException("target");
			
			Source = source;
			SourcePropertyName = sourcePropertyName;
			
			_targetDelegate = target;
		}
		
		public OneWayBinding(Func<object> source, object target, string targetPropertyName)
		{
			if (source == null) throw new ArgumentNullException("source");
			if (target == null) throw new ArgumentNullException("target");
			if (String.IsNullOrEmpty(targetPropertyName)) throw new ArgumentNullException("targetPropertyName");
			
			_sourceDelegate = source;
			
			Target = target;
			TargetPropertyName = targetPropertyName;
		}
		
		#endregion
		
		#region Methods
		
		public OneWayBinding Bind()
		{			
			// This branch runs only on the first Bind for a property source, because it sets
			// _sourceDelegate; later calls from HandlePropertyChanged skip it and only copy, so
			// the handler is attached once.
			if (_sourcePropertyInfo == null && _sourceDelegate == null)
			{
				// The lookup ignores case, so a name such as "count" finds Count; if no property
				// matches, GetProperty returns null and the read delegate fails when it is invoked
				// below.
				_sourcePropertyInfo = _source.GetType().GetProperty(_sourcePropertyName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);
				(_source as INotifyPropertyChanged).PropertyChanged += HandlePropertyChanged;
				_sourceDelegate = () => _sourcePropertyInfo.GetValue(_source, null);
			}
			
			if (_targetPropertyInfo == null && _targetDelegate == null)
			{
				_targetPropertyInfo = _target.GetType().GetProperty(_targetPropertyName, BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
				_targetDelegate = (value) => { _targetPropertyInfo.SetValue(_target, value, null); };
			}
			
			// Pushes the current source value into the target on every Bind, including the first.
			_targetDelegate(_sourceDelegate());
			
			return this;
		}
		
		public void Clear()
		{
			INotifyPropertyChanged notifier = Source as INotifyPropertyChanged;
			if (notifier != null) notifier.PropertyChanged -= HandlePropertyChanged;
			
			_source = null;
			_target = null;
			_sourcePropertyInfo = null;
			_targetPropertyInfo = null;
			_sourcePropertyName = String.Empty;
			_targetPropertyName = String.Empty;
		}
		
		private void HandlePropertyChanged(object sender, PropertyChangedEventArgs evt)
		{
			// The name comparison is exact and case-sensitive, unlike the lookup in Bind, so the
			// source must raise the event with the name spelled as stored here.
			if (evt.PropertyName == _sourcePropertyName) this.Bind();
		}
		
		#endregion
	}
}
