/*
 * A named factory for filter objects; the parser picks a module by the first dot-separated part of
 * a name and gets a new object from it through CreateObject.
 */
using System;



namespace SDK.Packets
{
	public abstract class PacketFilterModule
	{
		private String name_;

		public PacketFilterModule(String name)
		{
			name_ = name;
		}

		public String Name
		{
			get { return name_; }
		}

		internal PacketFilterObject CreateObject()
		{
			return OnCreateObject();
		}

		protected abstract PacketFilterObject OnCreateObject();
	}
}
