using System;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections;
using System.Text;
using Unity.IO.Compression;
using MiniJSON;
/// <summary>
/// Singleton TCP client: requests are queued by any thread, batched into one "req" array by a
/// sender thread, and length-prefixed frames are read by a receiver thread.
/// </summary>
public class TCPConnection
{
		public const int NOT_CONNECTED = 0;
		public const int CONNECTING = 1;
		public const int CONNECTED = 2;
		public const int DIS_CONNECTED = 3;
		public const int MAX_DATA_SIZE = 2048;
		/// <summary>
		/// Synthetic response in the same "res" shape the server sends, so it can be fed through
		/// the normal parsing path.
		/// </summary>
		private const string EXPIRED_MSG = "{\"res\":[{\"0\":100, \"1\":0, \"2\":\"" + "Ket noi da qua han" + ".Vui long ket noi lai!\"}]}";
		
		protected static TCPConnection instance;
		protected BaseGameController gameController=null;
		IPEndPoint remoteEndPoint, receiveEndPoint;
		public bool socketReady;
		public string myHost = "192.168.1.103";
		public ushort myPort = 6668;
		int myTimeOut = 5000;
		Thread receiveThread, senderThread;
		public Socket mSocket;
		bool mustClose;
		
		int mStatus;
		private List<JSONObject> queueData= new List<JSONObject>();
		// Bytes of a read after its last whole frame: the start of the next frame.
		private byte[] mLeftover = new byte[0];
		private readonly object _locker = new object();
		public TCPConnection()
		{
		}


		public void setGameController (BaseGameController gameControllers)
		{
				gameController = gameControllers;
		}

		public BaseGameController getGameController ()
		{
				return gameController;
		}

		
		#region connection functions
		/// <summary>
		/// Lazily creates the instance and starts an async connect; a failed setup resets instance
		/// to null so the next call retries.
		/// </summary>
		public static TCPConnection getInstance ()
		{
				if (instance == null) {
						instance = new TCPConnection ();
						instance.setupSocket ();
				}
				return instance;
		}
		/// <summary>
		/// Threads are aborted before the socket is closed so neither loop touches a closed socket;
		/// mustClose stops the receive loop.
		/// </summary>
		public void disconnectServer ()
		{
			if(senderThread!=null)
			{
				senderThread.Abort ();
			}
			if(receiveThread!=null)
			{
				receiveThread.Abort ();
			}
				socketReady = false;
				mustClose = true;
				if (mSocket != null) {
						mSocket.Close ();
						mSocket = null;
				}
		}




