// Stand-in for NGUI's EventDelegate: callback lists that tweens fire when they finish.
using System.Collections.Generic;

/// <summary>
/// Holds only a delegate. NGUI's EventDelegate can also name a target component and method with
/// parameters, which this stub lacks.
/// </summary>
public class EventDelegate
{
	public delegate void Callback();

	Callback callback;
	public bool oneShot;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public bool isValid { get { return callback != null; } }

	public void Set(Callback call)
	{
		callback = call;
	}

	public bool Execute()
	{
		if (callback == null)
			return false;
		callback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null)
				continue;
			if (del.oneShot)
				list.Remove(del);
			del.Execute();
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		return Add(list, callback, false);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null || callback == null)
			return null;
		foreach (EventDelegate del in list)
			if (del != null && del.callback == callback)
				return del;
		EventDelegate added = new EventDelegate(callback);
		added.oneShot = oneShot;
		list.Add(added);
		return added;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev)
	{
		if (list != null && ev != null && !list.Contains(ev))
			list.Add(ev);
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return null;
		list.Clear();
		return Add(list, callback);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null)
			return false;
		return list.RemoveAll(del => del != null && del.callback == callback) > 0;
	}
}
