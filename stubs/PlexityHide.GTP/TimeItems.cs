// Stands in for the commercial grid and Gantt control library (namespace PlexityHide.GTP) that the
// program's forms use: the bars (time items) of a Gantt row's layer, read from and written back to
// the layer's bound list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;

namespace PlexityHide.GTP
{
	public delegate void TimeItemToDSEventHandler(TimeItemDataConnect aTimeItemDataConnect, TimeItemAndDSArgs args);

	/// <summary>One value on its way between a list item's property and a time item.</summary>
	public class TimeItemAndDSArgs : EventArgs
	{
		internal TimeItemAndDSArgs(PropertyDescriptor propertyDescriptorInDS, object currencyManagerListItem, TimeItem timeItem)
		{
			PropertyDescriptorInDS = propertyDescriptorInDS;
			CurrencyManagerListItem = currencyManagerListItem;
			TimeItem = timeItem;
			GoOnSetValue = true;
		}

		public PropertyDescriptor PropertyDescriptorInDS { get; }
		public object CurrencyManagerListItem { get; }
		public TimeItem TimeItem { get; }
		/// <summary>A handler sets it false to keep the value from being copied.</summary>
		public bool GoOnSetValue { get; set; }
	}

	/// <summary>The binding of a layer: its list's CurrencyManager and the events around each copied value.</summary>
	public class TimeItemDataConnect
	{
		internal CurrencyManager currencyManager;

		public CurrencyManager CurrencyManager { get { return currencyManager; } }

		/// <summary>Raised before a moved or resized bar's Start or Stop is written to its list item.</summary>
		public event TimeItemToDSEventHandler OnBeforeTimeItemToDS;
		/// <summary>Raised before a list item's Start or Stop is read into its bar.</summary>
		public event TimeItemToDSEventHandler OnBeforeDSToTimeItem;

		internal void BeforeTimeItemToDS(TimeItemAndDSArgs args)
		{
			if (OnBeforeTimeItemToDS != null)
				OnBeforeTimeItemToDS(this, args);
		}

		internal void BeforeDSToTimeItem(TimeItemAndDSArgs args)
		{
			if (OnBeforeDSToTimeItem != null)
				OnBeforeDSToTimeItem(this, args);
		}
	}

	public class TimeItemText
	{
		public TimeItemText() { }
		public string Text { get; set; }
		/// <summary>Names the TimeItemTextLayout of the Gantt used to draw the text.</summary>
		public string TimeItemTextLayoutName { get; set; }
	}

	public class TimeItemTexts : Collection<TimeItemText>
	{
		public new int Add(TimeItemText t) { base.Add(t); return Count - 1; }
	}

	/// <summary>A bar from Start to Stop in a layer; a bar read from the layer's list keeps its list item.</summary>
	public class TimeItem
	{
		internal object listItem;

		internal TimeItem(Layer layer, object listItem)
		{
			Layer = layer;
			this.listItem = listItem;
			TimeItemTexts = new TimeItemTexts();
		}

		public DateTime Start { get; private set; }
		public DateTime Stop { get; private set; }
		public Layer Layer { get; }
		public TimeItemTexts TimeItemTexts { get; }
		public GanttRow GanttRow { get { return Layer.GanttRow; } }

		/// <summary>The position in the layer, which for bars read from the list is the list item's index.</summary>
		public int Index { get { return Layer.items.IndexOf(this); } }

		internal void SetTimes(DateTime start, DateTime stop)
		{
			Start = start;
			Stop = stop;
		}
	}

	/// <summary>
	/// The bars of a row: one per item of DataSourceList, with Start and Stop read from the item's
	/// properties named NameInDS_Start and NameInDS_Stop. An IBindingList is followed as it changes.
	/// </summary>
	public class Layer
	{
		internal readonly List<TimeItem> items = new List<TimeItem>();
		private IList dataSourceList;
		private TimeItemDataConnect timeItemDataConnect;

		internal Layer(GanttRow ganttRow) { GanttRow = ganttRow; }

		internal GanttRow GanttRow { get; }

		public string NameInDS_Start { get; set; }
		public string NameInDS_Stop { get; set; }
		/// <summary>Names the Gantt's TimeItemLayout the bars are drawn and dragged with.</summary>
		public string TimeItemLayout { get; set; }

		public IReadOnlyList<TimeItem> TimeItems { get { return items.AsReadOnly(); } }

		public IList DataSourceList
		{
			get { return dataSourceList; }
			set
			{
				Detach();
				dataSourceList = value;
				// The CurrencyManager is held here: the BindingContext keeps only a weak reference to it.
				EnsuredTimeItemDataConnect().currencyManager = value == null ? null : (CurrencyManager)GanttRow.GridNode.Grid.bindingContext[value];
				ReadAll();
				if (value is IBindingList)
					((IBindingList)value).ListChanged += ListChanged;
				Changed();
			}
		}

