namespace MindFusion.DataViews.Silverlight
{
	using System;

	public class WeakHandler<E, H> where E : EventArgs
	{
		/// <summary>
		/// Shared by all instances of this closed generic type; the constructor uses its own
		/// actions instead.
		/// </summary>
		protected static readonly Func<Action<object, E>, H> _createDelegate;
		protected static readonly Action<H> _removeDelegate;

		private WeakReference targetReference;
		// The delegate created by the implicit conversion.
		// It is passed to the remove action when this handler is unregistered.
		private H handlerDelegate;
		// whether the subscribing method is static
		private bool isStaticTarget;
		private EventDelegateInvoker<E> invoker;
		// Delegate that creates an event handler to which the method will be subscribed.
		private Func<Action<object, E>, H> createAction;
		// Action that removes the generated delegate.
		private Action<H> removeAction;

		static WeakHandler()
		{
			_createDelegate = (@delegate) => (H)(object)Delegate.CreateDelegate(typeof(H), @delegate.Target, @delegate.Method);
			_removeDelegate = (handler) => Delegate.Remove((Delegate)(object)handler, (Delegate)(object)handler);
		}

		/*
		 * Initializes a new instance of the WeakHandler class.
		 *
		 * createAction
		 * The function that is used to create a delegate to which the method passed to the 'action' parameter will be subscribed.
		 * action
		 * The delegate representing a static method, or method of an arbitrary target.
		 * removeAction
		 * The action that is invoked when the generated delegate should be removed. Can be null.
		 */
		public WeakHandler(Func<Action<object, E>, H> createAction, Action<object, E> action, Action<H> removeAction)
		{
			if (createAction == null)
			{
				throw new ArgumentNullException("createAction");
			}

			if (action == null)
			{
				throw new ArgumentNullException("action");
			}

			this.createAction = createAction;
			// Only the target is held weakly, so a listener can still be collected while
			// subscribed; a static method has a null target.
			this.targetReference = new WeakReference(action.Target);
			this.removeAction = removeAction;

			var m = action.Method;
			isStaticTarget = m.IsStatic;
			// Invocation goes through the target's runtime type, so handlers on the same type
			// share one cached activator.
			invoker = new EventDelegateInvoker<E>(action.Target != null ? action.Target.GetType() : null, m);
		}

		// Unregister this handler, so that it cannot be invoked later.
		public void UnregisterHandler()
		{
			// Runs before the fields are cleared, because the remove action needs the delegate
			// created by the conversion.
			if (removeAction != null)
			{
				removeAction(handlerDelegate);
			}

			if (targetReference != null)
			{
				// Clears the weak reference so a later raise on a held delegate finds no target.
				targetReference.Target = null;
			}

			targetReference = null;
			invoker = null;
			createAction = null;
			removeAction = null;
			handlerDelegate = default(H);
		}

		// Implicit conversion to the handler delegate.
		public static implicit operator H(WeakHandler<E, H> handler)
		{
			// Each conversion builds a new delegate and overwrites the stored one, so only the
			// most recent one is passed to the remove action.
			handler.handlerDelegate = handler.createAction((s, e) =>
			{
				object t = null;

				if (handler != null && handler.targetReference != null)
				{
					// obtain a target reference, if the target is still alive.
					if (handler.targetReference.IsAlive)
					{
						t = handler.targetReference.Target;
					}
				}

				// handler was constructed via target
				if (t != null && handler.invoker != null)
				{
					handler.invoker.RaiseEvent(t, s, e);
				}
				else if (handler != null && handler.invoker != null && handler.isStaticTarget)
				{
					// handler was constructed via type
					handler.invoker.RaiseEvent(null, s, e);
				}
				else
				{
					// no target alive, unregister this handler
					if (handler != null)
					{
						// Reached once the target is collected or after unregistering; the handler
						// then unregisters itself on the next raise.
						handler.UnregisterHandler();
					}

					handler = null;
				}
			});

			return handler.handlerDelegate;
		}
	}

	public sealed class WeakHandler<E> : WeakHandler<E, EventHandler<E>> where E : EventArgs
	{
		public WeakHandler(Action<object, E> action)
			: base(CreateEventHandler, action, RemoveEventHandler)
		{
		}

		private static void RemoveEventHandler(EventHandler<E> handler)
		{
			// This only changes the local parameter, so subscribers of the source event stay
			// unchanged.
			if (null != handler) handler -= handler;
		}

		private static EventHandler<E> CreateEventHandler(Action<object, E> handler)
		{
			return new EventHandler<E>(handler.Invoke);
		}
	}
}
