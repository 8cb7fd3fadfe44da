/*
 * Drives the load and unload lifecycle of a mixed managed and native module, and declares the
 * native entry points it uses for runtime exit, C++ string storage, character tests and memory.
 * RunNativeStartup stores a failure message in a GC handle kept inside the LanguageSupport
 * instance, counts the domain in the shared AppDomainCount and runs InitializeModule. On failure
 * it undoes the count through HandleStartupFailure and rethrows with the stored message.
 * OnAppDomainUnload and OnProcessExit run the exit callbacks and shut down native state once the
 * last domain leaves. A reference-counted handle in NativeHandle must exist before the
 * _initatexit_* methods allocate their exit-callback lists.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using CrtImplementationDetails;
using NativeStandard;

internal partial class Module1
{
	/// <summary>
	/// Swapped to 1 by Interlocked.Exchange in OnAppDomainUnload, so the unload work runs at most
	/// once until ResetExitCallbackGuard puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitCallbackGuard;

	/// <summary>
	/// This and the other Progress.State fields are returned to Progress_not_started by their
	/// Reset* methods; nothing in this class advances them.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State AppDomainState;

	[FixedAddressValueType]
	internal static bool ExitPending;

	[FixedAddressValueType]
	internal static Progress.State UnloadState;

	/// <summary>
	/// OnAppDomainUnload does nothing while this is 0, so ResetExitEnabled turns the unload path
	/// off.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitEnabled;

	[FixedAddressValueType]
	internal static Progress.State InitState;

	[FixedAddressValueType]
	internal static Progress.State RegisterState;

	/// <summary>
	/// Capacity of the per-domain exit list: 32 entries filling the 128 bytes allocated in
	/// _initatexit_app_domain, which is 4 bytes per function pointer.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;

	/// <summary>
	/// The begin and end pointers hold encoded values from _encode_pointer; right after
	/// _initatexit_app_domain they are equal, which means the list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value of the shared handle object; null means no handle, and
	/// GetNativeHandleValue turns it back into a boxed GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* NativeHandle;

	/// <summary>
	/// Number of outstanding EnsureNativeHandle calls; ReleaseNativeHandleRef frees the handle when
	/// this drops to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int StartupRefCount;

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void __security_init_cookie();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void Sleep(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowModuleLoadException(string p0, Exception p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowModuleLoadException(string p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ReportModuleLoadFailure();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void ThrowNestedModuleLoadException(Exception p0, Exception p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void RegisterModuleUninitializer(EventHandler p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void _cexit();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void terminate();

	/// <summary>
	/// ThisCall passes the first NativeStorage pointer as the C++ this pointer, so p0 is the object
	/// being built or used and the return value is that object.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* ConstructStorage(NativeStorage* p0, NativeStorage* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void DestroyStorage(NativeStorage* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static sbyte* GetStorageCString(NativeStorage* p0);

	/// <summary>
	/// The @ prefix lets the C# keyword new serve as the method name.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* @new(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void delete(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void FreeMemory(void* p0);

	/// <summary>
	/// Used by the _initatexit_* methods to store list pointers in encoded form; _decode_pointer
	/// reverses it, and _encoded_null gives the encoded form of null.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _encode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _decode_pointer(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* _encoded_null();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* ConstructStorage(NativeStorage* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* ConstructStorage(NativeStorage* p0, sbyte* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* AssignStorage(NativeStorage* p0, sbyte* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* AppendStorage(NativeStorage* p0, NativeStorage* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* AppendStorage(NativeStorage* p0, sbyte* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* AppendStorage(NativeStorage* p0, sbyte p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static uint GetStorageLength(NativeStorage* p0);

	/// <summary>
	/// These C runtime character tests take the character as an int and return nonzero for true
	/// rather than a bool.
	/// </summary>
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isxdigit(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int toupper(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isdigit(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isalpha(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int tolower(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isalnum(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static int atoi(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static int isspace(int p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static void* AllocateMemory(uint p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static NativeStorage* ConstructStorage(NativeStorage* p0, sbyte* p1, uint p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe extern static sbyte* GetStorageData(NativeStorage* p0);

	/// <summary>
	/// Returns false only when __native_dllmain_reason is 0 or 1 and __native_vcclrit_reason is
	/// uint.MaxValue; for example, reasons 1 and MaxValue give false, while a dllmain reason of
	/// MaxValue or 2 gives true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeDllMainPending()
	{
		// uint.MaxValue marks a reason that was never recorded, so an unrecorded dllmain reason
		// returns true at once.
		int num = ((__native_dllmain_reason != uint.MaxValue) ? 1 : 0);
		if ((byte)num == 0)
		{
			return true;
		}
		num = ((__native_vcclrit_reason != uint.MaxValue) ? 1 : 0);
		if ((byte)num != 0)
		{
			return true;
		}
		// Only the values 0 and 1 count as expected here; any other recorded value returns true.
		num = ((__native_dllmain_reason != 1 && __native_dllmain_reason != 0) ? 1 : 0);
		return ((byte)num != 0) ? true : false;
	}

	/// <summary>
	/// Ignores the cookie and always returns 0.
	/// </summary>
	internal unsafe static int ReturnZeroCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool CanInitDefaultAppDomain()
	{
		// True when a native module exists but is not yet initialized, or when per-process state
		// exists, is not initialized and native startup is still __uninitialized.
		return ((HasNativeModule() && !NativeInitialized) || (HasPerProcess() && !PerProcessInitialized && __native_startup_state == __enative_startup_state.__uninitialized)) ? true : false;
	}

	internal static void ResetExitEnabled()
	{
		ExitEnabled = 0;
	}

	internal static void ResetExitCallbackGuard()
	{
		ExitCallbackGuard = 0;
	}

	internal static void ClearExitPending()
	{
		ExitPending = false;
	}

	internal static void ResetInitState()
	{
		InitState = Progress.State.Progress_not_started;
	}

	internal static void ResetUnloadState()
	{
		UnloadState = Progress.State.Progress_not_started;
	}

	internal static void ResetRegisterState()
	{
		RegisterState = Progress.State.Progress_not_started;
	}

	internal static void ResetAppDomainState()
	{
		AppDomainState = Progress.State.Progress_not_started;
	}

	internal unsafe static void ReportAppDomainInitFailure(LanguageSupport* instance)
	{
		// Sets the message before the call so an exception from InitializeDefaultAppDomain is
		// reported with this text when a caller reads it back through GetHandleMessage; it
		// replaces any earlier message.
		SetHandleMessage((NativeHandleRef*)instance, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomain();
	}

	[DebuggerStepThrough]
	internal unsafe static void ReportUnloadRegistrationFailure(LanguageSupport* instance)
	{
		// Sets the message first, then hooks OnAppDomainUnload as the handler run when the domain
		// unloads.
		SetHandleMessage((NativeHandleRef*)instance, "The C++ module failed to load during registration for the unload events.\n");
		RegisterModuleUninitializer(OnAppDomainUnload);
	}

	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the process exit callbacks and clears the init flags; _cexit runs only if this module
	/// started the native runtime, and the startup state then goes back to __uninitialized so a
	/// later start can run again. The cookie is ignored and the result is always 0.
	/// </summary>
	internal unsafe static int OnProcessExit(void* cookie)
	{
		_exit_callback();
		NativeInitialized = false;
		if (StartedNativeRuntime)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			StartedNativeRuntime = false;
		}
		PerProcessInitialized = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal static void OnAppDomainUnload(object source, EventArgs arguments)
	{
		// Exchange returns the old value, so only the first caller after the guard was reset sees
		// 0 and proceeds; ExitEnabled must also be nonzero.
		if (ExitEnabled != 0 && Interlocked.Exchange(ref ExitCallbackGuard, 1) == 0)
		{
			// The last-domain test is taken before the callbacks run; for example, a count going
			// from 1 to 0 makes this domain run ShutdownProcessNative after its own callbacks.
			bool flag = Interlocked.Decrement(ref AppDomainCount) == 0;
			_app_exit_callback();
			if (flag)
			{
				ShutdownProcessNative();
			}
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void HandleStartupFailure(LanguageSupport* instance, Exception innerException)
	{
		try
		{
			bool flag = Interlocked.Decrement(ref AppDomainCount) == 0;
			RunAppExitCallback();
			if (flag)
			{
				ShutdownProcessNative();
			}
		}
		catch (Exception originalException)
		{
			ThrowNestedModuleLoadException(innerException, originalException);
		}
		catch
		{
			ThrowNestedModuleLoadException(innerException, null);
		}
	}

	[DebuggerStepThrough]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void RunNativeStartup(LanguageSupport* instance)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// The generic message is stored first so any failure below, including one in
			// InitializeModule, can be reported with at least this text.
			SetHandleMessage((NativeHandleRef*)instance, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment sits in a finally block inside a constrained region, so an
			// asynchronous abort cannot split the increment from setting flag.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref AppDomainCount);
				flag = true;
			}
			InitializeModule(instance);
		}
		catch (Exception innerException)
		{
			// flag is true only if the count was raised, so the decrement in HandleStartupFailure
			// runs only when there is something to undo.
			if (flag)
			{
				HandleStartupFailure(instance, innerException);
			}
			// Raised after cleanup, carrying whatever message the handle holds at this point,
			// which later steps may have replaced.
			ThrowModuleLoadException(GetHandleMessage((NativeHandleRef*)instance), innerException);
		}
		catch
		{
			if (flag)
			{
				HandleStartupFailure(instance, null);
			}
			ThrowModuleLoadException(GetHandleMessage((NativeHandleRef*)instance), null);
		}
	}

	/// <summary>
	/// Gives the instance a GC handle with a null target; this must happen before SetHandleMessage
	/// or GetHandleMessage read that handle.
	/// </summary>
	internal unsafe static LanguageSupport* CreateNativeHandle(LanguageSupport* instance)
	{
		AllocateGCHandle((NativeHandleRef*)instance);
		return instance;
	}

	internal unsafe static void ReleaseNativeHandle(LanguageSupport* instance)
	{
		FreeGCHandle((NativeHandleRef*)instance);
	}

	[DebuggerStepThrough]
	internal unsafe static NativeHandleRef* AllocateGCHandle(NativeHandleRef* instance)
	{
		IntPtr intPtr = (IntPtr)GCHandle.Alloc(null);
		*(int*)instance = (int)intPtr.ToPointer();
		return instance;
	}

	[DebuggerStepThrough]
	internal unsafe static void FreeGCHandle(NativeHandleRef* instance)
	{
		// After freeing, the stored value is zeroed so the instance no longer refers to the
		// released handle.
		IntPtr intPtr = new IntPtr(*(int*)instance);
		((GCHandle)intPtr).Free();
		*(int*)instance = 0;
	}

	[DebuggerStepThrough]
	internal unsafe static NativeHandleRef* SetHandleMessage(NativeHandleRef* instance, string message)
	{
		// Replaces the handle target with the message and returns the same instance so calls can
		// be chained.
		IntPtr intPtr = new IntPtr(*(int*)instance);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Target = message;
		return instance;
	}

	/// <summary>
	/// Returns the current target cast to string, which is null if no message was ever set.
	/// </summary>
	internal unsafe static string GetHandleMessage(NativeHandleRef* instance)
	{
		IntPtr intPtr = new IntPtr(*(int*)instance);
		GCHandle gCHandle = (GCHandle)intPtr;
		return (string)gCHandle.Target;
	}

	[DebuggerStepThrough]
	internal unsafe static ValueType GetNativeHandleValue()
	{
		if (NativeHandle != null)
		{
			IntPtr value = new IntPtr(NativeHandle);
			return (ValueType)GCHandle.FromIntPtr(value);
		}
		return null;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool IsNativeHandleSet()
	{
		// True when GetNativeHandleObject returns a non-null object.
		int num = ((GetNativeHandleObject() != null) ? 1 : 0);
		return (byte)num != 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void EnsureNativeHandle()
	{
		if (!IsNativeHandleSet())
		{
			object value = new object();
			NativeHandle = null;
			SetNativeHandle(value);
			StartupRefCount = 0;
		}
		StartupRefCount = (int)((uint)StartupRefCount + 1u);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	[DebuggerStepThrough]
	internal static bool EnsureNativeHandleAndCheck()
	{
		EnsureNativeHandle();
		return IsNativeHandleSet();
	}

	[DebuggerStepThrough]
	internal static void ReleaseNativeHandleRef()
	{
		StartupRefCount = (int)((uint)StartupRefCount - 1u);
		if (StartupRefCount == 0)
		{
			FreeNativeHandle();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (EnsureNativeHandleAndCheck() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			OnExitBegin = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			OnExitEnd = OnExitBegin;
			ExitListSize = 32u;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (EnsureNativeHandleAndCheck() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(ThisModule).Module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(void*)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}

}
