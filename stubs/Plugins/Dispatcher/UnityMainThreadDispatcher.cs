// Stand-in for the UnityMainThreadDispatcher plug-in: work queued from any thread runs in Update on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
	static readonly Queue<Action<UnityMainThreadDispatcher>> queue = new Queue<Action<UnityMainThreadDispatcher>>();
	static readonly List<UnityMainThreadDispatcher> live = new List<UnityMainThreadDispatcher>();

	/// <summary>
	/// Where no enabled, active instance is found, this stub makes one on a new GameObject kept
	/// across scene loads, unlike the plug-in, which throws when none is in the scene.
	/// </summary>
	public static UnityMainThreadDispatcher Instance()
	{
		UnityMainThreadDispatcher found = Find();
		if (found != null)
			return found;
		GameObject go = new GameObject("UnityMainThreadDispatcher");
		found = go.AddComponent<UnityMainThreadDispatcher>();
		DontDestroyOnLoad(go);
		lock (live)
			if (!live.Contains(found))
				live.Add(found);
		return found;
	}

	static UnityMainThreadDispatcher Find()
	{
		UnityMainThreadDispatcher[] all;
		lock (live)
			all = live.ToArray();
		for (int k = all.Length - 1; k >= 0; k--)
			if (all[k] != null && all[k].enabled && all[k].gameObject.activeInHierarchy)
				return all[k];
		return null;
	}

	public static int Pending
	{
		get { lock (queue) return queue.Count; }
	}

	public void Enqueue(Action action)
	{
		if (action == null)
			return;
		lock (queue)
			queue.Enqueue(d => action());
	}

	public void Enqueue(IEnumerator action)
	{
		if (action == null)
			return;
		lock (queue)
			queue.Enqueue(d => d.StartCoroutine(action));
	}

	void Awake()
	{
		lock (live)
			if (!live.Contains(this))
				live.Add(this);
	}

	public void Update()
	{
		Action<UnityMainThreadDispatcher>[] work;
		lock (queue)
		{
			if (queue.Count == 0)
				return;
			work = queue.ToArray();
			queue.Clear();
		}
		foreach (Action<UnityMainThreadDispatcher> item in work)
		{
			try
			{
				item(this);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	void OnDestroy()
	{
		lock (live)
			live.Remove(this);
	}
}
