/*
 * Tracks connection progress for the shared controller: whether a handshake succeeded and base
 * info was read. IsConniction also needs the controller's port to be open.
 */
namespace GALLATIA.Devices
{
    public class DeviceInfosStatus
    {
        public bool HandShakedComplete { get; set; }

        public bool BaseInfoFilled { get; internal set; }

        public bool IsConniction
        {
            get
            {
                return HandShakedComplete && DeviceController.Instence.PortIsOpen;
            }
        }

        internal void Reset()
        {
            HandShakedComplete = false;
            BaseInfoFilled = false;
        }
    }
}
