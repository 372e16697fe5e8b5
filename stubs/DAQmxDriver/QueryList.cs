// Stand-in for the DAQmx driver's query of the objects it holds: devices, channels, scales,
// signals, switches, tasks, terminals, triggers and global virtual channels, read from the driver
// configuration file (see DriverConfiguration).
using System;
using System.Collections;

namespace NationalInstruments.DAQmxUtil
{
	/// <summary>
	/// A query of one kind of object the driver holds, optionally filtered.
	/// </summary>
	public class QueryList : IEnumerable
	{
		private string _kind;
		private Enum _filter;
		private ArrayList _items = new ArrayList();

		private QueryList(string kind, Enum filter)
		{
			_kind = kind;
			_filter = filter;
		}

		public static QueryList GetDeviceQuery() { return new QueryList("Device", null); }
		public static QueryList GetPhysicalChannelQuery(PhysicalChannelFilters filter) { return new QueryList("PhysicalChannel", filter); }
		public static QueryList GetScaleQuery() { return new QueryList("Scale", null); }
		public static QueryList GetSignalQuery() { return new QueryList("Signal", null); }
		public static QueryList GetSwitchQuery(SwitchFilters filter) { return new QueryList("Switch", filter); }
		public static QueryList GetTaskQuery() { return new QueryList("Task", null); }
		public static QueryList GetTerminalQuery(TerminalFilters filter) { return new QueryList("Terminal", filter); }
		public static QueryList GetTriggerQuery(TriggerFilters filter) { return new QueryList("Trigger", filter); }
		public static QueryList GetVirtualChannelQuery(VirtualChannelFilters filter) { return new QueryList("VirtualChannel", filter); }

		/// <summary>
		/// Reads the objects of this query's kind that the driver holds now. A filtered query keeps
		/// the entries whose filter member is set in the filter.
		/// </summary>
		public void Refresh()
		{
			_items.Clear();
			foreach (string[] entry in DriverConfiguration.ReadEntries())
			{
				if (entry[0] == _kind && (_filter == null || (entry.Length > 2 && IsInFilter(entry[2]))))
				{
					_items.Add(new QueryListItem(entry[1], _kind == "Task" ? new Guid(entry[2]) : Guid.Empty));
				}
			}
		}

		private bool IsInFilter(string member)
		{
			return (Convert.ToInt64(_filter) & Convert.ToInt64(Enum.Parse(_filter.GetType(), member))) != 0;
		}

		/// <summary>
		/// The number of objects found by the last Refresh.
		/// </summary>
		public int Length
		{
			get { return _items.Count; }
		}

		/// <summary>
		/// The object at the given index.
		/// </summary>
		public QueryListItem Item(int index)
		{
			return (QueryListItem)_items[index];
		}

		public IEnumerator GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}

	/// <summary>
	/// One object found by a query.
	/// </summary>
	public class QueryListItem
	{
		private string _name;
		private Guid _objectID;

		internal QueryListItem(string name, Guid objectID)
		{
			_name = name;
			_objectID = objectID;
		}

		/// <summary>The object's name.</summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>The object's ID; Guid.Empty for all but tasks.</summary>
		public Guid ObjectID
		{
			get { return _objectID; }
		}
	}
}
