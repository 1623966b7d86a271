// Stand-in for the old synchronous Apache Thrift C# library: the protocol types that the
// generated Net.Protocol classes call.
using System;
using Thrift.Transport;

namespace Thrift
{
    public class TException : Exception
    {
        public TException(string message) : base(message)
        {
        }
    }
}

namespace Thrift.Protocol
{
    public interface TAbstractBase
    {
        void Write(TProtocol oprot);
    }

    public interface TBase : TAbstractBase
    {
        void Read(TProtocol iprot);
    }

    public enum TType : byte
    {
        Stop = 0,
        Void = 1,
        Bool = 2,
        Byte = 3,
        Double = 4,
        I16 = 6,
        I32 = 8,
        I64 = 10,
        String = 11,
        Struct = 12,
        Map = 13,
        Set = 14,
        List = 15
    }

    public struct TField
    {
        public TField(string name, TType type, short id)
        {
            Name = name;
            Type = type;
            ID = id;
        }

        public string Name { get; set; }
        public TType Type { get; set; }
        public short ID { get; set; }
    }

    public struct TStruct
    {
        public TStruct(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    public struct TList
    {
        public TList(TType elementType, int count)
        {
            ElementType = elementType;
            Count = count;
        }

        public TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TSet
    {
        public TSet(TType elementType, int count)
        {
            ElementType = elementType;
            Count = count;
        }

        public TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TMap
    {
        public TMap(TType keyType, TType valueType, int count)
        {
            KeyType = keyType;
            ValueType = valueType;
            Count = count;
        }

        public TType KeyType { get; set; }
        public TType ValueType { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// Unlike Thrift's own TProtocol, this stub declares no message-level calls (WriteMessageBegin,
    /// ReadMessageBegin and their ends), so it can only encode and decode bare structs, not RPC
    /// call envelopes.
    /// </summary>
    public abstract class TProtocol
    {
        protected TProtocol(TTransport trans)
        {
            Transport = trans;
        }

        public TTransport Transport { get; private set; }

        public abstract void WriteStructBegin(TStruct struc);
        public abstract void WriteStructEnd();
        public abstract void WriteFieldBegin(TField field);
        public abstract void WriteFieldEnd();
        public abstract void WriteFieldStop();
        public abstract void WriteListBegin(TList list);
        public abstract void WriteListEnd();
        public abstract void WriteSetBegin(TSet set);
        public abstract void WriteSetEnd();
        public abstract void WriteMapBegin(TMap map);
        public abstract void WriteMapEnd();
        public abstract void WriteBool(bool b);
        public abstract void WriteByte(sbyte b);
        public abstract void WriteI16(short i16);
        public abstract void WriteI32(int i32);
        public abstract void WriteI64(long i64);
        public abstract void WriteDouble(double d);
        public abstract void WriteBinary(byte[] b);

        public void WriteString(string s)
        {
            WriteBinary(System.Text.Encoding.UTF8.GetBytes(s));
        }

        public abstract TStruct ReadStructBegin();
        public abstract void ReadStructEnd();
        public abstract TField ReadFieldBegin();
        public abstract void ReadFieldEnd();
        public abstract TList ReadListBegin();
        public abstract void ReadListEnd();
        public abstract TSet ReadSetBegin();
        public abstract void ReadSetEnd();
        public abstract TMap ReadMapBegin();
        public abstract void ReadMapEnd();
        public abstract bool ReadBool();
        public abstract sbyte ReadByte();
        public abstract short ReadI16();
        public abstract int ReadI32();
        public abstract long ReadI64();
        public abstract double ReadDouble();
        public abstract byte[] ReadBinary();

        public string ReadString()
        {
            return System.Text.Encoding.UTF8.GetString(ReadBinary());
        }
    }

    /// <summary>Thrift's binary encoding: big-endian numbers, fields as type byte + id, no field names.</summary>
    public class TBinaryProtocol : TProtocol
    {
        /// <summary>
        /// Thrift's TBinaryProtocol also takes strict read and write options, which control the
        /// version header on messages; this stub takes only the transport because it has no
        /// messages to version.
        /// </summary>
        public TBinaryProtocol(TTransport trans) : base(trans)
        {
        }

        private void WriteRaw(byte[] b)
        {
            Transport.Write(b, 0, b.Length);
        }

        private byte[] ReadRaw(int n)
        {
            if (n < 0)
            {
                throw new TException("Negative length " + n);
            }
            byte[] b = new byte[n];
            Transport.ReadAll(b, 0, n);
            return b;
        }

        public override void WriteStructBegin(TStruct struc) { }
        public override void WriteStructEnd() { }

        public override void WriteFieldBegin(TField field)
        {
            WriteByte((sbyte)field.Type);
            WriteI16(field.ID);
        }

        public override void WriteFieldEnd() { }

        public override void WriteFieldStop()
        {
            WriteByte((sbyte)TType.Stop);
        }

        public override void WriteListBegin(TList list)
        {
            WriteByte((sbyte)list.ElementType);
            WriteI32(list.Count);
        }

        public override void WriteListEnd() { }

        public override void WriteSetBegin(TSet set)
        {
            WriteByte((sbyte)set.ElementType);
            WriteI32(set.Count);
        }

        public override void WriteSetEnd() { }

        public override void WriteMapBegin(TMap map)
        {
            WriteByte((sbyte)map.KeyType);
            WriteByte((sbyte)map.ValueType);
            WriteI32(map.Count);
        }

        public override void WriteMapEnd() { }

        public override void WriteBool(bool b)
        {
            WriteByte(b ? (sbyte)1 : (sbyte)0);
        }

        public override void WriteByte(sbyte b)
        {
            WriteRaw(new byte[] { (byte)b });
        }

        public override void WriteI16(short i16)
        {
            WriteRaw(new byte[] { (byte)(i16 >> 8), (byte)i16 });
        }

        public override void WriteI32(int i32)
        {
            WriteRaw(new byte[] { (byte)(i32 >> 24), (byte)(i32 >> 16), (byte)(i32 >> 8), (byte)i32 });
        }

        public override void WriteI64(long i64)
        {
            byte[] b = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                b[i] = (byte)(i64 >> (56 - 8 * i));
            }
            WriteRaw(b);
        }

        public override void WriteDouble(double d)
        {
            WriteI64(BitConverter.DoubleToInt64Bits(d));
        }

        public override void WriteBinary(byte[] b)
        {
            WriteI32(b.Length);
            WriteRaw(b);
        }

        public override TStruct ReadStructBegin()
        {
            return new TStruct();
        }

        public override void ReadStructEnd() { }

        public override TField ReadFieldBegin()
        {
            TField field = new TField();
            field.Type = (TType)ReadByte();
            if (field.Type != TType.Stop)
            {
                field.ID = ReadI16();
            }
            return field;
        }

        public override void ReadFieldEnd() { }

        public override TList ReadListBegin()
        {
            TType type = (TType)ReadByte();
            return new TList(type, ReadI32());
        }

        public override void ReadListEnd() { }

        public override TSet ReadSetBegin()
        {
            TType type = (TType)ReadByte();
            return new TSet(type, ReadI32());
        }

        public override void ReadSetEnd() { }

        public override TMap ReadMapBegin()
        {
            TType keyType = (TType)ReadByte();
            TType valueType = (TType)ReadByte();
            return new TMap(keyType, valueType, ReadI32());
        }

        public override void ReadMapEnd() { }

        public override bool ReadBool()
        {
            return ReadByte() == 1;
        }

        public override sbyte ReadByte()
        {
            return (sbyte)ReadRaw(1)[0];
        }

        public override short ReadI16()
        {
            byte[] b = ReadRaw(2);
            return (short)((b[0] << 8) | b[1]);
        }

        public override int ReadI32()
        {
            byte[] b = ReadRaw(4);
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        public override long ReadI64()
        {
            byte[] b = ReadRaw(8);
            long result = 0;
            for (int i = 0; i < 8; i++)
            {
                result = (result << 8) | b[i];
            }
            return result;
        }

        public override double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(ReadI64());
        }

        public override byte[] ReadBinary()
        {
            return ReadRaw(ReadI32());
        }
    }

    public static class TProtocolUtil
    {
        /// <summary>Reads past one value of the given type, nested values included.</summary>
        public static void Skip(TProtocol prot, TType type)
        {
            switch (type)
            {
                case TType.Bool: prot.ReadBool(); break;
                case TType.Byte: prot.ReadByte(); break;
                case TType.I16: prot.ReadI16(); break;
                case TType.I32: prot.ReadI32(); break;
                case TType.I64: prot.ReadI64(); break;
                case TType.Double: prot.ReadDouble(); break;
                case TType.String: prot.ReadBinary(); break;
                case TType.Struct:
                    prot.ReadStructBegin();
                    while (true)
                    {
                        TField field = prot.ReadFieldBegin();
                        if (field.Type == TType.Stop)
                        {
                            break;
                        }
                        Skip(prot, field.Type);
                        prot.ReadFieldEnd();
                    }
                    prot.ReadStructEnd();
                    break;
                case TType.Map:
                    TMap map = prot.ReadMapBegin();
                    for (int i = 0; i < map.Count; i++)
                    {
                        Skip(prot, map.KeyType);
                        Skip(prot, map.ValueType);
                    }
                    prot.ReadMapEnd();
                    break;
                case TType.Set:
                    TSet set = prot.ReadSetBegin();
                    for (int i = 0; i < set.Count; i++)
                    {
                        Skip(prot, set.ElementType);
                    }
                    prot.ReadSetEnd();
                    break;
                case TType.List:
                    TList list = prot.ReadListBegin();
                    for (int i = 0; i < list.Count; i++)
                    {
                        Skip(prot, list.ElementType);
                    }
                    prot.ReadListEnd();
                    break;
                default:
                    throw new TException("Cannot skip field of type " + type);
            }
        }
    }
}
