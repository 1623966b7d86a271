/*
 * Holds the reply to a request as a request code, a result code and a list of ResultParam, and
 * moves it to and from a Thrift protocol. Each property setter raises its __isset flag. Write and
 * ToString look only at flagged fields, and Read fills fields through the setters, so a decoded
 * object flags just the fields that arrived with the expected type. Field ids 1 to 3 and their
 * types are the wire contract with the peer.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class AdvancedResult : Thrift.Protocol.TBase
	{
		private int _requestCode;

		private int _resultCode;

		private List<ResultParam> _paramList;

		/// <summary>
		/// Public, so a flag can be set or cleared without the setter; the getters never check it,
		/// so an absent field reads as 0 or null.
		/// </summary>
		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool requestCode;
			public bool resultCode;
			public bool paramList;
		}

		public AdvancedResult() {
		}

		/// <summary>
		/// Carries a request code from SystemConstants or AdvancedRequest, such as
		/// AdvancedRequest.USER_VALIDATE (41).
		/// </summary>
		public int RequestCode
		{
			get
			{
				return _requestCode;
			}
			set
			{
				__isset.requestCode = true;
				this._requestCode = value;
			}
		}

		public int ResultCode
		{
			get
			{
				return _resultCode;
			}
			set
			{
				__isset.resultCode = true;
				this._resultCode = value;
			}
		}

		public List<ResultParam> ParamList
		{
			get
			{
				return _paramList;
			}
			set
			{
				__isset.paramList = true;
				this._paramList = value;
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
							RequestCode = iprot.ReadI32();
						} else { 
							// A field with the right id but the wrong type is skipped, so
							// RequestCode is left unchanged and its flag is not raised.
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.I32) {
							ResultCode = iprot.ReadI32();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								// A new list is built each time this field appears, sized by the
								// count in the list header, and each ResultParam reads itself in
								// turn.
								ParamList = new List<ResultParam>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									ResultParam _elem3 = new ResultParam();
									_elem3.Read(iprot);
									ParamList.Add(_elem3);
								}
								iprot.ReadListEnd();
							}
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AdvancedResult");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.requestCode) {
				field.Name = "requestCode";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RequestCode);
				oprot.WriteFieldEnd();
			}
			if (__isset.resultCode) {
				field.Name = "resultCode";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(ResultCode);
				oprot.WriteFieldEnd();
			}
			// A list set to null raises the flag but is not written, so the peer sees the field as
			// absent.
			if (ParamList != null && __isset.paramList) {
				field.Name = "paramList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				{
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, ParamList.Count));
					foreach (ResultParam _iter4 in ParamList)
					{
						_iter4.Write(oprot);
					}
					oprot.WriteListEnd();
				}
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists only flagged fields with a comma between them; with only ResultCode set to 3 it
		/// gives "AdvancedResult(ResultCode: 3)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("AdvancedResult(");
			bool __first = true;
			if (__isset.requestCode) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("RequestCode: ");
				__sb.Append(RequestCode);
			}
			if (__isset.resultCode) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ResultCode: ");
				__sb.Append(ResultCode);
			}
			if (ParamList != null && __isset.paramList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("ParamList: ");
				__sb.Append(ParamList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
