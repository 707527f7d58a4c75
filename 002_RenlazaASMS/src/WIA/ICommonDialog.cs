/*
 * Declares a COM-imported WIA dialog interface with two methods: choosing a device and running a
 * transfer for an Item. TypeIdentifier marks it as an embedded, type-equivalent interop type
 * matched by its Guid.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace WIA
{
	/// <summary>
	/// ComImport with this Guid binds the interface to the existing COM interface of that id.
	/// </summary>
	[ComImport]
	[TypeIdentifier]
	[Guid("B4760F13-D9F3-4DF8-94B5-D225F86EE9A1")]
	public interface ICommonDialog
	{
		/// <summary>
		/// Called by dispatch id 3. DeviceType defaults to UnspecifiedDeviceType, and
		/// AlwaysSelectDevice and CancelError default to false. The result is marshalled as a COM
		/// interface and exposed as Device.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[DispId(3)]
		Device ShowSelectDevice([In][Optional][DefaultParameterValue(WiaDeviceType.UnspecifiedDeviceType)] WiaDeviceType DeviceType, [In][Optional][DefaultParameterValue(false)] bool AlwaysSelectDevice, [In][Optional][DefaultParameterValue(false)] bool CancelError);

		/// <summary>
		/// Called by dispatch id 7. Item is marshalled as a COM interface and FormatID as a BSTR
		/// with a default GUID string. The object result is marshalled as a VARIANT.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Struct)]
		[DispId(7)]
		object ShowTransfer([In][MarshalAs(UnmanagedType.Interface)] Item Item, [In][Optional][DefaultParameterValue("{00000000-0000-0000-0000-000000000000}")][MarshalAs(UnmanagedType.BStr)] string FormatID, [In][Optional][DefaultParameterValue(false)] bool CancelError);
	}
}
