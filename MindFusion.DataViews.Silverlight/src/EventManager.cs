/*
 * Offers a routed-event registration method with the usual signature; it returns null for every
 * argument set.
 */
using System;
using System.Windows;

namespace MindFusion.DataViews.Silverlight
{
	public class EventManager
	{
		public static RoutedEvent RegisterRoutedEvent(string name, RoutingStrategy routingStrategy, Type handlerType, Type ownerType)
		{
			return null;
		}
	}
}
