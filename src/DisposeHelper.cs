/*
 * Extension method that disposes an IDisposable when the given MonoBehaviour is destroyed, using
 * UniRx's OnDestroyAsObservable.
 */
using UnityEngine;
using System;

using UniRx;
using UniRx.Triggers;

static public class DisposeHelper
{
	public static void WhenDestroy(this IDisposable self, MonoBehaviour behavior) {
		behavior.OnDestroyAsObservable().Subscribe(_ => self.Dispose());
	}
}
