// Stand-in for the macOS Objective-C runtime: handles, selectors and message sending are kept in
// managed tables; a message runs the managed method that carries the matching [Export].
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Foundation;

namespace ObjCRuntime
{
	/// <summary>A native pointer value; converts freely to and from IntPtr.</summary>
	public readonly struct NativeHandle : IEquatable<NativeHandle>
	{
		public static readonly NativeHandle Zero = default;
		readonly IntPtr handle;
		public NativeHandle(IntPtr handle) { this.handle = handle; }
		public IntPtr Handle => handle;

		public static implicit operator IntPtr(NativeHandle value) => value.handle;
		public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);
		public static bool operator ==(NativeHandle a, NativeHandle b) => a.handle == b.handle;
		public static bool operator !=(NativeHandle a, NativeHandle b) => a.handle != b.handle;
		public bool Equals(NativeHandle other) => handle == other.handle;
		public override bool Equals(object obj) => obj is NativeHandle h && Equals(h);
		public override int GetHashCode() => handle.GetHashCode();
		public override string ToString() => "0x" + handle.ToString("x");
	}

	public interface INativeObject
	{
		NativeHandle Handle { get; }
	}

	/// <summary>A registered selector name. The same name always gives the same handle.</summary>
	public class Selector : INativeObject
	{
		static readonly ConcurrentDictionary<string, IntPtr> handles = new ConcurrentDictionary<string, IntPtr>();
		static readonly ConcurrentDictionary<IntPtr, string> names = new ConcurrentDictionary<IntPtr, string>();

		public Selector(string name)
		{
			Name = name ?? throw new ArgumentNullException(nameof(name));
			Handle = GetHandle(name);
		}
		public string Name { get; }
		public NativeHandle Handle { get; }

		public static NativeHandle GetHandle(string name)
		{
			return handles.GetOrAdd(name ?? throw new ArgumentNullException(nameof(name)), n => {
				var h = Runtime.NewHandle();
				names[h] = n;
				return h;
			});
		}
		internal static string GetName(IntPtr handle) => names.TryGetValue(handle, out var n) ? n : null;
	}

	/// <summary>
	/// The handle table. Every NSObject registers here when it is made, under a unique non-zero
	/// handle; its SuperHandle is a second handle for the same object that dispatches to the
	/// implementations of its base classes. Objects stay registered (the runtime keeps them alive).
	/// </summary>
	public static class Runtime
	{
		static long last;
		static readonly ConcurrentDictionary<IntPtr, NSObject> objects = new ConcurrentDictionary<IntPtr, NSObject>();
		static readonly ConcurrentDictionary<IntPtr, NSObject> supers = new ConcurrentDictionary<IntPtr, NSObject>();
		static readonly ConcurrentDictionary<(Type, string), MethodInfo> exports = new ConcurrentDictionary<(Type, string), MethodInfo>();

		// Pointer-aligned, never zero; shared by objects, super handles and selectors.
		internal static IntPtr NewHandle() => new IntPtr(Interlocked.Increment(ref last) * 16);

		internal static IntPtr Register(NSObject obj)
		{
			var h = NewHandle();
			objects[h] = obj;
			return h;
		}
		internal static IntPtr RegisterSuper(NSObject obj)
		{
			var h = NewHandle();
			supers[h] = obj;
			return h;
		}

		/// <summary>The object registered under a handle (or a super handle), or null.</summary>
		public static NSObject GetNSObject(IntPtr handle)
		{
			if (objects.TryGetValue(handle, out var o)) return o;
			return supers.TryGetValue(handle, out o) ? o : null;
		}

		internal static bool Resolve(IntPtr handle, out NSObject obj, out bool isSuper)
		{
			isSuper = false;
			if (objects.TryGetValue(handle, out obj)) return true;
			isSuper = true;
			return supers.TryGetValue(handle, out obj);
		}

		/// <summary>The [Export(selector)] method of type or its nearest base that declares one.</summary>
		internal static MethodInfo FindExport(Type type, string selector)
		{
			if (type == null) return null;
			return exports.GetOrAdd((type, selector), key => {
				const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				for (var t = key.Item1; t != null; t = t.BaseType)
					foreach (var m in t.GetMethods(flags))
						foreach (ExportAttribute e in m.GetCustomAttributes(typeof(ExportAttribute), false))
							if (e.Selector == key.Item2) return m;
				return null;
			});
		}
	}

	/// <summary>
	/// objc_msgSend for the stand-in runtime. Send resolves the receiver handle; a plain handle
	/// starts the search for the [Export(selector)] method at the object's runtime type, a super
	/// handle above the class that declares that method. Arguments given as handles (IntPtr or NativeHandle) become
	/// their registered objects when the parameter is an object type, and numbers become the
	/// parameter's enum, bool or numeric type. A message to the zero handle does nothing and
	/// gives null; an unknown selector throws, as an unrecognized selector does on macOS.
	/// </summary>
	public static class Messaging
	{
		public static object Send(IntPtr receiver, IntPtr selector, params object[] args)
		{
			if (receiver == IntPtr.Zero) return null;
			if (!Runtime.Resolve(receiver, out var obj, out var isSuper))
				throw new ArgumentException("No object is registered under handle 0x" + receiver.ToString("x") + ".", nameof(receiver));
			var name = Selector.GetName(selector)
				?? throw new ArgumentException("No selector is registered under handle 0x" + selector.ToString("x") + ".", nameof(selector));
			var type = obj.GetType();
			var method = Runtime.FindExport(type, name);
			// super means the implementation above the class whose method is sending it.
			if (isSuper && method != null)
				method = Runtime.FindExport(method.DeclaringType.BaseType, name);
			method = method
				?? throw new InvalidOperationException("-[" + type.Name + (isSuper ? " super" : "") + " " + name + "]: unrecognized selector sent to instance 0x" + obj.Handle.Handle.ToString("x"));
			args = args ?? new object[0];
			var ps = method.GetParameters();
			if (ps.Length != args.Length)
				throw new ArgumentException(name + " takes " + ps.Length + " argument(s), " + args.Length + " given.");
			var values = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				values[i] = Convert(args[i], ps[i].ParameterType);
			try {
				return method.Invoke(obj, values);
			} catch (TargetInvocationException e) when (e.InnerException != null) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(arg)) return arg;
			if (arg is NativeHandle nh) arg = nh.Handle;
			if (arg is IntPtr p) {
				if (type == typeof(NativeHandle)) return new NativeHandle(p);
				if (!type.IsValueType) {
					if (p == IntPtr.Zero) return null;
					var o = Runtime.GetNSObject(p) ?? throw new ArgumentException("No object is registered under handle 0x" + p.ToString("x") + ".");
					if (!type.IsInstanceOfType(o)) throw new ArgumentException(o.GetType().Name + " is not a " + type.Name + ".");
					return o;
				}
				arg = p.ToInt64();
			}
			if (type == typeof(IntPtr)) return new IntPtr(System.Convert.ToInt64(arg));
			if (type == typeof(bool)) return System.Convert.ToInt64(arg) != 0;
			if (type.IsEnum) return Enum.ToObject(type, arg);
			if (type == typeof(nfloat)) return (nfloat)System.Convert.ToDouble(arg);
			return System.Convert.ChangeType(arg, type);
		}
	}
}
