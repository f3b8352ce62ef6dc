/*
 * Static extension helpers for UI event lookup, tweening, random picks, time formatting and int
 * array serialization. Move and Fade are coroutines that a caller must run, for example with
 * StartCoroutine. They update their target once per frame, set the exact final value after the
 * loop and then invoke the optional callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Utility
{
	
	/// <summary>
	/// Searches from the parent upward, skipping self, and runs action on the first component
	/// implementing T; returns false when there is no parent or no such component.
	/// </summary>
	public static bool DoParentEventSystemHandler<T>(this Transform self, Action<T> action) where T : IEventSystemHandler
	{
		if (self.parent == null)
		{
			return false;
		}
		T handler = self.parent.GetComponentInParent<T>();
		if (handler is T)
		{
			action (handler);
			return true;
		}
		return false;
	}

	// 指定の位置に補間
	public static IEnumerator Move(
		this RectTransform self, Vector2 nextPosition,
		float time, Action callback = null)
	{
		Vector2 startPosition = self.anchoredPosition;
		// Progress is measured with scaled Time.time, so the move stalls while Time.timeScale is
		// 0.
		float startTime = Time.time;
		// With time 0 the loop is skipped and the position is set at once.
		while (Time.time < (startTime + time))
		{
			self.anchoredPosition = Lerp(startPosition,
				nextPosition, (Time.time - startTime)/time);
			yield return null;
		}
		self.anchoredPosition = nextPosition;
		
		if (callback != null)
		{
			callback();
		}
	}
	
	public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
	{
		return new Vector2(Mathf.Lerp(a.x, b.x, t),
		                   Mathf.Lerp(a.y, b.y, t));
	}

	// ランダムに選択
	public static T Random<T>(this IEnumerable<T> self)
	{
		// Count enumerates the sequence, and ElementAt walks it again; integer Range(0, n) never
		// returns n.
		return self.ElementAt(UnityEngine.Random.Range(0, self.Count()));
	}
	
	// フェードイン、アウト
	public static IEnumerator Fade(
		this CanvasGroup self, float toAlpha, 
		float time, Action callback = null)
	{
		// Uses unscaledTime, unlike Move, so fades keep running while Time.timeScale is 0.
		var startTime = Time.unscaledTime;
		var startAlpha = self.alpha;
		while (Time.unscaledTime < (startTime + time))
		{
			var deltaTime = Time.unscaledTime - startTime;
			self.alpha = Mathf.Lerp(startAlpha, toAlpha, deltaTime/time);
			yield return null;
		}
		self.alpha = toAlpha;
		
		if (callback != null)
		{
			callback();
		}
	}
	
	public static string SecondsToTimeString(this int self)
	{
		// Integer division drops the leftover seconds: 3725 gives totalMin 62, hence hour 1 and
		// min 2; below 3600 only minutes are formatted.
		var totalMin = self / 60;
		var min = totalMin % 60;
		var hour = totalMin / 60;
		if (hour > 0)
			return string.Format("{0}時間{1}分", hour, min);
		return string.Format("{0}分", min);
	}
	
	/// <summary>
	/// UTC Unix epoch that ToUnixTime subtracts from.
	/// </summary>
	private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	
	
	// byte[]変換
	public static byte[] ToByteArray(this int[] self)
	{
		// Each int fills four bytes in BitConverter's platform byte order; on little-endian
		// machines {1} becomes 01 00 00 00.
		byte[] bytes = new byte[self.Length * 4];
		for (int i = 0; i < self.Length; ++i)
		{
			byte[] tmp = BitConverter.GetBytes(self[i]);
			int offset = i * 4;
			bytes[offset + 0] = tmp[0];
			bytes[offset + 1] = tmp[1];
			bytes[offset + 2] = tmp[2];
			bytes[offset + 3] = tmp[3];
		}
		return bytes;
	}
	
	// int[]からBase64に
	public static string ToBase64String(this int[] self)
	{
		var bytes = self.ToByteArray();
		// ToIntArrayFromBase64String reverses this on a machine with the same byte order.
		return Convert.ToBase64String(bytes);
	}
	
	// byte[]から変換
	public static int[] ToIntArray(this byte[] self)
	{
		// Trailing bytes beyond a multiple of four are ignored: 10 bytes give 2 ints.
		int[] ints = new int[self.Length / 4];
		for (int i = 0; i < ints.Length; ++i)
		{
			ints[i] = BitConverter.ToInt32(self, i * 4);
		}
		return ints;
	}
	
	// Base64からint[]に
	public static int[] ToIntArrayFromBase64String(this string self)
	{
		// Convert.FromBase64String throws FormatException when the input is not valid Base64.
		var bytes = Convert.FromBase64String(self);
		return bytes.ToIntArray();
	}
	
	// DateTimeからUnixTime(ミリ秒)に
	public static long ToUnixTime(this DateTime self)
	{
		// Converting to UTC first makes local and UTC values of the same instant give equal
		// results; the long cast truncates fractional milliseconds.
		return (long)(self.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
	}
}
