/*
 * Wraps a Win32 serial port handle, opened and driven through kernel32 P/Invoke calls, and
 * exchanges raw bytes with it. The constructor works out read and write access and appends a colon
 * to the port name. Open then creates the handle, sets read timeouts and applies 9600 baud, 8 data
 * bits, no parity and one stop bit through SetPortSettings, which fills a DCB. BeginRead does one
 * synchronous read and hands any bytes to MessageHandler subscribers in a MessageEventArgs, while
 * Write sends bytes from a caller's buffer. The handle m_hFile is zero while closed: Open refuses
 * to run while it is set, and Close purges input and releases it unless InRead is set.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;



using System.Timers;
using System.Runtime.InteropServices;
using System.Threading;


namespace MK3SLINK
{
    partial class SerialPortServices
    {
        #region "Event Args"

        /// <summary>
        /// Carries one received block to event subscribers, together with a second byte array that
        /// BeginRead fills with a single zero byte.
        /// </summary>
        public class MessageEventArgs : EventArgs
        {
            private readonly byte[] Message;
            private readonly byte[] OldMessage;
            /// <summary>
            /// Becomes true only through the two-argument constructor, so subscribers can tell a
            /// real message from an empty instance.
            /// </summary>
            private bool iHasMessage = false;

            public MessageEventArgs(byte[] Message, byte[] OldMessage)
            {
                this.Message = Message;
                this.OldMessage = OldMessage;
                iHasMessage = true;
            }
            /// <summary>
            /// Leaves both arrays null and HasMessage false, so ToString on such an instance passes
            /// null to the encoder.
            /// </summary>
            public MessageEventArgs()
            {

            }

            public bool HasMessage
            {
                get
                {
                    return iHasMessage;
                }
            }

            /// <summary>
            /// Decodes bytes as ASCII, so any byte above 0x7F comes back as a question mark.
            /// </summary>
            public override string ToString()
            {
                return Encoding.ASCII.GetString(Message);
            }

            public byte[] GetBytes()
            {
                return Message;
            }

            public byte[] GetOldbyte()
            {
                return OldMessage;
            }


        }

        #endregion

        #region "Public"
        /// <summary>
        /// StopBits and Parity are cast straight into the DCB, so their order must match the Win32
        /// codes: One=0, OneAndHalf=1, Two=2 and None=0 through Space=4.
        /// </summary>
        public enum BaudRate { B_9600, };
        public enum FlowControl { None, XOnXOff, Hardware };
        public enum StopBits { One, OneAndHalf, Two };
        public enum Parity { None, Odd, Even, Mark, Space };
        #endregion

        #region "Constants"

        /// <summary>
        /// Flag bits for PurgeComm. Close combines RXCLEAR and RXABORT to drop input and cancel
        /// pending reads.
        /// </summary>
        const uint PURGE_TXABORT = 0x0001;
        const uint PURGE_RXABORT = 0x0002;
        const uint PURGE_TXCLEAR = 0x0004;
        const uint PURGE_RXCLEAR = 0x0008;

        /// <summary>
        /// Function codes for EscapeCommFunction, which raises or lowers a modem line or the break
        /// state.
        /// </summary>
        const uint SETXOFF = 1;
        const uint SETXON = 2;
        const uint SETRTS = 3;
        const uint CLRRTS = 4;
        const uint SETDTR = 5;
        const uint CLRDTR = 6;
        const uint SETBREAK = 8;
        const uint CLRBREAK = 9;

        /// <summary>
        /// Bits returned by GetCommModemStatus, one per modem input line.
        /// </summary>
        const uint MS_CTS_ON = 0x0010;
        const uint MS_DSR_ON = 0x0020;
        const uint MS_RING_ON = 0x0040;
        const uint MS_RLSD_ON = 0x0080;

        /// <summary>
        /// CreateFile values. Open passes 0 rather than FILE_FLAG_OVERLAPPED, so every ReadFile and
        /// WriteFile call here is synchronous.
        /// </summary>
        const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        const uint OPEN_EXISTING = 3;

        const int INVALID_HANDLE_VALUE = -1;
        const uint GENERIC_READ = 0x80000000;
        const uint GENERIC_WRITE = 0x40000000;
        const uint ERROR_SUCCESS = 0;
        const uint ERROR_OPERATION_ABORTED = 995;
        const uint ERROR_IO_PENDING = 997;

        #endregion

        #region "Structs"
        /// <summary>
        /// Matches the Win32 COMMTIMEOUTS layout field for field and is passed by reference to
        /// SetCommTimeouts. All values are milliseconds.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct SerialTimeouts
        {
            public uint ReadIntervalTimeout;
            public uint ReadTotalTimeoutMultiplier;
            public uint ReadTotalTimeoutConstant;
            public uint WriteTotalTimeoutMultiplier;
            public uint WriteTotalTimeoutConstant;

            public SerialTimeouts(uint r1, uint r2, uint r3, uint w1, uint w2)
            {
                ReadIntervalTimeout = r1;
                ReadTotalTimeoutMultiplier = r2;
                ReadTotalTimeoutConstant = r3;
                WriteTotalTimeoutMultiplier = w1;
                WriteTotalTimeoutConstant = w2;
            }

            public override string ToString()
            {
                return "ReadIntervalTimeout: " + ReadIntervalTimeout +
                        "\r\nReadTotalTimeoutMultiplier: " + ReadTotalTimeoutMultiplier +
                        "\r\nReadTotalTimeoutConstant: " + ReadTotalTimeoutConstant +
                        "\r\nWriteTotalTimeoutMultiplier: " + WriteTotalTimeoutMultiplier +
                        "\r\nWriteTotalTimeoutConstant: " + WriteTotalTimeoutConstant +
                        "\r\n";
            }
        }

        /// <summary>
        /// Matches the 28-byte Win32 DCB: 12 bytes of length, baud and flags, three ushorts, eight
        /// single bytes and a trailing ushort. Field order must not change.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct DCB
        {
            public int DCBlength;
            public uint BaudRate;
            /// <summary>
            /// Packs the Win32 bit-field flags. The properties below read and write single fields
            /// inside it.
            /// </summary>
            public uint Flags;

            public ushort wReserved;
            public ushort XonLim;
            public ushort XoffLim;
            public byte ByteSize;
            public byte Parity;
            public byte StopBits;
            public sbyte XonChar;
            public sbyte XoffChar;
            public sbyte ErrorChar;
            public sbyte EofChar;
            public sbyte EvtChar;
            public ushort wReserved1;

            /// <summary>
            /// Each setter clears its field's bits and ORs in value shifted into place. Because
            /// value is not masked, it must fit the field's width, or the extra bits land in the
            /// next flag.
            /// </summary>
            public uint fBinary
            {
                get { return Flags & 0x00000001; }
                set { Flags = (Flags & 0xFFFFFFFE) | (value << 0); }
            }
            public uint fParity
            {
                get { return (Flags & 0x00000002) >> 1; }
                set { Flags = (Flags & 0xFFFFFFFD) | (value << 1); }
            }
            public uint fOutxCtsFlow
            {
                get { return (Flags & 0x00000004) >> 2; }
                set { Flags = (Flags & 0xFFFFFFFB) | (value << 2); }
            }
            public uint fOutxDsrFlow
            {
                get { return (Flags & 0x00000008) >> 3; }
                set { Flags = (Flags & 0xFFFFFFF7) | (value << 3); }
            }
            /// <summary>
            /// A two-bit field at bits 4–5. For example, setting 1 leaves Flags with 0x10 in that
            /// range.
            /// </summary>
            public uint fDtrControl
            {
                get { return (Flags & 0x00000030) >> 4; }
                set { Flags = (Flags & 0xFFFFFFCF) | (value << 4); }
            }
            public uint fDsrSensitivity
            {
                get { return (Flags & 0x00000040) >> 6; }
                set { Flags = (Flags & 0xFFFFFFBF) | (value << 6); }
            }
            public uint fTXContinueOnXoff
            {
                get { return (Flags & 0x00000080) >> 7; }
                set { Flags = (Flags & 0xFFFFFF7F) | (value << 7); }
            }
            public uint fOutX
            {
                get { return (Flags & 0x00000100) >> 8; }
                set { Flags = (Flags & 0xFFFFFEFF) | (value << 8); }
            }
            public uint fInX
            {
                get { return (Flags & 0x00000200) >> 9; }
                set { Flags = (Flags & 0xFFFFFDFF) | (value << 9); }
            }
            public uint fErrorChar
            {
                get { return (Flags & 0x00000400) >> 10; }
                set { Flags = (Flags & 0xFFFFFBFF) | (value << 10); }
            }
            public uint fNull
            {
                get { return (Flags & 0x00000800) >> 11; }
                set { Flags = (Flags & 0xFFFFF7FF) | (value << 11); }
            }
            /// <summary>
            /// A two-bit field at bits 12–13. Setting 2, as SetPortSettings does for hardware flow,
            /// puts 0x2000 into Flags.
            /// </summary>
            public uint fRtsControl
            {
                get { return (Flags & 0x00003000) >> 12; }
                set { Flags = (Flags & 0xFFFFCFFF) | (value << 12); }
            }
            public uint fAbortOnError
            {
                get { return (Flags & 0x00004000) >> 14; }
                set { Flags = (Flags & 0xFFFFBFFF) | (value << 14); }
            }

            public override string ToString()
            {
                return "DCBlength: " + DCBlength +
                        "\r\nBaudRate: " + BaudRate +
                        "\r\nfBinary: " + fBinary +
                        "\r\nfParity: " + fParity +
                        "\r\nfOutxCtsFlow: " + fOutxCtsFlow +
                        "\r\nfOutxDsrFlow: " + fOutxDsrFlow +
                        "\r\nfDtrControl: " + fDtrControl +
                        "\r\nfDsrSensitivity: " + fDsrSensitivity +
                        "\r\nfTXContinueOnXoff: " + fTXContinueOnXoff +
                        "\r\nfOutX: " + fOutX +
                        "\r\nfInX: " + fInX +
                        "\r\nfErrorChar: " + fErrorChar +
                        "\r\nfNull: " + fNull +
                        "\r\nfRtsControl: " + fRtsControl +
                        "\r\nfAbortOnError: " + fAbortOnError +
                        "\r\nXonLim: " + XonLim +
                        "\r\nXoffLim: " + XoffLim +
                        "\r\nByteSize: " + ByteSize +
                        "\r\nParity: " + Parity +
                        "\r\nStopBits: " + StopBits +
                        "\r\nXonChar: " + XonChar +
                        "\r\nXoffChar: " + XoffChar +
                        "\r\nEofChar: " + EofChar +
                        "\r\nEvtChar: " + EvtChar +
                        "\r\n";
            }
        }

        #endregion


        /// <summary>
        /// State kept for the one port this instance owns: its name, the access mode it was asked
        /// for, and the native handle.
        /// </summary>
        String m_sPort;
        Boolean m_bRead;
        Boolean m_bWrite;
        IntPtr m_hFile = IntPtr.Zero;
        /// <summary>
        /// Set when Write starts and cleared only after WriteFile succeeds, so it stays true after
        /// a failed write.
        /// </summary>
        bool M_ReqWrite = false;



        #region "P/Invokes"

        /// <summary>
        /// The ANSI entry point is bound, so the port name is marshalled as an 8-bit string.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFileA", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr CreateFile(string filename,
            uint access, uint sharemode,
            uint security_attributes, uint creation,
            uint flags, uint template);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        /// <summary>
        /// Takes a raw pointer, so callers must pin the buffer with fixed for the length of the
        /// call.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private unsafe static extern bool ReadFile(IntPtr hFile,
            byte* lpBuffer, uint nNumberOfBytesToRead,
            out uint lpNumberOfBytesRead, NativeOverlapped* lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private unsafe static extern bool WriteFile(IntPtr hFile,
            byte* lpBuffer, uint nNumberOfBytesToWrite,
            out uint lpNumberOfBytesWritten, NativeOverlapped* lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetCommTimeouts(IntPtr hFile,
            ref SerialTimeouts lpCommTimeouts);

        [DllImport("kernel32.dll", SetLastError = true)]
        unsafe private static extern bool
          SetCommState(IntPtr hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        unsafe private static extern bool GetCommState(IntPtr hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        unsafe private static extern bool BuildCommDCB(string def, ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern int GetLastError();

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FlushFileBuffers(IntPtr hFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool PurgeComm(IntPtr hFile, uint dwFlags);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool EscapeCommFunction(IntPtr hFile, uint dwFunc);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetCommModemStatus(IntPtr hFile, out uint modemStat);

        /// <summary>
        /// Raised synchronously by OnMessage on whichever thread called BeginRead.
        /// </summary>
        public event MessageEventHandler MessageHandler;
        public delegate void MessageEventHandler(object sender, MessageEventArgs e);
        protected virtual void OnMessage(MessageEventArgs e)
        {
            if (MessageHandler != null) MessageHandler(this, e);
        }
        #endregion
        #region "Class Accessors"
        public String Port
        {
            get { return m_sPort; }
        }
        #endregion



        byte Device = 0;

        /// <summary>
        /// Set to a 10000 ms interval. Open attaches the handler that throws, and no shown code
        /// starts the timer.
        /// </summary>
        private System.Timers.Timer Timer1 = new System.Timers.Timer(10000);

        /// <summary>
        /// Set by Close so that a read still in progress knows the port is being shut down.
        /// </summary>
        bool Closing = false;
        // definitions for InRead
        bool InRead = false;
        /// <summary>
        /// Open runs inside the constructor, so a missing or busy port makes construction itself
        /// throw FileNotFoundException.
        /// </summary>
        public SerialPortServices(String port, FileAccess access, byte Device)
        {
            m_bRead = ((access & FileAccess.Read) != 0);
            m_bWrite = ((access & FileAccess.Write) != 0);
            // Turns a name such as COM1 into COM1: before it reaches CreateFile.
            if (!port.EndsWith(":"))
                port += ":";

            Open(port);
            this.Device = Device;

        }
        //specify event handler to be attached to timer object
        public static void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            throw new Exception("The Meridian Bus was not Present");
        }
        /// <summary>
        /// Builds a fresh DCB rather than changing the current one with GetCommState, so every
        /// field not set here goes to the device as zero. Returns SetCommState's result instead of
        /// throwing.
        /// </summary>
        public unsafe bool SetPortSettings(UInt32 baudrate, FlowControl flowControl,
            Parity parity, byte databits, StopBits stopbits, int TimeOutSeconds)
        {
            DCB dcb = new DCB();

            // sizeof on the struct needs this unsafe context and gives 28 with Pack=4.
            dcb.DCBlength = sizeof(DCB);
            dcb.BaudRate = baudrate; // current baud rate

            dcb.ByteSize = databits;

            dcb.StopBits = (byte)stopbits;
            dcb.Parity = (byte)parity;

            // Parity checking is switched on for every mode other than None.
            dcb.fParity = (byte)(parity > Parity.None ? 1 : 0);

            dcb.fBinary = 1; // must always be 1, binary data transfer

            dcb.fDtrControl = 1; // dtr flow control type

            // Hardware flow turns on CTS output handshaking and abort-on-error. XOnXOff turns on
            // software flow in both directions. None leaves all of them off.
            dcb.fAbortOnError = (byte)(flowControl == FlowControl.Hardware ? 1 : 0);
            dcb.fOutxCtsFlow = (byte)(flowControl == FlowControl.Hardware ? 1 : 0);

            dcb.fInX = (byte)(flowControl == FlowControl.XOnXOff ? 1 : 0);
            dcb.fOutX = (byte)(flowControl == FlowControl.XOnXOff ? 1 : 0);
            // RTS follows CTS: handshake (2) under hardware flow, otherwise held on (1).
            dcb.fRtsControl = (dcb.fOutxCtsFlow == 1) ? (byte)2 : (byte)1; // RTS flow control
            dcb.fTXContinueOnXoff = 1;
            // Software flow sends XOFF once only 512 bytes of input buffer are free, and XON again
            // when the queued input falls to 2048 bytes.
            dcb.XonLim = 2048;
            dcb.XoffLim = 512;


            // ASCII DC1 and DC3, the usual XON and XOFF characters.
            dcb.XonChar = 0x11;
            dcb.XoffChar = 0x13;

            return SetCommState(m_hFile, ref dcb);
        }

        /// <summary>
        /// The handle is opened with share mode 0, which gives exclusive access, and OPEN_EXISTING,
        /// so a port that doesn't exist fails instead of being created.
        /// </summary>
        public void Open(String port)
        {
       
            if (m_hFile != IntPtr.Zero)
            {
                throw new IOException("Stream already opened.");
            }
            this.m_sPort = port;
            m_hFile = CreateFile(port, (m_bRead ? GENERIC_READ : 0) | (m_bWrite ? GENERIC_WRITE : 0), 0, 0, OPEN_EXISTING, 0, 0);

            // m_hFile is reset to zero before the throw, so a later Open is not refused with the
            // already-opened error.
            if (m_hFile.ToInt32() == INVALID_HANDLE_VALUE)
            {
                m_hFile = IntPtr.Zero;
                throw new FileNotFoundException("Unable to open " + port);
            }

            // Reads get a total constant of 2 ms with no per-byte multiplier. Write timeouts are
            // all zero, which means writes have no total timeout.
            SerialTimeouts serialTimeouts = new SerialTimeouts(UInt32.MaxValue, 0, 2, 0, 0);
            SetCommTimeouts(m_hFile, ref serialTimeouts);
            // The results of both the timeout and settings calls are ignored, so a failed
            // configuration does not stop Open.
            SetPortSettings(9600, FlowControl.None, Parity.None, 8, StopBits.One, 6);

            Timer1.Elapsed += new ElapsedEventHandler(OnTimedEvent);

            // Forces write access on whatever mode the constructor was given, which also releases
            // the wait loop in Write.
            m_bWrite = true;
        }
        public bool IsReading
        {
            get
            {
                return this.InRead;
            }

        }

        /// <summary>
        /// Returns true on every path, even when the handle stays open because InRead is set.
        /// </summary>
        public bool Close()
        {
            Closing = true;
            // if there is no outstanding read then close the file
            // if there .. it will be closed by the read routine
            if (!InRead)
            {
                // Pending input is discarded before the handle is released. Output is not purged.
                // The handle is forgotten once closed, so a second Close, or a read or write after
                // it, can't reach another file that was given the same handle.
                PurgeComm(m_hFile, PURGE_RXCLEAR | PURGE_RXABORT);
                CloseHandle(m_hFile);
                m_hFile = IntPtr.Zero;
            }
            return true;
        }

        /// <summary>
        /// FlushFileBuffers pushes pending output to the device. Received data is not cleared here;
        /// Close purges that.
        /// </summary>
        public void ClearComBuffer()
        {
            FlushFileBuffers(m_hFile);

        }

        /// <summary>
        /// Forwards to the two-argument overload with 1000 as the second argument.
        /// </summary>
        public MessageEventArgs GetPacket(int BufferSize)
        {
            return GetPacket(BufferSize, 1000);
        }


        /// <summary>
        /// Reads up to Length bytes and returns nothing. Results reach the caller only through
        /// MessageHandler, so subscribe before calling.
        /// </summary>
        public unsafe void BeginRead(uint Length)
        {

            // A zero Length still gets a one-byte array, so &Buffer[0] below can be pinned.
            // ReadFile is then asked for zero bytes.
            byte[] Buffer = new byte[Length > 0 ? Length : 1];
            uint Results = 0;
            fixed (byte* pBuf = &Buffer[0])
            {
                if (!ReadFile(m_hFile, pBuf, Length, out Results, null))
                {
                    // Under the timeouts set in Open, a failed read is an error unless it reports
                    // pending I/O. Any other error code becomes an IOException.
                    if (Marshal.GetLastWin32Error() != ERROR_IO_PENDING)
                    {
                        throw new IOException("Error in Read from Com Port");
                    }
                }
                else
                {
                    // With the 2 ms timeout a read can return fewer bytes than asked for: the event
                    // carries the bytes that came. A read of nothing raises none.
                    if (Results > 0)
                    {
                        Array.Resize(ref Buffer, (int)Results);
                        OnMessage(new MessageEventArgs(Buffer, new byte[1]));
                    }
                }
            }
        }


        /// <summary>
        /// Writes Length bytes starting at buffer[offset] and returns the count WriteFile reports.
        /// </summary>
        public unsafe uint Write(byte[] buffer, uint offset, uint Length)
        {
            uint Results = 0;


            M_ReqWrite = true;


            // Spins until m_bWrite is true. After Open it is already true, so the loop exits at
            // once.
            do { } while (m_bWrite == false);

            // Pinning &buffer[offset] requires offset to be within the array, and the native call
            // reads Length bytes from there without any bounds check, so offset+Length must not
            // pass the array's end.
            fixed (byte* pBuf = &buffer[offset])
            {
                if (!WriteFile(m_hFile, pBuf, Length, out Results, null))
                {
                    if (Marshal.GetLastWin32Error() != ERROR_IO_PENDING)
                    {
                        throw new IOException("Error in Write to Com Port");
                    }
                }
                else
                {
                    M_ReqWrite = false;
                }
            }
            // On a pending result Results keeps whatever WriteFile stored, which may be less than
            // Length.
            return Results;
        }

        /// <summary>
        /// An ApplicationException subtype that carries only a message.
        /// </summary>
        public class SerialPortServicesAbortException : System.ApplicationException
        {
            public SerialPortServicesAbortException(
                string message)
                : base(message)
            { }
        }

    }
}
