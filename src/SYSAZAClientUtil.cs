/*
 * Static helpers for the socket clients: big-endian integer packing, a length-prefixed UTF-8
 * request frame, gzip compression and decompression, host resolution, blocking send and receive
 * loops with a timeout, and a Unity reachability check. packRequest builds its prefix with
 * shortToByteArray, and ReceiveData reads a matching prefix back with byteArrayToShort. Both timed
 * loops sleep 30 ms and retry on would-block style socket errors and rethrow any other error. The
 * class keeps no state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Unity.IO.Compression;

class SYSAZAClientUtil
{
		public SYSAZAClientUtil ()
		{
		}
		/// <summary>
		/// Zeroes the contents in place, so the caller's array is wiped too; null input is ignored.
		/// </summary>
		public static void ClearBytesArrays (byte[] data)
		{		
				if (data == null) {
						return;
				}
				Array.Clear (data, 0, data.Length);
				data = null;
			
		}

		/// <summary>
		/// Big-endian order: 0x01020304 gives {1, 2, 3, 4}.
		/// </summary>
		public static byte[] intToByteArray (int value)
		{
				return new byte[] {
		        (byte)(value >> 24),
		        (byte)(value >> 16),
		        (byte)(value >> 8),
		        (byte)value};
		}

		/// <summary>
		/// Writes the low 16 bits big-endian, e.g. 300 gives {0x01, 0x2C}; any higher bits are
		/// dropped.
		/// </summary>
		public static byte[] shortToByteArray (int value)
		{
				byte[] b = new byte[2];
				b [1] = (byte)(value & 0xFF);
				b [0] = (byte)((value >> 8) & 0xFF);
				return b;
		}

		public static int byteArrayToInt (byte[] b)
		{
				return (b [0] << 24) + ((b [1] & 0xFF) << 16) + ((b [2] & 0xFF) << 8) + (b [3] & 0xFF);
		}
	
		/// <summary>
		/// Reads the first two bytes big-endian, so {0x01, 0x2C} gives 300; the result is between 0
		/// and 65535.
		/// </summary>
		public static int byteArrayToShort (byte[] b)
		{
				return ((b [0] & 0xFF) << 8) + (b [1] & 0xFF);
		}

		/// <summary>
		/// The frame is a 2-byte big-endian count of UTF-8 bytes that excludes the prefix itself,
		/// followed by those bytes, e.g. "abc" gives 00 03 61 62 63.
		/// </summary>
		public static byte[] packRequest (string data)
		{
				using (MemoryStream ms = new MemoryStream ()) {
						byte[] rawBytes = Encoding.UTF8.GetBytes (data);
						int dataLength = rawBytes.Length;
						ms.Write (shortToByteArray (dataLength), 0, 2);
						ms.Write (rawBytes, 0, dataLength);
						byte[] resultBytes = ms.ToArray ();
						ClearBytesArrays (rawBytes);
						return resultBytes;
				}
		}

		public static byte[] GzipCompress (byte[] raw)
		{
				using (MemoryStream memory = new MemoryStream()) {
						// The gzip stream leaves memory open, and it is disposed before ToArray so
						// its final block is flushed while memory stays readable.
						using (GZipStream gzip = new GZipStream(memory,CompressionMode.Compress, true)) {
								gzip.Write (raw, 0, raw.Length);
						}
						return memory.ToArray ();
				}
		}

		public static byte[] GzipDecompress (byte[] gzip)
		{
				
				// Create a GZIP stream with decompression mode.
				// ... Then create a buffer and write into while reading from the GZIP stream.
				using (GZipStream stream = new GZipStream(new MemoryStream(gzip),CompressionMode.Decompress)) {
						const int size = 4096;
						byte[] buffer = new byte[size];
						using (MemoryStream memory = new MemoryStream()) {
								int count = 0;
								// Reads 4096-byte chunks until Read returns 0, so the output
								// length is not limited by the input length.
								do {
										count = stream.Read (buffer, 0, size);
										if (count > 0) {
												memory.Write (buffer, 0, count);
										}
								} while (count > 0);
								return memory.ToArray ();
						}
				}
		}
		
		
		/// <summary>
		/// Throws ArgumentException when the name resolves to no address, or to several while the
		/// flag is set; otherwise the first address is used.
		/// </summary>
		public static IPEndPoint GetIPEndPointFromHostName(string hostName, int port, bool throwIfMoreThanOneIP) {
			IPAddress[] addresses = Dns.GetHostAddresses(hostName);
			if (addresses.Length == 0) {
				throw new ArgumentException(
					"Unable to retrieve address from specified host name.", 
					"hostName"
				);
			}
			else if (throwIfMoreThanOneIP && addresses.Length > 1)
			{
				throw new ArgumentException(
					"There is more that one IP address to the specified host.", 
					"hostName"
				);
			}
			return new IPEndPoint(addresses[0], port); // Port gets validated here.
		}


		public static void SendData(Socket socket, byte[] buffer, int offset, int size, int timeout)
		{
			// timeout is in milliseconds, counted from the start of this call.
			int startTickCount = Environment.TickCount;
			int sent = 0;  // how many bytes is already sent
			do
			{
				if (Environment.TickCount > startTickCount + timeout)
					throw new Exception("Timeout.");
				try
				{
					// A partial send moves the offset on: with size 100 and 60 bytes already sent,
					// the next call sends 40 bytes from offset+60.
					sent += socket.Send(buffer, offset + sent, size - sent, SocketFlags.None);
				}
				catch (SocketException ex)
				{
					if (ex.SocketErrorCode == SocketError.WouldBlock ||
						ex.SocketErrorCode == SocketError.IOPending ||
						ex.SocketErrorCode == SocketError.NoBufferSpaceAvailable)
					{
						// socket buffer is probably full, wait and try again
						Thread.Sleep(30);
					} else
						throw ex;  // any serious error occurr
				}
			} while (sent < size);
		}
		/// <summary>
		/// Reads one frame. Once 2 bytes are in, size becomes their big-endian length plus 2, so a
		/// header of 00 0A ends the loop at 12 bytes; returns the count read.
		/// </summary>
		public static int ReceiveData (Socket socket, byte[] buffer, int offset, int size, int timeout)
		{

		int startTickCount = Environment.TickCount;
		int received = 0;  // how many bytes is already received
		bool frameSizeRead = false;
		do {
				if (Environment.TickCount > startTickCount + timeout)
						throw new Exception ("Timeout.");
				try {
						received += socket.Receive (buffer, offset + received, size - received, SocketFlags.None);
					if(!frameSizeRead)
					{
				// A first read of 0 bytes returns 0, which the caller treats as no data; a single
				// byte is kept and the next read completes the length.
				if (received < 2) {
						if (received == 0)
								return  0;
						continue;
						} else if (received >= 2) {
						byte[] sizes = new byte[2];
					sizes [0] = buffer [0];
					sizes [1] = buffer [1];
					int frameSize = SYSAZAClientUtil.byteArrayToShort (sizes) + 2;
					// A frame longer than the space given throws instead of being read past that
					// space.
					if (frameSize > size)
						throw new Exception ("Frame size exceeds buffer.");
					size = frameSize;
					}
					frameSizeRead = true;
					}
				} catch (SocketException ex) {
						if (ex.SocketErrorCode == SocketError.WouldBlock ||
						ex.SocketErrorCode == SocketError.IOPending ||
						ex.SocketErrorCode == SocketError.NoBufferSpaceAvailable) {
						// socket buffer is probably empty, wait and try again
						Thread.Sleep (30);
				} else
						throw ex;  // any serious error occurr
				}
		} while (received < size);
		
		return received;
	}

		public static bool checkInternetAvail()
		{
		bool canGetIP = false;
		  // Carrier data and LAN reachability count as available; NotReachable or any other value
		  // gives false.
		  switch (UnityEngine.Application.internetReachability)
		  {
		case UnityEngine.NetworkReachability.ReachableViaCarrierDataNetwork:
		        canGetIP = true;
		        break;
		      case UnityEngine.NetworkReachability.ReachableViaLocalAreaNetwork:
		        canGetIP = true;
		        break;
		      default:
		        canGetIP = false;
		        break;
		  }
		return canGetIP;
		}
}
