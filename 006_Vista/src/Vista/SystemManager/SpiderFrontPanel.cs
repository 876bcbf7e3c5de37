/*
 * Serializes updates to a two-line front-panel LCD through a message queue that a background
 * thread drains, plus a rotating message loop that is replayed whenever the queue runs dry.
 * Callers only enqueue data, and a second background thread sets the cursor position every 2
 * seconds. Both threads and Shutdown reach the LCDController only inside a lock on the controller
 * object, so their commands never interleave. Startup must be called before any message can
 * appear; Shutdown aborts both threads and leaves "Shutting Down" on screen.
 */
#region using statements

using System.Collections;
using System.Globalization;
using System.Threading;
using Vista.HAL.Spider;

#endregion using statements

namespace Vista.SystemManager {
	public class SpiderFrontPanel {

    const int WATCH_DOG_POS = 39;
    const int WATCH_DOG_TIMEOUT = 2000;

    public const int DELAY_SHORT = 300;
    public const int DELAY_FOREVER = -1;

    /// <summary>
    /// Pending FrontPanelData items; guarded by its SyncRoot and held to at most 31 entries by
    /// Write.
    /// </summary>
    Queue msgQueue = new Queue();

    LCDController controller = null;
	
    Thread wdThread = null;
    Thread msgThread = null;

    /// <summary>
    /// Wakes the message thread; as an AutoResetEvent, one Set wakes it once, and it then drains
    /// everything that is queued.
    /// </summary>
    AutoResetEvent msgReady = new AutoResetEvent(false);
    /// <summary>
    /// Messages that cycle for as long as the queue is otherwise empty.
    /// </summary>
    ArrayList msgLoop = new ArrayList();

    public SpiderFrontPanel() { }

    public void Startup() {
      // Calling Startup a second time first tears down the threads and controller from the first
      // call.
      if (controller != null) {
        Shutdown();
      }
      controller = new LCDController();
      controller.Cursor = CursorState.Invisible;
      controller.Startup();
      // The watchdog position is set once here, before the thread's first 2-second sleep.
      hitwd();

      wdThread = new Thread(new ThreadStart(hitWatchDogEntry));
      wdThread.Name = "LCD Display Watchdog Thread";
      // Background threads, so they do not keep the process alive.
      wdThread.IsBackground = true;
      wdThread.Priority = ThreadPriority.BelowNormal;
      wdThread.Start();

      msgThread = new Thread(new ThreadStart(msgProcessorEntry));
      msgThread.Name = "LCD Display Message Thread";
      msgThread.IsBackground = true;
      msgThread.Priority = ThreadPriority.Normal;
      msgThread.Start();
    }

    public void Shutdown() {
      if (wdThread != null) {
        // The threads are stopped before the controller is touched, so neither can write after the
        // shutdown text.
        wdThread.Abort();
        wdThread.Join(10000);
        wdThread = null;
      }
      if (msgThread != null) {
        msgThread.Abort();
        msgThread.Join(10000);
        msgThread = null;
      }
      if (controller != null) {
        LCDController lc;
        // The object is captured in lc because controller is set to null inside the lock, and Exit
        // must release the same instance.
        Monitor.Enter(lc = controller);
        try {
          controller.Clear();
          controller.SetPosition(0);
          controller.Write(0, "Shutting Down");
          controller.SetPosition(231);
          controller = null;
        } finally {
          Monitor.Exit(lc);
        }
      }
    }

    #region data update methods 

    public void Write(int line, int position, char c) {
      FrontPanelData data = new FrontPanelData(line, position, c);
      lock (msgQueue.SyncRoot) {
        //control the size of the queue
        while (msgQueue.Count > 30) msgQueue.Dequeue();
        msgQueue.Enqueue(data);
      }
      msgReady.Set();
    }

    public void Write(string line0, string line1) {
      FrontPanelData data = new FrontPanelData(line0, line1);
      lock (msgQueue.SyncRoot) {
        //control the size of the queue
        while (msgQueue.Count > 30) msgQueue.Dequeue();
        msgQueue.Enqueue(data);
      }
      msgReady.Set();
    }

    public void WriteStatus(string version, int frame, int inputs, int outputs, string address) {
      string ver = version;
      while (ver.Length < 5) ver += " ";
      string i = (inputs - 2).ToString();
      while (i.Length < 2) i = " " + i;
      string o = outputs.ToString();
      while(o.Length < 2) o = " " + o;
      string s1 = string.Format(CultureInfo.CurrentCulture, "Ver:{0} F{1} {2}I {3}O", ver, frame, i, o);
      string s2 = string.Format(CultureInfo.CurrentCulture, "IP:{0}", address);
      this.Write(s1, s2);
    }

