// Stand-in for the old synchronous Apache Thrift C# library: the transports.
using System.IO;

namespace Thrift.Transport
{
    public abstract class TTransport
    {
        public abstract int Read(byte[] buf, int off, int len);
        public abstract void Write(byte[] buf, int off, int len);

        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int ret = Read(buf, off + got, len - got);
                if (ret <= 0)
                {
                    throw new TException("Cannot read, remote side has closed");
                }
                got += ret;
            }
            return got;
        }
    }

    /// <summary>Reads from the bytes it was given, or collects what is written.</summary>
    public class TMemoryBuffer : TTransport
    {
        private readonly MemoryStream _stream;

        public TMemoryBuffer()
        {
            _stream = new MemoryStream();
        }

        public TMemoryBuffer(byte[] buf)
        {
            _stream = new MemoryStream(buf);
        }

        public override int Read(byte[] buf, int off, int len)
        {
            return _stream.Read(buf, off, len);
        }

        public override void Write(byte[] buf, int off, int len)
        {
            _stream.Write(buf, off, len);
        }

        public byte[] GetBuffer()
        {
            return _stream.ToArray();
        }
    }
}

namespace Thrift.Collections
{
    public class THashSet<T> : System.Collections.Generic.HashSet<T>
    {
    }
}
