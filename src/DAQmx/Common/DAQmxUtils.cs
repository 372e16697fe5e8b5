using NationalInstruments.DAQmxUtil;
using NationalInstruments.VSDesigner.VS;
using System;

namespace NationalInstruments.DAQmx.Common
{
	/// <summary>
	/// Generic utility class for DAQmx features dealing with .NET (C#, VB, or C++)
	/// </summary>
	public class DAQmxUtils
	{
		private DAQmxUtils(){}

        /// <summary>
        /// The different types of DAQmx Queries
        /// </summary>
        public enum QueryType : int
        {
            Device, 
            PhysicalChannel, 
            Scale, 
            Signal, 
            Switch, 
            Task, 
            Terminal, 
            Trigger, 
            VirtualChannel
        }

        /// <summary>
        /// Returns the list of available "items" specified by the querytype, with the 
        /// filter's passed in.
        /// </summary>
        /// <param name="type">QueryType to perform</param>
        /// <param name="filter">Filter for the resulting objects</param>
        public static string[] GetList(QueryType type, object filter)
        {
            // A QueryType without a case leaves query null, so Refresh would throw.
            QueryList query = null;
				
            switch (type)
            {
                case QueryType.Device:
                    query = QueryList.GetDeviceQuery();

                    break;
                case QueryType.PhysicalChannel:
                    // The filter is cast to the type each query expects, so a filter of the wrong
                    // type throws InvalidCastException.
                    query = QueryList.GetPhysicalChannelQuery((PhysicalChannelFilters)filter);

                    break;
                case QueryType.Scale:
                    query = QueryList.GetScaleQuery();

                    break;
                case QueryType.Signal:
                    query = QueryList.GetSignalQuery();

                    break;
                case QueryType.Switch:
                    query = QueryList.GetSwitchQuery((SwitchFilters)filter);

                    break;
                case QueryType.Task:
                    query = QueryList.GetTaskQuery();

                    break;
                case QueryType.Terminal:
                    query = QueryList.GetTerminalQuery((TerminalFilters)filter);

                    break;
                case QueryType.Trigger:
                    query = QueryList.GetTriggerQuery((TriggerFilters)filter);

                    break;
                case QueryType.VirtualChannel:
                    query = QueryList.GetVirtualChannelQuery((VirtualChannelFilters)filter);

                    break;
            }

            // Refresh runs before reading Length so the list shows what is installed now.
            query.Refresh();
            String[] items = new String[query.Length];
            for (int counter = 0; counter < query.Length; counter++)
            {
                items[counter] = query.Item(counter).Name;
            }

            return items;
        }

        /// <summary>
        /// Returns the Guid of the task in the current project with the specified task name.
        /// Returns System.Guid.Empty if such a task cannot be found.
        /// </summary>
        /// <param name="taskName">The name of the task</param>
        public static Guid GetTaskID(string taskName)
        {
            // Tasks are matched by exact, case-sensitive name, and the first match wins.
            QueryList query = QueryList.GetTaskQuery();
            query.Refresh();
            foreach (QueryListItem item in query)
            {
                if (item.Name == taskName)
                {
                    return item.ObjectID;
                }
            }
            return Guid.Empty;
        }
	}
}
