// Stand-in for the Unity.IO.Compression plug-in: GZipStream and CompressionMode over System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
	public enum CompressionMode
	{
		Decompress = 0,
		Compress = 1
	}

	public class GZipStream : System.IO.Compression.GZipStream
	{
		public GZipStream(Stream stream, CompressionMode mode) : base(stream, Map(mode)) { }

		public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen) : base(stream, Map(mode), leaveOpen) { }

		static System.IO.Compression.CompressionMode Map(CompressionMode mode)
		{
			return mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress;
		}
	}
}
