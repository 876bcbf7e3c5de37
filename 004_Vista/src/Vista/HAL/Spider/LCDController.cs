/*
 * Drives a character LCD panel by writing values to two fixed I/O port addresses through
 * PortAccess. Each command or data byte is sent as a three-step sequence: a control value, then
 * the byte on the data port, then a second control value. Callers first run Startup, then place
 * text with Write or Clear, which set the cursor through setPosition. A static SortedList holds
 * the last string written to each line. Because that cache and the size settings are static, every
 * instance shares them.
 */
using System;
using System.Collections.Generic;
using Vista.Diagnostics;
using System.Threading;

namespace Vista.HAL.Spider
{
    public class LCDController
    {
        /// <summary>
        /// Keys are line numbers. Each value is the full string passed to Write, not the padded or
        /// truncated text actually shown on the panel.
        /// </summary>
        private static SortedList<int, string> currentText = new SortedList<int, string>();

        protected enum DataBus : int
        {
            Control = 0x037A,
            Data    = 0x0378,
        }
        /// <summary>
        /// Write and Clear(int) fill exactly this many cells per line. Changing it affects every
        /// instance.
        /// </summary>
        protected static int columns = 20;
        protected static int rows = 2;
        protected CursorState cursorState;

        public LCDController()
        {
            
        }
        public static SortedList<int, string> CurrentText
        {
            get {  return currentText; }            
        }
        public static int Columns
        {
            get { return LCDController.columns; }
            set { LCDController.columns = value; }
        }
        public static int Rows
        {
            get { return LCDController.rows; }
            set { LCDController.rows = value; }
        }
        public CursorState Cursor
        {
            get { return cursorState; }
            set { cursorState = value; }
        }

        /// <summary>
        /// Waits a fixed 1 ms before each transfer; it never reads a status from the panel.
        /// </summary>
        protected void waitForNotBusy()
        {
            Thread.Sleep(1);
        }
        /// <summary>
        /// Port exceptions are traced and swallowed, so the caller carries on as if the write
        /// succeeded.
        /// </summary>
        protected void writeCommand(int Data)
        {
            try
            {
                waitForNotBusy();

                //Set to R/W
                PortAccess.Output((int)DataBus.Control, 0x02);
                //Write data bus
                PortAccess.Output((int)DataBus.Data, Data);
                //enable
                PortAccess.Output((int)DataBus.Control, 0x03);
            }
            catch (Exception exc)
            {
                TraceQueue.Trace("Exception writing to LCD panel: " + exc.Message, TracingLevel.Error, this);
            }
        }
        /// <summary>
        /// Same sequence as writeCommand, but both control values have the 0x04 bit set, and that
        /// bit marks the byte as character data instead of a command.
        /// </summary>
        protected void writeData(int Data)
        {
            try
            {
                waitForNotBusy();
                //Set to R/W
                PortAccess.Output((int)DataBus.Control, 0x06);
                //Write data bus
                PortAccess.Output((int)DataBus.Data, Data);
                //enable
                PortAccess.Output((int)DataBus.Control, 0x07);
            }
            catch (Exception exc)
            {
                TraceQueue.Trace("Exception writing to LCD panel: " + exc.Message, TracingLevel.Error, this);
            }
        }
        /// <summary>
        /// Returns -1 when a port exception occurs. Otherwise it returns whatever the data port
        /// yields after the two control writes.
        /// </summary>
        protected int readCharAtCurrentPosition()
        {
            try
            {
                waitForNotBusy();
                //Read command
                PortAccess.Output((int)DataBus.Control, 0x04);
                //enable
                PortAccess.Output((int)DataBus.Control, 0x24);
                return PortAccess.Input((int)DataBus.Data);
            }
            catch (Exception exc)
            {
                TraceQueue.Trace("Exception reading from LCD panel: " + exc.Message, TracingLevel.Error, this);
            }
            return -1;
        }

        public virtual void Shutdown()
        {
        }

        /// <summary>
        /// Order matters here: the cursor mode is sent before Clear, and Clear wipes the shared
        /// text cache as well as the screen.
        /// </summary>
        public virtual void Startup()
        {
            Thread.Sleep(5);
            writeCommand((int)cursorState);
            Clear();
            writeCommand(0x38);
        }

        private void setPosition(int Line, int Column)
        {
            // A line at or beyond Rows leaves the cursor where it was.
            if (Line >= Rows) return;
            int Position = (64 * Line) + Column;
            SetPosition(Position);
        }

        public void SetPosition(int Position)
        {
            // Setting the high bit makes this a set-address command. Position 69 is sent as 0xC5.
            writeCommand(0x80 | Position);
        }

        private void write(char c)
        {
            writeData(c);
        }

        public void Write(int line, int column, char value)
        {
            setPosition(line, column);
            write(value);
        }

        public void Write(int Line, string Value)
        {
            setPosition(Line, 0);
            // Shorter strings are padded with spaces so old text is overwritten. Longer strings
            // are cut at Columns on screen but kept whole in the cache. A null Value throws at
            // Value.Length.
            for (int i = 0; i < Columns; i++)
            {
                if (i >= Value.Length)
                    write(' ');
                else
                    write(Value[i]);
            }
            if (currentText.ContainsKey(Line))
                currentText[Line] = Value;
            else
                currentText.Add(Line, Value);
        }

        public void Clear()
        {
            writeCommand(0x01);
            // The 20 ms pause gives the clear command time to finish before the next transfer.
            Thread.Sleep(20);
            currentText.Clear();
        }

        public void Clear(int line)
        {
            setPosition(line, 0);
            for (int i = 0; i < Columns; i++)
                write(' ');
            // The cursor is moved back to the start of the line, so the next write begins at
            // column 0.
            setPosition(line, 0);
            if (currentText.ContainsKey(line))
                currentText.Remove(line);
        }

        public int ReadByte(int line, int column)
        {
            setPosition(line, column);
            // Yields -1 if the read failed.
            return readCharAtCurrentPosition();
        }
    }
}
