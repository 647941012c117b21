using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Observers register for a name; a posted name reaches each live observer as a message of that name
/// carrying a Notification.
/// </summary>
public class NotificationCenter
{
	static NotificationCenter defaultCenter;
	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

	public static NotificationCenter DefaultCenter()
	{
		if (defaultCenter == null)
		{
			defaultCenter = new NotificationCenter();
		}
		return defaultCenter;
	}

	public void AddObserver(Component observer, string name)
	{
		if (!observers.ContainsKey(name))
		{
			observers[name] = new List<Component>();
		}
		if (!observers[name].Contains(observer))
		{
			observers[name].Add(observer);
		}
	}

	public void PostNotification(Component aSender, string aName)
	{
		List<Component> list;
		if (!observers.TryGetValue(aName, out list))
		{
			return;
		}
		Notification notification = new Notification(aSender, aName);
		// Destroyed observers are dropped.
		list.RemoveAll(observer => !observer);
		foreach (Component observer in list.ToArray())
		{
			observer.SendMessage(aName, notification, SendMessageOptions.DontRequireReceiver);
		}
	}
}