    public void AddToMessageLoop(string line0, string line1) {
      lock (msgLoop.SyncRoot) {
        // Drops one queued message when more than 50 are waiting. msgReady is not signalled, so
        // the new loop entry first shows after the next Write wakes the thread.
        lock (msgQueue.SyncRoot) if (msgQueue.Count > 50) msgQueue.Dequeue();
        FrontPanelData data = new FrontPanelData(line0, line1);
        msgLoop.Add(data);
      }
    }

    public void ClearMsgLoop() {
      lock (msgLoop.SyncRoot) {
        // Copies the entries first so that removal does not change the list being enumerated.
        ArrayList data = new ArrayList();
        foreach (FrontPanelData d in msgLoop) data.Add(d);
        foreach (FrontPanelData d in data) msgLoop.Remove(d);
      }
    }
    #endregion data update methods

    # region Thread entry points

    private void hitWatchDogEntry() {
      while (true) {
        // Every 2 seconds the cursor is moved to WATCH_DOG_POS; errors are ignored so the thread
        // keeps running.
        Thread.Sleep(WATCH_DOG_TIMEOUT);
        try {
          hitwd();
        } catch{ }
      }
    }

    private void msgProcessorEntry() {

      while (true) {
        msgReady.WaitOne();
        try {
          while (msgQueue.Count > 0) {
            FrontPanelData data;
            // Only the dequeue is locked; the LCD write happens outside the queue lock, so callers
            // are not held up by the slow port writes.
            lock (msgQueue.SyncRoot) data = (FrontPanelData) msgQueue.Dequeue();
            if (data.Mode == WriteMode.FullDisplay) {
              // A message with one null line rewrites only the other line; when both are null,
              // nothing is written.
              if (data.Line0 != null || data.Line1 != null) {
                if (data.Line0 == null) write(1, data.Line1);
                else if (data.Line1 == null) write(0, data.Line0);
                else write(data.Line0, data.Line1);
              }
            } else if (data.Mode == WriteMode.SingleCharacter) write(data.WriteLine, data.WriteCharIndex, data.WriteChar);
            // While a loop exists, each message stays on screen for at least DELAY_SHORT (300 ms)
            // before the next one.
            if (msgLoop.Count > 0) Thread.Sleep(DELAY_SHORT);
          }
          if (msgQueue.Count == 0 && msgLoop.Count > 0) {
            // Once the queue is empty, the whole loop is queued again in order, which is what
            // makes it rotate.
            lock (msgLoop.SyncRoot) lock (msgQueue.SyncRoot) foreach (FrontPanelData data in msgLoop) msgQueue.Enqueue(data);
          }
          // Re-signals itself so the refilled queue is drained without waiting for a caller.
          if (msgQueue.Count > 0) msgReady.Set();
        } catch {
        }
      }
    }
    #endregion Thread entry points

    # region LCD methods

    private void write(int line, int position, char c) {
      // Writes are quietly ignored once Shutdown has cleared the controller.
      if (controller == null) return;
      LCDController lc;
      Monitor.Enter(lc = controller);
      try {
        controller.SetPosition(line, position);
        controller.Write(c);
      } finally {
        Monitor.Exit(lc);
      }
    }

    private void write(int line, string text) {
      if (controller == null) return;
      LCDController lc;
      Monitor.Enter(lc = controller);
      try {
        controller.Write(line, text);
      } finally {
        Monitor.Exit(lc);
      }
    }

    private void write(string line0, string line1) {
      if (controller == null) return;
      LCDController lc;
      Monitor.Enter(lc = controller);
      try {
        controller.Write(0, line0);
        controller.Write(1, line1);
      } finally {
        Monitor.Exit(lc);
      }
    }

    /// <summary>
    /// Moves the cursor to position 39 under the controller lock; no character is written.
    /// </summary>
    private void hitwd() {
      if (controller == null) return;

      LCDController lc;
      Monitor.Enter(lc = controller);
      try {
        controller.SetPosition(WATCH_DOG_POS);
      } finally {
        Monitor.Exit(lc);
      }
    }
    #endregion LCD methos
	}

  #region FrontPanelData

  public class FrontPanelData {
    public int DisplayCount = 1;

    public WriteMode Mode = WriteMode.FullDisplay;

    public string Line0;
    public string Line1;

    public int WriteLine = 0;
    public int WriteCharIndex = 0;
    public char WriteChar = 'X';

    /// <summary>
    /// Single-character form; Line0 and Line1 stay null.
    /// </summary>
    public FrontPanelData(int line, int position, char character) {
      Mode = WriteMode.SingleCharacter;
      WriteLine = line;
      WriteCharIndex = position;
      WriteChar = character;
    }

    /// <summary>
    /// Full-display form; Mode keeps its FullDisplay default.
    /// </summary>
    public FrontPanelData(string line0, string line1) {
      Line0 = line0;
      Line1 = line1;
    }
  }
  #endregion FrontPanelData
}
