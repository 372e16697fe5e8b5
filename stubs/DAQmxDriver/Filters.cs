// Stand-in for the DAQmx driver's query filters: the members a configuration entry may name.
using System;

namespace NationalInstruments.DAQmxUtil
{
	/// <summary>Filters a physical channel query.</summary>
	[Flags]
	public enum PhysicalChannelFilters { AI = 1, AO = 2, DILine = 4, DOLine = 8, CI = 16, CO = 32 }

	/// <summary>Filters a switch query.</summary>
	[Flags]
	public enum SwitchFilters { Channel = 1, Relay = 2 }

	/// <summary>Filters a terminal query.</summary>
	[Flags]
	public enum TerminalFilters { PFI = 1, RTSI = 2, Internal = 4 }

	/// <summary>Filters a trigger query.</summary>
	[Flags]
	public enum TriggerFilters { Start = 1, Reference = 2, Pause = 4 }

	/// <summary>Filters a global virtual channel query.</summary>
	[Flags]
	public enum VirtualChannelFilters { AI = 1, AO = 2, DI = 4, DO = 8, CI = 16, CO = 32 }
}
