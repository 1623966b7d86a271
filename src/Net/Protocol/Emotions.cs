/*
 * Bundles a list of Emotion structs into one optional Thrift field with ID 1. Setting EmotionsList
 * flags it. Write emits the count followed by each Emotion's own encoding, but only when the flag
 * is set and the list is non-null. Read builds a new list from the header count and decodes each
 * element with Emotion.Read.
 */
using System.Collections.Generic;
namespace Net.Protocol
{
	[System.Serializable()]
	public class Emotions : Thrift.Protocol.TBase
	{
		private List<Emotion> _emotionsList;

		public Isset __isset;
		[System.Serializable()]
		public struct Isset {
			public bool emotionsList;
		}

		public Emotions() {
		}

		public List<Emotion> EmotionsList
		{
			get
			{
				return _emotionsList;
			}
			set
			{
				__isset.emotionsList = true;
				this._emotionsList = value;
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
						// If field 1 arrives with any type other than List, it is skipped, leaving
						// the previous EmotionsList and its flag as they were.
						if (field.Type == Thrift.Protocol.TType.List) {
							{
								EmotionsList = new List<Emotion>();
								Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
								for (int _i2 = 0; _i2 < _list1.Count; ++_i2)
								{
									Emotion _elem3 = new Emotion();
									_elem3.Read(iprot);
									EmotionsList.Add(_elem3);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Emotions");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (EmotionsList != null && __isset.emotionsList) {
				field.Name = "emotionsList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				{
					// For a list of two emotions, the header carries Struct and 2, followed by two
					// nested structs that each end with their own stop marker.
					oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, EmotionsList.Count));
					foreach (Emotion _iter4 in EmotionsList)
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

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("Emotions(");
			bool __first = true;
			// Only the list reference is appended here, after the same null and flag check that
			// Write uses.
			if (EmotionsList != null && __isset.emotionsList) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("EmotionsList: ");
				__sb.Append(EmotionsList);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
