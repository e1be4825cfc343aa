/*
 * Declares COM interop types: delegates for monitoring and USB-monitor event callbacks, a dispatch
 * interface with one change notification, and structs that mirror a remotable handle's memory
 * layout. Each delegate takes either no arguments or a timestamp followed by a raw byte array or
 * vendor request fields. No logic runs here; the types only describe shapes for the runtime
 * marshaler.
 */
namespace Interop.brameNex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IMonitoringEvents_OnUrbEventHandler([In] System.DateTime time,[In] byte[] array);

    [ComVisible(false)]
    public delegate void _IMonitoringEvents_OnVendorDeviceEventHandler([In] System.DateTime time,[In] byte RequestTypeReservedBits,[In] byte Request,[In] ushort Value,[In] ushort Index);

    [ComVisible(false)]
    public delegate void _IMonitoringEvents_OnVendorEndpointEventHandler([In] System.DateTime time,[In] byte RequestTypeReservedBits,[In] byte Request,[In] ushort Value,[In] ushort Index);

    [ComVisible(false)]
    public delegate void _IMonitoringEvents_OnVendorInterfaceEventHandler([In] System.DateTime time,[In] byte RequestTypeReservedBits,[In] byte Request,[In] ushort Value,[In] ushort Index);

    [ComVisible(false)]
    public delegate void _IMonitoringEvents_OnVendorOtherEventHandler([In] System.DateTime time,[In] byte RequestTypeReservedBits,[In] byte Request,[In] ushort Value,[In] ushort Index);

    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("55811DE6-D6C4-40B8-BA8D-A18D4D63DBC8")]
    [ComImport()]
    public interface _IUsbMonitorEvents
    {
        
        /// <summary>
        /// Callers invoke this through IDispatch by dispatch id 1; as a ComImport member it has no
        /// managed body.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnChange();
    }

    [ComVisible(false)]
    public delegate void _IUsbMonitorEvents_OnChangeEventHandler();

    /// <summary>
    /// With sequential layout and Pack=4, fContext sits at offset 0 and u at offset 4, making 8
    /// bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct _RemotableHandle
    {
        
        /// int
        public int fContext;
        
        /// __MIDL_IWinTypes_0009
        public __MIDL_IWinTypes_0009 u;
    }

    /// <summary>
    /// Both fields share offset 0, so writing one overwrites the other.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Pack=4)]
    public struct __MIDL_IWinTypes_0009
    {
        
        /// int
        [FieldOffset(0)]
        public int hInproc;
        
        /// int
        [FieldOffset(0)]
        public int hRemote;
    }
}
