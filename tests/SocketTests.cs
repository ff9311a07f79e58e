/*
 * Tests BP2NetAsyncSocket's TCP and UDP managers against real loopback peers, and its packet ring
 * buffer. The managers report connects, sends, receives and errors through events that the test
 * may see only later. So each handler records into a local, and WaitFor polls that local before
 * asserting.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

public class SocketTests
{
    /// <summary>
    /// Spins for up to 5000 ms and returns false on timeout, so a missing event fails its assert
    /// instead of hanging the run.
    /// </summary>
    private static bool WaitFor(Func<bool> done)
    {
        return SpinWait.SpinUntil(done, 5000);
    }

    [Fact]
    public void TcpManagerSendsAndReceivesOverLoopback()
    {
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
        // connect.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        BP2NetAsyncSocket.TCPManager tcp = new BP2NetAsyncSocket.TCPManager();
        byte[] received = null;
        int sent = 0;
        bool connected = false;
        tcp.OnConnect += (s, e) => connected = true;
        tcp.OnSend += (s, e) => sent = e.SendBytes;
        // Copies out just ReceiveBytes bytes, so the later comparison sees the exact payload.
        tcp.OnReceive += (s, e) => { received = new byte[e.ReceiveBytes]; Array.Copy(e.ReceiveData, received, received.Length); };
        Assert.True(tcp.connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port));
        // Blocks until the connection made by connect above is taken from the listener's queue.
        using (Socket peer = listener.AcceptSocket())
        {
            Assert.True(WaitFor(() => connected && tcp.isConnected));
            Assert.True(tcp.Send(new byte[] { 1, 2, 3 }));
            byte[] buffer = new byte[3];
            Assert.Equal(3, peer.Receive(buffer));
            Assert.Equal(new byte[] { 1, 2, 3 }, buffer);
            // OnSend may be raised after the peer already holds the bytes, so the count is
            // awaited, not read at once.
            Assert.True(WaitFor(() => sent == 3));
            peer.Send(new byte[] { 9, 8, 7, 6, 5, 4 });
            Assert.True(WaitFor(() => received != null));
            Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4 }, received);

            // The peer closing the connection is reported as an error.
            bool error = false;
            // Attached only now, so nothing earlier in the test can set the flag.
            tcp.OnError += (s, e) => error = true;
            peer.Shutdown(SocketShutdown.Both);
            Assert.True(WaitFor(() => error && tcp.bNetErrorFlag));
        }
        tcp.CloseForTerminate();
        listener.Stop();

        // A refused connection is no connection.
        Assert.False(new BP2NetAsyncSocket.TCPManager().connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port));
    }

    [Fact]
    public void UdpManagerSendsToTheServerAndReceivesItsReply()
    {
        using (UdpClient server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
        {
            BP2NetAsyncSocket.UDPManager udp = new BP2NetAsyncSocket.UDPManager();
            byte[] received = null;
            udp.OnReceive += (s, e) => { received = new byte[e.ReceiveBytes]; Array.Copy(e.ReceiveData, received, received.Length); };
            Assert.True(udp.connect(IPAddress.Loopback, ((IPEndPoint)server.Client.LocalEndPoint).Port));
            Assert.True(udp.SendTo(new byte[] { 4, 2 }));
            // Receive fills from with the manager's own endpoint, so the reply goes back to its
            // socket.
            IPEndPoint from = null;
            Assert.Equal(new byte[] { 4, 2 }, server.Receive(ref from));
            server.Send(new byte[] { 7 }, 1, from);
            Assert.True(WaitFor(() => received != null));
            Assert.Equal(new byte[] { 7 }, received);
            udp.CloseForTerminate();
        }
    }

    [Fact]
    public void PacketBufferKeepsBytesInOrderAcrossTheWrap()
    {
        BP2NetAsyncSocket.CPacketBuffer ring = new BP2NetAsyncSocket.CPacketBuffer();
        int length = (int)BP2NetAsyncSocket.MAX_RECV_DATA;
        // Putting and draining length-100 bytes leaves the ring's position 100 bytes before its
        // end. The 300 bytes below then wrap: 100 at the end and 200 at the start.
        byte[] fill = new byte[length - 100];
        ring.PutData(fill, (ulong)fill.Length);
        Assert.True(ring.GetData(new byte[fill.Length], fill.Length));
        Assert.Equal(0, ring.Count);

        byte[] data = new byte[300];
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (byte)i;
        }
        ring.PutData(data, (ulong)data.Length);
        Assert.Equal(300, ring.Count);
        byte[] head = new byte[150];
        Assert.True(ring.GetData(head, 150));
        Assert.Equal(data[..150], head);
        // Only 150 bytes remain, so asking for 200 fails and takes nothing; the next read still
        // gets bytes 150 to 299 in order.
        Assert.False(ring.GetData(new byte[200], 200));
        byte[] tail = new byte[150];
        Assert.True(ring.GetData(tail, 150));
        Assert.Equal(data[150..], tail);

        // What does not fit is dropped whole, as is what would fill the ring to its last byte.
        ring.PutData(new byte[length + 1], (ulong)(length + 1));
        Assert.Equal(0, ring.Count);
        ring.PutData(data, 10);
        ring.PutData(new byte[length - 10], (ulong)(length - 10));
        // 10 + (length - 10) would make length bytes, filling the ring, so the second put is
        // dropped and only the first 10 stay.
        Assert.Equal(10, ring.Count);
    }
}
