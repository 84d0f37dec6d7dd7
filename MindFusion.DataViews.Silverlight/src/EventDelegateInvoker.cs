namespace MindFusion.DataViews.Silverlight
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Reflection;
	using System.Reflection.Emit;

	/*
	 * This class represents an optimized invocation of a specific method for a given type.
	 * It uses Linq expressions to create a delegate that accepts an object and has the same signature as the method.
	 * The delegate is cached per type in a static dictionary. On the next method invocation, the delegate
	 * is used to avoid the reflection call. This speeds event invocation if there is many subscribers.
	 */
	public sealed class EventDelegateInvoker<E> where E : EventArgs
	{
		/// <summary>
		/// Created lazily on the first RaiseEvent, unless supplied directly through the second
		/// constructor.
		/// </summary>
		private DelegateInvoker<E> _invoker;
		/// <summary>
		/// Null means the handler method is static, so no typed target is passed.
		/// </summary>
		private Type _targetType;
		private MethodInfo _method;

		public EventDelegateInvoker(Type targetType, MethodInfo method)
		{
			if (method == null)
			{
				throw new ArgumentNullException("method");
			}

			this._targetType = targetType;
			this._method = method;
		}

		public EventDelegateInvoker(DelegateInvoker<E> invoker)
		{
			if (invoker == null)
			{
				throw new ArgumentNullException("invoker");
			}

			_invoker = invoker;
		}

		/// <summary>
		/// Only ever called once per instance, from RaiseEvent when no invoker exists yet.
		/// </summary>
		private void Create()
		{
			if (_targetType != null)
			{
				// check whether a delegate has been cached for this type.
				if (_cachedDelegates.ContainsKey(_targetType))
				{
					_invoker = _cachedDelegates[_targetType](_method);
					return;
				}

				// Building the activator costs IL emission plus an expression compile, so it is
				// paid once per target type and reused for every method on that type.
				Func<MethodInfo, DelegateInvoker<E>> d = CreateDelegate();
				_cachedDelegates.Add(_targetType, d);
				_invoker = d(_method);
			}
			else
			{
				// Static method: the one-argument-type invoker binds it directly and ignores the
				// target.
				_invoker = new DelegateInvoker<E>(_method);
			}
		}

		// '_cachedDelegates' is used to avoid re-creating a delegate for a given type.
		private static readonly Dictionary<Type, Func<MethodInfo, DelegateInvoker<E>>> _cachedDelegates = new Dictionary<Type, Func<MethodInfo, DelegateInvoker<E>>>();
		// Defines the DelegateInvoker<,,...> type.
		private static readonly Type _invokerDefinition = typeof(DelegateInvoker<object, E>).GetGenericTypeDefinition();

		/*
		 * Creates a delegate invoker for the event handler.
		 */
		private Func<MethodInfo, DelegateInvoker<E>> CreateDelegate()
		{
			// The definition has two type parameters (T, F), but three arguments are passed here.
			Type genType = _invokerDefinition.MakeGenericType(typeof(E), _targetType, typeof(E));
			Type[] pars = new[] { typeof(MethodInfo) };

			DynamicMethod method = new DynamicMethod("Create" + genType.Name, genType, pars);
			ILGenerator gen = method.GetILGenerator();

			var ci = genType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, pars, null);
			// The emitted body is equivalent to "param => new DelegateInvoker<T, E>(param)".
			gen.Emit(OpCodes.Nop);
			gen.Emit(OpCodes.Ldarg_0);
			gen.Emit(OpCodes.Newobj, ci);
			gen.Emit(OpCodes.Ret);

			DelegateHolder wrapper = new DelegateHolder();
			wrapper._delegate = method.CreateDelegate(typeof(DelegateActivator<DelegateInvoker<E>, MethodInfo>)) as DelegateActivator<DelegateInvoker<E>, MethodInfo>;

			// Use linq to define a method that will invoke the delegate with an argument.
			Type param1Type = typeof(MethodInfo);
			ParameterExpression param1 = Expression.Parameter(param1Type, "param1");	// the method parameter.
			// instance that holds the delegate.
			ConstantExpression instance = Expression.Constant(wrapper);
			// the field that holds the delegate.
			System.Reflection.FieldInfo _delegateField = typeof(DelegateHolder).GetField("_delegate", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
			// get the field from instance.
			MemberExpression getField = Expression.Field(instance, _delegateField);
			// invoke the delegate.
			var callInvoke = Expression.Invoke(getField, param1);

			// resulting lambda definition.
			var lambda = Expression.Lambda<Func<MethodInfo, DelegateInvoker<E>>>(callInvoke, param1);
			// compile and return the lambda.
			return lambda.Compile();
		}

		/*
		 * Raises the event for specified target.
		 */
		public void RaiseEvent(object target, object sender, E args)
		{
			if (_invoker == null)
			{
				Create();
			}

			// The target is passed even for static methods; the base invoker discards it.
			_invoker.Invoke(target, sender, args);
		}

		// Emitted code helper types.
		public class DelegateInvoker<F> where F : EventArgs
		{
			private EventDelegate<F> _method;

			protected DelegateInvoker()
			{
			}

			public DelegateInvoker(MethodInfo method)
			{
				if (method == null)
				{
					throw new ArgumentNullException("method");
				}

				// Binds a static method with no target, so the method must match EventDelegate<F>
				// exactly.
				this._method = (EventDelegate<F>)Delegate.CreateDelegate(typeof(EventDelegate<F>), method);
			}

			public virtual void Invoke(object target, object sender, F args)
			{
				_method(sender, args);
			}
		}

		public class DelegateInvoker<T, F> : DelegateInvoker<F> where F : EventArgs
		{
			private EventDelegate<T, F> _method;

			public DelegateInvoker(MethodInfo method)
			{
				if (method == null)
				{
					throw new ArgumentNullException("method");
				}

				// Open instance delegate: the target becomes the first argument, so one delegate
				// serves every instance of T.
				this._method = (EventDelegate<T, F>)Delegate.CreateDelegate(typeof(EventDelegate<T, F>), method);
			}

			public override void Invoke(object target, object sender, F args)
			{
				// Throws InvalidCastException if the target is not a T.
				Invoke((T)target, sender, args);
			}

			public void Invoke(T target, object sender, F args)
			{
				_method(target, sender, args);
			}
		}

		public delegate T DelegateActivator<T, A>(A arg1) where T : class;

		private sealed class DelegateHolder
		{
			// holds the activator delegate.
			// it is public as it is accessed via LINQ expressions.
			public DelegateActivator<DelegateInvoker<E>, MethodInfo> _delegate;
		}
	}
}
