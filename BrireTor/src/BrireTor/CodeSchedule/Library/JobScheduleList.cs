using System;
using System.Collections.Generic;
using System.ComponentModel;
using Csla;
using Csla.Data;
using BrireTor.Common.Data;

namespace BrireTor.CodeSchedule.Library {
	/// <summary>
	/// JobScheduleList (editable list of <see cref="JobSchedule"/> items).
	/// </summary>
	[Serializable]
	public class JobScheduleList : BusinessListBase<JobScheduleList, JobSchedule> {
		#region Business Rules

		#endregion

		#region Find Methods

		/// <summary>
		/// Finds a <see cref="JobSchedule"/> item of the <see cref="JobScheduleList"/> collection, based on a given JobScheduleID.
		/// </summary>
		/// <param name="jobScheduleID">The JobScheduleID.</param>
		public JobSchedule GetItem(int jobScheduleID) {
			// This is a linear scan that returns the first match, or null. Unsaved items all have
			// JobScheduleID 0, so a search for 0 finds only the first of them.
			foreach (JobSchedule item in this) {
				if (item.JobScheduleID == jobScheduleID) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes a <see cref="JobSchedule"/> item from the <see cref="JobScheduleList"/> collection, based on a given JobScheduleID.
		/// </summary>
		/// <param name="jobScheduleID">The JobScheduleID.</param>
		public void Remove(int jobScheduleID) {
			foreach (JobSchedule item in this) {
				if (item.JobScheduleID == jobScheduleID) {
					// Leave the loop at once, because removing changes the list being enumerated.
					Remove(item);
					break;
				}
			}
		}

		/// <summary>
		/// Determines whether a <see cref="JobSchedule"/> item is in the <see cref="JobScheduleList"/> collection, based on a given JobScheduleID.
		/// </summary>
		/// <param name="jobScheduleID">The JobScheduleID.</param>
		public bool Contains(int jobScheduleID) {
			foreach (JobSchedule item in this) {
				if (item.JobScheduleID == jobScheduleID) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Determines whether a <see cref="JobSchedule"/> item is in the <see cref="JobScheduleList"/> collection's DeletedList, based on a given JobScheduleID.
		/// </summary>
		/// <param name="jobScheduleID">The JobScheduleID.</param>
		public bool ContainsDeleted(int jobScheduleID) {
			// Removed items that were valid and savable are deleted at once in OnListChanged and
			// taken out of DeletedList. This therefore finds only those left for
			// DataPortal_Update.
			foreach (JobSchedule item in DeletedList) {
				if (item.JobScheduleID == jobScheduleID) {
					return true;
				}
			}
			return false;
		}
		#endregion

		#region Factory Methods

		/// <summary>
		/// Factory method. Creates a new <see cref="JobScheduleList"/> collection.
		/// </summary>
		/// <returns>A reference to the created <see cref="JobScheduleList"/> collection.</returns>
		public static JobScheduleList NewJobScheduleList() {
			// Events stay off on a list made here, since only DataPortal_Fetch turns them back on.
			// The per-item saving in OnListChanged then does not run.
			return new JobScheduleList();
		}

		/// <summary>
		/// Factory method. Loads a <see cref="JobScheduleList"/> collection, based on given parameters.
		/// </summary>
		/// <returns>A reference to the fetched <see cref="JobScheduleList"/> collection.</returns>
		public static JobScheduleList GetJobScheduleList() {
			return DataPortal.Fetch<JobScheduleList>(new JobScheduleListCriteria());
		}

		public static JobScheduleList GetJobScheduleList(Boolean Enabled){
			return DataPortal.Fetch<JobScheduleList>(new EnabledJobScheduleListCriteria(Enabled));
		}
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="JobScheduleList"/> class.
		/// </summary>
		/// <remarks> Do not use to create a Csla object. Use factory methods instead.</remarks>
		private JobScheduleList() { 
			// Use factory methods and do not use direct creation.
			RaiseListChangedEvents = false;
		}
		protected override void DataPortal_Fetch(object criteriaObject)
		{
			// Any criteria other than EnabledJobScheduleListCriteria loads every row.
			if(criteriaObject is EnabledJobScheduleListCriteria)
				FetchEnabled(criteriaObject as EnabledJobScheduleListCriteria);
			else Fetch();
			// Events stay off while loading, so adding fetched rows does not start the per-item
			// saving in OnListChanged.
			RaiseListChangedEvents = true;
		}

		private void FetchEnabled(EnabledJobScheduleListCriteria criteria)
		{			
			using (var dalManager = new SqlDataProvider()) {
				// criteria.Enabled is the only argument the procedure receives.
				using (SafeDataReader r = new SafeDataReader(dalManager.ExecuteDataReader("JobScheduleListGetByEnabled",criteria.Enabled))) {
					GenerateListFromReader(r, this);
				}
			}
		}


		private void Fetch()
		{
			using (var dalManager = new SqlDataProvider()) {
				using (SafeDataReader r = new SafeDataReader(dalManager.ExecuteDataReader("JobScheduleListGet"))) {
					GenerateListFromReader(r, this);
				}
			}
		}


		#region Methods

		/// <summary>
		/// Loads DataReader into the Current List<T> 
		/// </summary>
		/// <param name="reader">SafeDataReader from the DAL</param>
		/// <param name="list">Current List<T> instance</param>
		private static void GenerateListFromReader(SafeDataReader reader, JobScheduleList list)
		{
			while (reader.Read()) {
				// Each row becomes a child item filled from the reader's current row.
				JobSchedule item = JobSchedule.EmptyJobScheduleAsChild();
				item.FetchObject(reader);
				list.Add(item);
			}
		}


		#endregion

		#endregion

		#region Private Members

		/// <summary>
		/// This holds one entry per invalid item from the last DataPortal_Update, each entry being
		/// that item's multi-line GetBrokenRules text. It is cleared at the start of every update.
		/// </summary>
		List<String> _BrokenRules = new List<String>();

		public List<String> BrokenRules {
			get{return _BrokenRules;}
		}
		#endregion

		#region Saving

		/// <summary>
		/// Saves any changes made to this collection, and recursively to any child
		/// <see cref="JobSchedule"/> objects.
		/// </summary>
		/// <remarks>
		/// Note that this method could throw exceptions if DataPortal_XYZ methods are not
		/// created for <see cref="JobSchedule"/> objects.
		/// </remarks>
		public override JobScheduleList Save() {
			// The base Save is not called, so an invalid item does not stop the save. It is
			// skipped and its rules are listed in BrokenRules.
			return DataPortal.Update(this);
		}

		/// <summary>
		/// Called by Csla.DataPortal to cause changes to be saved.
		/// <seealso cref="Save"/>.
		/// </summary>
		protected override void DataPortal_Update() {
			_BrokenRules.Clear();

			// turn off any list level events
			RaiseListChangedEvents = false;

			// loop through each deleted child object and call its Update() method
			foreach (JobSchedule item in DeletedList) {
				// Deletes run before any insert or update.
				item.DeleteSelf();
			}

			// then clear the list of deleted objects because they are truly gone now.
			DeletedList.Clear();

			// loop through each non-deleted child object and call its Update() method
			foreach (JobSchedule item in this) {
				// Invalid items are neither inserted nor updated, so they stay new or dirty for
				// the next save.
				if (item.IsValid) {
					if (item.IsNew) {
						item.Insert();
					} else {
						item.Update();
					}
				} else {
					_BrokenRules.Add(item.GetBrokenRules());
				}
			}
			// turn list level events back on
			RaiseListChangedEvents = true;
		}
		private JobSchedule _RemovedItem;

		protected override void RemoveItem(int index)
		{
			// ListChanged gives only the index of the removed item
			_RemovedItem = Items[index];
			base.RemoveItem(index);
		}

		protected override void OnListChanged(ListChangedEventArgs e)
		{
			// a removed item is no longer in Items, and a reset names no item
			JobSchedule item = e.ListChangedType == ListChangedType.ItemDeleted ? _RemovedItem : e.NewIndex >= 0 && e.NewIndex < Items.Count ? this.Items[e.NewIndex] : null;
			// Only valid, savable items are saved here; the rest wait for Save. A Reset from
			// sorting yields no item, so it is only passed on.
			if(item != null && item.IsValid && item.IsSavable)
			{
			switch (e.ListChangedType)
			{
				case ListChangedType.ItemAdded:
					// On add, only new items are saved, and fetched rows never get here because
					// events are off while loading.
					if(item.IsNew)item.Save();
					break;
				case ListChangedType.ItemChanged:
					if(item.IsDirty)item.Save();
					break;
				case ListChangedType.ItemDeleted:
					// deleted from the database right away, as added and changed items are saved
					DeletedList.Remove(item);
					item.Delete();
					item.Save();
					break;
			}
			}
			base.OnListChanged(e);
		}

		

		#endregion

		#region Cancel Methods

		public override void CancelNew(int itemIndex)
		{
			base.CancelNew(itemIndex);
		}
		public override void EndNew(int itemIndex)
		{
			base.EndNew(itemIndex);
		}
		#endregion
		
		#region Sorting

		private bool _IsSortedCore;
		private ListSortDirection _SortDirection;
		private PropertyDescriptor _SortProperty;

		protected override ListSortDirection SortDirectionCore {
			get { return _SortDirection; }
		}

		protected override bool IsSortedCore {
			get { return _IsSortedCore; }
		}

		protected override bool SupportsSortingCore {
			get { return true; }
		}

		protected override PropertyDescriptor SortPropertyCore {
			get {
				return _SortProperty;
			}
		}

		public void Sort(String propertyName, Boolean isAscending) {
			var properties = TypeDescriptor.GetProperties(typeof(JobSchedule));
			_SortDirection = isAscending ? ListSortDirection.Ascending : ListSortDirection.Descending;
			ApplySortCore(properties[propertyName], _SortDirection);
		}

		protected override void ApplySortCore(PropertyDescriptor property, ListSortDirection direction) {

			List<JobSchedule> list = Items as List<JobSchedule>;
			_SortProperty = property;
			_SortDirection = direction;
			// This sorts ascending, then reverses for descending: IDs 3, 1, 2 become 1, 2, 3, then
			// 3, 2, 1.
			list.Sort(GetCurrentComparer());
			if (direction == ListSortDirection.Descending)
				list.Reverse();
			_IsSortedCore = true;
			// Reset carries index -1, so OnListChanged finds no item and saves nothing.
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		protected override void RemoveSortCore() {
			List<JobSchedule> list = Items as List<JobSchedule>;
			// It sorts by the current property before clearing it, so the items stay in ascending
			// order by that property rather than returning to load order.
			list.Sort(GetCurrentComparer());
			_SortProperty = null;
			_IsSortedCore = false;
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
		}

		private IComparer<JobSchedule> GetCurrentComparer() {
			IComparer<JobSchedule> comparer = null;
			if (SortPropertyCore == null) return comparer;
			// The names must match JobSchedule's property names. LastRanFinishDateTime and any
			// unknown name leave the comparer null.
			switch (SortPropertyCore.Name) {
				case "JobScheduleID":
					comparer = new JobScheduleIDComparer();
					break;
				case "JobID":
					comparer = new JobIDComparer();
					break;
				case "Name":
					comparer = new NameComparer();
					break;
				case "Description":
					comparer = new DescriptionComparer();
					break;
				case "FrequencyTypeCode":
					comparer = new FrequencyTypeCodeComparer();
					break;
				case "Frequency":
					comparer = new FrequencyComparer();
					break;
				case "StartDate":
					comparer = new StartDateComparer();
					break;
				case "StartTime":
					comparer = new StartTimeComparer();
					break;
				case "EndDate":
					comparer = new EndDateComparer();
					break;
				case "DayOfWeek":
					comparer = new DayOfWeekComparer();
					break;
				case "DayOfMonth":
					comparer = new DayOfMonthComparer();
					break;
				case "IsRepeating":
					comparer = new IsRepeatingComparer();
					break;
				case "RepeatingFrequency":
					comparer = new RepeatingFrequencyComparer();
					break;
				case "MaxDuration":
					comparer = new MaxDurationComparer();
					break;
				case "LastRanDateTime":
					comparer = new LastRanDateTimeComparer();
					break;
				case "NextScheduledDateTime":
					comparer = new NextScheduledDateTimeComparer();
					break;
				case "IsEnabled":
					comparer = new IsEnabledComparer();
					break;
			}
			return comparer;
		}
		#endregion
		#region Criteria

		/// <summary>
		/// This is marked serializable so the data portal can carry it. It has no fields and
		/// selects every row.
		/// </summary>
		[Serializable()]
		private class JobScheduleListCriteria
		{
		}

		[Serializable()]
		private class EnabledJobScheduleListCriteria
		{
			public bool Enabled;
			public EnabledJobScheduleListCriteria(bool enabled)
			{
				Enabled = enabled;
			}
		}
		#endregion


		#region Comparers

		private sealed class JobScheduleIDComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				// A null x sorts first. Booleans order false before true, and strings compare
				// using the current culture.
				if (x == null) return -1;
				return x.JobScheduleID.CompareTo(y.JobScheduleID);
			}
		}

		private sealed class JobIDComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.JobID.CompareTo(y.JobID);
			}
		}

		private sealed class NameComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.Name.CompareTo(y.Name);
			}
		}

