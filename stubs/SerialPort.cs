// Stand-in for System.IO.Ports.SerialPort, whose Mono build cannot open a pseudo-terminal and never raises
// DataReceived. Compiled into the program where it is not Windows (see the .csproj); there it takes the
// place of System.dll's class (warning CS0436). Only the members that mainform calls: PortName is opened
// as a device path, as Mono does ("COM3" is the file COM3 in the working folder), and a background reader
// waits on it with poll(2), so Close stops the reader before the device is closed.
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.IO.Ports
{
    public class SerialPort : Component
    {
        private const int O_RDWR = 2;
        private const int O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd
        {
            public int fd;
            public short events;
            public short revents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string pathname, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int fd);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern int poll(ref PollFd fds, uint nfds, int timeout);

        private int _fd = -1;
        private volatile bool _reading;
        private Thread _reader;
        private readonly StringBuilder _received = new StringBuilder();

        public event SerialDataReceivedEventHandler DataReceived;

        public SerialPort(IContainer container)
        {
            container.Add(this);
        }

        public string PortName { get; set; }

        public bool IsOpen
        {
            get { return _fd >= 0; }
        }

        public void Open()
        {
            int fd = open(PortName, O_RDWR | O_NOCTTY);
            if (fd < 0)
                throw new IOException(string.Format("Unable to open {0} (errno {1})", PortName, Marshal.GetLastWin32Error()));
            _fd = fd;
            _reading = true;
            _reader = new Thread(ReadLoop) { IsBackground = true, Name = "SerialPort " + PortName };
            _reader.Start();
        }

        public void Close()
        {
            if (_fd < 0)
                return;
            _reading = false;
            if (_reader != Thread.CurrentThread)
                _reader.Join();
            close(_fd);
            _fd = -1;
        }

        public string ReadExisting()
        {
            lock (_received)
            {
                string text = _received.ToString();
                _received.Clear();
                return text;
            }
        }

        public void Write(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            if ((long)write(_fd, bytes, (IntPtr)bytes.Length) < 0)
                throw new IOException("Write to " + PortName + " failed (errno " + Marshal.GetLastWin32Error() + ")");
        }

        private void ReadLoop()
        {
            byte[] buffer = new byte[4096];
            while (_reading)
            {
                PollFd pollFd = new PollFd { fd = _fd, events = POLLIN };
                if (poll(ref pollFd, 1, 100) <= 0)
                    continue;
                long count = (pollFd.revents & POLLIN) == 0 ? 0 : (long)read(_fd, buffer, (IntPtr)buffer.Length);
                if (count <= 0)
                {
                    // Hung up or failed: wait as poll would, so a device that went away does not spin the reader
                    Thread.Sleep(100);
                    continue;
                }
                lock (_received)
                {
                    _received.Append(Encoding.ASCII.GetString(buffer, 0, (int)count));
                }
                DataReceived?.Invoke(this, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Not from the finalizer: at shutdown Mono has suspended the reader, and joining it would hang
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
