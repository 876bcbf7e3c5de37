/*
 * Opens the LLDiagDatabase.sdf database once, through a static constructor, and exposes each of
 * its tables as an observable collection for binding. The constructor wraps the tables first, then
 * puts filters on their default collection views. Choosing a profile narrows modules, a module
 * narrows RegMaps through the ValidModulesForRegMaps link table, a RegMap narrows elements, and a
 * view narrows view items. Every table update is saved at once by submitting the database changes,
 * and Dispose closes the connection and releases the database.
 */
using System;
using System.Linq;
using Vista.Collections;
using System.Data.OleDb;
using System.Windows.Data;

namespace WpfControls.Diagnostics.LLDiag
{
	public class DataManager : IDisposable
	{
		#region Public Properties

		/// <summary>
		/// Globally accessible instance of DataManager
		/// </summary>
		public static DataManager Global { get; private set; }

		/// <summary>
		/// Each collection wraps one database table and raises TableUpdated, which the manager uses
		/// to save changes.
		/// </summary>
		public LinqTableObservableCollection<RegMap> RegMaps { get; private set; }
		public LinqTableObservableCollection<PacketType> PacketTypes { get; private set; }
		public LinqTableObservableCollection<Profile> Profiles { get; private set; }
		public LinqTableObservableCollection<Element> Elements { get; private set; }
		public LinqTableObservableCollection<ModuleType> ModuleTypes { get; private set; }
		public LinqTableObservableCollection<ValidModulesForRegMap> ValidModulesForRegMaps { get; private set; }
		public LinqTableObservableCollection<View> Views { get; private set; }
		public LinqTableObservableCollection<ViewItem> ViewItems { get; private set; }

		/// <summary>
		/// These read CurrentItem from the wrapping collections, not from the filtered default
		/// views set up in initialiizeViews.
		/// </summary>
		public RegMap SelectedRegMap { get { return this.RegMaps.CurrentItem; } }
		public PacketType SelectedPacketType { get { return this.PacketTypes.CurrentItem; } }
		public Profile SelectedProfile { get { return this.Profiles.CurrentItem; } }
		public Element SelectedElement { get { return this.Elements.CurrentItem; } }
		public ModuleType SelectedModule { get { return this.ModuleTypes.CurrentItem; } }
		public View SelectedView { get { return this.Views.CurrentItem; } }
		public ViewItem SelectedViewItem { get { return this.ViewItems.CurrentItem; } }

		#endregion

		/// <summary>
		/// Global is built once, on first use of the type; an exception while opening the database
		/// here surfaces as a TypeInitializationException.
		/// </summary>
		static DataManager()
		{
			Global = new DataManager();
		}

		/// <summary>
		/// Creates or opens LLDiag client database.
		/// </summary>
		private DataManager()
		{
			// Don't instantiate if we're in design mode
			if (ApplicationState.Global.InDesignMode)
				return;

			// Instantiate the local database
			this.database = new LLDiagDatabase("LLDiagDatabase.sdf");
			// The connection stays open for the life of the manager and is closed only in Dispose.
			this.database.Connection.Open();

			// initializeData must run before initialiizeViews, because the views are taken from
			// the collections it creates; in the other order GetDefaultView would be given null
			// collections.
			this.initializeData();
			this.initialiizeViews();

			// If there are no views of any sort create a 
			// default one.
			if (this.Views.Count == 0)
			{
				// On an empty View table this adds a single view with a new Guid and the name
				// Default.
				this.Views.Add(new View()
				{
					ID = Guid.NewGuid(),
					Name = "Default",
				});
			}
		}

		protected void initializeData()
		{
			// Initialize the data objects
			this.RegMaps = new LinqTableObservableCollection<RegMap>(this.database.RegMap);
			this.PacketTypes = new LinqTableObservableCollection<PacketType>(this.database.PacketType);
			this.Profiles = new LinqTableObservableCollection<Profile>(this.database.Profile);
			this.Elements = new LinqTableObservableCollection<Element>(this.database.Element);
			this.ModuleTypes = new LinqTableObservableCollection<ModuleType>(this.database.ModuleType);
			this.ValidModulesForRegMaps = new LinqTableObservableCollection<ValidModulesForRegMap>(this.database.ValidModulesForRegMap);
			this.Views = new LinqTableObservableCollection<View>(this.database.View);
			this.ViewItems = new LinqTableObservableCollection<ViewItem>(this.database.ViewItem);

			// Set up events
			this.RegMaps.TableUpdated += table_TableUpdated;
			this.PacketTypes.TableUpdated += table_TableUpdated;
			this.Profiles.TableUpdated += table_TableUpdated;
			this.Elements.TableUpdated += table_TableUpdated;
			this.ModuleTypes.TableUpdated += table_TableUpdated;
			this.ValidModulesForRegMaps.TableUpdated += table_TableUpdated;
			this.Views.TableUpdated += table_TableUpdated;
			this.ViewItems.TableUpdated += table_TableUpdated;
		}

