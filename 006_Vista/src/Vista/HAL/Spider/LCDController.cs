using System.Threading;

namespace Vista.HAL.Spider {
  public class LCDController {

    protected enum DataBus {
      /// <summary>
      /// The control register sits two bytes above the data register.
      /// </summary>
      Control = 0x378 + 2,
      Data = 0x378,
    }

    protected CursorState cursorState;

    protected int columns = 20;
    public int Columns {
      get { return columns; }
      set { columns = value; }
    }

    protected int rows = 2;
    public int Rows {
      get { return rows; }
      set { rows = value; }
    }

    public CursorState Cursor {
      get { return cursorState; }
      set { cursorState = value; }
    }

    public LCDController() {
    }

    /// <summary>
    /// A fixed 1 ms pause stands in for polling the display; nothing is read back.
    /// </summary>
    protected void waitForNotBusy() {
      Thread.Sleep(1);
    }

    public virtual void Startup(CursorState State) {
      cursorState = State;
      Startup();
    }

    protected void writeCommand(int Data) {
      waitForNotBusy();

      // Control goes 3, 2, then back to 3 around the data byte, so bit 0 is low only while the
      // byte is presented.
      PortAccess.Output((int)DataBus.Control, 3);
      PortAccess.Output((int)DataBus.Control, 2);
      PortAccess.Output((int)DataBus.Data, Data);
      PortAccess.Output((int)DataBus.Control, 3);
    }

    protected void writeData(int Data) {
      waitForNotBusy();

      // Same sequence as writeCommand but with bit 2 of the control value set (7 and 6 instead of
      // 3 and 2), which is what marks the byte as character data.
      PortAccess.Output((int)DataBus.Control, 7);
      PortAccess.Output((int)DataBus.Control, 6);
      PortAccess.Output((int)DataBus.Data, Data);
      PortAccess.Output((int)DataBus.Control, 7);
    }

    public virtual void Startup() {
      // Short settle time before the first command.
      Thread.Sleep(5);

      // Clear comes after setting the cursor state so the display is cleared when invisible
      if (cursorState == CursorState.Invisible) writeCommand(0x0C); // 00001100
      else if (cursorState == CursorState.Visible && cursorState != CursorState.Blinking) writeCommand(0x0E); // 00001110
      else if (cursorState == CursorState.Blinking) writeCommand(0x0F); // 00001111

      Clear();

      /* Function Set */
      writeCommand(0x38); // 00111000
    }

    public void SetPosition() {
      writeCommand(0x80);
    }

    public void SetPosition(int Line, int Column) {
      if (Line >= this.Rows) return;

      int Position = (Line * 64) + Column;

      SetPosition(Position);
    }

    public void SetPosition(int Position) {
      writeCommand(0x80 | Position);
    }

    public void Write (char c) {
      writeData(c);
    }

    public void Write(string Value) {
      foreach (char c in Value) Write(c);
    }

    public void Write(int Line, string Value) {
      SetPosition(Line, 0);
      // Always writes exactly Columns characters from column 0: shorter text is padded with spaces
      // and longer text is cut, so old characters never linger.
      for (int i = 0; i < Columns; i++) {
        if (i >= Value.Length)
          Write(' ');
        else
          Write(Value[i]);
      }
    }

    public void Clear() {
      /* display clear */
      writeCommand(0x01);
      // Gives the clear command 20 ms, far longer than the 1 ms pause before other writes.
      Thread.Sleep(20);
    }

    public void Clear(int Line) {
      SetPosition(Line, 0);
      for (int i = 0; i < Columns; i++) {
        writeData(' ');
      }
      // Returns the cursor to the start of the cleared line.
      SetPosition(Line, 0);
    }
  }
}
