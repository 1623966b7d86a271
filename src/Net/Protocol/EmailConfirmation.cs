/*
 * Holds the outcome of an email confirmation as one optional EmailConfirmationResult field,
 * carried as a 32-bit integer. The setter flags the field, and Write sends it only when it is
 * flagged. Read restores it by casting the received int back to the enum.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class EmailConfirmation : Thrift.Protocol.TBase
	{
		private EmailConfirmationResult _result;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool result;
		}

		public EmailConfirmation() {
		}

		public EmailConfirmationResult Result
		{
			get
			{
				return _result;
			}
			set
			{
				__isset.result = true;
				this._result = value;
			}
		}

		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.I32) {
							// The int is cast with no range check, so a number with no named
							// member still sets Result and its flag.
							Result = (EmailConfirmationResult)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					default: 
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		public void Write(Thrift.Protocol.TProtocol oprot) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("EmailConfirmation");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.result) {
				field.Name = "result";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The enum is written as its underlying integer value.
				oprot.WriteI32((int)Result);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("EmailConfirmation(");
			bool __first = true;
			if (__isset.result) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Result: ");
				__sb.Append(Result);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
