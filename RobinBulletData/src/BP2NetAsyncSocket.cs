/*
 * Wraps .NET sockets in TCP and UDP clients that do their work through Begin/End callbacks and
 * report results through events. AsyncSocketEvent holds the five events and their raise methods,
 * and TCPManager and UDPManager inherit them. A connect call creates the socket and posts one
 * receive. Each completed receive raises OnReceive and then posts the next, so one receive is
 * outstanding at a time. Every caught failure goes through ErrorOccured, which also latches
 * bNetErrorFlag. CPacketBuffer is a separate ring buffer that stores byte chunks and hands back
 * exact byte counts in order.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UniPlug;

public class BP2NetAsyncSocket
{
    public const uint _PACKET_MTU = 81920;
    public const uint _MAX_USER_ID_SIZE = 64;
    public const uint _MAX_NICK_NAME_SIZE = 20;
    public const uint MAX_IP_SIZE = 20;
    public const uint MAX_SEND_DATA = 1024;
    /// <summary>
    /// Sizes the ring of each CPacketBuffer; one slot always stays free, so at most 1023999 bytes
    /// are held at once.
    /// </summary>
    public const uint MAX_RECV_DATA = 1024000;

    /// <summary>
    /// Circular byte store. _startIndex is the next byte to read, _endIndex the next slot to write,
    /// and equal indices mean empty. Both indices always stay in 0..length-1.
    /// </summary>
    public class CPacketBuffer
    {
        private byte[] _buffer;
        private int _startIndex;
        private int _endIndex;

        public CPacketBuffer()
        {
            _buffer = new byte[MAX_RECV_DATA];
        }

        /// <summary>
        /// Computes stored bytes from the two indices. For example, with length 1024000, start
        /// 1023990 and end 10, the data wraps and the count is 1024000 - 1023990 + 10 = 20.
        /// </summary>
        public int Count
        {
            get
            {
                if (_endIndex > _startIndex)
                {
                    return _endIndex - _startIndex;
                }
                else if (_endIndex < _startIndex)
                {
                    return _buffer.Length - _startIndex + _endIndex;
                }
                return 0;
            }
        }

        public void PutData(byte[] data, UInt64 size)
        {
            Int32 iSize = (Int32)size;

            // If the data does not fit with a byte to spare (a full ring, its end index back at its
            // start index, would read as empty), it is dropped in full. There is no partial write
            // and no signal to the caller, so the lost bytes show up only as missing packets later.
            if (Count + iSize >= _buffer.Length)
            {
                return;
            }

            // Splits the write at the end of the array when it reaches or passes it. For example,
            // end 1023990 and size 30 give bufESize 10 and remaingSize 20, and the end becomes 20.
            // A write that ends exactly at the array end gives remaingSize 0 and resets the end to
            // 0.
            if (_endIndex + iSize >= _buffer.Length)
            {
                Int32 bufESize = _buffer.Length - _endIndex;
                Int32 remaingSize = iSize - bufESize;

                Array.Copy(data, 0, _buffer, _endIndex, bufESize);
                Array.Copy(data, bufESize, _buffer, 0, remaingSize);

                _endIndex = remaingSize;
            }
            else
            {
                Array.Copy(data, 0, _buffer, _endIndex, iSize);
                _endIndex += iSize;
            }
        }

        /// <summary>
        /// Copies exactly size bytes into data, starting at data[0], and consumes them. It returns
        /// false and leaves the ring unchanged if size is non-positive or exceeds Count. A data
        /// array that is too short makes Array.Copy throw, which is caught and returns false.
        /// </summary>
        public bool GetData(byte[] data, Int32 size)
        {
            if (size <= 0 || size > Count)
            {
                return false;
            }

            // Strict less-than sends a read that ends exactly at the array end down the wrap
            // branch. There, remaingSize is 0 and the start resets to 0 instead of reaching the
            // length.
            if (_startIndex + size < _buffer.Length)
            {
                try
                {
                    Array.Copy(_buffer, _startIndex, data, 0, size);
                }
                catch (ArgumentNullException)
                {
                    CUniPlug.DebugLog("ArgumentNullException");
                    return false;
                }
                catch (RankException)
                {
                    CUniPlug.DebugLog("RankException");
                    return false;
                }
                catch (ArrayTypeMismatchException)
                {
                    CUniPlug.DebugLog("ArrayTypeMismatchException");
                    return false;
                }
                catch (InvalidCastException)
                {
                    CUniPlug.DebugLog("InvalidCastException");
                    return false;
                }
                catch (ArgumentOutOfRangeException)
                {
                    CUniPlug.DebugLog("ArgumentOutOfRangeNullException");
                    return false;
                }
                catch (ArgumentException)
                {
                    CUniPlug.DebugLog("ArgumentException");
                    return false;
                }
                // The start moves only after a copy succeeds, so a failed read leaves the bytes in
                // the ring for a retry.
                _startIndex += size;
            }
            else
            {
                Int32 bufESize = _buffer.Length - _startIndex;
                Int32 remaingSize = size - bufESize;

                // If the second copy fails, data already holds the first part, but the start is
                // not moved, so nothing is consumed.
                try
                {
                    Array.Copy(_buffer, _startIndex, data, 0, bufESize);

                    Array.Copy(_buffer, 0, data, bufESize, remaingSize);
                }
                catch (ArgumentNullException)
                {
                    CUniPlug.DebugLog("ArgumentNullException");

                    return false;
                }
                catch (RankException)
                {
                    CUniPlug.DebugLog("RankException");

                    return false;
                }
                catch (ArrayTypeMismatchException)
                {
                    CUniPlug.DebugLog("ArrayTypeMismatchException");

                    return false;
                }
                catch (InvalidCastException)
                {
                    CUniPlug.DebugLog("InvalidCastException");

                    return false;
                }
                catch (ArgumentOutOfRangeException)
                {
                    CUniPlug.DebugLog("ArgumentOutOfRangeNullException");

                    return false;
                }
                catch (ArgumentException)
                {
                    CUniPlug.DebugLog("ArgumentException");

                    return false;
                }

                _startIndex = remaingSize;
            }

            return true;
        }
    }

    /// <summary>
    /// Pairs a socket with its own 81920-byte receive buffer. A new instance is made for every
    /// posted receive, so each callback and each OnReceive argument gets a distinct array.
    /// BufferSize reports the constant, not Buffer.Length, so the two agree only while Buffer keeps
    /// the array built here.
    /// </summary>
    public class StateObject
    {
        private const int BUFFER_SIZE = 81920;

        private Socket worker;
        private byte[] buffer;

        public StateObject(Socket worker)
        {
            this.worker = worker;
            buffer = new byte[BUFFER_SIZE];
        }

        public Socket Worker
        {
            get { return worker; }
            set { worker = value; }
        }

        public byte[] Buffer
        {
            get { return buffer; }
            set { buffer = value; }
        }

        public int BufferSize
        {
            get { return BUFFER_SIZE; }
        }
    }

    public delegate void AsyncSocketCloseEventHandler(object sender, AsyncSocketConnectionEventArgs e);
    public delegate void AsyncSocketConnectEventHandler(object sender, AsyncSocketConnectionEventArgs e);
    public delegate void AsyncSocketErrorEventHandler(object sender, AsyncSocketErrorEventArgs e);
    public delegate void AsyncSocketReceiveEventHandler(object sender, AsyncSocketReceiveEventArgs e);
    public delegate void AsyncSocketSendEventHandler(object sender, AsyncSocketSendEventArgs e);

    /// <summary>
    /// Only one of the two properties is non-null, depending on which constructor ran. Overload
    /// choice follows the static type, so a SocketException caught as plain Exception lands in
    /// AsyncSocketException. Handlers should check both.
    /// </summary>
    public class AsyncSocketErrorEventArgs : EventArgs
    {
        private readonly Exception exception;
        private readonly SocketException socketexception;

        public AsyncSocketErrorEventArgs(Exception exception)
        {
            this.exception = exception;
            this.socketexception = null;
        }

        public AsyncSocketErrorEventArgs(SocketException exception)
        {
            this.socketexception = exception;
            this.exception = null; ;
        }

        public Exception AsyncSocketException
        {
            get { return this.exception; }
        }

        public SocketException SocketException
        {
            get { return this.socketexception; }
        }
    }

    public class AsyncSocketConnectionEventArgs : EventArgs
    {
        public AsyncSocketConnectionEventArgs()
        {
        }
    }

    public class AsyncSocketSendEventArgs : EventArgs
    {
        private readonly int sendBytes;

        public AsyncSocketSendEventArgs(int sendBytes)
        {
            this.sendBytes = sendBytes;
        }

        public int SendBytes
        {
            get { return this.sendBytes; }
        }
    }

    /// <summary>
    /// ReceiveData is the whole receive buffer. Only the first ReceiveBytes bytes came from the
    /// network, and the rest of the array is left over.
    /// </summary>
    public class AsyncSocketReceiveEventArgs : EventArgs
    {
        private readonly UInt64 receiveBytes;
        private readonly byte[] receiveData;

        public AsyncSocketReceiveEventArgs(UInt64 receiveBytes, byte[] receiveData)
        {
            this.receiveBytes = receiveBytes;
            this.receiveData = receiveData;
        }

        public UInt64 ReceiveBytes
        {
            get { return this.receiveBytes; }
        }

        public byte[] ReceiveData
        {
            get { return this.receiveData; }
        }
    }

    /// <summary>
    /// Each raise method copies the event to a local before the null check. That way, a handler
    /// removed between the check and the call cannot cause a null invocation.
    /// </summary>
    public class AsyncSocketEvent
    {
        public event AsyncSocketErrorEventHandler OnError;
        public event AsyncSocketConnectEventHandler OnConnect;
        public event AsyncSocketCloseEventHandler OnClose;
        public event AsyncSocketSendEventHandler OnSend;
        public event AsyncSocketReceiveEventHandler OnReceive;
        /// <summary>
        /// Set by ErrorOccured and by TCPManager.Close. Nothing shown here clears it, so once set
        /// it stays true for the object's life.
        /// </summary>
        public bool bNetErrorFlag = false;

        protected virtual void ErrorOccured(AsyncSocketErrorEventArgs e)
        {
            AsyncSocketErrorEventHandler handler = OnError;
            if (null != handler)
            {
                handler(this, e);
                // The flag is set only when an OnError handler is attached, and only after that
                // handler returns, so the handler still sees the earlier value.
                if (!bNetErrorFlag)
                    bNetErrorFlag = true;
            }
        }

        protected virtual void Connected(AsyncSocketConnectionEventArgs e)
        {
            AsyncSocketConnectEventHandler handler = OnConnect;
            if (null != handler)
                handler(this, e);
        }

        protected virtual void Closed(AsyncSocketConnectionEventArgs e)
        {
            AsyncSocketCloseEventHandler handler = OnClose;
            if (null != handler)
                handler(this, e);
        }

        protected virtual void Send(AsyncSocketSendEventArgs e)
        {
            AsyncSocketSendEventHandler handler = OnSend;
            if (null != handler)
                handler(this, e);
        }

        protected virtual void Received(AsyncSocketReceiveEventArgs e)
        {
            AsyncSocketReceiveEventHandler handler = OnReceive;
            if (null != handler)
                handler(this, e);
        }
    }

    /// <summary>
    /// m_Socket is the socket created by the latest connect call. conn is assigned only when the
    /// connect completes in ConnectCallBack. Receive, Send and Close act on conn, so they need a
    /// finished connect first.
    /// </summary>
    public class TCPManager : AsyncSocketEvent
    {
        private Socket m_Socket;
        private Socket conn = null;
        private double m_dbtimeoutSecond;

        public TCPManager()
        {
            // Used by connect as the wait limit, in seconds.
            m_dbtimeoutSecond = 20;
            m_Socket = null;
        }

        /// <summary>
        /// Blocks the caller for up to the timeout while the connection is made, and returns
        /// whether it was. ConnectCallBack still runs on completion and raises OnConnect or
        /// OnError. A timeout closes the socket and returns false without raising OnError.
        /// </summary>
        public bool connect(IPAddress ServrIP, int port)
        {
            try
            {
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_Socket.NoDelay = true;

                // A signalled wait handle means the connect has completed, so IsCompleted is true
                // and the loop exits after its first pass.
                while (true)
                {
                    IAsyncResult result = m_Socket.BeginConnect(ServrIP, port, new AsyncCallback(ConnectCallBack), m_Socket);
                    if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(m_dbtimeoutSecond)))
                    {
                        CUniPlug.DebugLog("begin connect time out");

                        m_Socket.Close();

                        return false;
                    }

                    if (result.IsCompleted)
                        break;
                }
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("connection fail : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

                return false;
            }

            // A refused connect does not throw here. EndConnect throws it inside ConnectCallBack,
            // which raises OnError, and this result comes from isConnected once the wait ends.
            return isConnected;
        }

        public bool isConnected
        {
            get { return m_Socket != null && m_Socket.Connected; }
        }

        /// <summary>
        /// Returns at once. True means only that the connect was started; success or failure
        /// arrives later as OnConnect or OnError from ConnectCallBack.
        /// </summary>
        public bool connectEx(IPAddress ServrIP, int port)
        {
            try
            {
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                m_Socket.NoDelay = true;
                m_Socket.BeginConnect(ServrIP, port, new AsyncCallback(ConnectCallBack), m_Socket);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("fail : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on a completion thread. conn must be set before Receive, since Receive reads it.
        /// The first receive is posted before OnConnect fires, so OnReceive handlers should be
        /// attached before connecting.
        /// </summary>
        private void ConnectCallBack(IAsyncResult ar)
        {
            try
            {
                Socket t_handle = (Socket)ar.AsyncState;
                t_handle.EndConnect(ar);

                conn = t_handle;

                Receive();

                AsyncSocketConnectionEventArgs e = new AsyncSocketConnectionEventArgs();
                Connected(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("fail : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
        }

        /// <summary>
        /// Graceful close. It shuts down both directions, then starts an async disconnect whose
        /// callback closes the socket and raises OnClose. If conn was never set, the resulting
        /// NullReferenceException lands in the general catch and sets bNetErrorFlag without raising
        /// OnError.
        /// </summary>
        public void Close()
        {
            try
            {
                Socket t_handle = conn;
                t_handle.Shutdown(SocketShutdown.Both);
                t_handle.BeginDisconnect(false, new AsyncCallback(OnCloseCallBack), t_handle);
            }
            catch (SocketException ex)
            {
                CUniPlug.DebugLog("socket exception " + ex.ErrorCode + " : " + ex.Message);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception : " + ex.Message);

                // exception error is must fail close network connection
                bNetErrorFlag = true;
            }
        }

        /// <summary>
        /// Synchronous variant. It shuts down, disconnects and closes on the calling thread,
        /// swallows every exception and raises no events.
        /// </summary>
        public void CloseForTerminate()
        {
            CUniPlug.DebugLog("");

            try
            {
                Socket t_handle = conn;
                t_handle.Shutdown(SocketShutdown.Both);
                t_handle.Disconnect(false);
                t_handle.Close();
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }

            CUniPlug.DebugLog("Done ... ");

        }

        /// <summary>
        /// Completes the disconnect started by Close, then closes the socket and raises OnClose. A
        /// failure there raises OnError instead, and OnClose is not raised.
        /// </summary>
        private void OnCloseCallBack(IAsyncResult ar)
        {

            try
            {
                Socket t_handle = (Socket)ar.AsyncState;
                t_handle.EndDisconnect(ar);

                t_handle.Close();

                AsyncSocketConnectionEventArgs e = new AsyncSocketConnectionEventArgs();
                Closed(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }

        }

        /// <summary>
        /// Same steps as OnCloseCallBack, but exceptions are swallowed and no event is raised.
        /// </summary>
        private void OnCloseCallBackForTerminate(IAsyncResult ar)
        {
            CUniPlug.DebugLog("");

            try
            {
                Socket t_handle = (Socket)ar.AsyncState;
                t_handle.EndDisconnect(ar);

                t_handle.Close();
            }
            catch (Exception)
            {
            }

            CUniPlug.DebugLog("Done ...");
        }
        /// <summary>
        /// Posts one receive on conn with a fresh StateObject. Only OnReceiveCallBack posts the
        /// next one, which keeps at most one receive pending from this chain.
        /// </summary>
        public void Receive()
        {
            try
            {
                StateObject so = new StateObject(conn);
                so.Worker.BeginReceive(so.Buffer, 0, so.BufferSize, SocketFlags.None, new AsyncCallback(OnReceiveCallBack), so);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

                return;
            }
        }
        /// <summary>
        /// A zero-byte read is reported through OnError with a SocketException, not through
        /// OnClose, and no further receive is posted. A SocketException with code 10004 ends the
        /// loop silently, raising nothing.
        /// </summary>
        private void OnReceiveCallBack(IAsyncResult ar)
        {
            try
            {
                StateObject so = (StateObject)ar.AsyncState;
                int bytesRead = so.Worker.EndReceive(ar);

                AsyncSocketReceiveEventArgs e = new AsyncSocketReceiveEventArgs((ulong)bytesRead, so.Buffer);

                if (bytesRead > 0)
                {
                    // Only writes a log line. It reads bytes 4 and 5 even if fewer than six
                    // arrived; in that case they are still zero from the fresh buffer.
                    if((so.Buffer[4] == 22 && so.Buffer[5] == 6) || (so.Buffer[4] == 26 && so.Buffer[5] == 6))
                    { 
                        CUniPlug.DebugLog("nt leave or nt playend");
                    }
                    
                    // OnReceive runs on the completion thread before the next receive is posted,
                    // so a slow handler delays further reads. If the handler throws, the general
                    // catch raises OnError and the receive chain stops.
                    Received(e);
                    Receive();
                }
                else
                {
                    CUniPlug.DebugLog("fail bytesRead => " + bytesRead + " will disconnect");
                    SocketException socket_e = new SocketException(11004);
                    AsyncSocketErrorEventArgs closedArgs = new AsyncSocketErrorEventArgs(socket_e);
                    ErrorOccured(closedArgs);
                    return;
                }
            }
            catch (SocketException ex)
            {
                if (ex.ErrorCode == 10004)
                {
                    return;
                }

                CUniPlug.DebugLog("socket exception " + ex.ErrorCode + " " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("system exception " + ex.GetType() + " " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
        }

        /// <summary>
        /// The connection check reads m_Socket, but the send goes on conn. A true result means only
        /// that the send was started. A SocketException from BeginSend raises OnError and still
        /// reaches the final return true, while other exceptions return false.
        /// </summary>
        public bool Send(byte[] pData)
        {
            try
            {
                Socket t_handle = conn;

                if (null == pData || null == m_Socket || !m_Socket.Connected)
                {
                    return false;
                }

                t_handle.BeginSend(pData, 0, pData.Length, SocketFlags.None, new AsyncCallback(OnSendCallBack), t_handle);
            }
            catch (SocketException ex)
            {
                CUniPlug.DebugLog("socket exception\n" + ex.ErrorCode + " : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports through OnSend the byte count that EndSend says was sent. Failures raise
        /// OnError.
        /// </summary>
        private void OnSendCallBack(IAsyncResult ar)
        {
            try
            {
                Socket t_handle = (Socket)ar.AsyncState;
                int sendBytes = t_handle.EndSend(ar);

                AsyncSocketSendEventArgs e = new AsyncSocketSendEventArgs(sendBytes);
                Send(e);
            }
            catch (SocketException ex)
            {
                CUniPlug.DebugLog("socket exception " + ex.ErrorCode + " : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
        }

    }

    /// <summary>
    /// Connectionless client. connect only stores the server endpoint, binds to any local address
    /// on a system-chosen port, and starts the receive loop. SendTo and ReceiveFrom use the stored
    /// endpoint.
    /// </summary>
    public class UDPManager : AsyncSocketEvent
    {
        private Socket m_Socket;
        private IPAddress ServerIP;
        private int port;

        public UDPManager()
        {
            m_Socket = null;
        }

        public bool connect(IPAddress ServerIP, int port)
        {
            try
            {
                this.ServerIP = ServerIP;
                this.port = port;
                m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                m_Socket.Bind(new IPEndPoint(IPAddress.Any, 0));

                // The receive is posted before anything is sent, on the ephemeral port bound above.
                ReceiveFrom();
            }
            catch (SocketException e)
            {
                CUniPlug.DebugLog("socket exception : " + e.ErrorCode + " " + e.Message);
                // Error code 10004 returns false without OnError. Any other SocketException raises
                // OnError and then falls through to return true.
                if (e.ErrorCode == 10004)
                {
                    return false;
                }

                AsyncSocketErrorEventArgs ex = new AsyncSocketErrorEventArgs(e);
                ErrorOccured(ex);
            }
            catch (Exception e)
            {
                CUniPlug.DebugLog("exception : " + e.Message);
                AsyncSocketErrorEventArgs ex = new AsyncSocketErrorEventArgs(e);
                ErrorOccured(ex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Raises OnClose synchronously, right after the socket closes. m_Socket is not cleared, so
        /// a second call closes the same socket again.
        /// </summary>
        public void Close()
        {
            if (null == m_Socket)
            {
                return;
            }

            try
            {
                m_Socket.Close();

                AsyncSocketConnectionEventArgs e = new AsyncSocketConnectionEventArgs();
                Closed(e);
            }
            catch (SocketException ex)
            {
                CUniPlug.DebugLog("socket exception\n" + ex.ErrorCode + " : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
        }

        /// <summary>
        /// Closes without raising any event and swallows every exception.
        /// </summary>
        public void CloseForTerminate()
        {
            if (null == m_Socket)
            {
                return;
            }

            try
            {
                m_Socket.Close();
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The endpoint passed by ref comes from the stored server address and port. The shown code
        /// never compares the sender with it, so datagrams from any source reach OnReceive.
        /// </summary>
        public void ReceiveFrom()
        {
            try
            {
                EndPoint t_remoteEP = new IPEndPoint(this.ServerIP, this.port);

                StateObject so = new StateObject(m_Socket);
                m_Socket.BeginReceiveFrom(so.Buffer, 0, so.BufferSize, SocketFlags.None, ref t_remoteEP, new AsyncCallback(OnReceiveCallBack), so);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception ... : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

                return;
            }
        }

        /// <summary>
        /// Unlike the TCP path, a zero-length datagram is not treated as a close. It just skips
        /// OnReceive, and the next receive is still posted. A handler exception stops the loop
        /// through the general catch.
        /// </summary>
        private void OnReceiveCallBack(IAsyncResult ar)
        {
            try
            {
                StateObject so = (StateObject)ar.AsyncState;
                EndPoint t_remoteEP = new IPEndPoint(this.ServerIP, this.port);

                int bytesRead = m_Socket.EndReceiveFrom(ar, ref t_remoteEP); ;

                AsyncSocketReceiveEventArgs e = new AsyncSocketReceiveEventArgs((ulong)bytesRead, so.Buffer);

                if (bytesRead > 0)
                {
                    Received(e);
                }

                ReceiveFrom();
            }
            catch (SocketException ex)
            {
                if (ex.ErrorCode == 10004)
                {
                    return;
                }

                CUniPlug.DebugLog("socket exception\n " + ex.ErrorCode + " " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception\n " + ex.GetType() + " " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
        }

        /// <summary>
        /// Each call starts one datagram to the stored server endpoint. If connect never ran,
        /// m_Socket is null, and the exception is caught, raises OnError and returns false.
        /// </summary>
        public bool SendTo(byte[] pData)
        {

            try
            {
                if (null == pData)
                {
                    return false;
                }

                IPEndPoint t_remoteEP = new IPEndPoint(ServerIP, port);

                m_Socket.BeginSendTo(pData, 0, pData.Length, SocketFlags.None, t_remoteEP, new AsyncCallback(OnSendCallBack), m_Socket);
            }
            catch (Exception ex)
            {
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Reports through OnSend the byte count that EndSendTo says was sent. Failures raise
        /// OnError.
        /// </summary>
        private void OnSendCallBack(IAsyncResult ar)
        {
            try
            {
                Socket t_handle = (Socket)ar.AsyncState;
                int sendBytes = t_handle.EndSendTo(ar);

                AsyncSocketSendEventArgs e = new AsyncSocketSendEventArgs(sendBytes);
                Send(e);
            }
            catch (SocketException ex)
            {
                CUniPlug.DebugLog("socket exception\n" + ex.ErrorCode + " : " + ex.Message);
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);

            }
            catch (Exception ex)
            {
                CUniPlug.DebugLog("exception\n");
                AsyncSocketErrorEventArgs e = new AsyncSocketErrorEventArgs(ex);
                ErrorOccured(e);
            }
        }
    }
}
