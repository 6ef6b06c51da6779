using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Actions queued from SDK callbacks run here, on the main thread, at the next Update.
/// </summary>
public class DoOnMainThread : MonoBehaviour
{
	public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

	void Update()
	{
		while (ExecuteOnMainThread.Count > 0)
		{
			ExecuteOnMainThread.Dequeue().Invoke();
		}
	}
}
