/*
 * Runs the connection through an Android Java object, which is fetched once and held in a static
 * field. Initialize hands that object the current activity and registers this GameObject's name as
 * the listener. The public On* methods raise the base-class events, and Start routes those events
 * to the Progress* handlers. Buffers sent while the socket is not ready are queued and a setup
 * coroutine is started; the connect handler then flushes the queue in order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System.IO;
using System.Collections;
using Unity.IO.Compression;
using MiniJSON;
public class UDPAndroid : UDPConnection
{
		 /// <summary>
		 /// Static, so every instance shares it; Initialize returns early once it is set.
		 /// </summary>
		 private static AndroidJavaObject nettyConnect = null;
		void Start()
		{
			// These subscriptions are added in Start, so until Start runs the events reach only
			// the base class's empty delegates.
			this.onDataRev += new OnRevHandler(this.ProgressReceiveData);
			this.OnConnectSuccess += new ConnectSuccessHandler(this.ProgressConnectedSuccess);
			this.OnDisconnect += new DisconnectHandler(this.ProgressDisconnectSuccess);
		}
		public override void Initialize()
		{
			if (nettyConnect != null) {
				return;
			}
			AndroidJavaObject activity = null;
			using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
			{
				activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
			
			
			using (AndroidJavaClass manager = new AndroidJavaClass ("cynenor.plugin.com.w52plugin.NetworkManager")) {
				nettyConnect = manager.CallStatic<AndroidJavaObject> ("instance");
				nettyConnect.Call ("setContext", activity);	
			}
			
			nettyConnect.Call ("setListenerName", this.gameObject.name);
		}
		public override void disconnectServer ()
		{
			MPHelper.DebugLog ("[UDPConnection2] ===> disconnectServer");
			queueData.Clear();
			isWaitingReviceData = false;
			socketReady = false;
			mIsSettupTingNetwok = false;
			nettyConnect.Call ("DisconnectServer");
		}

	public override IEnumerator setupSocket ()
	{
		if(mIsSettupTingNetwok)
		{
			yield return null;
		}
		else
			{
				mIsSettupTingNetwok=true;
			}			
				// If the call throws, the setup flag is cleared so a later send can try again, and
				// EXPIRED_MSG is delivered as a response.
				try{
					nettyConnect.Call ("onConnectServer", AppConfig.SERVER_IP, AppConfig.SERVER_PORT, 2);
				
				} catch (System.Exception e) {
						MPHelper.DebugLog ("Socket error:" + e.Message);
						mIsSettupTingNetwok = false;
					pasterDataResponse(EXPIRED_MSG);
						
				}
			yield return null;
	}
		
		public override void onSocket_Connected()
		{
			mIsSettupTingNetwok = false;
			mStatus = TCPConnection.CONNECTED;
			socketReady=true;

			// socketReady is already true here, so each queued buffer is sent at once rather than
			// queued again.
			if(queueData.Count>0)
			{
				foreach(var element in queueData){
					StartSendToServer(element);
				}
				queueData.Clear();
			}
		}
		
		public override void StartSendToServer(byte[] buff)
		{
			if(!socketReady)
			{
				// Contains compares array references, not contents.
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
			try {
				
				nettyConnect.Call ("sendData", buff);
			} catch (IOException e) {
				MPHelper.DebugLog ("[UDPConnection]Send data ex1:" + e.ToString ());
				disconnectServer();
				pasterDataResponse(EXPIRED_MSG);
			} catch (Exception e) {
				MPHelper.DebugLog ("[UDPConnection]Send data ex2:" + e.ToString ());
				pasterDataResponse(EXPIRED_MSG);
			}
		}
		public override void StartReceiveData ()
		{
		}

	public void ProgressReceiveData(string data)
	{
		this.pasterDataResponse (data);
	}
	
	public void ProgressConnectedSuccess(string connect)
	{
		onSocket_Connected();
	}
	
	/// <summary>
	/// Resets the same fields as disconnectServer but does not call the Java object.
	/// </summary>
	public void ProgressDisconnectSuccess(string connect)
	{
		MPHelper.DebugLog ("[UDPConnection2] ===> disconnectServer");
		queueData.Clear();
		isWaitingReviceData = false;
		socketReady = false;
		mIsSettupTingNetwok = false;
	}

	public void OnReceiveData (string data)
	{
		ReceiveData (data);
	}

	public void OnConnectedSuccess (string connect)
	{
		Connected (connect);
	}

	public void OnDisconnectServer (string dis)
	{
		Disconnect (dis);
	}

	/// <summary>
	/// Hides the base OnDestroy; this version disconnects and does not set applicationIsQuitting.
	/// </summary>
	public new void OnDestroy ()
	{
		disconnectServer ();
	}
}
