using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using FenvoRix;

namespace Vista.SystemManager.Net.Bindable
{
    /// <summary>
    /// What one bus of the display simulator shows: its pixel spaces, its visible layers and (on
    /// program) the outputs, as bindable wrappers laid out for the screen. Rectangles are moved by
    /// the view origin and multiplied by the zoom, so they are in screen units; a preview pixel
    /// space is drawn where its program pixel space is, and its layers are scaled with it.
    /// Update keeps the wrappers of IDs that stay, so bindings to them live on.
    /// </summary>
    public class BindableDrawingData : INotifyPropertyChanged
    {
        public BindableDrawingData(MixerBus bus)
        {
            Bus = bus;
        }

        public MixerBus Bus { get; private set; }

        public ObservableCollection<BindableDrawingPixelSpace> PixelSpaces { get; } = new ObservableCollection<BindableDrawingPixelSpace>();

        public ObservableCollection<BindableDrawingKeyFrame> DrawingKeyFrames { get; } = new ObservableCollection<BindableDrawingKeyFrame>();

        public ObservableCollection<BindableDrawingOutput> Outputs { get; } = new ObservableCollection<BindableDrawingOutput>();

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Takes the bus's part of data. Null data empties the lists.
        /// </summary>
        public void Update(DrawingData data, double zoom, Point viewOrigin)
        {
            if (data == null)
            {
                PixelSpaces.Clear();
                DrawingKeyFrames.Clear();
                Outputs.Clear();
                return;
            }

            // pixel space ID -> (its own rectangle, the rectangle it is drawn at in VI units)
            var placement = new Dictionary<int, Tuple<Rectangle, Rectangle>>();
            var pixelSpaces = new List<DrawingPixelSpace>();
            foreach (DrawingPixelSpace ps in data.PixelSpaces.Values)
            {
                if (Bus == MixerBus.Program || data.PreviewPixelSpaceIDs.Count == 0)
                {
                    // Without preview mattes the preview bus shows the program pixel spaces.
                    if (ps.IsProgram)
                    {
                        pixelSpaces.Add(ps);
                        placement[ps.ID] = Tuple.Create(ps.Rect, ps.Rect);
                    }
                }
                else if (data.PreviewPixelSpaceIDs.ContainsValue(ps.ID))
                {
                    DrawingPixelSpace program = data.GetProgramPixelSpace(ps.ID);
                    pixelSpaces.Add(ps);
                    placement[ps.ID] = Tuple.Create(ps.Rect, program != null ? program.Rect : ps.Rect);
                }
            }

            sync(PixelSpaces, pixelSpaces, ps => ps.ID, b => b.ID, (b, ps) =>
            {
                b.CopyFrom(ps);
                b.Rect = toScreen(placement[ps.ID], ps.Rect, zoom, viewOrigin);
                b.Bus = Bus;
            });

            var keyFrames = new List<DrawingKeyFrame>();
            foreach (int layerID in data.DrawingKeyFrames.Keys)
            {
                DrawingKeyFrame dkf = data.GetDrawingKeyFrame(Bus, layerID);
                if (dkf != null && dkf.Visible && placement.ContainsKey(dkf.PixelSpaceID))
                    keyFrames.Add(dkf);
            }

            sync(DrawingKeyFrames, keyFrames, dkf => dkf.LayerID, b => b.LayerID, (b, dkf) =>
            {
                b.CopyFrom(dkf);
                var place = placement[dkf.PixelSpaceID];
                b.LayerRect = toScreen(place, dkf.LayerRect, zoom, viewOrigin);
                b.CloneRect = toScreen(place, dkf.CloneRect, zoom, viewOrigin);
            });

            // Outputs are drawn over the program pixel spaces only.
            var outputs = Bus == MixerBus.Program ? data.Outputs : new List<DrawingOutput>();
            var programPlacement = Tuple.Create(Rectangle.Empty, Rectangle.Empty);
            sync(Outputs, outputs, o => o.ID, b => b.ID, (b, o) =>
            {
                b.CopyFrom(o);
                b.Rectangles = o.Rectangles.Select(r => toScreen(programPlacement, r, zoom, viewOrigin)).ToList();
            });

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>
        /// Maps rect from the pixel space's own rectangle to the one it is drawn at, then to the
        /// screen. An empty placement leaves VI units as they are before the screen step.
        /// </summary>
        private static Rectangle toScreen(Tuple<Rectangle, Rectangle> place, Rectangle rect, double zoom, Point viewOrigin)
        {
            Rectangle own = place.Item1;
            Rectangle shown = place.Item2;
            double factor = (own.Width > 0 && shown.Width > 0) ? (double)shown.Width / own.Width : 1.0;
            double x = (rect.X - own.X) * factor + shown.X;
            double y = (rect.Y - own.Y) * factor + shown.Y;
            return new Rectangle(
                (int)Math.Round((x - viewOrigin.X) * zoom),
                (int)Math.Round((y - viewOrigin.Y) * zoom),
                (int)Math.Round(rect.Width * factor * zoom),
                (int)Math.Round(rect.Height * factor * zoom));
        }

        /// <summary>
        /// Removes wrappers whose ID is gone, updates the ones that stay and adds new ones.
        /// </summary>
        private static void sync<TBindable, TSource>(ObservableCollection<TBindable> target, IEnumerable<TSource> sources,
            Func<TSource, int> sourceID, Func<TBindable, int> bindableID, Action<TBindable, TSource> update)
            where TBindable : new()
        {
            var byID = new Dictionary<int, TSource>();
            foreach (TSource s in sources)
                byID[sourceID(s)] = s;

            for (int i = target.Count - 1; i >= 0; i--)
            {
                if (!byID.ContainsKey(bindableID(target[i])))
                    target.RemoveAt(i);
            }

            foreach (var pair in byID)
            {
                TBindable b = target.FirstOrDefault(x => bindableID(x) == pair.Key);
                if (b == null)
                {
                    b = new TBindable();
                    update(b, pair.Value);
                    target.Add(b);
                }
                else
                    update(b, pair.Value);
            }
        }
    }
}
