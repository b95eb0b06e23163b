using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace MK3SLINK
{
    partial class SerialPortServices
    {
        /// <summary>
        /// A packet read from the Meridian bus: the address byte up to and including the 255 that
        /// ends it.
        /// </summary>
        public class SerialPortServicesPacket
        {
            private readonly byte[] Packet;

            public SerialPortServicesPacket(byte[] Packet)
            {
                this.Packet = Packet;
            }

            public byte[] GetBytes()
            {
                return Packet;
            }

            public static implicit operator SerialPortServicesPacket(MessageEventArgs e)
            {
                return new SerialPortServicesPacket(e.GetBytes());
            }
        }

        /// <summary>
        /// Waits for the next packet addressed to Device. Bytes before the address are skipped and
        /// the packet ends with the next 255. BufferSize is the size the caller expects and only
        /// sizes the buffer. Throws IOException when no whole packet arrives within timeoutMs, and
        /// SerialPortServicesAbortException when Close is called while waiting.
        /// </summary>
        public unsafe MessageEventArgs GetPacket(int BufferSize, int timeoutMs)
        {
            ArrayList Packet = new ArrayList(BufferSize);
            byte[] Buffer = new byte[1];
            uint Results = 0;
            int Start = Environment.TickCount;
            InRead = true;
            try
            {
                while (true)
                {
                    if (Closing)
                    {
                        PurgeComm(m_hFile, PURGE_RXCLEAR | PURGE_RXABORT);
                        CloseHandle(m_hFile);
                        m_hFile = IntPtr.Zero;
                        throw new SerialPortServicesAbortException("Read aborted on " + m_sPort);
                    }
                    fixed (byte* pBuf = &Buffer[0])
                    {
                        if (!ReadFile(m_hFile, pBuf, 1, out Results, null))
                        {
                            throw new IOException("Error in Read from Com Port");
                        }
                    }
                    if (Results == 1)
                    {
                        if (Packet.Count > 0 || Buffer[0] == Device)
                        {
                            Packet.Add(Buffer[0]);
                            if (Buffer[0] == 255)
                            {
                                return new MessageEventArgs((byte[])Packet.ToArray(typeof(byte)), new byte[1]);
                            }
                        }
                    }
                    else
                    {
                        Application.DoEvents();
                    }
                    if (Environment.TickCount - Start > timeoutMs)
                    {
                        throw new IOException("No packet from the Meridian bus on " + m_sPort);
                    }
                }
            }
            finally
            {
                InRead = false;
            }
        }
    }
}
