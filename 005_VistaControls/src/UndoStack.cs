/*
 * Keeps undo and redo histories for objects of one exact type, storing clones. A push saves a
 * clone of the given state and clears the redo history. PopUndo stores a clone of the current
 * state for redo and returns a clone of the latest undo state; PopRedo does the reverse.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using FenvoRix;

namespace Vista.Controls
{
    public class UndoStack : IDisposable
    {
        private ArrayList undoList = new ArrayList();
        private ArrayList redoList = new ArrayList();
        private Type type = null;

        /// <summary>
        /// The list is trimmed before each add, so it can hold NumOfUndos + 1 entries. With 16, a
        /// push onto 17 entries removes one and then adds one, which leaves 17.
        /// </summary>
        public int NumOfUndos = 16;

        public UndoStack(Type type)
        {
            this.type = type;
        }

        public int UndoStackCount
        {
            get
            {
                return undoList.Count;
            }
        }

        public int RedoStackCount
        {
            get
            {
                return redoList.Count;
            }
        }

        public void PushUndo<T>(T obj)
        {
            if (obj == null) return;

            // The type must match exactly, so subclasses are rejected; the object must also
            // implement ICloneable, or the cast below throws.
            if (obj.GetType() != type)
                throw new Exception("Invalid Type: " + obj.GetType());

            redoList.Clear();

            while (undoList.Count > NumOfUndos)
                undoList.RemoveAt(0);

            undoList.Add(((ICloneable)obj).Clone());
        }

        public object PopUndo<T>(T redoObj)
        {
            // When the undo history is empty, the method returns null and redoObj is not stored.
            if (undoList.Count == 0) return null;

            object obj = undoList[undoList.Count - 1];
            redoList.Add(((ICloneable)redoObj).Clone());
            undoList.Remove(obj);

            return ((ICloneable)obj).Clone();
        }

        public object PopRedo<T>(T undoObject)
        {
            if (redoList.Count == 0) return null;

            object obj = redoList[redoList.Count - 1];

            while (undoList.Count > NumOfUndos)
                undoList.RemoveAt(0);

            undoList.Add(((ICloneable)undoObject).Clone());
            redoList.Remove(obj);

            return ((ICloneable)obj).Clone();
        }

        public void Dispose()
        {
            undoList.Clear();
            redoList.Clear();
        }
    }
}
