// Replacement of the Unity.IO.Compression plug-in's GZipStream (Unity.IO.Compression), written for the game's zip helpers, handing on to System.IO.Compression.
using System.IO;

namespace Unity.IO.Compression
{
	/// <summary>
	/// Wraps System.IO.Compression's GZipStream, passing reads, writes, flushes and disposal
	/// through to it, while seeking, length and position throw NotSupportedException.
	/// </summary>
	public class GZipStream : Stream
	{
		readonly Stream inner;

		public GZipStream(Stream stream, CompressionMode mode) : this(stream, mode, false)
		{
		}

		public GZipStream(Stream stream, CompressionMode mode, bool leaveOpen)
		{
			inner = new System.IO.Compression.GZipStream(stream, mode == CompressionMode.Compress ? System.IO.Compression.CompressionMode.Compress : System.IO.Compression.CompressionMode.Decompress, leaveOpen);
		}

		public override bool CanRead { get { return inner.CanRead; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return inner.CanWrite; } }
		public override long Length { get { throw new System.NotSupportedException(); } }
		public override long Position { get { throw new System.NotSupportedException(); } set { throw new System.NotSupportedException(); } }
		public override void Flush() { inner.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { return inner.Read(buffer, offset, count); }
		public override void Write(byte[] buffer, int offset, int count) { inner.Write(buffer, offset, count); }
		public override long Seek(long offset, SeekOrigin origin) { throw new System.NotSupportedException(); }
		public override void SetLength(long value) { throw new System.NotSupportedException(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				inner.Dispose();
			base.Dispose(disposing);
		}
	}
}