		protected void initialiizeViews()
		{
			// Create collection views for filtered views of the data objects
			var regMapView = CollectionViewSource.GetDefaultView(this.RegMaps);
			var packetTypeView = CollectionViewSource.GetDefaultView(this.PacketTypes);
			var profileView = CollectionViewSource.GetDefaultView(this.Profiles);
			var elementView = CollectionViewSource.GetDefaultView(this.Elements);
			var validMapsView = CollectionViewSource.GetDefaultView(this.ValidModulesForRegMaps);
			var moduleView = CollectionViewSource.GetDefaultView(this.ModuleTypes);
			var viewView = CollectionViewSource.GetDefaultView(this.Views);
			var viewItemsView = CollectionViewSource.GetDefaultView(this.ViewItems);

			// Filter
			moduleView.Filter = (o) =>
			{
				var profile = profileView.CurrentItem as Profile;
				var module = o as ModuleType;

				if (module == null || profile == null)
					return false;

				var profileID = module.Profile;
				var currentProfileID = profile.ID as Guid?;

				return (profileID.HasValue && profileID.Value == currentProfileID);
			};

			// A RegMap passes when some link row pairs it with the current module; that search
			// scans ValidModulesForRegMaps once per RegMap on every refresh.
			regMapView.Filter = (o) =>
			{
				var regMap = (RegMap)o;
				var module = moduleView.CurrentItem as ModuleType;
				if (module == null)
					return false;

				var mapsForModule = this.ValidModulesForRegMaps.FirstOrDefault(map => map.ModuleType == module.ID && map.RegMap == regMap.ID);
				return (mapsForModule != null);
			};

			// Only elements whose RegMap equals the current RegMap's ID pass, and none pass
			// without a current RegMap.
			elementView.Filter = (o) =>
			{
				var element = o as Element;
				var regMap = regMapView.CurrentItem as RegMap;

				if (element == null || regMap == null)
					return false;

				return (element.RegMap == regMap.ID);
			};

			// Only items whose ParentView equals the current view's ID pass, and none pass without
			// a current view.
			viewItemsView.Filter = (o) =>
			{
				var item = o as ViewItem;
				var view = viewView.CurrentItem as View;

				if (view == null || item == null)
					return false;

				return (view.ID == item.ParentView);
			};

			// Cascade properties
			profileView.CurrentChanged += (sender, args) =>
				{
					moduleView.Refresh();
				};

			moduleView.CurrentChanged += (sender, args) =>
			{
				regMapView.Refresh();
			};

			regMapView.CurrentChanged += (sender, args) =>
				{
					elementView.Refresh();					
				};

			viewView.CurrentChanged += (sender, args) =>
				{
					viewItemsView.Refresh();
				};
		}

		/// <summary>
		/// Submits changes whenever a Linq table 
		/// reports that it has been updated.
		/// </summary>
		void table_TableUpdated(object sender, EventArgs e)
		{
			// SubmitChanges saves all pending changes in the database, not only those of the table
			// that raised the event.
			this.database.SubmitChanges();
		}

		#region IDisposable Members

		/// <summary>
		/// Implements IDisposable.Dispose
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
		}

		#endregion

		#region Data Members

		/// <summary>
		/// LLDiag Database
		/// </summary>
		protected LLDiagDatabase database;

		private bool disposed;

		#endregion

		#region Protected Methods

		/// <summary>
		/// Disposes of members
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// The disposed flag makes repeat calls do nothing.
			if (!this.disposed)
			{
				if (disposing)
				{
					// Dispose managed members
					if (this.database != null)
					{
						// Closes the connection opened in the constructor before disposing the
						// database; setting the field to null makes the null check skip this on
						// later calls.
						this.database.Connection.Close();
						this.database.Dispose();
						this.database = null;
					}
				}
			}
			this.disposed = true;
		}

		#endregion
	}
}
