/*
 * Serial port settings with nothing added; DeviceController.Init takes this type.
 */
using SerialPortsUtils;

namespace GALLATIA.Devices
{
    public class DeviceSetting : SerialPortSetting
    {
    }
}