		/// <summary>Made on first use, so handlers can be attached before the list is set.</summary>
		public TimeItemDataConnect TimeItemDataConnect()
		{
			return EnsuredTimeItemDataConnect();
		}

		public TimeItemDataConnect EnsuredTimeItemDataConnect()
		{
			if (timeItemDataConnect == null)
				timeItemDataConnect = new TimeItemDataConnect();
			return timeItemDataConnect;
		}

		/// <summary>Takes the bar off the layer; its list item stays.</summary>
		public void Remove(TimeItem timeItem)
		{
			items.Remove(timeItem);
			Gantt gantt = GanttRow.GridNode.Grid.gantt;
			if (gantt != null)
				gantt.Forget(timeItem);
			Changed();
		}

		internal TimeItem Add(DateTime start, DateTime stop)
		{
			TimeItem timeItem = new TimeItem(this, null);
			timeItem.SetTimes(start, stop);
			items.Add(timeItem);
			Changed();
			return timeItem;
		}

		private void ReadAll()
		{
			foreach (TimeItem t in items.ToArray())
				Remove(t);
			if (dataSourceList != null)
				for (int i = 0; i < dataSourceList.Count; i++)
					items.Add(Read(new TimeItem(this, null), dataSourceList[i]));
		}

		private TimeItem Read(TimeItem timeItem, object listItem)
		{
			timeItem.listItem = listItem;
			PropertyDescriptorCollection properties = timeItemDataConnect.CurrencyManager.GetItemProperties();
			DateTime start = ReadValue(properties, NameInDS_Start, timeItem, timeItem.Start);
			DateTime stop = ReadValue(properties, NameInDS_Stop, timeItem, timeItem.Stop);
			timeItem.SetTimes(start, stop);
			return timeItem;
		}

		private DateTime ReadValue(PropertyDescriptorCollection properties, string name, TimeItem timeItem, DateTime old)
		{
			PropertyDescriptor pd = name == null ? null : properties[name];
			if (pd == null)
				return old;
			TimeItemAndDSArgs args = new TimeItemAndDSArgs(pd, timeItem.listItem, timeItem);
			timeItemDataConnect.BeforeDSToTimeItem(args);
			object value = args.GoOnSetValue ? pd.GetValue(timeItem.listItem) : null;
			return value is DateTime ? (DateTime)value : old;
		}

		/// <summary>Writes a moved or resized bar's Start and Stop to its list item.</summary>
		internal void WriteBack(TimeItem timeItem)
		{
			if (timeItem.listItem == null || timeItemDataConnect == null || timeItemDataConnect.CurrencyManager == null)
				return;
			// Both values are taken first: writing Start may make the list re-read the bar.
			object listItem = timeItem.listItem;
			DateTime start = timeItem.Start, stop = timeItem.Stop;
			PropertyDescriptorCollection properties = timeItemDataConnect.CurrencyManager.GetItemProperties();
			WriteValue(properties, NameInDS_Start, listItem, timeItem, start);
			WriteValue(properties, NameInDS_Stop, listItem, timeItem, stop);
		}

		private void WriteValue(PropertyDescriptorCollection properties, string name, object listItem, TimeItem timeItem, DateTime value)
		{
			PropertyDescriptor pd = name == null ? null : properties[name];
			if (pd == null)
				return;
			TimeItemAndDSArgs args = new TimeItemAndDSArgs(pd, listItem, timeItem);
			timeItemDataConnect.BeforeTimeItemToDS(args);
			if (args.GoOnSetValue)
				pd.SetValue(listItem, value);
		}

		private void ListChanged(object sender, ListChangedEventArgs e)
		{
			int i = e.NewIndex;
			if (e.ListChangedType == ListChangedType.ItemChanged && i >= 0 && i < items.Count)
				Read(items[i], dataSourceList[i]);
			else if (e.ListChangedType == ListChangedType.ItemAdded && i >= 0 && i <= items.Count)
				items.Insert(i, Read(new TimeItem(this, null), dataSourceList[i]));
			else if (e.ListChangedType == ListChangedType.ItemDeleted && i >= 0 && i < items.Count)
				Remove(items[i]);
			else
				ReadAll();
			Changed();
		}

		internal void Detach()
		{
			if (dataSourceList is IBindingList)
				((IBindingList)dataSourceList).ListChanged -= ListChanged;
		}

		private void Changed()
		{
			Gantt gantt = GanttRow.GridNode.Grid.gantt;
			if (gantt != null)
				gantt.TimeItemArea.Invalidate();
		}
	}
}
