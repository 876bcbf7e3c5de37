using System;
using System.Collections;
using System.Collections.Generic;

using Vista.Diagnostics;
using FenvoRix;
using Vista.Peripherals;
using Vista.Peripherals.MachineControl;
using Vista.Peripherals.Routers;

namespace Vista.SystemManager.Net {
	/// <summary>
	/// Provides a single interface to the local (machine) SystemMgr when the SMC is configured to manage a local machine, and
	/// the remote SystemMgr when the SMC is configured to manage a remote machine.
	/// </summary>
	
	/* 
	 * NOTE: THE REMOTE CALLS IN THIS CLASS MUST BE LOGGED A TRACE MESSAGE TO THE REMOTE SYSTEM MGR HOST IF THEY ARE TO BE DISPLAYED ON THE GUI!!!
	 * Doing so assures that the traces indicate where the command was sent so that the appropriate filter can be applied (since the command is
	 * sent via two SystemMgrs).  If these trace calls are not present, there is no way to filter out the information so it can be displayed on
	 * the GUI.  NOTICE THAT THE LOCAL CALLS DO NOT HAVE TRACE MESSAGES.  THE FIRST TRACE MESSAGE IN THE LOCAL AND REMOTE CALLS IS THE SAME!
	 */  


	#region Script functions

	public partial class SystemMgrClient {

		/// <summary>
		/// Executes a script on the specified SystemMgr.  This proxied method will attempt to connect to the remote SystemMgr service
		/// if necessary.
		/// </summary>
		public void RunScript(AccessType t, int scriptID, int cue) {
			this.RunScript(t, scriptID, cue, true);
		}

		/// <summary>
		/// Executes a script on the specified SystemMgr.  This proxied method will attempt to connect to the remote SystemMgr service
		/// if necessary.
		/// </summary>
		public void RunScript(AccessType t, int scriptID, int cue, bool enableTriggers) {
			trace("SMC Call to 'RunScript' scriptID=" + scriptID + " cue=" + cue + ".", TracingLevel.Information, this);
			// The local manager runs for Local or Both, and also for Remote when no remote link
			// exists, so a Remote request never vanishes silently while disconnected. viewCue is
			// updated before the call so the view follows the cue even if the local call throws.
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				viewCue = cue;
				localSystemMgr.RunScript(scriptID, cue, enableTriggers);
			}

