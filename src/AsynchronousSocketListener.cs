using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading; 

// State object for reading client data asynchronously
public class StateObjects {
    // Size of receive buffer.
    public const int BufferSize = 256;
    // Client  socket.
    public Socket workSocket = null;
    public byte[] buffer = new byte[BufferSize];
    public StringBuilder sb = new StringBuilder();

    public StateObjects () {
    }
}

/// <summary>
/// Standalone blocking test client: connect, send one framed request, then read until the server
/// closes.
/// </summary>
public class AsynchronousClient  {
	private const int port = 8868;


	// ManualResetEvent instances signal completion.
	private static ManualResetEvent connectDone = 
		new ManualResetEvent(false);
	private static ManualResetEvent sendDone = 
		new ManualResetEvent(false);
	private static ManualResetEvent receiveDone = 
		new ManualResetEvent(false);

	// The response from the remote device.
	private static String response = String.Empty;

	public static void StartClient() {
		// Connect to a remote device.
		Socket client = null;
		try {
			// Establish the remote endpoint for the socket.
			IPHostEntry ipHostInfo = Dns.GetHostEntry(AppConfig.SERVER_IP);
			IPAddress ipAddress = ipHostInfo.AddressList[0];
			IPEndPoint remoteEP = new IPEndPoint(ipAddress,port);

			// Create a TCP/IP socket.
			client = new Socket(AddressFamily.InterNetwork,
				SocketType.Stream, ProtocolType.Tcp );
			
			// Connect to the remote endpoint.
			client.BeginConnect( remoteEP, 
				new AsyncCallback(ConnectCallback), client);
				// Each WaitOne blocks the caller until the matching callback sets the event; a
				// failed callback sets it too, and the next step fails on the unconnected socket.
				connectDone.WaitOne();

			string request="{ \"req\":[{\"0\":1,\"a\":\"demo_user\",\"c\":\"<password>\",\"e\":1,\"b\":1,\"f\":0,\"d\":\"1.0.0\",\"s\":\"<signature>\",\"t\":\"636086903165910955\"}]}";
			// Send test data to the remote device.
			Send( client,request);
			sendDone.WaitOne();
			
			// Receive the response from the remote device.
			Receive(client);
			receiveDone.WaitOne();

			// Write the response to the log.
			MPHelper.DebugLog("Response received : {0}" + response);

			// Release the socket.
			client.Shutdown(SocketShutdown.Both);
			client.Close();

		} catch (Exception e) {
			MPHelper.DebugLog(e.ToString());
			if (client != null) {
				client.Close();
			}
		}
	}

	private static void ConnectCallback(IAsyncResult ar) {
		try {
			// Retrieve the socket from the state object.
			Socket client = (Socket) ar.AsyncState;

			// Complete the connection.
			client.EndConnect(ar);

			MPHelper.DebugLog("Socket connected to {0}" +
				client.RemoteEndPoint.ToString() +"   "+client.Connected
				);

			// Signal that the connection has been made.
			connectDone.Set();
		} catch (Exception e) {
			MPHelper.DebugLog(e.ToString());
			connectDone.Set();
		}
	}

	private static void Receive(Socket client) {
		try {
			// Create the state object.
			StateObjects state = new StateObjects();
			state.workSocket = client;

			// Begin receiving the payload from the remote device.
			client.BeginReceive( state.buffer, 0, StateObjects.BufferSize, 0,
				new AsyncCallback(ReceiveCallback), state);
		} catch (Exception e) {
			MPHelper.DebugLog(e.ToString());
		}
	}

	private static void ReceiveCallback( IAsyncResult ar ) {
		try {
			// Retrieve the state object and the client socket 
			// from the asynchronous state object.
						StateObjects state = (StateObjects) ar.AsyncState;
						Socket client = state.workSocket;

			// Read data from the remote device.
			int bytesRead = client.EndReceive(ar);
				MPHelper.DebugLog("bytesRead "+bytesRead);
			// A read of 0 bytes means the peer closed, which is the only end-of-response signal
			// here.
			if (bytesRead > 0) {
				// There might be more data, so store the payload received so far.
				
								state.sb.Append(Encoding.ASCII.GetString(state.buffer,0,bytesRead));

				// Get the rest of the payload.
				client.BeginReceive(state.buffer,0,StateObjects.BufferSize,0,
					new AsyncCallback(ReceiveCallback), state);
			} else {
				// All the data has arrived; put it in response.
					if (state.sb.Length > 1) {
						response = state.sb.ToString();
					}
				// Signal that all bytes have been received.
					receiveDone.Set();
			}
		} catch (Exception e) {
			MPHelper.DebugLog(e.ToString());
			receiveDone.Set();
		}
	}

	private static void Send(Socket client, String data) {
			byte[] buff=  SYSAZAClientUtil.packRequest (data);
		// Begin sending the payload to the remote device.
				client.BeginSend(buff,0,buff.Length,0,
			new AsyncCallback(SendCallback), client);
	}

	private static void SendCallback(IAsyncResult ar) {
		try {
			// Retrieve the socket from the state object.
			Socket client = (Socket) ar.AsyncState;

			// Complete sending the payload to the remote device.
			int bytesSent = client.EndSend(ar);
			MPHelper.DebugLog("Sent {0} bytes to server." + bytesSent);

			// Signal that all bytes have been sent.
			sendDone.Set();
		} catch (Exception e) {
			MPHelper.DebugLog(e.ToString());
			sendDone.Set();
		}
	}

	public static int Main(String[] args) {
		if (args.Length > 0) {
			AppConfig.SERVER_IP = args[0];
		}
		StartClient();
		return 0;
	}
}