		private sealed class DescriptionComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.Description.CompareTo(y.Description);
			}
		}

		private sealed class FrequencyTypeCodeComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.FrequencyTypeCode.CompareTo(y.FrequencyTypeCode);
			}
		}

		private sealed class FrequencyComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.Frequency.CompareTo(y.Frequency);
			}
		}

		private sealed class StartDateComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.StartDate.CompareTo(y.StartDate);
			}
		}

		private sealed class StartTimeComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.StartTime.CompareTo(y.StartTime);
			}
		}

		private sealed class EndDateComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.EndDate.CompareTo(y.EndDate);
			}
		}

		private sealed class DayOfWeekComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.DayOfWeek.CompareTo(y.DayOfWeek);
			}
		}

		private sealed class DayOfMonthComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.DayOfMonth.CompareTo(y.DayOfMonth);
			}
		}

		private sealed class IsRepeatingComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.IsRepeating.CompareTo(y.IsRepeating);
			}
		}

		private sealed class RepeatingFrequencyComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.RepeatingFrequency.CompareTo(y.RepeatingFrequency);
			}
		}

		private sealed class MaxDurationComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.MaxDuration.CompareTo(y.MaxDuration);
			}
		}

		private sealed class LastRanDateTimeComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.LastRanDateTime.CompareTo(y.LastRanDateTime);
			}
		}

		private sealed class NextScheduledDateTimeComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.NextScheduledDateTime.CompareTo(y.NextScheduledDateTime);
			}
		}

		private sealed class IsEnabledComparer: IComparer<JobSchedule> {
			public int Compare(JobSchedule x, JobSchedule y) {
				if (x == null) return -1;
				return x.IsEnabled.CompareTo(y.IsEnabled);
			}
		}

		#endregion

	}
}
