using System.IO;
using UnityEngine;
using System.Collections;
using System.Net.Sockets;
using System.Collections.Generic;

/// <summary>
/// Unity client link: opens a TCP socket, sends whatever was queued while offline, and polls for
/// data on a background thread.
/// </summary>
public class UDPUnity : UDPConnection
{
    private System.Threading.Thread SocketThread;
    private List<byte> mPending = new List<byte>();

    public UDPUnity()
    {

    }

    public override void disconnectServer()
    {
        base.disconnectServer();
        stopServer();
    }

    /// <summary>
    /// The connect is blocking and runs within a single coroutine step, so it stalls the calling
    /// frame until it connects or fails.
    /// </summary>
    public override IEnumerator setupSocket()
    {
        base.setupSocket();

        try
        {
            tcpClient = new TcpClient();
            tcpClient.NoDelay = true;
            tcpClient.SendTimeout = 100;
            tcpClient.ReceiveTimeout = 100;
            tcpClient.Connect(AppConfig.SERVER_IP, AppConfig.SERVER_PORT);
            onSocket_Connected();

        }
        catch (System.Exception e)
        {
            MPHelper.DebugLog("Socket error:" + e.Message);
            tcpClient.Close();
            // A failed connect is reported through the same expired-message path that send
            // failures use.
            pasterDataResponse(EXPIRED_MSG);
        }

        yield return null;
    }

    public override void onSocket_Connected()
    {
        base.onSocket_Connected();

        mStream = tcpClient.GetStream();
        mStream.ReadTimeout = 200;
        mStream.WriteTimeout = 200;
        // A new stream starts at a frame, so nothing is left over from the last link.
        mPending.Clear();

        // Only one receive thread is started, so reconnecting does not add a second poller.
        if (SocketThread == null)
        {
            SocketThread = new System.Threading.Thread(networkCode);
            SocketThread.IsBackground = true;
            SocketThread.Start();
        }

        // The queue is flushed only after mStream is set, because StartSendToServer writes to that
        // stream.
        if (queueData.Count > 0)
        {
            foreach (byte[] buffItem in queueData)
            {
                StartSendToServer(buffItem);
            }
            queueData.Clear();
        }
    }

    private void networkCode()
    {
        // Polls every 40 ms until the socket drops or the app quits, then stops itself.
        while (socketReady && !applicationIsQuitting)
        {
            StartReceiveData();
            System.Threading.Thread.Sleep(40);
        }
        stopServer();
    }

    public override void StartSendToServer(byte[] buff)
    {
        // While the link is down, the packet is queued and a single setup is started.
        if (!socketReady)
        {
            // Contains compares array references, so the same buffer instance is never queued
            // twice, but an identical copy can be.
            if (!queueData.Contains(buff))
            {
                queueData.Add(buff);
            }
            if (!mIsSettupTingNetwok)
            {
                getGameController().StartCoroutine(setupSocket());
            }
            return;
        }

        try
        {
            // mStream is locked so writes do not overlap the BeginRead issued from the receive
            // thread.
            lock (mStream)
            {
                mStream.Write(buff, 0, buff.Length);
            }
        }
        catch (System.IO.IOException ex1)
        {
            MPHelper.DebugLog("[UDPConnection]Send data ex1:" + ex1.ToString());
            // Only an IO failure tears down the link; other exceptions just report the expired
            // message.
            disconnectServer();
            pasterDataResponse(EXPIRED_MSG);
        }
        catch (System.Exception ex2)
        {
            MPHelper.DebugLog("[UDPConnection]Send data ex2:" + ex2.ToString());
            pasterDataResponse(EXPIRED_MSG);
        }
    }


    public override void checkConnection()
    {

        base.checkConnection();
        // connected stays true unless the poll finds the link closed, so a healthy link is kept.
        bool connected = true;

        if (tcpClient.Client.Poll(0, SelectMode.SelectRead))
        {
            if (!tcpClient.Connected)
            {
                connected = false;
            }
            else
            {
                byte[] buff = new byte[1];
                try
                {
                    if (tcpClient.Client.Receive(buff, SocketFlags.Peek) == 0)
                    {
                        connected = false;
                    }
                }
                catch
                {
                    connected = false;
                }
            }
        }

        // check connection
        if (!connected)
        {
            disconnectServer();
        }

    }

    public override void StartReceiveData()
    {
        if (!socketReady || tcpClient == null)
        {
            return;
        }

        try
        {
            // At most one read is pending; the flag is cleared at the end of the callback or when
            // BeginRead throws.
            if (isWaitingReviceData)
            {
                return;
            }

            isWaitingReviceData = true;
            StateObject so = new StateObject();
            so.workSocket = tcpClient;
            lock (mStream)
            {
                // Each read fills at most 1024 bytes into a fresh StateObject buffer.
                mStream.BeginRead(so.buffer, 0, StateObject.BUFFER_SIZE, new System.AsyncCallback(HandleSocketReceiveData), so);
            }

        }
        catch (System.Exception ex)
        {
            MPHelper.DebugLog("StartReceiveData Error:" + ex.Message);
            isWaitingReviceData = false;
        }
    }


    public override void HandleSocketReceiveData(System.IAsyncResult ar)
    {
        StateObject so = (StateObject)ar.AsyncState;
        TcpClient s = so.workSocket;

        int read = 0;
        try
        {
            read = s.GetStream().EndRead(ar);
        }
        catch (System.Exception ex)
        {
            // A reset link, or a client closed by disconnectServer, fails the read.
            MPHelper.DebugLog("HandleSocketReceiveData Error:" + ex.Message);
        }

        // A read of 0 bytes, on a closed stream or a failed read, adds nothing.
        if (read < 1)
        {
            so = null;
            isWaitingReviceData = false;
            return;
        }

        // The bytes read follow those left from the last read; each whole frame, by its 2-byte
        // length that counts itself (at least those 2 bytes), is passed on, and the rest waits
        // for the next read.
        mPending.AddRange(new System.ArraySegment<byte>(so.buffer, 0, read));
        int size;
        while (mPending.Count >= 2
            && (size = System.Math.Max(SYSAZAClientUtil.byteArrayToShort(new byte[] { mPending[0], mPending[1] }), 2)) <= mPending.Count)
        {
            processResponse(mPending.GetRange(0, size).ToArray());
            mPending.RemoveRange(0, size);
        }

        // Cleared only now, so the next read's bytes come after this one's.
        isWaitingReviceData = false;
    }


    public override void stopServer()
    {

        if (SocketThread != null)
        {
            // The field is cleared before the abort, which ends at once when the thread stops itself.
            System.Threading.Thread thread = SocketThread;
            SocketThread = null;
            thread.Abort();
        }
    }
}
