/*
 * Declares the WIA device-type enum as an embedded interop type identified by scope and name. Its
 * members take the implicit values 0 to 3 in declared order.
 */
using System;
using System.Runtime.InteropServices;
namespace WIA
{
	[Guid("E1FCB780-C848-4076-9637-7609156F47A2")]
	[TypeIdentifier("94a0e92d-43c0-494e-ac29-fd45948a5221", "WIA.WiaDeviceType")]
	public enum WiaDeviceType
	{
		/// <summary>
		/// Value 0, the default DeviceType of ICommonDialog.ShowSelectDevice.
		/// </summary>
		UnspecifiedDeviceType,
		ScannerDeviceType,
		CameraDeviceType,
		VideoDeviceType
	}
}
