/*
 * Reads SST items and alarms from a KlvMessage keyed by SSTEncoder values. Items are decoded from
 * raw property bytes, while each alarm is itself a serialized KlvMessage that is parsed and then
 * wrapped.
 */
namespace BrimstoneCore.Decoders
{
    using System;

	using BrimstoneCore.Messaging;
	using BrimstoneCore.Encoders;

	public class SSTDecoder:BaseDecoder
	{
		public SSTDecoder(BrimstoneCore.Messaging.KlvMessage message):base(message) {}
		protected override byte GetObjectKey()
		{
			return SSTEncoder.ObjectKey;
		}
		public SSTEncoder.SSTItem GetItem(SSTEncoder.SSTItems id)
		{
			return SSTEncoder.SSTItem.FromBytes(this.GetProperty((byte)id));
		}
		public SSTEncoder.SSTAlarmItem GetAlarm(Enum id)
		{
			byte[] buffer = Message.GetProperty(id);
            return new SSTEncoder.SSTAlarmItem(KlvMessage.FromBytes(buffer));
		}
		public void Remove(int id)
		{
			Message.Remove(id);
		}
	}
}