			// For Both, the local run above happens first and the remote run follows. A remote
			// failure is only traced and never rethrown, while a local exception propagates and
			// skips the remote call entirely.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						viewCue = cue;
						this.remoteSystemMgr.RunScript(scriptID, cue, enableTriggers);
					}
					catch {
						trace("SMC Exception 'RunScript' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public int ViewScriptID {
			get {
				return viewScriptID;
			}
			set {
				SetScriptView(value);
			}
		}
		public int ViewCue {
			get {
				return viewCue;
			}
			set {
				viewCue = value;
			}
		}

		public void SetScriptView(int scriptID) {
			// The cue is reset to 0 only when the script actually changes, so reselecting the
			// current script keeps its cue.
			if (viewScriptID != scriptID) {
				viewCue = 0;
			}
			viewScriptID = scriptID;
			if (currentAccessType == AccessType.Local || currentAccessType == AccessType.Both) {
				OnLocalScriptModified(scriptID);
			}
			if (currentAccessType == AccessType.Remote || currentAccessType == AccessType.Both) {
				OnRemoteScriptModified(scriptID);
			}
		}

		public void SetScriptView(int scriptID, int cue) {
			// The old id is captured before viewScriptID is overwritten, because the change tests
			// below compare against it.
			int old = viewScriptID;
			viewCue = cue;
			viewScriptID = scriptID;
			if (currentAccessType == AccessType.Local || currentAccessType == AccessType.Both) {
				// et fires only on a real script change, but er fires every time for the local
				// side so a cue change alone still notifies listeners.
				if (old != viewScriptID) {
					if (LocalScriptModified != null) {
						this.LocalScriptModified(this, scriptID);
					}
				}
				if (LocalScriptRun != null) {
					this.LocalScriptRun(this, viewScriptID, viewCue, true);
				}
			}
			if (currentAccessType == AccessType.Remote || currentAccessType == AccessType.Both) {
				// On the remote side a script change goes through OnRemoteScriptModified, and es
				// fires on every call with the new script and cue.
				if (old != viewScriptID) {
					this.OnRemoteScriptModified(scriptID);
				}
				if (RemoteScriptRun != null) {
					RemoteScriptRun(this, viewScriptID, viewCue, true);
				}
			}
		}
		#endregion

		#region Learning Functions

		/// <summary>
		/// Saves all of the cross points in the specified machine controller to the specified script file.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="id"></param>
		/// <param name="name"></param>
		/// <param name="learnPreview"></param>
		/// <param name="learnProgram"></param>
		/// <param name="relative"></param>
		/// <param name="learnAsMixers"></param>
		/// <returns></returns>
		public ScriptFile ScriptFromScreens(AccessType t, int id, string name, bool learnPreview, bool learnProgram, bool relative, bool learnAsMixers) {
			trace("SMC Call to 'ScriptFromScreens'", TracingLevel.Information, this);
			// The remote side is tried first. For Both, a successful remote result is returned and
			// the local manager is never asked; the local call only runs when the remote call
			// throws or the link is down.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.ScriptFromScreens(id, name, learnPreview, learnProgram, relative, learnAsMixers);
					}
					catch { 
						trace("Exception in 'ScriptFromScreens' to remote systemMgr.", TracingLevel.Error);
					}
				}
			}
			// A Remote request with no link falls through to null here, unlike the command key
			// methods that fall back to local when disconnected.
			if (t == AccessType.Local || t == AccessType.Both)
				return localSystemMgr.ScriptFromScreens(id, name, learnPreview, learnProgram, relative, learnAsMixers);
			return null;
		}

		public virtual CommandKeyScript LearnCommandKey(AccessType t, string name, int page, int keyID, bool learnPreview, bool learnProgram, bool relative, bool learnAsMixers) {
			trace("SMC Call to 'LearnCommandKey'", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.LearnCommandKey(name, page, keyID, learnPreview, learnProgram, relative, learnAsMixers);
					}
					catch {
						trace("SMC Exception 'LearnCommandKey' on Remote System Mgr", TracingLevel.Error, this);
					}
				}
			} 
			
			if (t == AccessType.Local || t == AccessType.Both) {
				return localSystemMgr.LearnCommandKey(name, page, keyID, learnPreview, learnProgram, relative, learnAsMixers);
			}
			return null;
		}

		public virtual CommandKeySortedList GetCommandKeys(AccessType t) {
			trace("SMC Call to 'GetCommandKeys' ", TracingLevel.Information, this);
			// For Both this always returns the local list, so the remote branch below is only
			// reached for Remote while connected. A remote exception then yields null, not the
			// local list.
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				return localSystemMgr.GetCommandKeys();
			} 
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetCommandKeys();
					}
					catch {
						trace("SMC Exception 'GetCommandKeys' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return null;
		}

		public virtual SortedList GetCommandKeyPages(AccessType t) {
			trace("SMC Call to 'GetCommandKeyPages'.", TracingLevel.Information, this);
			// The same routing as GetCommandKeys: Both reads locally, and Remote with a connection
			// returns null if the remote call throws.
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				return localSystemMgr.GetCommandKeyPages();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetCommandKeyPages();
					}
					catch {
						trace("SMC Exception 'GetCommandKeyPages' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return null;
		}

		public virtual void SetCommandKeyPage(AccessType t, int id, string name) {
			trace("SMC Call to 'SetCommandKeyPage'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetCommandKeyPage(id, name);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetCommandKeyPage(id, name);
					}
					catch {
						trace("SMC Exception 'SetCommandKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		
		public virtual void RemoveCommandKeyPage(AccessType t, int id) {
			trace("SMC Call to 'RemoveCommandKeyPage'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveCommandKeyPage(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveCommandKeyPage(id);
					}
					catch {
						trace("SMC Exception 'RemoveCommandKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public virtual void SetCommandKeys(AccessType t, CommandKeySortedList commandKeys) {
			trace("SMC Call to 'SetCommandKeys'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetCommandKeys(commandKeys);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetCommandKeys(commandKeys);
					}
					catch {
						trace("SMC Exception 'SetCommandKeys' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public virtual void SetCommandKey(AccessType t, CommandKey key) {
			trace("SMC Call to 'SetCommandKey'", TracingLevel.Information, this);
			// key must be non-null. key.ID is read without a check, so a null key throws before
			// either manager is reached.
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetCommandKey(key.ID, key);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetCommandKey(key.ID, key);
					}
					catch {
						trace("SMC Exception 'SetCommandKey' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public virtual void RemoveScript(AccessType t, int id) {
			trace("SMC Call to 'RemoveScript'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveScript(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveScript(id);
					}
					catch {
						trace("SMC Exception 'RemoveScript' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		public virtual void RemoveCommandKey(AccessType t, int id) {
			trace("SMC Call to 'RemoveCommandKey'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveCommandKey(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveCommandKey(id);
					}
					catch {
						trace("SMC Exception 'RemoveCommandKey' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		
		/// <summary>
		/// Takes the commands in the cross points columns and adds them to the scratch pad as a script.  Each column will create on entry
		/// into the script.
		/// </summary>
		public void ScreensToScratchPad(AccessType t, bool learnAsMixers) {
			trace("SMC Call to 'ScreensToScratchPad'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.ScreensToScratchPad(learnAsMixers);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.ScreensToScratchPad(learnAsMixers);
					}
					catch {
						trace("SMC Exception 'ScreensToScratchPad' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public void ClearScratchPad(AccessType t) {
			trace("SMC Call to 'ClearScratchPad'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.ClearScratchPad();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.ClearScratchPad();
					}
					catch {
						trace("SMC Exception 'ClearScratchPad' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		/// <summary>
		/// Empties the links between the layers and the files they are playing.  Essentially the same as technical dissolve.
		/// </summary>
		public void DisconnectLayersFromScripts(AccessType t) {
			trace("SMC Call to 'DisconnectLayersFromScripts'", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.DisconnectLayersFromScripts();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.DisconnectLayersFromScripts();
					}
					catch {
						trace("SMC Exception 'DisconnectLayersFromScripts' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}
		#endregion

		#region Function Key functions

		public virtual SortedList GetFunctionKeyPages(AccessType t) {
			trace("SMC Call to 'GetFunctionKeyPages'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				return localSystemMgr.GetFunctionKeyPages();
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetFunctionKeyPages();
					}
					catch {
						trace("SMC Exception 'GetFunctionKeyPages' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return null;
		}

		public virtual void SetFunctionKeyPage(AccessType t, int id, string name) {
			trace("SMC Call to 'SetFunctionKeyPage'.", TracingLevel.Information, this);
			//if originated on remote connection then forward on to current SM
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.SetFunctionKeyPage(id, name);
			}
			//if originated first locally send to remote systemmgr
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.SetFunctionKeyPage(id, name);
					}
					catch {
						trace("SMC Exception 'SetFunctionKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public void RemoveFunctionKeyPage(AccessType t, int id) {
			trace("SMC Call to 'RemoveFunctionKeyPage'.", TracingLevel.Information, this);
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemoveFunctionKeyPage(id);
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveFunctionKeyPage(id);
					}
					catch {
						trace("SMC Exception 'RemoveFunctionKeyPage' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
		}

		public void AddFunctionKey(AccessType t, int id, FunctionKey key) {
			trace("SMC call to AddFunctionKey", TracingLevel.Information, this);
			// The null check comes before any routing, so a null key reaches neither manager.
			if (key == null) {
				trace("Specified function key was null.  Aborting call.", TracingLevel.Warning, this);
				return;
			}
			// Function key writes go remote first, then local. A Remote request while disconnected
			// reaches no manager here, unlike the command key methods.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.AddFunctionKey(id, key);
					}
					catch {
						trace("Exception in AddFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.AddFunctionKey(id, key);
		}

		public virtual FunctionKey GetFunctionKey(AccessType t, int id) {
			trace("SMC call to GetFunctionKey", TracingLevel.Information, this);
			// For any access type, a failed or missing remote link falls back to the local key, so
			// this always returns something from one of the managers.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return this.remoteSystemMgr.GetFunctionKey(id);
					}
					catch {
						trace("Exception in GetFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			return this.localSystemMgr.GetFunctionKey(id);
		}

		public virtual FunctionKeySortedList GetFunctionKeys(AccessType t) {
			trace("SMC call to GetFunctionKeys", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						// Reads the remote FunctionKeys property. An exception while fetching it
						// falls back to the local list below.
						return this.remoteSystemMgr.FunctionKeys;
					}
					catch {
						trace("Exception in GetFunctionKeys", TracingLevel.Warning, this);
					}
				}
			}
			return this.localSystemMgr.FunctionKeys;
		}

		public void RemoveFunctionKey(AccessType t, int id) {
			trace("SMC call to RemoveFunctionKey", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.RemoveFunctionKey(id);
					}
					catch {
						trace("Exception in RemoveFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			// The local removal runs for every access type, including Remote, after the remote
			// attempt.
			this.localSystemMgr.RemoveFunctionKey(id);
		}

		public void ClearFunctionKeys(AccessType t) {
			trace("SMC call to ClearFunctionKeys", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.ClearFunctionKeys();
					}
					catch {
						trace("Exception in ClearFunctionKeys", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.ClearFunctionKeys();
		}

		public void ExecuteFunctionKey(AccessType t, int id, FunctionKeyArgs args) {
			trace("SMC call to ExecuteFunctionKey", TracingLevel.Information, this);
			// Null args are rejected up front so neither manager executes the key with nothing to
			// act on.
			if (args == null) {
				trace("ExecuteFunctionKey method was passed null arguments.  Call Aborted.", TracingLevel.Warning, this);
				return;
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.ExecuteFunctionKey(id, args);
					}
					catch {
						trace("Exception in ExecuteFunctionKey", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.ExecuteFunctionKey(id, args);
		}

		public void SetFunctionKeys(AccessType t, FunctionKeySortedList keys) {
			trace("SMC call to SetFunctionKeys", TracingLevel.Information, this);
			// A null list is rejected before either manager is touched, so neither side is partly
			// updated.
			if (keys == null) {
				trace("SetFunctionKeyList was passed a null list.  Call aborted.", TracingLevel.Warning, this);
				return;
			}

			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						this.remoteSystemMgr.SetFunctionKeyList(keys);
					}
					catch {
						trace("Exception in SetFunctionKeyList", TracingLevel.Warning, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both)
				this.localSystemMgr.SetFunctionKeyList(keys);
		}
		#endregion

		#region Element handling

		/// <summary>
		/// Determines if the specified element is valid.
		/// </summary>
		public bool IsValidElement(AccessType t, ElementBase eb) {
			trace("SMC Call to 'IsValidElement'.", TracingLevel.Information, this);
			bool isValid = false;
			// A null element counts as invalid on every path and is never passed to a manager.
			if (eb == null) {
				return false;
			}
			// Only Remote consults the remote manager. Both and Local, and Remote while
			// disconnected, validate against the local manager. A remote exception reports the
			// element as invalid.
			if (t == AccessType.Remote && IsConnected == true) {
				try {
					isValid = eb.IsValid(this.remoteSystemMgr);
				}
				catch {
					trace("SMC Exception 'IsVaildElement' to Remote System Mgr", TracingLevel.Error, this);
					isValid = false;
				}
			} else {
				return eb.IsValid(this.localSystemMgr);
			}
			return isValid;
		}

		/// <summary>
		/// Validates the specified element.
		/// </summary>
		public void ForceValidElement(AccessType t, ElementBase eb) {
			trace("SMC Call to 'ForceValidElement'.", TracingLevel.Information, this);
			// If the remote call throws while connected, the local manager is not used as a
			// fallback for Remote; only Both, Local or a missing link reach the local call.
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						eb.ForceValid(this.remoteSystemMgr);
					}
					catch {
						trace("SMC Exception 'ForceValidElement' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}

			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				eb.ForceValid(this.localSystemMgr);
			}
		}
		#endregion

		#region Router functions
		
		public SystemMachineMgr MachineManager {
			get
			{
				return machineManager;
			}
		}

		/// <summary>
		/// Unlike the other methods this one writes no call trace; only a remote failure is traced.
		/// </summary>
		public MachineHAL GetMachineHal(AccessType t) {
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true)
				{
					try {
						return this.remoteSystemMgr.GetMachineHAL();
					}
					catch(Exception e) {
						trace("SMC Exception 'GetMachineHAL' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetMachineHAL();
		}

		
		public PlayItemSortedList GetPlayItems(AccessType t) {
			trace("SMC Call to 'PlayItemSortedList'.", TracingLevel.Information, this);
			// Only Remote reads the remote list; Both reads the local play items.
			if (t == AccessType.Remote) {
				if (IsConnected == true)
				{
					try {
						return remoteSystemMgr.PlayItems;
					}
					catch (Exception e) {
						trace("SMC Exception in GetPlayItems: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.PlayItems;
		}

		public bool RemovePlayItem(AccessType t, int id) {
			trace("SMC Call to 'RemovePlayItem'.", TracingLevel.Information, this);
			// Return rules: Local returns true after the local removal. Both returns true only
			// when the remote removal succeeds, after the local one has already run. Remote
			// without a link runs locally and then returns false.
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.RemovePlayItem(id);
				if (t == AccessType.Local) {
					return true;
				}
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true)
				{
					try {
						remoteSystemMgr.RemovePlayItem(id);
						return true;
					}
					catch (Exception e) {
						trace("SMC Exception in RemovePlayItem: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return false;
		}

		public bool AddPlayItem(AccessType t, PlayItem playItem) {
			trace("SMC Call to 'PlayItemsAdd'.", TracingLevel.Information, this);
			if (playItem == null) {
				return false;
			}
			// The return rules match RemovePlayItem: for Both, true means the remote add succeeded
			// as well.
			if (t == AccessType.Local || t == AccessType.Both || IsConnected == false) {
				localSystemMgr.AddPlayItem(playItem);
				if (t == AccessType.Local) {
					return true;
				}
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true)
				{
					try {
						remoteSystemMgr.AddPlayItem(playItem);
						return true;
					}
					catch (Exception e) {
						trace("SMC Exception in PlayItemsAdd: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			return false;
		}

		public PlayItem GetPlayItem(AccessType t, int id) {
			trace("SMC Call to 'GetPlayItem'.", TracingLevel.Information, this);
			// Only Remote while connected reads the remote item. Every other case, including a
			// remote exception, reads from the local manager.
			if (t == AccessType.Remote && IsConnected == true) {
				try {
					return remoteSystemMgr.GetPlayItem(id);
				}
				catch {
					trace("SMC Exception 'GetPlayItem' to Remote System Mgr", TracingLevel.Error, this);
				}
			}
			return localSystemMgr.GetPlayItem(id);
		}

		public void Switch(AccessType t, int routerID, int output, int input) {
			trace("SMC Call to Router 'Switch'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.Switch(routerID, output, input);
					}
					catch {
						trace("SMC Exception Router 'Switch' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			// The local router is always switched, whatever the access type and even after a
			// remote switch.
			localSystemMgr.Switch(routerID, output, input);
		}

		public void Switch(AccessType t, RouterSalvo salvo) {
			trace("SMC Call to Router 'Switch'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.Switch(salvo);
					}
					catch {
						trace("SMC Exception 'Switch' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			// The salvo is likewise applied locally on every call.
			localSystemMgr.Switch(salvo);
		}

		public bool QueryRouterOutputs(AccessType t, int routerID) {
			trace("SMC Call to 'QueryRouterOutputs'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.QueryRouterOutputs(routerID);
					}
					catch {
						trace("Exception encountered querying router", TracingLevel.Warning, this);
					}
				}
			}
			// For Remote or Both with a working link the remote answer is returned and the local
			// router is not queried.
			return localSystemMgr.QueryRouterOutputs(routerID);
		}

		public ArrayList GetRouterTypes(AccessType t) {
			trace("SMC Call to 'GetRouterTypes'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetRouterTypes();
					}
					catch {
						trace("SMC Exception 'GetRouterTypes' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetRouterTypes();
		}

		public int GetRouterOutput(AccessType t, int RouterID, int Output) {
			trace("SMC Call to 'GetRouterOutput'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetRouterOutput(RouterID, Output);
					}
					catch {
						trace("SMC Exception 'GetRouterOutput' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			return localSystemMgr.GetRouterOutput(RouterID, Output);
		}

		public void SetRouterOutput(AccessType t, int RouterID, int Output, int Input) {
			trace("SMC Call to 'SetRouterOutput'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						// This sets the output through Switch. Unlike Switch, the local side is
						// only touched for Local or Both.
						remoteSystemMgr.Switch(RouterID, Output, Input);
					}
					catch {
						trace("SMC Exception 'SetRouterOutput' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local || t == AccessType.Both) {
				localSystemMgr.Switch(RouterID, Output, Input);
			}
		}

		public bool AddRouters(AccessType t, List<RouterData> RouterDataArray) {
			trace("SMC Call to 'AddRouters'.", TracingLevel.Information, this);
			if (RouterDataArray == null) {
				trace("SMC Call to 'AddRouters' was passed a null RouterDataArray.", TracingLevel.Information, this);
				return false;
			}
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						// For Both the remote result is returned directly. The local add runs only
						// for Local, so Both, or Remote without a link or after a remote
						// exception, returns false here.
						return remoteSystemMgr.AddRouters(RouterDataArray);
					}
					catch (Exception e) {
						trace("SMC Exception 'AddRouters' to Remote System Mgr:" + e.Message, TracingLevel.Error, this);
					}
				}
			}
			if (t == AccessType.Local) {
				return localSystemMgr.AddRouters(RouterDataArray);
			}
			return false;
		}

		public List<RouterData> GetRouters(AccessType t) {
			trace("SMC Call to 'GetRouters'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						return remoteSystemMgr.GetRouters();
					}
					catch (Exception e) {
						trace("SMC Exception 'GetRouters' to Remote System Mgr: " + e.Message, TracingLevel.Error, this);
					}
				}
			}
			// The local list is returned when the access type is Local or when the remote call
			// fails or is unavailable.
			return localSystemMgr.GetRouters();
		}

		public void RemoveRouter(AccessType t, int ID) {
			trace("SMC Call to 'RemoveRouter'.", TracingLevel.Information, this);
			if (t == AccessType.Remote || t == AccessType.Both) {
				if (IsConnected == true) {
					try {
						remoteSystemMgr.RemoveRouter(ID);
					}
					catch {
						trace("SMC Exception 'RemoveRouter' to Remote System Mgr", TracingLevel.Error, this);
					}
				}
			}
			// A Remote request while disconnected removes nothing on either side.
			if (t == AccessType.Local || t == AccessType.Both) {
				localSystemMgr.RemoveRouter(ID);
			}
		}
		
		#endregion
	}
}