		public void setupSocket ()
		{
				try {
						// Uses the first resolved address; the false argument allows hosts with
						// several addresses.
						remoteEndPoint = SYSAZAClientUtil.GetIPEndPointFromHostName (myHost, myPort, false);
						mSocket = new Socket (AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
						SocketAsyncEventArgs saea = new SocketAsyncEventArgs();
						saea.RemoteEndPoint = remoteEndPoint;
						saea.UserToken = mSocket;
						saea.Completed += (new EventHandler<SocketAsyncEventArgs>(onSocket_Connected));
						// A connect that completes at once raises no Completed event.
						if (!mSocket.ConnectAsync(saea))
								onSocket_Connected (mSocket, saea);
				} catch (Exception e) {
						UnityEngine.Debug.Log ("Socket error:" + e.Message);
						instance = null;
				}
		}
		/// <summary>
		/// Runs once ConnectAsync completes, on a thread-pool callback or at once in setupSocket; a
		/// failed connect closes the socket and drops the instance, as a failed setup does, so the
		/// next call retries.
		/// </summary>
		void onSocket_Connected (object sender, SocketAsyncEventArgs e)
		{
			UnityEngine.Debug.Log ("onSocket_Connected:" + e.SocketError);
			if (e.SocketError != SocketError.Success) {
					mSocket.Close ();
					instance = null;
					return;
			}
						mStatus = TCPConnection.CONNECTED;
			// Any earlier worker threads are aborted first so a reconnect never leaves two loops
			// sharing the socket.
			if (senderThread != null)
				senderThread.Abort ();
			senderThread = new Thread(new ThreadStart (SendData));
			senderThread.IsBackground = true;
			senderThread.Priority = System.Threading.ThreadPriority.Highest;
				senderThread.Start ();

						if (receiveThread != null)
								receiveThread.Abort ();
				receiveThread = new Thread (new ThreadStart (ReceiveData));
				receiveThread.IsBackground = true;
				receiveThread.Priority = System.Threading.ThreadPriority.Highest;
				receiveThread.Start ();
			connectToserver (true);
		}
		
		/// <summary>
		/// Loops until mustClose; while not CONNECTED it spins without sleeping.
		/// </summary>
		void SendData ()
		{
		while (!mustClose) {
				if(mStatus==TCPConnection.CONNECTED)
				{
						JSONObject reqArray = new JSONObject (JSONObject.Type.ARRAY);
						List<JSONObject> myque = new List<JSONObject>();
						// The queue is swapped out under the lock so sendRequest callers never
						// wait on network I/O.
						lock(_locker)
						{
							myque.AddRange(queueData);
							queueData.Clear();
						}
						// An empty queue skips the 50 ms sleep, so this branch busy-waits while
						// idle.
						if(myque.Count==0)
							continue;
						foreach (JSONObject data in myque) {
								reqArray.Add (data);
						}
						JSONObject req = new JSONObject (JSONObject.Type.OBJECT);
						req.AddField ("req", reqArray);

						string reqString = req.ToString ();
						MPHelper.DebugLog ("send data : " + reqString);
						
						// Frame is a 2-byte big-endian length followed by UTF-8 JSON, e.g. 300
						// bytes of JSON give prefix 0x01 0x2C.
						byte[] packet = SYSAZAClientUtil.packRequest (reqString);
				sendataToServer(packet);
				Thread.Sleep(50);
				}
		}
		}
	/// <summary>
	/// Any send failure marks the connection dead, closes its socket, ends both loops and drops the
	/// singleton so getInstance builds a fresh one.
	/// </summary>
	private bool sendataToServer(byte[] data)
	{
		try{
			SYSAZAClientUtil.SendData (mSocket, data, 0, data.Length, myTimeOut);
							return true;
		} catch (Exception e) {
		  UnityEngine.Debug.LogError("send data ex :" + e.ToString());
			mStatus = TCPConnection.DIS_CONNECTED;
  		mustClose = true;
			mSocket.Close ();
			instance=null;
			return false;
		}
	}	
	private bool SocketConnected(Socket s)
	{
		bool readable = s.Poll(1000, SelectMode.SelectRead);
		bool noData = (s.Available == 0);
		if (readable && noData)
			return false;
		else
			return true;
	}
			//called when developer request to server
		public void sendRequest (JSONObject theLine)
		{
			 lock (_locker)
	     {
					queueData.Add(theLine);
			 }
		}
		/// <summary>
		/// Response frame layout as read here: byte 0 unused, bytes 1-2 big-endian length, byte 3
		/// gzip flag, then length-1 payload bytes. A frame may come over several reads, and a read may
		/// hold several frames.
		/// </summary>
		void ReceiveData ()
		{
				while (!mustClose) {
			if(mStatus==TCPConnection.CONNECTED)
			{
						try {
						byte[] buff = new byte[MAX_DATA_SIZE];
						// A read that goes on with a frame begun takes the bytes that have come, since
						// ReceiveData would take its first 2 bytes for a length.
						int dataLenght = mLeftover.Length == 0 ? SYSAZAClientUtil.ReceiveData (mSocket, buff, 0, buff.Length, myTimeOut) : mSocket.Receive (buff);
						// The bytes left from the last read go first, so a frame split over reads is joined.
						byte[] joined = new byte[mLeftover.Length + dataLenght];
						Buffer.BlockCopy(mLeftover, 0, joined, 0, mLeftover.Length);
						Buffer.BlockCopy(buff, 0, joined, mLeftover.Length, dataLenght);
						buff = mLeftover = joined;
						dataLenght = buff.Length;
								// Each whole frame is taken in turn; fewer than 4 bytes cannot hold the
								// header, so they wait for the next read.
								while (dataLenght> 3) {
							MPHelper.DebugLog("ReceiveData : " + dataLenght);	
									byte[] size = new byte[2];
										size[0] = buff[1];
										size[1] = buff[2];
										int sizes = SYSAZAClientUtil.byteArrayToShort(size);
										// The length counts the flag byte, so the payload is
										// sizes-1 bytes; e.g. sizes 10 needs at least 13 bytes
										// after the 4-byte header. A frame not yet whole waits
										// for the next read.
										if (sizes - 1 > dataLenght - 4)
												break;
										if (sizes < 1) {
												mLeftover = new byte[0];
												throw new Exception("Invalid frame length: " + sizes);
										}

										byte[] buffUnpack = new byte[sizes - 1];
										Buffer.BlockCopy(buff, 4, buffUnpack, 0, buffUnpack.Length);

										byte gzipByte = buff[3];
										// The bytes after the frame are kept before it is unpacked,
										// so a frame that fails is not read again.
										mLeftover = new byte[dataLenght - 3 - sizes];
										Buffer.BlockCopy(buff, 3 + sizes, mLeftover, 0, mLeftover.Length);
										buff = mLeftover;
										dataLenght = buff.Length;
										byte[] data = null;
										if (gzipByte == 1) {
												data = SYSAZAClientUtil.GzipDecompress (buffUnpack);
										} else {
												data = buffUnpack;
										}
										// Decoded as UTF-8, as used for sending.
										pasterDataResponse(Encoding.UTF8.GetString(data));
								}
						} catch (Exception ex) {
								UnityEngine.Debug.LogError("Get data ex :" + ex.ToString());
						}
				Thread.Sleep(50);
			}
				}
		}

		public void connectToserver (bool isConnect)
		{
				socketReady = isConnect;
		}
		
		#endregion
		
		#region get response
		public void pasterDataResponse (string response)
		{
				MPHelper.DebugLog ("response: " + response);
				IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(response);
				if(data!=null)
				{
				// Each entry of "res" is dispatched separately, falling back to the top controller
				// if none was set.
				IList resList = (IList)data["res"];
				if(gameController==null)
					gameController = BaseGameController.topController;

						for (int i = 0; i < resList.Count; i++) {
								IDictionary child = (IDictionary)resList[i];
								gameController.pasterDataResponse (child);
						}
				}
		}


		#endregion
}
