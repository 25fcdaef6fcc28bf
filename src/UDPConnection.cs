using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.Collections;
using System.Text;
using Unity.IO.Compression;
using MiniJSON;

/// <summary>
/// Base class for platform connections; events are initialised to empty delegates so invoking them
/// needs no null check.
/// </summary>
public class UDPConnection : MonoBehaviour
{
	public delegate void ConnectSuccessHandler(string connected);
	public event ConnectSuccessHandler OnConnectSuccess = delegate {};
	
	public delegate void DisconnectHandler(string error);
	public event DisconnectHandler OnDisconnect = delegate {};
	
	public delegate void OnRevHandler(string payload);
	public event OnRevHandler onDataRev = delegate {};

	/// <summary>
	/// UDPAndroid in an Android build, UDPUnity everywhere else.
	/// </summary>
	protected static UDPConnection instance = null;

	protected List<byte[]> queueData = new List<byte[]>();


	protected bool isWaitingReviceData = false;
	protected bool socketReady = false;
	protected System.Net.Sockets.TcpClient tcpClient;
	protected NetworkStream mStream = null;
	protected int mStatus = 0;
	protected bool mUserLogged = false;
	protected int myVerion = 1;
	protected readonly object _locker = new object();
	public static bool applicationIsQuitting = false;
	protected DateTime mLast_GC_Collection = System.DateTime.Now;
	protected DateTime mLast_Request_Time = System.DateTime.Now;
	protected bool mIsSettupTingNetwok = false;
	protected const string IDLE_MSG = "{\"res\":[{\"mid\":9999, \"code\":0, \"error_msg\":\"Bạn bị đẩy ra do quá lâu không có tương tác game.\", \"msg\":\"Bạn bị đẩy ra do quá lâu không có tương tác game\"}]}";
	protected const string EXPIRED_MSG = "{\"res\":[{\"mid\":9999, \"code\":0, \"error_msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\", \"msg\":\"Kết nối với máy chủ bị lỗi, vui lòng đăng nhập lại để tiếp tục chơi.\"}]}";
	protected const string NO_INTERNET_MSG = "{\"res\":[{\"mid\":9999, \"code\":0, \"error_msg\":\"Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.\", \"msg\":\"Không có kết nối internet, vui lòng kiểm tra lại kết nối mạng.\"}]}";
	

	public void ReceiveData (string data)
	{
		onDataRev (data);
	}
	
	public void Connected (string connect)
	{
		OnConnectSuccess (connect);
	}
	
	public void Disconnect (string dis)
	{
		OnDisconnect (dis);
	}

	
		public BaseGameController getGameController ()
		{
			 return BaseGameController.topController;
		}
	public bool Ready {
				get { return this.socketReady; }
	}

	// get or create the singleton instance
	// in other scenes, we have to prevent two instances coexist
	public static UDPConnection getInstance ()
	{
		if (applicationIsQuitting) {
			Debug.LogWarning("[Singleton] Instance '"+ typeof(UDPConnection) + 
				"' already destroyed on application quit." +
					" Won't create again - returning null.");
			return null;
		}
		if (instance == null) {
			GameObject INST_OBJ = new GameObject ();
#if UNITY_ANDROID && !UNITY_EDITOR
			instance = INST_OBJ.AddComponent<UDPAndroid> ();
#else
			instance = INST_OBJ.AddComponent<UDPUnity> ();
#endif
			INST_OBJ.name = instance.GetType ().ToString ();
			instance.Initialize();
			DontDestroyOnLoad(INST_OBJ);
			
			MPHelper.DebugLog("[Singleton] An instance of " + instance.GetType() + 
				" has been created with DontDestroyOnLoad.");
		} else {
			MPHelper.DebugLog("[Singleton] Using instance already created: " +
				instance.gameObject.name);
		}
		
		return instance;
	}


		public virtual void Initialize()
		{
			
		}

		public virtual void disconnectServer ()
		{
		MPHelper.DebugLog ("[UDPConnection2] ===> disconnectServer");
		queueData.Clear();
				isWaitingReviceData = false;
				socketReady = false;
		mIsSettupTingNetwok = false;

		if (tcpClient != null) {
						tcpClient.Close ();
						tcpClient = null;
				}
		}


		public virtual void stopServer ()
	{
	}


	public virtual IEnumerator setupSocket ()
	{
		if(mIsSettupTingNetwok)
		{
			yield return null;
		}
		else
			{
				mIsSettupTingNetwok=true;
			}
	}

		public virtual void setWebSocket(TcpClient ws)
		{
				
		}

		public virtual void onSocket_Connected()
		{
			mIsSettupTingNetwok = false;
						mStatus = TCPConnection.CONNECTED;
			socketReady=true;
		}
		
