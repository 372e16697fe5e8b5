/*
 * Tests the DAQmxUtils queries against driver configurations that TestDriver writes. GetList is
 * checked per query type, with and without filter flags, and GetTaskID for exact-name lookup. Each
 * configuration line gives a kind, a name and, for some kinds, a subtype or a GUID.
 */
using System;

using NationalInstruments.DAQmxUtil;
using Xunit;

namespace NationalInstruments.DAQmx.Common.Tests
{
	public class DAQmxUtilsTests
	{
		/// <summary>
		/// A fixed GUID, so the lookup result can be compared exactly.
		/// </summary>
		private const string TaskGuid = "3b0d7e62-5f0a-4c8e-9a51-2f6b1c7d9e40";

		[Fact]
		public void GetListGivesTheNamesOfEachKindTheDriverHoldsNow()
		{
			TestDriver.Configure("Device Dev1", "PhysicalChannel Dev1/ai0 AI", "PhysicalChannel Dev1/ao0 AO",
				"PhysicalChannel Dev1/ctr0 CO", "Scale Scale0", "Signal /Dev1/ai/SampleClock",
				"Switch Sw/ch0 Channel", "Switch Sw/r0 Relay", "Task Voltage " + TaskGuid,
				"Terminal /Dev1/PFI0 PFI", "Terminal /Dev1/RTSI0 RTSI", "Trigger /Dev1/ai/StartTrigger Start",
				"Trigger /Dev1/ai/PauseTrigger Pause", "VirtualChannel V0 AI", "VirtualChannel V1 DO");

			Assert.Equal(new[] { "Dev1" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Device, null));
			// The flags combine with |: AI|CO returns ai0 and ctr0 in configuration order, and the
			// AO channel is left out.
			Assert.Equal(new[] { "Dev1/ai0", "Dev1/ctr0" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.PhysicalChannel, PhysicalChannelFilters.AI | PhysicalChannelFilters.CO));
			Assert.Equal(new[] { "Scale0" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Scale, null));
			Assert.Equal(new[] { "/Dev1/ai/SampleClock" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Signal, null));
			Assert.Equal(new[] { "Sw/r0" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Switch, SwitchFilters.Relay));
			Assert.Equal(new[] { "Voltage" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Task, null));
			Assert.Equal(new[] { "/Dev1/RTSI0" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Terminal, TerminalFilters.RTSI));
			Assert.Equal(new[] { "/Dev1/ai/StartTrigger" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Trigger, TriggerFilters.Start));
			Assert.Equal(new[] { "V1" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.VirtualChannel, VirtualChannelFilters.DO));

			// Writing a new configuration replaces the old entries, and GetList returns only the
			// current devices.
			TestDriver.Configure("Device Dev2", "Device Dev3");
			Assert.Equal(new[] { "Dev2", "Dev3" }, DAQmxUtils.GetList(DAQmxUtils.QueryType.Device, null));
		}

		[Fact]
		public void GetTaskIDGivesTheGuidOfTheTaskWithThatExactName()
		{
			// The device named Voltage is another kind, and a second Voltage task with a random
			// GUID follows the first. The expected answer is the first task's GUID.
			TestDriver.Configure("Device Voltage", "Task Voltage " + TaskGuid, "Task Voltage " + Guid.NewGuid());

			Assert.Equal(new Guid(TaskGuid), DAQmxUtils.GetTaskID("Voltage"));
			// Matching is case-sensitive and on the whole name, so "voltage" and "Volt" both give
			// Guid.Empty.
			Assert.Equal(Guid.Empty, DAQmxUtils.GetTaskID("voltage"));
			Assert.Equal(Guid.Empty, DAQmxUtils.GetTaskID("Volt"));
		}
	}
}
