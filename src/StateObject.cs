using System.Net.Sockets;


// State object for receiving data from remote device.
public class StateObject
{
		/// <summary>
		/// Fixed 1 KB buffer paired with a TcpClient for async receives.
		/// </summary>
		public const int BUFFER_SIZE = 1024;
		public TcpClient workSocket = null;
		public byte[] buffer = new byte[BUFFER_SIZE];
		public StateObject ()
		{
		}
}