		/// <summary>
		/// While not ready, buffers are queued once each by reference and a single setup coroutine
		/// is started.
		/// </summary>
		public virtual void StartSendToServer(byte[] buff)
		{
			if(!socketReady)
			{
				if(!queueData.Contains(buff))
				{
					queueData.Add(buff);
				}
				if(!mIsSettupTingNetwok)
				{
					getGameController().StartCoroutine(setupSocket());
				}
				return;
			}
		}
		/// <summary>
		/// Runs on the main thread after a 50 ms delay; skips sending with no internet.
		/// </summary>
		private IEnumerator sendDataToServer (JSONObject theLine)
		{
				yield return new WaitForSeconds (0.05f);
					
			if(!SYSAZAClientUtil.checkInternetAvail())
			{
								disconnectServer ();
					yield break;
			}
				string stMid = theLine.GetField ("mid").ToString ();
				if (stMid != null) {
					// mid 97 does not refresh the idle timer and is dropped until the user is
					// logged in.
					int mid = int.Parse (stMid);
					if (mid != MessageID.PING) {
							this.mLast_Request_Time = DateTime.Now;							
					} else {
						if(!mUserLogged)
						{
						yield break;
						}
					}

			TimeSpan idleSpan = DateTime.Now- this.mLast_Request_Time;
			// After 300 s without a non-97 request a logged-in player gets the idle message and is
			// disconnected.
			if(idleSpan.TotalSeconds>300 && BaseGameController.myPlayer.Uid>0){
					pasterDataResponse(IDLE_MSG);
				disconnectServer ();
				yield break;
			}
		}
		
			lock(_locker)
			{			
				JSONObject reqArray = new JSONObject (JSONObject.Type.ARRAY);
				reqArray.Add (theLine);
				JSONObject req = new JSONObject (JSONObject.Type.OBJECT);
				req.AddField ("req", reqArray);
		
				string reqString = req.ToString ();
				MPHelper.DebugLog ("===>[UDPClient]Send data:" + reqString);
				byte[] data=  SYSAZAClientUtil.packRequest (reqString);
				StartSendToServer (data);
			}
			}
	//called when developer request to server
		public void sendRequest (JSONObject theLine)
		{
				UnityMainThreadDispatcher.Instance().Enqueue(()=>StartCoroutine(sendDataToServer(theLine)));
		}

		public virtual void checkConnection ()
		{
			if (mStatus != TCPConnection.CONNECTED) {
				return;
			}
		}

		public virtual void StartReceiveData ()
		{
		}
	public virtual void HandleSocketReceiveData(IAsyncResult ar)
		{
		}

		/// <summary>
		/// Expects a 2-byte length that includes itself, followed by gzip data; e.g. length 50
		/// gives 48 compressed bytes.
		/// </summary>
		protected void processResponse (byte[] data)
	{
				if(data==null || data.Length<=2)
				{
				return;
				}
				byte[] sizes = new byte[2];
				sizes [0] = data [0];
				sizes [1] = data [1];
				int size = SYSAZAClientUtil.byteArrayToShort (sizes);
				byte[] buffUnpack =null;

				byte[] dataByte = null;
				try {
						if (size < 2 || size > data.Length) {
							return;
						}
						buffUnpack = new byte[size - 2];
				Buffer.BlockCopy (data, 2, buffUnpack, 0, buffUnpack.Length);

				dataByte = SYSAZAClientUtil.GzipDecompress (buffUnpack);
			
				this.pasterDataResponse (Encoding.UTF8.GetString (dataByte));
				} finally {
					// Input and intermediate buffers are zeroed whether or not parsing succeeds.
					SYSAZAClientUtil.ClearBytesArrays(data);
					SYSAZAClientUtil.ClearBytesArrays(buffUnpack);
					SYSAZAClientUtil.ClearBytesArrays(dataByte);			
				}
				// Forces a full collection at most once every 10 seconds.
				if((System.DateTime.Now-this.mLast_GC_Collection).TotalSeconds>=10)
				{
				this.mLast_GC_Collection = System.DateTime.Now;
				GC.Collect();
				}
	}
		public void setLogged(bool flag)
		{
			this.mUserLogged = flag;	
		}

		/// <summary>
		/// Entries go to GlobalData.ListRespone rather than directly to a controller.
		/// </summary>
		public void pasterDataResponse (string response)
		{
				MPHelper.DebugLog ("[UDPConnection]response: " + response);
				IDictionary data = (IDictionary)MiniJSON.Json.Deserialize(response);
				if(data!=null)
				{
				IList resList = (IList)data["res"];
						for (int i = 0; i < resList.Count; i++) {
								IDictionary child = (IDictionary)resList[i];
						GlobalData.ListRespone.Enqueue (child);
				}
				}
		} 
	
		public void OnDestroy ()
		{
				applicationIsQuitting = true;
		}
}
