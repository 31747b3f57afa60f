using System.Collections.Generic;
using System.Runtime.InteropServices;
using Seltaria.Internal.MiniJSON;

namespace Seltaria.Internal
{
	/// <summary>
	/// What crosses the native boundary: the id native code answers with and the entry it calls.
	/// </summary>
	internal class CSCallback
	{
		public int Id;
		public NativeRawDelegate Raw;
	}

	/// <summary>
	/// Registered by id until it runs. A linked pair is dropped together once either half has run;
	/// an unlinked callback stays and serves every later answer.
	/// </summary>
	internal class NativeCallback : CSCallback
	{
		private static int _lastId;
		private static Dictionary<int, NativeCallback> _callbacks = new Dictionary<int, NativeCallback>();
		// One static delegate for every callback, so the entry native code holds is never collected.
		private static NativeRawDelegate _raw = Run;

		private NativeDelegate _delegate;
		private NativeCallback _linked;

		public static NativeCallback Create(NativeDelegate callback)
		{
			NativeCallback nativeCallback = new NativeCallback();
			nativeCallback.Id = ++_lastId;
			nativeCallback.Raw = _raw;
			nativeCallback._delegate = callback;
			_callbacks[nativeCallback.Id] = nativeCallback;
			return nativeCallback;
		}

		public static void Link(NativeCallback success, NativeCallback failure)
		{
			success._linked = failure;
			failure._linked = success;
		}

		private static void Run(int id, System.IntPtr jsonString)
		{
			NativeCallback nativeCallback = _callbacks[id];

			if (nativeCallback._linked != null)
			{
				_callbacks.Remove(id);
				_callbacks.Remove(nativeCallback._linked.Id);
			}

			nativeCallback._delegate((Dictionary<string, object>)Json.Deserialize(Marshal.PtrToStringAnsi(jsonString)));
		}
	}
}
