/*
 * Changes one named item of each gate's device property and has the gate select a device with the
 * changed property. NewInstance splits the argument into a name and a value. SetPropInstance makes
 * the change in OnExec: for each gate it clones the property, finds the item by reflection,
 * converts the value text to the item's type and sets it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Application.Modules;

namespace Application.Commands
{
	/// <summary>
	/// setprop : "name value" で各ゲートのデバイス特性の項目を変更し、その特性でデバイスを作り直します。
	/// </summary>
	internal sealed class CmdSetProp : CommandModule
	{
		public override string Name
		{
			get { return "setprop"; }
		}

		public override CommandInstance NewInstance(IEnumerable<MdGate> gates, string args)
		{
			// The split stops at the first gap, so the value keeps any inner spaces: "Parity None"
			// gives "Parity" and "None", and "Name a b" gives "Name" and "a b". A lone word gives
			// one piece and returns null.
			var words = args.Trim().Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length < 2)
				return null;

			return new SetPropInstance(gates, words[0], words[1].Trim());
		}

		private sealed class SetPropInstance : CommandInstance
		{
			private MdGate[] gates_;
			private string name_;
			private string value_;

			public SetPropInstance(IEnumerable<MdGate> gates, string name, string value)
			{
				gates_ = gates.ToArray();
				name_ = name;
				value_ = value;
			}

			protected override RunningState OnExec()
			{
				foreach (var gate in gates_)
				{
					if (gate.DeviceProperty == null)
						continue;

					// A gate whose property has no such item, or that cannot take the value, is left
					// as it is.
					var devp = gate.DeviceProperty.Clone();
					// The lookup is by exact public property name on the runtime type, so the same
					// name can match on some gates' property types and not on others.
					var info = devp.GetType().GetProperty(name_);
					if (info == null || !info.CanWrite)
						continue;

					object value;
					try
					{
						value = SDK.Converter.String2Object.Encode(value_, info.PropertyType);
					}
					catch (Exception)
					{
						continue;
					}
					if (value == null)
						continue;

					info.SetValue(devp, value, null);
					// SelectDevice receives the changed object, not gate.DeviceProperty, and it is
					// reached only after the conversion and assignment succeed.
					gate.SelectDevice(devp);
				}

				return RunningState.Complete;
			}
		}
	}
}
