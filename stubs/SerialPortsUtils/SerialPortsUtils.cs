// Stand-in for the serial helper library SerialPortsUtils, which cannot be had here: a small
// working replacement over System.IO.Ports.SerialPort, with only the members GALLATIA calls.
using System;
using System.IO.Ports;
using SerialPortsUtils.Analyzers;
using SerialPortsUtils.Exceptions;

namespace SerialPortsUtils
{
    public class SerialPortSetting
    {
        public string PortName { get; set; }

        public int BaudRate { get; set; } = 9600;

        /// <summary>
        /// Read timeout in milliseconds, applied at every read.
        /// </summary>
        public int ReadTimeOut { get; set; } = 1000;
    }
}

namespace SerialPortsUtils.Analyzers
{
    public enum AnalyzerResultStatus
    {
        None,
        Finsh,
        Error
    }

    /// <summary>
    /// Assembles a packet from the chunks of bytes that a port delivers.
    /// </summary>
    public interface IAnalyzer<TPacket>
    {
        AnalyzerResultStatus Analyzing(byte[] data, out TPacket packet);

        void Reset();
    }
}

namespace SerialPortsUtils.Exceptions
{
    public class ReadErrorDataException : Exception
    {
        public ReadErrorDataException(string message) : base(message)
        {
        }
    }
}

namespace SerialPortsUtils.SerialPortAgent
{
    /// <summary>
    /// Writes a frame and blocks until the analyzer assembles the reply.
    /// </summary>
    public class SerialPortSyncModeAgent
    {
        private SerialPort port;

        public SerialPortSetting Setting { get; private set; }

        public bool PortIsOpen
        {
            get { return port != null && port.IsOpen; }
        }

        protected SerialPortSyncModeAgent()
        {
        }

        public void Init(SerialPortSetting setting)
        {
            Setting = setting;
        }

        public void ChangePort(string portName)
        {
            Setting.PortName = portName;
        }

        /// <summary>
        /// Opens the port named in Setting; false when it cannot be opened.
        /// </summary>
        public bool OpenPort()
        {
            if (PortIsOpen)
                port.Close();
            try
            {
                port = new SerialPort(Setting.PortName, Setting.BaudRate);
                port.Open();
                return true;
            }
            catch (Exception)
            {
                port = null;
                return false;
            }
        }

        public virtual void ClosePort()
        {
            if (port != null)
                port.Close();
            port = null;
        }

        public TPacket WriteAndRead<TPacket>(byte[] raw, IAnalyzer<TPacket> analyzer)
        {
            if (!PortIsOpen)
                throw new InvalidOperationException("The port is not open.");
            port.Write(raw, 0, raw.Length);
            return Read(analyzer);
        }

        /// <summary>
        /// Feeds each chunk of received bytes to the analyzer until it gives a packet; throws
        /// TimeoutException when nothing comes within ReadTimeOut, and ReadErrorDataException when
        /// the analyzer refuses the bytes.
        /// </summary>
        public virtual TPacket Read<TPacket>(IAnalyzer<TPacket> analyzer)
        {
            var buffer = new byte[256];
            while (true)
            {
                port.ReadTimeout = Setting.ReadTimeOut;
                var count = port.Read(buffer, 0, buffer.Length);
                var chunk = new byte[count];
                Array.Copy(buffer, chunk, count);
                switch (analyzer.Analyzing(chunk, out TPacket packet))
                {
                    case AnalyzerResultStatus.Finsh:
                        return packet;
                    case AnalyzerResultStatus.Error:
                        throw new ReadErrorDataException("The received bytes do not form a valid packet.");
                }
            }
        }
    }
}
