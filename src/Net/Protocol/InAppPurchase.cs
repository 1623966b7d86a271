/*
 * Describes one optional purchase report: an AppType enum carried as a 32-bit integer (field 1)
 * and two strings, id and receipt (fields 2 and 3). Setters set the Isset flags. Write emits the
 * enum whenever its flag is set, and each string only when set and non-null. Read restores each
 * field from one of the expected wire type and skips the rest.
 */
namespace Net.Protocol
{
	[System.Serializable()]
	public class InAppPurchase : Thrift.Protocol.TBase
	{
		private AppType _app;

		private string _id;

		private string _receipt;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool app;
			public bool id;
			public bool receipt;
		}

		public InAppPurchase() {
		}

		public AppType App
		{
			get
			{
				return _app;
			}
			set
			{
				__isset.app = true;
				this._app = value;
			}
		}

		public string Id
		{
			get
			{
				return _id;
			}
			set
			{
				__isset.id = true;
				this._id = value;
			}
		}

		public string Receipt
		{
			get
			{
				return _receipt;
			}
			set
			{
				__isset.receipt = true;
				this._receipt = value;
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
							// The int is cast straight to AppType, so an integer with no named
							// member is kept as is.
							App = (AppType)iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.String) {
							Id = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.String) {
							Receipt = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("InAppPurchase");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The enum is a value type, so its flag alone decides; an App never assigned is
			// omitted rather than sent as its default 0.
			if (__isset.app) {
				field.Name = "app";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// Written as its underlying int, which is what the cast in Read's case 1 expects.
				oprot.WriteI32((int)App);
				oprot.WriteFieldEnd();
			}
			if (Id != null && __isset.id) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Id);
				oprot.WriteFieldEnd();
			}
			if (Receipt != null && __isset.receipt) {
				field.Name = "receipt";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Receipt);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("InAppPurchase(");
			// With only Id = "p1" assigned, the result is "InAppPurchase(Id: p1)"; App is left out
			// because its flag is false, even though its value reads as 0.
			bool __first = true;
			if (__isset.app) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("App: ");
				__sb.Append(App);
			}
			if (Id != null && __isset.id) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Id: ");
				__sb.Append(Id);
			}
			if (Receipt != null && __isset.receipt) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Receipt: ");
				__sb.Append(Receipt);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
